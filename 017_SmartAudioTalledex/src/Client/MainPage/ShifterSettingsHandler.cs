/*
 * Runs the shifter settings panel, which drives a speaker preview from four toggle buttons and
 * shows one level control per speaker. Connect must run first: it binds each button to one item of
 * a four-item CheckboxList, subscribes to the list's selection changes and binds the level
 * controls to the main page's speaker configuration. Each selection change stops the preview, then
 * either starts a rotation or records a placement mode in PreviewOperation, which the preview can
 * read through the IShifter reference it is given. The enabled state drives the selection:
 * disabling clears it and stops the preview, and enabling restores the index held in
 * _currentIndex.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Talledex.Controls;

#endregion

namespace SmartAudio.Talledex.Client.MainPage
{
    /// <summary>
    /// Interaction logic for ShifterSettingsHandler.xaml
    /// </summary>
    public partial class ShifterSettingsHandler : Handler, IShifter
    {
        #region Member Variables
        private MainPageClient _mainPage;
        private CheckboxList _listItems;
        /// <summary>
        /// Index that is re-selected whenever the panel is enabled; 2 is the third toggle item,
        /// which Connect binds to the manual rotation button and the selection switch maps to
        /// CustomDrag.
        /// </summary>
        private int _currentIndex = 2;
        #endregion

        #region Ctor
        public ShifterSettingsHandler()
            : base("Shifter Settings Handler")
        {
            try
            {
                InitializeComponent();
                // Stays None until Connect chooses the starting mode.
                PreviewOperation = PreviewOperation.None;
                // Gives the preview this instance as its IShifter.
                _speakerPreview.Shifter = this;
                this.IsEnabledChanged += new DependencyPropertyChangedEventHandler(ShifterSettingsHandler_IsEnabledChanged);
                // One item per toggle button; indexes 0 to 3 match the button bindings in Connect
                // and the cases of the selection switch.
                _listItems = new CheckboxList(4);
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.MainPage.ShifterSettingsHandler.ShifterSettingsHandler()", Severity.Error, exception);
            }
        }
        #endregion

        #region Properties
        public PreviewOperation PreviewOperation { get; private set; }
        #endregion

        #region Public Methods
        public override bool Connect(object objectToConnect)
        {
            try
            {
                // The base class is connected before this handler checks for a MainPageClient, and
                // is connected even when that check fails.
                base.Connect(objectToConnect);
                _mainPage = objectToConnect as MainPageClient;
                // Returns before any binding or subscription when the object is not a
                // MainPageClient.
                if (_mainPage == null)
                {
                    return false;
                }

                _speakerPreview.Connect(_mainPage);

                _clockWiseButton.Style = this.FindResource("ClockwiseButton") as Style;
                // Each button gets its toggle item as DataContext, so its style binds to that item
                // rather than to the handler.
                _clockWiseButton.DataContext = _listItems.ToggleListItems[0];

                _counterClockWiseButton.Style = this.FindResource("CounterClockwiseButton") as Style;
                _counterClockWiseButton.DataContext = _listItems.ToggleListItems[1];

                _manualRotationButton.Style = this.FindResource("ManaulRotationButton") as Style;
                _manualRotationButton.DataContext = _listItems.ToggleListItems[2];

                _manualShiftingButton.Style = this.FindResource("ManualShiftingButton") as Style;
                _manualShiftingButton.DataContext = _listItems.ToggleListItems[3];

                // The starting state is set before OnSelectionChanged is subscribed, so the
                // selection handler does not run for it.
                _listItems.ToggleListItems[2].IsFeatureON = true;
                PreviewOperation = PreviewOperation.CustomPlacement;
                _listItems.OnSelectionChanged += new SelectedChangedHandler(_listItems_OnSelectionChanged);
                _reset.Style = this.FindResource("ResetButton") as Style;
                _reset.Click += new RoutedEventHandler(_reset_Click);
                _zoomIN.Click += new RoutedEventHandler(_zoomIN_Click);
                _zoomOUT.Click += new RoutedEventHandler(_zoomOUT_Click);

                // Each level control binds to the speaker entry stored under its SpeakerType key.
                _LFLevel.DataContext = _mainPage.SpeakerConfiguration.AvailableSpeakers[SpeakerType.FrontLeft];
                _RFLevel.DataContext = _mainPage.SpeakerConfiguration.AvailableSpeakers[SpeakerType.FrontRight];
                _CenterLevel.DataContext = _mainPage.SpeakerConfiguration.AvailableSpeakers[SpeakerType.Center];
                _SubLevel.DataContext = _mainPage.SpeakerConfiguration.AvailableSpeakers[SpeakerType.Sub];
                _LBLevel.DataContext = _mainPage.SpeakerConfiguration.AvailableSpeakers[SpeakerType.SurroundBackLeft];
                _RBLevel.DataContext = _mainPage.SpeakerConfiguration.AvailableSpeakers[SpeakerType.SurroundBackRight];
                _LSLevel.DataContext = _mainPage.SpeakerConfiguration.AvailableSpeakers[SpeakerType.SurroundLeft];
                _RSLevel.DataContext = _mainPage.SpeakerConfiguration.AvailableSpeakers[SpeakerType.SurroundRight];

                // Applies the current enabled state now, because IsEnabledChanged only fires on a
                // later change.
                UpdateSelection();
            }
            catch (Exception ExceptionToLog)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.MainPage.ShifterSettingsHandler.Connect()", Severity.Error, "Failed to initialize handler", ExceptionToLog);
            }
            return true;
        }

        void ShifterSettingsHandler_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateSelection();
        }

        public void UpdateSelection()
        {
            if (!IsEnabled)
            {
                // An index of -1 selects nothing, which makes the selection handler fall through
                // to Stop.
                _listItems.SelectedIndex = -1;
                _speakerPreview.Stop();
            }
            else
            {
                    // For example, on re-enable with _currentIndex at 2, the handler sees index 2
                    // and sets CustomDrag.
                    _listItems.SelectedIndex = _currentIndex;
            }
        }

        void _zoomOUT_Click(object sender, RoutedEventArgs e)
        {
            _speakerPreview.ZoomOut();
        }

        void _zoomIN_Click(object sender, RoutedEventArgs e)
        {
            _speakerPreview.ZoomIn();
        }

        void _reset_Click(object sender, RoutedEventArgs e)
        {
            // The stored configuration is reset first, and then the preview is reset.
            _mainPage.SpeakerConfiguration.ResetToDefaults();
            _speakerPreview.Reset();
        }

        void _listItems_OnSelectionChanged(CheckboxListItem item)
        {
            // Stopping first ensures that switching modes never leaves an earlier rotation
            // running.
            _speakerPreview.Stop();

            switch (_listItems.SelectedIndex)
            {
                case 0:
                    _speakerPreview.RotateClockwise();
                    PreviewOperation = PreviewOperation.RotateClockwise;
                    break;

                case 1:
                    _speakerPreview.RotateCounterClockwise();
                    PreviewOperation = PreviewOperation.RotateCounterClockwise;
                    break;
                // Cases 2 and 3 only record the mode and start nothing on the preview.
                case 2:
                    PreviewOperation = PreviewOperation.CustomDrag;
                    break;
                case 3:
                    PreviewOperation = PreviewOperation.CustomPlacement;
                    break;
                // Covers -1 from a disabled panel and any index outside 0 to 3.
                default:
                    PreviewOperation = PreviewOperation.Stop;
                    break;
            }
        }

        public override void Refresh()
        {
            _speakerPreview.Refresh();
        }

        #endregion
    }
}
