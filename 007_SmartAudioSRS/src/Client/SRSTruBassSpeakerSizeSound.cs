/*
 * Offers a choice of three TruBass speaker sizes for the current SRS profile, mapping each
 * localized label to an integer kept in Profile.TruBassSpeakerSize. It is enabled only while SRS
 * effects are on and an external speaker is thought to be connected. That flag is seeded from the
 * client at construction and updated by jack plug events. Changes to the effects switch, the
 * profile selector, the jack status and the UI language all raise notifications, so views re-read
 * the list, the selection or the enabled state. Device failures are logged instead of thrown.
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
    public class SRSTruBassSpeakerSizeSound : ItemSelector<string, int>
    {
        private SRSClient _srsClient;

        /// <summary>
        /// Cached external-speaker state, seeded from SRSClient.IsExternalSpeaker and afterwards
        /// changed only by OnExternalSpeakerJackStatusChanged.
        /// </summary>
        private bool _ExternalSpeaker;

        public SRSTruBassSpeakerSizeSound(IClientManager clientManager, SRSClient srsClient) : base("SRSTruBassSpeakerSizeSound", clientManager.AudioFactory)
        {
            _srsClient = srsClient;
            _clientManager = clientManager;

            _srsClient.SRSEffectsEnable.SubscribeToPropertyChanges(new PropertyChangedEventHandler(SRSClientPropertyChanged));

            _srsClient.SRSProfileSelector.SubscribeToPropertyChanges(new PropertyChangedEventHandler(SRSClientPropertyChanged));

            _ExternalSpeaker = _srsClient.IsExternalSpeaker;

            _clientManager.AudioJackEnumerator.OnHeadPhoneJackStatusChanged += OnExternalSpeakerJackStatusChanged;

            // Fills the list before the first read, so SelectedItem can turn a stored size into a
            // label.
            RefreshSpeakerSizes();
        }

        /// <summary>
        /// Only the two property subscriptions are removed here; the jack event handler stays
        /// attached to the enumerator.
        /// </summary>
        ~SRSTruBassSpeakerSizeSound()
        {
            if (_srsClient != null)
            {
                _srsClient.SRSEffectsEnable.UnsubscribeFromPropertyChanges(new PropertyChangedEventHandler(SRSClientPropertyChanged));
                _srsClient.SRSProfileSelector.UnsubscribeFromPropertyChanges(new PropertyChangedEventHandler(SRSClientPropertyChanged));
            }
        }

        private void SRSClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == _srsClient.SRSEffectsEnable)
            {
                if (e.PropertyName == "IsFeatureON")
                {
                    FirePropertyChanged("IsFeatureEnabled");
                    FirePropertyChanged("SelectedItem");
                }
            }
            // A profile switch can change the stored size but not whether the control is enabled,
            // so only SelectedItem is raised.
            if (sender == _srsClient.SRSProfileSelector)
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
                    int TruBassSpeakerSize = _srsClient.Profile.TruBassSpeakerSize;

                    // A stored size the list cannot index falls back to 1 rather than failing, so
                    // a profile holding, say, 5 shows the entry at index 1.
                    if (IndexOutOfRange(TruBassSpeakerSize))
                        TruBassSpeakerSize = 1;

                    return ItemByIndex(TruBassSpeakerSize);
                }
                catch (Exception excep)
                {
                    SmartAudioLog.Log("SRSTruBassSpeakerSizeSound::SelectedItem:get", Severity.Error, excep);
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

                    int itemIndex = IndexOfItem(value);
                    if (itemIndex < 0)
                    {
                        SmartAudioLog.Log("SRSTruBassSpeakerSizeSound::SelectedItem:set", Severity.Error, "Didn't find " + value + " in the list of strings.");
                        return;
                    }

                    // Writes the index from IndexOfItem straight into the profile without checking
                    // IsFeatureEnabled, so the setter writes even while the control is disabled.
                    _srsClient.Profile.TruBassSpeakerSize = (short)itemIndex;
                }
                catch (Exception excep)
                {
                    SmartAudioLog.Log("SRSTruBassSpeakerSizeSound::SelectedItem:set", Severity.Error, excep);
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
                return _srsClient.SRSEffectsEnable.IsFeatureON && _ExternalSpeaker;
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
