/*
 * Gathers five descriptive strings about the audio setup behind an int size field, with each
 * string marshaled as an inline fixed buffer rather than a pointer.
 */
using System.Runtime.InteropServices;

namespace SmartAudio.Core.Audio.AudioDriverAPI.Types
{
    public struct AudioExtraInfo {
        public int SizeOfStucture;
        /// <summary>
        /// With no explicit CharSet, each buffer holds 64 Ansi bytes, so the marshaled struct is 4
        /// + 5 × 64 = 324 bytes, and text past 63 characters is cut off.
        /// </summary>
        [MarshalAs (UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Audio3DEngineDesc;
        [MarshalAs (UnmanagedType.ByValTStr, SizeConst = 64)]
        public string AudioDeviceDesc;
        [MarshalAs (UnmanagedType.ByValTStr, SizeConst = 64)]
        public string AudioDriverVersion;
        [MarshalAs (UnmanagedType.ByValTStr, SizeConst = 64)]
        public string AudioControllerDesc;
        [MarshalAs (UnmanagedType.ByValTStr, SizeConst = 64)]
        public string DirectXVersion;
    };

}
