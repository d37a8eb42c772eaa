/*
 * Shows and drives one page that combines playback enhancement settings with microphone noise
 * suppression settings. The playback side covers enhancements on or off, a music, voice or movie
 * mode and a list of output devices; the recording side covers noise cancellation, single or
 * multiple voices, inbound noise reduction, a microphone list and the streaming mode. Connect must
 * run first: it sets bindings, registers mediator callbacks, and then fills both device lists from
 * the endpoint enumerator and the driver. User changes go to the driver or the enhancement object
 * and then signal a flow event to other processes through _flowIpc. An incoming flow event is
 * replayed onto the controls with _flowUpdate set, so the playback handlers do not signal it back.
 * _updateOk is cleared while UpdateRecordSetting copies driver state onto the controls.
 */
namespace SmartAudio.ZALMETOR.Client.ListeningExperience
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using CxHDAudioAPILib;
    using SmartAudio.Core;
    using SmartAudio.Core.Client;
    using SmartAudio.Core.Mediator;
    using SmartAudio.Core.Utilities;
    using SmartAudio.ZALMETOR.Client.MixerPage;
    using SmartAudio.SoundResearch;
    using SmartAudio.Localization.Properties;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;
    using Action = System.Action;
    using ApplicationController = SmartAudio.HP.ApplicationController;
    using HpLocalizableStrings = SmartAudio.HP.HpLocalizableStrings;
    using Mediator = SmartAudio.Core.Mediator;

    public partial class AudioEnhancementHandler : Handler
    {
        /// <summary>
        /// Backing store for ExternalMicIsActive, default false. UpdateRecordingDevice and
        /// comboSspDevice_SelectionChanged set it. NoiseCancel_Checked reads it to choose the
        /// number it remembers when noise cancellation is turned off.
        /// </summary>
        public static readonly DependencyProperty ExternalMicIsActiveProperty = DependencyProperty.Register("ExternalMicIsActive", typeof(bool), typeof(AudioEnhancementHandler), new PropertyMetadata(false));
        /// <summary>
        /// Backing store for MonoMicIsActive, default false. It is set only in
        /// UpdateRecordingDevice, from the audio factory's IsMonoMic, when the default
        /// noise-suppression microphone is found.
        /// </summary>
        public static readonly DependencyProperty MonoMicIsActiveProperty = DependencyProperty.Register("MonoMicIsActive", typeof(bool), typeof(AudioEnhancementHandler), new PropertyMetadata(false));
        /// <summary>
        /// The enum member directly after None. Both NoiseCancel_Checked and the slice GUI path of
        /// UpdateRecordSetting write it to the driver to turn noise suppression on.
        /// </summary>
        private const CxAudioSmartSSPStatus SspOnStatus = CxAudioSmartSSPStatus.CxAudioSmartSSPStatus_None + 1;
        /// <summary>
        /// The enum member directly after MultiStream. UpdateListeningDevice treats it and
        /// MultiStream alike when it decides whether the playback mode is a split one.
        /// </summary>
        private const CxHDAudioAudioDirectorMode SecondExternalPlaybackMode = CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MultiStream + 1;
        /// <summary>
        /// Label given to the headphone entry while UpdateListeningDevice fills the device list.
        /// comboDevice_SelectionChanged compares the selected entry's display name with it to tell
        /// listeners whether a headphone was picked. It stays empty until a headphone entry is
        /// added.
        /// </summary>
        private string _headphoneName = string.Empty;
        /// <summary>
        /// Cross-process flow event channel. InitializeIpc is called only in Connect, and only when
        /// an audio enhancement object exists; the playback and recording handlers call
        /// SignalFlowEvent after they change a setting.
        /// </summary>
        private InterProcessCommunication _flowIpc = new InterProcessCommunication();
        private ListeningExperienceClient _listeningClient;
        private RecordingExperienceClient _recordingClient;
        /// <summary>
        /// Cleared while UpdateRecordSetting pushes driver values onto the controls. While it is
        /// false, INR_Checked does not write to the driver and the voice handlers do not start
        /// UpdateRecordSetting again. If the driver read throws after the flag is cleared, the flag
        /// stays false until a later run completes.
        /// </summary>
        private bool _updateOk = true;
        /// <summary>
        /// True from the start of UpdateEnhancementsFromFlowEvent until its dispatched block ends.
        /// The playback handlers skip SignalFlowEvent while it is set, so a flow event that came in
        /// is not echoed back out.
        /// </summary>
        private bool _flowUpdate;

        /// <summary>
        /// Created in Connect. Its _audioEnhancement member can be null; Connect then disables the
        /// enhancements checkbox and skips the playback device list.
        /// </summary>
        public EnhancementPlugin _enhancementClient;

        /// <summary>
        /// True while the output enhancement runs a voice mode (speech or VoIP); the recording
        /// page then switches it between the two as the microphone noise suppression mode changes.
        /// </summary>
        public static bool _isOutputVoice;

        /// <summary>
        /// CLR wrapper over ExternalMicIsActiveProperty, so bindings and code share one value.
        /// </summary>
        public bool ExternalMicIsActive
        {
            get
            {
                return ((bool)(base.GetValue(ExternalMicIsActiveProperty)));
            }
            set
            {
                base.SetValue(ExternalMicIsActiveProperty, value);
            }
        }

        /// <summary>
        /// CLR wrapper over MonoMicIsActiveProperty.
        /// </summary>
        public bool MonoMicIsActive
        {
            get
            {
                return ((bool)(base.GetValue(MonoMicIsActiveProperty)));
            }
            set
            {
                base.SetValue(MonoMicIsActiveProperty, value);
            }
        }

        /// <summary>
        /// A failure in InitializeComponent is logged and not rethrown, so the handler is still
        /// built even though named controls may be missing.
        /// </summary>
        public AudioEnhancementHandler() : base("Audio Enhancement Handler")
        {
            try
            {
                this.InitializeComponent();
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.AudioEnhancementHandler()", Severity.Error, exception);
            }
        }

        /// <summary>
        /// Does not refresh anything itself. Each time the enumerator raises the event, one more
        /// RefreshEndpoints registration that runs UpdateListeningDevice is added to the mediator.
        /// </summary>
        private void EndPointEnumerator_OnRefreshEndpoints(string pwstrDeviceId, NewEndPointChange newState)
        {
            ClientManager.Instance.Mediator.Register(Mediator.Messages.RefreshEndpoints, param => this.UpdateListeningDevice());
        }

        public override bool Connect(object objectToConnect)
        {
            try
            {
                // The 'as' cast yields null, not an exception, when the argument is of another
                // type. The lines after the try use _listeningClient directly.
                this._listeningClient = objectToConnect as ListeningExperienceClient;
                this.DataContext = this._listeningClient;
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.AudioEnhancementHandler.Connect()", Severity.Error, "Failed to initialize handler", exception);
            }

            // Gives the listening client this page's RestoreDefaults, so a defaults reset started
            // elsewhere also resets the enhancement controls.
            this._listeningClient.RestoreEnhDefaults = this.RestoreDefaults;
            ApplicationController._audioFeatureFactory.MixerSettings.EndPointEnumeratorCore.OnRefreshEndpoints += this.EndPointEnumerator_OnRefreshEndpoints;
            // The recording client is built on the shared audio factory. Its HDAudioConfig and
            // MICAudioEndPoint are what every recording handler below reads and writes.
            // MICAudioEndPoint starts as null and takes the default capture endpoint only when
            // both it and its inner endpoint exist.
            this._recordingClient = new RecordingExperienceClient(ApplicationController._audioFeatureFactory);
            ApplicationController._mixerPageclient.RecordingExperienceEndpoints = this._recordingClient.AreRecordingEndPointsDisabled;
            this._recordingClient.HDAudioConfig = this._recordingClient._audioFactory.DeviceIOConfig;
            this._recordingClient.MICAudioEndPoint = null;

            if (AudioEndPointClientEnumerator.DefaultCaptureEndpoint != null && AudioEndPointClientEnumerator.DefaultCaptureEndpoint.EndPoint != null)
            {
                this._recordingClient.MICAudioEndPoint = AudioEndPointClientEnumerator.DefaultCaptureEndpoint.EndPoint;
            }

            // The multi-stream panel gets the boolean 'SplitStreamingMode is 0' as its data
            // context. Only when the setting is nonzero is the checkbox read from the driver's
            // current director mode.
            this.stackMultiStream.DataContext = ClientManager.Instance.Configuration.SplitStreamingMode == 0;
            if (ClientManager.Instance.Configuration.SplitStreamingMode != 0)
            {
                try
                {
                    this.cbMultiStream.IsChecked = (this._recordingClient._audioFactory.AudioDirector.AudioDirectorMode == CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MultiStream);
                }
                catch (Exception exception)
                {
                    SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.GeneralPage.AudioEnhancementHandler.Connect()", Severity.Error, "Failed to get streaming mode", exception);
                }
            }

            // UpdateOperatingMode is the message ChangeOutputMode sends, so the recording page can
            // change the output mode through RefreshEnhancements. UpdateEnhancements and
            // RefreshEndpoints both rebuild the playback device list.
            this._enhancementClient = new EnhancementPlugin(ClientManager.Instance);
            ClientManager.Instance.Mediator.Register(Mediator.Messages.SpecifyAudioEndpoint, param => this.UpdateForEndpointChange((AudioEndPointClient)param));
            ClientManager.Instance.Mediator.Register(Mediator.Messages.UpdateEnhancements, param => this.UpdateListeningDevice());
            ClientManager.Instance.Mediator.Register(Mediator.Messages.UpdateOperatingMode, param => this.RefreshEnhancements((AudioEnhancement.OpModes)param));
            ClientManager.Instance.Mediator.Register(Mediator.Messages.RefreshEndpoints, param => this.UpdateListeningDevice());
            if (SoundResearchClient.IsSoundResearchInstalled())
            {
                ClientManager.Instance.Mediator.Register(Mediator.Messages.ActiveDefault, param => this.UpdateListeningDevice());
            }

            // A configuration flag picks between a fixed literal label and the localized string
            // for the checkbox text.
            if (ClientManager.Instance.Configuration.UseSkinTheme2ForSliders)
            {
                this._audioEnhancementsCheckBox.Content = "Bang & Olufsen";
            }
            else
            {
                this._audioEnhancementsCheckBox.Content = HpLocalizableStrings.NamedStrings.AudioEnhancements;                
            }
            
            // Holds the remembered enhancement on/off state. It is read only when headphone
            // enhancements are disabled by configuration; otherwise it stays false.
            bool flag1 = false;
            try
            {
                if (this._enhancementClient._audioEnhancement != null)
                {
                    // True only when the five-band equalizer is off and either the equalizer is
                    // hidden or no EQ profiles are mapped. For example, five-band off, not hidden
                    // and an empty profile map gives true. Both the checkbox grid and the
                    // container bind to it.
                    bool flag2 = !ClientManager.Instance.Configuration.EnableDTSFiveBandEqualizer && (ClientManager.Instance.Configuration.HideEqualizer || (this._listeningClient.GalmerexRenderClient._EQProfileMap.Count == 0));
                    this.gridEnhancementCheckbox.DataContext = flag2;
                    this._ContainerCanBeDisabled.DataContext = flag2;
                    this._audioEnhancementsCheckBox.DataContext = this._enhancementClient._audioEnhancement;
                    this._musicSetting.DataContext = this._enhancementClient._audioEnhancement.IsMusicMode;
                    this._voiceSetting.DataContext = this._enhancementClient._audioEnhancement.IsVoiceMode;
                    this._movieSetting.DataContext = this._enhancementClient._audioEnhancement.IsMovieMode;

                    if (ClientManager.Instance.Configuration.DisableHeadphoneAudioEnhancements)
                    {
                        flag1 = SmartAudioRTVariables.PreviousPlaybackEnhancementsValue;
                    }
                    
                    // The flow channel and its mediator callback are set up only here, inside the
                    // branch that needs an enhancement object.
                    this._flowIpc.InitializeIpc();
                    ClientManager.Instance.Mediator.Register(Mediator.Messages.EnhancementFlowEvent, (param) => this.UpdateEnhancementsFromFlowEvent());
                }
            }
            catch (Exception exception2)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.AudioEnhancementHandler.Connect()", Severity.Error, "Failed to set bindings for DTS controls", exception2);
            }

            // Without an enhancement object there is nothing to toggle, so the checkbox is forced
            // off and disabled and the playback list is never filled.
            if (this._enhancementClient._audioEnhancement == null)
            {
                this._audioEnhancementsCheckBox.IsChecked = false;
                this._audioEnhancementsCheckBox.IsEnabled = false;
            }
            else
            {
                // UpdateListeningDevice returns whether the default playback device is a
                // headphone. That answer is broadcast so other pages can adjust their listening
                // device controls.
                bool flag3 = this.UpdateListeningDevice();
                ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.EditListeningDevice, flag3);
                if (ClientManager.Instance.Configuration.DisableHeadphoneAudioEnhancements && !flag3)
                {
                    // Setting false and then true makes IsChecked change to true even if it
                    // already was, so the Checked path runs again and reapplies the remembered
                    // 'on' state for a device that is not a headphone.
                    if (flag1)
                    {
                        this._audioEnhancementsCheckBox.IsChecked = false;
                        this._audioEnhancementsCheckBox.IsChecked = true;
                    }
                }
            }

            // Gives the voice radios a starting selection. UpdateRecordSetting, called at the end,
            // replaces it with the driver's state.
            this._onlyMyVoice.IsChecked = true;
            // Image selector: 0 when the slice GUI is off, 1 when it is on with no USB capture
            // endpoint, and 2 when it is on and one exists.
            this.imgPc.DataContext = ClientManager.Instance.Configuration.SliceGuiEnabled ? (AudioEndPointClientEnumerator.UsbCaptureEndpointExists ? 2 : 1) : 0;
            this.tbSspDesc.Visibility = ClientManager.Instance.Configuration.SliceGuiEnabled ? Visibility.Hidden : Visibility.Visible;
            // The recording client is initialized before the microphone list is built and before
            // driver settings are read from it.
            this._recordingClient.Initialize();
            this._gridRadioSsp.Visibility = ClientManager.Instance.Configuration.SliceGuiEnabled ? Visibility.Collapsed : Visibility.Visible;
            ClientManager.Instance.Mediator.Register(Mediator.Messages.AdvancedMicrophoneInput, param => this.UpdateRecordingDevice());
            ClientManager.Instance.Mediator.Register(Mediator.Messages.BasicMicrophoneInput, param => this.UpdateRecordingDevice());
            // Fills the microphone list first, which can set MICAudioEndPoint through the
            // selection handler, and then reads the noise suppression state for that microphone.
            this.UpdateRecordingDevice();
            this.UpdateRecordSetting();

            return true;
        }

        /// <summary>
        /// Moves the enhancement to the new endpoint and asks for OFF through RefreshEnhancements.
        /// Then it checks one radio from the enhancement's mode flags, testing music, then voice,
        /// then movie. If none is set, the radios are left as they are.
        /// </summary>
        private void UpdateForEndpointChange(AudioEndPointClient audioEndpoint)
        {
            this._enhancementClient._audioEnhancement.ChangeCurrentEndpoint(audioEndpoint);
            this.RefreshEnhancements(AudioEnhancement.OpModes.OFF);
            if (this._enhancementClient._audioEnhancement.IsMusicMode)
            {
                this._musicSetting.IsChecked = true;
            }
            else if (this._enhancementClient._audioEnhancement.IsVoiceMode)
            {
                this._voiceSetting.IsChecked = true;
            }
            else if (this._enhancementClient._audioEnhancement.IsMovieMode)
            {
                this._movieSetting.IsChecked = true;
            }
        }

        /// <summary>
        /// Pushes the checkbox state to the enhancement. The value is remembered for headphone
        /// handling only while the checkbox is enabled and the configuration disables headphone
        /// enhancements. A five-band equalizer is told the new state, and the flow event is
        /// signalled unless a flow update is being replayed.
        /// </summary>
        private void _audioEnhancementsCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (this._enhancementClient._audioEnhancement != null)
            {
                this._enhancementClient._audioEnhancement.ToggleEnhancements((bool)this._audioEnhancementsCheckBox.IsChecked);
                if (_audioEnhancementsCheckBox.IsEnabled && ClientManager.Instance.Configuration.DisableHeadphoneAudioEnhancements)
                {
                    SmartAudioRTVariables.PreviousPlaybackEnhancementsValue = _enhancementClient._audioEnhancement.IsEnhancementsEnabled;
                }

                if (ClientManager.Instance.Configuration.EnableDTSFiveBandEqualizer)
                {
                    ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.EqualizerEnabled, this._audioEnhancementsCheckBox.IsChecked);
                }

                if (!this._flowUpdate)
                {
                    this._flowIpc.SignalFlowEvent();
                }
            }
        }

        /// <summary>
        /// Shows a wait cursor for the change and resets it after the catch, so it is cleared even
        /// when the change throws.
        /// </summary>
        private void RefreshEnhancements(AudioEnhancement.OpModes mode)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                // A speech request becomes VOIP when the current microphone's noise suppression
                // reports SSP2. For example, SPEECH with SSP2 and a current mode of MUSIC changes
                // the mode to VOIP, and _isOutputVoice becomes true.
                if (mode == AudioEnhancement.OpModes.SPEECH)
                {
                    if (_recordingClient.MICAudioEndPoint != null)
                    {
                        if (_recordingClient.HDAudioConfig.GetAudioSmartSSP(_recordingClient.MICAudioEndPoint.DeviceID) == CxAudioSmartSSPStatus.CxAudioSmartSSPStatus_SSP2)
                        {
                            mode = AudioEnhancement.OpModes.VOIP;
                            SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.AudioEnhancementHandler.RefreshEnhancements()", Severity.Info, "Voip mode selected!");
                        }
                    }
                }

                // The operating mode is changed only when it differs, so asking again for the
                // current mode does nothing in the enhancement.
                if (mode != this._enhancementClient._audioEnhancement.GetCurrentOpMode())
                {
                    this._enhancementClient._audioEnhancement.ChangeOperatingMode(mode);
                }

                // _isOutputVoice is set from the mode the enhancement reports after the change,
                // not from the mode that was asked for.
                AudioEnhancement.OpModes current = this._enhancementClient._audioEnhancement.GetCurrentOpMode();
                _isOutputVoice = current == AudioEnhancement.OpModes.SPEECH || current == AudioEnhancement.OpModes.VOIP;
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.AudioEnhancementHandler.RefreshEnhancements()", Severity.Error, exception);
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Asks the output enhancement to switch its voice processing to the mode given: sends
        /// UpdateOperatingMode with the mode to the page that shows the output enhancement.
        /// </summary>
        public static void ChangeOutputMode(AudioEnhancement.OpModes mode)
        {
            // Delivery goes through the UpdateOperatingMode registration made in Connect into
            // RefreshEnhancements, so a SPEECH request can still become VOIP there.
            try
            {
                ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.UpdateOperatingMode, mode);
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.AudioEnhancementHandler.ChangeOutputMode()", Severity.Error, exception);
            }
        }

        /// <summary>
        /// Applies music mode, then signals other processes unless this check came from replaying a
        /// flow event.
        /// </summary>
        private void _musicSetting_Checked(object sender, RoutedEventArgs e)
        {
            this.RefreshEnhancements(AudioEnhancement.OpModes.MUSIC);
            if (!this._flowUpdate)
            {
                this._flowIpc.SignalFlowEvent();
            }
        }

        /// <summary>
        /// Asks for speech mode, which RefreshEnhancements may turn into VOIP, and signals unless a
        /// flow event is being replayed.
        /// </summary>
        private void _voiceSetting_Checked(object sender, RoutedEventArgs e)
        {
            this.RefreshEnhancements(AudioEnhancement.OpModes.SPEECH);
            if (!this._flowUpdate)
            {
                this._flowIpc.SignalFlowEvent();
            }
        }

        /// <summary>
        /// Applies movie mode and signals unless a flow event is being replayed.
        /// </summary>
        private void _movieSetting_Checked(object sender, RoutedEventArgs e)
        {
            this.RefreshEnhancements(AudioEnhancement.OpModes.MOVIE);
            if (!this._flowUpdate)
            {
                this._flowIpc.SignalFlowEvent();
            }
        }

        private void comboDevice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // UpdateListeningDevice clears the list, which empties the selection; this guard
                // skips that case.
                if (this.comboDevice.SelectedItem != null)
                {
                    // b is true when the picked entry carries the label that UpdateListeningDevice
                    // gave the headphone entry.
                    var b = (comboDevice.SelectedItem as AudioEnhancement.Endpoint).displayName == this._headphoneName;
                    var endPointName = (comboDevice.SelectedItem as AudioEnhancement.Endpoint).endPointName;
                    // An endpoint list entry matches when its name contains the selected entry's
                    // endpoint name as a substring.
                    var index = _enhancementClient._audioEnhancement._endpointNameList.FindIndex(t => t.endPointName.Contains(endPointName));
                    if (index != -1)
                    {
                        // The message carries the current default render endpoint, not the entry
                        // that was picked. The SpecifyAudioEndpoint registration routes it to
                        // UpdateForEndpointChange.
                        ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.SpecifyAudioEndpoint, AudioEndPointClientEnumerator.DefaultRenderEndpoint);
                    }
                    else if (index == -1)
                    {
                        SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.AudioEnhancementHandler.comboDevice_SelectionChanged()", Severity.Error, "DTS Endpoint Not Found!");
                    }

                    // Sent whether or not a matching entry was found.
                    ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.EditListeningDevice, b);
                }
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.AudioEnhancementHandler.comboDevice_SelectionChanged()", Severity.Error, exception);
            }
        }

        /// <summary>
        /// Rebuilds the playback device list, or for single-endpoint enhancements binds to the
        /// default render device. It returns whether the default device is a headphone; it returns
        /// false when there is no enhancement object or the work throws.
        /// </summary>
        public bool UpdateListeningDevice()
        {
            bool flag = false;
            try
            {
                CxHDAudioAudioDirectorMode mode = AudioEndPointClientEnumerator._playbackMode;
                // flag3 marks a split playback mode: MultiStream or the member after it. The
                // headphone label and the single-endpoint visibility rule depend on it.
                bool flag3 = (mode == CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MultiStream) || (mode == SecondExternalPlaybackMode);
                if (this._enhancementClient._audioEnhancement != null)
                {
                    AudioEndPointClientEnumerator enumerator = ClientManager.Instance.GlobalObjects["AudioEndPoints"] as AudioEndPointClientEnumerator;
                    if (this._enhancementClient._audioEnhancement._multipleEndpointsAllowed)
                    {
                        // If at least one render endpoint is enabled, the enhancement moves once
                        // to the default render endpoint, which need not be the enabled one that
                        // was found.
                        foreach (var itemPoint in enumerator.AvailableRenderEndPoints)
                        {
                            AudioEndPointClient audioEndpoint = (AudioEndPointClient)itemPoint;
                            if (audioEndpoint.EndPoint.IsEnabled)
                            {
                                this._enhancementClient._audioEnhancement.ChangeCurrentEndpoint(AudioEndPointClientEnumerator.DefaultRenderEndpoint);
                                break;
                            }
                        }

                        this.comboDevice.Items.Clear();
                        // num becomes the list position of the default device's entry, or stays -1
                        // when the default device matches no endpoint list entry.
                        int num = -1;
                        foreach (var itemDevice in enumerator.AvailableRenderEndPoints)
                        {
                            AudioEndPointClient endPoint = (AudioEndPointClient) itemDevice;
                            if (endPoint.IsEndPointEnabled)
                            {
                                var index1 = -1;
                                foreach (var item in _enhancementClient._audioEnhancement._endpointNameList)
                                {
                                    // Both names are split on spaces and parentheses. An entry
                                    // matches when every word of its name also appears in the
                                    // friendly name. For example, the entry 'Speakers (X)' gives
                                    // {Speakers, X}, and the friendly name 'Speakers (X Audio)'
                                    // gives {Speakers, X, Audio}; Except leaves nothing, so they
                                    // match. Except compares distinct words, so repeated words and
                                    // word order do not matter.
                                    var split = new[] { " ", "(", ")" };
                                    var name = item.endPointName.Split(split, StringSplitOptions.RemoveEmptyEntries);
                                    var friendlyName = endPoint.EndPoint.FriendlyName.Split(split, StringSplitOptions.RemoveEmptyEntries);
                                    var nonSharedWords = name.Except(friendlyName);
                                    // index1 counts every entry visited, matched or not, so it is
                                    // the position of the current item in the shared list.
                                    index1++;
                                    if (!nonSharedWords.Any())
                                    {
                                        // The label is the long or short name by configuration.
                                        // For the default device, a hard-coded alternate name
                                        // wins; otherwise, outside split modes, a headphone gets
                                        // the localized headphone string.
                                        var addComboName = ClientManager.Instance.Configuration.ShowLongEndpointNames ? endPoint.EndPoint.FriendlyName : endPoint.EndPoint.ShortName;
                                        if (endPoint.EndPoint.DefaultEndPoint)
                                        {
                                            // Read before the entry is added, so it is that
                                            // entry's future index. If several entries match the
                                            // default device, the last one wins.
                                            num = this.comboDevice.Items.Count;
                                            flag = endPoint.IsHeadphone;
                                            if (ClientManager.Instance.Configuration.HardCodedEndpointNames)
                                            {
                                                addComboName = endPoint.DisplayNameAlternate;
                                            }
                                            else if (!flag3)
                                            {
                                                if (flag)
                                                {
                                                    addComboName = global::SmartAudio.Localization.Properties.Resources.SA_CHeadPhones;
                                                }
                                            }
                                        }

                                        // A device typed as headphone, or the default device when
                                        // it is a headphone, sets the label that
                                        // comboDevice_SelectionChanged compares against.
                                        if (endPoint.RenderDeviceType == CxRenderDeviceType.CxRenderDeviceType_Headphone || flag)
                                        {
                                            this._headphoneName = addComboName;
                                        }

                                        // The label is written into the shared entry and that same
                                        // object is added, so the entry's displayName is changed
                                        // in the list itself.
                                        this._enhancementClient._audioEnhancement._endpointNameList[index1].displayName = addComboName;
                                        this.comboDevice.Items.Add(this._enhancementClient._audioEnhancement._endpointNameList[index1]);
                                    }
                                }
                            }
                        }

                        if (this.comboDevice.Items.Count > 0)
                        {
                            // With headphone enhancements disabled, a headphone default turns
                            // enhancements off and locks the controls. A non-headphone default
                            // unlocks the controls only when the default was found and puts back
                            // the remembered state.
                            if (ClientManager.Instance.Configuration.DisableHeadphoneAudioEnhancements)
                            {
                                if (flag)
                                {
                                    this.gridEnhancementCheckbox.IsEnabled = false;
                                    this._ContainerCanBeDisabled.IsEnabled = false;
                                    this._enhancementClient._audioEnhancement.IsEnhancementsEnabled = false;
                                }
                                else
                                {
                                    this.gridEnhancementCheckbox.IsEnabled = num == -1 ? false : true;
                                    this._ContainerCanBeDisabled.IsEnabled = this.gridEnhancementCheckbox.IsEnabled;
                                    this._enhancementClient._audioEnhancement.IsEnhancementsEnabled = SmartAudioRTVariables.PreviousPlaybackEnhancementsValue;
                                }
                            }
                            else
                            {
                                // Without that restriction, the controls are enabled only when the
                                // default device was found in the list.
                                this.gridEnhancementCheckbox.IsEnabled = num == -1 ? false : true;
                                this._ContainerCanBeDisabled.IsEnabled = this.gridEnhancementCheckbox.IsEnabled;
                            }

                            // The checkbox mirrors the enhancement's state, which can raise the
                            // checkbox handlers.
                            this._audioEnhancementsCheckBox.IsChecked = this._enhancementClient._audioEnhancement.IsEnhancementsEnabled;
                            SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.AudioEnhancementHandler.UpdateListeningDevice()", Severity.Info, "Default playback endpoint = " + num);
                            // Falls back to the first entry when the default device did not match.
                            // Setting the index raises comboDevice_SelectionChanged.
                            this.comboDevice.SelectedIndex = num != -1 ? num : 0;
                        }
                        else
                        {
                            // An empty list leaves nothing to configure, so the controls are
                            // locked and shown as off.
                            this.gridEnhancementCheckbox.IsEnabled = false;
                            this._ContainerCanBeDisabled.IsEnabled = false;
                            this._audioEnhancementsCheckBox.IsChecked = false;
                        }
                    }
                    else
                    {
                        if (enumerator.AvailableRenderEndPoints.Count > 0)
                        {
                            // Read from the default render endpoint's DefaultCommEndPoint,
                            // whatever its name says.
                            var isDefaultMic = AudioEndPointClientEnumerator.DefaultRenderEndpoint.EndPoint.DefaultCommEndPoint;
                            this.gridEnhancements.DataContext = false;
                            // The panel's context stays false unless the audio plugin is installed
                            // and the default render device is a headphone, and then it becomes
                            // true when the playback mode is not split or that endpoint is the
                            // communications default.
                            if (SoundResearchClient.IsSoundResearchInstalled() && AudioEndPointClientEnumerator.DefaultRenderEndpoint.IsHeadphone)
                            {
                                var boolVal = !flag3 || isDefaultMic;
                                if (boolVal) this.gridEnhancements.DataContext = true;
                            }

                            this._enhancementClient._audioEnhancement.ChangeCurrentEndpoint(AudioEndPointClientEnumerator.DefaultRenderEndpoint);
                            ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.SpecifyAudioEndpoint, AudioEndPointClientEnumerator.DefaultRenderEndpoint);
                        }

                        // This branch returns the headphone test directly, so its result does not
                        // come from flag.
                        return AudioEndPointClientEnumerator.DefaultRenderEndpoint.IsHeadphone;
                    }
                }
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.AudioEnhancementHandler.UpdateListeningDevice()", Severity.Error, exception);
            }

            return flag;
        }

        /// <summary>
        /// Runs through the delegate set in Connect. After the enhancement's defaults are set,
        /// enhancements are turned on if the checkbox is enabled and remembered as on for headphone
        /// handling. UpdateListeningDevice then applies the device rules again, which can turn them
        /// back off for a headphone.
        /// </summary>
        public void RestoreDefaults()
        {
            try
            {
                if (this._listeningClient != null)
                {
                    if (this._enhancementClient._audioEnhancement != null)
                    {
                        this._enhancementClient._audioEnhancement.SetAllDefaults();
                        if (this._audioEnhancementsCheckBox.IsEnabled)
                        {
                            this._audioEnhancementsCheckBox.IsChecked = true;
                            if (ClientManager.Instance.Configuration.DisableHeadphoneAudioEnhancements)
                            {
                                SmartAudioRTVariables.PreviousPlaybackEnhancementsValue = true;
                            }
                        }

                        this.UpdateListeningDevice();
                    }
                }
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.AudioEnhancementHandler.Refresh()", Severity.Error, exception);
            }
        }

        /// <summary>
        /// The checkbox has already toggled when Click fires, so its new state selects MultiStream
        /// or Stereo.
        /// </summary>
        private void StreamingMode_Click(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait; 
            this.ToggleButtonState((bool)this.cbMultiStream.IsChecked ? CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MultiStream : CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_Stereo);
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// The panel is disabled during the change. Re-enabling is queued at Background priority,
        /// which is below input priority, so clicks already queued are handled while the panel is
        /// still disabled.
        /// </summary>
        private void ToggleButtonState(CxHDAudioAudioDirectorMode mode)
        {
            stackMultiStream.IsEnabled = false;
            this.SetStreamingMode(mode);
            Application.Current.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Background,
                new Action(() => { stackMultiStream.IsEnabled = true; }));
        }

        /// <summary>
        /// Does nothing but log when the factory is missing. A failed set is only logged and then
        /// checked by reading the mode back.
        /// </summary>
        private void SetStreamingMode(CxHDAudioAudioDirectorMode mode)
        {
            if (_recordingClient._audioFactory == null)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.GeneralPage.AudioEnhancementHandler::SetStreamingMode()", Severity.Error, "AudioFactory == null");
                return;
            }
            try
            {
                CxHDAudioAudioDirectorMode oldMode = _recordingClient._audioFactory.AudioDirector.AudioDirectorMode;

                // When the mode is already set, only a warning is logged and the checkbox is not
                // touched.
                if (oldMode != mode)
                {
                    try
                    {
                        _recordingClient._audioFactory.AudioDirector.AudioDirectorMode = mode;
                    }
                    catch (Exception exception)
                    {
                        SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.GeneralPage.AudioEnhancementHandler::SetStreamingMode()", Severity.Error, "Set AudioDirectorMode failed: " + exception.Message);
                    }

                    // If the driver did not adopt the mode, resyncing the checkbox to the driver's
                    // real mode is deferred to ApplicationIdle, and the wait cursor is cleared
                    // there.
                    if (_recordingClient._audioFactory.AudioDirector.AudioDirectorMode != mode)
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
                            new Action(() =>
                            {
                                this.cbMultiStream.IsChecked = (_recordingClient._audioFactory.AudioDirector.AudioDirectorMode == CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MultiStream);
                                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.GeneralPage.AudioEnhancementHandler::SetStreamingMode()", Severity.Warn, "Streaming Mode Not Set: "
                                    + _recordingClient._audioFactory.AudioDirector.AudioDirectorMode.ToString() + " Failed to set: " + mode);
                                Mouse.OverrideCursor = null;
                            }));
                    }
                    else
                    {
                        // On success the checkbox is resynced from the driver's value, not from
                        // the requested mode.
                        this.cbMultiStream.IsChecked = (_recordingClient._audioFactory.AudioDirector.AudioDirectorMode == CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MultiStream);
                    }
                }
                else
                {
                    SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.GeneralPage.AudioEnhancementHandler::SetStreamingMode()", Severity.Warn, "Streaming Mode Already Set: " +
                        _recordingClient._audioFactory.AudioDirector.AudioDirectorMode.ToString());
                }
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.GeneralPage.AudioEnhancementHandler::SetStreamingMode()", Severity.Error, exception.Message);
            }
        }

        /// <summary>
        /// True when any plugged-in jack is an on-board mic, external mic or line-in jack. It is
        /// false when there is no jack enumerator, no such jack, or the scan throws.
        /// </summary>
        public bool IsExtMicrophoneConnected()
        {
            try
            {
                if (ClientManager.Instance.AudioJackEnumerator != null)
                {
                    foreach (var availableJack in ClientManager.Instance.AudioJackEnumerator.AvailableAudioJacks)
                    {
                        if (availableJack.IsJackPluggedIn)
                        {
                            if (availableJack.AudioJackConfig.JackType == CxIOJackType.CxHDAudioOnBoardMic || availableJack.AudioJackConfig.JackType == CxIOJackType.CxHDAudioExternalMic || availableJack.AudioJackConfig.JackType == CxIOJackType.CxHDAudioLineIn)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("AudioEndPointClientEnumerator::IsExtMicrophoneConnected", Severity.Error, "Failed to get microphone jack type", exception);
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the noise-suppression microphone list from enabled SSP or Nebula SSP endpoints
        /// by short name and selects the default one. It also sets the mono and external microphone
        /// flags and enables the recording controls.
        /// </summary>
        public void UpdateRecordingDevice()
        {
            try
            {
                AudioEndPointClientEnumerator endpoints = ClientManager.Instance.GlobalObjects["AudioEndPoints"] as AudioEndPointClientEnumerator;

                CxHDAudioAudioDirectorMode directorMode = ClientManager.Instance.AudioFactory.AudioDirector.AudioDirectorMode;
                // Mono microphones count only outside MonoSplit and MultiStream and with fewer
                // than two microphones apart from line-in. For example, Stereo mode with one such
                // microphone gives true, so the external flag comes from the jack scan; otherwise
                // it comes from the endpoint's headset type.
                bool includeMonoMics = (directorMode != CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MonoSplit
                    && (directorMode != CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MultiStream))
                    && (endpoints.MicCountNoLineIn < 2);

                int defaultIndex = -1;
                bool extMicConnected = false;
                // devCount starts at -1 and rises with each added item, so it is the index of the
                // item just added.
                int devCount = -1;

                this.comboSspDevice.Items.Clear();
                foreach (var itemDevice in endpoints.AvailableMicrophoneEndPoints)
                {
                    AudioEndPointClient availableMicrophoneEndPoint = (AudioEndPointClient) itemDevice;
                    if (availableMicrophoneEndPoint.IsSspEndPoint || availableMicrophoneEndPoint.IsNebulaSSPEndPoint)
                    {
                        if (availableMicrophoneEndPoint.IsEndPointEnabled)
                        {
                            this.comboSspDevice.Items.Add(availableMicrophoneEndPoint.EndPoint.ShortName);
                            if (availableMicrophoneEndPoint.CaptureDeviceType == CxCaptureDeviceType.CxCaptureDeviceType_Headset)
                            {
                                extMicConnected = true;
                            }

                            devCount++;
                            if (availableMicrophoneEndPoint.EndPoint.DefaultEndPoint)
                            {
                                defaultIndex = devCount;
                                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.InputPage.InputPageClientHandler.UpdateRecordingDevice()", Severity.Warn, "Default recording endpoint=" + availableMicrophoneEndPoint.DisplayName);
                                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.InputPage.InputPageClientHandler.UpdateRecordingDevice()", Severity.Warn, "Microphone device type=" + availableMicrophoneEndPoint.CaptureDeviceType);
                                MonoMicIsActive = this._recordingClient._audioFactory.IsMonoMic;
                                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.InputPage.InputPageClientHandler.UpdateRecordingDevice()", Severity.Warn, "Is default recording endpoint mono mic=" + (MonoMicIsActive ? "YES" : "NO"));
                                ExternalMicIsActive = includeMonoMics ? IsExtMicrophoneConnected() : (availableMicrophoneEndPoint.CaptureDeviceType == CxCaptureDeviceType.CxCaptureDeviceType_Headset);
                                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.InputPage.InputPageClientHandler.UpdateRecordingDevice()", Severity.Warn, "Is default recording endpoint external mic=" + (ExternalMicIsActive ? "YES" : "NO"));
                            }
                        }
                    }
                }

                // The recording controls are usable only when the default microphone is in the
                // list and recording endpoints are not disabled.
                this._gridSSP.IsEnabled = (defaultIndex != -1) && !this._recordingClient.RecordingEndpointsDisabled;
                this.gridNcCheckbox.IsEnabled = _gridSSP.IsEnabled;
                this._gridRadioSsp.IsEnabled = _gridSSP.IsEnabled;
                // Falls back to index 0 when no default was found. Setting the index raises
                // comboSspDevice_SelectionChanged, which sets MICAudioEndPoint.
                this.comboSspDevice.SelectedIndex = defaultIndex != -1 ? defaultIndex : 0;
                // The flag is forced false unless at least one listed endpoint is a headset. For
                // example, a default endpoint whose jack scan said true, in a list with no headset
                // endpoint, ends as false.
                ExternalMicIsActive = extMicConnected ? ExternalMicIsActive : false;
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.InputPage.InputPageClientHandler.UpdateRecordingDevice()", Severity.Error, exception);
            }
        }

        /// <summary>
        /// Copies the driver's inbound noise reduction and noise suppression state for the current
        /// microphone onto the controls. In slice GUI mode it writes back a normalized None or on
        /// status instead of setting the radios. It returns at once when there is no recording
        /// client or microphone.
        /// </summary>
        public void UpdateRecordSetting()
        {
            try
            {
                if ((this._recordingClient == null) || (this._recordingClient.MICAudioEndPoint == null))
                {
                    return;
                }

                // Inbound NR is read for the default render endpoint, with 1 or 0 for whether it
                // is a headphone. _updateOk is still true here, so INR_Checked, if raised, writes
                // the value just read.
                bool inrSetting = this._recordingClient.HDAudioConfig.GetInboundNR(AudioEndPointClientEnumerator.DefaultRenderEndpoint.EndPoint.DeviceID, AudioEndPointClientEnumerator.DefaultRenderEndpoint.IsHeadphone ? 1 : 0);
                this._inrCheckBox.IsChecked = inrSetting;
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.InputPage.InputPageClientHandler.UpdateRecordSetting()", Severity.Info, "Inbound Noise Reduction = " + inrSetting);

                CxAudioSmartSSPStatus status = this._recordingClient.HDAudioConfig.GetAudioSmartSSP(this._recordingClient.MICAudioEndPoint.DeviceID);
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.InputPage.InputPageClientHandler.UpdateRecordSetting()", Severity.Info, "AudioSmartSSPStatus = " + status);
                // The flag is cleared before the noise and radio controls change, so handlers they
                // raise do not write inbound NR or start this method again.
                this._updateOk = false;
                if (status == CxAudioSmartSSPStatus.CxAudioSmartSSPStatus_None)
                {
                    this._noiseCancelCheckbox.IsChecked = false;
                    if (!ClientManager.Instance.Configuration.SliceGuiEnabled)
                    {
                        // With suppression off, the radios are restored from the number
                        // NoiseCancel_Checked stored, cast to the status type.
                        SetSspUiControls((CxAudioSmartSSPStatus)SmartAudioRTVariables.PreviousNoiseCancelSetting);
                    }
                    else
                    {
                        this._recordingClient.HDAudioConfig.SetAudioSmartSSP(this._recordingClient.MICAudioEndPoint.DeviceID, CxAudioSmartSSPStatus.CxAudioSmartSSPStatus_None);
                    }
                }
                else
                {
                    this._noiseCancelCheckbox.IsChecked = true;
                    if (!ClientManager.Instance.Configuration.SliceGuiEnabled)
                    {
                        SetSspUiControls(status);
                    }
                    else
                    {
                        this._recordingClient.HDAudioConfig.SetAudioSmartSSP(this._recordingClient.MICAudioEndPoint.DeviceID, SspOnStatus);
                    }
                }

                this._updateOk = true;
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.MixerPage.InputPageClientHandler.UpdateRecordSetting()", Severity.Error, exception);
            }
        }

        /// <summary>
        /// Maps a status to the radios: SSP1 to single voice, SSP2 to multiple voices. Called only
        /// from UpdateRecordSetting, so _updateOk is false while it runs.
        /// </summary>
        private void SetSspUiControls(CxAudioSmartSSPStatus status)
        {
            switch (status)
            {
            case CxAudioSmartSSPStatus.CxAudioSmartSSPStatus_SSP1:
                this._onlyMyVoice.IsChecked = true;
                break;

            case CxAudioSmartSSPStatus.CxAudioSmartSSPStatus_SSP2:
                this._multiVoice.IsChecked = true;
                break;

            default:
                // An unknown or None status calls the single-voice handler directly only while
                // noise cancellation is on. That writes SSP1 to the driver.
                if (this._noiseCancelCheckbox.IsChecked == true)
                {
                    this.OnlyMyVoice_Checked(null, null);
                }
                break;
            }
        }

        /// <summary>
        /// Writes inbound NR for the default render endpoint, as device ID, headphone 1 or 0, and
        /// enabled 1 or 0. Nothing is written while UpdateRecordSetting is copying driver state.
        /// </summary>
        private void INR_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this._updateOk)
                {
                    this._recordingClient.HDAudioConfig.EnableInboundNR(AudioEndPointClientEnumerator.DefaultRenderEndpoint.EndPoint.DeviceID, AudioEndPointClientEnumerator.DefaultRenderEndpoint.IsHeadphone ? 1 : 0, (bool)this._inrCheckBox.IsChecked ? 1 : 0);
                }
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.MixerPage.InputPageClientHandler.INR_Checked()", Severity.Error, exception);
            }
        }

        /// <summary>
        /// Native export using the cdecl convention. NoiseCancel_Checked treats a return of 0 as
        /// success.
        /// </summary>
        [DllImport("CxHidAccess.DLL", EntryPoint = "ToggleNebulaSSP", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int ToggleNebulaSSP(int enable);

        /// <summary>
        /// Starts the image fade, then writes None or the on status for the current microphone and
        /// signals the flow event. This signal does not check _flowUpdate.
        /// </summary>
        private void NoiseCancel_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.ChangeImageSource();
                if (_recordingClient.MICAudioEndPoint != null)
                {
                    if (!(bool)_noiseCancelCheckbox.IsChecked)
                    {
                        _recordingClient.HDAudioConfig.SetAudioSmartSSP(_recordingClient.MICAudioEndPoint.DeviceID, CxAudioSmartSSPStatus.CxAudioSmartSSPStatus_None);
                    }
                    else
                    {
                        _recordingClient.HDAudioConfig.SetAudioSmartSSP(_recordingClient.MICAudioEndPoint.DeviceID, SspOnStatus);
                    }

                    _flowIpc.SignalFlowEvent();
                }
                else
                {
                    SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.MixerPage.InputPageClientHandler.NoiseCancel_Checked()", Severity.Warn, "Microphone endpoint is null");
                }

                // Called whether or not a microphone is set, with 1 for checked and 0 otherwise.
                if (ToggleNebulaSSP(_noiseCancelCheckbox.IsChecked == true ? 1 : 0) == 0)
                {
                    SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecordingExperienceClientHandler.NoiseCancel_Checked()", Severity.Warn, "Toggle Nebula SSP Successfully Turned " + 
                        (_noiseCancelCheckbox.IsChecked == true ? "ON" : "OFF"));
                }
                else
                {
                    SmartAudioLog.Log("SmartAudio.HP.Client.MixerPage.RecordingExperienceClientHandler.NoiseCancel_Checked()", Severity.Warn, "Toggle Nebula SSP Failed!");
                }

                // When suppression is turned off, a number is remembered for later restore: 6 when
                // an external mic is active, else 3 when multiple voices is checked, else 2.
                // UpdateRecordSetting casts it to the status type and passes it to
                // SetSspUiControls.
                if (_noiseCancelCheckbox.IsChecked == false)
                {
                    var setting = 2;
                    if (ExternalMicIsActive == true)
                    {
                        setting = 6;
                    }
                    else if (_multiVoice.IsChecked == true)
                    {
                        setting = 3;
                    }
                    SmartAudioRTVariables.PreviousNoiseCancelSetting = setting;
                }
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.MixerPage.InputPageClientHandler.NoiseCancel_Checked()", Severity.Error, exception);
            }
        }

        /// <summary>
        /// Also called directly with null arguments from SetSspUiControls; the arguments are never
        /// read. It writes SSP1 only when the radio is enabled, then re-reads settings unless
        /// UpdateRecordSetting is already running.
        /// </summary>
        private void OnlyMyVoice_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.ChangeImageSource();
                if (this._recordingClient != null && this._recordingClient.MICAudioEndPoint != null)
                {
                    if (this._onlyMyVoice.IsEnabled)
                    {
                        this._recordingClient.HDAudioConfig.SetAudioSmartSSP(this._recordingClient.MICAudioEndPoint.DeviceID, CxAudioSmartSSPStatus.CxAudioSmartSSPStatus_SSP1);
                        this._flowIpc.SignalFlowEvent();
                    }

                    if (this._updateOk)
                    {
                        // Dispatcher.Invoke waits until UpdateRecordSetting has run, so the
                        // controls reflect the driver before the handler returns.
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(this.UpdateRecordSetting));
                    }
                }
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.MixerPage.InputPageClientHandler.OnlyMyVoice_Checked()", Severity.Error, exception);
            }
        }

        /// <summary>
        /// Writes SSP2 and, when voice mode is checked, moves the output to VOIP to match.
        /// Afterwards it signals and re-reads settings unless UpdateRecordSetting is already
        /// running.
        /// </summary>
        private void MultipleVoices_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.ChangeImageSource();
                if (this._recordingClient != null && this._recordingClient.MICAudioEndPoint != null)
                {
                    if (this._multiVoice.IsEnabled)
                    {
                        this._recordingClient.HDAudioConfig.SetAudioSmartSSP(this._recordingClient.MICAudioEndPoint.DeviceID, CxAudioSmartSSPStatus.CxAudioSmartSSPStatus_SSP2);
                        if ((bool)this._voiceSetting.IsChecked)
                        {
                            this.RefreshEnhancements(AudioEnhancement.OpModes.VOIP);
                            SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.AudioEnhancementHandler.MultipleVoices_Checked()", Severity.Info, "Voip mode selected!");
                        }
                        this._flowIpc.SignalFlowEvent();
                    }

                    if (this._updateOk)
                    {
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(this.UpdateRecordSetting));
                    }
                }
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.MixerPage.InputPageClientHandler.MultipleVoices_Checked()", Severity.Error, exception);
            }
        }

        /// <summary>
        /// Fades the recording image from 1 to 0 over 0.3 seconds after a 0.1 second delay. HoldEnd
        /// keeps it invisible until ImageAnimation swaps the picture. Each call builds its own
        /// storyboard and completion callback.
        /// </summary>
        private void ChangeImageSource()
        {
            this._recordingImage.Visibility = Visibility.Visible;
            var da = new DoubleAnimation
            {
                From = 1.0,
                To = 0.0,
                FillBehavior = FillBehavior.HoldEnd,
                BeginTime = TimeSpan.FromSeconds(0.1),
                Duration = new Duration(TimeSpan.FromSeconds(0.3))
            };
            var storyboard = new Storyboard {Children = {da}};
            Storyboard.SetTarget(da, _recordingImage);
            Storyboard.SetTargetProperty(da, new PropertyPath(OpacityProperty));
            storyboard.Completed += this.ImageAnimation;
            storyboard.Begin();
        }

        /// <summary>
        /// Picks the picture from the checkboxes. Only an explicit false on noise cancel selects
        /// the disabled image; otherwise single voice is shown if its radio is checked, and
        /// multiple voices if not.
        /// </summary>
        private void ImageAnimation(object sender, EventArgs e)
        {
            _recordingImage.Visibility = Visibility.Hidden;
            if (_noiseCancelCheckbox.IsChecked == false)
            {
                _recordingImage.Source = new BitmapImage(new Uri("/SmartAudio.ZALMETOR.BandO;component/Resources/en-US/Images/Controls/Recording Experience/RecordingDisabled.png", UriKind.Relative));
            }
            else
            {
                _recordingImage.Source = _onlyMyVoice.IsChecked == true
                    ? new BitmapImage(new Uri("/SmartAudio.ZALMETOR.BandO;component/Resources/en-US/Images/Controls/Recording Experience/RecordingSingle.png", UriKind.Relative))
                    : new BitmapImage(new Uri("/SmartAudio.ZALMETOR.BandO;component/Resources/en-US/Images/Controls/Recording Experience/RecordingMulti.png", UriKind.Relative));
            }

            // Queued at Render priority so the new source is set before the image fades back in
            // from 0 to 1 over 0.2 seconds. Beginning this storyboard replaces the held fade-out,
            // and Stop returns opacity to its non-animated value when the fade ends.
            Application.Current.Dispatcher.BeginInvoke(
                DispatcherPriority.Render,
                new Action(() =>
                {
                    _recordingImage.Visibility = Visibility.Visible;
                    DoubleAnimation da = new DoubleAnimation
                    {
                        From = 0.0,
                        To = 1.0,
                        FillBehavior = FillBehavior.Stop,
                        BeginTime = TimeSpan.FromSeconds(0.02),
                        Duration = new Duration(TimeSpan.FromSeconds(0.2))
                    };
                    var storyboard = new Storyboard { Children = { da } };
                    Storyboard.SetTarget(da, _recordingImage);
                    Storyboard.SetTargetProperty(da, new PropertyPath(OpacityProperty));
                    storyboard.Begin();
                }
                ));
        }

        /// <summary>
        /// Maps the selected short name back to a capture endpoint and makes it the current
        /// microphone. It then reads that microphone's settings.
        /// </summary>
        private void comboSspDevice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.comboSspDevice.SelectedValue == null)
                {
                    return;
                }

                AudioEndPointClientEnumerator endpoints = ClientManager.Instance.GlobalObjects["AudioEndPoints"] as AudioEndPointClientEnumerator;

                CxHDAudioAudioDirectorMode directorMode = ClientManager.Instance.AudioFactory.AudioDirector.AudioDirectorMode;
                bool includeMonoMics = (directorMode != CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MonoSplit
                    && (directorMode != CxHDAudioAudioDirectorMode.CxHDAudioAudioDirectorMode_MultiStream))
                    && (endpoints.MicCountNoLineIn < 2);

                bool flag = false;
                // Cleared first, so when no endpoint matches, the microphone stays null and the
                // recording handlers skip driver writes.
                this._recordingClient.MICAudioEndPoint = null;
                // The search runs over capture endpoints, and the list was built from microphone
                // endpoints. Short names are compared and the first match wins.
                foreach (var itemPoint in endpoints.AvailableCaptureEndPoints)
                {
                    AudioEndPointClient availableMicrophoneEndPoint = (AudioEndPointClient) itemPoint;
                    if (availableMicrophoneEndPoint.EndPoint.ShortName.Equals(this.comboSspDevice.SelectedValue))
                    {
                        this._recordingClient.MICAudioEndPoint = availableMicrophoneEndPoint.EndPoint;
                        // Uses the same mono-mic rule as UpdateRecordingDevice to set the external
                        // microphone flag.
                        ExternalMicIsActive = includeMonoMics ? IsExtMicrophoneConnected() : (availableMicrophoneEndPoint.CaptureDeviceType == CxCaptureDeviceType.CxCaptureDeviceType_Headset);
                        flag = true;
                        break;
                    }
                }

                if (flag)
                {
                    this.UpdateRecordSetting();
                    SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.MixerPage.InputPageClientHandler.comboSspDevice_SelectionChanged()", Severity.Error, "SSP Endpoint Found It!!!");
                }
                else
                {
                    SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.MixerPage.InputPageClientHandler.comboSspDevice_SelectionChanged()", Severity.Error, "SSP Endpoint Not Found It!!!");
                }
            }
            catch (Exception exception)
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.MixerPage.InputPageClientHandler.comboSspDevice_SelectionChanged()", Severity.Error, exception);
            }
        }

        /// <summary>
        /// Replays the enhancement's current mode onto the controls after another process signalled
        /// a change. The flag is set before dispatch, so handlers raised while the block runs at
        /// Background priority do not signal back.
        /// </summary>
        public void UpdateEnhancementsFromFlowEvent()
        {
            this._flowUpdate = true;

            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
            {
                var mode = this._enhancementClient._audioEnhancement.GetCurrentOpMode();
                // OFF unchecks the enhancements checkbox, and movie, music and speech check their
                // radio. VOIP and any other mode have no case and leave the radios unchanged.
                switch (mode)
                {
                    case AudioEnhancement.OpModes.OFF:
                        this._audioEnhancementsCheckBox.IsChecked = false;
                        break;

                    case AudioEnhancement.OpModes.MOVIE:
                        this._movieSetting.IsChecked = true;
                        break;

                    case AudioEnhancement.OpModes.MUSIC:
                        this._musicSetting.IsChecked = true;
                        break;

                    case AudioEnhancement.OpModes.SPEECH:
                        this._voiceSetting.IsChecked = true;
                        break;
                }

                // Any mode except OFF means enhancements are on, so the checkbox is checked if it
                // is explicitly unchecked.
                if (mode != AudioEnhancement.OpModes.OFF)
                {
                    if (this._audioEnhancementsCheckBox.IsChecked == false)
                    {
                        this._audioEnhancementsCheckBox.IsChecked = true;
                    }
                }

                this._flowUpdate = false;
            }));
        }
    }
}
