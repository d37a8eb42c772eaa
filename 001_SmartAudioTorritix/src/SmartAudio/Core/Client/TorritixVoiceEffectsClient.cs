/*
 * Drives microphone enhancement through the audio factory's voice-effects object. It keeps three
 * things in step: the hardware flags (microphone noise reduction, speaker noise reduction, echo
 * canceller), the saved on/off value and preset number in ClientManager.Settings, and the preset
 * string selected in the UI. Initialize reads endpoint availability and the saved settings, fills
 * the preset list and picks the matching preset. After that, the property setters, the restore and
 * session-switch callbacks and endpoint refresh events update the flags and raise change
 * notifications. Private "current" flags remember the last preset, so turning the feature off and
 * on again restores it.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Client
{
    public class TorritixVoiceEffectsClient : VoiceEffectsClient
    {
        #region Members

        /// <summary>
        /// The voice-effects object taken from the audio factory; every hardware flag this class
        /// writes goes to it.
        /// </summary>
        private CxHDAudioAPILib.CxHDAudioVoiceEffects _voiceEffects = null;
        private IAudioEndpointsClientEnumerator _AudioEndPointEnumerator;
        /// <summary>
        /// True while at least one microphone endpoint is available; IsFeatureEnabled and
        /// IsFeatureOn both read it.
        /// </summary>
        private bool _EndpointAvailable;
        /// <summary>
        /// Backing value for IsVoiceEffectsOn; OnRestoreToDefaults writes it directly, which
        /// bypasses the setter's early return and its settings write.
        /// </summary>
        public bool _IsTorritixVoiceEffectsOn;
        private ObservableCollection<String> _availableTorritixVoiceEffects = null;

        /// <summary>
        /// Last known preset flags: both true means echo cancellation, and noise reduction alone
        /// means the noise-reduction preset. Speaker noise reduction is not kept separately;
        /// restore copies it from the microphone flag.
        /// </summary>
        private bool _currentMicrophoneNoiseReduction = false;
        private bool _currentAcousticEchoCanceller = false;
        /// <summary>
        /// Starts as the noise-reduction string; only RefreshSelectedMicrophoneEnhancementPreset
        /// and the SelectedVoiceSetting setter change it afterwards.
        /// </summary>
        public String _selectedTorritixVoiceSetting = Torritix.TorritixLocalizableStrings.NamedStrings.MicEnhancementNoiseReduction;
        #endregion Members

        #region Constructor
        public TorritixVoiceEffectsClient(IClientManager clientManager)
            : base(clientManager.AudioFactory)
        {
            UniqueID = "Voice Effects Client";
            // Prepare our voiceFx COM object
            _voiceEffects = clientManager.AudioFactory.VoiceEffects;
            _availableTorritixVoiceEffects = new ObservableCollection<String>();

            // Initialize and the other callbacks read GlobalObjects, Settings and Configuration
            // through this, so it must be set before they run.
            ClientManager = clientManager;

        }
        #endregion Constructor

        #region VoiceEffectsClient Methods

        /// <summary>
        /// Voice Effect Client initializer.
        /// </summary>
        public override bool Initialize()
        {

            try
            {
                // Starts as unavailable, so a missing or mistyped "AudioEndPoints" global leaves
                // the feature disabled.
                _EndpointAvailable = false;

                // Determining whether client need to be enabled
                _AudioEndPointEnumerator = ClientManager.GlobalObjects["AudioEndPoints"] as IAudioEndpointsClientEnumerator;
                if (_AudioEndPointEnumerator != null)
                {
                    List<AudioEndPointClient> endpoints = _AudioEndPointEnumerator.AvailableMicrophoneEndPoints;
                    if (endpoints.Count > 0)
                    {
                        _EndpointAvailable = true;
                    }
                }

                // Subscribe to Refresh Endpoints changes
                if (_AudioEndPointEnumerator != null)
                {
                    // The handler reacts only when availability flips between no microphones and
                    // some microphones.
                    _AudioEndPointEnumerator.OnRefreshEndpoints += _AudioEndPointEnumerator_OnRefreshEndpoints;
                }

                // Order matters: the preset flags must be loaded from settings before
                // RefreshSelectedMicrophoneEnhancementPreset maps them to a preset string.
                InitializeCurrentSettings(ClientManager.Settings);
                PopulateAvailableEffectsComboBox();

                RefreshSelectedMicrophoneEnhancementPreset();
                FirePropertyChanged("SelectedVoiceSetting");

                // Assigning true runs the setter, since the field starts false; that setter
                // restores the saved flags to the hardware and raises notifications. When the
                // setting is off, only the notification is raised and the hardware flags are left
                // as they are.
                if (ClientManager.Settings.CallarioMicrophoneEnhancement)
                    IsVoiceEffectsOn = true;
                else
                    FirePropertyChanged("IsVoiceEffectsOn");
            }
            catch (System.Exception ex)
            {
                SmartAudioLog.Log("TorritixVoiceEffectsClient:InitializeVoiceEffects", Severity.Medium, ex);
                // Any exception makes Initialize return false after logging, and the steps that
                // already ran stay applied.
                return false;
            }

            return true;
        }

        private void PopulateAvailableEffectsComboBox()
        {
            try
            {
                bool isStereoOnlySupported = false;

                _AudioEndPointEnumerator = ClientManager.GlobalObjects["AudioEndPoints"] as IAudioEndpointsClientEnumerator;
                if (_AudioEndPointEnumerator != null)
                {
                    List<AudioEndPointClient> endpoints = _AudioEndPointEnumerator.AvailableMicrophoneEndPoints;
                    if (endpoints.Count > 0)
                    {
                        isStereoOnlySupported = StereoOnlySupported();

                        // The list is rebuilt only when a microphone exists, so with none it keeps
                        // its earlier contents. Noise reduction is always the first entry; echo
                        // cancellation is added only when StereoOnlySupported returns true.
                        _availableTorritixVoiceEffects.Clear();
                        _availableTorritixVoiceEffects.Add(Torritix.TorritixLocalizableStrings.NamedStrings.MicEnhancementNoiseReduction);
                        if (isStereoOnlySupported)
                        {
                            _availableTorritixVoiceEffects.Add(Torritix.TorritixLocalizableStrings.NamedStrings.MicEnhancementEchoCancellation);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                SmartAudioLog.Log("TorritixVoiceEffectsClient:PopulateAvailableEffectsComboBox", Severity.Medium, ex);
            }
        }

        /// <summary>
        /// Returns false as soon as a speaker or external-speaker render endpoint reports more than
        /// two channels, such as a 6-channel 5.1 setup. Other render types, capture endpoints and
        /// an empty list leave it true. _AudioEndPointEnumerator must already be set.
        /// </summary>
        public bool StereoOnlySupported()
        {
            bool isStereoOnlySupported = true;

            foreach (AudioEndPointClient audioClientEndpoint in _AudioEndPointEnumerator.AvailableEndPoints)
            {
                if (audioClientEndpoint.IsRenderEndPoint)
                {
                    if ((audioClientEndpoint.RenderDevice.RenderDeviceType == CxHDAudioAPILib.CxRenderDeviceType.CXRD_SPEAKERS) || (audioClientEndpoint.RenderDevice.RenderDeviceType == CxHDAudioAPILib.CxRenderDeviceType.CXRD_EXTERNAL_SPEAKERS))
                    {
                        if (audioClientEndpoint.NumChannels > 2)
                        {
                            isStereoOnlySupported = false;
                            break;
                        }
                    }
                }
            }

            return isStereoOnlySupported;
        }

        public void InitializeCurrentSettings(SmartAudioSettings smartAudioSettings)
        {
            try
            {
                // Preset 1 sets both flags, preset 0 sets noise reduction only, and any other
                // value clears both. With both cleared, RefreshSelectedMicrophoneEnhancementPreset
                // finds no match and keeps the current selection.
                if (smartAudioSettings.CallarioMicrophoneEnhancementPreset == 1)
                {
                    _currentAcousticEchoCanceller = true;
                    _currentMicrophoneNoiseReduction = true;
                }
                else if(smartAudioSettings.CallarioMicrophoneEnhancementPreset == 0)
                {
                    _currentAcousticEchoCanceller = false;
                    _currentMicrophoneNoiseReduction = true;
                }
                else
                {
                    _currentAcousticEchoCanceller = false;
                    _currentMicrophoneNoiseReduction = false;
                }

            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("TorritixVoiceEffectsClient:InitializeCurrentSettings", Severity.Medium, " Error during InitializeCurrentSettings", ex);
            }
        }

        public override bool IsVoiceEffectsOn
        {
            get
            {
                return _IsTorritixVoiceEffectsOn;
            }
            set
            {
                // Assigning the value it already has returns at once, so the settings write and
                // notifications happen only on a real change.
                if (_IsTorritixVoiceEffectsOn == value)
                    return;

                _IsTorritixVoiceEffectsOn = value;
                try
                {
                    // A bug is getting logged for Callario Audio Framework SetAudioFx with AdvancedVoiceEffectSwitch = False.
                    // The flags get ignored. Workaround is we definitely turning MNR, SNR and AEC off if it is passed False.
                    if (!_IsTorritixVoiceEffectsOn)
                    {
                        // No option for Off in UI but UI was On and now it got turned off.
                        SaveCurrentVoiceEffectsSettings();

                        // These writes come after the save, so the stored flags reflect the
                        // hardware state from before it was switched off.
                        _voiceEffects.MicrophoneNoiseReduction = false;
                        _voiceEffects.SpeakerNoiseReduction = false;
                        _voiceEffects.AcousticEchoCanceller = false;
                    }
                    else
                    {
                        //UI was off and now it got turned on.
                        RestoreSavedCurrentVoiceEffectsSettings();
                    }

                    // Store the On/Off settings
                    ClientManager.Settings.CallarioMicrophoneEnhancement = _IsTorritixVoiceEffectsOn;
                    // IsFeatureOn is notified as well because it is computed from this value and
                    // from endpoint availability.
                    FirePropertyChanged("IsVoiceEffectsOn");
                    FirePropertyChanged("IsFeatureOn");
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("TorritixVoiceEffectsClient:IsVoiceEffectsOn:set", Severity.Medium, ex);
                }
            }
        }

        public override ObservableCollection<String> AvailableVoiceEffects
        {
            get
            {
                return _availableTorritixVoiceEffects;
            }
        }

        public override string SelectedVoiceSetting
        {
            get
            {
                return _selectedTorritixVoiceSetting;
            }
            set
            {
                // The value is stored before it is compared, so a string matching neither preset
                // becomes the selection while the hardware flags and the saved preset stay
                // unchanged.
                if (_selectedTorritixVoiceSetting == value)
                    return;

                try
                {
                    _selectedTorritixVoiceSetting = value;

                    if (_selectedTorritixVoiceSetting == Torritix.TorritixLocalizableStrings.NamedStrings.MicEnhancementEchoCancellation)
                    {
                        // Echo cancellation turns on all three hardware flags and saves preset 1;
                        // the current flags are updated too, so an off/on cycle comes back to this
                        // preset.
                        _voiceEffects.MicrophoneNoiseReduction = true;
                        _voiceEffects.SpeakerNoiseReduction = true;
                        _voiceEffects.AcousticEchoCanceller = true;
                        ClientManager.Settings.CallarioMicrophoneEnhancementPreset = 1;
                        _currentMicrophoneNoiseReduction = true;
                        _currentAcousticEchoCanceller = true;

                    }
                    else if (_selectedTorritixVoiceSetting == Torritix.TorritixLocalizableStrings.NamedStrings.MicEnhancementNoiseReduction)
                    {
                        // Noise reduction enables microphone and speaker noise reduction, turns
                        // the echo canceller off and saves preset 0.
                        _voiceEffects.MicrophoneNoiseReduction = true;
                        _voiceEffects.SpeakerNoiseReduction = true;
                        _voiceEffects.AcousticEchoCanceller = false;
                        ClientManager.Settings.CallarioMicrophoneEnhancementPreset = 0;
                        _currentMicrophoneNoiseReduction = true;
                        _currentAcousticEchoCanceller = false;
                    }
                    FirePropertyChanged("SelectedVoiceSetting");
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("TorritixVoiceEffectsClient:SelectedVoiceSetting:set", Severity.Medium, ex);
                }
            }
        }

        public void RefreshSelectedMicrophoneEnhancementPreset()
        {
            try
            {
                // Both flags give echo cancellation and noise reduction alone gives noise
                // reduction; with neither, the selection is left as it was. No notification is
                // raised here, so callers fire SelectedVoiceSetting themselves.
                if (_currentMicrophoneNoiseReduction && _currentAcousticEchoCanceller)
                {
                    _selectedTorritixVoiceSetting = Torritix.TorritixLocalizableStrings.NamedStrings.MicEnhancementEchoCancellation;
                }
                else if (_currentMicrophoneNoiseReduction)
                {
                    _selectedTorritixVoiceSetting = Torritix.TorritixLocalizableStrings.NamedStrings.MicEnhancementNoiseReduction;
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("TorritixVoiceEffectsClient:RefreshSelectedMicrophoneEnhancementPreset", Severity.Medium, "Error in RefreshSelectedMicrophoneEnhancementPreset ", ex);
            }
        }

        public void SaveCurrentVoiceEffectsSettings()
        {
            try
            {
                // Reads the flags back from the hardware object; speaker noise reduction is not
                // saved because restore copies it from the microphone flag.
                _currentMicrophoneNoiseReduction = _voiceEffects.MicrophoneNoiseReduction;
                _currentAcousticEchoCanceller = _voiceEffects.AcousticEchoCanceller;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("TorritixVoiceEffectsClient:SaveCurrentVoiceEffectsSettings", Severity.Medium, ex);
            }
        }

        public void RestoreSavedCurrentVoiceEffectsSettings()
        {
            try
            {
                _voiceEffects.MicrophoneNoiseReduction = _currentMicrophoneNoiseReduction;
                _voiceEffects.SpeakerNoiseReduction = _currentMicrophoneNoiseReduction;
                _voiceEffects.AcousticEchoCanceller = _currentAcousticEchoCanceller;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("TorritixVoiceEffectsClient:RestoreSavedCurrentVoiceEffectsSettings", Severity.Medium, ex);
            }
        }

        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
            try
            {
                // Unlike the IsVoiceEffectsOn setter, this writes the backing field and the
                // hardware flags directly and does not write the on/off value back to
                // ClientManager.Settings.
                this.InitializeCurrentSettings(smartAudioSettings);
                _IsTorritixVoiceEffectsOn = smartAudioSettings.CallarioMicrophoneEnhancement;
                if (!_IsTorritixVoiceEffectsOn)
                {
                    _voiceEffects.AcousticEchoCanceller = false;
                    _voiceEffects.MicrophoneNoiseReduction = false;
                    _voiceEffects.SpeakerNoiseReduction = false;
                
                }
                else if (_currentAcousticEchoCanceller)
                {
                    _voiceEffects.AcousticEchoCanceller = true;
                    _voiceEffects.MicrophoneNoiseReduction = true;
                    _voiceEffects.SpeakerNoiseReduction = true;
                }
                else
                {
                    // Any "on" state without echo cancellation falls back to noise reduction in
                    // hardware, even when the preset cleared both flags. That case is logged at
                    // high severity, and because the current flags stay false, the refresh below
                    // keeps the earlier selection.
                    _voiceEffects.AcousticEchoCanceller = false;
                    _voiceEffects.MicrophoneNoiseReduction = true;
                    _voiceEffects.SpeakerNoiseReduction = true;

                    if (!_currentMicrophoneNoiseReduction)
                    {
                        SmartAudioLog.Log("TorritixVoiceEffectsClient:OnRestoreToDefaults", Severity.High, "neither NoiseReduction nor EchoCancellation was set in default file");
                    }
                }
                this.RefreshSelectedMicrophoneEnhancementPreset();
                FirePropertyChanged("SelectedVoiceSetting");
                FirePropertyChanged("IsVoiceEffectsOn");
                FirePropertyChanged("IsFeatureOn");
                return true;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("TorritixVoiceEffectsClient:OnRestoreToDefaults", Severity.Medium, ex);
                return false;
            }
        }

        public override bool OnUserSessionSwitchToUs(SmartAudioSettings smartAudioSettings)
        {
            //Just calling OnRestoreToDefaults now as we are going to have the functionality. 
            return OnRestoreToDefaults(smartAudioSettings);
        }

        public override bool OnLanguageChanged(object reserved)
        {
            //repopulate the combobox
            this.PopulateAvailableEffectsComboBox();
            // The preset strings are read from resources on each access, so rebuilding the list
            // and rerunning the refresh replaces them with the new language's text.
            this.RefreshSelectedMicrophoneEnhancementPreset();

            //and fire notification for all properties, loc needed
            FirePropertyChanged("AvailableVoiceEffects");
            FirePropertyChanged("SelectedVoiceSetting");
            FirePropertyChanged("IsVoiceEffectsOn");
            return true;
        }

        public override bool IsFeatureAvailable
        {
            // Availability depends only on configuration; whether a microphone exists is reported
            // separately by IsFeatureEnabled.
            get { return (!ClientManager.Configuration.HideCallarioCaptureEnhancements); }
        }

        private void _AudioEndPointEnumerator_OnRefreshEndpoints(string pwstrDeviceId, CxHDAudioAPILib.NewEndPointChange newState)
        {
            var wasEndpointAvailable = _EndpointAvailable;
            // Only a change between no microphones and some microphones triggers a rebuild.
            // Endpoint changes that keep the count above zero do nothing here, so
            // StereoOnlySupported is not checked again for them.
            _EndpointAvailable = _AudioEndPointEnumerator.AvailableMicrophoneEndPoints.Count > 0;
            if (wasEndpointAvailable != _EndpointAvailable)
            {
                this.PopulateAvailableEffectsComboBox();
                this.RefreshSelectedMicrophoneEnhancementPreset();

                FirePropertyChanged("SelectedVoiceSetting");
                FirePropertyChanged("IsFeatureEnabled");
                FirePropertyChanged("IsFeatureOn");

            }
        }

        public override bool IsFeatureEnabled
        {
            get { return (_EndpointAvailable); }
        }

        public bool IsFeatureOn
        {
            // True only when a microphone exists and the feature is switched on.
            get { return (_EndpointAvailable && IsVoiceEffectsOn); }
        }

        #endregion VoiceEffectsClient Methods
    }
}
