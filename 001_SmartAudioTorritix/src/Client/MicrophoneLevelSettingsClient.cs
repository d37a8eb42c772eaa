/*
 * Groups a microphone recording-level client and a microphone-boost client under one settings
 * client for the UI. MicrophoneLevel scans the Torritix endpoint list on every access and picks
 * the first microphone-type capture device whose master volume reports a nonzero boost resolution.
 * MicrophoneBoost reads and writes that device's boost through its master volume control,
 * translating between display strings and numbers through _boostValuesMap. Separately,
 * MicrophoneBoost tracks the enabled state of the first capture endpoint from the client manager's
 * global "AudioEndPoints" object, and reports the feature available only when the scan finds a
 * device and that endpoint is enabled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.Client;
using SmartAudio.Localization.Properties;
using System.Windows.Input;
using SmartAudio.Core.Utilities;

namespace SmartAudio.Torritix.Client
{
    /// <summary>
    /// Container client whose two child clients share one endpoint enumerator; it exposes fixed
    /// header strings and both children for binding.
    /// </summary>
    public class MicrophoneLevelSettingsClient : AudioClient
    {
        MicrophoneLevel _microphoneLevel = null;
        MicrophoneBoost _microphoneBoost = null;
        public AudioTorritixEndpointsEnumerator _endPointEnumertor = null;

        public MicrophoneLevelSettingsClient(AudioTorritixEndpointsEnumerator endPointEnumertor, IClientManager clientManager)
            : base("Microhone Level Settings", clientManager.AudioFactory)
        {
            IsRootItem = false;
            _endPointEnumertor = endPointEnumertor;
            // Created before the boost client, because the boost client's constructor takes it and
            // resolves its endpoint through it.
            _microphoneLevel = new MicrophoneLevel(endPointEnumertor, clientManager.AudioFactory);
            _microphoneBoost = new MicrophoneBoost(_microphoneLevel, clientManager);
        }

        #region IClient Propeties
        public string RecordingLevelHeader
        {
            get
            {
                return "Recording Volume";
            }
        }

        public string MicrophoneBoostHeader
        {
            get
            {
                return "Microphone Boost";
            }
        }

        public MicrophoneLevel MicrophoneLevel
        {
            get
            {
                return _microphoneLevel;
            }
        }

        public MicrophoneBoost MicrophoneBoost
        {
            get
            {
                return _microphoneBoost;
            }
        }

        public override bool IsFeatureAvailable
        {
            get
            {
                // Counts every endpoint the enumerator holds, so this is true whenever any
                // endpoint exists, even when MicrophoneLevel finds no microphone with boost.
                if (_endPointEnumertor.AudioEndpointEnumerator.Count <= 0)
                {
                    return false;
                }
                return true;
            }
        }

       

        public override string HeaderText
        {
            get
            {
                return Resources.SA_MENU_Levels;
            }
        }
        #endregion
    }

    /// <summary>
    /// Exposes the boost of the selected microphone as a string key from _boostValuesMap, and
    /// raises property changes when the tracked capture endpoint is enabled or disabled.
    /// </summary>
    public class MicrophoneBoost : AudioEndPointClient
    {

        public MicrophoneLevel _microphoneLevel = null;
        private IAudioEndpointsClientEnumerator _AudioEndPointEnumerator;
        private IAudioEndPoint _CaptureEndpoint;
        private bool _EndpointAvailable;

        public ObservableCollection<string> _availableBoostValues = new ObservableCollection<string>();
        /// <summary>
        /// Maps each display string to a boost value. The BoostValue getter searches it for an
        /// exact match with the hardware value, and the setter looks values up by key.
        /// </summary>
        public Dictionary<string, double> _boostValuesMap = new Dictionary<string, double>();

        public MicrophoneBoost(MicrophoneLevel microphoneLevel, IClientManager clientManager)
            : base("Microhone Boost Client", clientManager.AudioFactory)
        {
            IsRootItem = false;
            _microphoneLevel = microphoneLevel;
            // Must be assigned before Initialize runs, because Initialize reads the global objects
            // through ClientManager.
            ClientManager = clientManager;
            Initialize();
        }

        /// <summary>
        /// Last boost value read or written; the BoostValue getter compares the hardware value
        /// against it to decide whether the boost went up or down.
        /// </summary>
        public double CurrentBoostValue { get; set; }

        public override bool Initialize()
        {
            try
            {
                // Starts false, so a missing enumerator or an empty capture list leaves the
                // feature reported as off.
                _EndpointAvailable = false;
                _AudioEndPointEnumerator = ClientManager.GlobalObjects["AudioEndPoints"] as IAudioEndpointsClientEnumerator;
                if ((_AudioEndPointEnumerator != null) && (_AudioEndPointEnumerator.AvailableCaptureEndPoints.Count>0))
                {
                    // Only the first capture endpoint is tracked; the enabled and disabled
                    // handlers below ignore events from any other endpoint.
                    _CaptureEndpoint = _AudioEndPointEnumerator.AvailableCaptureEndPoints[0];
                    _CaptureEndpoint.OnEnabledChanged += new DeviceEnabledHandler(OnAudioEndpoint_Enabled);
                    _CaptureEndpoint.OnDisabledChanged += new DeviceDisabledHandler(OnAudioEndpoint_Disabled);
                    _EndpointAvailable = _CaptureEndpoint.IsEndPointEnabled;
                    // Seeds CurrentBoostValue, so a first BoostValue read with an unchanged
                    // hardware value fires neither direction event.
                    CurrentBoostValue = MicrophoneVolumeControl.Boost;
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("MicrophoneBosst:Initialize", Severity.Error, ex);
                // Any failure is logged and reported as false, including one thrown after the
                // handlers were attached; _EndpointAvailable keeps whatever was last assigned.
                return false;
            }

            return true;
        }

        void MasterVolumeControl_OnVolumeChanged(double newValue, string context)
        {
            FirePropertyChanged("BoostValue");
        }

        public override global::CxHDAudioAPILib.CxHDAudioEndPoint EndPoint
        {
            get
            {
                // Delegates to MicrophoneLevel's scan, so the result follows the current endpoint
                // list and is null when no boost-capable microphone exists.
                if (_microphoneLevel.AudoEndPoint == null)
                    return null;

                // There is only one capture device, so return that one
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
                // Needs both a boost-capable microphone from the scan and an enabled first capture
                // endpoint; these come from two different enumerators.
                return (EndPoint != null) && _EndpointAvailable;
            }
        }


        /// <summary>
        /// Unlike IsFeatureAvailable, this reflects only the enabled state of the tracked endpoint.
        /// </summary>
        public bool IsFeatureOn
        {
            get
            {
                return _EndpointAvailable;
            }
        }

        /// <summary>
        /// Method to notify when an end point is enabled
        /// </summary>
        /// <param name="endPoint"></param>
        private void OnAudioEndpoint_Enabled(AudioEndPointClient endPoint)
        {
            // Compares by reference with the tracked endpoint, so events from other endpoints
            // change nothing.
            if (endPoint == _CaptureEndpoint)
            {
                _EndpointAvailable = true;
                // Both properties depend on _EndpointAvailable, so both are raised for bound
                // controls.
                FirePropertyChanged("IsFeatureAvailable");
                FirePropertyChanged("IsFeatureOn");
            }
        }

        /// <summary>
        /// Method to notify when an end point is disabled
        /// </summary>
        /// <param name="endPoint"></param>
        private void OnAudioEndpoint_Disabled(AudioEndPointClient endPoint)
        {
            if (endPoint == _CaptureEndpoint)
            {
                _EndpointAvailable = false;
                FirePropertyChanged("IsFeatureAvailable");
                FirePropertyChanged("IsFeatureOn");
            }
        }

        public CxHDAudioAPILib.CxHDMasterVolumeControl MicrophoneVolumeControl
        {
            get
            {
                // Reads EndPoint once into a local because each EndPoint access rescans the
                // endpoints; the null check and the cast therefore use the same result.
                CxHDAudioAPILib.CxHDAudioEndPoint endPoint = EndPoint;
                if (endPoint == null)
                    return null;
                // Null when the endpoint's master volume is not a CxHDMasterVolumeControl.
                return endPoint.MasterVolume as CxHDAudioAPILib.CxHDMasterVolumeControl;
            }
        }

        public string BoostValue
        {
            get
            {
                try
                {
                    // Returns an empty string rather than null when no volume control can be
                    // reached.
                    if (MicrophoneVolumeControl == null)
                    {
                        SmartAudioLog.Log("MicrophoneBoost::BoostValue:get", Severity.Trace, "No interface supporting Boost Value");
                        return "";
                    }
                    // Returns the first entry whose value exactly equals the hardware boost; with
                    // an empty map or no match, the getter returns an empty string. Example: if
                    // CurrentBoostValue is 0.0, the hardware reports 10.0, and some key maps to
                    // 10.0, the getter raises IncreaseMicBoostValue, sets CurrentBoostValue to
                    // 10.0 and returns that key.
                    foreach (KeyValuePair<string, double> boostValuePair in _boostValuesMap)
                    {
                        double boostValue = 0.0;
                        try
                        {
                            // Read again for each entry. If the read throws, boostValue stays 0.0,
                            // so an entry mapped to 0.0 would still match.
                            boostValue = MicrophoneVolumeControl.Boost;
                        }
                        catch (Exception ex)
                        {
                            SmartAudioLog.Log("MicrophoneBoost::BoostValue:get", Severity.Trace, "No interface supporting Boost Value", ex);
                        }
                        if (boostValuePair.Value == boostValue)
                        {
                            // Reading the property therefore has a side effect: the direction
                            // events drive the handler's up and down buttons, and equal values
                            // raise neither.
                            if (CurrentBoostValue > boostValuePair.Value)
                            {
                                FirePropertyChanged("DicreaseMicBoostValue");
                            }
                            else if (CurrentBoostValue < boostValuePair.Value)
                            {
                                FirePropertyChanged("IncreaseMicBoostValue");
                            }
                            CurrentBoostValue = boostValuePair.Value;
                            return boostValuePair.Key;
                        }
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("MicrophoneBoost::BoostValue:get", Severity.Error, "Error while getting boost value", ex);
                }

                return "";
            }
            set
            {
                try
                {
                    if (MicrophoneVolumeControl == null)
                    {
                        SmartAudioLog.Log("MicrophoneBoost::BoostValue:set", Severity.Trace, "No interface supporting boost value");
                        return;
                    }
                    try
                    {
                        // A key that is absent from the map throws; the inner catch logs it at
                        // Trace level and leaves both the hardware and CurrentBoostValue
                        // unchanged.
                        MicrophoneVolumeControl.Boost = _boostValuesMap[value];
                        // Assigned after the hardware write, so if that write throws,
                        // CurrentBoostValue keeps its old value.
                        CurrentBoostValue = _boostValuesMap[value];
                    }
                    catch (Exception ex)
                    {
                        SmartAudioLog.Log("MicrophoneBoost::BoostValue:set", Severity.Trace, "No interface supporting boost value", ex);
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("MicrophoneBoost::BoostValue:set", Severity.Error,
                                      "Error while setting boost value", ex);
                }
            }
        }

         
    }

    /// <summary>
    /// Selects the microphone endpoint whose level and boost the other clients control.
    /// </summary>
    public class MicrophoneLevel : AudioClient
    {
        public AudioTorritixEndpointsEnumerator _availableEndpointsEnumerator = null;
        public MicrophoneLevel(AudioTorritixEndpointsEnumerator endPointEnumertor, CxHDAudioFactory audioFactory)
            : base("Microhone Levels Client", audioFactory)
        {
            IsRootItem = false;
            _availableEndpointsEnumerator = endPointEnumertor;
            FriendlyName = "Microphone Levels";
        }

        public AudioEndPointClient AudoEndPoint
        {
            get
            {
                List<AudioEndPointClient> listOfCaptureDevices = new List<AudioEndPointClient>();

                // Returns the first endpoint, in enumeration order, that is a capture device of
                // type DOCKSTATIONMICROPHONE, INTERNALMICROPHONE or MICROPHONE and whose
                // CxHDMasterVolumeControl reports a nonzero boost resolution. Nothing is cached,
                // so every access scans again.
                foreach (AudioEndPointClient curAudioEndPoint in _availableEndpointsEnumerator.AvailableEndPoints)
                {
                    CxHDAudioCaptureDevice captureDevice = curAudioEndPoint.EndPoint as CxHDAudioCaptureDevice;
                    if (captureDevice != null)
                    {
                        if ((captureDevice.CaptureDeviceType == CxCaptureDeviceType.DOCKSTATIONMICROPHONE) ||
                            (captureDevice.CaptureDeviceType == CxCaptureDeviceType.INTERNALMICROPHONE) ||
                            (captureDevice.CaptureDeviceType == CxCaptureDeviceType.MICROPHONE))
                        {
                            CxHDMasterVolumeControl masterVolumeControl = curAudioEndPoint.EndPoint.MasterVolume as CxHDMasterVolumeControl;
                            if (masterVolumeControl != null)
                            {
                                double minBoostRange = 0;
                                double maxBoostRange = 0;
                                double boostRangeResolution = 0;
                                // The three outputs start at 0 and are filled by reference; only
                                // the resolution is checked below.
                                masterVolumeControl.BoostRange(ref minBoostRange, ref maxBoostRange, ref boostRangeResolution);

                                if (boostRangeResolution != 0.0) // Means that this control support boost
                                    return curAudioEndPoint;
                            }
                        }
                    }
                }
                // Null when no endpoint qualifies; IsFeatureAvailable and the settings handler
                // both treat this as having no microphone.
                return null;
            }
        }

        #region IClient Propeties
        public override bool IsFeatureAvailable
        {
            get
            {
                // Runs the full endpoint scan on every call.
                if (AudoEndPoint == null) 
                {
                    return false;
                }
                return true;
                
               
            }
        }

        public override string Handler
        {
            get
            {
                // Fixed string that matches the UniqueID SimpleLevelControl assigns. The setter
                // still stores into the base property, but this getter never reads it.
                return "Endpoint Handler";
            }
            set
            {
                base.Handler = value;
            }
        }
        #endregion
    }
}
