/*
 * Carries one int DB value per speaker position after a size field; nine 4-byte ints fill exactly
 * the 36 bytes that StructLayout fixes, so no padding is added.
 */
using System;
using System.Runtime.InteropServices;

namespace SmartAudio.Core.Audio.AudioDriverAPI.Types
{
    [Serializable]
    [StructLayout (LayoutKind.Sequential, Size = 36, Pack = 1)]
    public struct audioEffectDBDesc {
        public int SizeOfStucture;
        public int SpeakerLFDB;
        public int SpeakerRFDB;
        public int SpeakerCenterDB;
        public int SpeakerSubDB;
        public int SpeakerLBDB;
        public int SpeakerRBDB;
        public int SpeakerLSDB;
        public int SpeakerRSDB;
    };

}
