/*
 * Exposes the driver's speaker channel setup: which channel counts are supported and how many are
 * in use. AvailableConfigurations queries the driver on every read and rebuilds one shared
 * dictionary from the supported-channel flags. CurrentSpeakerConfiguration reads and writes the
 * channel number and keeps the last value in a field. Driver failures are logged rather than
 * thrown, so both properties always return a value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SmartAudio.Core.AudioDriverAPI;
using SmartAudio.HP;
using Types = SmartAudio.Core.AudioDriverAPI.Types;

namespace SmartAudio.Core.Audio.Output
{
    public class SpeakerOutputSettings : ModelBase
    {
        public SpeakerOutputSettings(CxAudioFeatureFactory featureFactory)
            : base("SpeakerOutputSettings", featureFactory)
        {
            // Created once and refilled in place by the getter, so every caller shares the same
            // instance.
            _availableConfigurations = new Dictionary<AudioChannelDesc, int>();
        }

        /// <summary>
        /// Maps each supported layout to its channel count, e.g. FourChannel to 4.
        /// </summary>
        Dictionary<AudioChannelDesc, int> _availableConfigurations;
        /// <summary>
        /// Last channel count read from or sent to the driver; every get overwrites it.
        /// </summary>
        int _currentSpeakerConfig;

        public Dictionary<AudioChannelDesc, int> AvailableConfigurations
        {
            get
            {
                try
                {
                    Types.audioChannelDesc channelDescriptor = new Types.audioChannelDesc();

                    try
                    {
                        // The marshalled size is written into the descriptor before the call, so
                        // the driver receives the size of the layout it is given.
                        channelDescriptor.SizeOfStruct = Marshal.SizeOf((object)channelDescriptor);
                        int ret = DriverAPI.enumSupportedChannel(ref channelDescriptor);
                        if (ret == -1)
                        {
                            SmartAudioLog.Log("SpeakerOutputSettings.AvailableConfigurations {get} ", Severity.Error, "enumSupportedChannel() Failed with error " + ret);
                        }
                    }
                    catch (Exception e)
                    {
                        SmartAudioLog.Log("SpeakerOutputSettings.AvailableConfigurations {get} with exception", Severity.Error, e);
                    }
                    // Cleared and refilled even after a failed or throwing driver call. In that
                    // case the entries come from the descriptor as constructed, not from the
                    // driver.
                    _availableConfigurations.Clear();
                    // Only a flag of exactly 1 counts as supported. Example: two and six set to 1
                    // and the others 0 gives {TwoChannel:2, SixChannel:6}.
                    if (channelDescriptor.IsSupportedTwoChannel == 1)
                        _availableConfigurations.Add(AudioChannelDesc.TwoChannel, 2);
                    if (channelDescriptor.IsSupportedFourChannel == 1)
                        _availableConfigurations.Add(AudioChannelDesc.FourChannel, 4);
                    if (channelDescriptor.IsSupportedSixChannel == 1)
                        _availableConfigurations.Add(AudioChannelDesc.SixChannel, 6);
                    if (channelDescriptor.IsSupportedEightChannel == 1)
                        _availableConfigurations.Add(AudioChannelDesc.EightChannel, 8);
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SpeakerOutputSettings.AvailableConfigurations {get} failed with exception", Severity.Error, e);
                }
                // Returns the shared instance, so a reference kept by a caller changes on the next
                // read of this property.
                return _availableConfigurations;
            }
        }

        public int CurrentSpeakerConfiguration
        {
            get
            {
                try
                {
                    // The driver value is returned unchecked, so a -1 from the driver comes back
                    // as -1; only an exception triggers the fallback to 2.
                    _currentSpeakerConfig = DriverAPI.getChannelNumber();

                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SpeakerOutputSettings.CurrentSpeakerConfiguration {get} failed with exception, Forcing default to 2 speaker configuration", Severity.Error, e);
                    _currentSpeakerConfig = 2;
                }
                return _currentSpeakerConfig;
            }
            set
            {
                try
                {
                    int ret = DriverAPI.setChannelNumber(value);
                    // The cache takes value once setChannelNumber returns, even when it returned
                    // -1. If the call throws, this line is skipped and the cache keeps its old
                    // value.
                    _currentSpeakerConfig = value;
                    if (ret == -1)
                    {
                        SmartAudioLog.Log("SpeakerOutputSettings.CurrentSpeakerConfiguration {set} ", Severity.Error, "DriverAPI.setChannelNumber() with " + _currentSpeakerConfig + " Failed with error " + ret);
                    }
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("SpeakerOutputSettings.CurrentSpeakerConfiguration {set} ", Severity.Error, "DriverAPI.setChannelNumber () with " + _currentSpeakerConfig + " Failed with exception ", e);
                }
            }
        }
    }
}
