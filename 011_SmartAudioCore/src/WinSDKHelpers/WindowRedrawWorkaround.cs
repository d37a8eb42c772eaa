namespace SmartAudio.Core.WinSDKHelpers
{
    using System.Windows;

    /// <summary>
    /// A window resized while it is minimized or scaled keeps drawing its old layout until it is
    /// measured again; this makes it measure, arrange and draw itself anew.
    /// </summary>
    public static class WindowRedrawWorkaround
    {
        public static void InvokeWindowRedrawWorkaround(Window window)
        {
            if (window == null)
            {
                return;
            }

            window.InvalidateMeasure();
            window.InvalidateVisual();
            window.UpdateLayout();
        }
    }
}
