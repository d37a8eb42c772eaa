/*
 * Displays the audio driver, HD Audio API and SmartAudio version strings taken from an
 * AboutClient, and lets that client's additional GUI settings supply a style and template. Connect
 * must run before OnApplyTemplate, because OnApplyTemplate reads _aboutClient, which only Connect
 * assigns.
 */
using System;
using System.Windows.Controls;

namespace SmartAudio.Core.Handlers
{
    using SmartAudio.Core.Client;
    using System.Windows;

    /// <summary>
    /// Interaction logic for AboutHandler.xaml
    /// </summary>
    public partial class AboutHandler : Handler
    {
        public AboutHandler(): base("About Handler")
        {
            this.InitializeComponent();
            
        }
        private AboutClient _aboutClient;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (this._aboutClient.AdditionalGUISettings.Style != null)
            {
                this.Style =  this._aboutClient.AdditionalGUISettings.Style;
            }
            if (this._aboutClient.AdditionalGUISettings.Template != null)
            {
                this.Template = this._aboutClient.AdditionalGUISettings.Template;
            }
        }
        public override bool Connect(object objectToConnect)
        {
            try
            {
                 base.Connect(objectToConnect);
                // base.Connect has already run before this check; the 'as' cast yields null for
                // any object that is not an AboutClient, so such input returns false and no text
                // is set.
                _aboutClient = objectToConnect as AboutClient;
                if (_aboutClient == null)
                    return false;
                _aboutClient.Initialize();
                AudioDriverVersion.Text = _aboutClient.DriverVersion;
                HDAudioAPIVersion.Text = _aboutClient.HDAudioAPIVersion;
                SmartAudioVersion.Text = _aboutClient.SmartAudioVersion;
                
                
            }
            catch (Exception ex)
            {
                // Any exception from the base call, Initialize or the property reads is logged as
                // fatal and reported as false.
                SmartAudioLog.Log("AboutHandler : Connect", Severity.FATALERROR, ex);
                return false;
            }
            return true;
        }

    }
    
}
