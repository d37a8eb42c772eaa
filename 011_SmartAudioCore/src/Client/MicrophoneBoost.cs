/*
 * Exposes the microphone boost of the endpoint owned by a MicrophoneLevel as a list of dB labels
 * plus the current label for the UI. AvailableBoostValues asks the master volume control for its
 * boost range and fills both the label list and a label-to-value map. BoostValue then reads the
 * device boost and looks up its label in that map, so the list must be read before the current
 * value can be shown. Endpoint enable and disable handlers maintain a flag that, together with a
 * non-null endpoint, decides whether the feature is offered.
 */
using System;
using System.Collections.Generic;
using CxHDAudioAPILib;
using SmartAudio.Localization.Properties;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Client
{
    //!Microphone Boost class represents all the features around it
    public class MicrophoneBoost : AudioEndPointClient
    {
        /// <summary>
        /// EndPoint reads through this owner on every call instead of keeping its own copy of the
        /// endpoint.
        /// </summary>
        public MicrophoneLevel _microphoneLevel;
        IAudioEndpointsClientEnumerator _AudioEndPointEnumerator;
        /// <summary>
        /// Written by the endpoint enable and disable handlers and read by IsFeatureAvailable and
        /// IsFeatureOn.
        /// </summary>
        bool _EndpointAvailable;
        public System.Collections.ObjectModel.ObservableCollection<string> _availableBoostValues = new System.Collections.ObjectModel.ObservableCollection<string>();
        /// <summary>
        /// Filled together with _availableBoostValues and keyed by the label text, so BoostValue
        /// can map a device value back to its label.
        /// </summary>
        public Dictionary<string, double> _boostValuesMap = new Dictionary<string, double>();

        #region Constructor and Destrucotor
        public MicrophoneBoost(MicrophoneLevel microphoneLevel, IClientManager clientManager)
            : base("Microhone Boost Client", clientManager.AudioFactory)
        {
            IsRootItem = false;
            _microphoneLevel = microphoneLevel;
            ClientManager = clientManager;
            Initialize();
        }

        /// <summary>
        /// The last value BoostValue matched; the next match is compared with it to choose between
        /// the increase and decrease notifications.
        /// </summary>
        public double CurrentBoostValue
        {
            get;
            set;
        }


        private void MasterVolumeControl_OnVolumeChanged(double newValue, string context)
        {
            FirePropertyChanged("BoostValue");
        }

        public override CxHDAudioAPILib.CxHDAudioEndPoint EndPoint
        {
            get
            {
                // Null when the level has no endpoint yet, and IsFeatureAvailable then reports
                // false.
                if (_microphoneLevel.AudoEndPoint == null) { return null; }
                return _microphoneLevel.AudoEndPoint.EndPoint;
            }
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
            get
            {
                return EndPoint != null && _EndpointAvailable;
            }
        }

        public bool IsFeatureOn
        {
            get
            {
                return _EndpointAvailable;
            }
        }

        private void OnAudioEndpoint_Enabled(AudioEndPointClient endPoint)
        {
            bool exist = false;
            // Only endpoints found in the enumerator's microphone list change availability; events
            // for any other endpoint are ignored.
            foreach (AudioEndPointClient device in _AudioEndPointEnumerator.AvailableMicrophoneEndPoints)
            {
                if (device == endPoint)
                {
                    exist = true;
                    break;
                }
            }


            if (exist)
            {
                _EndpointAvailable = true;
                FirePropertyChanged("IsFeatureAvailable");
                FirePropertyChanged("IsFeatureOn");
            }

        }
        private void OnAudioEndpoint_Disabled(AudioEndPointClient endPoint)
        {
            bool exist = false;
            foreach (AudioEndPointClient device in _AudioEndPointEnumerator.AvailableMicrophoneEndPoints)
            {
                if (device == endPoint)
                {
                    exist = true;
                    break;
                }
            }

            if (exist)
            {
                // Availability stays on while any other listed endpoint remains enabled.
                _EndpointAvailable = false;
                // Example: with two listed microphones both enabled, disabling one leaves the flag
                // true because the other still reports IsEndPointEnabled; disabling the remaining
                // one leaves it false.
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

        public System.Collections.ObjectModel.ObservableCollection<string> AvailableBoostValues
        {
            get
            {
                try
                {
                    // Both collections are rebuilt on every read, so the map always matches the
                    // list just returned.
                    _availableBoostValues.Clear();
                    _boostValuesMap.Clear();
                    if (MicrophoneVolumeControl == null)
                    {
                        SmartAudioLog.Log("MicrophoneBoost::BoostValue:get", Severity.WARNING, "No interface supporting boost value");
                        return _availableBoostValues;
                    }

                    double lowValue = 0;
                    double highValue = 0;
                    double steps = 0;

                    // BoostRange fills the low bound, the high bound and the step size; a zero
                    // step skips the loop, which would otherwise never advance.
                    MicrophoneVolumeControl.BoostRange(ref lowValue, ref highValue, ref steps);
                    if (steps !=0)
                    {
                        for(double i = lowValue; i <= highValue; i = i+steps)
                        {
                            double actualValue = i;

                            // Example: a range of 0 to 20 in steps of 10 gives "   0.0 dB", "
                            // +10.0 dB" and "  +20.0 dB"; each value is rounded to a whole number
                            // before ".0 dB" is appended.
                            string boostValue = (i < 0) ?"  -" : (i > 0) ? "  +" : "   ";
                            boostValue = boostValue + i.ToString("0.").ToString()+".0 dB";
                            System.Diagnostics.Trace.WriteLine(" Boost Value : " + boostValue);
                            _availableBoostValues.Add(boostValue);
                            // Dictionary.Add throws on a repeated label, for instance when two
                            // steps round to the same whole number; the catch logs this, and the
                            // list keeps the entries added so far.
                            _boostValuesMap.Add(boostValue, actualValue);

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

        public CxHDAudioAPILib.CxHDMasterVolumeControl MicrophoneVolumeControl
        {
            get
            {
                // Needs a non-null EndPoint; both getters that use it read it inside their try
                // blocks.
                return EndPoint.MasterVolume as CxHDMasterVolumeControl;
            }
        }

        public string BoostValue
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

                    // Empty until AvailableBoostValues has been read, and in that case the result
                    // is the empty string.
                    foreach (KeyValuePair<string, double> kvpair in _boostValuesMap)
                    {
                        double CurBoost = 0;
                        try
                        {
                            // If reading the boost fails, CurBoost stays 0 and can still match a 0
                            // dB entry.
                            CurBoost = MicrophoneVolumeControl.Boost;
                        }
                        catch (Exception ex)
                        {
                            SmartAudioLog.Log("MicrophoneBoost::BoostValue:get", Severity.WARNING, "No interface supporting Boost Value",ex);
                        }
                        if (kvpair.Value == CurBoost)
                        {
                            // Example: with CurrentBoostValue at 10 and a device boost of 20, this
                            // fires IncreaseMicBoostValue, stores 20 and returns the "  +20.0 dB"
                            // label.
                            if (CurrentBoostValue > kvpair.Value)
                            {
                                FirePropertyChanged("DecreaseMicBoostValue");
                            }
                            else if (CurrentBoostValue < kvpair.Value)
                            {
                                FirePropertyChanged("IncreaseMicBoostValue");
                            }

                            CurrentBoostValue = kvpair.Value;
                            return kvpair.Key;
                        }
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("MicrophoneBoost::BoostValue:get", Severity.FATALERROR, "Error while getting boost value", ex);
                }
                // Reached when no map entry exactly equals the device boost, or after an error was
                // logged.
                return "";
            }
        }
        #endregion
    }
}
