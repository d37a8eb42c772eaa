/*
 * Binds a slider to a named DTS APO control. Callback receives the control name and reads the
 * control's value, minimum and maximum through DTSClient.Singleton's control enumerator. When the
 * Intel DSP APO is present, Callback also pushes the value to it. The SliderValue setter writes
 * every change back to the same named control and to the Intel APO, looking the control up by the
 * name Callback stored.
 */
using SmartAudio.Core;
using SmartAudio.DTS;
using SRS_APO2011_ControllerLib_NET35;
using static SmartAudio.ZALMETOR.Client.ListeningExperience.EnhancementFormats;

namespace SmartAudio.ZALMETOR.Client.ListeningExperience
{
    public class DtsSliderBinding : SliderBinding
    {
        #region Fields

        private string _controlName;

        #endregion]

        #region Properties

        public override void Callback(object control3)
        {
            try
            {
                _controlName = control3 as string;
                // Assigning SliderValue goes through the overridden setter, so the value read is
                // also written back to the control and the Intel APO before the range is read.
                SliderValue = ((ISRSAPOControl)DTSClient.Singleton._cntlEnum2.GetControlFromName(_controlName)).Value;
                SliderMinimum = ((ISRSAPOControl)DTSClient.Singleton._cntlEnum2.GetControlFromName(_controlName)).MinValue;
                SliderMaximum = ((ISRSAPOControl)DTSClient.Singleton._cntlEnum2.GetControlFromName(_controlName)).MaxValue;

                // A reported maximum of 0 is replaced by 100 and logged, so a control reporting
                // 0..0 becomes 0..100.
                if (SliderMaximum == 0)
                {
                    SliderMaximum = 100;
                    SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.DtsSliderBinding.Callback()", Severity.Debug, "DTS Max value returned 0; manually setting to 100");
                }

                if (DTSClient.Singleton._intelDspApo != null)
                {
                    // Property index 0 is passed for the named control, the same index the setter
                    // uses.
                    DTSClient.Singleton._intelDspApo.set_Property(_controlName, (uint)0, SliderValue);
                    SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.DtsSliderBinding.Callback()", Severity.Debug, "DTS _intelDspApo.set_Property: " + _controlName);
                }
            }
            catch (System.Exception ex)
            {
                // Any failure, such as a failed cast or lookup, is logged and leaves the slider
                // with whatever values were already assigned.
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.DtsSliderBinding.Callback", Severity.Error, ex);
            }
        }

        public override int SliderValue
        {
            get { return (int)GetValue(SliderValueProperty); }
            set
            {
                // The dependency property is updated before the control write, so the UI holds the
                // new value even if the later APO call fails.
                SetValue(SliderValueProperty, value);
                ((ISRSAPOControl)DTSClient.Singleton._cntlEnum2.GetControlFromName(_controlName)).Value = value;

                if (DTSClient.Singleton._intelDspApo != null)
                {
                    // Only the Intel APO write is guarded here, and its failure is logged with the
                    // value that was attempted.
                    try
                    {
                        DTSClient.Singleton._intelDspApo.set_Property(_controlName, 0, value);
                    }
                    catch (System.Exception ex)
                    {
                        SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.DtsSliderBinding.SliderValue", Severity.Error, "Set Intel DTS slider value exception: value=" + value, ex);
                    }
                }
            }
        }

        #endregion
    }
}
