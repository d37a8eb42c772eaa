using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using SmartAudio.Core;
using Mediator = SmartAudio.Core.Mediator;
using MasterVolumeMute = SmartAudio.Core.GlobalDefinitions.MasterVolumeMute;
using MixerSlider = SmartAudio.ZALMETOR.Client.MixerPage.Slider;

namespace SmartAudio.Briveria.Core.Resources.Themes.Templates.Controls
{
    /// <summary>
    /// Represents IXVEVO Slider Control that adds the ability to have colored range (like in sense equalizer)
    /// and an alternate range selection color ability as well as being used in vertical orientation
    /// </summary>
    public class VelteTo : Slider
    {
        #region Declarations

        // Dependency Property: to switch the slider control color ranges depending on the 5 vertical sliders that represent
        // sense equalizer controls colors. Describes the alternate range color to be displayed before the slider control's 
        // thumb which is represented by hover color when the pointer is over the control, and by normal color by default.
        public static readonly DependencyProperty AlternateColorProperty =
            DependencyProperty.Register("AlternateColor", typeof(int), typeof(VelteTo), new PropertyMetadata(0));

        // Dependency Property: to set whether the the slider control has a small icon or a large one
        public static readonly DependencyProperty SmallImageProperty =
            DependencyProperty.Register("SmallImage", typeof(bool), typeof(VelteTo), new PropertyMetadata(false));

        // Dependency Property: to indicate whether the Slider is used in sense equalizer or not
        public static readonly DependencyProperty EqSliderProperty =
            DependencyProperty.Register("EqSlider", typeof(bool), typeof(VelteTo), new PropertyMetadata(false));

        // Tool tip format
        private string _toolTipFormat;

        // Range selection to be displayed
        private RepeatButton _rangeSelection;

        // The master volume of playback and of recording, in percent, as the master sliders last
        // set them; shared by all sliders.
        public static double _masterPlaybackVolume;
        public static double _masterCaptureVolume;

        // True while the next step of the playback (recording) master slider starts a new move:
        // the endpoint sliders then take their share of the master afresh, and the endpoint
        // panels their level. Cleared by the first step, set again when the move ends.
        public static bool _updatePlaybackPosition = true;
        public static bool _updateCapturePosition = true;

        // The share of the playback (recording) master's moves an endpoint slider follows: its
        // level over the master's when the move started, or 1 when the master was at 0.
        public double _changeRatioPlayback = 1.0;
        public double _changeRatioCapture = 1.0;

        // What this slider stands for in the mixer (a MixerSlider value)
        private int _endpointSlider = (int)MixerSlider.None;

        // The master message an endpoint slider listens to, and its registered callback
        private Mediator.Messages _masterSliderMessage;
        private Action<object> _mediatorMasterSliderChanged;

        // True while the user moves the slider with the mouse or the keyboard
        private bool _isUserMove;
        #endregion

        #region Setters/Getters

