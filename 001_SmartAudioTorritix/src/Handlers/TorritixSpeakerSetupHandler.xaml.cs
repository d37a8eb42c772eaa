/*
 * Binds a speaker setup page to a TorritixSpeakerSetupClient. Connect stores the client, removes
 * panels that do not apply, and asks the client to refresh its selection and speaker visibility.
 * It then points each control's DataContext at the matching selector or at the client itself. A
 * registry check for MaxxAudio decides which panels stay, and its answer is cached in a static
 * field for the life of the process. A shared SpeakerProperty object from the client manager's
 * global objects drives the speaker-type image: each SpeakerType change notification re-evaluates
 * SpeakerStyle. Button and checkbox clicks go to the client, and a jack setup request from the
 * client asks the parent container to activate this page.
 */
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Core.WinSDKHelpers;
using System;
using System.Windows;
using System.ComponentModel;
using SmartAudio.Torritix.Client;
using System.Windows.Controls;

namespace SmartAudio.Torritix.Handlers
{
	/// <summary>
	/// Interaction logic for TorritixSpeakerSetupHandler.xaml
	/// </summary>
	public partial class TorritixSpeakerSetupHandler : SmartAudio.Core.Handler
	{
        const string _CallarioMaxxKey = @"Software\Callario\Maxx";
        const string _MAType = "MAType";
        /// <summary>
        /// Tri-state cache: -1 means not yet read, 1 means installed, 0 means not installed.
        /// </summary>
        private static int _IsMaxxAudioInstalled = -1;
        
        /// <summary>
        /// Taken from the global objects in Connect; SpeakerStyle and SpeakerTypeChanged both read
        /// it.
        /// </summary>
        private SpeakerProperty _SpeakerProperty;

		public TorritixSpeakerSetupHandler()
            : base("Torritix SpeakerSetup Handler")
		{
			InitializeComponent();

			// These handlers are wired here, but they act on _speakerSetupObject, which only
			// Connect sets.
			_testButton.Click += new RoutedEventHandler(TestButton_Click);
			_spreading.Click += new RoutedEventHandler(SpreadingCheckBox_Click);
		}

		TorritixSpeakerSetupClient _speakerSetupObject;

        public override bool Connect(object objectToConnect)
        {
            try
            {
                base.Connect(objectToConnect);

                this._speakerSetupObject = objectToConnect as TorritixSpeakerSetupClient;
                if (_speakerSetupObject == null) return false;

                // Runs before any DataContext is assigned; the removed panels are only detached
                // from _mainContainer, and their bindings are still set below.
                HideIrrelevantControls();

                // The client's state is refreshed before binding, so the controls show current
                // values as soon as they receive their DataContext.
                _speakerSetupObject.UpdateCurrentSelection();
                _speakerSetupObject.UpdateSpeakerVisibility();

                _availableSpeakerSetups.DataContext = _speakerSetupObject.SpeakerSetupSelector;
                _testButton.DataContext = _speakerSetupObject.SpeakerSetupSelector;
                 
                // The individual speaker controls bind to the client itself rather than to one of
                // its selectors.
                _leftRear.DataContext = _speakerSetupObject;
                _rightRear.DataContext = _speakerSetupObject;
                _subWoofer.DataContext = _speakerSetupObject;
                _center.DataContext = _speakerSetupObject;
                _spreading.DataContext = _speakerSetupObject.SpeakerSpreading;
                _speakerSetupObject.OnActivateJackSetup += new ActivateJackSetupPageHandler(_speakerSetupObject_OnActivateJackSetup);
                
                _SpeakerTypeDroplist.DataContext = _speakerSetupObject.SpeakerTypeSelector;
                _SpeakerSizeDroplist.DataContext = _speakerSetupObject.SpeakerSizeSelector;
                _SpeakerModelDroplist.DataContext = _speakerSetupObject.SpeakerModelSelector;
                _HeadphoneModelDroplist.DataContext = _speakerSetupObject.HeadphoneModelSelector;

                _SpeakerProperty = _speakerSetupObject.ClientManager.GlobalObjects["SpeakerProperty"] as SpeakerProperty;
                _SpeakerProperty.SubscribeToPropertyChanges(new PropertyChangedEventHandler(SpeakerTypeChanged));
                // The image style is set once here from the current type, and after that only by
                // SpeakerTypeChanged.
                _SpeakerTypeImage.Style = SpeakerStyle;

            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("TorritixSpeakerSetupHandler::Connect()", Severity.Error, "Failed to initialize handler", ex);
            }

            // Returns true even if setup threw partway; false comes only from a non-matching
            // object above.
            return true;
        }

