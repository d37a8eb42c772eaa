using System;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Torritix.Client;
using System.Resources;

namespace SmartAudio.Torritix.Handlers
{
    /// <summary>
    /// Interaction logic for RestoreDefaultsHandler.xaml
    /// </summary>
    public partial class RestoreDefaultsHandler : Handler
    {
        /// <summary>
        /// Contains Some AdditionalGUI Settings.
        /// E.g Style of the UI, Template of the UI.
        /// </summary>
        TorritixRestoreDefaultsClient _restoreDefaultsClient;
        /// <summary>
        /// Constructor
        /// </summary>
        public RestoreDefaultsHandler() : base(AvailableTorritixHandlers.RestoreDefaultsHandler)
        {
            // InitializeComponent must run first because it assigns _restoreDefaultsButton from
            // the XAML.
            InitializeComponent();
            _restoreDefaultsButton.Click += new RoutedEventHandler(RestoreDefaultsButton_Click);
        }

        /// <summary>
        /// This method gets when application is Initialized
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The code below reads _restoreDefaultsClient, which only Connect sets. Connect must
            // have succeeded before the template is applied.
            base.OnApplyTemplate();
            //Applying GUI Settings - Style
            if (_restoreDefaultsClient.AdditionalGUISettings.Style != null)
            {
                Style = _restoreDefaultsClient.AdditionalGUISettings.Style;
            }
            //Applying GUI Settings - Template
            if (_restoreDefaultsClient.AdditionalGUISettings.Template != null)
            {
                Template = _restoreDefaultsClient.AdditionalGUISettings.Template;
            }
        }
        /// <summary>
        /// Called when the Handler is first loaded and mapped to the Corespoding clients.
        /// </summary>
        public override bool Connect(object objectToConnect)
        {
            try
            {
                // The base Connect always runs first. The result is false only when the object is
                // not a TorritixRestoreDefaultsClient. An exception is logged and still gives
                // true.
                base.Connect(objectToConnect);

                //Use the Base class Connect Function to Get the client and Check whether the Client Type is a valid Type.
                _restoreDefaultsClient = objectToConnect as TorritixRestoreDefaultsClient;
                if (_restoreDefaultsClient == null) return false;

            }
            catch (Exception ex) { SmartAudioLog.Log("RestoreDefaultsHandler::Connect", Severity.WARNING, ex); }
            return true;
        }
        /// <summary>
        /// Event Raised when button is clicked.
        /// It will Restore the Undefault settings.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RestoreDefaultsButton_Click(object sender, RoutedEventArgs e)
        {
            // The restore is asked of the client manager, not of this client. Exceptions are
            // logged, so a failed restore does not leave the click handler.
            try
            {
                //Call AudioClient Restore to Default
                _restoreDefaultsClient.ClientManager.RestoreToDefaults();

            }
            catch (Exception ex) { SmartAudioLog.Log("RestoreDefaultsHandler::RestoreDefaultsButton_Click", Severity.ERROR, ex); }
        }
    }
}

namespace SmartAudio.Torritix.Client
{
    /// <summary>
    /// Client of RestoreDefaults.
    /// </summary>
    public class TorritixRestoreDefaultsClient : AudioClient
    {
        // Additional GUI settings (style and template) for the handler.
        public AdditionalGUISettings _additionalGUISettings;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="audioFactory"></param>
        public TorritixRestoreDefaultsClient(CxHDAudioAPILib.CxHDAudioFactory audioFactory)
            : base("Restore Defaults Client", audioFactory)
        {
            // UniqueID repeats the name passed to the base constructor.
            UniqueID = "Restore Defaults Client";
            IsRootItem = true;  // This Client Does not have parent client.  
            _additionalGUISettings = new AdditionalGUISettings();
        }
        /// <summary>
        /// Initialize of the Class.
        /// </summary>
        public override bool Initialize()
        {
            // There is nothing to set up, so initialization always reports success.
            return true;
        }
        /// <summary>
        /// Get Additional GUI Settings for Restore Defaults
        /// </summary>
        public AdditionalGUISettings AdditionalGUISettings
        {
            get { return _additionalGUISettings; }
        }
        /// <summary>
        /// Header text for Restore Defaults.
        /// </summary>
        public override string HeaderText
        {
            get { return Localization.Properties.Resources.SA_MENU_RestoreDefaults; }
        }

	}

}
