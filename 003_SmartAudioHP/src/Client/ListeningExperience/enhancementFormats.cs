using System;
using System.Windows;
using SmartAudio.Core;
using SmartAudio.DTS;
using SmartAudio.ZALMETOR.Client.ListeningExperience;

namespace SmartAudio.HP.Client.ListeningExperience
{
    /// <summary>
    /// EnhancementFormats represents the different data models we will need to bind the views to
    /// in order to display information about the enhancement formats on display
    /// </summary>
    public class EnhancementFormats
    {
        /// <summary>
        /// The SliderBindng represents the Supreme Tuning audio enhancement data item. This object
        /// must be passed to the view model via DataContext. Its internal data members will be bound
        /// to the view directly. 
        /// </summary>
        public SliderBinding _band1Binding;
        /// <summary>
        /// Bands 1, 3 and 5 are the only slots given a binding; the subclass created for each
        /// depends on the engine type passed to the constructor.
        /// </summary>
        public SliderBinding _band3Binding;
        public SliderBinding _band5Binding;

        /// <summary>
        /// This class represents a working example of the different audio enhancement bands that
        /// may require us to use. This object will contain the bindings for the toggle switches,
        /// the slider controls, etc. We will be using this to glue the audio enhancement views to the 
        /// model.
        /// </summary>
        /// <param name="type"></param>
        public EnhancementFormats(EnhancementPlugin.EnhancementType type)
        {
            // An engine type other than Callario, DTS or SR leaves all three bindings null, so
            // callers must check before using them.
            if (type == EnhancementPlugin.EnhancementType.Callario)
            {
                _band1Binding = new CallarioSliderBinding();
                _band3Binding = new CallarioSliderBinding();
                _band5Binding = new CallarioSliderBinding();
            }
            else if (type == EnhancementPlugin.EnhancementType.DTS)
            {
                _band1Binding = new DtsSliderBinding();
                _band3Binding = new DtsSliderBinding();
                _band5Binding = new DtsSliderBinding();
            }
            else if (type == EnhancementPlugin.EnhancementType.SR)
            {
                _band1Binding = new SrSliderBinding();
                _band3Binding = new SrSliderBinding();
                _band5Binding = new SrSliderBinding();
            }
        }

        #region Supreme Tuning

        /// <summary>
        /// The SliderBinding object is our data model for the views to glue themselves to. This object
        /// must be passed as the DataContext, and will contain the data members that must be created 
        /// in order to display the data on the screen. In this case, the slider will need a default
        /// value, a minimum, and a maximum.
        /// </summary>
        public class SliderBinding : DependencyObject
        {
            ////////////////////////////////////////////////////////////////////////
            //SLIDER DATA MEMBERS - DO NOT NEED INITIALIZATION, we will do this upon
            //connection to the proper DTS wrapper.                               //
            ////////////////////////////////////////////////////////////////////////

            private int _stepSize = 1;

            /// <summary>
            /// All three properties are registered with AudioEnhancementHandler as the owner type,
            /// not SliderBinding, so each name can be registered only once across the process.
            /// </summary>
            public static readonly DependencyProperty SliderValueProperty = DependencyProperty.Register("SliderValue", typeof(Int32), typeof(AudioEnhancementHandler));
            public static readonly DependencyProperty SliderMinimumProperty = DependencyProperty.Register("SliderMinimum", typeof(Int32), typeof(AudioEnhancementHandler));
            public static readonly DependencyProperty SliderMaximumProperty = DependencyProperty.Register("SliderMaximum", typeof(Int32), typeof(AudioEnhancementHandler));

            ////////////////////////////////////////////////////////////////////////
            //SLIDER PROPERTIES - NEEDED FOR BINDING THE OBJECT TO THE VIEW        //
            ////////////////////////////////////////////////////////////////////////

            //Verify color for enhancement bands, 1, 3, and 5 
            public int AlternateColor { get; set; }

            /// <summary>
            /// Each engine subclass overrides this to load its value and range from the object it
            /// is handed; the base class does nothing.
            /// </summary>
            public virtual void Callback(object control3)
            { }

            /// <summary>
            /// The base class keeps a plain auto-property here; only the overrides route the value
            /// through SliderValueProperty so bindings see changes.
            /// </summary>
            public virtual int SliderValue
            {
                get;
                set;
            }

            public int SliderMinimum
            {
                get
                {
                    return (int)GetValue(SliderMinimumProperty);

                }
                set
                {
                    SetValue(SliderMinimumProperty, value);
                }
            }

            public int SliderMaximum
            {
                get
                {
                    return (int)GetValue(SliderMaximumProperty);

                }
                set
                {
                    SetValue(SliderMaximumProperty, value);
                }
            }

            /// <summary>
            /// This is read-only and stays at 1, since nothing in this class assigns _stepSize
            /// after it is set.
            /// </summary>
            public int StepSize
            {
                get
                {
                    return this._stepSize;
                }
            }
        }

        #endregion
    }

    #region SoundResearch

