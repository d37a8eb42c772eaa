/*
 * Backs the volume page. It marks itself as a root item with the Volume header and forwards
 * restore-to-defaults to a delegate that the page handler assigns. Initialize registers a mediator
 * handler for the enumeration-complete message, initializes the mixer settings' endpoint
 * enumerator and then runs the base initialization. On each such message,
 * GetHardcodedEndpointNames scans the plugged jacks. It then sets DisplayNameAlternate on each
 * render endpoint from the audio director mode and what is plugged in.
 */
using CxHDAudioAPILib;
using SmartAudio.Briveria;
using SmartAudio.Core;
using SmartAudio.Core.Audio;
using SmartAudio.Core.Audio.Endpoints;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.Mediator;
using System;
using System.Collections.Generic;
using System.Windows;

namespace SmartAudio.Briveria.Client.MixerPage
{
    public class MixerPageClient : AudioFeatureClientModule
    {
        private CxHDAudioConfig _cxHDAudioConfig;

        /// <summary>
        /// Endpoints for Recording Experiance
        /// </summary>
        public delegate void UpdateRecordingEndPoints(bool isDisabled);

        /// <summary>
        /// Endpoints for Listening Experiance
        /// </summary>
        public delegate void UpdateListeningEndPoints(bool isDisabled);

        public delegate void MixerPageDefaults();

        public MixerPageClient.UpdateRecordingEndPoints RecordingExperienceEndpoints;

        public MixerPageClient.UpdateListeningEndPoints ListeningExperienceEndpoints;

        /// <summary>
        /// Assigned by MixerPageHandler.Connect; OnRestoreToDefaults fails while this is null.
        /// </summary>
        public MixerPageClient.MixerPageDefaults RestoreDefaults;

        public CxHDAudioFactory _audioFactory;

        public CxHDAudioConfig HDAudioConfig
        {
            get
            {
                return this._cxHDAudioConfig;
            }
            set
            {
                this._cxHDAudioConfig = value;
            }
        }

        public MixerPageClient(CxAudioFeatureFactory audioFactory)
            : base("Mixer Page Client", audioFactory)
        {
            // Requires the feature factory to also be a ClientModule; any other type throws
            // InvalidCastException here.
            _audioFactory = ((ClientModule)audioFactory).AudioFactory;
            this.IsRootItem = true;
            this.HeaderText = BriveriaLocalizableStrings.NamedStrings.Volume;
        }

        public override string Handler
        {
            get
            {
                return "Mixer Page";
            }
        }

        public MixerSettings MixerSettings
        {
            get
            {
                return ((CxAudioFeatureFactory)(object)base.AudioFeatureFactory).MixerSettings;
            }
        }

        public override bool Initialize()
        {
            // The handler casts the message payload to List<IAudioEndPoint>, so this message must
            // carry that type.
            this.ClientManager.Mediator.Register(Messages.EnumerationComlete, (Action<object>)(param => this.GetHardcodedEndpointNames((List<IAudioEndPoint>)param)));

            ((AudioClient)((CxAudioFeatureFactory)(object)base.AudioFeatureFactory).MixerSettings.EndPointEnumeratorCore).Initialize();

            return base.Initialize();
        }

        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
            // Returns true only when the handler's delegate is set; otherwise it logs and reports
            // failure.
            if (this.RestoreDefaults != null)
            {
                this.RestoreDefaults();
                return true;
            }
            SmartAudioLog.Log("SmartAudio.Briveria.Client.MixerPage.MixerPageClient.OnRestoreToDefaults()", Severity.Info,
                              "Failed to restore mixer page defaults");
            return false;
        }

        public void GetHardcodedEndpointNames(List<IAudioEndPoint> endpointList)
        {
            // Read outside the try blocks, so a failure while reading the director mode propagates
            // to the caller.
            CxHDAudioAudioDirectorMode modeSetting = ((ICxHDAudioDirector)((ICxHDAudioFactory)this.ClientManager.AudioFactory).AudioDirector).AudioDirectorMode;
            bool isHeadPhoneJackPluggedIn = false;
            bool hasFrontSpeakers = false;
            try
            {
                if (this.ClientManager.AudioJackEnumerator != null)
                {
                    // First pass: only plugged jacks count. A headphone or headset sets one flag
                    // and front speakers set the other. A failure part-way through is logged, and
                    // the second pass uses whatever flags were already set.
                    foreach (var item in this.ClientManager.AudioJackEnumerator.AvailableAudioJacks)
                    {
                        if (item.IsJackPluggedIn)
                        {
                            if (item.AudioJackConfig.JackType == CxIOJackType.CxIOJackTypeHeadphone ||
                                item.AudioJackConfig.JackType == CxIOJackType.CxIOJackTypeHeadset)
                            {
                                isHeadPhoneJackPluggedIn = true;
                            }
                            else if (item.AudioJackConfig.JackType == CxIOJackType.CxIOJackTypeFrontSpeakers)
                            {
                                hasFrontSpeakers = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("AudioEndPointClientEnumerator::GetHardcodedEndpointNames", Severity.Error,
                    "Failed to enumerate render devices ", ex);
            }
            try
            {
                // Each list element is cast to AudioEndPointClient. An element of another type
                // throws, is caught below, and ends the renaming for the rest of the list.
                foreach (AudioEndPointClient endpoint in endpointList)
                {
                    // Only render devices are renamed, and nothing is renamed when there is no
                    // jack enumerator.
                    if (endpoint.EndPoint is CxHDAudioRenderDevice && this.ClientManager.AudioJackEnumerator != null)
                    {
                        SmartAudioLog.Log("AudioEndPointClientEnumerator::GetHardcodedEndpointNames", Severity.Info,
                            "Endpoint RenderDeviceType=" + endpoint.RenderDeviceType);

                        if (endpoint.RenderDeviceType == CxRenderDeviceType.CxRenderDeviceTypeSpeakers)
                        {
                            // In context-dispatch or dual-stream mode the speakers endpoint is
                            // always named internal speakers. In other modes a plugged headphone
                            // or headset wins, then front speakers, then internal. Example: in
                            // another mode, with a headset and front speakers both plugged in, the
                            // name is Headphones.
                            if (modeSetting == CxHDAudioAudioDirectorMode.ModeContextDispatch || modeSetting == CxHDAudioAudioDirectorMode.ModeDualStream)
                            {
                                endpoint.DisplayNameAlternate = SmartAudioLocalizableStrings.NamedStrings.InternalSpeakers;
                            }
                            else
                            {
                                endpoint.DisplayNameAlternate = isHeadPhoneJackPluggedIn ? SmartAudioLocalizableStrings.NamedStrings.Headphones : (hasFrontSpeakers ? SmartAudioLocalizableStrings.NamedStrings.ExternalSpeakers : SmartAudioLocalizableStrings.NamedStrings.InternalSpeakers);
                            }
                        }
                        else
                        {
                            // Any render device type other than speakers gets the second-output
                            // name.
                            endpoint.DisplayNameAlternate = SmartAudioLocalizableStrings.NamedStrings.HDAudio2ndOutput;
                        }

                        SmartAudioLog.Log("AudioEndPointClientEnumerator::GetHardcodedEndpointNames", Severity.Info,
                                          "Endpoint DisplayName=" + endpoint.DisplayName + " Endpoint DisplayNameAlternate=" + endpoint.DisplayNameAlternate);
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("AudioEndPointClientEnumerator::GetHardcodedEndpointNames", Severity.Error,
                    "Failed to enumerate render devices ", ex);
            }
        }
    }
}
