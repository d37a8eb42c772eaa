/*
 * Switches two driver voice processing features, the echo canceller and noise reduction, through
 * bool properties. Each getter reads the driver's integer flag on every access, treats only 1 as
 * on and stores the result in a backing field. Each setter stores the requested value first and
 * then sends 1 or 0. Failures and exceptions are logged, never thrown, so a failed read reports
 * the feature as off.
 */
using System;
using SmartAudio.Core.AudioDriverAPI;
using SmartAudio.HP;

namespace SmartAudio.Core.Audio.VoiceProcessing
{
    public class VoiceProcessingSettings : ModelBase
    {
        public VoiceProcessingSettings(CxAudioFeatureFactory featureFactory)
            : base("VoiceProcessingSettings", featureFactory)
        {
        }

        /// <summary>
        /// Hold the last value read or set; every get overwrites them from the driver.
        /// </summary>
        private bool _isEchoCancellerON;
        private bool _isNoiseReduction;

        public bool IsEchoCancellerON
        {
            get
            {
                int flag = -1;
                try
                {
                    flag = DriverAPI.getAECEnableFlag();
                    if (flag == -1)
                    {
                        SmartAudioLog.Log("VoiceProcessingSettings.IsEchoCancellerON {get}", Severity.Error, "DriverAPI.getAECEnableFlag() Failed and returned " + flag);
                    }
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("VoiceProcessingSettings.IsEchoCancellerON {get}", Severity.Error, "DriverAPI.getAECEnableFlag() Failed with exception ", e);
                }
                // flag stays -1 if the call threw, so an error reads as off and false is cached.
                return (_isEchoCancellerON = (flag == 1)) != false;
            }

            set
            {
                // Cached before the driver call, so after a failed set the field shows the
                // requested state until the next get.
                _isEchoCancellerON = value;
                int flag = _isEchoCancellerON ? 1 : 0;
                try
                {
                    int ret = DriverAPI.setAECEnableFlag(flag);
                    if (ret == -1)
                    {
                        SmartAudioLog.Log("VoiceProcessingSettings.IsEchoCancellerON {set}", Severity.Error, "DriverAPI.setAECEnableFlag() with " + flag + " Failed with " + ret);
                    }
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("VoiceProcessingSettings.IsEchoCancellerON {set}", Severity.Error, "DriverAPI.setAECEnableFlag() with " + flag + " Failed with exception", e);
                }
            }
        }

        public bool IsNoiseReductionON
        {
            get
            {
                int flag = -1;
                try
                {
                    flag = DriverAPI.getNREnableFlag();
                    if (flag == -1)
                    {
                        SmartAudioLog.Log("VoiceProcessingSettings.IsNoiseReduction {get}", Severity.Error, "DriverAPI.getNREnableFlag() Failed with error code " + flag);
                    }
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("VoiceProcessingSettings.IsNoiseReduction {get}", Severity.Error, "DriverAPI.getNREnableFlag() Failed with exception ", e);
                }
                // As for the echo canceller, any value other than 1, including the -1 failure
                // value, yields false.
                return (_isNoiseReduction = (flag == 1)) != false;
            }

            set
            {
                _isNoiseReduction = value;
                // Declared and given 0 outside the try so it is definitely assigned when the catch
                // block logs it.
                int flag = 0;
                try
                {
                    flag = _isNoiseReduction ? 1 : 0;
                    int ret = DriverAPI.setNREnableFlag(flag);
                    if (ret == -1)
                    {
                        SmartAudioLog.Log("VoiceProcessingSettings.IsNoiseReduction {set} ", Severity.Error, "DriverAPI.setNREnableFlag() with " + flag + " Failed with " + ret);
                    }
                }
                catch (Exception e)
                {
                    SmartAudioLog.Log("VoiceProcessingSettings.IsNoiseReduction {set}", Severity.Error, "DriverAPI.setNREnableFlag() with " + flag + " failed with exception", e);
                }
            }
        }

    }
}
