/*
 * Binds one DTS equalizer band slider to its DTS control. Callback records which control and band
 * the slider drives, optionally pushes a new level to that control, then reads the level back and
 * assigns it to SliderValue. That assignment spreads the level, because the setter writes it to
 * the DTS control, to the registry under the band key, and to the Intel DSP object when one
 * exists. The setter uses the control name and band that Callback stores.
 */
namespace SmartAudio.ZALMETOR.Client.ListeningExperience
{
    using SmartAudio.Core;
    using System;
    using System.Reflection;
    using System.Windows;
    using SRS_APO2011_ControllerLib_NET35;
    using SmartAudio.DTS;
    using Microsoft.Win32;
    using SmartAudio.Core.Client;

    public class DtsEqSliderBinding : EqualizerFormats.SliderBinding
    {
        /// <summary>
        /// Starts empty, and keeps its last value when a control name matches none of the five
        /// cases in Callback.
        /// </summary>
        private string _band = string.Empty;
        private string _controlName;

        /// <summary>
        /// A newVolume of -1 writes nothing to the control; the current level is only read back and
        /// re-applied. Any exception is logged at Error severity, and the steps after the failing
        /// one are skipped.
        /// </summary>
        public override void Callback(object control3, int newVolume)
        {
            try
            {
                this._controlName = control3 as string;
                if (newVolume != -1)
                {
                    ISRSAPOControl DtsEqControl = DTSClient.Singleton._cntlEnum2.GetControlFromName(this._controlName);
                    DtsEqControl.Value = newVolume;
                }

                // map the control name to the band key used when the slider value is saved
                switch (this._controlName)
                {
                    case DtsConstants.BandsSettingsKeys._100hz:

                        this._band = SmartAudioEnumerations.EqBandSettings._100Hz;
                        break;

                    case DtsConstants.BandsSettingsKeys._300hz:

                        this._band = SmartAudioEnumerations.EqBandSettings._300Hz;
                        break;

                    case DtsConstants.BandsSettingsKeys._1khz:

                        this._band = SmartAudioEnumerations.EqBandSettings._1KHz;
                        break;

                    case DtsConstants.BandsSettingsKeys._3khz:

                        this._band = SmartAudioEnumerations.EqBandSettings._3KHz;
                        break;

                    case DtsConstants.BandsSettingsKeys._10khz:

                        this._band = SmartAudioEnumerations.EqBandSettings._10KHz;
                        break;
                }

                // This assignment runs the setter, so _controlName and _band must already be set
                // here. For example, after the 1 kHz case, a read-back level of 5 is written back
                // to the control and saved under the 1 kHz band key.
                this.SliderValue = DTSClient.Singleton._cntlEnum2.GetControlFromName(this._controlName).Value;
                this.SliderMinimum = DtsConstants.MinGainSettingForDts;
                this.SliderMaximum = DtsConstants.MaxGainSettingForDts;
                // If the DTS constants give an upper limit of zero, the maximum becomes 100 and a
                // warning is logged.
                if (this.SliderMaximum == 0)
                {
                    this.SliderMaximum = 100;	// set the slider to a reasonable value
                    SmartAudioLog.Log(this.GetType().FullName + MethodBase.GetCurrentMethod(), Severity.Warning,
                        DtsConstants.MaxValueZeroDts);
                }

                // The Intel property gets the read-back value here, on top of the write inside the
                // setter, and the result is logged at Warning severity.
                if (DTSClient.Singleton._intelDspApo != null)
                {
                    // Use the Intel version when running on Intel.
                    DTSClient.Singleton._intelDspApo.set_Property(this._controlName, 0, this.SliderValue);
                    SmartAudioLog.Log(this.GetType().FullName + MethodBase.GetCurrentMethod(), Severity.Warning,
                        DtsConstants.DtsGainSet + this._controlName);
                }
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log(this.GetType().FullName + MethodBase.GetCurrentMethod(), Severity.Error, exception);
            }
        }

        /// <summary>
        /// Replaces the base auto-property with one backed by SliderValueProperty, so bound
        /// controls read and write the value through the dependency property.
        /// </summary>
        public override int SliderValue
        {
            get
            {
                return (int)this.GetValue(EqualizerFormats.SliderBinding.SliderValueProperty);
            }

            set
            {
                // The dependency property is stored first, so the UI value changes even if a later
                // DTS or registry step throws. Those exceptions reach the caller; only Intel
                // failures are caught below.
                this.SetValue(SliderValueProperty, value);

                // update the DTS API
                DTSClient.Singleton._cntlEnum2.GetControlFromName(this._controlName).Value = value;

                // update the registry
                DtsEqualizerClient.WriteSliderRegKey(value, this._band, DTSClient.Singleton._intelDspApo == null);

                if (DTSClient.Singleton._intelDspApo != null)
                {
                    try
                    {
                        DTSClient.Singleton._intelDspApo.set_Property(this._controlName, 0, value);
                    }
                    catch (Exception exception)
                    {
                        SmartAudioLog.Log(this.GetType().FullName + MethodBase.GetCurrentMethod(), Severity.Error,
                            "Set Intel DTS slider value exception: Control name==" + this._controlName, exception);
                    }
                }
            }
        }
    }
}
