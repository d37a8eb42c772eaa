/*
 * Offers speaker layouts as display names mapped to speaker configuration values, with only the
 * localized stereo entry added here. A chosen name is forwarded to the speaker setup client.
 */
using CxHDAudioAPILib;
using System;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Client
{
    #region Speaker Configuration
    public class SpeakerSetupSelector : ItemSelector<String, CxSpeakerConfigType>
    {
        private SpeakerSetupClient _speakerSetupCLient;

        public SpeakerSetupSelector(SmartAudio.Core.Interfaces.IClientManager clientManager, SpeakerSetupClient speakerSetupClient)
            : base("SpeakerSetupSelector", clientManager.AudioFactory)
        {
            AddItem(SmartAudio.Localization.Properties.Resources.SA_Stereo, CxSpeakerConfigType.CxSpeakerConfigType_Stereo);
            _speakerSetupCLient = speakerSetupClient;
        }

        public override string SelectedItem
        {
            get { return base.SelectedItem; }
            set
            {
                // A null selection is ignored. Otherwise the name is looked up in the item map and
                // the mapped value is written to the setup client. A failed lookup or write is
                // logged, and no change is raised.
                if (value != null)
                {
                    try
                    {
                        _speakerSetupCLient.SpeakerConfiguration = (CxSpeakerConfigType)base.LookupValueInMap(value);
                        FirePropertyChanged("SelectedItem");
                    }
                    catch (Exception ex)
                    {
                        SmartAudioLog.Log("SpeakerSetupSelector::SelectedItem:set", Severity.FATALERROR, ex);
                    }
                }
            }
        }

        public bool IsEndPointEnabled
        {
            get
            {
                // Asks the setup client afresh each time the property is read.
                return _speakerSetupCLient.IsEndPointEnabled();
            }
        }
    }
    #endregion
}
