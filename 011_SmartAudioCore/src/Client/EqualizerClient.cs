/*
 * Finds the equalizer settings of the active speaker and headphone render endpoints that the audio
 * factory reports. Each property getter runs the full endpoint scan again before returning its
 * field, so every read reflects the devices present at that moment and may return null. When
 * several endpoints share a device type, the last one enumerated is the one kept.
 */
namespace SmartAudio.Core.Client
{
    using System.Collections.Generic;

    public class EqualizerClient : AudioClient
    {
        /// <summary>
        /// Equalizer of the last enumerated speaker or combined speaker/headphone endpoint;
        /// rewritten on every scan.
        /// </summary>
        private CxHDAudioAPILib.CxHDAudioEqualizerClass _equalizerForSpeaker;
        private CxHDAudioAPILib.CxHDAudioEqualizerClass _equalizerForHeadphone;
        /// <summary>
        /// Registers as a root item with the header "Equalizer", which the handler puts into its
        /// placeholder label.
        /// </summary>
        public EqualizerClient(CxHDAudioAPILib.CxHDAudioFactory audioFactory) : base("Audio Equalizer Client", audioFactory)
        {
            IsRootItem = true;
            HeaderText = "Equalizer";
        }

        /// <summary>
        /// The fields are cleared first and set only when a match is found, so a device that is
        /// gone yields null. The local list is filled but never returned.
        /// </summary>
        public void GetEqualizers()
        {
            this._equalizerForSpeaker = null;
            this._equalizerForHeadphone = null;
            List<CxHDAudioAPILib.CxHDAudioEqualizerClass> _equalizerList = new List<CxHDAudioAPILib.CxHDAudioEqualizerClass>();
            // One filter combines the core, major and minor settings flags with active-only and
            // no-APOD, so inactive endpoints never reach the loop.
            CxHDAudioAPILib.CxHDAudioEndPointEnumerator endpointEnumerator = this.AudioFactory.FilteredEndpointEnumerator[true, CxHDAudioAPILib.CxEnumerationFilterFlags.cxEFF_Core |
                                        CxHDAudioAPILib.CxEnumerationFilterFlags.cxEFF_MajorSettings |
                                        CxHDAudioAPILib.CxEnumerationFilterFlags.cxEFF_MinorSettings |
                                        CxHDAudioAPILib.CxEnumerationFilterFlags.cxEFF_ActiveOnly |
                                        CxHDAudioAPILib.CxEnumerationFilterFlags.cxEFF_NoAPOD];
            foreach (CxHDAudioAPILib.CxHDAudioEndPoint endPoint in endpointEnumerator)
            {
                string s = endPoint.FriendlyName;
                // Endpoints that are not render devices fail this cast and are skipped.
                CxHDAudioAPILib.CxHDAudioRenderDevice renderDevice = endPoint as CxHDAudioAPILib.CxHDAudioRenderDevice;
                if (renderDevice != null)
                {
                    string f = endPoint.FriendlyName;
                    // Endpoints whose equalizer settings are not this class are skipped.
                    CxHDAudioAPILib.CxHDAudioEqualizerClass localeq = endPoint.EqualizerSettings as CxHDAudioAPILib.CxHDAudioEqualizerClass;
                    if (localeq != null)
                    {
                        _equalizerList.Add(localeq);
                        // A combined speaker/headphone device counts as a speaker; any other
                        // render type sets neither field.
                        if ((renderDevice).RenderDeviceType == CxHDAudioAPILib.CxRenderDeviceType.cxRDT_Speakers
                            || renderDevice.RenderDeviceType == CxHDAudioAPILib.CxRenderDeviceType.cxRDT_SpeakerHeadphone)
                        {
                            this._equalizerForSpeaker = localeq;
                        }
                        else if (renderDevice.RenderDeviceType == CxHDAudioAPILib.CxRenderDeviceType.cxRDT_Headphone)
                        {
                            this._equalizerForHeadphone = localeq;
                        }
                    }
                }
            }
        }

        public CxHDAudioAPILib.CxHDAudioEqualizerClass EqualizerForSpeaker
        {
            get
            {
                // Because the scan runs on each read, two reads in a row can return different
                // objects if devices change between them.
                this.GetEqualizers();
                return this._equalizerForSpeaker;
            }
        }

        public CxHDAudioAPILib.CxHDAudioEqualizerClass EqualizerForHeadphone
        {
            get
            {
                this.GetEqualizers();
                return this._equalizerForHeadphone;
            }
        }
    }
}
