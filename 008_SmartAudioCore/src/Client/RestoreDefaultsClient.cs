/*
 * Reads the driver's default mixer levels and packed boost word through the audio factory and
 * keeps them as dB values and a gain setting for restoring defaults. GetMixerDefaults fetches raw
 * 32-bit words, converts each level with ExtractDb and logs both forms. It then unpacks the gain
 * according to whether an I2S codec is enabled. Initialize does nothing, so the public fields stay
 * 0 until GetMixerDefaults runs.
 */
using System;
using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{

    #region RESTORE DEFAULT

    public class RestoreDefaultsClient : AudioClient
    {
        #region Declarations
        private CxHDAudioFactory _audioFactory = null;
        public double InitialMasterPlaybackPos = 0;
        public double InitialHeadphonePos = 0;
        public double InitialWaveOutMixCapturePos = 0;
        public double InitialLineInCapturePos = 0;
        public double InitialMicCapturePos = 0;

        public double DefAudioSmartSetting = 0;
        /// <summary>
        /// Static, so one value is shared by every instance. It keeps its earlier value when the
        /// driver reports boost as disabled.
        /// </summary>
        static public double DefGainSettings = 0;

        #endregion
        
        public RestoreDefaultsClient(CxHDAudioFactory audioFactory) : base("Restore Defaults Client", audioFactory)
        {
            IsRootItem = true;

            _audioFactory = audioFactory;
        }

        public override bool Initialize()
        {
            return true;
        }

        public void GetMixerDefaults()
        {
            try
            {
                // These are fallback raw values, with different master and mic words when an I2S
                // codec is enabled. The factory call below overwrites them through its out
                // parameters.
                uint rawMasterPlaybackPos = GlobalDefinitions.IsI2SCodecEnabled ? (uint)0xFFF60000 : (uint)0xFFF59491;
                uint rawHeadphonePos      = 0xFFE40000;
                uint rawMicCapturePos     = GlobalDefinitions.IsI2SCodecEnabled ? (uint)0xFFFF2667 : 0x1C0000;
                uint rawWaveOutMixCapturePos = 0x5FF00;
                uint rawLineInCapturePos  = 0x107AC9;
                uint rawDefaultAudioSmart = 0x03000000;
                uint rawAudioSmartSetting = 0;

                try
                {
                    // If this call throws, the error is logged and conversion continues with
                    // whatever the locals then hold, so the fields are still assigned.
                    _audioFactory.GetMixerDefaults(out rawMasterPlaybackPos, out rawHeadphonePos, out rawWaveOutMixCapturePos,
                                                   out rawLineInCapturePos, out rawMicCapturePos, out rawDefaultAudioSmart, out rawAudioSmartSetting);
                }
                catch (System.Exception ex)
                {
                    SmartAudioLog.Log("RestoreDefaultsClient:GetMixerDefaults", Severity.FATALERROR, "Exception error fetching default values from the com object", ex);
                }

                InitialMasterPlaybackPos = ExtractDb(rawMasterPlaybackPos);
                InitialHeadphonePos      = ExtractDb(rawHeadphonePos);
                InitialWaveOutMixCapturePos = ExtractDb(rawWaveOutMixCapturePos);
                InitialLineInCapturePos  = ExtractDb(rawLineInCapturePos);
                InitialMicCapturePos     = ExtractDb(rawMicCapturePos);
                // Copied as is, without dB conversion. It is 0 unless the factory supplied a
                // value.
                DefAudioSmartSetting     = rawAudioSmartSetting;

                SmartAudioLog.Log("RestoreDefaultsClient:GetMixerDefaults", Severity.INFORMATION, String.Format("InitialMasterPlaybackPos = 0x{0:X8} -> {1}dB",rawMasterPlaybackPos,InitialMasterPlaybackPos.ToString("###.###")));
                SmartAudioLog.Log("RestoreDefaultsClient:GetMixerDefaults", Severity.INFORMATION, String.Format("InitialHeadphonePos = 0x{0:X8} -> {1}dB",rawHeadphonePos,InitialHeadphonePos.ToString("###.###")));
                SmartAudioLog.Log("RestoreDefaultsClient:GetMixerDefaults", Severity.INFORMATION, String.Format("InitialWaveOutMixCapturePos = 0x{0:X8} -> {1}dB", rawWaveOutMixCapturePos, InitialWaveOutMixCapturePos.ToString("###.###")));
                SmartAudioLog.Log("RestoreDefaultsClient:GetMixerDefaults", Severity.INFORMATION, String.Format("InitialLineInCapturePos = 0x{0:X8} -> {1}dB", rawLineInCapturePos, InitialLineInCapturePos.ToString("###.###")));
                SmartAudioLog.Log("RestoreDefaultsClient:GetMixerDefaults", Severity.INFORMATION, String.Format("InitialMicCapturePos = 0x{0:X8} -> {1}dB",rawMicCapturePos,InitialMicCapturePos.ToString("###.###")));

                if (GlobalDefinitions.IsI2SCodecEnabled)
                {
                    // The gain is the upper 16 bits; for example, 0x00280000 gives 0x28, which is
                    // 40.
                    DefGainSettings = (rawDefaultAudioSmart & 0xFFFF0000) >> 16;
                }
                else
                {
                    // Without I2S, the word packs the boost value in bits 8-15, the boost maximum
                    // in bits 24-31 and a disable byte in bits 0-7.
                    uint boostValue   = (rawDefaultAudioSmart & 0x0000FF00) >> 8;
                    uint boostMaximum = (rawDefaultAudioSmart & 0xFF000000) >> 24;

                    SmartAudioLog.Log("RestoreDefaultsClient:GetMixerDefaults", Severity.INFORMATION, String.Format("DefGainSettings = 0x{0:X8} -> Boost Max={1} Boost Value={2}", rawDefaultAudioSmart, boostMaximum, boostValue));
                    // The gain is applied only when the low byte is zero, and it takes the smaller
                    // of maximum and value. For example, 0x0C000600 gives maximum 12, value 6 and
                    // gain 6.
                    if ((rawDefaultAudioSmart & 0x000000FF) == 0)
                    {
                        DefGainSettings = boostMaximum < boostValue ? boostMaximum : boostValue;
                    }
                    else
                    {
                        SmartAudioLog.Log("RestoreDefaultsClient:GetMixerDefaults", Severity.INFORMATION, "Boost values are disabled by the driver");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure outside the factory call is logged here, and fields assigned before
                // the failure keep their new values.
                SmartAudioLog.Log("RestoreDefaultsClient:GetMixerDefaults", Severity.FATALERROR, ex);
            }
        }

        /// <summary>
        /// Values at or above 0x80000000 are shifted down by 2^32 to make them negative before
        /// dividing by 65536. For example, 0xFFFF0000 becomes -65536 and then -1.0, while
        /// 0x00018000 gives 1.5.
        /// </summary>
        private double ExtractDb(uint dbIn)
        {
            // The value is a signed 16.16 fixed-point dB level.
            double dbOut = (dbIn >= 0x80000000 ? (double)dbIn - 4294967296.0 : (double)dbIn) / 65536; //int cast is not a direct cast dont use.
            return dbOut;
        }
    }
    #endregion
}
