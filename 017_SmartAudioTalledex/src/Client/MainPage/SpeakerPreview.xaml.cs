/*
 * Hosts the speaker controls in a room view and coordinates them as a group. Connect pairs each
 * available SpeakerInformation with a Speaker child in order. The first Loaded event sizes the
 * placement rect, finds the room center, reads driver values and resets everything. Mouse handlers
 * let the user place one speaker or, in drag mode, turn all speakers one degree per rounded degree
 * the pointer moves around the room center; a DispatcherTimer drives continuous rotation until
 * Stop. Zoom and Reset reread levels from the driver through the main page's SpeakerConfiguration.
 */
using System;
using System.Windows.Markup;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.Windows.Threading;
using SmartAudio.Core;

namespace SmartAudio.Talledex.Client.MainPage
{
    /// <summary>
    /// Interaction logic for SpeakerPreview.xaml
    /// </summary>

	public partial class SpeakerPreview : Handler, ISpeakerPreview
	{
        /// <summary>
        /// Pointer angle around the room center at the last drag step; -1 means no drag rotation is
        /// active, since Angle never returns a negative value.
        /// </summary>
        private double _startingAngle = -1;
        /// <summary>
        /// Drives continuous rotation; new TimeSpan(long) takes its interval in 100-nanosecond
        /// ticks.
        /// </summary>
        private DispatcherTimer _timer = new DispatcherTimer(DispatcherPriority.Render);
        /// <summary>
        /// Links each SpeakerInformation to the Speaker control showing it; filled by Connect.
        /// </summary>
        private Dictionary<SpeakerInformation, Speaker> _speakerSettings;
        private List<Speaker> _speakers;
        private MainPageClient _mainPage;
        private Cursor _defaultCursor;
        private Point _roomCenter;        
        private Speaker _draggedSpeaker;
        private bool _isDragging;
        /// <summary>
        /// Pointer and dot center at mouse-down; moves are applied as an offset from these so the
        /// grab point stays under the pointer.
        /// </summary>
        private Point startPointMouse;
        private Point startPointDot;
        private Rect _rectBoundary;
        private bool _intialized;
        private Point _listenerCenter;

		public SpeakerPreview()
		{
			this.InitializeComponent();
            _timer.Interval = new TimeSpan(GlobalDefinitions.ShifterTimer);
            _timer.Tick += new EventHandler(_timer_Tick);
            // Both centers and the rect start at fixed defaults; the rect is replaced once the
            // control knows its size in Loaded.
            PreviewCenter = new Point(100,100);
            ListenerCenter = new Point(100, 100);
            _speakerSettings = new Dictionary<SpeakerInformation, Speaker>();
            _speakers = new List<Speaker>();
            // The Speaker children found here are the pool Connect assigns speakers to, in child
            // order, and each gets this preview so it can read the two centers.
            foreach (UIElement child in _owner.Children)
            {
                if (child is Speaker)
                {
                    _speakers.Add(child as Speaker);
                    (child as Speaker).SpeakerPreview = this;
                }
            }


            this.IsEnabledChanged += new DependencyPropertyChangedEventHandler(SpeakerPreview_IsEnabledChanged);
            _defaultCursor = this.Cursor;

            _rectBoundary = new Rect(15,15,200,200);
            this.Loaded += new RoutedEventHandler(SpeakerPreview_Loaded);

		}

        /// <summary>
        /// Setup runs only on the first Loaded event and needs Connect to have run, since it
        /// reaches the speaker configuration through _mainPage.
        /// </summary>
        void SpeakerPreview_Loaded(object sender, RoutedEventArgs e)
        {
            if(!_intialized)
            {
                if (_speakers.Count > 0)
                {
                    double width = _speakers[0].Width;
                    double height = _speakers[0].Height;

                    // Insets the rect by one speaker size on every side, using the first speaker's
                    // size for all; e.g. a 400 by 300 view with 30 by 30 speakers gives a rect
                    // from (30,30) to (370,270).
                    _rectBoundary = new Rect(width, height, this.ActualWidth - width * 2, this.ActualHeight - height * 2);

                    _roomCenter = new Point(ActualWidth / 2, ActualHeight / 2);

                    foreach (Speaker speaker in _speakers)
                    {
                        speaker.RectBoundary = _rectBoundary;
                    }

                }

                _mainPage.SpeakerConfiguration.ReadValuesFromDriver();
                
                NumerOfSteps = 10;
                // Distance change per zoom step, which each speaker reads through its
                // SpeakerPreview.
                StepSize = GlobalDefinitions.ShifterStepSize;
                Reset();
                _intialized = true;
            }
        }

