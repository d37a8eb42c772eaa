/*
 * Offers a choice of three TruBass speaker sizes. The chosen integer is stored on the SRS voice
 * interface when the voice mode selector reports voice, and on the music interface otherwise. The
 * control is enabled only while SRS effects are on and an external speaker is thought to be
 * connected; that flag comes from the client at construction and is updated from jack plug events.
 * Changes to the effects switch, the voice mode selector, the jack status and the language all
 * raise notifications, so views re-read the list, the selection or the enabled state. Device read
 * and write failures are logged, not thrown.
 */
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Localization.Properties;
using System;
using System.ComponentModel;
using CxHDAudioAPILib;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.SRS.Client
{
    // ITEM LIST FROM INTEGER
    public class SRSTruBassSpeakerSizeVoice : ItemSelector<string, int>
    {
        private SRSClient _SRSClient;

        /// <summary>
        /// Cached external-speaker state, seeded from SRSClient.IsExternalSpeaker and afterwards
        /// changed only by OnExternalSpeakerJackStatusChanged.
        /// </summary>
        private bool _ExternalSpeaker;

        public SRSTruBassSpeakerSizeVoice(IClientManager clientManager, SRSClient srsClient) : base("SRSTruBassSpeakerSizeVoice", clientManager.AudioFactory)
        {
            _SRSClient = srsClient;
            _clientManager = clientManager;

            _SRSClient.SRSEffectsEnable.SubscribeToPropertyChanges(new PropertyChangedEventHandler(SRSClientPropertyChanged));

            // The selector decides which interface SelectedItem reads, so without this
            // subscription a mode change would leave the previous mode's size on screen.
            _SRSClient.VoiceModeSelector.SubscribeToPropertyChanges(new PropertyChangedEventHandler(SRSClientPropertyChanged));

            _ExternalSpeaker = _SRSClient.IsExternalSpeaker;

            _clientManager.AudioJackEnumerator.OnHeadPhoneJackStatusChanged += OnExternalSpeakerJackStatusChanged;

            // Fills the list before the first read, so SelectedItem can turn a stored size into a
            // label.
            RefreshSpeakerSizes();
        }

        /// <summary>
        /// Only the two property subscriptions are removed here; the jack event handler stays
        /// attached to the enumerator.
        /// </summary>
        ~SRSTruBassSpeakerSizeVoice()
        {
            if (_SRSClient != null)
            {
                _SRSClient.SRSEffectsEnable.UnsubscribeFromPropertyChanges(new PropertyChangedEventHandler(SRSClientPropertyChanged));
                _SRSClient.VoiceModeSelector.UnsubscribeFromPropertyChanges(new PropertyChangedEventHandler(SRSClientPropertyChanged));
            }
        }

        private void SRSClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == _SRSClient.SRSEffectsEnable)
            {
                if (e.PropertyName == "IsFeatureON")
                {
                    FirePropertyChanged("IsFeatureEnabled");
                    FirePropertyChanged("SelectedItem");
                }
            }
            // A mode switch changes which interface supplies the size, but enablement does not
            // depend on mode, so only SelectedItem is raised.
            if (sender == _SRSClient.VoiceModeSelector)
            {
                if (e.PropertyName == "SelectedItem")
                {
                    FirePropertyChanged("SelectedItem");
                }
            }
        }

        #region Strings
        public override bool OnLanguageChanged(object reserved)
        {
            // The list is rebuilt first because its labels are resource strings in the current
            // language; raising ItemsCollection then makes views show the new labels.
            RefreshSpeakerSizes();

            FirePropertyChanged("ItemsCollection");
            FirePropertyChanged("SelectedItem");

            return base.OnLanguageChanged(reserved);
        }
        #endregion

        #region public methods
        public override string SelectedItem
        {
            get
            {
                try
                {
                    // The starting 0 is always replaced by one of the two branches below.
                    int TruBassSpeakerSize = 0;

                    // Voice mode reads the voice interface and every other mode reads the music
                    // interface, so the two modes keep separate sizes.
                    if (_SRSClient.VoiceModeSelector.IsVoice())
                    {
                        TruBassSpeakerSize = _SRSClient.SRSVoiceInterface.TruBassSpeakerSize;
                    }
                    else
                    {
                        TruBassSpeakerSize = _SRSClient.SRSMusicInterface.TruBassSpeakerSize;
                    }

                    // A stored size the list cannot index falls back to 1 instead of failing, so a
                    // stored 5 shows the entry at index 1.
                    if (IndexOutOfRange(TruBassSpeakerSize))
                        TruBassSpeakerSize = 1;

                    return ItemByIndex(TruBassSpeakerSize);
                }
                catch (Exception excep)
                {
                    SmartAudioLog.Log("SRSTruBassSpeakerSizeVoice::CurrentValue:get", Severity.Error, excep);
                    // On failure an empty string is returned, so views get a value instead of an
                    // exception.
                    return "";
                }
            }
            set
            {
                try
                {
                    // Null or empty input is ignored without logging.
                    if ((value == null) || (value.Length < 1))
                        return;

                    // The label must already be in the list; unknown labels are logged and nothing
                    // is written to either interface.
                    int itemIndex = IndexOfItem(value);
                    if (itemIndex < 0)
                    {
                        SmartAudioLog.Log("SRSTruBassSpeakerSizeVoice::SelectedItem:set", Severity.Error, "Didn't find " + value + " in the list of strings.");
                        return;
                    }

                    // The target interface is chosen by the mode at the moment of the write, so a
                    // size set in voice mode leaves the music setting unchanged. No
                    // IsFeatureEnabled check is made here.
                    if (_SRSClient.VoiceModeSelector.IsVoice())
                    {
                        _SRSClient.SRSVoiceInterface.TruBassSpeakerSize = (short)itemIndex;
                    }
                    else
                    {
                        _SRSClient.SRSMusicInterface.TruBassSpeakerSize = (short)itemIndex;
                    }
                }
                catch (Exception excep)
                {
                    SmartAudioLog.Log("SRSTruBassSpeakerSizeVoice::CurrentValue:set", Severity.Error, excep);
                }
            }
        }
        #endregion

        /// <summary>
        /// Pairs each label with an integer: small 2, medium 1, large 0. Clear runs first so
        /// repeated calls on language or jack changes do not duplicate entries.
        /// </summary>
        public void RefreshSpeakerSizes()
        {
            Clear();
            AddItem(Resources.SA_EASMALL, 2);
            AddItem(Resources.SA_EAMEDIUM, 1);
            AddItem(Resources.SA_EALARGE, 0);
        }

        #region Feature management
        public override bool IsFeatureEnabled
        {
            get
            {
                // The voice mode plays no part in enablement; only the effects switch and the
                // cached jack state do.
                return _SRSClient.SRSEffectsEnable.IsFeatureON && _ExternalSpeaker;
            }
        }

        public void OnExternalSpeakerJackStatusChanged(IAudioJackInformation audioJackInfo, CxJackPluginStatus newStatus)
        {
            // Only plain jacks change the flag; events for other jack types leave it and the list
            // untouched.
            if (audioJackInfo.AudioJackConfig.JackType == CxIOJackType.CxIOJackTypeJack) // Might be headphone or external speaker. Not much choice in API
            {
                // Any status other than CxJackPreSensed, such as an unplug, counts as no external
                // speaker and disables the control.
                _ExternalSpeaker = (newStatus == CxJackPluginStatus.CxJackPreSensed) ? true : false;
                RefreshSpeakerSizes();
                FirePropertyChanged("IsFeatureEnabled");
                FirePropertyChanged("SelectedItem");
            }
        }
        #endregion
    }
}
