/*
 * Places one speaker icon on a canvas and keeps its SpeakerInformation in step with where it sits.
 * The position is the control's canvas offset, exposed as Center, and each move recomputes angle
 * and distance both from the preview center and from the listener, which are read through the
 * linked SpeakerPreview. Rotation runs on two direction flags: the Animate methods set them and
 * MoveToNextAngle reads them, one degree per call. Zoom moves the speaker along its current angle
 * within a distance range. Most methods dereference SpeakerPreview and SpeakerInformation, so both
 * need to be set before use.
 */
using System;
using System.Windows.Markup;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using SmartAudio.Core;

namespace SmartAudio.Talledex.Client.MainPage
{
    /// <summary>
    /// Interaction logic for Speaker.xaml
    /// </summary>
    public partial class Speaker : Handler, INotifyPropertyChanged
    {        
        /// <summary>
        /// Lower bound on the distance from the preview center that Zoom and CanZoom accept; the
        /// constructor replaces this initial value with the GlobalDefinitions setting.
        /// </summary>
        private double _minDistance = 20;        
        /// <summary>
        /// Direction flags read by MoveToNextAngle and GetNextAngle; clockwise is tested first, so
        /// if both are set the speaker turns clockwise.
        /// </summary>
        private bool _rotatingClockWise = false;
        private bool _rotatingCounterClockWise = false;
        private double _maxDistance;
        /// <summary>
        /// Area the speaker center is clamped into; until RectBoundary is assigned it is a
        /// zero-size rect at the origin, which clamps every computed point to (0,0).
        /// </summary>
        private Rect _rectBoundary;
        private SpeakerInformation _speakerInformation;

        public Speaker()
        {
            InitializeComponent();
            // Switches between the enabled and disabled image whenever IsEnabled changes.
            this.IsEnabledChanged +=new DependencyPropertyChangedEventHandler(Speaker_IsEnabledChanged);
            _minDistance = GlobalDefinitions.ShifterMinDistanceFromCenter;
            _maxDistance = GlobalDefinitions.ShifterMaxDistanceFromCenter;            
        }

        public Rect RectBoundary
        {
            get { return _rectBoundary; }
            set { _rectBoundary = value; }
        }
        private double RadiusFromCenter
        {
            get;
            set;
        }

        /// <summary>
        /// Computes where the speaker would sit after one degree in the current direction, without
        /// moving the control; SetNextPoint applies that point. AngleFromCenter is already written
        /// here, and if that or the point lookup throws, the center read at the start is returned.
        /// </summary>
        public Point GetNextAngle()
        {
            Point center = Center;

            // Rounded so steps land on whole degrees; 359.6 rounds to 360, fails the < 359 test
            // and wraps to 0, while 0 counter-clockwise wraps to 359.
            double angle = Math.Round(SpeakerInformation.AngleFromCenter,0);

            if (_rotatingClockWise)
            {
                if (angle < 359)
                {
                    angle = angle+1;
                }
                else
                {
                    angle = 0;
                }
            }
            else if (_rotatingCounterClockWise)
            {
                if (angle > 0)
                {
                    angle = angle-1;
                }
                else
                {
                    angle = 359;
                }
            }

            try
            {
                SpeakerInformation.AngleFromCenter = angle;
                center = GetPointFromAngle(angle);
            }
            catch (Exception)
            {

            }

            return center;
        }

        /// <summary>
        /// Moves the speaker to a point from GetNextAngle and applies settings; Center is set first
        /// because UpdateSpeakerInfoWRTListener reads it, and any exception ends the sequence at
        /// the step that threw.
        /// </summary>
        public void SetNextPoint(Point center)
        {

            try
            {
                Center = center;
                UpdateSpeakerInfoWRTListener();
                SpeakerInformation.ApplySpeakerSettings(false);

            }
            catch(Exception e)
            {

            }

        }

        /// <summary>
        /// Timer-driven step using the same one-degree rule as GetNextAngle, but the speaker is
        /// moved and settings applied here; with neither flag set the angle is only rounded and the
        /// speaker is re-placed at that angle.
        /// </summary>
        public void MoveToNextAngle()
        {           

            double angle = Math.Round(SpeakerInformation.AngleFromCenter,0);

            if (_rotatingClockWise)
            {
                if (angle < 359)
                {
                    angle = angle + 1;
                }
                else
                {
                    angle = 0;
                }
            }
            else if (_rotatingCounterClockWise)
            {
                if (angle > 0)
                {
                    angle = angle-1;
                }
                else
                {
                    angle = 359;
                }
            }

            try
            {

                SpeakerInformation.AngleFromCenter = angle;

                // GetPointFromAngle keeps the current distance from PreviewCenter, so it must run
                // before Center changes; the listener values then follow the new Center.
                Center = GetPointFromAngle(angle);
                UpdateSpeakerInfoWRTListener();
                SpeakerInformation.ApplySpeakerSettings(false);


            }
            catch (Exception e)
            {

            }
        }
        /// <summary>
        /// Clamps a point into the boundary rect on each axis, pulling it to the nearest edge; e.g.
        /// with a rect from (30,30) to (370,370), (10,400) becomes (30,370).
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

