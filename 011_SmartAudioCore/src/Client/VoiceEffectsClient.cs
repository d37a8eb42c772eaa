/*
 * Holds the on/off state and the chosen effect as bindable properties. Each setter stores its
 * value and raises a property-changed notification. The list of effects is fixed at two entries,
 * which the constructor fills in.
 */
using System.Collections.ObjectModel;
using SmartAudio.Core;
using CxHDAudioAPILib;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// VoiceEffectsClient allows to toggle voice effects on and off. 
    /// Furthermore it allows the user to select from the available voice effects.
    /// </summary>
    public class VoiceEffectsClient : AudioClient
    {

        #region Private Data
        /// <summary>
        /// Starts on the first entry of the available list; the setter accepts any string, not only
        /// the listed ones.
        /// </summary>
        public string _selectedVoiceSetting = "Noise Reduction"; // Default value...
        private CxHDAudioVoiceEffects _voiceEffects;
        public bool _IsVoiceEffectsOn; 
        private ObservableCollection<string> _availableVoiceEffects;
        #endregion

        #region Constructor(s)
        public VoiceEffectsClient(CxHDAudioFactory audioFactory) : base("Voice Effects Client", audioFactory)
        {
            _voiceEffects = audioFactory.VoiceEffects;
            _availableVoiceEffects = new ObservableCollection<string>();

            // Need to populate the available voice effects list.
            _availableVoiceEffects.Add("Noise Reduction");
            _availableVoiceEffects.Add("Acoustic Echo Cancellation");            
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Reports success without reading any device state, so IsVoiceEffectsOn starts false and
        /// SelectedVoiceSetting keeps its default.
        /// </summary>
        public override bool Initialize()
        {
            return true;
        }
        #endregion

        #region Public Properties
        public virtual bool IsVoiceEffectsOn
        {            
            get { return _IsVoiceEffectsOn; }
            set 
            { 
                // The notification fires even when the new value equals the old one.
                _IsVoiceEffectsOn = value;                                
                    
                FirePropertyChanged("IsVoiceEffectsOn");
            }
        }

        public virtual ObservableCollection<string> AvailableVoiceEffects
        {
            get { return _availableVoiceEffects; }
        }

        public virtual string SelectedVoiceSetting
        {
            get { return _selectedVoiceSetting; }
            set 
            { 
                _selectedVoiceSetting = value;

                // Raised unconditionally, like IsVoiceEffectsOn, so bound views re-read the
                // selection after every assignment.
                FirePropertyChanged("SelectedVoiceSetting");
            }
        }
        #endregion
    }
}
