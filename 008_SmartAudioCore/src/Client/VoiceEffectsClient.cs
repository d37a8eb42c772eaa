/*
 * Holds voice effect choices for binding: an on/off flag, a list of two effect names and the
 * selected name, which starts as Noise Reduction. The flag and selection setters each raise a
 * property change after storing the value. The list is built once in the constructor.
 */
using CxHDAudioAPILib;
using System.Collections.ObjectModel;
using System;

namespace SmartAudio.Core.Client
{
    public class VoiceEffectsClient : AudioClient
    {
        #region Declarations
        private CxHDAudioVoiceEffects _voiceEffects;
        public bool _IsVoiceEffectsOn = false;
        private ObservableCollection<String> _availableVoiceEffects;
        public String _selectedVoiceSetting = "Noise Reduction";
        #endregion

        public VoiceEffectsClient(CxHDAudioFactory audioFactory) : base("Voice Effects Client", audioFactory)
        {
            _voiceEffects = audioFactory.VoiceEffects;
            _availableVoiceEffects = new ObservableCollection<string>();
            _availableVoiceEffects.Add("Noise Reduction");
            _availableVoiceEffects.Add("Acoustic Echo Cancellation");
        }

        public override bool Initialize()
        {
            return true;
        }

        #region Properties
        public virtual bool IsVoiceEffectsOn
        {
            get { return _IsVoiceEffectsOn; }
            set
            {
                _IsVoiceEffectsOn = value;
                // Raised on every set, even when the value has not changed.
                FirePropertyChanged("IsVoiceEffectsOn");
            }
        }

        public virtual ObservableCollection<String> AvailableVoiceEffects { get { return _availableVoiceEffects; } }
        public virtual String SelectedVoiceSetting
        {
            get { return _selectedVoiceSetting; }
            set
            {
                // The value is not checked against the available effects, so any string, including
                // null, is stored and announced.
                _selectedVoiceSetting = value;
                FirePropertyChanged("SelectedVoiceSetting");
            }
        }
        #endregion
    }
}
