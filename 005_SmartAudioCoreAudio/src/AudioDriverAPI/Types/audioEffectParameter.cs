/*
 * Pairs an angle with a distance for each speaker position, then adds a listener position, all
 * after an int size field.
 */
namespace SmartAudio.Core.Audio.AudioDriverAPI.Types
{
    public struct audioEffectParameter
    {
        /// <summary>
        /// Without a StructLayout attribute the struct stays sequential, so the doubles start at
        /// offset 8 after 4 padding bytes, and 18 doubles bring it to 8 + 144 = 152 bytes.
        /// </summary>
        public int SizeOfStucture;
        public double SpeakerLFangle;
        public double SpeakerLFdistance;
        public double SpeakerRFangle;
        public double SpeakerRFdistance;
        public double SpeakerCenterangle;
        public double SpeakerCenterdistance;
        public double SpeakerSubangle;
        public double SpeakerSubdistance;
        public double SpeakerLBangle;
        public double SpeakerLBdistance;
        public double SpeakerRBangle;
        public double SpeakerRBdistance;
        public double SpeakerLSangle;
        public double SpeakerLSdistance;
        public double SpeakerRSangle;
        public double SpeakerRSdistance;
        public double listenerPositionX;
        public double listenerPositionY;
    };
}
