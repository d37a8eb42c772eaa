using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SmartAudio.Core;

namespace SmartAudio.Briveria.Core.Resources.Themes.Templates.Controls
{
    public partial class SliderHP : ResourceDictionary
    {
        #region Declarations

        /// <summary>
        /// There is one flag per dictionary instance, shared by every slider styled from it. While
        /// it is set, enter and leave keep the pressed image, even when a drag carries the pointer
        /// off the thumb.
        /// </summary>
        private bool _isPressed;

        //brush type enum
        public enum BrushType
        {
            Normal,
            Hover,
            Press
        }

        //set resource dictionary to a static variable
        private static ResourceDictionary _images;

        // horizontal slider image and background brushes
        private static ImageBrush _horNormal;
        private static ImageBrush _horHover;
        private static ImageBrush _horPress;
        #endregion

        #region Methods

        /// <summary>
        /// Loads slider images
        /// </summary>
        public static void LoadSliderImages(string imagePath)
        {
            try
            {
                // The images come from the Images.xaml of the assembly named by imagePath. The
                // brushes are static and shared, so this must run before any GetBrush call, or the
                // brushes are null. On failure the error is logged and the brushes keep their
                // previous values.
                _images = new ResourceDictionary()
                {
                    Source =
                        new Uri("pack://application:,,,/" + imagePath + ";component/Resources/en-US/Images.xaml",
                                UriKind.RelativeOrAbsolute)
                };

                // A missing key, or a resource that is not an ImageBrush, leaves the field null.
                _horNormal = _images["SliderThumbWhiteBrush_Hor"] as ImageBrush;
                _horHover = _images["SliderThumbOrangeBrush_Hor"] as ImageBrush;
                _horPress = _images["SliderThumbGrayBrush_Hor"] as ImageBrush;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Briveria.Core.Resources.Themes.Templates.Controls.LoadSliderImages()", Severity.Error, ex);
            }
        }
        
        /// <summary>
        /// Gets brush type
        /// </summary>
        /// <param name="brush">Represents Brush Type based on each brush enum value</param>
        /// <param name="parameter">Represents a parameter to get the correct brush for the correct state</param>
        /// <returns>ImageBrush</returns>
        public static ImageBrush GetBrush(BrushType brush, int parameter)
        {
            try
            {
                switch (brush)
                {
                    // Mode 1 rests white and hovers orange, and any other mode swaps them. For
                    // example, GetBrush(Hover, 0) returns _horNormal. Press ignores the mode.
                    case BrushType.Normal:
                        return parameter == 1 ? _horNormal : _horHover;
                    case BrushType.Hover:
                        return parameter == 1 ? _horHover : _horNormal;
                    case BrushType.Press:
                        return _horPress;
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Briveria.Core.Resources.Themes.Templates.Controls.GetBrush()", Severity.Error, ex);
            }
            // Reached for an undefined enum value or after a logged exception. Assigning the null
            // result clears the thumb background.
            return null;
        }

        //slider mouse events
        public void Slider_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Border element = sender as Border;

                if (element != null)
                {
                    // The flag is set before the brush changes so that enter and leave events
                    // during the drag leave the press image alone.
                    _isPressed = true;
                    // Defaults to 0 when no VelteTo ancestor is found, which is harmless here
                    // because Press ignores the mode.
                    int parameter = 0;
                    VelteTo parentSlider = FindParentSlider<VelteTo>(element);

                    if (parentSlider != null)
                    {
                        parameter = parentSlider.AlternateColor;
                    }

                    element.Background = GetBrush(BrushType.Press, parameter);
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Briveria.Core.Resources.Themes.Templates.Controls.Slider_MouseDown()", Severity.Error, ex);
            }
        }

        public void Slider_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // This handler is attached through PreviewMouseLeftButtonUp on the slider itself,
                // so sender is the VelteTo and the thumb border has to be searched for below it.
                // Any left-button release over the slider clears the flag.
                _isPressed = false;
                Border element = FindChild<Border>(sender as Control, "ThumbBorder");

                if (element != null)
                {
                    VelteTo parentSlider = FindParentSlider<VelteTo>(element);
                    if (parentSlider != null)
                    {
                        // After release, the image shows hover or rest depending on where the
                        // pointer is at that moment.
                        element.Background = element.IsMouseOver
                                                 ? GetBrush(BrushType.Hover, parentSlider.AlternateColor)
                                                 : GetBrush(BrushType.Normal, parentSlider.AlternateColor);
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Briveria.Core.Resources.Themes.Templates.Controls.Slider_MouseUp()", Severity.Error, ex);
            }
        }

        public void Slider_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                if (!_isPressed)
                {
                    Border element = sender as Border;

                    if (element != null)
                    {
                        VelteTo parentSlider = FindParentSlider<VelteTo>(element);
                        if (parentSlider != null)
                        {
                            element.Background = GetBrush(BrushType.Hover, parentSlider.AlternateColor);
                            ToolTipService.SetPlacement(element, System.Windows.Controls.Primitives.PlacementMode.Bottom);
                            // The tooltip captures the value on entry and is not updated during a
                            // drag. Math.Round rounds halves to even, so 2.5 shows 2 and 3.5 shows
                            // 4.
                            element.ToolTip = Math.Round(parentSlider.Value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Briveria.Core.Resources.Themes.Templates.Controls.Slider_MouseEnter()", Severity.Error, ex);
            }
        }

        public void Slider_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                if (!_isPressed)
                {
                    Border element = sender as Border;

                    if (element != null)
                    {
                        VelteTo parentSlider = FindParentSlider<VelteTo>(element);
                        if (parentSlider != null)
                        {
                            element.Background = GetBrush(BrushType.Normal, parentSlider.AlternateColor);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Briveria.Core.Resources.Themes.Templates.Controls.Slider_MouseLeave()", Severity.Error, ex);
            }
        }

        /// <summary>
        /// Finds a child dependency object with given name
        /// </summary>
        /// <param name="depObj">Represents parent dependency object</param>
        /// <param name="childName">Represents child's name</param>
        /// 
        /// <returns>T:System.Windows.DependencyObject</returns>
        public T FindChild<T>(DependencyObject depObj, string childName) where T : DependencyObject
        {
            // This is a depth-first search that returns the first match, including depObj itself,
            // or null when none is found.
            if (depObj == null) return default(T);

            // If the current object is searched type and it is the object we're looking for
            if (depObj is T && ((FrameworkElement)depObj).Name == childName)
                return depObj as T;

            // Check between children of the current object
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                System.Windows.DependencyObject child = VisualTreeHelper.GetChild(depObj, i);

                T obj = FindChild<T>(child,childName);
                if (obj != null)
                    return obj;
            }

            return default(T);
        }

        /// <summary>
        /// Finds a parent dependency object
        /// </summary>
        /// <param name="depObj">Represents child dependency object</param>
        /// 
        /// <returns>T:System.Windows.DependencyObject</returns>
        public T FindParentSlider<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj == null) return default(T);

            // Only the exact VelteTo type matches, so a subclass is walked past. The walk ends
            // with null once GetParent reaches the root.
            Type depType = ((FrameworkElement)depObj).GetType();

            if (depObj is T && depType == typeof(VelteTo))
                return depObj as T;

            // Check parent between children of the current object
            DependencyObject parent = VisualTreeHelper.GetParent(depObj);

            T obj = FindParentSlider<T>(parent);

            if (obj != null)
                return obj;

            return default(T);
        }
        #endregion
    }
}
