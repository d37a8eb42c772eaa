using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.Client;
using SmartAudio.Torritix.Client;
using SmartAudio.Torritix;

namespace SmartAudio.Torritix.Client
{
    /// <summary>
    /// Builds _torritixAudioEndpoints on Refresh in a fixed order: speaker-type render, S/PDIF
    /// render and speaker mic capture first, then the remaining capture endpoints, then the
    /// remaining render endpoints.
    /// </summary>
    public class AudioTorritixEndpointsEnumerator : AudioEndPointClientEnumerator
    {
        /// <summary>
        /// List of _torritixAudioEndpoints
        /// </summary>
        public List<AudioTorritixEndpoint> _torritixAudioEndpoints;


        /// <summary>
        /// speaker branding information ie, brandstyle, branding flag 
        /// </summary>
        public BrandingInformation _speakerBrandingInfo;

        /// <summary>
        /// Variable to hold EndpointEnumerator
        /// </summary>
        private CxHDAudioEndPointEnumerator _audioEndpointEnumerator;

        /// <summary>
        /// An empty enumerator under the Torritix module name; Refresh fills it.
        /// </summary>
        public AudioTorritixEndpointsEnumerator(CxHDAudioFactory audioFactory)
            : base(audioFactory)
        {
            UniqueID = AvailableTorritixClientModules.TorritixAudioEndPointsEnumerator;
            _torritixAudioEndpoints = new List<AudioTorritixEndpoint>();
        }

        /// <summary>
        /// OnJackStatusChanged Event
        /// </summary>
        /// <param name="newStatus"></param>
        void jack_OnJackStatusChanged(CxHDAudioAPILib.CxJackPluginStatus newStatus)
        {
            try
            {
                // Each endpoint is refreshed on its own, so one failure does not stop the others.
                // The outer catch covers building AvailableEndPoints itself.
                foreach (AudioEndPointClient audioEndpoint in AvailableEndPoints)
                {
                    try
                    {
                        audioEndpoint.RefreshPluginStatus();
                    }
                    catch (Exception ex) { SmartAudioLog.Log("AudioTorritixEndpointsEnumerator::jack_OnJackStatusChanged()", Severity.ERROR, "Error while refreshing jack status... for "+audioEndpoint.DisplayName, ex); }
                }
            }
            catch (Exception ex_outer) { SmartAudioLog.Log("AudioTorritixEndpointsEnumerator::jack_OnJackStatusChanged()", Severity.ERROR, "Error while refreshing jack status...", ex_outer); }
        }

        /// <summary>
        /// OnJackStatusChanged Event
        /// </summary>
        /// <param name="newStatus"></param>
        void OnJackStatusChanged(CxJackPluginStatus newStatus)
        {
            //Do nothing.
        }

