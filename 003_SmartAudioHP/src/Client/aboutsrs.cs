/*
 * Fills the about dialog from client configuration. The EnableBandOBranding setting chooses
 * between two layouts, and each sets visibilities and a text index on several elements through
 * their DataContext. Both layouts then bind the driver version, the enhancement version and the
 * alternate-image flag. The close button shuts the window, and hyperlinks open their target
 * through the system.
 */
namespace SmartAudio.HP.Client
{
    #region

    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Media.Animation;
    using System.Windows.Navigation;
    using SmartAudio.Core;
    using SmartAudio.Core.Client;
    

    #endregion

    public partial class AboutSRS
    {
        public AboutSRS(AudioClient audioClient)
        {
            this.InitializeComponent();

            if (!ClientManager.Instance.Configuration.EnableBandOBranding)
            {
                this.stackBandOAudio.DataContext = Visibility.Hidden;
                this.tbInfo.Text = HpLocalizableStrings.NamedStrings.Information;

                this.imageBandO.DataContext = (ClientManager.Instance.Configuration.AboutSRSUseDTS ? Visibility.Hidden : Visibility.Visible);
                this.imageDTS.DataContext = (ClientManager.Instance.Configuration.AboutSRSUseDTS ? Visibility.Visible : Visibility.Hidden);
                // The index is 0 unless AboutSRSUseDTS is set; then it is 1 when the default skin
                // is "SmartAudio.HP.BandO" and 2 for any other skin.
                this.stackAboutText.DataContext = (ClientManager.Instance.Configuration.AboutSRSUseDTS ? (ClientManager.Instance.Configuration.DefaultSkin == "SmartAudio.HP.BandO" ? 1 : 2) : 0);
            }
            else
            {
                this.tbInfo.Text = HpLocalizableStrings.NamedStrings.About + " HP Bang & Olufsen Audio";
                this.stackBandOAudio.DataContext = Visibility.Visible;
                this.imageBandO.DataContext = Visibility.Hidden;
                this.imageDTS.DataContext = Visibility.Hidden;
                this.stackAboutText.DataContext = 0;
            }
            this._driverVersion.Text = audioClient.AudioFactory.DeviceIOConfig.DriverVersion;
            this._copyright.DataContext = (int)AudioEnhancement.EnhancementVersion;
            this._driverCaption.DataContext = ClientManager.Instance.Configuration.UseAlternateSkinImages;
        }

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Hands the absolute URI to Process.Start, which opens it with the handler registered
            // for that scheme.
            Process.Start(e.Uri.AbsoluteUri);
        }
    }
}
