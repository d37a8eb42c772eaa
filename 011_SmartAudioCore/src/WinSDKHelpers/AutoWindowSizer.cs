namespace SmartAudio.Core.WinSDKHelpers
{
    using System;
    using System.Windows;
    using System.Windows.Media;    
    using System.Windows.Controls;

    /// <summary>
    /// Static sizing helper: it shrinks the main window with a layout scale so it fits the primary
    /// screen, then centres it. All state is shared across the process.
    /// </summary>
    public class AutoWindowSizer
    {
        static ScalingResolutionChangedHandler cc;
        public static event ScalingResolutionChangedHandler OnScalingResolutionChanged
        {
            add { cc += value; }
            remove { cc -= value; }
        }

        /// <summary>
        /// Set the default scaling resoultion as 100%
        /// </summary>
        static AutoWindowSizer()
        {
            // 1.0 means 100% scaling. A zero screen size marks that no window has been sized yet.
            _oldScalingResolution = 1.00;
            _newScalingResolution = 1.00;
            CurrentScreenWidth = 0;
            CurrentScreenHeight = 0;

            AutoWindowSizer.OldScalingResolution = 1.00;
            AutoWindowSizer.NewScalingResolution = 1.00;
                        
            return;
        }

        /// <summary>
        /// Raises the event only when the two scalings differ, so passing equal values just records
        /// them.
        /// </summary>
        public static void RegisterApplicationScaling(double oldSclaing, double newScaling, bool screenResolutionChanged)
        {
            AutoWindowSizer.OldScalingResolution = oldSclaing;            
            AutoWindowSizer.NewScalingResolution = newScaling;

            if (OldScalingResolution != NewScalingResolution && cc != null)
            {
                cc(OldScalingResolution, NewScalingResolution, screenResolutionChanged);
            }

            return;
        }

	

        /// <summary>
        /// Set or get the Old screen resolution.
        /// </summary>
        public static double OldScalingResolution
        {
            set
            {                
                _oldScalingResolution = value;
                return;
            }

            get
            {                
                return _oldScalingResolution;
            }
        }        

        /// <summary>
        /// Set or get the new screen resolution.
        /// </summary>
        public static double NewScalingResolution
        {
            set
            {                
                _newScalingResolution = value;
                return;
            }

            get
            {                
                return _newScalingResolution;
            }            
        }

        /// <summary>
        /// check and decrease the window width and height if needed to fit it into the screen resolution
        /// </summary>
        /// <returns> the new SAFP screen ratio</returns>
        public static double AdjustWindowSize(UserControl content, Window window,
            double defaultWidth, double defaultHeight, double previousRatio, bool resolutionChanged)
        {
            // refresh the ratio            
            double ratio = 1.0;
            // Kept as the fallback size for centring when neither branch resizes the window.
            double windowWidth = window.Width;
            double windowHeight = window.Height;

            try
            {
                double screenWidth = SystemParameters.PrimaryScreenWidth;
                double screenHeight = SystemParameters.PrimaryScreenHeight;
                StatusWindow sw;
                try 
                {
                    if (resolutionChanged)
                    {
                        // Shows a modal status window and blocks here until it closes.
                        sw = new StatusWindow(500);
                        sw.ShowDialog();
                    }
                } 
                catch (Exception exception) 
                {
                    SmartAudioLog.Log("MainWindow::AdjustWindowSize()",Severity.FATALERROR,"Failed to create a new status window",exception );
                }

                SmartAudioLog.Log("MainWindow::AdjustWindowSize()",Severity.INFORMATION,"App::AdjustWindowSize: PrimaryScreenWidth  = " + screenWidth +
                                     " PrimaryScreenHeight = " + screenHeight);

                // if the currect screen width is 0 means this is the first time we frame the windows
                // set the main window to the default size width and height
                if (CurrentScreenWidth == 0 || CurrentScreenHeight == 0)
                {
                    window.Width = defaultWidth;
                    window.Height = defaultHeight;
                }

                // Save the original screen width and height for future use
                double originalWidth = defaultWidth;
                double originalHeight = defaultHeight;

                // allow the window to use up to 80% of the screen size
                double percentageScreen = 0.80;

                // calculate the desired width and height the window can use
                double desiredWidth = defaultWidth / percentageScreen;
                double desiredHeight = defaultHeight / percentageScreen;
                SmartAudioLog.Log("MainWindow::AdjustWindowSize()",Severity.INFORMATION,"App::AdjustWindowSize: DesiredWidth  = " + desiredWidth +
                                     " DesiredHeight = " + desiredHeight);  
                
                // is the desired is more than screen size
                if (screenWidth < desiredWidth || screenHeight < desiredHeight)
                {                    
                    // one of the screen resolution has a lower than desired value
                    // find the ratio in screen will accomodate to show the whole application
                    double desiredRatioForWidth = screenWidth / originalWidth;
                    double desiredRatioForHeight = screenHeight / originalHeight;

                    // chose the lower ratio among the above 2 values
                    ratio = (desiredRatioForWidth < desiredRatioForHeight) ? desiredRatioForWidth : desiredRatioForHeight;

                    // OK now we've got the screen ratio for desired screen size, this can be used to all child nodes
                    // of the main window...

                    // but the ratio should not be used fully (100%), it's better to use them 80% (percentageScreen)? why? not figured out yet
                    // for me seems that's what micosoft did with the system scaling. seems 120% is actually using 80% of it.
                    ratio *= percentageScreen;                    
                    
                    SmartAudioLog.Log("MainWindow::AdjustWindowSize()",Severity.INFORMATION,"App::AdjustWindowSize: the screen ratio " + ratio + " is applied to the window. ");
                }

                // ensure the new value is different from the return value
                if (Math.Abs(1 - ratio) > 0.000001)
                {
                    // This step is needed to ensure we resize the window each time we changes the resolution.
                    window.Width = originalWidth;
                    window.Height = originalHeight;
                    window.UpdateLayout();
                    
                    // make sure to clean the current layout tranfrom on the windows, so during the sizing we're not working with current ratio
                    if (content != null) content.LayoutTransform = null;
                    window.LayoutTransform = null;
                    window.UpdateLayout();							

                    // shirnk the window size down    
                    window.LayoutTransform = new ScaleTransform(ratio, ratio);
                    
                    // get the real window width
                    windowWidth = originalWidth * ratio;
                    windowHeight = originalHeight * ratio;
                    
                    // set up window size
                    window.Width = windowWidth;
                    window.Height = windowHeight;

                    // Re-calculate                    
                    window.UpdateLayout();

                    // Adjust the child nodes (UserControls) 
                    ScaleTransform scale = null;
                    if (content != null)
                    {
                        scale = new ScaleTransform(ratio, ratio);
                        content.LayoutTransform = scale;
                        content.UpdateLayout();
                    }

                    // Re-calculate                    
                    window.UpdateLayout();                    

                    SmartAudioLog.Log("MainWindow::AdjustWindowSize()",Severity.INFORMATION,"[Shriking] New Size: ***Resizing Window*** window.Width after  = " + window.Width +
                                     " window.Height after = " + window.Height + "Scale Transform " + ((scale != null) ? "Scale-X " + scale.ScaleX + " Scale-y " + scale.ScaleY : ""));
                }
                else if (previousRatio < 1.0 || (desiredWidth >= defaultWidth && desiredHeight >= defaultHeight))  
                {
                    // restore the window act to the prefered size
                    SmartAudioLog.Log("MainWindow::AdjustWindowSize()",Severity.INFORMATION,"[Restore]***Restoring to original Window Size*** window.Width ***before***  = " + 
                        window.Width + " window.Height before = " + window.Height); 
                    window.Width = windowWidth = originalWidth;
                    window.Height = windowHeight = originalHeight;
                    
                    // Re-calculate
                    window.UpdateLayout();

                    // restore the screen ratio
                    ratio = 1.0;

                    // this is the last step...restore the size... choose which one to make it work
                    // clean the sub ccontrol tranform
                    if (content != null) content.LayoutTransform = null;
                    window.LayoutTransform = null;                                        
                    
                    // Re-calculate
                    window.UpdateLayout();
                    SmartAudioLog.Log("MainWindow::AdjustWindowSize()",Severity.INFORMATION,"[Restore]***Restoring Original Window Size*** window.Width ***After*** = " + 
                        window.Width + " window.Height before = " + window.Height); 
                }

                WindowRedrawWorkaround.InvokeWindowRedrawWorkaround(window);

                // Adjusting the windows position
                double windowPosLeft = (SystemParameters.PrimaryScreenWidth - windowWidth) / 2;
                double windowPosTop = (SystemParameters.PrimaryScreenHeight - windowHeight) / 2;

                window.Left = (windowPosLeft > 0) ? windowPosLeft : window.Left;
                window.Top = (windowPosTop > 0) ?  windowPosTop : window.Top;

                // Saved after the first pass so later calls no longer force the default size.
                CurrentScreenWidth = screenWidth;
                CurrentScreenHeight = screenHeight;

                SmartAudioLog.Log("MainWindow::AdjustWindowSize()",Severity.INFORMATION,"[Restore]*** Primary Width=" + screenWidth + " Primary Height " +
                     screenHeight + " new Width" + windowWidth + " new Height" + windowHeight); 
                SmartAudioLog.Log("MainWindow::AdjustWindowSize()",Severity.INFORMATION,"[Restore]*** New Window Location new Left=" + windowPosLeft + " new Top " +
                     windowPosTop + " Window left "  + window.Left + " Window Top " + window.Top ); 
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("App::AdjustWindowSize", Severity.WARNING, exception);
            }

            return ratio;
        }

        /// <summary>
        /// Force the re-adjust (for reseting to default settings the scale ratio caches need to be re-calculated)
        /// </summary>
        /// <param name="content"></param>
        /// <param name="window"></param>
        /// <param name="defaultWidth"></param>
        /// <param name="defaultHeight"></param>
        /// <param name="previousRatio"></param>
        /// <param name="scaleRatio"></param>
        public static double ForceAdjustWindowSize(FrameworkElement content, Window window, double defaultWidth, double defaultHeight,
            double previousRatio, double scaleRatio, bool resolutionChanged)
        {
            double windowWidth = window.Width;
            double windowHeight = window.Height;

            try
            {               
                StatusWindow sw;
                try 
                {
                    if (resolutionChanged)
                    {
                        sw = new StatusWindow(500);
                        sw.ShowDialog();
                    }
                } 
                catch (Exception exception) 
                {              
                    SmartAudioLog.Log("MainWindow::AdjustWindowSize()",Severity.FATALERROR,"Failed to create a new status window",exception);
                }

                // ensure the new value is different from the return value
                if (1 - scaleRatio > 0.000001)
                {
                    // This step is needed to ensure we resize the window each time we changes the resolution.                    
                    window.Width = defaultWidth;
                    window.Height = defaultHeight;
                    window.UpdateLayout();
                    
                    // make sure to clean the current layout tranfrom on the windows, so during the sizing we're not working with current ratio
                    if (content != null) content.LayoutTransform = null;
                    window.LayoutTransform = null;
                    window.UpdateLayout();
                    // shirnk the window size down    
                    window.LayoutTransform = new ScaleTransform(scaleRatio, scaleRatio);                    
                    window.Width = windowWidth = defaultWidth * scaleRatio;
                    window.Height = windowHeight = defaultHeight * scaleRatio;
                   
                    // Re-calculate                    
                    window.UpdateLayout();

                    // Adjust the child nodes (UserControls) 
                    ScaleTransform scale = null;
                    if (content != null)
                    {
                        scale = new ScaleTransform(scaleRatio, scaleRatio);
                        content.LayoutTransform = scale;
                        content.UpdateLayout();
                    }

                    // Re-calculate                    
                    window.UpdateLayout();

                    SmartAudioLog.Log("MainWindow::AdjustWindowSize()",Severity.INFORMATION,"[Shriking] New Size: ***Resizing Window*** window.Width after  = " + window.Width +
                                     " window.Height after = " + window.Height + "Scale Transform " + ((scale != null) ? "Scale-X " + scale.ScaleX + " Scale-y " + scale.ScaleY : ""));
                }
                else if (previousRatio < 1.0)
                {
                    // this is the first step...restore the size... choose which one to make it work
                    // clean the sub control tranform
                    // restore the window act to the prefered size
                    window.Width = windowWidth = defaultWidth;
                    window.Height = windowHeight = defaultHeight;
                   
                    // Re-calculate                    
                    window.UpdateLayout();

                    // correct the new ratio to 1.0
                    window.LayoutTransform = null;
                    // The returned ratio becomes 1.0 once the default size is restored.
                    scaleRatio = 1.0;
                    if (content != null) content.LayoutTransform = null;
                    window.LayoutTransform = null;                                        
                    
                    // Re-calculate
                    window.UpdateLayout();
                    SmartAudioLog.Log("MainWindow::AdjustWindowSize()",Severity.INFORMATION,"[Restore]***Restoring Original Window Size*** window.Width ***After*** = " + 
                        window.Width + " window.Height before = " + window.Height); 
                }                

                // Workaround for the Windows resizing issue, you can refer the inside of the workaround class for more details.
                WindowRedrawWorkaround.InvokeWindowRedrawWorkaround(window);

                // Adjusting the windows position
                double windowPosLeft = (SystemParameters.PrimaryScreenWidth - windowWidth) / 2;
                double windowPosTop = (SystemParameters.PrimaryScreenHeight - windowHeight) / 2;

                window.Left = (windowPosLeft > 0) ? windowPosLeft : window.Left;
                window.Top = (windowPosTop > 0) ?  windowPosTop : window.Top;      
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("App::AdjustWindowSize", Severity.WARNING, exception);
            }

            // Returns the ratio unchanged when neither branch runs.
            return scaleRatio;
        }

        // set the old screen resolution scaling in panel
        private static double _oldScalingResolution;

        // set the new screen resolution scaling in panel            
        private static double _newScalingResolution;

        // Get the Current screen resolution width.
        private static double CurrentScreenWidth;

        // Get the Current screen resolution height.
        private static double CurrentScreenHeight;
    }
}
