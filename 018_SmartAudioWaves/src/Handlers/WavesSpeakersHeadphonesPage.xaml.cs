/*
 * Code-behind for a WPF page that shows the MaxxAudio speaker and headphone effects. The
 * constructor wires the delete, meters and save buttons. Connect then takes a WavesSharedClient
 * and, when Waves is installed, points each control's DataContext at the matching object on its
 * WavesClient. It also removes or hides controls that the installed MaxxAudio 3 or 4 does not
 * support. After Connect, speaker type changes reported by the shared SpeakerProperty swap the
 * speaker image, and button clicks are forwarded to the client's button objects. The tab image and
 * header are supplied through ITabSettings.
 */
namespace SmartAudio.Waves.Handlers
{
    /// <summary>
    /// Interaction logic for WavesSpeakersHeadphonesPage.xaml
    /// </summary>
    public partial class WavesSpeakersHeadphonesPage : SmartAudio.Core.Handler, SmartAudio.Core.Interfaces.ITabSettings
    {
        /// <summary>
        /// Taken from the shared client manager's GlobalObjects in Connect; its SpeakerType changes
        /// drive the speaker image.
        /// </summary>
        private SmartAudio.Core.Client.SpeakerProperty _SpeakerProperty;
        private SmartAudio.Waves.WavesSharedClient _WavesSharedClient;

        /// <summary>
        /// The click handlers attached here all go through _WavesSharedClient, so they rely on
        /// Connect having stored a client first.
        /// </summary>
        public WavesSpeakersHeadphonesPage() : base("Waves Speakers/Headphones Page MaxxAudio Handler")
        {
            InitializeComponent();
            _DeletePresetButton.Click += DeletePresetButton_Click;
            _ShowMetersButton.Click += ShowMetersButton_Click;
            _SaveSettingsButton.Click += SaveSettingsButton_Click;
        }

