/*
 * Hosts handlers as tabs in a fixed-size main window. Connect sets the branding image index, wires
 * the minimize and close buttons, and registers mediator callbacks that relabel tabs on a language
 * change and switch tabs when one is unavailable. CreateChildItem wraps each handler in a styled
 * tab item. Every selection change shrinks the header font until all tabs fit in one row. The
 * about button opens AboutSRS for the current audio client.
 */
#region

using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

using SmartAudio.Core;
using SmartAudio.Core.Controls;
using SmartAudio.Core.Handlers.Containers;
using SmartAudio.Core.Interfaces;
using SmartAudio.HP.Client;
using SmartAudio.HP.Client.ListeningExperience;
using SmartAudio.Briveria.Core.Resources.Themes.Templates.Controls;
using SmartAudio.ZALMETOR.Client.ListeningExperience;

using Mediator = SmartAudio.Core.Mediator;

#endregion

namespace SmartAudio.HP
{
    public partial class MainWindow : IHandlerContainer<SmartAudioTabItem>
    {
        /// <summary>
        /// Passes the handler name and a 776 by 560 bounding rect to the base. MainContainerControl
        /// is assigned only after InitializeComponent, because _mainTab does not exist before that
        /// call.
        /// </summary>
        public MainWindow() : base("Main Window Handler", new Rect(0, 0, 776, 560))
        {
            this.InitializeComponent();
            this.MainContainerControl = this._mainTab;
            SmartAudioLog.Log("SmartAudio.HP:MainWindow()", Severity.Debug, String.Format("FontFamily={0}", GlobalDefinitions.FontFamily));
        }

        private const int _defaultFontSize = 19;
        private const int _tabPaddingSize = 35;  
        private const int _maxTabSizeTotal = 761;         //Max total tab size we can display without scroll buttons

        /// <summary>
        /// Searches downward for a font size at which all headers fit. Each pass measures every
        /// header, adds 35 px of padding, and pins the tab's width to that value. Example: four
        /// headers each 160 px wide at size 19 give 4 × 195 = 780 &gt; 761, so the loop retries at
        /// 18. Only the final size is applied to the items' FontSize.
        /// </summary>
        private void mainTab_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // With two or fewer tabs, nothing is measured or resized.
                if (_mainTab.Items.Count <= 2)
                {
                    SmartAudioLog.Log("SmartAudio.HP:mainTab_OnSelectionChanged()", Severity.Debug, "All main tabs are not available");
                    return;
                }

                double newPadding;
                // The value starts one above the default because the do-loop decrements before
                // measuring, so the first pass uses 19.
                double newFontSize = _defaultFontSize + 1;
                do
                {
                    newFontSize--;
                    newPadding = 0;
                    for (int i = 0; i < _mainTab.Items.Count; i++)
                    {
                        // Items built by CreateChildItem are SmartAudioHPTabItem. Any other item
                        // yields null here, and the resulting exception is caught and logged
                        // below.
                        var headerTxt = ((_mainTab.Items[i] as SmartAudioHPTabItem).Header);
                        var desiredHeaderTxt = headerTxt.ToString();
                        var formattedText = new FormattedText(desiredHeaderTxt,
                                                              Thread.CurrentThread.CurrentCulture,
                                                              FlowDirection.LeftToRight,
                                                              new Typeface(GlobalDefinitions.FontFamily),
                                                              newFontSize,
                                                              Brushes.White);

                        var newWidth = formattedText.Width + _tabPaddingSize;
                        newPadding += newWidth;
                        ((TabItem)_mainTab.Items[i]).MinWidth = newWidth;
                        ((TabItem)_mainTab.Items[i]).MaxWidth = newWidth;
                        ((TabItem)_mainTab.Items[i]).Width = newWidth;
                    }
                } while (newPadding > _maxTabSizeTotal);

