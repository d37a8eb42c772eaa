namespace SmartAudio.Core.WinSDKHelpers
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    /// <summary>
    /// A small window shown while the main window adapts to a new screen resolution; it closes
    /// itself after the given number of milliseconds.
    /// </summary>
    public class StatusWindow : Window
    {
        private readonly DispatcherTimer _closeTimer;

        public StatusWindow(int milliseconds)
        {
            WindowStyle = WindowStyle.ToolWindow;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            Content = new TextBlock { Text = "Adjusting to the screen resolution...", Margin = new Thickness(20) };

            _closeTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(milliseconds) };
            _closeTimer.Tick += (sender, e) =>
            {
                _closeTimer.Stop();
                Close();
            };
            Loaded += (sender, e) => _closeTimer.Start();
        }
    }
}