        public override bool Connect(object objectToConnect)
        {
            try
            {
                // The base connect runs before the type check, so it still runs when the wrong
                // kind of object is passed.
                base.Connect(objectToConnect);
                this._WavesSharedClient = objectToConnect as SmartAudio.Waves.WavesSharedClient;
                if (this._WavesSharedClient == null)
                {
                    // we were not passed a valid WavesSharedClient
                    return false;
                }

                // Connect returns false only when it gets no WavesSharedClient. When Waves is not
                // installed, nothing is bound and true is still returned. An exception part-way
                // through leaves the later controls unbound but also returns true.
                if (SmartAudio.Waves.Client.WavesClient.IsWavesInstalled())
                {
                    // Bind to data
                    this._DescriptionTextBlock.DataContext = this._WavesSharedClient.WavesClient;
                    this._EffectsEnable.DataContext = this._WavesSharedClient.WavesClient.EffectsEnable;

                    // The direct cast throws if EffectsEnable lacks INotifyPropertyChangingEx,
                    // which goes to the catch below and skips all later bindings; the null test
                    // covers only a null EffectsEnable.
                    SmartAudio.Core.Interfaces.INotifyPropertyChangingEx effectEnable = (SmartAudio.Core.Interfaces.INotifyPropertyChangingEx)this._WavesSharedClient.WavesClient.EffectsEnable;
                    if (null != effectEnable)
                    {
                        effectEnable.OnPropertyChanging += EnableButton_OnPropertyChanging;
                    }

                    // The as cast yields null if the entry is of another type, and the subscribe
                    // on the next line then throws into the catch.
                    this._SpeakerProperty = this._WavesSharedClient.SharedWavesClientManager.GlobalObjects["SpeakerProperty"] as SmartAudio.Core.Client.SpeakerProperty;
                    this._SpeakerProperty.SubscribeToPropertyChanges(SpeakerTypeChanged);

                    this._PresetsDroplist.DataContext = this._WavesSharedClient.WavesClient.ProfileSelector;
                    this._DeletePresetButton.DataContext = this._WavesSharedClient.WavesClient.WavesDeletePreset;

                    // MaxxAudio Common
                    this._MaxxBassOn.DataContext = this._WavesSharedClient.WavesClient.MaxxBassOn;
                    this._MaxxBassLevel.DataContext = this._WavesSharedClient.WavesClient.MaxxBassLevel;
                    this._BassBoostOn.DataContext = this._WavesSharedClient.WavesClient.BassBoostOn;
                    // Hidden keeps the checkbox's layout space, unlike the groups removed from
                    // _mainContainer below, which free theirs.
                    if (SmartAudio.Waves.Client.WavesClient.IsMaxxAudio3Installed())
                    {
                        // Hide Bass Boost checkbox, MA3 don't supports this control
                        this._BassBoostOn.Visibility = System.Windows.Visibility.Hidden;
                    }

                    this._MaxxTrebleOn.DataContext = this._WavesSharedClient.WavesClient.MaxxTrebleOn;
                    this._MaxxTrebleLevel.DataContext = this._WavesSharedClient.WavesClient.MaxxTrebleLevel;

                    // MaxxAudio 4
                    if (SmartAudio.Waves.Client.WavesClient.IsMaxxAudio4Installed())
                    {
                        // The MaxxAudio 4 and MaxxAudio 3 dialog checks are independent. With only
                        // MaxxAudio 4 installed, the MA4 group is bound and the MA3 group removed;
                        // with neither installed, both groups are removed.
                        this._Maxx4DialogOn.DataContext = this._WavesSharedClient.WavesClient.MaxxDialogOn;
                        this._MaxxDialogLevel.DataContext = this._WavesSharedClient.WavesClient.MaxxDialogLevel;
                    }
                    else
                    {
                        // Remove dialog effect from MA3 UI, MA3 don't supports this control
                        this._mainContainer.Children.Remove(this._maxxDialogMA4Group);
                    }

                    this._MaxxStereoOn.DataContext = this._WavesSharedClient.WavesClient.MaxxStereoOn;
                    this._MaxxStereoLevel.DataContext = this._WavesSharedClient.WavesClient.MaxxStereoLevel;

                    // MaxxAudio 3
                    if (SmartAudio.Waves.Client.WavesClient.IsMaxxAudio3Installed())
                    {
                        // dialog control
                        this._Maxx3DialogOn.DataContext = this._WavesSharedClient.WavesClient.MaxxDialogOn;
                    }
                    else
                    {
                        // Remove MA3 dialog effect from the UI when MA3 is not installed
                        this._mainContainer.Children.Remove(this._maxxDialogMA3Group);
                    }

                    // MaxxAudio 4
                    if (SmartAudio.Waves.Client.WavesClient.IsMaxxAudio4Installed())
                    {
                        // Space control
                        this._MaxxSpaceOn.DataContext = this._WavesSharedClient.WavesClient.MaxxSpaceOn;
                    }
                    else
                    {
                        // Remove space effect from MA3 UI, MA3 don't supports this controls
                        this._mainContainer.Children.Remove(this._maxxSpaceGroup);
                    }

                    this._MaxxVolumeOn.DataContext = this._WavesSharedClient.WavesClient.MaxxVolumeOn;

                    // Leveler controls (MaxxVolume)
                    this._MaxxLevelerOn.DataContext = this._WavesSharedClient.WavesClient.MaxxLevelerOn;
                    this._MaxxLevelerRadioNormal.DataContext = this._WavesSharedClient.WavesClient.MaxxLevelerNormal;
                    this._MaxxLevelerRadioMidnight.DataContext = this._WavesSharedClient.WavesClient.MaxxLevelerMidnight;

                    // Speaker type
                    this._SpeakerTypeImage.DataContext = this;

                    // Buttons
                    this._ShowMetersButton.DataContext = this._WavesSharedClient.WavesClient.WavesShowMeters;
                    if ((false == SmartAudio.Waves.Client.WavesClient.IsMaxxAudio4Installed()) ||
                        (false == this._WavesSharedClient.WavesClient.IsMetersAppExist))
                    {
                        // Meters button should be hidden if MaxxAudio4 is not installed, or WavesMeters application not found.
                        this._ShowMetersButton.Visibility = System.Windows.Visibility.Hidden;
                    }
                    this._SaveSettingsButton.DataContext = this._WavesSharedClient.WavesClient.WavesSaveSettings;
                }
            }
            catch (System.Exception exc)
            {
                SmartAudio.Core.SmartAudioLog.Log("WavesSpeakersHeadphonesPage::Connect()", SmartAudio.Core.Severity.Error, "Initialization failed ", exc);
            }

            return true;
        }

