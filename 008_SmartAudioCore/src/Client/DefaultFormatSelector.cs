/*
 * Builds the list of default PCM formats an endpoint supports, shows each as a localized label,
 * and keeps the endpoint's default format in step with the selected label. The constructor fills
 * the list from the endpoint's format enumerator and selects the current hardware default without
 * writing it back. Later selections go through the overridden SelectedItem, which parses the label
 * into bits and sample rate and sends them to the endpoint. OnFormatChanged re-reads the default
 * when global settings change, and RestoreDefaults selects 24-bit/48000.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using CxHDAudioAPILib;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Client
{
    public class DefaultFormatSelector : ItemSelector<string, GlobalAudioProfile>
    {
        private DefaultFormatClient _DefaultFormatClient;
        public DefaultFormatSelector(IClientManager clientManager, DefaultFormatClient defaultFormatClient)
            : base("DefaultFormatSelector", clientManager.AudioFactory)
        {
            _clientManager = clientManager;
            _DefaultFormatClient = defaultFormatClient;

            try
            {
                // Starts from an empty list, so every item comes from this endpoint's formats.
                Clear();
                if (EndPoint != null)
                {
                    _DefaultFormatClient._pcmFormatCount = EndPoint.PCMFormatEnumerator.Count;
                    System.Collections.IEnumerator pcmFormatEnum = EndPoint.PCMFormatEnumerator.GetEnumerator();
                    // Both flags are reset before the loop because GetFormatString sets them when
                    // it produces the CD or DVD label.
                    CdItemAvailable = false;
                    DvdItemAvailable = false;

                    while (pcmFormatEnum.MoveNext())
                    {
                        // Each format becomes one label. A 32-bit format gets the same label as
                        // the 24-bit format at the same rate.
                        ICxHDAudioPCMFormat pcmFormat = pcmFormatEnum.Current as ICxHDAudioPCMFormat;
                        string item = GetFormatString(pcmFormat.bitsPerSample, pcmFormat.samplesPerSecond);
                        AddItem(item);
                        SmartAudioLog.Log("DefaultFormatSelector::DefaultFormatSelector", Severity.INFORMATION, "Endpoint: " + EndPoint.FriendlyName + " Bits: " + pcmFormat.bitsPerSample + " Samples: " + pcmFormat.samplesPerSecond);
                    }
                    if (!CdItemAvailable)
                    {
                        SmartAudioLog.Log("DefaultFormatSelector::DefaultFormatSelector", Severity.INFORMATION, "CD Button for Sample Rates is Disabled");
                    }
                    if (!DvdItemAvailable)
                    {
                        SmartAudioLog.Log("DefaultFormatSelector::DefaultFormatSelector", Severity.INFORMATION, "DVD Button for Sample Rates is Disabled");
                    }
                    // With no formats, the selection stays unset and the hardware default is never
                    // read.
                    if (ItemsCollection.Count > 0)
                    {
                        // These starting values are replaced by the out parameters of
                        // GetDefaultPCMFormat.
                        CxSamplesPerSecond samplesPerSec = CxSamplesPerSecond.CxSamplesPerSecond_11025;
                        CxBitsPerSample bitsPerSample = CxBitsPerSample.CxBitsPerSample_16;
                        uint channels = 0;

                        EndPoint.GetDefaultPCMFormat(out bitsPerSample, out samplesPerSec, out channels);
                        // Sets the base property, so the override does not call
                        // SetDefaultPCMFormat with the format just read from the device.
                        base.SelectedItem = GetFormatString(bitsPerSample, samplesPerSec);
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("DefaultFormatSelector::DefaultFormatSelector", Severity.FATALERROR, "Failed to get default format info", ex);
            }
        }

        public void OnFormatChanged(string pwstrDeviceId, NewEndPointChange newState)
        {
            if(newState == NewEndPointChange.GlobalSettings)
            {
                try
                {
                    // Invoke runs the lambda synchronously on the UI thread at Send priority.
                    // Exceptions thrown inside the lambda come back through Invoke and are logged
                    // below.
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new Action(() =>
                    {
                        CxSamplesPerSecond samplesPerSec = CxSamplesPerSecond.CxSamplesPerSecond_11025;
                        CxBitsPerSample bitsPerSample = CxBitsPerSample.CxBitsPerSample_16;
                        uint channels = 0;

                        EndPoint.GetDefaultPCMFormat(out bitsPerSample, out samplesPerSec, out channels);
                        // Goes through the override. An unchanged label is ignored, and a
                        // different one is also written back with SetDefaultPCMFormat.
                        this.SelectedItem = GetFormatString(bitsPerSample, samplesPerSec);
                    }));
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("DefaultFormatSelector::OnFormatChanged()", Severity.FATALERROR, "Failed to get default format info: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Example: 16 bits at 44100 gives the CD label and 16 at 48000 the DVD label. 24 at 96000
        /// fills {0} and {1} of the studio template with the integer values of the two enums.
        /// </summary>
        private string GetFormatString(CxBitsPerSample bits, CxSamplesPerSecond samp)
        {
            if (bits == CxBitsPerSample.CxBitsPerSample_32)
                bits = CxBitsPerSample.CxBitsPerSample_24;

            if (bits == CxBitsPerSample.CxBitsPerSample_16 && samp == CxSamplesPerSecond.CxSamplesPerSecond_44100)
            {
                CdItemAvailable = true;
                return Localization.Properties.Resources.SA_MENU_PlaybackCDQualityFormat;
            }
            if (bits == CxBitsPerSample.CxBitsPerSample_16 && samp == CxSamplesPerSecond.CxSamplesPerSecond_48000)
            {
                DvdItemAvailable = true;
                return Localization.Properties.Resources.SA_MENU_PlaybackDVDQualityFormat;
            }
            
            return Localization.Properties.Resources.SA_MENU_PlaybackStudioQualityFormat.Replace("{0}", ((int)bits).ToString()).Replace("{1}", ((int)samp).ToString());
        }

        /// <summary>
        /// Converts the first two characters of the label to an integer and casts it to the enum. A
        /// label that does not start with digits makes Convert throw, which the SelectedItem setter
        /// logs.
        /// </summary>
        private CxBitsPerSample GetFormatBits(string format)
        {          
            return (CxBitsPerSample)System.Convert.ToInt32(format.Substring(0, 2));
        }

        /// <summary>
        /// Reads the six characters starting at index 8, trimmed, as the sample rate. A shorter
        /// label makes Substring throw.
        /// </summary>
        private CxSamplesPerSecond GetFormatSamples(string format)
        {        
            return (CxSamplesPerSecond)System.Convert.ToInt32(format.Substring(8, 6).Trim());
        }

        public bool CdItemAvailable { get; set; }
        public bool DvdItemAvailable { get; set; }

        public void SelectItemByString(string bits, string samples)
        {
            // Picks the first label that contains both substrings, so short text such as "24"
            // matches any label holding those characters. With no match, the selection is
            // unchanged.
            foreach (string item in _itemsCollection)
            {
                if (item.Contains(bits) && item.Contains(samples))
                {
                    this.SelectedItem = item;
                    break;
                }
            }

        }

        ///<value> Setter that sets the default format of the endpoint as well as all its children</value>
        public override string SelectedItem
        {
            get
            {                  
                return base.SelectedItem;                           
            }
            set
            {         
                // Null and the current label are ignored, so repeated assignments do not reach the
                // device.
                if (value != null && value != SelectedItem)
                {
                    try
                    {
                        // The label is stored before the parsing and the device call, and it stays
                        // stored if either of them throws.
                        base.SelectedItem = value;
                        EndPoint.SetDefaultPCMFormat(GetFormatBits(value), GetFormatSamples(value));
                    }
                    catch (Exception ex)
                    {
                        SmartAudioLog.Log("DefaultFormatSelector::SelectedItem:set", Severity.FATALERROR, ex);
                    }
                }
            }
        }
      

        /// <summary>
        /// Internal property that gets the PP DefaultFormatSelector
        /// </summary>
        public CxHDAudioEndPoint EndPoint
        {
            get
            {
                // Returns null when the selector was built without a client, and the constructor
                // then skips loading formats.
                if (_DefaultFormatClient == null)
                {
                    return null;
                }
                else
                {
                    return _DefaultFormatClient._endPoint.EndPoint;
                }
            }
        }

        /// <summary>
        /// Public property that returns the AudioEndpointClient that owns this DefaultFormatClient instance
        /// </summary>
        public AudioEndPointClient AudioEndPoint
        {
            get
            {
                if (_DefaultFormatClient == null)
                {
                    return null;
                }
                else
                {
                    return _DefaultFormatClient._endPoint;
                }
            }
        }

        public override bool IsFeatureEnabled
        {
            get
            {
                // The feature is enabled whatever formats the endpoint reports.
                return true;
            }
        }

        /// <summary>
        /// Public method that attempts to set this DefaultFormatSelector and child AudioEndPointClient
        /// DefaultFormatSelector back to defaults
        /// </summary>
        /// <returns></returns>
        public bool RestoreDefaults()
        {
            // Returns true whenever an endpoint client exists, even if the setter logged a
            // failure. The label is built with GetFormatString, so it is parsed the same way as
            // list items.
            bool returnValue = false;
            if(AudioEndPoint != null)
            {                
                this.SelectedItem = GetFormatString(CxBitsPerSample.CxBitsPerSample_24, CxSamplesPerSecond.CxSamplesPerSecond_48000); 
                returnValue = true;
            }
            return returnValue;
        }

    }

}
