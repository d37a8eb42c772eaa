using System;
using System.Collections.Generic;
using CxHDAudioAPILib;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Client.GalmerexRender
{
    /// <summary>
    /// The render equalizer client shared by the GalmerexRender pages. It owns the EQ on/off switch,
    /// the preset selector and the band list, all over the driver's device-wide equalizer
    /// (the factory's EQProfile), and tells them whether a playback endpoint is there and which
    /// render endpoint is the default one.
    /// </summary>
    public class GalmerexRenderClient : AudioClient
    {
        /// <summary>
        /// Key under which the program shares its endpoint enumerator in ClientManager.GlobalObjects.
        /// </summary>
        private const string AudioEndPointsGlobalObject = "AudioEndPoints";

        /// <summary>
        /// Preset name to preset ID, for every preset the driver lists (the custom speaker and
        /// headphone slots included). Filled by the preset selector.
        /// </summary>
        public Dictionary<string, UInt16> _EQProfileMap = new Dictionary<string, UInt16>();

        /// <summary>
        /// Preset name to preset ID, for the user presets only (IDs from
        /// GalmerexRenderEQProfileSelector.FactoryEQProfileIDLimit up). Filled by the preset selector.
        /// </summary>
        public Dictionary<string, UInt16> _EQUserProfileMap = new Dictionary<string, UInt16>();

        /// <summary>
        /// The preset selector (list shown, selection, save and delete).
        /// </summary>
        public GalmerexRenderEQProfileSelector _GalmerexRenderEQProfileSelector;

        /// <summary>
        /// The bands of the equalizer, one client per driver band.
        /// </summary>
        public EqualizerClient _GalmerexEqualizerClient;

        /// <summary>
        /// The EQ on/off switch.
        /// </summary>
        private GalmerexRenderEQEnable _GalmerexRenderEQEnable;

        /// <summary>
        /// Endpoint enumerator used only while the program has not shared its own one.
        /// </summary>
        private AudioEndPointClientEnumerator _ownEndPointEnumerator;

        /// <summary>
        /// Constructor. The switch is built before the selector, since the selector subscribes to
        /// it and reads the maps while it enumerates the presets.
        /// </summary>
        /// <param name="clientManager">Client manager interface</param>
        public GalmerexRenderClient(IClientManager clientManager)
            : base("GalmerexRenderClient", clientManager.AudioFactory)
        {
            ClientManager = clientManager;
            try
            {
                CxHDAudioEqualizer equalizer = ((ICxHDAudioFactory)clientManager.AudioFactory).EQProfile;

                _GalmerexRenderEQEnable = new GalmerexRenderEQEnable(clientManager, this);
                _GalmerexRenderEQProfileSelector = new GalmerexRenderEQProfileSelector(clientManager, this, equalizer);
                _GalmerexEqualizerClient = new EqualizerClient(clientManager.AudioFactory, this, equalizer);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("GalmerexRenderClient::GalmerexRenderClient()", Severity.FATALERROR, "Failed to create the render equalizer clients", ex);
            }
        }

        /// <summary>
        /// True when the driver offers the render equalizer: the factory of the running program
        /// gives an equalizer that lists at least one preset. Any failure counts as not installed.
        /// </summary>
        public static bool IsGalmerexRenderInstalled()
        {
            try
            {
                SmartAudio.Core.ClientManager clientManager = SmartAudio.Core.ClientManager.Instance;
                if (clientManager == null || clientManager.AudioFactory == null)
                {
                    return false;
                }
                CxHDAudioEqualizer equalizer = ((ICxHDAudioFactory)clientManager.AudioFactory).EQProfile;
                return equalizer != null && equalizer.NumberOfEQs > 0;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("GalmerexRenderClient::IsGalmerexRenderInstalled()", Severity.WARNING, ex);
                return false;
            }
        }

        /// <summary>
        /// The EQ on/off switch.
        /// </summary>
        public GalmerexRenderEQEnable EQEnable
        {
            get { return _GalmerexRenderEQEnable; }
        }

        /// <summary>
        /// The preset selector.
        /// </summary>
        public GalmerexRenderEQProfileSelector EQProfileSelector
        {
            get { return _GalmerexRenderEQProfileSelector; }
        }

        /// <summary>
        /// True when at least one render endpoint is enabled and plugged in. Read from the
        /// endpoint clients on every call, so it follows plug and enable changes.
        /// </summary>
        public bool PlaybackEndpointAvailable
        {
            get
            {
                try
                {
                    foreach (IAudioEndPoint renderEndPoint in EndPointEnumerator.AvailableRenderEndPoints)
                    {
                        AudioEndPointClient endPointClient = renderEndPoint as AudioEndPointClient;
                        if (endPointClient != null && endPointClient.IsEndPointEnabled && endPointClient.IsPluggedIN)
                        {
                            return true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("GalmerexRenderClient::PlaybackEndpointAvailable:get", Severity.FATALERROR, "Failed to enumerate render endpoints", ex);
                }
                return false;
            }
        }

        /// <summary>
        /// The render endpoint that is the default one, or null when there is none (or the
        /// enumeration fails).
        /// </summary>
        public RenderDevice DefaultRenderDevice
        {
            get
            {
                try
                {
                    foreach (IAudioEndPoint renderEndPoint in EndPointEnumerator.AvailableRenderEndPoints)
                    {
                        AudioEndPointClient endPointClient = renderEndPoint as AudioEndPointClient;
                        if (endPointClient != null && endPointClient.EndPoint != null && endPointClient.EndPoint.DefaultEndPoint)
                        {
                            return new RenderDevice(endPointClient);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("GalmerexRenderClient::DefaultRenderDevice:get", Severity.FATALERROR, "Failed to find the default render endpoint", ex);
                }
                return null;
            }
        }

        /// <summary>
        /// The program's endpoint enumerator ("AudioEndPoints" in the global objects) once it is
        /// shared; until then one of this client's own over the same driver factory.
        /// </summary>
        private IAudioEndpointsClientEnumerator EndPointEnumerator
        {
            get
            {
                object sharedEnumerator;
                if (ClientManager != null && ClientManager.GlobalObjects != null &&
                    ClientManager.GlobalObjects.TryGetValue(AudioEndPointsGlobalObject, out sharedEnumerator) &&
                    sharedEnumerator is IAudioEndpointsClientEnumerator)
                {
                    return (IAudioEndpointsClientEnumerator)sharedEnumerator;
                }
                if (_ownEndPointEnumerator == null)
                {
                    _ownEndPointEnumerator = new AudioEndPointClientEnumerator(AudioFactory);
                }
                return _ownEndPointEnumerator;
            }
        }

        /// <summary>
        /// A render endpoint as the equalizer sees it: whether it is a headphone output, which
        /// decides the custom preset slot and the saved preset (speakers or headphones).
        /// </summary>
        public class RenderDevice
        {
            /// <summary>
            /// The endpoint client this device stands for.
            /// </summary>
            private AudioEndPointClient _endPointClient;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="endPointClient">The render endpoint client</param>
            public RenderDevice(AudioEndPointClient endPointClient)
            {
                _endPointClient = endPointClient;
            }

            /// <summary>
            /// True when the driver reports the endpoint as a headphone output.
            /// </summary>
            public bool IsHeadphone
            {
                get
                {
                    return _endPointClient.RenderDeviceType == CxRenderDeviceType.CxRenderDeviceType_Headphone;
                }
            }
        }
    }
}
