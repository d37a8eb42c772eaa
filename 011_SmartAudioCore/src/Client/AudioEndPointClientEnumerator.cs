/*
 * Wraps a filtered endpoint enumerator from the audio factory as lists of AudioEndPointClient
 * objects and passes endpoint changes on to listeners. A device change starts a worker thread that
 * waits briefly, refreshes the enumerator and posts OnReEnumerate to the UI dispatcher.
 * RefreshEndPoints queues a rebuild on the UI thread the same way and raises OnRefreshEndpoints
 * with ReEnumBegin. OnEndPointStateChangedInternal forwards most change kinds to that event under
 * a lock shared by all instances. AvailableEndPoints rebuilds the shared list and map on every
 * read, and the render, capture and microphone views and the counts built on them all read it
 * afresh.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using CxHDAudioAPILib;
using Microsoft.Win32;
using SmartAudio.Core.Interfaces;
namespace SmartAudio.Core.Client
{
    /// <summary>
    /// Re-enumerates the endpoints after a device change, on the UI thread.
    /// </summary>
    public delegate void ReEnumerateHandler(string pwstrDeviceId, NewEndPointChange newState);

    /// <summary>
    /// Rebuilds the endpoint lists, on the UI thread.
    /// </summary>
    public delegate void ForceRefreshEndPointsHandler();

    public partial class AudioEndPointClientEnumerator : AudioClient, IAudioEndpointsClientEnumerator
    {
        /// <summary>
        /// The shared list that AvailableEndPoints returns. It is cleared and refilled on each
        /// read, so a reference held by a caller changes under it. It must exist before that
        /// property is read, because Clear is called on it without a null check.
        /// </summary>
        public List<SmartAudio.Core.Client.AudioEndPointClient> _audioEndpoints;
        /// <summary>
        /// Maps DeviceID to client and is rebuilt alongside _audioEndpoints. An endpoint whose
        /// DeviceID is null or already present is left out of the map but stays in the list.
        /// </summary>
        public Dictionary<string, SmartAudio.Core.Client.AudioEndPointClient> _audioEndpointsMap;
        /// <summary>
        /// Raised with a device id and the kind of change. RefreshEndPointsInternal raises it with
        /// the empty Guid's string in place of a device id.
        /// </summary>
        public event DeviceChangeHandler OnRefreshEndpoints;
        /// <summary>
        /// Matches on UniqueIdentifier, not DeviceID. Reading AvailableEndPoints here rebuilds the
        /// shared list and map as a side effect. Returns false when there are no endpoints.
        /// </summary>
        private bool IsKnownDevice(string pwstrDeviceId)
        {            
            foreach (SmartAudio.Core.Client.AudioEndPointClient endpoint in (this.AvailableEndPoints))
            {
                Trace.WriteLine("AudioEndPointClientEnumerator::IsKnownDevice() " + ((ICxHDAudioEndPoint)endpoint.EndPoint).UniqueIdentifier);
                if (((ICxHDAudioEndPoint)endpoint.EndPoint).UniqueIdentifier == pwstrDeviceId)
                {
                    return true;
                }
            }
            return false;
        }

        private void OnDeviceStateChanged(string pwstrDeviceId, NewEndPointChange newState)
        {
            // Each change gets its own thread, so this method returns without waiting for the
            // refresh. The id and state travel in one RefreshThreadParams because a parameterized
            // thread start takes a single object.
            System.Threading.Thread thread = new System.Threading.Thread(refreshendpoints);
            RefreshThreadParams RefreshParams = new RefreshThreadParams();
            RefreshParams.DeviceID = pwstrDeviceId;
            RefreshParams.NewState = newState;
            thread.Start(RefreshParams);
        }

        private void refreshendpoints(Object object1)
        {
            RefreshThreadParams refreshParams = object1 as RefreshThreadParams;

            try
            {
                // A fixed 250 ms pause comes before the device list is re-read, and each change
                // event pays it on its own thread.
                System.Threading.Thread.Sleep(250);
                
                (AudioEndpointEnumerator as ICxHDAudioEndPointEnumerator).Refresh();
                // Refresh repeats the enumerator refresh but swallows its own errors. A failure in
                // the line above instead jumps to the catch and skips the UI notification.
                Refresh();

                // BeginInvoke queues OnReEnumerate on the UI dispatcher at Render priority and
                // returns at once, so the handler runs on the UI thread rather than on this
                // worker.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, new ReEnumerateHandler(OnReEnumerate), refreshParams.DeviceID, refreshParams.NewState);
            }
            catch (Exception ex)
            {
                // Any failure ends the worker with only a log entry and no notification. This
                // includes a null refreshParams when the argument is of another type.
                SmartAudioLog.Log("AudioEndPointClientEnumerator::OnEndpointStateChangeHandler()", Severity.FATALERROR, "Error while evaluating State Change Events", ex);
            }
        }

        /// <summary>
        /// Can be called from any thread. The rebuild is queued on the UI dispatcher, and this
        /// method returns before it runs.
        /// </summary>
        public void RefreshEndPoints()
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, new ForceRefreshEndPointsHandler(RefreshEndPointsInternal));
        }
        private void RefreshEndPointsInternal()
        {
            // The main window's cursor is captured here and put back in finally, whatever the
            // outcome.
            Cursor oldCursor = Application.Current.MainWindow.Cursor;
            try
            {
                (AudioEndpointEnumerator as ICxHDAudioEndPointEnumerator).Refresh();

                // Notify that something has changed, and receivers need to Refresh Endpoints
                try
                {
                    // Listeners receive the empty Guid instead of a device id, together with
                    // ReEnumBegin. The inner try logs a listener's failure, with its stack trace
                    // in the message, separately from a failure of the enumerator refresh.
                    OnRefreshEndpoints(Guid.Empty.ToString(), NewEndPointChange.ReEnumBegin);
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("AudioEndPointClientEnumerator::OnEndpointStateChangeHandler()", Severity.FATALERROR, "Error while evaluating State Change Events " + ex.StackTrace, ex);
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("AudioEndPointClientEnumerator::OnEndpointStateChangeHandler()", Severity.FATALERROR, "Error while evaluating State Change Events", ex);
            }
            finally
            {
                Application.Current.MainWindow.Cursor = oldCursor;
            }
        }

        /// <summary>
        /// Every instance locks the same Type object, so calls are serialized across all instances,
        /// not per object, and listeners run while the lock is held.
        /// </summary>
        public virtual void OnEndPointStateChangedInternal(string pwstrDeviceId, NewEndPointChange newState)
        {
            lock (typeof(SmartAudio.Core.Client.AudioEndPointClientEnumerator))
            {
                try
                {                    
                    switch (newState)
                    {
                        // ReEnumBegin is dropped on this path. Change kinds not listed also fall
                        // through the switch and are ignored.
                        case NewEndPointChange.ReEnumBegin:
                            break;
                        case NewEndPointChange.ReEnumEnd:
                        case NewEndPointChange.Removed:
                        case NewEndPointChange.UnPlugged:
                        case NewEndPointChange.Disabled:
                        case NewEndPointChange.Added:
                        case NewEndPointChange.Plugged:
                        case NewEndPointChange.Enabled:                                                        
                            // With no subscribers the change is dropped.
                            if (OnRefreshEndpoints != null)
                            {
                                OnRefreshEndpoints(pwstrDeviceId, newState);
                            }     
                            break;
                    }
                }
                catch( Exception ex )
                {
                    // A listener's exception is logged and not rethrown, so the caller never sees
                    // it.
                    SmartAudioLog.Log( "AudioEndPointClientEnumerator::OnEndPointStateChangedInternal()", Severity.FATALERROR, ex );
                }
            }
        }

        /// <summary>
        /// Errors from the enumerator refresh are swallowed without logging, so callers cannot tell
        /// whether it worked.
        /// </summary>
        public virtual void Refresh()
        {
            try
            {
                (AudioEndpointEnumerator as ICxHDAudioEndPointEnumerator).Refresh();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each read clears both collections, then adds one client per endpoint in enumerator
        /// order. On an exception the partly built list is returned after logging, so a failure can
        /// yield fewer endpoints instead of an error.
        /// </summary>
        public virtual List<SmartAudio.Core.Client.AudioEndPointClient> AvailableEndPoints
        {
            get
            {
                try
                {
                    _audioEndpointsMap.Clear();
                    _audioEndpoints.Clear();
                    SmartAudio.Core.Client.AudioEndPointClient audioClient;
                    foreach (CxHDAudioEndPoint endpoint in (AudioEndpointEnumerator as ICxHDAudioEndPointEnumerator))
                    {
                        // CreateItem chooses the client type. When it yields null or something
                        // other than an AudioEndPointClient, a plain AudioEndPointClient is made,
                        // so every endpoint is still listed.
                        audioClient = CreateItem(endpoint, AudioFactory) as SmartAudio.Core.Client.AudioEndPointClient;
                        if (audioClient == null)
                        {
                            audioClient = new SmartAudio.Core.Client.AudioEndPointClient(endpoint, AudioFactory);
                        }
                        _audioEndpoints.Add(audioClient);
                        AddToMap(audioClient);
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("AudioEndPointClientEnumerator::AvailableEndPoints()", Severity.FATALERROR, ex);
                }
                return _audioEndpoints;
            }
        }
        /// <summary>
        /// Dictionary.Add throws on a repeated DeviceID, and that is caught and logged. The first
        /// client for an id therefore stays in the map, while the duplicate still sits in the list.
        /// </summary>
        public void AddToMap(SmartAudio.Core.Client.AudioEndPointClient audioClient)
        {
            try
            {
                if ((audioClient.EndPoint as ICxHDAudioEndPoint).DeviceID != null)
                {
                    _audioEndpointsMap.Add((audioClient.EndPoint as ICxHDAudioEndPoint).DeviceID, audioClient);
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("AudioEndPointClientEnumerator::AddToMap()", Severity.FATALERROR, "Failed to add to MAP", ex);
            }
        }

        /// <summary>
        /// Asks the factory on every read, with no caching in this class, for an enumerator over
        /// layered, primary and secondary endpoints. SAAudioEndPointClient caches the same request
        /// instead.
        /// </summary>
        public virtual CxHDAudioEndPointEnumerator AudioEndpointEnumerator
        {
            get
            {
                return (AudioFactory as ICxHDAudioFactory).get_FilteredEndpointEnumerator(true, CxEnumerationFilterFlags.FILTER_LAYERED | CxEnumerationFilterFlags.FILTER_PRIMARY | CxEnumerationFilterFlags.FILTER_SECONDARY);
            }
        }

        public override bool IsFeatureAvailable
        {
            get
            {
                // False when the filtered enumerator reports no endpoints.
                if ((AudioEndpointEnumerator as ICxHDAudioEndPointEnumerator).Count <= 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Keeps the endpoints whose EndPoint is a CxHDAudioRenderDevice, as IAudioEndPoint and in
        /// enumerator order. A new list is built on every read, and an error is logged and returns
        /// what was collected so far.
        /// </summary>
        public virtual List<IAudioEndPoint> AvailableRenderEndPoints
        {
            get
            {
                List<IAudioEndPoint> renders = new List<IAudioEndPoint>();

                try
                {
                    CxHDAudioRenderDevice endpoint;
                    foreach (var feature in AvailableEndPoints)
                    {
                        endpoint = feature.EndPoint as CxHDAudioRenderDevice;
                        if(endpoint != null)
                            renders.Add(feature as IAudioEndPoint);
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("AudioEndPointClientEnumerator::AvailableRenderEndPoints {get}", Severity.FATALERROR, "Failed to enumerate render devices ", ex);
                }
                return renders;
            }
        }
        /// <summary>
        /// Filters the same way for CxHDAudioCaptureDevice. Its log entry reuses the render
        /// property's name and message, so capture failures appear in the log under that label.
        /// </summary>
        public virtual List<IAudioEndPoint> AvailableCaptureEndPoints
        {
            get
            {
                List<IAudioEndPoint> capture = new List<IAudioEndPoint>();

                try
                {
                    CxHDAudioCaptureDevice endpoint;
                    foreach (var feature in AvailableEndPoints)
                    {
                        endpoint = feature.EndPoint as CxHDAudioCaptureDevice;
                        if (endpoint != null)
                            capture.Add(feature as IAudioEndPoint);
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("AudioEndPointClientEnumerator::AvailableRenderEndPoints {get}", Severity.FATALERROR, "Failed to enumerate render devices ", ex);
                }
                return capture;
            }
        }
        /// <summary>
        /// The number of playback devices enabled in the operating system, plugged in or not; read
        /// afresh from the device on every call.
        /// </summary>
        public int RenderEndpointsEnabled
        {
            get
            {
                return CountEnabled(AvailableRenderEndPoints);
            }
        }

        /// <summary>
        /// The number of recording devices enabled in the operating system, plugged in or not; read
        /// afresh from the device on every call.
        /// </summary>
        public int CaptureEndpointsEnabled
        {
            get
            {
                return CountEnabled(AvailableCaptureEndPoints);
            }
        }

        /// <summary>
        /// An endpoint whose state cannot be read is logged and not counted.
        /// </summary>
        private static int CountEnabled(List<IAudioEndPoint> endPoints)
        {
            int enabled = 0;
            foreach (IAudioEndPoint endPoint in endPoints)
            {
                try
                {
                    // Each endpoint is read inside its own try, so one failing endpoint does not
                    // stop the rest. For example, three endpoints with one enabled and one
                    // throwing give 1.
                    if (endPoint.IsEndPointEnabled)
                    {
                        enabled++;
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("AudioEndPointClientEnumerator::CountEnabled()", Severity.WARNING, "Failed to read the state of " + endPoint.DisplayName, ex);
                }
            }
            return enabled;
        }

        /// <summary>
        /// Always a new empty list, so no mixer endpoints are reported from here.
        /// </summary>
        public virtual List<IAudioEndPoint> AvailableMixerEndPoints
        {
            get
            {
                List<IAudioEndPoint> mixers = new List<IAudioEndPoint>();                
                return mixers;
            }
        }
        /// <summary>
        /// Keeps capture endpoints of the microphone, USB, line-in or NREndpointC types whose
        /// master volume control reports a nonzero boost. There is no try here, so an error from
        /// the device reaches the caller.
        /// </summary>
        public virtual List<AudioEndPointClient> AvailableMicrophoneEndPoints
        {
            get
            {
                List<AudioEndPointClient> micEndPointClientList = new List<AudioEndPointClient>();

                CxHDAudioCaptureDevice captureDevice;
                CxHDMasterVolumeControl masterVolume;
                double min, step, boost;
                foreach (var feature in AvailableEndPoints)
                {
                    captureDevice = feature.EndPoint as CxHDAudioCaptureDevice;
                    if (captureDevice != null)
                    {
                        if (captureDevice.CaptureDeviceType == CxCaptureDeviceType.CxCaptureDeviceType_Microphone ||
                            captureDevice.CaptureDeviceType == CxCaptureDeviceType.CxCaptureDeviceType_USB ||
                            captureDevice.CaptureDeviceType == CxCaptureDeviceType.CxCaptureDeviceType_Linein ||
                            captureDevice.CaptureDeviceType == CxCaptureDeviceType.CxCaptureDeviceType_NREndpointC )
                        {
                            masterVolume = feature.EndPoint.MasterVolume as CxHDMasterVolumeControl;
                            if (masterVolume != null)
                            {
                                min = 0.0;
                                step = 0.0;
                                boost = 0.0;
                                // min, step and boost start at 0, and BoostRange writes its
                                // results into them by reference. Only boost is tested: an
                                // endpoint reporting boost 0 is left out, and one reporting any
                                // other value is kept.
                                masterVolume.BoostRange(ref min, ref step, ref boost);
                                if (boost != 0.0)
                                {
                                    micEndPointClientList.Add(feature);
                                }
                            }
                        }
                    }
                }
                return micEndPointClientList;
            }
        }

        /// <summary>
        /// How many of the microphone endpoints (AvailableMicrophoneEndPoints) are not line-in
        /// ones. With fewer than two, the recording pages look at the jacks to tell whether the
        /// microphone in use is an external one.
        /// </summary>
        public int MicCountNoLineIn
        {
            get
            {
                int count = 0;
                try
                {
                    // Each read rebuilds AvailableMicrophoneEndPoints and the endpoint list
                    // beneath it.
                    foreach (AudioEndPointClient microphone in AvailableMicrophoneEndPoints)
                    {
                        if (microphone.CaptureDeviceType != CxCaptureDeviceType.CxCaptureDeviceType_LineIn)
                        {
                            count++;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On failure the count reached so far is returned, for example 1 if reading
                    // the second microphone throws.
                    SmartAudioLog.Log("AudioEndPointClientEnumerator::MicCountNoLineIn {get}", Severity.FATALERROR, "Failed to count the microphones", ex);
                }
                return count;
            }
        }
    }
}
