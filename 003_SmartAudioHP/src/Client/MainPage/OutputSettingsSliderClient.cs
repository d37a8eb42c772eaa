using System;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Audio;
using SmartAudio.Core.Audio.Endpoints;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.HP.Client.MixerPage;

namespace SmartAudio.HP.Client.MainPage
{
    /// <summary>
    /// This class gives us the output settings to control number of speakers we have
    /// </summary>
    public class OutputSettingsSliderClient : RangeObject
    {
        // this way we can pass in calls to get the speaker config etc
        private CxHDAudioFactory _audioFactory;
        /// <summary>
        /// Stereo (2) is the fallback returned when the getter throws before a value is read.
        /// </summary>
        private int _speakerConfig = 2;
        private DoubleCollection _Ticks;
        private AudioFeatureClientModule _mixer;
        private bool _showWarningonXP;

        public OutputSettingsSliderClient(CxHDAudioFactory audioFactory, AudioFeatureClientModule mixer)
            : base("OutputSettingsSliderClient", audioFactory)
        {
            try
            {
                // The slider range is 2 to 8 in steps of 2, which matches the four speaker layouts
                // handled below.
                Minimum = 2;
                Maximum = 8;
                TickFrequency = 2;

                _audioFactory = audioFactory;

                // initialize the dobule collection
                _Ticks = new DoubleCollection();
                _Ticks.Add(2);
                _Ticks.Add(4);
                _Ticks.Add(6);
                _Ticks.Add(8);

                // get mixer so that we can change the mixer levels on change
                _mixer = mixer;
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.MainPage:OutputSettingsSliderClient()", Severity.Warning, e);
            }
        }

        /// <summary>
        /// Only the first available render endpoint is treated as the speaker device.
        /// </summary>
        private CxHDAudioEndPoint SpeakerEndpoint
        {
            // If there are no endpoints, return null
           get { return (AudioEndpointEnumerator != null && AudioEndpointEnumerator.AvailableRenderEndPoints.Count != 0) ? AudioEndpointEnumerator.AvailableRenderEndPoints[0].EndPoint : null; }
        }

        private AudioEndpointEnumerator AudioEndpointEnumerator
        {
            get; set;
        }

        public void Initialize(AudioEndpointEnumerator audioEndpointEnumerator)
        {
            AudioEndpointEnumerator = audioEndpointEnumerator;
            // A device format change re-reads the speaker count so the slider follows changes made
            // outside this panel.
            audioEndpointEnumerator.OnDeviceFormatChanged += audioEndpointEnumerator_OnDeviceFormatChanged;
        }

        private void audioEndpointEnumerator_OnDeviceFormatChanged(AudioEndPointClient endPoint)
        {
            FirePropertyChanged("CurrentValue");
        }

        public override double CurrentValue
        {
            // this is to get the speakers now
            get
            {
                try
                {
                    // On XP, or with no endpoint, the getter always reports stereo; the warning is
                    // logged only once per instance.
                    if (SpeakerEndpoint == null || _audioFactory.HostOperatingSystem == CxHostOperatingSystemType.Xp)
                    {
                        if (!_showWarningonXP)
                        {
                            SmartAudioLog.Log("SmartAudio.HP.Client.MainPage.CurrentValue {get;}", Severity.Warning, "No endpoints found, setting number of speaker to stereo");
                            _showWarningonXP = true;
                        }
                        return 2;
                    }
                    // switch between statements so that we can set the speaker value accordingly
                    switch (_audioFactory.DeviceIOConfig.GetSpeakerConfig(SpeakerEndpoint.FriendlyName))
                    {
                        case CxSpeakerConfigType.Stereo:
                            _speakerConfig = 2;
                            break;
                        case CxSpeakerConfigType.QuadraphonicSpeaker:
                            _speakerConfig = 4;
                            break;
                        case CxSpeakerConfigType.SurroundSpeaker_5Dot1:
                            _speakerConfig = 6;
                            break;
                        case CxSpeakerConfigType.SurroundSpeaker_7Dot1:
                            _speakerConfig = 8;
                            break;
                        // Any layout the driver reports outside these four is shown as stereo.
                        default:
                            _speakerConfig = 2;
                            break;
                    }
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SmartAudio.HP.Client.MainPage:CurrentValue {get} ", Severity.Warning, e);
                }
                return _speakerConfig;
            }
            // this is to set the output speakers
            set
            {
                // The cast truncates the value, so 5.9 becomes 5, which matches no case and
                // changes nothing on the device, yet the getter can still return 5 if it later
                // fails.
                _speakerConfig = (int)value;

                try
                {
                    // Since no endpoints exist, we can't set the number of speakers
                    if (SpeakerEndpoint == null)
                    {
                        // The new value is kept in _speakerConfig even though nothing is sent to
                        // the device.
                        SmartAudioLog.Log("SmartAudio.HP.Client.MainPage.CurrentValue {get;}", Severity.Warning, "No endpoints found, Cannot change speaker configuration");
                        return;
                    }
                    
                    // temporarily unhook from the event, otherwise we recieve two events.  The below call to SetSpeakerConfig will already be handling
                    // the loading of the mixer settings and updating of the CurrentValue property
                    AudioEndpointEnumerator.OnDeviceFormatChanged -= audioEndpointEnumerator_OnDeviceFormatChanged;

                    // we do this so that we can set the output speakers config for the endpoint
                    switch (_speakerConfig)
                    {
                        case 2:
                            _audioFactory.DeviceIOConfig.SetSpeakerConfig(SpeakerEndpoint.FriendlyName, CxSpeakerConfigType.Stereo);
                            break;
                        case 4:
                            _audioFactory.DeviceIOConfig.SetSpeakerConfig(SpeakerEndpoint.FriendlyName, CxSpeakerConfigType.QuadraphonicSpeaker);
                            break;
                        case 6:
                            _audioFactory.DeviceIOConfig.SetSpeakerConfig(SpeakerEndpoint.FriendlyName, CxSpeakerConfigType.SurroundSpeaker_5Dot1);
                            break;
                        case 8:
                            _audioFactory.DeviceIOConfig.SetSpeakerConfig(SpeakerEndpoint.FriendlyName, CxSpeakerConfigType.SurroundSpeaker_7Dot1);
                            break;
                    }

                    // rehook to the event
                    AudioEndpointEnumerator.OnDeviceFormatChanged += audioEndpointEnumerator_OnDeviceFormatChanged;
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SmartAudio.HP.Client.MainPage:CurrentValue {set} ", Severity.Warning, e);
                }

            }
        }

        public DoubleCollection Ticks
        {
            get { return _Ticks; }
            // Assignments are ignored; the tick list stays fixed at 2, 4, 6 and 8.
            set { }
        }

        public double TickFrequency { get; set; }
    }
}
