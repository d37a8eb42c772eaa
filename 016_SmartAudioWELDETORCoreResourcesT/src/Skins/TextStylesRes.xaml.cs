/*
 * Paints tracked TextBlocks with system brushes in high contrast. Otherwise it uses a binding
 * whose TextColorConverter picks the color from a string parameter chosen by the block's Tag. A
 * block joins the list on Loaded, is painted then and again on every IsEnabled change, and leaves
 * the list on Unloaded. The mediator's high-contrast message repaints every listed block,
 * switching each one between a local brush and a converter binding.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core.Mediator;
using System.Windows.Data;
using SmartAudio.WELDETOR.Core.Converters;
using System.Windows.Media;

namespace SmartAudio.WELDETOR.Core.Resources.Themes.Skins
{
    /// <summary>
    /// Interaction logic for TextStylesRes.xaml
    /// </summary>
    public partial class TextStylesRes : ResourceDictionary
    {
        /// <summary>
        /// TextBlocks are tracked so a contrast change can repaint them. Entries are removed when
        /// a TextBlock unloads and added again if it loads once more.
        /// </summary>
        private List<TextBlock> _listTextBlock = new List<TextBlock>();
        /// <summary>
        /// One converter instance is shared by every binding that SetColor creates.
        /// </summary>
        private TextColorConverter _TextColorConverter = new TextColorConverter();

        public TextStylesRes()
        {
            // The parameter is ignored, and every listed TextBlock is repainted from the current
            // setting.
            AudioMediator.Instance.Register(Messages.HighContrastSettingChanged, (param) =>
            {
                HighContrastSettingChanged();
            });
        }

        private void TextBlock_Loaded(object sender, RoutedEventArgs e)
        {

            // Loaded may be raised again for a block that is still listed. The reference scan
            // keeps it from getting a second set of handlers or a duplicate entry.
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
                        tb.IsEnabledChanged += new DependencyPropertyChangedEventHandler(TextBlock_IsEnabledChanged);
                        tb.Unloaded += new RoutedEventHandler(TextBlock_Unloaded);
                        SetColor(tb);
                        _listTextBlock.Add(tb);
                    }
                }
            }
        }

        private void TextBlock_Unloaded(object sender, RoutedEventArgs e)
        {
            TextBlock tb = sender as TextBlock;
            if (tb != null)
            {
                // A new delegate built from the same method on the same instance compares equal,
                // so these lines remove the handlers attached on Loaded.
                tb.IsEnabledChanged -= new DependencyPropertyChangedEventHandler(TextBlock_IsEnabledChanged);
                tb.Unloaded -= new RoutedEventHandler(TextBlock_Unloaded);
                _listTextBlock.Remove(tb);
            }
        }

        /// <summary>
        /// Only the high-contrast branch reads IsEnabled; in normal mode this call just reapplies
        /// the same binding.
        /// </summary>
        private void TextBlock_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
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

        private void SetColor(TextBlock tb)
        {
            if (tb != null)
            {
                // Assigning Foreground locally replaces any converter binding set earlier in
                // normal mode, and the next normal-mode call installs the binding again.
                if (SystemParameters.HighContrast)//Contrast mode
                {
                    if (tb.IsEnabled)//Normal text color
                        tb.Foreground = SystemColors.WindowTextBrush;
                    else//Greyed out text
                        tb.Foreground = SystemColors.GrayTextBrush;
                }
                else//Normal mode
                {
                    // These bindings name no Source or Path, so each one binds to the block's
                    // DataContext itself, and the converter turns it into a brush using the
                    // parameter string. Heading2Style, Heading3Style and any unlisted tag all pass
                    // PrimaryTextColor, so only Heading1Style uses a different parameter, and
                    // Heading2_1Style skips the converter for plain black. Tag must be non-null
                    // here.
                    if (tb.Tag.ToString() == "Heading1Style")
                    {
                        // H1 color ['Secondary']
                        tb.SetBinding(TextBlock.ForegroundProperty, new Binding
                        {
                            Converter = _TextColorConverter,
                            ConverterParameter = "SecondaryTextColor",
                        });
                    }
                    else if (tb.Tag.ToString() == "Heading2Style")
                    {
                        // H2 color ['Primary']
                        tb.SetBinding(TextBlock.ForegroundProperty, new Binding
                        {
                            Converter = _TextColorConverter,
                            ConverterParameter = "PrimaryTextColor",
                        });
                    }
                    else if (tb.Tag.ToString() == "Heading2_1Style")
                    {
                        // H2 Always black color
                        tb.Foreground = System.Windows.Media.Brushes.Black;
                    }
                    else if (tb.Tag.ToString() == "Heading3Style")
                    {
                        // H3 color
                        tb.SetBinding(TextBlock.ForegroundProperty, new Binding
                        {
                            Converter = _TextColorConverter,
                            ConverterParameter = "PrimaryTextColor"
                        });
                    }
                    else
                    {
                        // Paragraph default color ['Primary']
                        tb.SetBinding(TextBlock.ForegroundProperty, new Binding
                        {
                            Converter = _TextColorConverter,
                            ConverterParameter = "PrimaryTextColor"
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Public, so it can also be called directly. It reaches only blocks that are currently
        /// loaded and listed.
        /// </summary>
        public void HighContrastSettingChanged()
        {
            foreach (TextBlock tb in _listTextBlock)
            {
                SetColor(tb);
            }
        }
    }
}
