/*
 * Holds one int per supported channel count (two, four, six, eight) after a size field; five
 * 4-byte ints give 20 bytes with no padding.
 */
using System;
using System.Runtime.InteropServices;

namespace SmartAudio.Core.Audio.AudioDriverAPI.Types
{
    [Serializable]
    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    public struct audioChannelDesc
    {
        public int SizeOfStruct;
        public int IsSupportedTwoChannel;
        public int IsSupportedFourChannel;
        public int IsSupportedSixChannel;
        public int IsSupportedEightChannel;
    };

}
