/*
 * Binds one speaker render endpoint to the speaker-setup selectors and to a per-channel test
 * playback. The constructor picks the endpoint with FindSpeakerDevice before it builds PlaySample,
 * so SpeakerDevice may be null, and each device call checks for that. Writing the configuration
 * sends it to the device by friendly name, copies it into SpeakerSetupSelector and raises a change
 * notification. TestButtonClicked and UpdateOnPlayerStopped walk one row of
 * ChannelToFileIndexTable, one column per call, and play the matching wav file.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;

using CxHDAudioAPILib;

using SmartAudio.Localization;
using SmartAudio.Localization.Properties;
using SmartAudio.Core;

namespace SmartAudio.Core.Client
{
    public class SpeakerSetupClient : AudioClient
    {
        public AudioEndPointClientEnumerator _endPointEnumertor;

        private PlaySample _playSample;

        // 0 = left, 1 = right, 2 = center, 3 = subwoofer, 4 = RearLeft, 5 = RearRight
        public int _speakerIndex = 0;

        public SpeakerSetupSelector SpeakerSetupSelector { get; set; }
        public SpeakerTypeSelector SpeakerTypeSelector { get; set; }
        public SpeakerSizeSelector SpeakerSizeSelector { get; set; }
        public SpeakerModelSelector SpeakerModelSelector { get; set; }
        public HeadphoneModelSelector HeadphoneModelSelector { get; set; }

        /// <summary>
        /// Indexed by the values stored in ChannelToFileIndexTable, not by speaker position; only
        /// indices 0 to 9 are valid, and GetStreamFileName rejects any other index.
        /// </summary>
        private string[] TestSampleFileName = new string[]
        {
            "LeftSpeakerStream.wav",
            "RightSpeakerStream.wav",
            "CenterSpeakerStream.wav",
            "SubwooferStream.wav",
            "RearLeftSpeakerStreamQuad.wav",
            "RearRightSpeakerStreamQuad.wav",
            "RearLeftSpeakerStream.wav",
            "RearRightSpeakerStream.wav",
            "LeftSpeakerStreamStereo.wav",
            "RightSpeakerStreamStereo.wav"
        };

        /// <summary>
        /// The row is the integer value of the current CxSpeakerConfigType and the column is the
        /// test step; each entry is an index into TestSampleFileName, and -1 means nothing to play.
        /// Example: row 2 yields files 0, 1, 4, 5 (left, right, quad rear left, quad rear right),
        /// then -1 at the fifth step. Row 0 plays nothing.
        /// </summary>
        private int[,] ChannelToFileIndexTable = new int[5, 9]
        {
            { -1, -1, -1, -1, -1, -1, -1, -1, -1 },
            { 8, 9, -1, -1, -1, -1, -1, -1, -1 },
            { 0, 1, 4, 5, -1, -1, -1, -1, -1 },
            { 0, 1, 2, 3, 6, 7, -1, -1, -1 },
            { 0, 1, 2, 3, 6, 7, -1, -1, -1 }
        };

        public SpeakerSetupClient(AudioEndPointClientEnumerator endPointEnumertor, CxHDAudioFactory audioFactory, string clientName)
            : base(clientName, (CxHDAudioFactory)audioFactory)
        {
            IsRootItem = true;
            _endPointEnumertor = endPointEnumertor;
            // Relies on _endPointEnumertor being assigned on the line before; a null result is
            // allowed here.
            _speakerDevice = FindSpeakerDevice();
            _playSample = new PlaySample(this, audioFactory);
        }

        public event ActivateJackSetupPageHandler OnActivateJackSetup;

        /// <summary>
        /// Does the same steps as the SpeakerConfiguration setter, except that it blocks the
        /// calling thread for 500 ms after writing to the device.
        /// </summary>
        public void SetSpeakerConfiguration(CxSpeakerConfigType speakerConfig)
        {
            try
            {
                if (SpeakerDevice != null)
                {
                    ClientManager.AudioFactory.DeviceIOConfig.SetSpeakerConfig(SpeakerDevice.EndPoint.FriendlyName, speakerConfig);

                    Thread.Sleep(500);
                }

                // update the bindind manually
                SpeakerSetupSelector.SelectedValue = speakerConfig;

                // If SpeakerSetupSelector is unassigned, the selector assignment throws, the
                // exception is logged and this notification is not raised.
                FirePropertyChanged("SpeakerConfiguration");
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SpeakerSetupClient::SpeakerConfiguration:get", Severity.FATALERROR, e);
            }
        }

        private CxSpeakerConfigType _speakerConfiguration;

        public CxSpeakerConfigType SpeakerConfiguration
        {
            get
            {
                try
                {
                    // from the called library we believe that the this doesn't work for all devices 
                    // hence we are setting the default as Stereo
                    _speakerConfiguration = CxSpeakerConfigType.CxSpeakerStereoConfig;

                    if (SpeakerDevice != null)
                    {
                        // The Stereo default is replaced only when this call returns; if it
                        // throws, the catch logs the error and the getter still returns Stereo.
                        _speakerConfiguration = ClientManager.AudioFactory.DeviceIOConfig.GetSpeakerConfig(SpeakerDevice.EndPoint.FriendlyName);
                    }
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SpeakerSetupClient::SpeakerConfiguration:get", Severity.FATALERROR, e);
                }

                return _speakerConfiguration;
            }

            set
            {
                try
                {
                    if (SpeakerDevice != null)
                    {
                        ClientManager.AudioFactory.DeviceIOConfig.SetSpeakerConfig(SpeakerDevice.EndPoint.FriendlyName, value);
                    }

                    // update the bindind manually
                    SpeakerSetupSelector.SelectedValue = value;

                    FirePropertyChanged("SpeakerConfiguration");
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SpeakerSetupClient::SpeakerConfiguration:get", Severity.FATALERROR, e);
                }
            }
        }

        private Int32 _numChannels;

        public Int32 NumChannels
        {
            get
            {
                try
                {
                    // Reset on every read, so the result is 0 when no speaker device was found or
                    // when reading its channel count fails.
                    _numChannels = 0;

                    if (SpeakerDevice != null)
                    {
                        _numChannels = SpeakerDevice.NumChannels;
                    }
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SpeakerSetupClient::NumChannels", Severity.FATALERROR, e);
                }

                return _numChannels;
            }
        }

        private AudioEndPointClient _speakerDevice;
        public AudioEndPointClient SpeakerDevice
        {
            get { return _speakerDevice; }
            set { _speakerDevice = value; }
        }

        /// <summary>
        /// Keeps the first render endpoint, in enumeration order, whose device type is
        /// CxSpeakerHeadphone or CxSpeakerWithInternalAmplifier. The field is cleared first, so
        /// when nothing matches, both the field and the result are null.
        /// </summary>
        public AudioEndPointClient FindSpeakerDevice()
        {
            _speakerDevice = null;

            foreach (AudioEndPointClient audioEndPoint in _endPointEnumertor.AvailableEndPoints)
            {
                if (audioEndPoint.IsRenderEndPoint)
                {
                    if (audioEndPoint.RenderDevice.RenderDeviceType == CxRenderDeviceType.CxSpeakerHeadphone ||
                        audioEndPoint.RenderDevice.RenderDeviceType == CxRenderDeviceType.CxSpeakerWithInternalAmplifier)
                    {
                        _speakerDevice = audioEndPoint;
                        break;
                    }
                }
            }

            return _speakerDevice;
        }

        public Boolean IsEndPointEnabled()
        {
            return (SpeakerDevice != null && SpeakerDevice.IsEndPointEnabled);
        }

        public PlaySample PlaySample
        {
            get { return _playSample; }
        }

        public void TestButtonClicked()
        {
            _speakerIndex = 0;
            UpdateOnPlayerStopped();
        }

        public void UpdateOnPlayerStopped()
        {
            try
            {
                // Reads SpeakerConfiguration from the device on every call and post-increments the
                // column. A configuration value outside 0 to 4, or a column past 8, throws here
                // and is only logged.
                int fileNameIndex = ChannelToFileIndexTable[(int)SpeakerConfiguration, _speakerIndex++];

                // A -1 entry plays nothing, but the column has still advanced, so only
                // TestButtonClicked restarts the row from column 0.
                if (fileNameIndex >= 0)
                {
                    // Files are resolved against the process's current working directory.
                    String streamFileName = Path.Combine(Directory.GetCurrentDirectory(), GetStreamFileName(fileNameIndex));

                    PlaySample.OnButtonClicked(streamFileName);
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SpeakerSetupClient::UpdateOnPlayerStopped", Severity.FATALERROR, ex);
            }
        }

        /// <summary>
        /// Bounds-checks the table value before indexing; an out-of-range index logs a warning and
        /// returns an empty string instead of throwing.
        /// </summary>
        private string GetStreamFileName(Int32 Index)
        {
            if (Index >= 0 && Index < TestSampleFileName.Length)
            {
                return TestSampleFileName[Index];
            }
            else
            {
                // this should never happen
                SmartAudioLog.Log("SpeakerSetupClient::GetStreamFileName", Severity.WARNING, "bad index " + Index);

                return "";
            }
        }

        public override string HeaderText
        {
            get { return Resources.SA_SpeakerSetup; }
        }

        public void ActivateJackSetup()
        {
            if (OnActivateJackSetup != null)
            {
                OnActivateJackSetup();
            }
        }
    }
}