        /// <summary>
        /// Gets or sets alternate color for the slider control to be displayed when
        /// it's used represent sense equalizer's vertical sliders
        /// </summary>
        public int AlternateColor
        {
            get { return (int)GetValue(AlternateColorProperty); }
            set { SetValue(AlternateColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the slider control should be displayed using its
        /// small/large image
        /// </summary>
        public bool SmallImage
        {
            get { return (bool)GetValue(SmallImageProperty); }
            set { SetValue(SmallImageProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the slider control is used in sense equalizer or not
        /// </summary>
        public bool EqSlider
        {
            get { return (bool)GetValue(EqSliderProperty); }
            set { SetValue(EqSliderProperty, value); }
        }

        /// <summary>
        /// Gets or sets tool tip format for the slider control
        /// </summary>
        public string AutoToolTipFormat
        {
            // This is a plain field rather than a dependency property, so it cannot be bound,
            // styled or animated.
            get { return _toolTipFormat; }
            set { _toolTipFormat = value; }
        }

        /// <summary>
        /// Gets or sets what the slider stands for in the mixer, a MixerSlider value. An endpoint
        /// slider (playback or recording) follows the moves of its master; a master slider passes
        /// the user's moves on to the endpoints. Any other value, the default, leaves the slider
        /// out of the mixer.
        /// </summary>
        public int EndpointSlider
        {
            get { return _endpointSlider; }
            set
            {
                UnregisterFromMaster();
                _endpointSlider = value;
                if (value == (int)MixerSlider.SliderPlayback || value == (int)MixerSlider.SliderCapture)
                {
                    RegisterWithMaster(value == (int)MixerSlider.SliderPlayback);
                }
            }
        }

        /// <summary>
        /// Whether this slider is the playback or the recording master
        /// </summary>
        private bool IsMasterSlider
        {
            get
            {
                return (_endpointSlider == (int)MixerSlider.SliderPlaybackMaster)
                    || (_endpointSlider == (int)MixerSlider.SliderCaptureMaster);
            }
        }


        #endregion

        #region Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public VelteTo()
        {
            // Selection-range display must stay on, or the SelectionStart/SelectionEnd values set
            // by RefreshRange are never shown. Move-to-point makes a click on the track jump the
            // thumb straight to that spot.
            IsSelectionRangeEnabled = true;
            IsMoveToPointEnabled = true;
            this.ValueChanged += new RoutedPropertyChangedEventHandler<double>(VelteTo_ValueChanged);
            this.ValueChanged += new RoutedPropertyChangedEventHandler<double>(FormattedSlider_ValueChanged);

        }

        /// <summary>
        /// An event that is called the slider control value is changed
        /// </summary>
        private void VelteTo_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Only equalizer sliders notify. Every value change sends the message, including each
            // step of a drag and values set from code.
            if (EqSlider)
            {
                ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.GeneralAudioEffectParametersChangedForEqualizer);
            }
        }

        /// <summary>
        /// Stops following the master, as the panel holding the slider does when it is taken off
        /// the page. Safe to call more than once.
        /// </summary>
        public void Disconnect()
        {
            UnregisterFromMaster();
            _isUserMove = false;
        }

        /// <summary>
        /// An endpoint slider listens to the moves of its master. It registers when it gets its
        /// kind, before the panel holding it registers in Connect, so its share of the master is
        /// up to date when the panel reads it.
        /// </summary>
        private void RegisterWithMaster(bool isPlayback)
        {
            try
            {
                _masterSliderMessage = isPlayback ? Mediator.Messages.MasterPlaybackSliderChanged : Mediator.Messages.MasterCaptureSliderChanged;
                _mediatorMasterSliderChanged = param => OnMasterSliderChanged(isPlayback, (MasterVolumeMute)param);
                ClientManager.Instance.Mediator.Register(_masterSliderMessage, _mediatorMasterSliderChanged);
            }
            catch (Exception ex)
            {
                _mediatorMasterSliderChanged = null;
                SmartAudioLog.Log("SmartAudio.Briveria.Core.Resources.Themes.Templates.Controls.VelteTo.RegisterWithMaster()", Severity.Error, ex);
            }
        }

        private void UnregisterFromMaster()
        {
            if (_mediatorMasterSliderChanged == null)
            {
                return;
            }
            try
            {
                ClientManager.Instance.Mediator.Unregister(_masterSliderMessage, _mediatorMasterSliderChanged);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Briveria.Core.Resources.Themes.Templates.Controls.VelteTo.UnregisterFromMaster()", Severity.Error, ex);
            }
            _mediatorMasterSliderChanged = null;
        }

        /// <summary>
        /// On the first step of a master move, the endpoint slider takes its share of the master
        /// from its own level and the master's level before the step. For example, an endpoint at
        /// 40 under a master at 80 follows half of each step, so it reaches 20 when the master
        /// reaches 40.
        /// </summary>
        private void OnMasterSliderChanged(bool isPlayback, MasterVolumeMute master)
        {
            if (isPlayback ? !_updatePlaybackPosition : !_updateCapturePosition)
            {
                return;
            }
            double masterBefore = master.volume - master.changeLength;
            double ratio = (masterBefore > 0.0) ? (Value / masterBefore) : 1.0;
            if (isPlayback)
            {
                _changeRatioPlayback = ratio;
            }
            else
            {
                _changeRatioCapture = ratio;
            }
        }

        /// <summary>
        /// A master slider keeps the shared master volume, and passes each move the user makes on
        /// to the endpoints, with the new volume and the step. A move made from code, such as the
        /// panel following its endpoints, is not passed on.
        /// </summary>
        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            if (!IsMasterSlider)
            {
                return;
            }

            bool isPlayback = (_endpointSlider == (int)MixerSlider.SliderPlaybackMaster);
            if (isPlayback)
            {
                _masterPlaybackVolume = newValue;
            }
            else
            {
                _masterCaptureVolume = newValue;
            }
            if (!_isUserMove)
            {
                return;
            }

            try
            {
                MasterVolumeMute master = new MasterVolumeMute
                {
                    volume = newValue,
                    changeLength = newValue - oldValue,
                    isInitialized = true
                };
                ClientManager.Instance.Mediator.NotifyColleagues(isPlayback ? Mediator.Messages.MasterPlaybackSliderChanged : Mediator.Messages.MasterCaptureSliderChanged, master);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Briveria.Core.Resources.Themes.Templates.Controls.VelteTo.OnValueChanged()", Severity.Error, ex);
            }
            finally
            {
                // The following steps of the same move keep the shares taken on this one.
                if (isPlayback)
                {
                    _updatePlaybackPosition = false;
                }
                else
                {
                    _updateCapturePosition = false;
                }
            }
        }

        /// <summary>
        /// A press starts a user move before the slider moves, as a click on the track moves it
        /// at once.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            _isUserMove = true;
            base.OnPreviewMouseLeftButtonDown(e);
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            EndUserMove();
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            EndUserMove();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            _isUserMove = true;
            base.OnPreviewKeyDown(e);
        }

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            base.OnPreviewKeyUp(e);
            EndUserMove();
        }

        /// <summary>
        /// When a move of a master slider ends, its next move starts afresh.
        /// </summary>
        private void EndUserMove()
        {
            if (_isUserMove && IsMasterSlider)
            {
                if (_endpointSlider == (int)MixerSlider.SliderPlaybackMaster)
                {
                    _updatePlaybackPosition = true;
                }
                else
                {
                    _updateCapturePosition = true;
                }
            }
            _isUserMove = false;
        }

        /// <summary>
        /// Updates range selection according to slider selected value
        /// </summary>
        private void RefreshRange()
        {
            // _rangeSelection stays null until a template containing PART_SelectionRange is
            // applied, so calls made before that do nothing. The selection always runs from
            // Minimum to the current Value. For example, Minimum 0 and Value 35 select 0 to 35.
            if (_rangeSelection != null)
            {
                SelectionStart = Minimum;
                SelectionEnd = Value;
            }
        }

        private void FormattedSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            RefreshRange();
        }

        /// <summary>
        /// Applies slider control template and connects a reference to "PART_SelectionRange" 
        /// inside the control ChromeTemplate
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // If the part is missing or is not a RepeatButton, this gives null and the range is
            // never refreshed for this template.
            _rangeSelection = Template.FindName("PART_SelectionRange", this) as RepeatButton;
            RefreshRange();
        }

        /// <summary>
        /// Updates range selection according to slider maximum changed value
        /// </summary>
        protected override void OnMaximumChanged(double oldMaximum, double newMaximum)
        {
            // Refresh after the base call so the selection uses the new bounds.
            base.OnMaximumChanged(oldMaximum, newMaximum);
            RefreshRange();
        }

        /// <summary>
        /// Updates range selection according to slider minimum changed value
        /// </summary>
        protected override void OnMinimumChanged(double oldMinimum, double newMinimum)
        {
            // A new Minimum moves SelectionStart as well, so the filled range is recomputed here.
            base.OnMinimumChanged(oldMinimum, newMinimum);
            RefreshRange();
        }
        #endregion
    }
}
