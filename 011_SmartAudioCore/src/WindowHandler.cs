/*
 * Serves as a window base that keeps its size matched to display scaling and also acts as a
 * handler with an ID, display name, order and connected object. On Loaded it records the laid-out
 * size as the default, resizes at once if AutoWindowSizer reports different old and new scaling,
 * and subscribes to AutoWindowSizer's static scaling event. Closed removes that subscription.
 * ActivateHandler brings a minimized or maximized window back to normal and shows it.
 */
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.WinSDKHelpers;
using System.Windows;
using System.Windows.Controls;

namespace SmartAudio.Core
{
    public class WindowHandler : Window, IHandler, IActivateControl
    {
        /// <summary>
        /// Recorded once at Loaded. Every later resize starts from these values, not from the
        /// window's current size.
        /// </summary>
        private double DefaultWidth;

        private double DefaultHeigth;

        static WindowHandler()
        {

        }

        public WindowHandler()
        {
            this.Loaded += new RoutedEventHandler(WindowHandler_Loaded);
            this.Closed += new System.EventHandler(WindowHandler_Closed);
        }

        private void WindowHandler_Closed(object sender, System.EventArgs e)
        {
            // The event is static, so without this removal it would keep the closed window
            // reachable and keep adjusting it.
            AutoWindowSizer.OnSclaingResolutionChanged -= new ScalingResolutionChangedHandler(AutoWindowSizer_OnSclaingResolutionChanged);
        }







        private void WindowHandler_Loaded(object sender, RoutedEventArgs e)
        {
            // ActualWidth and ActualHeight hold laid-out values only once Loaded fires, so the
            // defaults are taken here and not in the constructor.
            DefaultWidth = this.ActualWidth;
            DefaultHeigth = this.ActualHeight;
            // Resizes only when the stored old and new scaling differ, for example 1.0 and 1.5.
            // Equal values leave the window as it was laid out.
            if (AutoWindowSizer.OldScalingResolution != AutoWindowSizer.NewScalingResolution)
            {
                AutoWindowSizer.ForceAdjustWindowSize(Content as FrameworkElement, this,
                DefaultWidth, DefaultHeigth, AutoWindowSizer.OldScalingResolution, AutoWindowSizer.NewScalingResolution);
            }
            // Subscribed after the first adjustment, so a later change also resizes from the same
            // recorded defaults.
            AutoWindowSizer.OnSclaingResolutionChanged += new ScalingResolutionChangedHandler(AutoWindowSizer_OnSclaingResolutionChanged);
        }

        private void AutoWindowSizer_OnSclaingResolutionChanged(double oldScalingFactor, double newScalingFactor, bool screenResolutionChanged)
        {
            OnSclaingResolutionChanged(oldScalingFactor, newScalingFactor, screenResolutionChanged);
        }

        /// <summary>
        /// The arguments are not used. The decision and the sizes come from AutoWindowSizer's
        /// static values, and subclasses can override this to react differently.
        /// </summary>
        protected virtual void OnSclaingResolutionChanged(double oldScalingFactor, double newScalingFactor, bool screenResolutionChanged)
        {
            if (AutoWindowSizer.OldScalingResolution != AutoWindowSizer.NewScalingResolution)
            {
                AutoWindowSizer.ForceAdjustWindowSize(Content as FrameworkElement, this,
                DefaultWidth, DefaultHeigth, AutoWindowSizer.OldScalingResolution, AutoWindowSizer.NewScalingResolution);
            }
        }

        
        /// <summary>
        /// This overload also attaches the Closed handler, so such windows drop their scaling
        /// subscription when they close.
        /// </summary>
        public WindowHandler(string uniqueID)
        {
            // Only this constructor sets UniqueID; the parameterless one leaves it null.
            UniqueID = uniqueID;
            this.Loaded += new RoutedEventHandler(WindowHandler_Loaded);
            this.Closed += new System.EventHandler(WindowHandler_Closed);
        }
        private string _friendlyName = "Handler";

        public string UniqueID { get; set; }

        /// <summary>
        /// Always "Handler" unless a subclass overrides it.
        /// </summary>
        public virtual string FriendlyName { get { return _friendlyName; } }

        public string _displayName;
        public virtual string DisplayName
        {
            // Unlike the client's DisplayName, setting this raises no notification.
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
            }
        }

        public Client.AudioClient AudioClient { get; set; }

        private object _connectedObject;
        public virtual object ConnectedObject
        {
            get
            {
                return _connectedObject;
            }
            private set
            {
                _connectedObject = value;
            }
        }

        public virtual bool Connect(object objectToConnect)
        {
            // Always returns true. Any object, null included, is stored without a type check.
            ConnectedObject = objectToConnect;
            return true;
        }

        public int Ordinal { get; set; }

        public virtual void ActivateHandler()
        {
            ActivateHandler(this);
        }

        public virtual void ActivateHandler(object control)
        {
            // The control argument is not used, and a window already in Normal state is left
            // alone. WindowState is set to Normal before the nested ActivateHandler call, so with
            // this class's overloads that call finds Normal and returns, which ends the recursion.
            if (WindowState != System.Windows.WindowState.Normal)
            {
                WindowRedrawWorkaround.InvokeWindowRedrawWorkaround(this);
                WindowState = System.Windows.WindowState.Normal;

                this.ShowInTaskbar = true;

                ActivateHandler();
                Show();
            }
        }
    }
}
