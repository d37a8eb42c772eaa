/*
 * Builds an equalizer for whichever audio engine is present and links each UI slider to a per-band
 * binding object. The EqualizerPlugin constructor takes the DTS path when the DTS check succeeds
 * and the SR path when the enhancement plugin reports SR. Each path creates an EqualizerFormats of
 * that type, copies each binding's Callback onto the matching slider and then initializes the
 * sliders. The chosen type is kept in a static field shared by all instances. When a binding is
 * called back with a control name and a gain, it records the band number and sets its range and
 * value; its value setter then pushes the gain to the engine and saves it to the registry.
 */
using System;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.DTS;
using SmartAudio.SoundResearch;
using SmartAudio.ZALMETOR.Client.ListeningExperience;

namespace SmartAudio.HP.Client.ListeningExperience
{
    public class EqualizerPlugin
    {
        public enum EqualizerType
        {
            None,
            DTS,
            SR
        }

        /// <summary>
        /// Static, so it holds whatever the last constructor that reached an assignment stored. It
        /// stays None, the enum's first member, until a branch sets it.
        /// </summary>
        private static EqualizerType _EqualizerType;

        public static EqualizerType PluginType
        {
            get { return _EqualizerType; }
        }

        /// <summary>
        /// Stays null when neither engine branch builds bindings, or when the chosen engine's first
        /// slider is null.
        /// </summary>
        public EqualizerFormats _sliderBindings;

        public AudioEqualizer _audioEqualizer;

