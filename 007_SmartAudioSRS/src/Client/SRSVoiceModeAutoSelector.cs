/*
 * Lists two modes, Voice and Multimedia, as localized labels. Which one is selected comes from a
 * flag set through SetMode, not from choosing a list entry. Other controls call IsVoice to decide
 * whether to use the voice or the music settings. On a language change the list is rebuilt and
 * re-announced, and changes to the SRS effects toggle are passed on as an IsFeatureEnabled
 * notification.
 */
using System;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using CxHDAudioAPILib;
using SmartAudio.Core.Interfaces;
using System.ComponentModel;

namespace SmartAudio.SRS.Client
{
    public class SRSVoiceModeAutoSelector : ItemSelector<string, GlobalAudioProfile>
    {
        SRSClient _srsClient = null;
        /// <summary>
        /// True means Voice and false means Multimedia; it starts as Multimedia until SetMode is
        /// called.
        /// </summary>
        bool _voiceMode = false;

        //-----------------------------------------------------------------
        public SRSVoiceModeAutoSelector(CxHDAudioFactory audioFactory, SRSClient srsClient) : base("SRSVoiceModeAutoSelector", audioFactory)
        {
            _srsClient = srsClient;
            //  _SRSClient must have been created and finished across to his inner-workings
            //  before we can call RefreshModes().
            _srsClient.SRSEffectsEnable.SubscribeToPropertyChanges(SRSClientPropertyChanged);
            // Fills the two entries once at construction, after the subscription above.
            RefreshModes();
        }

        //-----------------------------------------------------------------
        ~SRSVoiceModeAutoSelector()
        {
            if (_srsClient != null)
                _srsClient.SRSEffectsEnable.UnsubscribeFromPropertyChanges(SRSClientPropertyChanged);
        }

        //-----------------------------------------------------------------
        // Monitors when the master SRS client changes, so we can raise
        // the correct events to let all UI objects that are bound to us know
        // it's time to reevaluate.
        void SRSClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwards only the toggle's on/off changes; all other properties and senders are
            // ignored.
            if (sender == _srsClient.SRSEffectsEnable && e.PropertyName == "IsFeatureON")
            {
                FirePropertyChanged("IsFeatureEnabled");
            }
        }

        //-----------------------------------------------------------------
        public override bool OnLanguageChanged(object reserved)
        {
            // Rebuilds the entries in the new language before bindings are told to re-read them.
            RefreshModes();
            FirePropertyChanged("ItemsCollection");     // Notify that our item list has now been resized.
            FirePropertyChanged("SelectedItem");        // Notify that the user might be looking at a bad index.
            return base.OnLanguageChanged(reserved);
        }

        //-----------------------------------------------------------------
        public void RefreshModes()
        {
            // Clearing first keeps repeated calls from adding duplicate entries.
            Clear();
            AddItem(SmartAudio.SRS.SRSLocalizableStrings.NamedStrings.VoiceLabel);
            AddItem(SmartAudio.SRS.SRSLocalizableStrings.NamedStrings.MultimediaLabel);
        }

        //-----------------------------------------------------------------
        public void SetMode(bool voiceMode)
        {
            // Only the flag changes; the item list is untouched, and SelectedItem is derived from
            // the flag when it is read.
            _voiceMode = voiceMode;
            FirePropertyChanged("SelectedItem");
        }

        //-----------------------------------------------------------------
        public bool IsVoice()
        {
            return _voiceMode;
        }

        #region Interface ItemSelector<string> Members
        //-----------------------------------------------------------------
        public override string SelectedItem
        {
            get
            {
                try
                {
                    if (IsFeatureEnabled)
                    {
                        // Returns the label in the current language, so it matches an entry added
                        // by RefreshModes; e.g. a true flag yields VoiceLabel.
                        return (_voiceMode == true) ? SmartAudio.SRS.SRSLocalizableStrings.NamedStrings.VoiceLabel : SmartAudio.SRS.SRSLocalizableStrings.NamedStrings.MultimediaLabel;
                    }
                    else
                        return "";
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("SRSVoiceModeAutoSelector::SelectedItem():get", Severity.ERROR, exception);
                    // On failure an empty string is returned, and that matches no list entry.
                    return "";
                }
            }
        }

        //-----------------------------------------------------------------
        public override bool IsFeatureEnabled
        {
            // This is a fixed value, so it does not follow the SRS toggle; only the notification
            // above reacts to the toggle.
            get { return true; }
        }

        #endregion
        //-----------------------------------------------------------------
    }
}
