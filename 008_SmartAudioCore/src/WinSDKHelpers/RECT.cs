namespace SmartAudio.Core.WinSDKHelpers
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Uses 8-byte long fields, so its layout is 32 bytes and differs from the Win32 RECT made of
    /// 32-bit LONGs; it can only be used where that layout is expected.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public long left;
        public long top;
        public long right;
        public long bottom;
    }
}
