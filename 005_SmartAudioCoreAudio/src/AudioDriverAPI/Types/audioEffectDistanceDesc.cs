/*
 * Holds one double distance per speaker position after an int size field.
 */
using System;
using System.Runtime.InteropServices;

namespace SmartAudio.Core.Audio.AudioDriverAPI.Types
{
    [Serializable]
    [StructLayout (LayoutKind.Sequential, Size = 72)]
    public struct audioEffectDistanceDesc {
        public int SizeOfStucture;
        /// <summary>
        /// Default packing aligns this first double to offset 8, leaving 4 padding bytes after the
        /// int, so 8 + 8 × 8 = 72 matches the declared Size.
        /// </summary>
        public double SpeakerLFdistance;
        public double SpeakerRFdistance;
        public double SpeakerCenterdistance;
        public double SpeakerSubdistance;
        public double SpeakerLBdistance;
        public double SpeakerRBdistance;
        public double SpeakerLSdistance;
        public double SpeakerRSdistance;
    };

}
