/*
 * Keeps every tracked Border, TextBlock and Grid painted to match the Windows high-contrast
 * setting. An element joins its list through its Loaded handler, is painted at that point, and
 * leaves the list on Unloaded. TextBlocks are also repainted whenever IsEnabled flips. SetColor
 * chooses brushes from the element's type, its string Tag and SystemParameters.HighContrast, so
 * the same element gets system brushes in high contrast and fixed colors otherwise. Two mediator
 * messages registered in the constructor drive the rest: one repaints every listed element, and
 * the other drops endpoint-tagged elements from the lists so later repaints skip them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SmartAudio.Core.Mediator;
using SmartAudio.WELDETOR.Core.Converters;

namespace SmartAudio.WELDETOR.Core.Resources.Themes.Skins
{
    /// <summary>
    /// Interaction logic for ContrastStylesRes.xaml
    /// </summary>
    public partial class ContrastStylesRes : ResourceDictionary
    {
        /// <summary>
        /// Every Border, TextBlock and Grid styled from this dictionary is held here so a contrast
        /// change can repaint it. Entries are removed when the element unloads, and endpoint-tagged
        /// entries also by UpdateGUIEndpoints.
        /// </summary>
        private List<Border> _listBorder = new List<Border>();
        private List<TextBlock> _listTextBlock = new List<TextBlock>();
        private List<Grid> _listGrid = new List<Grid>();

        //Constructor
        public ContrastStylesRes()
        {
            // The message parameter is ignored, and a high-contrast change repaints every element
            // currently in the three lists.
            AudioMediator.Instance.Register(Messages.HighContrastSettingChanged, (param) =>
                {
                    HighContrastSettingChanged();
                });

            // This parameter is also ignored, and only the lists are trimmed here; nothing is
            // repainted.
            AudioMediator.Instance.Register(Messages.UpdateAccessibilitySchemeChoice, (param) =>
                {
                    UpdateGUIEndpoints();
                });
        }

        //Handle the textBlocks
        private void TextBlock_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can be raised again for an element that is still listed. The reference scan
            // below makes that call a no-op, so handlers are never attached twice and the element
            // appears in the list once.
            bool found = false;
            if (sender != null)
            {
                TextBlock tb = sender as TextBlock;
                if (tb != null)
                {
                    foreach (TextBlock stored in _listTextBlock)
                    {
                        if (tb == stored)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // The handlers are attached first, then the element is painted, then it is
                        // listed. IsEnabledChanged keeps the text color or opacity in step with
                        // the enabled state between contrast changes.
                        tb.IsEnabledChanged += new DependencyPropertyChangedEventHandler(SrcTextBlock_IsEnabledChanged);
                        tb.Unloaded += TextBlock_Unloaded;
                        SetColor(tb);
                        _listTextBlock.Add(tb);
                    }
                }
            }
        }

        /// <summary>
        /// Repaints one TextBlock when its enabled state flips. In high contrast it switches
        /// between the window-text and gray-text brushes; otherwise it changes opacity between 1
        /// and 0.5.
        /// </summary>
        private void SrcTextBlock_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender != null)
            {
                TextBlock tb = sender as TextBlock;
                if (tb != null)
                {
                    SetColor(tb);
                }
            }
        }

        private void TextBlock_Unloaded(object sender, RoutedEventArgs e)
        {
            TextBlock tb = sender as TextBlock;
            if (tb != null)
            {
                // Detaching both handlers and dropping the entry lets the block be tracked afresh
                // if it loads again. Without this, the list would hold an element that is no
                // longer shown.
                tb.IsEnabledChanged -= SrcTextBlock_IsEnabledChanged;
                tb.Unloaded -= TextBlock_Unloaded;
                _listTextBlock.Remove(tb);
            }
        }

        private void Border_Unloaded(object sender, RoutedEventArgs e)
        {
            Border bord = sender as Border;
            if (bord != null)
            {
                // Borders carry only the Unloaded handler, because their paint does not depend on
                // IsEnabled.
                bord.Unloaded -= Border_Unloaded;
                _listBorder.Remove(bord);
            }
        }

        private void Grid_Unloaded(object sender, RoutedEventArgs e)
        {
            Grid grd = sender as Grid;
            if (grd != null)
            {
                grd.Unloaded -= Grid_Unloaded;
                _listGrid.Remove(grd);
            }
        }

        //Handle the borders
        private void Border_Loaded(object sender, RoutedEventArgs e)
        {
            bool found = false;

            if (sender != null)
            {
                Border bord = sender as Border;
                if (bord != null)
                {
                    foreach (Border stored in _listBorder)
                    {
                        if (bord == stored)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        bord.Unloaded += Border_Unloaded;
                        SetColor(bord);
                        _listBorder.Add(bord);
                    }
                }
            }
        }

        //Handle the grids
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            bool found = false;
            if (sender != null)
            {
                Grid grd = sender as Grid;
                if (grd != null)
                {
                    foreach (Grid stored in _listGrid)
                    {
                        if (grd == stored)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        grd.Unloaded += Grid_Unloaded;
                        SetColor(grd);
                        _listGrid.Add(grd);
                    }
                }
            }
        }

        //Contrast logic
        public void HighContrastSettingChanged()
        {

            // Repaints each element in all three lists from the current
            // SystemParameters.HighContrast value. Elements that have not loaded yet, or that
            // UpdateGUIEndpoints removed, are not touched.
            foreach (TextBlock tb in _listTextBlock)
            {
                SetColor(tb);
            }
            foreach (Border brd in _listBorder)
            {
                SetColor(brd);
            }
            foreach (Grid grd in _listGrid)
            {
                SetColor(grd);
            }

        }

        /// <summary>
        /// Takes object so one method serves all three tracked types; anything else is ignored. Tag
        /// is read with ToString, so every Border must have a non-null Tag, and so must Grids and
        /// TextBlocks on the branches that read it.
        /// </summary>
        private void SetColor(Object obj)
        {
            if (obj != null)
            {
                // In high contrast, colors come from SystemColors so they follow the current
                // system scheme. A TextBlock's color here depends only on IsEnabled, never on its
                // Tag.
                if (SystemParameters.HighContrast)
                {
                    if (obj is TextBlock)
                    {
                        TextBlock tb = obj as TextBlock;
                        if (tb != null)
                        {
                            if (tb.IsEnabled)//Normal text color
                                tb.Foreground = SystemColors.WindowTextBrush;
                            else//Greyed out text
                                tb.Foreground = SystemColors.GrayTextBrush;
                        }
                    }
                    else if (obj is Border)
                    {
                        Border bord = obj as Border;
                        if (bord != null)
                        {
                            // Only four Border tags are restyled; a Border with any other tag
                            // keeps what it had. Example: a ContrastInfoBorder gets the desktop
                            // background and active border brush but keeps its thickness, while
                            // the other three tags set a thickness of 2 or 5.
                            if (bord.Tag.ToString() == "ContrastEndpointBorder")
                            {
                                bord.Background = SystemColors.DesktopBrush;
                                bord.BorderBrush = SystemColors.HighlightBrush;
                                bord.BorderThickness = new Thickness(2);
                            }
                            else if (bord.Tag.ToString() == "ContrastMainBorder")
                            {
                                bord.Background = SystemColors.ControlBrush;
                                bord.BorderBrush = SystemColors.ActiveBorderBrush;
                                bord.BorderThickness = new Thickness(5);
                            }
                            else if (bord.Tag.ToString() == "ContrastInfoBorder")
                            {
                                bord.Background = SystemColors.DesktopBrush;
                                bord.BorderBrush = SystemColors.ActiveBorderBrush;
                            }
                            else if (bord.Tag.ToString() == "ContrastBorder")
                            {
                                bord.Background = SystemColors.DesktopBrush;
                                bord.BorderBrush = SystemColors.HighlightBrush;
                                bord.BorderThickness = new Thickness(2);
                            }
                        }
                    }
                    else if (obj is Grid)
                    {
                        Grid grid = obj as Grid;
                        if (grid != null)
                        {
                            // ContrastImageGrid gets the highlight brush. Every other Grid,
                            // including ContrastEndpointGrid and ContrastMasterGrid, gets the
                            // desktop brush.
                            if (grid.Tag.ToString() == "ContrastImageGrid")
                            {
                                grid.Background = SystemColors.HighlightBrush;
                            }
                            else
                                grid.Background = SystemColors.DesktopBrush;
                        }
                    }
                }
                else
                {
                    // In normal mode the colors are fixed values built from Colors or from hex
                    // strings through ColorConverter, and each call creates a new brush.
                    if (obj is TextBlock)
                    {
                        TextBlock tb = obj as TextBlock;
                        if (tb != null)
                        {
                            // Only these four tags set Foreground. A TextBlock with another tag
                            // keeps its current Foreground but still has its opacity set. Example:
                            // a disabled ContrastTextGray block ends up light gray at opacity 0.5.
                            if (tb.Tag.ToString() == "ContrastTextWhite")
                            {
                                tb.Foreground = new SolidColorBrush(Colors.White);
                            }
                            else if (tb.Tag.ToString() == "ContrastTextGray")
                            {
                                tb.Foreground = new SolidColorBrush(Colors.LightGray);
                            }
                            else if (tb.Tag.ToString() == "ContrastEndpointTextWhite")
                            {
                                tb.Foreground = new SolidColorBrush(Colors.White);
                            }
                            else if (tb.Tag.ToString() == "ContrastEndpointTextGray")
                            {
                                tb.Foreground = new SolidColorBrush(Colors.LightGray);
                            }
                            //Set opacity depending on enabled state
                            tb.Opacity = tb.IsEnabled ? 1 : 0.5;
                        }


                    }
                    else if (obj is Border)
                    {
                        Border bord = obj as Border;
                        if (bord != null)
                        {
                            // ContrastInfoBorder keeps its current thickness, and ContrastBorder
                            // clears both its border brush and its thickness. Every other tag,
                            // including ContrastEndpointBorder and ContrastMainBorder, falls
                            // through to a black background with zero thickness.
                            if (bord.Tag.ToString() == "ContrastInfoBorder")
                            {
                                bord.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#181818"));
                                bord.BorderBrush = new SolidColorBrush(Colors.White);
                            }
                            else if (bord.Tag.ToString() == "ContrastBorder")
                            {
                                bord.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF3F4043"));
                                bord.BorderBrush = new SolidColorBrush(Colors.Transparent);
                                bord.BorderThickness = new Thickness(0);
                            }
                            else
                            {
                                bord.Background = new SolidColorBrush(Colors.Black);
                                bord.BorderThickness = new Thickness(0);
                            }
                        }
                    }
                    else if (obj is Grid)
                    {
                        Grid grid = obj as Grid;
                        if (grid != null)
                        {
                            // A Grid whose tag matches none of these three keeps whatever
                            // background it was last given, which may be the desktop brush set
                            // while high contrast was on.
                            if (grid.Tag.ToString() == "ContrastEndpointGrid")
                            {
                                grid.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF3D3D3D"));
                            }
                            else if (grid.Tag.ToString() == "ContrastMasterGrid")
                            {
                                grid.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF5B5C5E"));
                            }
                            else if (grid.Tag.ToString() == "ContrastImageGrid")
                            {
                                grid.Background = new SolidColorBrush(Colors.Transparent);
                            }
                        }
                    }
                }
            }
        }

        //Update lists of elements for accessibility setting when endpoint scheme is changed
        public void UpdateGUIEndpoints()
        {
            //Remove the endpoint-specific controls from the lists.
            _listBorder.RemoveAll(item => item.Tag.ToString() == "ContrastEndpointBorder");
            // Together with the Border removal just before, these drop endpoint-tagged elements so
            // HighContrastSettingChanged no longer reaches them. Their Unloaded and
            // IsEnabledChanged handlers stay attached, so an IsEnabled change on a removed
            // TextBlock still repaints it.
            _listGrid.RemoveAll(item => item.Tag.ToString() == "ContrastEndpointGrid" || item.Tag.ToString() == "ContrastMasterGrid");
            // ContrastTextWhite and ContrastTextGray blocks stay listed; only the endpoint
            // variants are dropped.
            _listTextBlock.RemoveAll(item => item.Tag.ToString() == "ContrastEndpointTextGray" || item.Tag.ToString() == "ContrastEndpointTextWhite");
        }
    }
}