            if (newPos.Y >= rectBoundary.Bottom)
            {
                newPos.Y = rectBoundary.Bottom;
            }

            if (newPos.X >= rectBoundary.Right)
            {
                newPos.X = rectBoundary.Right;
            }

            return newPos;
        }
        /// <summary>
        /// Places the speaker at a dragged point and recomputes both polar pairs from it. The
        /// listener distance is captured beforehand so ApplySpeakerSettings is told whether it
        /// changed; with applySettings false nothing is applied.
        /// </summary>
        public void UpdateCenter(Point point,Point startPoint, bool applySettings)
        {
            Center = point;

            double distanceFromListner = SpeakerInformation.DistanceFromListener;

            // Euclidean distance to the preview center, e.g. center (100,100) and point (130,140)
            // give 50.
            SpeakerInformation.DistanceFromCenter = Math.Sqrt(Math.Pow(PreviewCenter.Y - point.Y, 2) + Math.Pow(PreviewCenter.X - point.X, 2));

            SpeakerInformation.AngleFromCenter = Angle(point, PreviewCenter);

            SpeakerInformation.AngleFromListener = Angle(point, ListenerCenter);

            SpeakerInformation.DistanceFromListener = Math.Sqrt(Math.Pow(ListenerCenter.Y - point.Y, 2) + Math.Pow(ListenerCenter.X - point.X, 2));

            if(applySettings)
            {
                SpeakerInformation.ApplySpeakerSettings(distanceFromListner != SpeakerInformation.DistanceFromListener);
            }
        }

        /// <summary>
        /// Recomputes only the listener-relative angle and distance from the current Center; the
        /// center-relative pair is left as is.
        /// </summary>
        public void UpdateSpeakerInfoWRTListener()
        {
            Point point = Center;
            SpeakerInformation.AngleFromListener = Angle(point, ListenerCenter);

            SpeakerInformation.DistanceFromListener = Math.Sqrt(Math.Pow(ListenerCenter.Y - point.Y, 2) + Math.Pow(ListenerCenter.X - point.X, 2));
        }

        /// <summary>
        /// Counterpart for the preview center; call it after Center has been set.
        /// </summary>
        public void UpdateSpeakerInfoWRTCenter()
        {
            Point point = Center;
            SpeakerInformation.AngleFromCenter = Angle(point, PreviewCenter);
            
            SpeakerInformation.DistanceFromCenter = Math.Sqrt(Math.Pow(PreviewCenter.Y - point.Y, 2) + Math.Pow(PreviewCenter.X - point.X, 2)); 
        }

        /// <summary>
        /// Rebuilds the tooltip as a rounded bordered panel with one name/value row for each of the
        /// four polar values and the center coordinates; it shows the values at call time only.
        /// </summary>
        public void UpdateTooltip()
        {
            Border border = new Border();
            border.CornerRadius = new CornerRadius(10);
            border.BorderBrush = Brushes.Silver;
            border.BorderThickness = new Thickness(2);
            StackPanel panel  = new StackPanel();
            panel.Children.Add(AddNVPair("Angle from Center ", SpeakerInformation.AngleFromCenter.ToString()));
            panel.Children.Add(AddNVPair("Distance from Center ", SpeakerInformation.DistanceFromCenter.ToString()));
            panel.Children.Add(AddNVPair("Angle from Listener", SpeakerInformation.AngleFromListener.ToString()));
            panel.Children.Add(AddNVPair("Distance from Listener", SpeakerInformation.DistanceFromListener.ToString()));
            panel.Children.Add(AddNVPair("Center ", "(" + Center.X.ToString() + "," + Center.Y.ToString() + ")"));
            border.Child = panel;
            ToolTip = border;


        }

        /// <summary>
        /// Builds one tooltip row of two 200-wide text blocks side by side.
        /// </summary>
        private StackPanel AddNVPair(string name, string value)
        {
            StackPanel panel = new StackPanel();
            panel.Orientation = Orientation.Horizontal;
            TextBlock block = new TextBlock();
            block.Text = name;
            block.Width = 200;
            panel.Children.Add(block);
            block = new TextBlock();
            block.Text = value;
            block.Width = 200;
            panel.Children.Add(block);
            panel.Margin = new Thickness(2);
            return panel;
        }