        /// <summary>
        /// Picks the speaker image from the output mode. The checks run in order and the first
        /// match wins, so Torritix and Pelbenia take precedence over the generic external and
        /// headphone modes. When no mode matches, the internal speakers image set first is kept.
        /// When lookup fails, null is returned.
        /// </summary>
        public System.Windows.Style WavesSpeakerTypeStyle
        {
            get
            {
                System.Windows.Style style = null;
                try
                {
                    // Application.FindResource throws for an unknown key, and the catch below
                    // handles it. If this first lookup fails, the result is null; if a later one
                    // fails, the internal speakers style fetched here is kept.
                    style = (System.Windows.Style)System.Windows.Application.Current.FindResource("WavesInternalSpeakersImage");
                    if (this._WavesSharedClient.WavesClient.OutputModeSelector.AreTorritixSpeakersSelected)
                    {
                        style = (System.Windows.Style)System.Windows.Application.Current.FindResource("WavesTorritixSpeakersImage");
                    }
                    else if (this._WavesSharedClient.WavesClient.OutputModeSelector.ArePelbeniaHeadphonesSelected)
                    {
                        style = (System.Windows.Style)System.Windows.Application.Current.FindResource("WavesPelbeniaHeadphonesImage");
                    }
                    else if (this._WavesSharedClient.WavesClient.OutputModeSelector.AreExternalSpeakersSelected)
                    {
                        style = (System.Windows.Style)System.Windows.Application.Current.FindResource("WavesExternalSpeakersImage");
                    }
                    else if (this._WavesSharedClient.WavesClient.OutputModeSelector.AreHeadphonesSelected)
                    {
                        style = (System.Windows.Style)System.Windows.Application.Current.FindResource("WavesHeadphonesImage");
                    }
                    else if (this._WavesSharedClient.WavesClient.OutputModeSelector.AreInternalSpeakersSelected)
                    {
                        style = (System.Windows.Style)System.Windows.Application.Current.FindResource("WavesInternalSpeakersImage");
                    }
                }
                catch (System.Exception exc)
                {
                    SmartAudio.Core.SmartAudioLog.Log("WavesSpeakerTypeStyle", SmartAudio.Core.Severity.Error, exc);
                }

                return style;
            }
        }

        private void SpeakerTypeChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only SpeakerType changes from the stored SpeakerProperty recompute the image; each
            // recompute reads the output mode selector again and repeats the resource lookups.
            if( sender == this._SpeakerProperty && e.PropertyName == "SpeakerType")
            {
                this._SpeakerTypeImage.Style = this.WavesSpeakerTypeStyle;
            }
        }

        private bool EnableButton_OnPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            // Each time the subscribed EffectsEnable raises OnPropertyChanging, this shows the
            // notice over the main window and returns false to the raiser.
            SmartAudio.Core.Shared.SAMessageBox.Show(this._WavesSharedClient.ClientManager.MainWindow, "MaxxAudio supports stereo only and doesn't support 192KHz sample rate.");
            return false;
        }

        private void LevelerNormalRadioButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Each leveler radio button passes its own mode to its own object: Normal sends
            // LM_ST_Actual and Midnight sends LM_ST_Night.
            this._WavesSharedClient.WavesClient.MaxxLevelerNormal.OnButtonClicked(MaxxAudioWrapperLib.eLevelerMode.LM_ST_Actual);
        }

        private void LevelerMidnightRadioButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this._WavesSharedClient.WavesClient.MaxxLevelerMidnight.OnButtonClicked(MaxxAudioWrapperLib.eLevelerMode.LM_ST_Night);
        }

        private void DeletePresetButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Forwards to the client's delete-preset object, which carries out the action.
            this._WavesSharedClient.WavesClient.WavesDeletePreset.OnButtonClicked();
        }

        private void ShowMetersButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this._WavesSharedClient.WavesClient.WavesShowMeters.OnButtonClicked();            
        }

        private void SaveSettingsButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this._WavesSharedClient.WavesClient.WavesSaveSettings.OnButtonClicked();
        }

        public System.Windows.Style TabImageStyle
        {
            get
            {
                // Uses the page's own FindResource, which searches the element tree and then the
                // application resources and throws if the key is absent. The as cast gives null
                // only if the resource found is not a Style. MaxxAudio 3 takes precedence, and any
                // other install gets the MaxxAudio 4 logo.
                if (SmartAudio.Waves.Client.WavesClient.IsMaxxAudio3Installed())
                {
                    return FindResource("WavesMaxxAudio3LogoType") as System.Windows.Style;
                }
                return FindResource("WavesMaxxAudio4LogoType") as System.Windows.Style;
            }
        }

        /// <summary>
        /// The tab's header: the shared client's text for the speakers and headphones page.
        /// </summary>
        public string HeaderName
        {
            // Empty before Connect, or after Connect was handed something other than a
            // WavesSharedClient, since that leaves the field null.
            get { return this._WavesSharedClient == null ? "" : this._WavesSharedClient.HeaderText; }
        }
    }
}