        /// <summary>
        /// Refresh AudioEndpoints when there is a device location change
        /// Creates one AudioTorritixEndpoint for every endpoint found for Torritix EndpointsEnumerator
        /// </summary>
        public override void Refresh()
        {
            try
            {

                // A list to store Render Virtual End Points(Virtual Endpoints cannot be added to combobox for showing in UI)
                List<CxHDAudioEndPoint> virtualAudioEndpoints = new List<CxHDAudioEndPoint>();
                // A list to store Render Physical End Points
                List<CxHDAudioEndPoint> audioEndpoints_PhysicalRender = new List<CxHDAudioEndPoint>();
                // A list to store Capture Physical End Points
                List<CxHDAudioEndPoint> audioEndpoints_PhysicalCapture = new List<CxHDAudioEndPoint>();

                // If this block throws, audioEndpointEnumerator stays null. The foreach below then
                // throws, and the outer catch ends the refresh without adding endpoints.
                CxHDAudioEndPointEnumeratorClass audioEndpointEnumerator = null;
                try
                {   // Get the Endpoint Enumerator
                    audioEndpointEnumerator = (CxHDAudioEndPointEnumeratorClass)AudioEndpointEnumerator;
                    // Both the list and the map are cleared, so a refresh replaces their contents
                    // instead of adding to them.
                    _torritixAudioEndpoints.Clear();                                    // Clear the Torritix Specific Endpoints list
                    _audioEndpointsMap.Clear();
                }
                catch (Exception ex){SmartAudioLog.Log("AudioTorritixEndpointsEnumerator::Refresh() Failed to get enumerate point enumerator",Severity.ERROR, ex);}

                foreach (CxHDAudioEndPoint audioEndpoint in audioEndpointEnumerator)
                {
                    try
                    {   // Enumerate through the list of endpoints
                        ICxHDAudioEndPoint audioDevice = (ICxHDAudioEndPoint)audioEndpoint;

                        if(audioDevice == null)
                        {
                            continue;
                        }

                        // Endpoints flagged VirtualEndPoint never reach any of the three lists.
                        if (audioDevice.VirtualEndPoint == true)//Ignore the endpoint if its a virtual endpoint
                        {
                            continue;
                        }
                        // Cast the endpoint as a Capture device
                        CxHDAudioCaptureDevice capEp = audioEndpoint as CxHDAudioCaptureDevice;

                        // The capture and render checks are independent. A continue in the capture
                        // branch also skips the render check for that endpoint.
                        if (capEp != null)
                        {   // Capture Endpoint
                            // If the capture endpoint is of a reserved type, do nothing and continue to next endpoint
                            if (capEp.CaptureDeviceType == CxCaptureDeviceType.CX_MITARIX_RESERVED_DEVICE || capEp.CaptureDeviceType == CxCaptureDeviceType.CX_TORRITIX_RESERVED_DEVICE)
                            {
                                continue;
                            }
                            // if the capture endpoint is Speaker mic, then add it to the virtual endpoints list
                            else if (capEp.CaptureDeviceType == CxCaptureDeviceType.CX_SPEAKER_MIC)
                            {
                                // Inserting at Count appends, which keeps enumeration order.
                                virtualAudioEndpoints.Insert(virtualAudioEndpoints.Count, audioEndpoint);
                            }
                            else
                            {
                                // Add other endpoints to Physical Capture endpoints list
                                audioEndpoints_PhysicalCapture.Add(audioEndpoint);
                            }
                        }

                        // Cast the endpoint as a Render Endpoint
                        CxHDAudioRenderDevice renderEp = audioEndpoint as CxHDAudioRenderDevice;
                        if (renderEp != null)
                        {   // Render Endpoint
                            if (renderEp.RenderDeviceType == CxRenderDeviceType.CX_MITARIX_RESERVED_DEVICE || renderEp.RenderDeviceType == CxRenderDeviceType.CX_TORRITIX_RESERVED_DEVICE)
                            {   // If the render endpoint is of a reserved type, do nothing and continue to next endpoint
                                continue;
                            }
                            else if (renderEp.RenderDeviceType == CxRenderDeviceType.CX_TORRITIX_SPEAKER_DEVICE || renderEp.RenderDeviceType == CxRenderDeviceType.CX_SPDIF_EXT_REND_DEV)
                            {   // if the render endpoint is of Torritix Speaker or S/PDIF type, then add it to the virtual endpoints list
                                // Speaker-type and S/PDIF render endpoints join the first group,
                                // so they are listed ahead of the others.
                                virtualAudioEndpoints.Insert(virtualAudioEndpoints.Count, audioEndpoint);
                            }
                            else
                            {
                                audioEndpoints_PhysicalRender.Add(audioEndpoint);
                            }
                        }
                    }
                    catch (Exception ex) { SmartAudioLog.Log("AudioTorritixEndpointsEnumerator::Refresh() Failed while enumerating endpoints ", Severity.ERROR, ex); }
                }// End for


                // The order of these three loops sets the order of _torritixAudioEndpoints and of
                // AvailableEndPoints.
                foreach (CxHDAudioEndPoint audioEndpoint in virtualAudioEndpoints)
                {   // Create an AudioTorritixEndpoint object for All Virtual endpoints
                    AudioTorritixEndpoint torritixAudioEndPont;

                    // If CreateItem yields null or another type, a plain AudioTorritixEndpoint is
                    // built, so no list entry is null.
                    torritixAudioEndPont = CreateItem(audioEndpoint, AudioFactory) as AudioTorritixEndpoint;
                    if (torritixAudioEndPont == null)
                        torritixAudioEndPont = new AudioTorritixEndpoint(audioEndpoint, AudioFactory);
                    _torritixAudioEndpoints.Add(torritixAudioEndPont);           // Add the endpoint to list
                    AddToMap(torritixAudioEndPont);                   // Add the endpoint to map
                }// End foreach

                foreach (CxHDAudioEndPoint audioEndpoint in audioEndpoints_PhysicalCapture)
                {   // Create an AudioTorritixEndpoint object for Physical endpoints CAPTURE
                    AudioTorritixEndpoint torritixAudioEndPont;

                    torritixAudioEndPont = CreateItem(audioEndpoint, AudioFactory) as AudioTorritixEndpoint;
                    if (torritixAudioEndPont == null)
                        torritixAudioEndPont = new AudioTorritixEndpoint(audioEndpoint, AudioFactory);
                    _torritixAudioEndpoints.Add(torritixAudioEndPont);           // Add the endpoint to list
                    AddToMap(torritixAudioEndPont);                   // Add the endpoint to map
                }// End foreach

                foreach (CxHDAudioEndPoint audioEndpoint in audioEndpoints_PhysicalRender)
                {   // Create an AudioTorritixEndpoint object for Physical endpoints RENDER
                    AudioTorritixEndpoint torritixAudioEndPont;

                    torritixAudioEndPont = CreateItem(audioEndpoint, AudioFactory) as AudioTorritixEndpoint;
                    if (torritixAudioEndPont == null)
                        torritixAudioEndPont = new AudioTorritixEndpoint(audioEndpoint, AudioFactory);
                    _torritixAudioEndpoints.Add(torritixAudioEndPont);           // Add the endpoint to list
                    AddToMap(torritixAudioEndPont);                   // Add the endpoint to map
                }// End foreach
            }
            catch(Exception) { }
        }

