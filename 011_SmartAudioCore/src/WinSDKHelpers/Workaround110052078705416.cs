namespace SmartAudio.Core.WinSDKHelpers
{
    using System.Windows;

    /// <summary>
    /// A window resized while it is minimized or scaled keeps drawing its old layout until it is
    /// measured again; this makes it measure, arrange and draw itself anew.
    /// </summary>
    public static class Workaround110052078705416
    {
        public static void InvokeWorkaround110052078705416(Window window)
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
