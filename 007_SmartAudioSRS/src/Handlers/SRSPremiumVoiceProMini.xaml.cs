/*
 * Handler for a compact Voice Pro panel that, once connected to a Voice Pro client, binds the
 * description, the effects switch, the mode label and the mode selector to the matching client
 * objects.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using SmartAudio.Core;
using SmartAudio.SRS.Client;

namespace SmartAudio.SRS.Handlers
{
    public partial class SRSPremiumVoiceProMini : Handler
    {
        private SRSPremiumVoiceProClient _SRSPremiumVoiceProClient;

        public SRSPremiumVoiceProMini()
            : base("SRS Premium Voice Pro Mini")
        {
            InitializeComponent();
        }

        /// <summary>
        /// base.Connect runs first in every case. The method returns false when the object is not
        /// an SRSPremiumVoiceProClient or Voice Pro is not installed; if binding throws, the error
        /// is logged and true is still returned.
        /// </summary>
        public override bool Connect(object objectToConnect)
        {
            try
            {
                base.Connect(objectToConnect);
                _SRSPremiumVoiceProClient = objectToConnect as SRSPremiumVoiceProClient;

                if (null == _SRSPremiumVoiceProClient)
                {
                    return false;
                }

                if (SRSClient.IsPremiumVoiceProInstalled())
                {
                    // Each control gets the object that owns the property it displays: the client
                    // for the description text, the effects switch for the on/off flag, and the
                    // voice mode selector for the mode choice.
                    _PremiumVoiceProDescriptionTextBlock.DataContext = _SRSPremiumVoiceProClient.SRSClient;
                    _SRSEffectsFlag.DataContext = _SRSPremiumVoiceProClient.SRSClient.SRSEffectsEnable;

                    _modeLabel.DataContext = _SRSPremiumVoiceProClient;
                    _modeSelection.DataContext = _SRSPremiumVoiceProClient.SRSClient.VoiceModeSelector;
                }
                else
                {
                    return false;
                }
             }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SRSPremiumVoiceProMini::Connect()", Severity.Error, "Initialization failed ", ex);
            }

            return true;
        }
    }
}