        public IShifter Shifter
        {
            get;
            set;
        }

        public Point PreviewCenter
        {
            get;
            private set;
        }

        public double NumerOfSteps
        {
            get;
            private set;
        }

        public double StepSize
        {
            get;
            private set;
        }

        public Point ListenerCenter
        {
            get
            {
                return _listenerCenter;
            }
            set
            {
                _listenerCenter = value;
            }
        }

        /// <summary>
        /// Pairs available speakers with Speaker controls by position; there must be at least as
        /// many Speaker children as available speakers, or the index throws. objectToConnect needs
        /// to be a MainPageClient, which later methods use through _mainPage.
        /// </summary>
        public override bool Connect(object objectToConnect)
        {
            bool retval = base.Connect(objectToConnect);
            int i = 0;
            _mainPage = objectToConnect as MainPageClient;
            foreach (SpeakerInformation speaker in _mainPage.SpeakerConfiguration.AvailableSpeakers.Values)
            {

                Speaker dot = _speakers[i++];
                dot.SpeakerInformation = speaker;
                _speakerSettings.Add(speaker, dot);

            }
 
            return retval;

            
        }

        /// <summary>
        /// Disabling the preview stops any running rotation.
        /// </summary>
        private void SpeakerPreview_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsEnabled)
            {
                Stop();
            }
        }

        public override void Refresh()
        {
            _mainPage.SpeakerConfiguration.ReadValuesFromDriver();
        }

        /// <summary>
        /// Each tick moves every speaker one step in its own direction; the tick already runs on
        /// the dispatcher thread, so Invoke runs OnMoveToNextAngle synchronously.
        /// </summary>
        void _timer_Tick(object sender, EventArgs e)
        {
            if (_moveToNextHandler == null)
            {
                _moveToNextHandler = new MoveToNextHandler(OnMoveToNextAngle);             
            }
                Dispatcher.Invoke(_moveToNextHandler, DispatcherPriority.Render);
        }

        /// <summary>
        /// Delegate created on the first tick and reused after.
        /// </summary>
        MoveToNextHandler _moveToNextHandler;



        /// <summary>
        /// A drag starts only when the press lands on the Image inside a Speaker and the shifter is
        /// in CustomPlacement or CustomDrag mode; capturing the mouse keeps move and up events
        /// arriving after the pointer leaves the control.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs args)
        {
            base.OnMouseLeftButtonDown(args);

            // Check if a speaker image was clicked/touched.
            if (args.OriginalSource is Image)
            {
                DependencyObject parent = (args.OriginalSource as Image).Parent;
                if (parent is Speaker)
                {
                    if (Shifter.PreviewOperation == PreviewOperation.CustomPlacement || Shifter.PreviewOperation == PreviewOperation.CustomDrag)
                    {
                        _draggedSpeaker = parent as Speaker;
                        startPointDot = _draggedSpeaker.Center;
                        startPointMouse = args.GetPosition(this);
                        if (Shifter.PreviewOperation == PreviewOperation.CustomDrag)
                        {
                            // In drag mode the grabbed speaker is not moved itself; this angle is
                            // the reference for rotating all speakers.
                            _startingAngle = Angle(startPointMouse, _roomCenter);
                        }

                        this.CaptureMouse();
                        _isDragging = true;
                    }

                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs args)
        {
            base.OnMouseMove(args);

            if (_draggedSpeaker != null && _isDragging)
            {
                this.Cursor = Cursors.Hand;
                // Calculate the new position of the added offset.
                Point mousePos = args.GetPosition(this);
                // Dot start plus pointer delta: a dot at (100,80) grabbed at (105,85) with the
                // pointer now at (125,95) moves to (120,90).
                Point newPos = new Point(startPointDot.X - startPointMouse.X + mousePos.X,
                                       startPointDot.Y - startPointMouse.Y + mousePos.Y);
                // Uses this class's clamp, which snaps onto the right and bottom edges once within
                // 15 of them.
                newPos = AdjustDotposition(newPos,_rectBoundary);
                if (Shifter.PreviewOperation != PreviewOperation.CustomDrag) 
                {
                    _draggedSpeaker.UpdateCenter(newPos, startPointDot, true);
                }
                if (Shifter.PreviewOperation == PreviewOperation.CustomDrag)
                {
                    // When the rounded pointer angle changes, all speakers turn one degree,
                    // clockwise if the angle grew, since Angle grows clockwise on screen. The
                    // reference then becomes the new angle, so each change gives a single step
                    // however far the pointer moved.
                    if (_startingAngle >= 0)
                    {
                        double angle = Angle(mousePos, _roomCenter);
                        if (Math.Round(angle, 0) != Math.Round(_startingAngle, 0))
                        {
                            DragDirection operation = DetermineDragOperation(_startingAngle, angle);
                            _startingAngle = angle;
                            if (operation == DragDirection.ClockWise)
                                RotateClockwiseOnceAsync();
                            else if (operation == DragDirection.CounterColockWise)
                                RotateCounterClockwiseOnceAsync();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places the speaker a last time in CustomPlacement mode, then clears the drag state and
        /// releases capture whether or not a drag was active.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs args)
        {
            base.OnMouseLeftButtonUp(args);
            this.Cursor = _defaultCursor;
            if (_draggedSpeaker != null && _isDragging)
            {
                // Calculate the new position of the dot.
                Point mousePos = args.GetPosition(this);
                Point newPos = new Point(startPointDot.X - startPointMouse.X + mousePos.X,
                                         startPointDot.Y - startPointMouse.Y + mousePos.Y);
                newPos = AdjustDotposition(newPos, _rectBoundary);
                if (Shifter.PreviewOperation != PreviewOperation.CustomDrag)
                {
                    _draggedSpeaker.UpdateCenter(newPos, startPointDot, true);
                }
            }
            this.ReleaseMouseCapture();
            _draggedSpeaker = null;
            _isDragging = false;
            _startingAngle = -1;
        }

        /// <summary>
        /// Timer work: one step for each speaker according to its own direction flags.
        /// </summary>
        void OnMoveToNextAngle()
        {
            foreach (Speaker speaker in _speakers)
            {
                speaker.MoveToNextAngle();
            }
        }

        /// <summary>
        /// Refreshes listener-relative values on every speaker, then rereads levels from the
        /// driver.
        /// </summary>
        void UpdateListnerInfo()
        {
            foreach (Speaker speaker in _speakers)
            {
                speaker.UpdateSpeakerInfoWRTListener();
            }
            _mainPage.SpeakerConfiguration.ReadLevelsFromDriver();
        }

        /// <summary>
        /// Starts continuous counter-clockwise rotation; Stop clears earlier flags first, so the
        /// toggle turns every non-static speaker on, and window dragging stays disabled until Stop.
        /// </summary>
        public void RotateCounterClockwise()
        {
            Stop();
            _timer.Start();
            EnableDraggingWindow(false);
            foreach (Speaker speaker in _speakers)
            {
                speaker.AnimateCounterClockWise();
            }
        }

        /// <summary>
        /// Clockwise counterpart of RotateCounterClockwise.
        /// </summary>
        public void RotateClockwise()
        {
            Stop();
            _timer.Start();
            EnableDraggingWindow(false);
            foreach (Speaker speaker in _speakers)
            {
                speaker.AnimateClockWise();
            }
        }

        /// <summary>
        /// Turns title-bar dragging of the main window on or off when its content implements
        /// IApplicationTitleBar; otherwise does nothing.
        /// </summary>
        private void EnableDraggingWindow(bool enable)
        {
            SmartAudio.Core.Interfaces.IApplicationTitleBar window = Application.Current.MainWindow.Content as SmartAudio.Core.Interfaces.IApplicationTitleBar;
            if (window != null)
            {
                window.EnableDragging = enable;
            }
        }

        /// <summary>
        /// Steps every speaker one degree clockwise through Dispatcher.Invoke at Render priority
        /// while holding a lock on this instance; Invoke waits for each call, so the speakers move
        /// in list order before the method returns.
        /// </summary>
        public void RotateClockwiseOnceAsync()
        {
            lock (this)
            {
                foreach (Speaker speaker in _speakers)
                {
                    Dispatcher.Invoke(new AnimateHandlerEx(AnimateHandler), DispatcherPriority.Render, new Object[] { speaker, false });


                }
            }
        }

        public void RotateCounterClockwiseOnceAsync()
        {
            lock (this)
            {
                foreach (Speaker speaker in _speakers)
                {

                    Dispatcher.Invoke(new AnimateHandlerEx(AnimateHandler), DispatcherPriority.Render, new Object[] { speaker, true });

                }
            }
        }

        /// <summary>
        /// The flag selects the direction: false for clockwise, true for counter-clockwise.
        /// </summary>
        void AnimateHandler(Speaker speaker, bool counterClockWise)
        {
            if (!counterClockWise)
            {

                speaker.AnimateClockWiseOnce();
            }
            else
            {
                speaker.AnimateCounterClockWiseOnce();
                
            }
        }

        /// <summary>
        /// The same one-degree step called directly on each speaker, without the dispatcher.
        /// </summary>
        public void RotateClockwiseOnce()
        {
            foreach (Speaker speaker in _speakers)
            {
                speaker.AnimateClockWiseOnce();
            }
        }

        public void RotateCounterClockwiseOnce()
        {
            foreach (Speaker speaker in _speakers)
            {
                speaker.AnimateCounterClockWiseOnce();
            }
        }

        /// <summary>
        /// Stops the timer, re-enables window dragging and clears every speaker's direction flags.
        /// </summary>
        public void Stop()
        {
            _timer.Stop();
            EnableDraggingWindow(true);
            foreach (Speaker speaker in _speakers)
            {
                speaker.Stop();
            }
        }

        /// <summary>
        /// Returns every speaker to its driver-derived position, placed against the centers current
        /// at that moment, then restores both centers to (100,100) and rereads levels last.
        /// </summary>
        public void Reset()
        {
            Stop();
            foreach (Speaker speaker in _speakers)
            {
                speaker.Reset();
            }

            PreviewCenter = new Point(100, 100);
            ListenerCenter = new Point(100, 100);

            _mainPage.SpeakerConfiguration.ReadLevelsFromDriver();
        }

        /// <summary>
        /// Moves non-static speakers one step toward the preview center via Zoom(false). All are
        /// checked first, so if any one would leave its distance range, none moves and levels are
        /// not reread.
        /// </summary>
        public void ZoomIn()
        {
            foreach (Speaker speaker in _speakers)
            {
                if (!speaker.SpeakerInformation.IsSpeakerStatic && !speaker.CanZoom(false))
                    return;
            }
            foreach (Speaker speaker in _speakers)
            {
                if (!speaker.SpeakerInformation.IsSpeakerStatic)
                    speaker.Zoom(false);
            }
            _mainPage.SpeakerConfiguration.ReadLevelsFromDriver();
        }
        
        /// <summary>
        /// Mirror of ZoomIn that moves speakers away from the center.
        /// </summary>
        public void ZoomOut()
        {
            foreach (Speaker speaker in _speakers)
            {
                if (!speaker.SpeakerInformation.IsSpeakerStatic && !speaker.CanZoom(true))
                    return;
            }
            foreach (Speaker speaker in _speakers)
            {
                if (!speaker.SpeakerInformation.IsSpeakerStatic)
                    speaker.Zoom(true);
            }
            _mainPage.SpeakerConfiguration.ReadLevelsFromDriver();
        }

        /// <summary>
        /// Same clockwise-from-up screen angle as Speaker.Angle, used here for the pointer around
        /// the room center.
        /// </summary>
        internal double Angle(Point point, Point centerPoint)
        {
            double deltaY = point.Y - centerPoint.Y;

            double deltaX = point.X - centerPoint.X;

            double angleInRadians = Math.Atan2(deltaY, deltaX);


            double angleInDegrees = (angleInRadians / Math.PI) * 180;

            if (angleInDegrees >= 0 && angleInDegrees <= 180)
            {
                angleInDegrees = angleInDegrees + 90;
            }
            else
            {
                angleInDegrees = 180 + angleInDegrees;
                angleInDegrees = angleInDegrees + 270;

                if (angleInDegrees > 360)
                {
                    angleInDegrees = angleInDegrees % 360;
                }
            }

            return angleInDegrees;

        }

        /// <summary>
        /// A larger angle means the pointer turned clockwise, e.g. 120 to 125; equal angles give
        /// Collinear.
        /// </summary>
        private DragDirection DetermineDragOperation(double staringAngle, double newAngle)
        {
            if (newAngle > staringAngle)
                return DragDirection.ClockWise;
            else if (newAngle < staringAngle)
                return DragDirection.CounterColockWise;
            else
                return DragDirection.Collinear;
            
        }

        /// <summary>
        /// Clamps like Speaker's version, but a point within 15 of the right or bottom edge already
        /// snaps onto it; with Bottom at 270, a Y of 256 becomes 270 while 254 stays.
        /// </summary>
        private Point AdjustDotposition(Point newPos, Rect rectBoundary)
        {
            if (newPos.X < rectBoundary.X)
            {
                newPos.X = rectBoundary.X;
            }

            if (newPos.Y < rectBoundary.Y)
            {
                newPos.Y = rectBoundary.Y;
            }

            if (newPos.Y >= rectBoundary.Bottom - 15)
            {
                newPos.Y = rectBoundary.Bottom;
            }

            if (newPos.X >= rectBoundary.Right - 15)
            {
                newPos.X = rectBoundary.Right;
            }

            return newPos;
        }
	}
}