        /// <summary>
        /// Both engine checks run in turn, DTS first. When both hold, the SR setup runs second, and
        /// its equalizer, bindings and type replace the DTS ones.
        /// </summary>
        public EqualizerPlugin()
        {
            // Any non-zero result from IsDtsinstalled takes the DTS path; the I2S codec flag is
            // passed through to the check.
            if (DTSClient.IsDtsinstalled(GlobalDefinitions.IsI2SCodecEnabled) != 0)
            {
                try
                {
                    // Initialize DTS equalizer
                    _audioEqualizer = new DTSEqualizer();
                    // Only the first slider is tested. When it is null, no bindings are made and
                    // the type is left unchanged, but _audioEqualizer still holds the new
                    // DTSEqualizer.
                    if (_audioEqualizer._slider100Hz != null)
                    {
                        _sliderBindings = new EqualizerFormats(EqualizerType.DTS);
                        // Callbacks are assigned before any InitializeSliderValues call, so each
                        // slider already has its binding when it is initialized. Sliders pair with
                        // bindings in rising order, from _slider100Hz to band 1 through
                        // _slider10KHz to band 5.
                        _audioEqualizer._slider100Hz._callback = _sliderBindings._band1Binding.Callback;
                        _audioEqualizer._slider300Hz._callback = _sliderBindings._band2Binding.Callback;
                        _audioEqualizer._slider1KHz._callback = _sliderBindings._band3Binding.Callback;
                        _audioEqualizer._slider3KHz._callback = _sliderBindings._band4Binding.Callback;
                        _audioEqualizer._slider10KHz._callback = _sliderBindings._band5Binding.Callback;

                        _audioEqualizer._slider100Hz.InitializeSliderValues();
                        _audioEqualizer._slider300Hz.InitializeSliderValues();
                        _audioEqualizer._slider1KHz.InitializeSliderValues();
                        _audioEqualizer._slider3KHz.InitializeSliderValues();
                        _audioEqualizer._slider10KHz.InitializeSliderValues();

                        // Set only after all five sliders are wired and initialized, so an
                        // exception above leaves the type as it was.
                        _EqualizerType = EqualizerType.DTS;
                    }
                }
                catch (Exception ex)
                {
                    // The failure is logged and swallowed, and the SR check below still runs.
                    SmartAudioLog.Log("SmartAudio.HP.Client.ListeningExperience.AudioEqualizerHandler.Connect()",
                        Severity.Error, "Failed to initialize DTS", ex);
                }
            }

            // Checked regardless of the DTS result. If it holds, this branch overwrites
            // _audioEqualizer, and possibly _sliderBindings, set above.
            if (EnhancementPlugin.PluginType == EnhancementPlugin.EnhancementType.SR)
            {
                try
                {
                    _audioEqualizer = new SoundResearchEqualizer();

                    // Unlike the DTS branch, a null first slider here still lets the type become
                    // SR below, with _sliderBindings left as it was.
                    if (_audioEqualizer._sliderBand1 != null)
                    {
                        _sliderBindings = new EqualizerFormats(EqualizerType.SR);
                        _audioEqualizer._sliderBand1._callback = _sliderBindings._band1Binding.Callback;
                        _audioEqualizer._sliderBand2._callback = _sliderBindings._band2Binding.Callback;
                        _audioEqualizer._sliderBand3._callback = _sliderBindings._band3Binding.Callback;
                        _audioEqualizer._sliderBand4._callback = _sliderBindings._band4Binding.Callback;
                        _audioEqualizer._sliderBand5._callback = _sliderBindings._band5Binding.Callback;

                        _audioEqualizer._sliderBand1.InitializeSliderValues();
                        _audioEqualizer._sliderBand2.InitializeSliderValues();
                        _audioEqualizer._sliderBand3.InitializeSliderValues();
                        _audioEqualizer._sliderBand4.InitializeSliderValues();
                        _audioEqualizer._sliderBand5.InitializeSliderValues();

                        // This reads the same flag as EqualizerFormats, which creates bindings 6
                        // to 10 only when it is true. If the flag changed between the two reads,
                        // the band 6 to 10 bindings read here would be null.
                        if (ClientManager.Instance.Configuration.EnableISST10Bands)
                        {
                            _audioEqualizer._sliderBand6._callback = _sliderBindings._band6Binding.Callback;
                            _audioEqualizer._sliderBand7._callback = _sliderBindings._band7Binding.Callback;
                            _audioEqualizer._sliderBand8._callback = _sliderBindings._band8Binding.Callback;
                            _audioEqualizer._sliderBand9._callback = _sliderBindings._band9Binding.Callback;
                            _audioEqualizer._sliderBand10._callback = _sliderBindings._band10Binding.Callback;

                            _audioEqualizer._sliderBand6.InitializeSliderValues();
                            _audioEqualizer._sliderBand7.InitializeSliderValues();
                            _audioEqualizer._sliderBand8.InitializeSliderValues();
                            _audioEqualizer._sliderBand9.InitializeSliderValues();
                            _audioEqualizer._sliderBand10.InitializeSliderValues();
                        }
                    }

                    _EqualizerType = EqualizerType.SR;
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.EnhancedExperience.AudioEqualizerHandler.Connect()",
                        Severity.Error, "Failed to initialize DTS", ex);
                }
            }
        }
    }

    /// <summary>
    /// Holds up to ten band bindings whose concrete class depends on the engine type. Fields not
    /// created for that type stay null.
    /// </summary>
    public class EqualizerFormats
    {
        public EqualizerFormats.SliderBinding _band1Binding;
        public EqualizerFormats.SliderBinding _band2Binding;
        public EqualizerFormats.SliderBinding _band3Binding;
        public EqualizerFormats.SliderBinding _band4Binding;
        public EqualizerFormats.SliderBinding _band5Binding;
        public EqualizerFormats.SliderBinding _band6Binding;
        public EqualizerFormats.SliderBinding _band7Binding;
        public EqualizerFormats.SliderBinding _band8Binding;
        public EqualizerFormats.SliderBinding _band9Binding;
        public EqualizerFormats.SliderBinding _band10Binding;

        /// <summary>
        /// None creates no bindings. DTS fills bands 1 to 5. SR fills bands 1 to 5 and, when the
        /// 10-band flag is on, also bands 6 to 10.
        /// </summary>
        public EqualizerFormats(EqualizerPlugin.EqualizerType type)
        {
            if (type == EqualizerPlugin.EqualizerType.DTS)
            {
                _band1Binding = new DtsEqSliderBinding();
                _band2Binding = new DtsEqSliderBinding();
                _band3Binding = new DtsEqSliderBinding();
                _band4Binding = new DtsEqSliderBinding();
                _band5Binding = new DtsEqSliderBinding();
            }

            if (type == EqualizerPlugin.EqualizerType.SR)
            {
                _band1Binding = new SoundResearchEqSliderBinding();
                _band2Binding = new SoundResearchEqSliderBinding();
                _band3Binding = new SoundResearchEqSliderBinding();
                _band4Binding = new SoundResearchEqSliderBinding();
                _band5Binding = new SoundResearchEqSliderBinding();

                if (ClientManager.Instance.Configuration.EnableISST10Bands)
                {
                    _band6Binding = new SoundResearchEqSliderBinding();
                    _band7Binding = new SoundResearchEqSliderBinding();
                    _band8Binding = new SoundResearchEqSliderBinding();
                    _band9Binding = new SoundResearchEqSliderBinding();
                    _band10Binding = new SoundResearchEqSliderBinding();
                }
            }
        }

        #region Slider Bindings

        /// <summary>
        /// base class for sliders to initialize event handlers
        /// </summary>
        public class SliderBinding : System.Windows.DependencyObject
        {
            // the number of dB the slider is adjusting, used in the scale display 
            protected Int32 _sliderdBRange;

            public int AlternateColor { get; set; }

            /// <summary>
            /// Empty in the base. The derived bindings treat control3 as the control name and
            /// newVolume as the new gain, with int.MaxValue meaning no new gain is applied.
            /// </summary>
            public virtual void Callback(object control3, Int32 newVolume) { }

            #region Dependency Property Position

            /// <summary>
            /// The base SliderValue below is a plain auto-property. Only the overrides in the
            /// derived bindings store values through this dependency property.
            /// </summary>
            public static readonly System.Windows.DependencyProperty SliderValueProperty = System.Windows.DependencyProperty.Register("SliderValue", typeof(Int32), typeof(SliderBinding), null);

            /// <summary>
            /// gets or sets the Position of the PopupSlider.
            /// </summary>
            public virtual Int32 SliderValue { get; set; }

            #endregion

            #region Dependency Property Minimum

            public static readonly System.Windows.DependencyProperty SliderMinimumProperty = System.Windows.DependencyProperty.Register("SliderMinimum", typeof(Int32), typeof(SliderBinding), null);

            /// <summary>
            /// gets or sets the Minimum of the PopupSlider.
            /// This is a data-bound property.
            /// </summary>
            public Int32 SliderMinimum
            {
                get
                {
                    return (Int32)GetValue(SliderMinimumProperty);
                }
                set
                {
                    SetValue(SliderMinimumProperty, value);
                }
            }

            #endregion

            #region Dependency Property Maximum

            public static readonly System.Windows.DependencyProperty SliderMaximumProperty = System.Windows.DependencyProperty.Register("SliderMaximum", typeof(Int32), typeof(SliderBinding), null);

            /// <summary>
            /// gets or sets the Maximum of the PopupSlider.
            /// This is a data-bound property.
            /// </summary>
            public Int32 SliderMaximum
            {
                get
                {
                    return (Int32)GetValue(SliderMaximumProperty);
                }
                set
                {
                    SetValue(SliderMaximumProperty, value);
                }
            }

            #endregion Dependency Property Maximum

            /// <summary>
            /// There is no setter and nothing else assigns it, so StepSize is always 1.
            /// </summary>
            private int _stepSize = 1;

            /// <summary>
            /// gets the StepSize of the PopupSlider.
            /// </summary>
            public int StepSize
            {
                get { return _stepSize; }
            }

            public string SliderdBMax
            {
                // With a range of 6, this returns +6dB and SliderdBMin returns -6dB. Only the SR
                // binding assigns the range in this file.
                get { return string.Format("+{0}dB", _sliderdBRange); }
            }

            public string SliderdBMin
            {
                get { return string.Format("-{0}dB", _sliderdBRange); }
            }
        }

        #endregion Slider Bindings
    }

    #region DTS
    public class DtsEqSliderBinding : EqualizerFormats.SliderBinding
    {
        /// <summary>
        /// Stored by Callback and read by the SliderValue setter, so the setter depends on a prior
        /// Callback to know which DTS control to write.
        /// </summary>
        private string _controlName;

        override public void Callback(object control3, Int32 newVolume)
        {
            try
            {
                // The as cast yields null when control3 is not a string.
                _controlName = control3 as string;
                // int.MaxValue skips the write, so the binding only reads back the control's
                // current value.
                if (newVolume != int.MaxValue)
                {
                    DTSClient.Singleton._cntlEnum2.GetControlFromName(_controlName).Value = newVolume;
                }
                //we have to set the band because only 1 callback is called no matter how many control changes.
                switch (_controlName)
                {
                    // Names outside these five leave _band unchanged. The switch must run before
                    // SliderValue is assigned below, because the setter saves to the registry
                    // under _band.
                    case "SS3D-GEQ 100Hz Gain":
                        _band = "1";
                        break;
                    case "SS3D-GEQ 300Hz Gain":
                        _band = "2";
                        break;
                    case "SS3D-GEQ 1kHz Gain":
                        _band = "3";
                        break;
                    case "SS3D-GEQ 3kHz Gain":
                        _band = "4";
                        break;
                    case "SS3D-GEQ 10kHz Gain":
                        _band = "5";
                        break;
                }

                // This assignment goes through the override setter. A value equal to the current
                // one returns early; any other value is written back to the control, the registry
                // and the Intel object. For example, if the control reads 40 and the slider
                // already shows 40, nothing is saved.
                this.SliderValue = DTSClient.Singleton._cntlEnum2.GetControlFromName(_controlName).Value;

                // The range is fixed at -150 to 150 on every call.
                this.SliderMinimum = -150;

                this.SliderMaximum = 150;
                if (this.SliderMaximum == 0)
                {
                    this.SliderMaximum = 100;
                    SmartAudioLog.Log("DtsEqSliderBinding.Callback()", Severity.Warning, "DTS Max value returned 0; manually setting to 100");
                }

                if (DTSClient.Singleton._intelDspApo != null)
                {

                    // Pushes the read-back value to the Intel object here as well, so it is sent
                    // even when the setter returned early.
                    DTSClient.Singleton._intelDspApo.set_Property(_controlName, 0, this.SliderValue);
                    SmartAudioLog.Log("DtsEqSliderBinding.Callback()", Severity.Warning, "DTS _intelDspApo.set_Property: " + _controlName);
                }
            }
            catch (Exception ex)
            {
                // On failure the range is restored and the value reset to 0. That assignment also
                // runs the override setter and its writes.
                this.SliderMinimum = -150;
                this.SliderMaximum = 150;
                this.SliderValue = 0;
                SmartAudioLog.Log("DtsEqSliderBinding.Callback", Severity.Error, ex);
            }
        }

        /// <summary>
        /// The band number as text, 1 to 5. It is empty until Callback sees a known control name.
        /// </summary>
        private string _band = String.Empty;

        public override Int32 SliderValue
        {
            get
            {
                return (Int32)GetValue(SliderValueProperty);
            }
            set
            {
                // Returning on an equal value avoids repeated control, registry and Intel writes
                // for an unchanged gain.
                if (this.SliderValue == value)
                    return;

                // Writes run in this order: UI value, DTS control, registry, then Intel object. An
                // Intel failure is logged and does not undo the earlier writes.
                SetValue(SliderValueProperty, value); //set the value from the UI control
                DTSClient.Singleton._cntlEnum2.GetControlFromName(_controlName).Value = value;//set the value to the dts control

                //save the control value to the registry
                EQEqualizerClient.WriteSliderRegKey(value, _band, DTSClient.Singleton._intelDspApo == null);

                if (DTSClient.Singleton._intelDspApo != null)
                {
                    //save the control value to the intel control
                    try
                    {
                        DTSClient.Singleton._intelDspApo.set_Property(_controlName, 0, value);
                    }
                    catch (Exception ex)
                    {
                        SmartAudioLog.Log("SmartAudio.HP.Client.ListeningExperience.DtsEqSliderBinding.SliderValue", Severity.Error, "Set Intel DTS slider value exception: Control name==" + _controlName, ex);
                    }
                }
            }
        }
    }

    #endregion DTS

    #region SoundResearch

    public class SoundResearchEqSliderBinding : EqualizerFormats.SliderBinding
    {
        private string _controlName;
        /// <summary>
        /// The band number as text, 1 to 10. The background registry write reads it.
        /// </summary>
        private string _band = string.Empty;

        public override void Callback(object control3, Int32 newVolume)
        {
            try
            {
                _controlName = control3 as string;
                // Names other than Band1 Gain to Band10 Gain fall to default and keep the previous
                // _band.
                switch (_controlName)
                {
                    case "Band1 Gain":
                        _band = "1";
                        break;
                    case "Band2 Gain":
                        _band = "2";
                        break;
                    case "Band3 Gain":
                        _band = "3";
                        break;
                    case "Band4 Gain":
                        _band = "4";
                        break;
                    case "Band5 Gain":
                        _band = "5";
                        break;
                    case "Band6 Gain":
                        _band = "6";
                        break;
                    case "Band7 Gain":
                        _band = "7";
                        break;
                    case "Band8 Gain":
                        _band = "8";
                        break;
                    case "Band9 Gain":
                        _band = "9";
                        break;
                    case "Band10 Gain":
                        _band = "10";
                        break;
                    default:
                        break;
                }

                // int.MaxValue leaves the value alone, so the call only refreshes the range and
                // the label range.
                if (newVolume != int.MaxValue)
                {
                    // Assigned after _band is set, so the registry write started by the setter has
                    // the band. The range below is applied after the value.
                    SliderValue = newVolume;
                }

                // The slider spans -50 to 50, while the labels from _sliderdBRange show plus and
                // minus 6 dB.
                this.SliderMinimum = -50;
                this.SliderMaximum = 50;

                _sliderdBRange = 6;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SoundResearchEqSliderBinding.Callback", Severity.Error, ex);
            }
        }

        public override Int32 SliderValue
        {
            get
            {
                return (Int32)GetValue(SliderValueProperty);
            }
            set
            {
                try
                {
                    // There is no equal-value check here, so every assignment updates the engine
                    // and starts a registry write, even when the gain has not changed.
                    SetValue(SliderValueProperty, value);
                    SoundResearchClient.Singleton.UpdateEqSliderValue(value, _controlName);

                    // this function is called multiple times in a short time span and every time we were incurring the cost of writing to the registry.
                    // so trying to save the writing of registry to another thread and avoid unneccessary writing to the registry here.
                    var writeEqDataThread = new System.Threading.Thread(() =>
                    {
                        // The thread is marked background from inside itself, so it stops counting
                        // toward keeping the process alive only once this line runs.
                        System.Threading.Thread.CurrentThread.IsBackground = true;
                        // The static lock makes writes from every SR binding run one at a time,
                        // but the threads may take it in any order. The last value saved is
                        // therefore not bound to be the last one set. The lambda reads _band when
                        // it runs, not when the thread was started.
                        lock (_wait)
                        {
                            EQEqualizerClient.WriteSliderRegKey(value, _band, SmartAudio.Core.Client.AudioEnhancement._isHeadphone);
                        }
                    });
                    // A new thread is started for each assignment, and nothing waits on or joins
                    // it.
                    writeEqDataThread.Start();
                }
                catch (Exception ex)
                {
                    SmartAudioLog.Log("SoundResearchEqSliderBinding.SliderValue::set", Severity.Error, ex);
                }
            }

        }

        // perf: no real need for a thread, but we may as well serialize anyway even if the writes come from the UI thread.
        static object _wait = new object();
    }

    #endregion SoundResearch
}
