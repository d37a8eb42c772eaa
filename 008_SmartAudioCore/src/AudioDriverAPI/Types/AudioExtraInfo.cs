/*
 * Mirrors the native structure that getAudioExtraInfo fills in: one int followed by five inline
 * 64-character text buffers, in declaration order and with the platform's default character width.
 */
using System;
using System.Runtime.InteropServices;

namespace SmartAudio.Core.AudioDriverAPI.Types
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct AudioExtraInfo
    {
        public int SizeOfStucture;
        /// <summary>
        /// ByValTStr holds at most 63 characters plus a terminator, so longer native text is cut
        /// off.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String Audio3DEngineDesc;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String AudioDeviceDesc;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String AudioDriverVersion;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String AudioControllerDesc;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String DirectXVersion;
    }
}
