/*
 * Names the window edge or corner being dragged, numbered like the Win32 WMSZ_ values of
 * WM_SIZING.
 */
namespace SmartAudio.Core.WinSDKHelpers
{
    public enum SizingAction
    {
        North = 3,
        South = 6,
        East = 2,
        West = 1,
        NorthEast = 5,
        NorthWest = 4,
        SouthEast = 8,
        SouthWest = 7
    }
}
