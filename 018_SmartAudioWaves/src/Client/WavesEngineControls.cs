using System;
using System.ComponentModel;
using MaxxAudioWrapperLib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Waves.Client
{
    /// <summary>
    /// An on/off setting of the engine's playback (or capture) side that the pages show with no
    /// rule of its own: settable while that side's processing is on, marked for saving when set,
    /// and read again when the processing or the preset changes.
    /// </summary>
    public class WavesEngineSwitch : ToggleObject
    {
        private WavesClient _WavesClient;
        private Func<bool> _get;
        private Action<bool> _set;
        private bool _isCapture;

        public WavesEngineSwitch(IClientManager clientManager, WavesClient wavesClient, string uniqueID, Func<bool> get, Action<bool> set, bool isCapture)
            : base(uniqueID, clientManager.AudioFactory)
        {
            _WavesClient = wavesClient;
            _clientManager = clientManager;
            _get = get;
            _set = set;
            _isCapture = isCapture;
            ParentSwitch.SubscribeToPropertyChanges(ClientPropertyChanged);
            Profile.SubscribeToPropertyChanges(ClientPropertyChanged);
        }

        private ToggleObject ParentSwitch
        {
            get { return _isCapture ? _WavesClient.MicrophoneEffectsEnable : _WavesClient.EffectsEnable; }
        }

        private AudioClient Profile
        {
            get { return _isCapture ? (AudioClient)_WavesClient.MicrophoneProfileSelector : _WavesClient.ProfileSelector; }
        }

        private void ClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ((sender == ParentSwitch && e.PropertyName == "IsFeatureON") ||
                (sender == Profile && e.PropertyName == "SelectedItem"))
            {
                FirePropertyChanged("IsFeatureEnabled");
                FirePropertyChanged("IsFeatureON");
            }
        }

        public override bool IsFeatureON
        {
            get
            {
                try
                {
                    return _get();
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log(UniqueID + "::IsFeatureON:get", Severity.Error, ex);
                    return false;
                }
            }
            set
            {
                try
                {
                    if (IsFeatureEnabled)
                    {
                        _set(value);
                        if (_isCapture)
                        {
                            _WavesClient.MicrophoneSaveSettings.WavesPropertyChanged(this);
                        }
                        else
                        {
                            _WavesClient.WavesSaveSettings.WavesPropertyChanged(this);
                        }
                        FirePropertyChanged("IsFeatureON");
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log(UniqueID + "::IsFeatureON:set", Severity.Error, ex);
                }
            }
        }

        public override bool IsFeatureEnabled
        {
            get { return ParentSwitch.IsFeatureON; }
        }
    }

    /// <summary>
    /// A level of the engine's playback side that belongs to a switch (the treble level to
    /// MaxxTreble, a band gain to the equalizer): settable within its range while the playback
    /// processing and its switch are on, and marked for saving when set.
    /// </summary>
    public class WavesEngineLevel : RangeObject
    {
        private WavesClient _WavesClient;
        private Func<double> _get;
        private Action<double> _set;
        private ToggleObject _switch;
        private double _minimum;
        private double _maximum;

        public WavesEngineLevel(IClientManager clientManager, WavesClient wavesClient, string uniqueID, Func<double> get, Action<double> set, ToggleObject owningSwitch, double minimum, double maximum)
            : base(uniqueID, clientManager.AudioFactory)
        {
            _WavesClient = wavesClient;
            _clientManager = clientManager;
            _get = get;
            _set = set;
            _switch = owningSwitch;
            _minimum = minimum;
            _maximum = maximum;
            _WavesClient.EffectsEnable.SubscribeToPropertyChanges(ClientPropertyChanged);
            _WavesClient.ProfileSelector.SubscribeToPropertyChanges(ClientPropertyChanged);
            _switch.SubscribeToPropertyChanges(ClientPropertyChanged);
        }

        private void ClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ((sender == _WavesClient.EffectsEnable && e.PropertyName == "IsFeatureON") ||
                (sender == _WavesClient.ProfileSelector && e.PropertyName == "SelectedItem") ||
                (sender == _switch && (e.PropertyName == "IsFeatureEnabled" || e.PropertyName == "IsFeatureON")))
            {
                FirePropertyChanged("IsFeatureEnabled");
                FirePropertyChanged("CurrentValue");
            }
        }

        public override double CurrentValue
        {
            get
            {
                try
                {
                    return _get();
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log(UniqueID + "::CurrentValue:get", Severity.Error, ex);
                    return 0;
                }
            }
            set
            {
                try
                {
                    if (IsFeatureEnabled && value >= Minimum && value <= Maximum)
                    {
                        _set(value);
                        _WavesClient.WavesSaveSettings.WavesPropertyChanged(this);
                        FirePropertyChanged("CurrentValue");
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log(UniqueID + "::CurrentValue:set", Severity.Error, ex);
                }
            }
        }

        public override bool IsFeatureEnabled
        {
            get { return _WavesClient.EffectsEnable.IsFeatureON && _switch.IsFeatureEnabled && _switch.IsFeatureON; }
        }

        public override double Minimum
        {
            get { return _minimum; }
        }

        public override double Maximum
        {
            get { return _maximum; }
        }
    }

    /// <summary>
    /// One radio button per leveler mode. Each instance is on when the engine's leveler mode is
    /// the mode it was built with, and can be chosen while MaxxLeveler is usable and on.
    /// </summary>
    public class WavesMaxxLevelerRadioSelector : ToggleObject
    {
        private WavesClient _WavesClient;
        private eLevelerMode _LevelerMode;

        public WavesMaxxLevelerRadioSelector(IClientManager clientManager, WavesClient wavesClient, eLevelerMode levelerMode)
            : base("WavesMaxxLevelerRadioSelector", clientManager.AudioFactory)
        {
            _WavesClient = wavesClient;
            _LevelerMode = levelerMode;
            _WavesClient.MaxxLevelerOn.SubscribeToPropertyChanges(ClientPropertyChanged);
        }

        private void ClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == _WavesClient.MaxxLevelerOn && (e.PropertyName == "IsFeatureEnabled" || e.PropertyName == "IsFeatureON"))
            {
                FirePropertyChanged("IsFeatureEnabled");
                FirePropertyChanged("IsFeatureON");
            }
        }

        public override bool IsFeatureEnabled
        {
            get { return _WavesClient.MaxxLevelerOn.IsFeatureEnabled && _WavesClient.MaxxLevelerOn.IsFeatureON; }
        }

        public override bool IsFeatureON
        {
            get
            {
                eLevelerMode mode = eLevelerMode.MAXXLEVELER_MODE_OFF;
                _WavesClient.WavesAPI.GetMaxxLeveler(ref mode);
                return mode == _LevelerMode;
            }
            set
            {
                // As with the MaxxBeam radio buttons, only a choice is acted on.
                if (value && IsFeatureEnabled && !IsFeatureON)
                {
                    _WavesClient.WavesAPI.SetMaxxLeveler(_LevelerMode);
                    _WavesClient.WavesSaveSettings.WavesPropertyChanged(this);
                    // Raised on the switch, so that the sibling radio button is read again too.
                    _WavesClient.MaxxLevelerOn.FirePropertyChanged("IsFeatureON");
                }
            }
        }

        /// <summary>
        /// The mode given is the button's own; this instance applies the mode it was built with.
        /// </summary>
        public void OnButtonClicked(eLevelerMode mode)
        {
            IsFeatureON = true;
        }
    }

    /// <summary>
    /// Delete button for the chosen playback preset. Enabled only while a playback endpoint is
    /// there, the processing is on and the chosen preset is not a factory one.
    /// </summary>
    public class WavesDeletePreset : AudioClient
    {
        private WavesClient _WavesClient;

        public WavesDeletePreset(IClientManager clientManager, WavesClient wavesClient)
            : base("WavesDeletePreset", clientManager.AudioFactory)
        {
            _WavesClient = wavesClient;
            _WavesClient.EffectsEnable.SubscribeToPropertyChanges(WavesClientPropertyChanged);
            _WavesClient.ProfileSelector.SubscribeToPropertyChanges(WavesClientPropertyChanged);
        }

        private void WavesClientPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == _WavesClient.EffectsEnable && e.PropertyName == "IsFeatureON" ||
                sender == _WavesClient.ProfileSelector && e.PropertyName == "SelectedItem")
            {
                FirePropertyChanged("IsFeatureEnabled");
            }
        }

        public void OnButtonClicked()
        {
            _WavesClient.ProfileSelector.OnDeletePreset();
        }

        public override bool IsFeatureEnabled
        {
            get
            {
                return _WavesClient.PlaybackEndpointAvailable && _WavesClient.EffectsEnable.IsFeatureON &&
                    !_WavesClient.WavesAPI.get_IsFactoryPreset(_WavesClient.WavesAPI.Preset);
            }
        }
    }
}
