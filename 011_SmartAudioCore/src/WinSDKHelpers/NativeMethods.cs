/*
 * Declares the Win32 calls the helpers make: listing a thread's windows, setting the DLL search
 * directory and destroying a window.
 */
namespace SmartAudio.Core.WinSDKHelpers
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Windows API calls the helpers make.
    /// </summary>
    static class NativeMethods
    {
        /// <summary>
        /// Called once for each window of the thread; returning false stops EnumThreadWindows
        /// early.
        /// </summary>
        public delegate bool EnumThreadWndProc(IntPtr hwnd, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool EnumThreadWindows(uint dwThreadId, EnumThreadWndProc lpfn, IntPtr lParam);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool SetDllDirectory(string lpPathName);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool DestroyWindow(IntPtr hwnd);
    }
}