        private void HideIrrelevantControls()
        {
            // With MaxxAudio present the speaker setup group is dropped; otherwise the mode group
            // and the speaker type image are dropped.
            if (IsMaxxAudioInstalled())
            {
                _mainContainer.Children.Remove(_SpeakerSetUpGroup);
            }
            else
            {
                _mainContainer.Children.Remove(_SpeakerModeGroup);
                _mainContainer.Children.Remove(_SpeakerTypeImage);
            }
        }

        static public bool IsMaxxAudioInstalled()
        {
            // The registry is read only on the first call; later calls return the cached answer
            // even if the registry value changes.
            if (_IsMaxxAudioInstalled == -1)
            {
                // Starts empty, which matches none of the three accepted values.
                string MAType = "";
                RegistryUtils.ReadString(Microsoft.Win32.RegistryHive.LocalMachine, _CallarioMaxxKey, _MAType, ref MAType);
                // Only the exact strings MA3, MA4 or MVP count; for example MA2 or lower-case ma3
                // caches 0.
                _IsMaxxAudioInstalled = (MAType == "MA3" || MAType == "MA4" || MAType == "MVP") ? 1 : 0;
            }
            return _IsMaxxAudioInstalled == 1;
        }

        public Style SpeakerStyle
        {
            get
            {
                // Stays null only if the first resource lookup throws; after that the default
                // below holds unless a branch replaces it.
                Style style = null;
                try
                {
                    //Always set INTERNAL style as default
                    style = (Style)Application.Current.FindResource("WavesInternalSpeakersImage");

                    if (_SpeakerProperty.SpeakerType == SpeakerProperty.eSpeakerTypes.CustomSpeakers) //Unknown value should not cause image change.
                    {
                        style = (Style)Application.Current.FindResource("WavesTorritixSpeakersImage");
                    }
                    else if (_SpeakerProperty.SpeakerType == SpeakerProperty.eSpeakerTypes.CustomHeadphones)
                    {
                        style = (Style)Application.Current.FindResource("WavesSkullcandyHeadphonesImage");
                    }
                    else if (_SpeakerProperty.SpeakerType == SpeakerProperty.eSpeakerTypes.ExternalSpeakers)
                    {
                        style = (Style)Application.Current.FindResource("WavesExternalSpeakersImage");
                    }
                    else if (_SpeakerProperty.SpeakerType == SpeakerProperty.eSpeakerTypes.Headphones)
                    {
                        style = (Style)Application.Current.FindResource("WavesHeadphonesImage");
                    }
                    else if (_SpeakerProperty.SpeakerType == SpeakerProperty.eSpeakerTypes.InternalSpeakers)
                    {
                        // This is the same resource as the default, so the branch only makes the
                        // mapping explicit.
                        style = (Style)Application.Current.FindResource("WavesInternalSpeakersImage");
                    }
                }
                catch (Exception e)
                {
                    // On a failed lookup the error is logged, and the style keeps whatever was
                    // last assigned.
                    SmartAudioLog.Log("WavesSpeakerTypeStyle", Severity.Error, e);
                }

                return style;
            }
        }

        void SpeakerTypeChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to SpeakerType notifications from the shared property object; other
            // senders and properties are ignored.
            if (sender == _SpeakerProperty && e.PropertyName == "SpeakerType")
            {
                _SpeakerTypeImage.Style = SpeakerStyle;
            }
        }

        void _speakerSetupObject_OnActivateJackSetup()
        {
            // Activation happens only when the direct parent implements IActivateControl;
            // otherwise the request is dropped.
            if (this.Parent is IActivateControl)
            {
                IActivateControl parent = (IActivateControl)this.Parent;
                parent.ActivateHandler(this);
            }
        }

        void TestButton_Click(object sender, RoutedEventArgs e)
        {
            _speakerSetupObject.TestButtonClicked();
        }

        void SpreadingCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Click is raised after the checkbox toggles, so this passes the new state to the
            // client.
            _speakerSetupObject.UpdateSpreadingOption(_spreading.IsChecked.Value);
        }
    }
}
