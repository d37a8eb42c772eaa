/*
 * Stores one int value for each of ten equalizer bands, from 30 up to 16K, followed by a
 * fixed-length description, packed to match a native layout.
 */
using System;
using System.Runtime.InteropServices;

namespace SmartAudio.Core.Audio.AudioDriverAPI.Types
{
    [Serializable]
    [StructLayout (LayoutKind.Sequential, Pack = 1)]
    public struct eqSettingDesc
    {
        public int SizeOfStucture;
        public int ValueFor30;
        public int ValueFor60;
        public int ValueFor120;
        public int ValueFor250;
        public int ValueFor500;
        public int ValueFor1K;
        public int ValueFor2K;
        public int ValueFor4K;
        public int ValueFor8K;
        public int ValueFor16K;
        /// <summary>
        /// Under the default Ansi character set this is an inline 32-byte buffer, so the struct
        /// spans 44 + 32 = 76 bytes, and text beyond 31 characters is truncated.
        /// </summary>
        [MarshalAs (UnmanagedType.ByValTStr, SizeConst = 32)]
        public string desc;
    };

}
