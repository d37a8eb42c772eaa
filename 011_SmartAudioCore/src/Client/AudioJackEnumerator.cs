namespace SmartAudio.Core.Client
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Threading;
	using CxHDAudioAPILib;
	using Microsoft.Win32;
    using SmartAudio.Core.Interfaces;
    using System.ComponentModel;
    
    /// <summary>
    /// This class hold currently available audio jacks
    /// for the system. This class is a client of CxHDAudioJackConfig for the audio factory.
    /// 
    /// Also it works as an enumerator so that the list can be
    /// iterated over to get the individual jacks.
    /// </summary>
    public partial class AudioJackEnumerator : AudioClient, IAudioJackEnumerator
    {
       
        #region Construction
        public event JackStatusChangedHandler _onHeadPhoneJackStatusChanged;
        /// <summary>
        /// Each public event wraps a public backing event of the same type; subscribers may attach
        /// to either one, and both reach the same delegate list.
        /// </summary>
        public event JackStatusChangedHandler OnHeadPhoneJackStatusChanged
        {
            add { _onHeadPhoneJackStatusChanged += value; }
            remove { _onHeadPhoneJackStatusChanged -= value; }
        }
        public event JackStatusChangedHandler _onHeadsetJackStatusChanged;
        public event JackStatusChangedHandler OnHeadsetJackStatusChanged
        {
            add { _onHeadsetJackStatusChanged += value; }
            remove { _onHeadsetJackStatusChanged -= value; }
        }
        public event JackStatusChangedHandler _onMicrophoneJackStatusChanged;
        public event JackStatusChangedHandler OnMicrophoneJackStatusChanged
        {
            add { _onMicrophoneJackStatusChanged += value; }
            remove { _onMicrophoneJackStatusChanged -= value; }
        }
        public event JackStatusChangedHandler _onLineInJackStatusChanged;
        public event JackStatusChangedHandler OnLineInJackStatusChanged
        {
            add { _onLineInJackStatusChanged += value; }
            remove { _onLineInJackStatusChanged -= value; }
        }
        public event JackStatusChangedHandler _onLineOutJackStatusChanged;
        public event JackStatusChangedHandler OnLineOutJackStatusChanged
        {
            add { _onLineOutJackStatusChanged += value; }
            remove { _onLineOutJackStatusChanged -= value; }
        }
        public event JackStatusChangedHandler _onFrontSpeakersJackStatusChanged;
        public event JackStatusChangedHandler OnFrontSpeakersJackStatusChanged
        {
            add { _onFrontSpeakersJackStatusChanged += value; }
            remove { _onFrontSpeakersJackStatusChanged -= value; }
        }
        public event JackStatusChangedHandler _onRearSpeakersJackStatusChanged;
        public event JackStatusChangedHandler OnRearSpeakersJackStatusChanged
        {
            add { _onRearSpeakersJackStatusChanged += value; }
            remove { _onRearSpeakersJackStatusChanged -= value; }
        }
        public event JackStatusChangedHandler _onCenterSpeakersJackStatusChanged;
        public event JackStatusChangedHandler OnCenterSpeakersJackStatusChanged
        {
            add { _onCenterSpeakersJackStatusChanged += value; }
            remove { _onCenterSpeakersJackStatusChanged -= value; }
        }

       
        #endregion

        #region Data members
        /// <summary>
        /// Internal List of all available audio jacks.
        /// </summary>
        public List<CxHDAudioJackConfig> _availableJacks;

        private Dictionary<AudioJackLocationClient, List<IAudioJackInformation>> _availableJacksByLocation;

        private Dictionary<CxIOJackLocation, AudioJackLocationClient> _availableJackLocationInfo;

        

        /// <summary>
        /// endpoint enumerator enumerates audio endpoints.
        /// It is used in this case to refresh jack status display for all jacks.
        /// </summary>
        private AudioEndPointClientEnumerator _audioEndPointEnumerator;

        /// <summary>
        /// SpeakerSetupClient that contains information regarding the logical speakers on the system/
        /// </summary>
        private SpeakerSetupClient _speakerSetupClient;

        private AudioEndPointClientEnumerator _endPointEnumerator;

        public AudioJackInformationOrientation _audioJackInformationOrientation;

        /// <summary>
        /// List of available audio jacks.
        /// </summary>
        private List<IAudioJackInformation> _audioJacks;

        private List<AudioJackInformationClient> _audioJacksInternal;

        private CxHDAudioConfig _cxHDAudioconfig;
        #endregion

        void audioFactory_OnPowerManagementStateChanged(CxPowerManagementState newPowerState)
        {
            Application.Current.Dispatcher.Invoke(new PowerManagementStateChangedHandler(OnPowerManagementStateChanged), newPowerState);
        }

        private void OnPowerManagementStateChanged(CxPowerManagementState newPowerState)
        {
            CxPowerManagementState newState = newPowerState;
        }

        public SpeakerSetupClient SpeakerSetupClient
        {
            get
            {
                return _speakerSetupClient;
            }
            set
            {
                try
                {
                    // Set the member value to the value sent in.
                    _speakerSetupClient = value;
                    
                    // cycle through all the available audio jacks to set the speakerconfigclient instance
                    // for a jack.
					foreach (AudioJackInformationClient ajClient in _audioJacksInternal)
                    {
                        ajClient.SpeakerSetupClient = value;
                    }
                  }
                catch(Exception ex)
                {
                    SmartAudioLog.Log("AudioJackEnumerator::SpeakerSetupClient{set;}", Severity.FATALERROR, ex);
                }
            }
        }

        public override IClientManager ClientManager
        {
            get
            {
                return base.ClientManager;
            }
        }

        /// <summary>
        /// PropertyChangeHandler for Speaker Configuration changes.
        ///  This for for cases where speaker configuration may change after initialization e.g. 
        /// Disabing surround mode for a 7.1 system
        /// </summary>
        private void SpeakerConfigurationChanged(object sender, PropertyChangedEventArgs e)
        {
		    // Only the SpeakerConfiguration property triggers a rebuild; any other property change
		    // is ignored.
		    if(e.PropertyName == "SpeakerConfiguration")
		    {
			    // call dispatcher invoke and update the available extension properties to reflect
			    // any chnages availb due to the new speaker configuration.
				    Application.Current.MainWindow.Dispatcher.BeginInvoke(
					    DispatcherPriority.Send, (RefreshJacks)RefreshJackTypes);
            }
        }

		private void AudioEndpointEnumerator_OnEndPointStateChanged(string pwstrDeviceId, NewEndPointChange newState)
		{
			try
			{
				// Whenever the end point status changes, we need to check if we need to refresh
				// the jack types. I.e. whether a jack is retaskable or not.
				// This will affect speaker bubbles on the dashboard which
				// will hookup with the corresponding jack type propertychanged event.
				// In the case of retaskable jacks it may bring
				// up new pin configuration selection pages and other options (Flash 683619)
				
				Application.Current.Dispatcher.Invoke(
					(RefreshJacks)RefreshJackTypes, new object[] { });

			}
			catch (Exception ex)
			{
				SmartAudioLog.Log("AudioJackEnumerator::AudioEndpointEnumerator_OnEndPointStateChanged()", Severity.FATALERROR, ex);
			}
		}

        private void clientManager_OnWindowStateChanged(SmartAudioWindowState windowState)
        {
            try
            {
                switch (windowState)
                {
                    case SmartAudioWindowState.ResumedFromSuspendedState:
                        // The UI refresh is queued at Send priority and so runs after this handler
                        // returns, which means after CheckJackStatusChanged has already been
                        // called.
                        Application.Current.MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Send, (RefreshJacks)RefreshJackStatus);
                        AudioFactory.CheckJackStatusChanged();

                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("AudioJackEnumerator::clientManager_OnWindowStateChanged()", Severity.FATALERROR, ex);
            }
        }

		public AudioJackInformationOrientation AudioJackInformationOrientation
		{
			get
			{
				return _audioJackInformationOrientation;
			}
			set
			{
				_audioJackInformationOrientation = value;
			}
		}

        /// <summary>
        /// Method to refresh jack status. 
        /// Mainly to force gui refresh for status changes for the
        /// jacks. This will mainly be called when the main application is restored 
        /// from a hibernate state. On the first restore from hibernate state
        /// we've noticed that the pin senses may not be reliable. As a result we will
        /// force our own refresh of Ui so that the user does not get to see incorrect
        /// jack status. The second resore from hibernate is usually reliable.
        /// </summary>
        private void RefreshJackStatus()
        {
            try
            {
                // The current IsJackPluggedIn value is re-sent as a plug event, so listeners
                // repaint even when the status has not changed.
                foreach(AudioJackInformationClient jackInfo in _audioJacksInternal)
					jackInfo.Fire_OnJackPluginStatusChanged(	
                        jackInfo.IsJackPluggedIn ? CxJackPluginStatus.ePluggedIn : CxJackPluginStatus.ePluggedOut);

            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("AudioJackEnumerator::RefreshJackStatus()", Severity.FATALERROR, "Failed to refresh jack status", ex);
            }
        }

        private void RefreshJackTypes()
        {
            try
            {
                foreach (AudioJackInformationClient jackInfo in _audioJacksInternal)
                {
                    // The jack type list is rebuilt first so that the SelectedItem notification
                    // reflects the new list.
                    jackInfo.JackTypeSelector.CreateJackTypesList();
					jackInfo.JackTypeSelector.FirePropertyChanged("SelectedItem");

                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("AudioJackEnumerator::RefreshJackStatus()", Severity.FATALERROR, "Failed to refresh jack status", ex);
            }

            
        }

      

        #region Destruction

        /// <summary>
        /// Destructor to make sure we've cleared things up when 
        /// </summary>
        ~AudioJackEnumerator()
        {
            Clear();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns a new list on every read; a jack that throws while being checked is logged and
        /// left out rather than failing the whole list.
        /// </summary>
        public List<IAudioJackInformation> RetaskeableJacks
        {
            get
            {
                List<IAudioJackInformation> retval = new List<IAudioJackInformation>();

                try
                {
                    foreach (IAudioJackInformation jackInfo in AvailableAudioJacks)
                    {
                        try
                        {
                            if (jackInfo.IsJackRetaskable)
                            {
                                retval.Add(jackInfo);
                            }
                        }
                        catch (Exception ex)
                        {
                            SmartAudioLog.Log("AudioJackEnumerator.AudioJacks {get}", Severity.FATALERROR, ex);
                        }
                    }
				}
				catch (Exception ex)
				{
					SmartAudioLog.Log("AudioJackEnumerator.RetaskeableJacks {get}", Severity.FATALERROR, ex);
				}

                return retval;
            }
        }

        private bool AddToSortByLocation(IAudioJackInformation jackInfo)
         {
            try
            {
                CxIOJackLocation jackLocation = CxIOJackLocation.eUnknown;
                try
                {
                    jackLocation = (jackInfo.AudioJackConfig as CxHDAudioJackConfig).JackLocation;
                }
                catch (Exception ex)
                {
                    // If the config is not a CxHDAudioJackConfig, this message line throws again
                    // inside the catch, and the outer catch then logs it and returns false.
                    SmartAudioLog.Log("AudioJackEnumerator::AddToSortByLocation(): Failed to get Jack info for Jack # " + (jackInfo.AudioJackConfig as CxHDAudioJackConfig).PortID + " Location unknown", Severity.FATALERROR, ex);
                    return false;
                }
                // Unknown or other locations are logged but still grouped, so all such jacks end
                // up together under one eUnknown or eOtherLocation entry.
                if (jackLocation == CxIOJackLocation.eUnknown || jackLocation == CxIOJackLocation.eOtherLocation)
                {
                    SmartAudioLog.Log("AudioJackEnumerator::AddToSortByLocation()", Severity.FATALERROR, "Jack # " + (jackInfo.AudioJackConfig as CxHDAudioJackConfig).PortID + " Location unknown");
                }

                // The first jack seen at a location creates that location's client and its list;
                // later jacks at the same location are appended to that list, so each location key
                // maps to exactly one client.
                if (_availableJackLocationInfo.ContainsKey(jackLocation) == false)
                {
                    // Create a location client to create a location on the UI for a particular jack.
                    try
                    {
                        AudioJackLocationClient jl = (AudioJackLocationClient)CreateItem(
                                                            "Audio Jack Location Client", AudioFactory);

                        jl.JackLocation = jackLocation;
                        _availableJackLocationInfo.Add(jackLocation, jl);

                        List<IAudioJackInformation> temp = new List<IAudioJackInformation>();
                        temp.Add(jackInfo);

                        _availableJacksByLocation.Add(jl, temp);
                        
                    }
                    catch (Exception ex)
					{
					SmartAudioLog.Log("AudioJackEnumerator::AddToSortByLocation(): Failed to add location information to list ", Severity.FATALERROR, ex);
                    }
				}
                else
                {
                    _availableJacksByLocation[_availableJackLocationInfo[jackLocation]].Add(jackInfo);
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("AudioJackEnumerator::AddToSortByLocation()", Severity.FATALERROR, ex);
                return false;
            }
            return true;
        }


        public virtual Dictionary<AudioJackLocationClient, List<IAudioJackInformation>> AvailableAudioJacksByLocation
        {
            get
            {
                // An empty dictionary is taken to mean "not yet built", so a machine with no jacks
                // at all triggers the rebuild on every read.
                if ( _availableJacksByLocation.Count == 0)
                {
                    // Refresh the AvailableAudioJacks getter now
					try
					{
						// Reading AvailableAudioJacks here is done only for its side effect of
						// filling _availableJacksByLocation; the local result is not used.
						List<IAudioJackInformation> jackInfo = AvailableAudioJacks;
					}
					catch (Exception ex)
					{
						SmartAudioLog.Log("AudioJackEnumerator::AvailableAudioJacksByLocation {get}", Severity.FATALERROR, ex);
					}
                }
                return _availableJacksByLocation;
            }
        }
        #endregion

        #region Methods

        private void AudioFactory_OnPortChanged(int port, CxJackPluginStatus newStatus)
        {
            // Port changes arrive from the audio factory and are marshalled onto the UI thread
            // synchronously before any jack or listener is touched.
            Application.Current.Dispatcher.Invoke(new PortStatusChangedHandler(OnPortStatusChangedHandler), port, newStatus);
        }
 


        /// <summary>
        ///  Method to dispatch port status change based on Jack ID
        /// </summary>
        public void OnPortStatusChangedHandler(int port, CxJackPluginStatus newStatus)
        {
            SmartAudioLog.Log("AudioJackEnumerator:: OnPortStatusChangedHandler", Severity.INFORMATION, "Jack# " + port + " Jack Status " + ((CxJackPluginStatus)newStatus).ToString());
			CxIOJackType jackType = new CxIOJackType();
			foreach (AudioJackInformationClient jackInfo in _audioJacksInternal)
			{
				try
				{
					// Every jack whose PortID matches gets both notifications; a port shared by
					// several jacks fires once per jack.
					if ((jackInfo.AudioJackConfig as CxHDAudioJackConfig).PortID == port)
					{
                        jackType = (jackInfo.AudioJackConfig as CxHDAudioJackConfig).JackType;

						//// check to call any appropriate jack events

						try
						{
						 // Fire an event for all conitnuations/listeners who registered for these events on
			            // a general level for all Audio Jacks
			            jackInfo_OnJackStatusChanged(jackInfo, newStatus);
						}
						catch (Exception ex)
						{
							 
							SmartAudioLog.Log("AudioJackEnumerator.OnPortStatusChangedHandler()", Severity.FATALERROR, "Failed while firing jack port status event ", ex);
						}

				        // fire an event to all interested listeners for this jack based on the type of jack
				        // that fired it
				        try
				        {
				          // Separate try blocks keep a failing listener on one path from stopping
				          // the other path.
				          jackInfo.Fire_OnJackStatusChanged(newStatus);
				        }
				        catch (Exception ex)
				        {
					        SmartAudioLog.Log("AudioJackEnumerator.OnPortStatusChangedHandler()", Severity.FATALERROR, "Failed while firing jack port status event on jack " + jackType , ex);
				        }

					}
				}
				catch (Exception ex)
				{
					SmartAudioLog.Log("AudioJackEnumerator.OnPortStatusChangedHandler()", Severity.FATALERROR, "Failed while firing jack port status event on jack ", ex);
				}
			}
        }
        #endregion


        public CxHDAudioConfig HDAudioConfig
        {
            get { return _cxHDAudioconfig; }
            set { _cxHDAudioconfig = value; }
        }

        /// <summary>
        /// PropertyChanged event handler when jack info changes.
        /// The changes are mainly status changed.
        /// 
        /// </summary>
        /// <param name="jackInformation">AudioJackClient that fired off the event.</param>
        /// <param name="newStatus">New plug-in status of the jack.</param>
        void jackInfo_OnJackStatusChanged(IAudioJackInformation jackInformation, CxJackPluginStatus newStatus)
        {
            try
            {
                // Invoke is synchronous, so the caller waits until all type-specific listeners
                // have run on the UI thread.
                Application.Current.Dispatcher.Invoke(
                    new JackStatusChangedHandler(OnJackStatusChangedHandler), jackInformation, newStatus);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("AudioJackEnumerator.jackInfo_OnJackStatusChanged", Severity.FATALERROR, ex);
            }

        }

		/// <summary>
		/// dispatches the jack port status changed event from IAudioJackInformation
		/// </summary>
        public void OnJackStatusChangedHandler(IAudioJackInformation audioJackInfo, CxJackPluginStatus newStatus)
		{
			try
			{
				// Each jack type is routed to one event only; eSpeakerOut goes to the headphone
				// listeners and eOutSub to the line-out listeners, and types with no case are
				// dropped.
				switch ((audioJackInfo.AudioJackConfig as CxHDAudioJackConfig).JackType)
				{
					case CxIOJackType.eMicIn:
                        if (_onMicrophoneJackStatusChanged != null)
                        {
                            _onMicrophoneJackStatusChanged.Invoke(audioJackInfo, newStatus);
                        }
						break;
					case CxIOJackType.eSpeakerOut:
						if (_onHeadPhoneJackStatusChanged != null)
                        {
                            _onHeadPhoneJackStatusChanged.Invoke(audioJackInfo, newStatus);
                        }
                        break;
					case CxIOJackType.eOutCenter:
						if (_onCenterSpeakersJackStatusChanged != null)
                        {
                            _onCenterSpeakersJackStatusChanged.Invoke(audioJackInfo, newStatus);
                        }

                        break;
					case CxIOJackType.eInLine:
                        if (_onLineInJackStatusChanged != null)
                        {
                            _onLineInJackStatusChanged.Invoke(audioJackInfo, newStatus);
                        }
						break;
					case CxIOJackType.eOutSub:
                        if (_onLineOutJackStatusChanged != null)
                        {
                            _onLineOutJackStatusChanged.Invoke(audioJackInfo, newStatus);
                        }
						break;
					case CxIOJackType.eOutFront:
						if (_onFrontSpeakersJackStatusChanged != null)
                        {
                            _onFrontSpeakersJackStatusChanged.Invoke(audioJackInfo, newStatus);
                        }
						break;
					case CxIOJackType.eOutRear:
						if (_onRearSpeakersJackStatusChanged != null)
                        {
                            _onRearSpeakersJackStatusChanged.Invoke(audioJackInfo, newStatus);
                        }
						break;
					case CxIOJackType.eHeadset:
						if (_onHeadsetJackStatusChanged != null)
                        {
                            _onHeadsetJackStatusChanged.Invoke(audioJackInfo, newStatus);
                        }
						break;
					case CxIOJackType.eUnknown:
						// Do nothing for this case
						break;
					default:
						break;
				}
			}

			catch(Exception ex)
			{
				SmartAudioLog.Log("AudioJackEnumerator.OnJackStatusChangedHandler",Severity.FATALERROR, ex);
			}
        }
       

        /// <summary>
        /// Called from the finalizer, so it may run on the finalizer thread after the lists have
        /// been created and filled.
        /// </summary>
        public void Clear()
        {
            // clear the available audio jacks .
            _audioJacks.Clear();

            // clear the available audio jacks internal.
            _availableJacks.Clear();

            // _audioJacks has already been emptied by this point, so this loop never runs and no
            // jack handler is detached here.
            foreach (AudioJackInformationClient jackClient in _audioJacks)
            {
                jackClient.OnJackStatusChanged -= new JackStatusChangedHandler(jackInfo_OnJackStatusChanged);
            }
        }

        public override string HeaderText
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_MENU_JackInformation;
            }
        }
    }
}
