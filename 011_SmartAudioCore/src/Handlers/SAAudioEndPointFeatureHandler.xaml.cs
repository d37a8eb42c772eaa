/*
 * Fills three panels with one VolumeBarControl per audio endpoint, for the render, capture and
 * mixer endpoint features of an SAAudioEndPointClient. The panels are rebuilt when the enumerator
 * property is assigned and when a device state change is handled. Device state and headphone
 * status notifications are both posted to this control's dispatcher before any handler runs.
 */
using System;
using System.Collections.Generic;
using CxHDAudioAPILib;
using System.Windows.Controls;

namespace SmartAudio.Core.Handlers
{
    using SmartAudio.Core.Client;
    using System.Windows;

    /// <summary>
    /// Interaction logic for SAAudioEndPointFeatureHandler.xaml
    /// </summary>
    public partial class SAAudioEndPointFeatureHandler : Handler
    {
        public SAAudioEndPointFeatureHandler() : base("SA Audio End Point Feature") 
        {
            this.InitializeComponent();
            // Each list records the controls created for one panel, in the same order as that
            // panel's children.
            _endPointRenderControls = new List<VolumeBarControl>();
            _endPointCaptureeControls = new List<VolumeBarControl>();
            _endPointMixerControls = new List<VolumeBarControl>();
        }

        private List<VolumeBarControl> _endPointRenderControls;
        private List<VolumeBarControl> _endPointCaptureeControls;
        private List<VolumeBarControl> _endPointMixerControls;

        public CxHDAudioEndPointEnumerator _endPointEnumerator;
        private SAAudioEndPointClient _endPointFeature;

        public CxHDAudioEndPointEnumerator AudioEndPointEnumerator
        {
            get 
            { 
                return _endPointEnumerator; 
            }
            set
            {
                // Assigning an enumerator always triggers a full rebuild of all three panels.
                _endPointEnumerator = value;
                this.EnumeratorEndPoints();
            }
        }
        private void AudioEndPointEnumerator_OnDeviceStateChanged(string pwstrDeviceId, NewEndPointChange newState)
        {
            // BeginInvoke queues the handler on this control's dispatcher thread without waiting,
            // because the rebuild modifies WPF panels that belong to that thread.
            this.Dispatcher.BeginInvoke(new CxHDAudioAPIHandlers.DeviceStateChangedHandler(DeviceStateChangedHandler), pwstrDeviceId, newState);
        }
        private void DeviceStateChangedHandler(string pwstrDeviceId, CxHDAudioAPILib.NewEndPointChange newState)
        {
            // The rebuild reads the client's endpoint features, so the client is refreshed before
            // them.
            this._endPointFeature.Refresh();
            this.EnumeratorEndPoints();
        }
        /// <summary>
        /// (CxHDAudioAPIHandlers.HeadPhoneStatusChangedHandler) OnHeadPhoneStatusChangedHandler
        /// </summary>
        private void AudioFactory_OnHeadphoneStatusChanged(CxHDAudioAPILib.CxJackPluginStatus newStatus)
        {
            this.Dispatcher.BeginInvoke(new CxHDAudioAPIHandlers.HeadPhoneStatusChangedHandler(OnHeadPhoneStatusChangedHandler), newStatus);
        }
        public void OnHeadPhoneStatusChangedHandler(CxHDAudioAPILib.CxJackPluginStatus newStatus)
        {
            
        }
        
        public bool EnumeratorEndPoints()
        {
            try
            {
                // Clearing both the tracking lists and the panel children first keeps them in
                // step, so repeated rebuilds never leave duplicate controls.
                _endPointRenderControls.Clear();
                _endPointCaptureeControls.Clear();
                _endPointMixerControls.Clear();
                
                _renderEndpointsContainer.Children.Clear();
                _captureEndpointsContainer.Children.Clear();
                _mixerEndpointContainer.Children.Clear();

                this.AddEndPoints(this._endPointFeature.RenderingEndpointsFeature, this._renderEndpointsContainer, this._endPointRenderControls);
                this.AddEndPoints(this._endPointFeature.CaptureEndpointsFeature, this._captureEndpointsContainer, this._endPointCaptureeControls);
                this.AddEndPoints(this._endPointFeature.MixerEndpointsFeature, this._mixerEndpointContainer, this._endPointMixerControls);

                // Only the render and capture sections get header text; the mixer panel has no
                // label set here.
                _renderLabel.Text = this._endPointFeature.RenderingEndpointsFeature.HeaderText;
                _captureLabel.Text = this._endPointFeature.CaptureEndpointsFeature.HeaderText;
                
               
            }
            catch (Exception ex)
            {
                // The error is only logged, and the method returns true whether or not enumeration
                // threw.
                SmartAudioLog.Log("MainAudioControls::EnumeratorEndPoints()", Severity.FATALERROR, "Error while enumerating", ex);

            }
            return true;
        }
        public void AddEndPoints(AudioEndPointClientEnumerator endPointFeature, StackPanel panel, List<VolumeBarControl> endPointMixerControls)
        {
            try
            {

                // Hidden keeps the panel's layout space, unlike Collapsed; the panel is still
                // filled below even when the feature is unavailable.
                if (endPointFeature.IsFeatureAvailable)
                    panel.Visibility = Visibility.Visible;
                else
                    panel.Visibility = Visibility.Hidden;
                // With two available endpoints, two controls are created and appended to both the
                // panel and the list in the same order.
                foreach (AudioEndPointClient device in endPointFeature.AvailableEndPoints)
                {
                    VolumeBarControl audioControl = new VolumeBarControl();
                    audioControl.AudioEndPointItem = device;
                    panel.Children.Add(audioControl);
                    endPointMixerControls.Add(audioControl);
                }
            }
            catch (Exception ex)
            {
                // If an exception occurs partway through the loop, controls already added remain
                // in the panel and the list.
                SmartAudioLog.Log("MainAudioControls::EnumeratorEndPoints()", Severity.FATALERROR, "Error while enumerating", ex);
            }
        }

    }
}
