/*
 * Hosts the volume tab and connects it to a MixerPageClient. Connect binds gridI2C to a
 * configuration value, connects the _i2CSettings control, hands the client its RestoreDefaults
 * callback and registers for the restore-default-endpoint-volume message. Both restore routes end
 * in RestoreDefaultsInternal. That method applies mixer defaults to the settings control only when
 * the configuration enables restoring endpoint volumes.
 */
using System;
using System.Windows.Controls;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Audio.Controls;
using SmartAudio.Core.Mediator;
using SmartAudio.Core.Audio;
using SmartAudio.Core.Controls;
using System.Windows;
using System.Windows.Input;
using CxHDAudioAPILib;
using SmartAudio.Core.Interfaces;
using SmartAudio.HP.Client.MixerPage;

namespace SmartAudio.Briveria.Client.MixerPage
{
    ///<summary>
    /// Interaction logic for MixerPageHandler.xaml
    ///</summary>
    public partial class MixerPageHandler : TabHandler
    {
        private MixerPageClient _mixerPage;
        private object _threadLock = new object();

        public MixerPageHandler()
            : base("Mixer Page")
        {
            try
            {
                // Failures are logged rather than thrown, so the handler is still created.
                InitializeComponent();
                this.DisplayName = BriveriaLocalizableStrings.NamedStrings.Volume;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Briveria.Client.MixerPage.MixerPageHandler.MixerPageHandler()", Severity.Error, ex);
            }
        }

        public void MoveWindow(object sender, MouseButtonEventArgs e)
        {
            // Releases mouse capture and then sends a message to the main window's native handle,
            // which it gets through WindowInteropHelper.
            GlobalDefinitions.ReleaseCapture();
            GlobalDefinitions.SendMessage(new System.Windows.Interop.WindowInteropHelper(Application.Current.MainWindow).Handle, 161, 2, 0);
        }

        public override bool Connect(object objectToConnect)
        {
            try
            {
                _mixerPage = objectToConnect as MixerPageClient;

                if (_mixerPage == null)
                {
                    // Only a wrong client type returns false; errors in the later steps are
                    // logged, and Connect still returns true.
                    return false;
                }

                this.gridI2C.DataContext = _mixerPage.ClientManager.Configuration.DisplayHorizontalMixerPage;
                this._i2CSettings.Connect(_mixerPage);

                _mixerPage.RestoreDefaults = new MixerPageClient.MixerPageDefaults(RestoreDefaults);

                // The message payload is cast to int, so this message must carry an int.
                _mixerPage.ClientManager.Mediator.Register(Messages.RestoreDefaultEndpointVolume, (Action<object>)(param => this.RestoreDefaultsByStream((int)param)));
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Briveria.Client.MixerPage.MixerPageHandler.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", ex);
            }
            return true;
        }

        public override void Refresh()
        {
            this._i2CSettings.Refresh();
        }

        public void RestoreDefaultsByStream(int mode)
        {
            this.RestoreDefaultsInternal(mode);
        }

        public void RestoreDefaults()
        {
            this.RestoreDefaultsInternal(0);
        }

        private void RestoreDefaultsInternal(int mode)
        {
            // The lock keeps a mediator-triggered restore and a client-triggered restore from
            // applying defaults at the same time.
            lock (_threadLock)
            {
                try
                {
                    if (_mixerPage.ClientManager.Configuration.RestoreDefaultVolumeOnEndpoints)
                    {
                        // A new RestoreDefaultsClient is built for each restore and filled with
                        // mixer defaults before they are applied.
                        RestoreDefaultsClient restoreDefaults = new RestoreDefaultsClient(_mixerPage.ClientManager.AudioFactory);
                        restoreDefaults.GetMixerDefaults();
                        this._i2CSettings.RestoreDefaults(restoreDefaults);
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SmartAudio.Briveria.Client.MixerPage.MixerPageHandler.RestoreDefaultsInternal()", Severity.Error, ex);
                }
            }
        }

        /// <summary>
        /// Treats the value as signed: values above int.MaxValue are made negative by subtracting
        /// UInt32.MaxValue, and the result is divided by 65535. Example: 131070 gives 2.0.
        /// </summary>
        public double ExtractDb(UInt32 dbIn)
        {
            // Dumb decimal to Db conversion
            double result = (int.MaxValue < dbIn) ? dbIn - (double)UInt32.MaxValue : dbIn;
            return result / 65535D;
        }
    }
}