        /// <summary>
        /// Moves the speaker one StepSize farther from (true) or nearer to (false) the preview
        /// center along its current AngleFromCenter, only if the new distance stays within
        /// [_minDistance, _maxDistance]; e.g. minimum 20, step 5 and distance 23 zooming nearer
        /// gives 18, so nothing moves.
        /// </summary>
        public void Zoom(bool zoomIn)
        {
            Point currentPoint = Center;
            Point previewCenterPoint = PreviewCenter;

            double dist = Math.Sqrt(Math.Pow(previewCenterPoint.Y - currentPoint.Y, 2) + Math.Pow(PreviewCenter.X - currentPoint.X, 2));

            if (zoomIn)
            {
                dist += SpeakerPreview.StepSize;
            }
            else
            {
                dist -= SpeakerPreview.StepSize;
            }

            if (dist >= _minDistance && dist <= _maxDistance)
            {
                Point pt = Utilities.GetPointFromAngle(SpeakerInformation.AngleFromCenter, PreviewCenter, dist);
                Center = pt;
                // Both polar pairs are recomputed because the point was placed by angle and
                // distance alone.
                UpdateSpeakerInfoWRTCenter();
                UpdateSpeakerInfoWRTListener();
                SpeakerInformation.ApplySpeakerSettings(false);

            }          
        }

        /// <summary>
        /// Converts the direction from centerPoint to point into screen degrees clockwise from
        /// straight up, with Y growing downward: right gives 0+90 = 90, below 90+90 = 180, left
        /// 180+90 = 270; up-right gives -45, then 180-45+270 = 405, reduced by % 360 to 45.
        /// Straight up gives -90 and ends at exactly 360, which is not reduced.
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
        /// Same distance test as Zoom without moving, so callers can check every speaker before any
        /// of them moves.
        /// </summary>
        public bool CanZoom(bool Zoomin)
        {
            Point currentPoint = Center;
            Point previewCenterPoint = PreviewCenter;

            double dist = Math.Sqrt(Math.Pow(previewCenterPoint.Y - currentPoint.Y, 2) + Math.Pow(PreviewCenter.X - currentPoint.X, 2));

            if (Zoomin)
            {
                dist += SpeakerPreview.StepSize;
            }
            else
            {
                dist -= SpeakerPreview.StepSize;
            }

            if (dist >= _minDistance && dist <= _maxDistance)
            {
                return true;
            }

            return false;
        }
        public ISpeakerPreview SpeakerPreview
        {
            get;
            set;
        }

        /// <summary>
        /// Both centers are read through SpeakerPreview, so they throw a NullReferenceException
        /// until it is set.
        /// </summary>
        public Point PreviewCenter
        {
            get
            {
                return this.SpeakerPreview.PreviewCenter;
            }
        }

        public Point ListenerCenter
        {
            get
            {
                return this.SpeakerPreview.ListenerCenter;
            }
        }
       
