/*
 * Shows a tab that lists the information entries of an InformationPageClient as centered rows, and
 * has a link button that opens a web address. Connect passes the AudioClient held by the base
 * class to OnInitializeHandler. That method casts it to InformationPageClient, builds the rows,
 * binds the page, the system-tray check box and the product name to the client, applies styles
 * from resources and wires up the link button. Refresh rebuilds the rows and raises a change
 * notice for ProductName. Each step catches its own errors and logs them to SmartAudioLog instead
 * of throwing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Diagnostics;
using SmartAudio.Core;
using SmartAudio.Core.Audio;
using SmartAudio.Core.Client;
using SmartAudio.Localization;
using SmartAudio.Talledex.Controls;

namespace SmartAudio.Talledex.Client.InformationPage
{
    /// <summary>
    /// Interaction logic for InformationPageHandler.xaml
    /// </summary>
    public partial class InformationPageHandler : SmartAudio.Core.Audio.Controls.TabHandler
    {
        /// <summary>
        /// Only OnInitializeHandler sets this, so it stays null until a compatible client is
        /// connected; a Refresh before then throws and ends in its catch block.
        /// </summary>
        private InformationPageClient _informationPageClient;

        public InformationPageHandler()
            : base ("Information Page", "InformationTab")
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.InformationPage.InformationPageHandler.InformationPageHandler()", Severity.Error, ex);
            }
        }

        private void _createInformationTable()
        {
            try
            {
                // Clearing first lets Refresh call this again without duplicating rows; one row is
                // then added per entry of Information, in its enumeration order.
                this._informationContainer.Children.Clear();
                foreach (var item in this._informationPageClient.Information)
                {
                    this._informationContainer.Children.Add(this.AddInformationLine(item.Key, item.Value));
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.InformationPage.InformationPageHandler._createInformationTable()", Severity.Error, ex);
            }
        }


        public bool OnInitializeHandler(object sender, AudioClient audioClient)
        {
            try
            {
                // A client of any other type casts to null, so the method returns false before
                // anything is bound; once past this check it returns true even if a later step
                // throws and is logged.
                this._informationPageClient = audioClient as InformationPageClient;

                if (_informationPageClient == null)
                {
                    return false;
                }

                this._createInformationTable();

                this.DataContext = this._informationPageClient;

                // The check box binds to its own sub-client rather than to the page client.
                this._systemTrayOption.DataContext = this._informationPageClient.SystemTrayOptionClient;
                // FindResource throws when a key is missing, which jumps to the catch block and
                // skips every later step, including wiring the link button.
                this._systemTrayOption.Style = this.FindResource("InformationCheckBox") as Style;

                this._urlNavigator.Click += new RoutedEventHandler(_urlNavigator_Click);
                this._headsetInfo.Style = this.FindResource("HeadsetInfoStyle") as Style;
                this._copyRightInfo.Style = this.FindResource("CopyrightTextStyle") as Style;
                this._urlNavigator.Style = this.FindResource("TalledexUrlStyle") as Style;
                this._productName.DataContext = this._informationPageClient;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.InformationPage.InformationPageHandler.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", ex);
            }

            return true;
        }

        void _urlNavigator_Click(object sender, RoutedEventArgs e)
        {
            // Process.Start hands the address to the shell, so a web address opens in the default
            // browser.
            Process.Start(this._informationPageClient.TalledexUrl);
        }

        /// <summary>
        /// Builds one row: a horizontal panel centered in the container, holding a styled border
        /// with a 130-unit left margin around the value as white text, 252 units wide and wrapping.
        /// </summary>
        private UIElement AddInformationLine(string name, string value)
        {
            var outerContainer = new StackPanel {Orientation=Orientation.Horizontal, HorizontalAlignment=HorizontalAlignment.Center} ;            

            var informationValue = new TextBlock {
                                    Foreground = Brushes.White,
                                    HorizontalAlignment = HorizontalAlignment.Left,
                                    VerticalAlignment = VerticalAlignment.Center,
                                    TextWrapping = TextWrapping.Wrap,
                                    FontSize=12,
                                    Text=value,
                                    Width=252
                                };

            var informationItemBorder = new Border
            {
                Margin = new Thickness(130,0,0,0),
                Style = this.FindResource("InformationBackground") as Style,
                Child = informationValue                
            };

            outerContainer.Children.Add(informationItemBorder);
            // A minimum height of 23 keeps one line of height even for an empty value, while
            // longer values wrap and make the border taller.
            informationItemBorder.MinHeight = 23;
            outerContainer.Margin = new Thickness(12);
            return outerContainer;
        }

        public override bool Connect(object objectToConnect)
        {
            base.Connect(objectToConnect);
            // Initialization runs on every connect with the client the base class has stored; its
            // false result is ignored, so Connect returns true regardless.
            this.OnInitializeHandler(this, this.AudioClient);

            return true;
        }

        public override void Refresh()
        {
            try
            {
                this._createInformationTable();
                // The data context object is unchanged, so bindings to ProductName reread the
                // value only because of this notice.
                _informationPageClient.FirePropertyChanged("ProductName");
            }
            catch (Exception e)
            {

                SmartAudioLog.Log("SmartAudio.Talledex.Client.InformationPage.InformationPageHandler.Refresh()", Severity.Error, e);
            }
            
        }
    }
}
