/*
 * Exposes the microphone boost of the endpoint owned by a MicrophoneLevel as text labels a UI can
 * bind to, maps each label to its dB value and writes the chosen one to the endpoint's master
 * volume control. Availability follows the enabled state of the microphone endpoints in the global
 * "AudioEndPoints" enumerator, whose enable and disable events Initialize subscribes to.
 * AvailableBoostValues rebuilds both the label list and the label-to-value map, so it has to be
 * read before BoostValue can match or accept a label. Changes are reported through
 * FirePropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SmartAudio.Core.Interfaces;
using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{
    public class MicrophoneBoost : AudioEndPointClient
    {
        public MicrophoneLevel _microphoneLevel;
        private IAudioEndpointsClientEnumerator _AudioEndPointEnumerator;
        private bool _EndpointAvailable;

        /// <summary>
        /// Filled only by the AvailableBoostValues getter; every label here is also a key in
        /// _boostValuesMap.
        /// </summary>
        public ObservableCollection<string> _availableBoostValues = new ObservableCollection<string>();
        public Dictionary<string, Double> _boostValuesMap = new Dictionary<string, Double>();

        /// <summary>
        /// Zero unless BoostRange filled them in the constructor or in AvailableBoostValues.
        /// </summary>
        private double _stepBoost;
        private double _minBoost;
        private double _maxBoost;

        public MicrophoneBoost(MicrophoneLevel microphoneLevel, IClientManager clientManager)
            : base("Microhone Boost Client", clientManager.AudioFactory)
        {
            IsRootItem = false;
            _microphoneLevel = microphoneLevel;
            // Must be set before Initialize, which reads ClientManager.GlobalObjects.
            ClientManager = clientManager;
            // Initialize BoostRange members
            if (EndPoint != null)
            {
                // Skipped without an endpoint, leaving the range at zero.
                MicrophoneVolumeControl.BoostRange(out _minBoost, out _maxBoost, out _stepBoost);
            }
            Initialize();
        }

        public double CurrentBoostValue
        {
            get;
            set;
        }

        public override bool Initialize()
        {
            try
            {
                // Starts false and turns true if any listed microphone endpoint is enabled; with
                // no enumerator or an empty list it stays false.
                _EndpointAvailable = false;
                _AudioEndPointEnumerator = ClientManager.GlobalObjects["AudioEndPoints"] as IAudioEndpointsClientEnumerator;
                if (_AudioEndPointEnumerator != null)
                {
                    if (_AudioEndPointEnumerator.AvailableMicrophoneEndPoints.Count > 0)
                    {
                        foreach (AudioEndPointClient endpoint in _AudioEndPointEnumerator.AvailableMicrophoneEndPoints)
                        {
                            endpoint.OnEnabledChanged += OnAudioEndpoint_Enabled;
                            endpoint.OnDisabledChanged += OnAudioEndpoint_Disabled;

                            if (_EndpointAvailable == false)
                            {
                                _EndpointAvailable = endpoint.IsEndPointEnabled;
                            }
                        }

                        // With no EndPoint, MicrophoneVolumeControl throws here; the catch logs it
                        // and Initialize returns false.
                        CurrentBoostValue = MicrophoneVolumeControl.Boost;

                        if (_microphoneLevel.AudoEndPoint != null)
                        {
                            // Each volume change on that endpoint makes bound views re-read
                            // BoostValue.
                            _microphoneLevel.AudoEndPoint.OnVolumeChanged += OnAudoEndPoint_OnVolumeChanged;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("MicrophoneBosst:Initialize", Severity.FATALERROR, ex);
                return false;
            }

            return true;
        }

        private void OnAudoEndPoint_OnVolumeChanged(double newValue, string context)
        {
            FirePropertyChanged("BoostValue");
        }

        public override CxHDAudioEndPoint EndPoint
        {
            // Null whenever the owning MicrophoneLevel has no endpoint, which also makes
            // IsFeatureAvailable false.
            get { return _microphoneLevel.AudoEndPoint == null ? null : _microphoneLevel.AudoEndPoint.EndPoint; }
        }

        public override string DisplayName
        {
            get
            {
                return base.DisplayName;
            }
            set
            {
                base.DisplayName = value;
            }
        }

        public override bool IsFeatureAvailable
        {
            get { return EndPoint != null && _EndpointAvailable; }
        }

        public bool IsFeatureOn
        {
            get { return _EndpointAvailable; }
        }

        private void OnAudioEndpoint_Enabled(AudioEndPointClient endPoint)
        {
            // Events from endpoints not in the current list are ignored.
            bool fire = false;
            foreach (AudioEndPointClient ep in _AudioEndPointEnumerator.AvailableMicrophoneEndPoints)
            {
                if (ep == endPoint)
                {
                    fire = true;
                    break;
                }
            }

            if (fire)
            {
                _EndpointAvailable = true;
                FirePropertyChanged("IsFeatureAvailable");
                FirePropertyChanged("IsFeatureOn");
            }
        }

        private void OnAudioEndpoint_Disabled(AudioEndPointClient endPoint)
        {
            bool fire = false;
            foreach (AudioEndPointClient ep in _AudioEndPointEnumerator.AvailableMicrophoneEndPoints)
            {
                if (ep == endPoint)
                {
                    fire = true;
                    break;
                }
            }

            if (fire)
            {
                // Availability stays on while any other listed endpoint remains enabled.
                _EndpointAvailable = false;
                foreach (AudioEndPointClient ep in _AudioEndPointEnumerator.AvailableMicrophoneEndPoints)
                {
                    if (ep != endPoint && ep.IsEndPointEnabled)
                    {
                        _EndpointAvailable = true;
                    }
                }
                FirePropertyChanged("IsFeatureAvailable");
                FirePropertyChanged("IsFeatureOn");
            }
        }

        public double BoostStep
        {
            get { return _stepBoost; }
        }

        public double BoostMin
        {
            get { return _minBoost; }
        }

        public double BoostMax
        {
            get { return _maxBoost; }
        }

        public ObservableCollection<string> AvailableBoostValues
        {
            get
            {
                try
                {
                    // Each read rebuilds both collections and refreshes the range from the
                    // control.
                    _availableBoostValues.Clear();
                    _boostValuesMap.Clear();
                    if (MicrophoneVolumeControl == null)
                    {
                        SmartAudioLog.Log("MicrophoneBoost::BoostValue:get", Severity.WARNING, "No interface supporting boost value");
                        return _availableBoostValues;
                    }
                    MicrophoneVolumeControl.BoostRange(out _minBoost, out _maxBoost, out _stepBoost);
                    // A zero step would never advance n, so no labels are produced.
                    if (_stepBoost != 0)
                    {
                        for (double n = _minBoost; n <= _maxBoost; n = n + _stepBoost)
                        {
                            double boostVal = n;

                            // Sign, absolute value rounded to a whole number, then ".0 dB": a
                            // range of -12 to 12 in steps of 6 gives "  -12.0 dB", "  -6.0 dB", "
                            // 0.0 dB", "  +6.0 dB", "  +12.0 dB".
                            string s = (n < 0 ? "  -" : (n > 0 ? "  +" : "   ")) + Math.Abs(n).ToString("0.") + ".0 dB";
                            _availableBoostValues.Add(s);
                            // Two steps that round to the same label, e.g. 1.0 and 1.25, make Add
                            // throw; the catch logs it and the collection keeps the entries added
                            // so far.
                            _boostValuesMap.Add(s, boostVal);
                            
                        }
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("MicrophoneBoost::AvailableBoostValues:get", Severity.FATALERROR, "Error while enumerating boost values", ex);
                }

                return _availableBoostValues;
            }
        }

        public CxHDMasterVolumeControl MicrophoneVolumeControl
        {
            // The as-cast yields null for other control types, which the getters and setter check;
            // a null EndPoint throws instead.
            get { return EndPoint.MasterVolume as CxHDMasterVolumeControl; }
        }

        public String BoostValue
        {
            get
            {
                try
                {
                    if (MicrophoneVolumeControl == null)
                    {
                        SmartAudioLog.Log("MicrophoneBoost::BoostValue:get", Severity.WARNING, "No interface supporting Boost Value");
                        return "";
                    }

                    // An empty map, meaning AvailableBoostValues has not been read, returns "".
                    foreach (KeyValuePair<string, double> kvp in _boostValuesMap)
                    {
                        double vc = 0;
                        try
                        {
                            // Read again on every iteration; if it throws, vc stays 0 and the loop
                            // compares against 0.
                            vc = MicrophoneVolumeControl.Boost;
                        }
                        catch (Exception ex)
                        {
                            SmartAudioLog.Log("MicrophoneBoost::BoostValue:get", Severity.WARNING, "No interface supporting Boost Value", ex);
                        }

                        // Exact match on doubles, with "" when nothing matches. Comparing with the
                        // last known value picks the notification: 0 then 6 fires
                        // IncreaseMicBoostValue and returns the "  +6.0 dB" label.
                        if (kvp.Value == vc)
                        {
                            if (CurrentBoostValue > kvp.Value)
                            {
                                FirePropertyChanged("DecreaseMicBoostValue");
                            }
                            else if (CurrentBoostValue < kvp.Value)
                            {
                                FirePropertyChanged("IncreaseMicBoostValue");
                            }
                            CurrentBoostValue = kvp.Value;
                            return kvp.Key;
                        }
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("MicrophoneBoost::BoostValue:get", Severity.FATALERROR, "Error while getting boost value", ex);
                }

                return "";
            }

            set
            {
                try
                {
                    if (MicrophoneVolumeControl == null)
                    {
                        SmartAudioLog.Log("MicrophoneBoost::BoostValue:set", Severity.WARNING, "No interface supporting boost value");
                        return;
                    }

                    try
                    {
                        // An unknown label throws KeyNotFoundException before anything is written,
                        // and the inner catch logs it as a warning.
                        MicrophoneVolumeControl.Boost = _boostValuesMap[value];
                        CurrentBoostValue = _boostValuesMap[value];
                    }
                    catch (Exception ex)
                    {
                        SmartAudioLog.Log("MicrophoneBoost::BoostValue:set", Severity.WARNING, "No interface supporting boost value", ex);
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("MicrophoneBoost::BoostValue:set", Severity.FATALERROR, "Error while setting boost value", ex);
                }
            }
        }
    }
}