        /// <summary>
        /// Get and Set ClientManager
        /// </summary>
        public override IClientManager ClientManager
        {
            get { return base.ClientManager; }
            set
            {
                base.ClientManager = value;
                // This reaches only endpoints that exist now. Endpoints created by a later Refresh
                // are not updated here.
                foreach (AudioTorritixEndpoint myEndPoint in _torritixAudioEndpoints)
                {
                    myEndPoint.ClientManager = value;
                }
            }
        }
 
        /// <summary>
        /// Get speaker BrandingInformation
        /// </summary>
        public BrandingInformation SpeakerBrandingInfo
        {
            get { return _speakerBrandingInfo; }
        }
        /// <summary>
        /// Get image from ImageURL
        /// </summary>
        /// <param name="imageURL"></param>
        /// <returns></returns>
        public ImageSource GetImage(Uri imageURL)
        {
            // UriSource is applied when EndInit is called, so it must be set between BeginInit and
            // EndInit.
            BitmapImage src = new BitmapImage();
            src.BeginInit();
            src.UriSource = imageURL;
            src.EndInit();

            return src;
        }
        /// <summary>
        /// Gets a read only list of all the audio endpoints supported and available on the system
        /// </summary>
        public override List<AudioEndPointClient> AvailableEndPoints
        {
            get
            {
                // A new list is returned on each call, so changing it does not affect
                // _torritixAudioEndpoints.
                List<AudioEndPointClient> availableEndPointsOfAllTypes = new List<AudioEndPointClient>();

                foreach (AudioTorritixEndpoint availableEndPoint in _torritixAudioEndpoints)
                    availableEndPointsOfAllTypes.Add(availableEndPoint);

                return availableEndPointsOfAllTypes;
            }
        }

        /// <summary>
        /// Get EndpointEnumerator
        /// </summary>
        public override CxHDAudioEndPointEnumerator AudioEndpointEnumerator
        {
            get
            {
                // The enumerator is created once on first access, so these filter flags apply only
                // then. Disabled devices and S/PDIF outputs are included.
                if (_audioEndpointEnumerator == null)
                    _audioEndpointEnumerator = 
                        AudioFactory.get_FilteredEndpointEnumerator(true,
                        CxEnumerationFilterFlags.CX_FT_DISABLED_DEVICES| // Include disabled devices
                        CxEnumerationFilterFlags.CX_FT_SPDIF_RENDER_ENDPOINTS|  // Include S/PDIF out devices
                        CxEnumerationFilterFlags.CX_FT_VENDOR_SPEAKER_EXT| // Include other Vendor Speakers
                        CxEnumerationFilterFlags.CX_FT_EXCLUDE_MITARIX_RESERVED_DEVICES // Exclude reserved devices
                    );

                return _audioEndpointEnumerator;
            }
        }


        /// <summary>
        /// Check whether the feature is available or not
        /// </summary>
        public override bool IsFeatureAvailable
        {
            get
            {
                // This counts what the filtered enumerator reports, including virtual and reserved
                // entries that Refresh drops. It can be true while AvailableEndPoints is empty.
                if (AudioEndpointEnumerator.Count <= 0)
                    return false;

                return true;
            }
        }


        /// <summary>
        /// Restore to default
        /// </summary>
        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
            return base.OnRestoreToDefaults(smartAudioSettings);
        }
    }
}
