/*
 * Holds the Win32 system command codes carried in the wParam of WM_SYSCOMMAND. Windows uses the
 * low four bits of that wParam itself, so a raw wParam is masked with 0xFFF0 before it is compared
 * with these values.
 */
namespace SmartAudio.Core.WinSDKHelpers
{
    internal enum SysCommand
    {
        SC_SIZE = 61440,
        SC_MOVE = 61456,
        SC_MINIMIZE = 61472,
        SC_MAXIMIZE = 61488,
        SC_NEXTWINDOW = 61504,
        SC_PREVWINDOW = 61520,
        SC_CLOSE = 61536,
        SC_VSCROLL = 61552,
        SC_HSCROLL = 61568,
        SC_MOUSEMENU = 61584,
        SC_KEYMENU = 61696,
        SC_ARRANGE = 61712,
        SC_RESTORE = 61728,
        SC_TASKLIST = 61744,
        SC_SCREENSAVE = 61760,
        SC_HOTKEY = 61776,
        SC_DEFAULT = 61792,
        SC_MONITORPOWER = 61808,
        SC_CONTEXTHELP = 61824,
        SC_SEPARATOR = 61455
    }
}