        private void Speaker_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateSpeaker();
        }

        /// <summary>
        /// Clears both direction flags; later MoveToNextAngle calls then change the angle only by
        /// rounding.
        /// </summary>
        public void Stop()
        {
            _rotatingClockWise = false;
            _rotatingCounterClockWise = false;
        }

        /// <summary>
        /// Toggles continuous clockwise rotation: a second call while clockwise clears both flags.
        /// Turning it on leaves the counter-clockwise flag as it was, which does not change the
        /// direction because clockwise is tested first. Static speakers ignore it.
        /// </summary>
        public void AnimateClockWise()
        {
            if (SpeakerInformation.IsSpeakerStatic)
                return;

            if (_rotatingClockWise)
            {
                _rotatingClockWise = false;
                _rotatingCounterClockWise = false;
            }
            else
            {
                _rotatingClockWise = true;
            }       
        }

        /// <summary>
        /// Turns one degree clockwise at once by setting the flag only around a single
        /// MoveToNextAngle call; afterwards both flags are off, so any continuous rotation is ended
        /// too.
        /// </summary>
        public void AnimateClockWiseOnce()
        {
            if (SpeakerInformation.IsSpeakerStatic)
                return;
            _rotatingClockWise = true;
            _rotatingCounterClockWise = false;
            MoveToNextAngle();
            _rotatingClockWise = false;
        }

        /// <summary>
        /// Counter-clockwise mirror of AnimateClockWiseOnce.
        /// </summary>
        public void AnimateCounterClockWiseOnce()
        {
            if (SpeakerInformation.IsSpeakerStatic)
                return;
            _rotatingClockWise = false;
            _rotatingCounterClockWise = true;
            MoveToNextAngle();
            _rotatingCounterClockWise = false;
        }

        /// <summary>
        /// Refreshes the image and, unless placement is manual, the position from the stored
        /// listener-relative values.
        /// </summary>
        public bool OnInitializeHandler(Object sender, SmartAudio.Core.Client.AudioClient audioClient)
        {
            UpdateSpeaker();
            Update();
            return true;
        }

        /// <summary>
        /// Initialises the speaker from SpeakerInformation after the base connection and returns
        /// true whatever base.Connect returned.
        /// </summary>
        public override bool Connect(object objectToConnect)
        {
            base.Connect(objectToConnect);
            OnInitializeHandler(this, base.AudioClient);
            return true;
        }

        /// <summary>
        /// The control's middle in canvas coordinates, from Canvas.Left/Top plus half of
        /// Width/Height. Setting it offsets the control by half its size, e.g. a 30 by 30 speaker
        /// centered at (100,100) gets Left and Top 85, then mirrors the position into
        /// SpeakerInformation and raises PropertyChanged for ToPointString.
        /// </summary>
        public Point Center
        {
            get
            {
                return new Point(Canvas.GetLeft(this) + Width / 2, Canvas.GetTop(this) + Height / 2);
            }
            set
            {
                Canvas.SetLeft(this, value.X - this.Width / 2);
                Canvas.SetTop(this, value.Y - this.Height / 2);
                if (SpeakerInformation != null)
                    SpeakerInformation.Position = Center;
                FirePropertyChanged("ToPointString");
            }
        }


        #region All properties

        public SpeakerInformation SpeakerInformation
        {
            get
            {
                return _speakerInformation;
            }
            set
            {              
                _speakerInformation = value;
            }
        }

        #endregion

        /// <summary>
        /// Counterpart of AnimateClockWise; enabling leaves the clockwise flag as it was, so a
        /// clockwise flag still set would take precedence.
        /// </summary>
        public void AnimateCounterClockWise()
        {
            if (SpeakerInformation.IsSpeakerStatic)
                return;
            if (_rotatingCounterClockWise)
            {
                _rotatingClockWise = false;
                _rotatingCounterClockWise = false;
            }
            else
            {
                _rotatingCounterClockWise = true;
            }
        }

        /// <summary>
        /// Rebuilds the position from the stored AngleFromListener and DistanceFromListener around
        /// ListenerCenter, clamped to RectBoundary, then recomputes both polar pairs from the
        /// clamped point, so clamping can change the stored listener distance. Skipped when there
        /// is no SpeakerInformation or placement is manual.
        /// </summary>
        public void Update()
        {          
            if (SpeakerInformation == null || SpeakerInformation.ManualPlacement)
            {
                return;
            }

            Center = AdjustDotposition(Utilities.GetPointFromAngle(SpeakerInformation.AngleFromListener, ListenerCenter, SpeakerInformation.DistanceFromListener) , _rectBoundary);

            UpdateSpeakerInfoWRTCenter();
            UpdateSpeakerInfoWRTListener();
            SpeakerInformation.Position = Center;
        }

        public void CreateCirculatPath()
        {

            
        }
        /// <summary>
        /// Point at the given angle around PreviewCenter at the speaker's current distance from it,
        /// clamped to RectBoundary.
        /// </summary>
        public Point GetPointFromAngle(double angle)
        {
           Point center =  Center;

           double dist = Math.Sqrt(Math.Pow(PreviewCenter.Y - center.Y, 2) + Math.Pow(PreviewCenter.X - center.X, 2));          

            return AdjustDotposition(Utilities.GetPointFromAngle(angle,PreviewCenter,dist),_rectBoundary);

        }

        /// <summary>
        /// Picks the enabled or disabled image key from SpeakerInformation; FindResource throws if
        /// no resource with that key is in scope.
        /// </summary>
        public void UpdateSpeaker()
        {
            if (SpeakerInformation != null)
            {
                Content = (Image)FindResource(IsEnabled ? SpeakerInformation.SpeakerImageKey : SpeakerInformation.SpeakerImageDisabledKey);
            }
        }

          public event PropertyChangedEventHandler PropertyChanged;   
          public void FirePropertyChanged(string propertyName)
          {
            if(PropertyChanged!=null)
                  PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
          }


        /// <summary>
        /// Restores the image and the position derived from the stored listener values.
        /// </summary>
        public void Reset()
        {
            UpdateSpeaker();
            Update();           
        }

    }
}