    /// <summary>
    /// Class to implement and house the Sound Research data models.
    /// </summary>
    public class SrSliderBinding : EnhancementFormats.SliderBinding
    {
        /// <summary>
        /// The value passed is the new slider position, and the SliderType passed is the one in
        /// _sliderType when the setter runs.
        /// </summary>
        public delegate void UpdateSrSliderValueDelegate(int sliderValue, SmartAudio.SoundResearch.SoundResearchValues.SliderType slider);
        public UpdateSrSliderValueDelegate UpdateSrSliderValue;

        private SmartAudio.SoundResearch.SoundResearchClient.SRControl _srControl;
        public SmartAudio.SoundResearch.SoundResearchValues.SliderType _sliderType;

        /// <summary>
        /// The argument must be an SRControl. With any other type the cast yields null and reading
        /// Value throws.
        /// </summary>
        public override void Callback(object control3)
        {
            _srControl = control3 as SmartAudio.SoundResearch.SoundResearchClient.SRControl;
            // The value is set before the range is set, so it is pushed to UpdateSrSliderValue
            // before the 0 to 100 range is in place.
            SliderValue = _srControl.Value;
            SliderMinimum = 0;
            SliderMaximum = 100;

            // This branch cannot run, because SliderMaximum was set to 100 on the line above.
            if (SliderMaximum == 0)
            {
                SliderMaximum = 100;
                SmartAudioLog.Log("SmartAudio.HP.Client.ListeningExperience.DtsSliderBindings.SrSliderBinding.Callback()", Severity.Warning, "SoundResource Max value returned 0; manually setting to 100");
            }
        }



        /// <summary>
        /// Every set, including the one made in Callback, also notifies the subscriber with the
        /// current _sliderType.
        /// </summary>
        public override int SliderValue
        {
            get
            {
                return (int)GetValue(SliderValueProperty);
            }
            set
            {
                SetValue(SliderValueProperty, value);

                if (UpdateSrSliderValue != null)
                {
                    UpdateSrSliderValue(value, _sliderType);
                }
            }
        }
    }

    #endregion

    #region DTS

    public class DtsSliderBinding : EnhancementFormats.SliderBinding
    {
        private string _controlName;

        /// <summary>
        /// The argument is the DTS control name, and each value is looked up again by that name.
        /// Any failure is logged and the slider keeps whatever it had.
        /// </summary>
        public override void Callback(object control3)
        {
            try
            {
                _controlName = control3 as string;
                // Setting SliderValue here also writes the value back to the DTS control and the
                // APO, before the min and max are read.
                SliderValue = DTSClient.Singleton._cntlEnum2.GetControlFromName(_controlName).Value;
                SliderMinimum = DTSClient.Singleton._cntlEnum2.GetControlFromName(_controlName).MinValue;
                SliderMaximum = DTSClient.Singleton._cntlEnum2.GetControlFromName(_controlName).MaxValue;

                //Failsafe in case Max Value returns 0
                if (SliderMaximum == 0)
                {
                    SliderMaximum = 100;
                    SmartAudioLog.Log("SmartAudio.HP.Client.ListeningExperience.DtsSliderBinding.Callback()", Severity.Warning, "DTS Max value returned 0; manually setting to 100");
                }

                // This sends the starting value to the Intel DSP APO so it matches the control on
                // connection.
                if (DTSClient.Singleton._intelDspApo != null)
                {
                    DTSClient.Singleton._intelDspApo.set_Property(_controlName, 0, SliderValue);
                    SmartAudioLog.Log("SmartAudio.HP.Client.ListeningExperience.DtsSliderBinding.Callback()", Severity.Warning, "DTS _intelDspApo.set_Property: " + _controlName);
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.ListeningExperience.DtsSliderBinding.Callback", Severity.Error, e);
            }


        }
        /// <summary>
        /// Every set writes to the DTS control by _controlName. Before Callback has stored a name,
        /// the lookup uses null.
        /// </summary>
        public override int SliderValue
        {
            get
            {
                return (int)GetValue(SliderValueProperty);
            }
            set
            {
                SetValue(SliderValueProperty, value);
                // Unlike the APO call below, this write is not wrapped in a try, so a failed
                // lookup throws to the caller.
                DTSClient.Singleton._cntlEnum2.GetControlFromName(_controlName).Value = value;

                if (DTSClient.Singleton._intelDspApo != null)
                {
                    try
                    {
                        DTSClient.Singleton._intelDspApo.set_Property(_controlName, 0, value);
                    }
                    catch (Exception e)
                    {
                        SmartAudioLog.Log("SmartAudio.HP.Client.ListeningExperience.DtsSliderBinding.SliderValue", Severity.Error, "Set Intel DTS slider value exception: value=" + value, e);
                    }
                }
            }
        }
    }

    #endregion

    #region Callario

    /// <summary>
    /// Callario bands get no data from a callback, so their value and range keep their defaults.
    /// </summary>
    public class CallarioSliderBinding : EnhancementFormats.SliderBinding
    {
        public override void Callback(object control3)
        { }            
    }

    #endregion
}
