using System;
using System.Windows;
using SmartAudio.Core;
using SmartAudio.Waves.Client;
using SmartAudio.Waves.Resources;

namespace SmartAudio.Waves.Handlers
{
    /// <summary>
    /// This class creates the handling logic for the text info block,
    /// the config info logo, the saved settings library and the
    /// effects enable checkbox control
    /// </summary>
    public partial class WavesMainPage : Handler
    {

        #region Constructor

        public WavesMainPage()
            : base("Waves Main Page MaxxAudio Handler")
        {
            InitializeComponent();

            _PlaySampleButton.Click += new RoutedEventHandler(PlaySampleButton_Click);
        }

        #endregion

        #region Private data members

        /// <summary>
        /// Reference to the object that wants to connect to this handler
        /// </summary>
        private WavesSharedClient _WavesSharedClient;

        #endregion

        #region Handler members

        /// <summary>
        /// This class connects various data sources with the WPF controls
        /// </summary>
        public override bool Connect(object objectToConnect)
        {

            try
            {
                base.Connect(objectToConnect);

                _WavesSharedClient = objectToConnect as WavesSharedClient;

                // Any object other than a WavesSharedClient is rejected here, before any data
                // context is set.
                if (_WavesSharedClient == null)
                {
                    return false;
                }

                // When Waves is not installed no control receives a data context and Connect
                // reports failure, so the page stays unbound.
                if (WavesClient.IsWavesInstalled())
                {
                    _DescriptionTextBlock.DataContext = _WavesSharedClient.WavesClient;
                    _EffectsEnable.DataContext = _WavesSharedClient.WavesClient.EffectsEnable;
                    _PresetsLabel.DataContext = _WavesSharedClient.WavesClient;
                    _PresetsDroplist.DataContext = _WavesSharedClient.WavesClient.ProfileSelector;
                    _PlaySampleButton.DataContext = _WavesSharedClient.WavesClient.WavesPlaySample;
                    // The logo binds to this page rather than the client because its style comes
                    // from the WavesLogoStyle property below.
                    _LogoImage.DataContext = this;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // A failure during binding is only logged; the method still returns true, so a
                // partly bound page is reported as connected.
                SmartAudioLog.Log("WavesMainPage::Connect()", Severity.Error, "Initialization failed", ex);
            }

            return true;
        }
        #endregion

        public Style WavesLogoStyle
        {
            get
            {
                // MaxxAudio 3 gets its own logo style; every other installation falls back to the
                // MaxxAudio 4 logo.
                if (WavesClient.IsMaxxAudio3Installed())
                {
                    return (Style)Application.Current.FindResource("WavesMaxxAudio3LogoType");
                }

                return (Style)Application.Current.FindResource("WavesMaxxAudio4LogoType");
                
            }
        }

        #region Windows UI controls EventHandlers

        /// <summary>
        /// Handler of Sample button click event
        /// </summary>
        private void PlaySampleButton_Click(object sender, RoutedEventArgs e)
        {
            // Relies on Connect having set the shared client; a click before a successful Connect
            // would find it null.
            _WavesSharedClient.WavesClient.WavesPlaySample.OnButtonClicked();
        }

        #endregion

    }
}
