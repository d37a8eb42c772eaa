/*
 * Shows one volume bar per audio endpoint exposed by a connected endpoints enumerator, and
 * rebuilds that list whenever the enumerator reports an endpoint change. Connect must run first:
 * it stores the enumerator object, refreshes it, subscribes to its refresh event and builds the
 * first set of bars. EnumeratorEndPoints is the only rebuild path. Connect, the refresh event and
 * the AudioEndPointEnumerator setter all reach it, and it clears the panel and the parallel
 * control list and then recreates both from AvailableEndPoints. A separate headphone status
 * handler turns speaker branding on or off on the UI thread, depending on whether a jack is
 * plugged in.
 */
using SmartAudio.Core;
using SmartAudio.Core.Client;
using static SmartAudio.Core.CxHDAudioAPIHandlers;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace SmartAudio.Torritix.Handlers
{
	/// <summary>
	/// Interaction logic for TorritixAudioEndPointFeatureHandler.xaml
	/// </summary>
	public partial class TorritixAudioEndPointFeatureHandler : SmartAudio.Core.Handler
	{

		public TorritixAudioEndPointFeatureHandler()
            : base("Torritix EndPoint Enumerator")
		{
			InitializeComponent();
            _endPointVolumeControls = new List<VolumeBarControl>();
		}

        /// <summary>
        /// Mirrors the children of _volumeBarContainer; both are cleared and filled together, so
        /// their order matches.
        /// </summary>
        List <VolumeBarControl> _endPointVolumeControls;

        public CxHDAudioAPILib.CxHDAudioEndPointEnumerator _endPointEnumerator;
        /// <summary>
        /// Assigning a value triggers a full rebuild of the bars, but the rebuild reads from
        /// _endPointFeature, not from the assigned enumerator, so it relies on Connect having run;
        /// otherwise the exception is caught and logged.
        /// </summary>
        public CxHDAudioAPILib.CxHDAudioEndPointEnumerator AudioEndPointEnumerator
        {
            get { return _endPointEnumerator; }
            set {
                    _endPointEnumerator = value;
                    EnumeratorEndPoints();
                }
        }

		SmartAudio.Torritix.Client.AudioTorritixEndpointsEnumerator _endPointFeature;
        /// <summary>
        /// Returns false only when the object is not an AudioTorritixEndpointsEnumerator; any
        /// exception is logged and still reports true.
        /// </summary>
        public override bool Connect(object objectToConnect)
        {
            try
            {
                base.Connect(objectToConnect);

                this._endPointFeature = objectToConnect as SmartAudio.Torritix.Client.AudioTorritixEndpointsEnumerator;
                if (_endPointFeature == null) return false;

                // Because the code refreshes before subscribing and then enumerates directly, the
                // first list of bars comes from this call rather than from the event.
                _endPointFeature.Refresh();
                _endPointFeature.OnRefreshEndpoints += new Core.Interfaces.DeviceChangeHandler(_endPointFeature_OnRefreshEndpoints);

                // This result is always true, since EnumeratorEndPoints has no path that returns
                // false.
                return EnumeratorEndPoints();
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("TorritixAudioEndPointFeatureHandler::Connect()", Severity.Error, ex);
            }
            return true;
        }

        /// <summary>
        /// The device id and the kind of change are ignored; any endpoint change rebuilds the whole
        /// list.
        /// </summary>
        void _endPointFeature_OnRefreshEndpoints(string pwstrDeviceId, CxHDAudioAPILib.NewEndPointChange newState)
        {
            EnumeratorEndPoints();
        }

        void AudioFactory_OnHeadphoneStatusChanged(CxHDAudioAPILib.CxJackPluginStatus newStatus)
        {
            // BeginInvoke queues the status on the control's dispatcher, so the handler below runs
            // asynchronously on the thread that owns the UI objects.
            this.Dispatcher.BeginInvoke(new HeadPhoneStatusChangedHandler(OnHeadPhoneStatusChangedHandler), newStatus);
        }

        public void OnHeadPhoneStatusChangedHandler(CxHDAudioAPILib.CxJackPluginStatus newStatus)
        {
            try
            {
                if (_endPointFeature.SpeakerBrandingInfo != null)
                {
                    // Branding shows only for JackPluggedIn; every other status hides it.
                    _endPointFeature.SpeakerBrandingInfo.ShowBranding = (newStatus == CxHDAudioAPILib.CxJackPluginStatus.JackPluggedIn) ? true : false;
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("TorritixAudioEndPointFeatureHandler::OnHeadPhoneStatusChangedHandler()", Severity.Error, ex);
            }
        }

        public bool EnumeratorEndPoints()
        {
            try
            {
                // Clearing both collections first makes each call a full replacement rather than
                // an append.
                _volumeBarContainer.Children.Clear();
                _endPointVolumeControls.Clear();

                foreach (SmartAudio.Core.Client.AudioEndPointClient audioEndpointItem in _endPointFeature.AvailableEndPoints)
                {
                    VolumeBarControl volumeBarControl = new VolumeBarControl();
                    volumeBarControl.AudioEndPointItem = audioEndpointItem;
                    _volumeBarContainer.Children.Add(volumeBarControl);
                    _endPointVolumeControls.Add(volumeBarControl);
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("DelAudioEndpoitFeatureHandler::EnumeratorEndPoints()", Severity.Error, "Error while enumerating", ex);
            }
            // Returns true even when enumeration threw, so a failure shows up only in the log.
            return true;

        }
    }
}
