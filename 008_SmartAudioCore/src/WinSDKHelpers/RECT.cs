namespace SmartAudio.Core.WinSDKHelpers
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Win32 RECT: four 32-bit LONGs.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
