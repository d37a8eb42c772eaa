/*
 * Provides a WPF window base that keeps its size in step with display scaling and can bring itself
 * back from a minimized or maximized state. On Loaded it records its actual size as the default,
 * applies the current scaling once, then subscribes to AutoWindowSizer's change event, and Closed
 * removes that subscription. Subclasses override the virtual members to connect an object, show
 * controls or react to scaling.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;


using SmartAudio.Core.Client;
using SmartAudio.Core.WinSDKHelpers;

using SmartAudio.Core.Interfaces;


namespace SmartAudio.Core
{
    /// <summary>
    /// Handles activating the window from the taskbar.
    /// </summary>
    public class WindowHandler : Window, IHandler, IActivateControl
    {
        public string UniqueID { get; set; }
        public virtual string FriendlyName { get { return "Handler"; } }
        public virtual string DisplayName { get; set; }
        public AudioClient AudioClient { get; set; }
        public virtual object ConnectedObject { get; set; }

        public int Ordinal { get; set; }
        
        public virtual void ShowControls() 
        {
        }

        public virtual void HideControls() 
        {
        }
        
        public WindowHandler()
        {
            Loaded += new RoutedEventHandler(WindowHandler_Loaded);
            Closed += new EventHandler(WindowHandler_Closed);
        }

        public WindowHandler(string uniqueID)
        {
            UniqueID = uniqueID;
            Loaded += new RoutedEventHandler(WindowHandler_Loaded);
            Closed += new EventHandler(WindowHandler_Closed);
        }

        void WindowHandler_Closed(object sender, EventArgs e)
        {
            // A new delegate instance still removes the earlier subscription, since delegate
            // equality compares target and method.
            AutoWindowSizer.OnScalingResolutionChanged -= new ScalingResolutionChangedHandler(AutoWindowSizer_OnScalingResolutionChanged);
        }

        void WindowHandler_Loaded(object sender, RoutedEventArgs e)
        {
            DefaultWidth = ActualWidth;
            DefaultHeight = ActualHeight;
            // Applying the scaling at load sizes a window opened after a scale change without
            // waiting for the next event.
            OnSclaingResolutionChanged(AutoWindowSizer.OldScalingResolution, AutoWindowSizer.NewScalingResolution, false);
            AutoWindowSizer.OnScalingResolutionChanged += new ScalingResolutionChangedHandler(AutoWindowSizer_OnScalingResolutionChanged);
        }


        void AutoWindowSizer_OnScalingResolutionChanged(double oldScalingFactor, double newScalingFactor, bool screenResolutionChanged)
        {
            OnSclaingResolutionChanged(oldScalingFactor, newScalingFactor, screenResolutionChanged);
        }
                
        protected virtual void OnSclaingResolutionChanged(double oldScalingFactor, double newScalingFactor, bool screenResolutionChanged)
        {
            // The arguments are ignored; AutoWindowSizer's stored old and new scaling values are
            // compared, and the window is resized from the recorded defaults only when they
            // differ, always passing false for the resolution flag.
            if (AutoWindowSizer.OldScalingResolution != AutoWindowSizer.NewScalingResolution)
            {
                AutoWindowSizer.ForceAdjustWindowSize(Content as FrameworkElement, this, DefaultWidth, DefaultHeight, AutoWindowSizer.OldScalingResolution, AutoWindowSizer.NewScalingResolution, false);
            }
        }

        double DefaultWidth;
        double DefaultHeight;

        public virtual bool Connect(object objectToConnect)
        {
            // The base version accepts any object, including null, and always reports success.
            this.ConnectedObject = objectToConnect;
            return true;
        }
        
        public virtual void ActivateHandler()
        {
            ActivateHandler(this);
        }

        public virtual void ActivateHandler(object control)
        {
            // Nothing happens for a window already in the Normal state; it is neither shown nor
            // activated.
            if (WindowState != WindowState.Normal)
            {
                WindowRedrawWorkaround.InvokeWindowRedrawWorkaround(this);

                WindowState = WindowState.Normal;
                ShowInTaskbar = true;
                // This re-enters ActivateHandler(this), but WindowState is now Normal, so the
                // inner call returns at once.
                ActivateHandler();
                Show();
            }
        }
    }
}