                for (int i = 0; i < _mainTab.Items.Count; i++)
                {
                    (_mainTab.Items[i] as SmartAudioHPTabItem).FontSize = newFontSize;
                }
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("SmartAudio.HP:mainTab_OnSelectionChanged()", Severity.Error, exc);
            }
            // The routed event is marked handled even after a logged error, so ancestor elements
            // never receive it.
            e.Handled = true;
        }

        /// <summary>
        /// Relabels tabs by fixed position, with Volume always at index 0. When the plugin type is
        /// None, there is no listening tab, so recording and advanced land at indexes 1 and 2.
        /// Otherwise they land at 2 and 3 after the listening tab. An index out of range throws and
        /// is only logged.
        /// </summary>
        private void UpdateLanguage()
        {
            try
            {
                ((TabItem)_mainTab.Items[0]).Header = HpLocalizableStrings.NamedStrings.Volume;
                int index = 2;
                if (EnhancementPlugin.PluginType == EnhancementPlugin.EnhancementType.None)
                {
                    index = 1;
                } 
                else
                {
                    ((TabItem)_mainTab.Items[1]).Header = HpLocalizableStrings.NamedStrings.ListeningExperience;
                }
                ((TabItem)_mainTab.Items[index]).Header = HpLocalizableStrings.NamedStrings.RecordingExperience;
                ((TabItem)_mainTab.Items[index + 1]).Header = HpLocalizableStrings.NamedStrings.AdvancedSettings;
            } 
            catch (Exception exc)
            {
                SmartAudioLog.Log("SmartAudio.HP:UpdateLanguage()", Severity.Error, exc);
            }
        }

        /// <summary>
        /// A value of -1 hides the branding background and falls back to tab 0. Any other value
        /// shows the background and selects that tab.
        /// </summary>
        private void ChangeSelectedTab(int tabIndex)
        {
            if (tabIndex != -1)
            {
                this._brandingBackground.Visibility = Visibility.Visible;
                _mainTab.SelectedIndex = tabIndex;
                return;
            }

            this._brandingBackground.Visibility = Visibility.Collapsed;
            _mainTab.SelectedIndex = 0;
        }

        /// <summary>
        /// Releases mouse capture and sends a non-client left-button-down at the caption hit-test
        /// to the application's main window, so Windows starts its normal drag-to-move loop.
        /// </summary>
        public void MoveWindow(object sender, MouseButtonEventArgs e)
        {
            GlobalDefinitions.ReleaseCapture();
            GlobalDefinitions.SendMessage(new WindowInteropHelper(Application.Current.MainWindow).Handle, GlobalDefinitions.WM_NCLBUTTONDOWN, GlobalDefinitions.HT_CAPTION, 0);
        }


        /// <summary>
        /// The base connection runs first, and its result is returned unchanged. Branding, button
        /// handlers and mediator registrations are then added on each call.
        /// </summary>
        public override bool Connect(Object objectToConnect)
        {
            var connect = base.Connect(objectToConnect);

            _branding.DataContext = GetBrandingImage();
            if (ClientManager.Instance.Configuration.UseHPLogo)
                _brandingText.Visibility = Visibility.Visible;

            _minimize.Click += _minimize_Click;
            _close.Click += _close_Click;

            ClientManager.Instance.Mediator.Register(Mediator.Messages.UpdateLanguageInItem, param => UpdateLanguage());

            // The message parameter must be a boxed Int32. Any other type makes this cast throw
            // inside the callback.
            ClientManager.Instance.Mediator.Register(Mediator.Messages.NotAvailableTab, (param) => ChangeSelectedTab((Int32)param));

            return connect;
        }

        private void _close_Click(object sender, RoutedEventArgs e)
        {
            Fire_OnCloseWindow(this);
        }

        private void _minimize_Click(object sender, RoutedEventArgs e)
        {
            Fire_OnMinimizeWindow(this);
        }

        /// <summary>
        /// If a step throws, the error is logged and the partly configured item is returned. The
        /// result is null only if construction itself failed.
        /// </summary>
        public override SmartAudioTabItem CreateChildItem(Handler handler)
        {
            SmartAudioHPTabItem tabItem = null;

            try
            {
                tabItem = new SmartAudioHPTabItem();
                tabItem.BorderThickness = new Thickness(0);
                tabItem.FocusVisualStyle = null;
                tabItem.AudioClient = handler.AudioClient;
                tabItem.Header = handler.DisplayName;
                tabItem.Content = handler;

                // FindResource throws when no "SmartTabItem" resource is found, and that exception
                // lands in the catch below.
                tabItem.Style = FindResource("SmartTabItem") as Style;

            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("SmartAudio.HP:CreateChildItem()", Severity.Error, exc);
            }

            return (tabItem);
        }

        public override bool OnApplyStyles()
        {
            return base.OnApplyStyles();
        }

        private void AboutButtonClicked(object sender, RoutedEventArgs e)
        {
            // The about dialog is not shown when the IXVEVO logo configuration is active.
            if (ClientManager.Instance.Configuration.UseHPLogo)
                return;

            try
            {
                // Setting Owner ties the dialog to this window. ShowDialog then blocks until the
                // dialog closes.
                var aboutSrs = new AboutSRS(AudioClient) { Owner = Window.GetWindow(this) };
                aboutSrs.ShowDialog();
            }

            catch (Exception exc)
            {
                SmartAudioLog.Log("SmartAudio.HP:AboutButtonClicked()", Severity.Error, exc);
            }
        }

        /// <summary>
        /// The returned int feeds the _branding element's binding. When none of the earlier checks
        /// match, the value comes from DTS.DTSClient.IsDtsinstalled with the I2S codec flag.
        /// </summary>
        private int GetBrandingImage()
        {
            // Order matters here: the IXVEVO logo check wins over the BandO skin check, and that
            // wins over the DTS check.
            if (ClientManager.Instance.Configuration.UseHPLogo)
            {
                return 5;
            }

            if (ClientManager.Instance.Configuration.DefaultSkin == "SmartAudio.HP.BandO")
            {
                if (ClientManager.Instance.Configuration.EnableBandOBranding) return 4;
                // For the BandO skin without its branding enabled, UseAlternateSkinImages selects
                // 3; otherwise the result is 1.
                return !ClientManager.Instance.Configuration.UseAlternateSkinImages ? 1 : 3;
            }

            return DTS.DTSClient.IsDtsinstalled(GlobalDefinitions.IsI2SCodecEnabled);
        }
    }
}
