namespace SmartAudio.Core.WinSDKHelpers
{
    using System;
    using System.Collections.Generic;
    /// <summary>
    /// This class contains all the helper methods that call into Windows API.
    /// </summary>
    static class NativeHelpers
    {
        /// <summary>
        /// Returns every top-level window owned by the given thread, in enumeration order.
        /// </summary>
        public static List<IntPtr> GetThreadWindows(uint threadID)
        {
            GetThreadWindowsHelperClass gtwHelper = new GetThreadWindowsHelperClass();
            return gtwHelper.GetThreadWindows(threadID);
        }

        /// <summary>
        /// Helper class to get the list of threads.
        /// </summary>
        private class GetThreadWindowsHelperClass
        {
            List<IntPtr> hwnds = new List<IntPtr>();
            public List<IntPtr> GetThreadWindows(uint threadID)
            {
                // The list is cleared because this instance collects results through a field, not
                // through lParam.
                hwnds.Clear();
                NativeMethods.EnumThreadWindows(threadID, myEnumThreadWndProc, IntPtr.Zero);
                return new List<IntPtr>(hwnds);
            }

            private bool myEnumThreadWndProc(IntPtr hwnd, IntPtr lParam)
            {
                // Returning false stops the enumeration when a handle comes back a second time.
                if (hwnds.Contains(hwnd)) { return false; }
                hwnds.Add(hwnd);
                return true;
            }
        }
    }
}
