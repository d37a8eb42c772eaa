/*
 * Presents TruVolume as an on/off toggle stored in the current SRS profile. The toggle is usable
 * only when SRS effects are on and a speaker jack is reported ready. The speaker state starts from
 * SRSClient.IsExternalSpeaker and is then updated from jack status events raised by the client
 * manager's jack enumerator. Changes to the effects toggle, the profile selection or the speaker
 * jack are re-announced as IsFeatureEnabled and IsFeatureON so bound controls re-read them.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml.Schema;

using CxHDAudioAPILib;
using SmartAudio.SRS;
using SmartAudio.SRS.Client;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;

// SRS PremiumSound HD
using SRSAPOInterface;

using SmartAudio.Localization;
namespace SmartAudio.SRS.Client
{
    public class SRSTruVolume : ToggleObject
    {
        private SRSClient _srsClient = null;
        /// <summary>
        /// Cached speaker jack state and part of IsFeatureEnabled: when it is false, the toggle is
        /// disabled and reads as off even with effects on.
        /// </summary>
        bool _ExternalSpeaker;

        #region Class Contructor/Destructor
        public SRSTruVolume(IClientManager clientManager, SRSClient srsClient)
            : base("SRSTruVolume", clientManager.AudioFactory)
        {
            _srsClient = srsClient;
            _clientManager = clientManager;

            _srsClient.SRSEffectsEnable.SubscribeToPropertyChanges(SRSClientPropertyChanged);
            _srsClient.SRSProfileSelector.SubscribeToPropertyChanges(SRSClientPropertyChanged);

            // The initial state comes from the client, and later updates arrive only through the
            // jack event.
            _ExternalSpeaker = _srsClient.IsExternalSpeaker;
            _clientManager.AudioJackEnumerator.OnHeadPhoneJackStatusChanged += OnExternalSpeakerJackStatusChanged;
        }
        ~SRSTruVolume()
        {
            if (_srsClient != null)
            {
                _srsClient.SRSEffectsEnable.UnsubscribeFromPropertyChanges(SRSClientPropertyChanged);
                _srsClient.SRSProfileSelector.UnsubscribeFromPropertyChanges(SRSClientPropertyChanged);
            }
        }
        #endregion

        #region Event Handlers
        private void SRSClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == _srsClient.SRSEffectsEnable)
            {
                switch (e.PropertyName)
                {
                    case "IsFeatureON":
                        FirePropertyChanged("IsFeatureEnabled");
                        // Both names are announced because IsFeatureON depends on
                        // IsFeatureEnabled.
                        FirePropertyChanged("IsFeatureON");
                        break;
                }
            }

            if (sender == _srsClient.SRSProfileSelector)
            {
                switch (e.PropertyName)
                {
                    case "SelectedItem":
                        // A different profile may hold a different TruVolumeEnable flag, so the
                        // toggle state is re-announced.
                        FirePropertyChanged("IsFeatureON");
                        break;
                }
            }
        }
        #endregion
        public override bool IsFeatureON
        {
            get
            {
                try
                {
                    // All three conditions must hold: effects on, speaker ready and the profile
                    // flag set. If any one of them is false, the result is false.
                    return IsFeatureEnabled == true && _srsClient.Profile.TruVolumeEnable == true;
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SRSTruVolume::CurrentValue:get", Severity.Error, e);
                    return false;
                }
            }
            set 
            {
                try
                {
                    // Writes made while disabled are dropped, so the profile flag keeps its old
                    // value.
                    if (IsFeatureEnabled == true)
                    {
                        _srsClient.Profile.TruVolumeEnable = value;
                    }
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SRSTruVolume::CurrentValue:set", Severity.Error, e);
                }
            }
        }
        public override bool IsFeatureEnabled
        {
          get { return _srsClient.SRSEffectsEnable.IsFeatureON && _ExternalSpeaker; }
        }
        public void OnExternalSpeakerJackStatusChanged(IAudioJackInformation audioJackInfo, CxJackPluginStatus newStatus)
        {
            // Only speaker-type jacks are considered, so other jacks reported through this event
            // leave _ExternalSpeaker unchanged.
            if (audioJackInfo.AudioJackConfig.JackType == CxIOJackType.CxIOJackTypeSpeaker)
            {
                // Any status other than CxJackReady counts as no speaker.
                _ExternalSpeaker = newStatus == CxJackPluginStatus.CxJackReady ? true : false;
                // The cached state is updated regardless, but notifications are raised only when
                // the client reports the SRS feature as available.
                if (_srsClient.SRSFeatureAvailable == true)
                {
                    FirePropertyChanged("IsFeatureEnabled");
                    FirePropertyChanged("IsFeatureON");
                }
            }
        }
    } 
}
