/*
 * Turns jack plug and unplug events into popup requests for retaskable jacks. Assigning
 * ClientManager attaches a handler to every available jack. Each status change is filtered, may
 * dismiss the open popup, is queued, and then raises OnShowNextJackHandler, which the constructor
 * subscribes to this class's own handler. That handler asks the view through OnIsJackPopupActive
 * whether a popup is open; if none is, ShowNextPluggedJack takes one queued entry and shows it
 * when the jack was plugged and its popup is enabled. The view supplies the show, dismiss, active
 * and editing callbacks.
 */
using System.Threading;
using System;
using System.Windows;
using CxHDAudioAPILib;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Client
{
    public class AudioJackPopupClient : AudioClient
    {
        #region Event Delegates
        /// <summary>
        /// Raised after each queued status change; the constructor subscribes this class's own
        /// handler first, so that handler runs before any handler added later.
        /// </summary>
        public event ShowNextJackHandler OnShowNextJackHandler;

        public event IsJackPopupActiveHandler OnIsJackPopupActive;

        public event ShowJackPopupHandler OnShowJackPopupHandler;

        public event DismissPopupHandler OnDismissPopupHandler;

        public event IsJackPopupEditingHandler OnIsJackPopupEditing;

        /// <summary>
        /// Restores the popup's own defaults when the user restores the defaults.
        /// </summary>
        public delegate void AudioJackPopupDefaults();
        public AudioJackPopupDefaults RestoreDefaults { get; set; }
        #endregion

        #region Private Fields
        /// <summary>
        /// Pending jack status changes, updated with each jack's port ID, status and jack info;
        /// ShowNextPluggedJack removes one entry per call.
        /// </summary>
        private JackStatusQueue _jackStatusQueue;
        private AudioJackEnumerator _audioJackEnumerator;
        #endregion

        #region Constructor
        public AudioJackPopupClient(CxHDAudioFactory audioFactory, AudioJackEnumerator audioJackEnumerator) : base("Audio Jack Popup Client", audioFactory)
        {
            IsRootItem = true;
            IsChild = false;                 
            _jackStatusQueue = new JackStatusQueue();
            OnShowNextJackHandler += new ShowNextJackHandler(AudioJackPopupClient_OnShowNextJackHandler);                        
            _audioJackEnumerator = audioJackEnumerator;                          
        }       

        /// <summary>
        /// Shows the next queued jack when no popup is open; if a popup is open and the jack was
        /// unplugged, the popup is dismissed. Nothing happens when no OnIsJackPopupActive handler
        /// is attached.
        /// </summary>
        void AudioJackPopupClient_OnShowNextJackHandler(IAudioJackInformation audioJackInfo, CxJackPluginStatus newStatus)
        {          
            try
            {
                if (OnIsJackPopupActive != null)
                {
                    if (!OnIsJackPopupActive(audioJackInfo, newStatus))
                    {
                        ShowNextPluggedJack();
                    }
                    else//If the popup is already active, then a new one has been signaled by Unplugin event
                        if (newStatus == CxJackPluginStatus.Unplugged && OnIsJackPopupActive(audioJackInfo,newStatus))
                        {
                            OnDismissPopupHandler(audioJackInfo, newStatus);
                        }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("AudioJackPopupClient::AudioJackPopupClient_OnShowNextJackHandler()", Severity.FATALERROR, ex);
            }
        }
        #endregion

        #region Public Property
        public AudioJackEnumerator AudioJackEnumerator { get { return _audioJackEnumerator; } }

        public override IClientManager ClientManager { 
            get
            {
                return base.ClientManager;
            } 
            set
            {
                base.ClientManager = value;
                // Each assignment attaches the status handler to every available jack again, so
                // assigning twice makes each jack event run the handler twice.
                ListenToJackSenseEvents();
            }
        }
        #endregion

        #region Public Methods       

        public void ListenToJackSenseEvents()
        {
            try
            {
                // The foreach casts each item to AudioJackInformationClient; an item of another
                // type throws, the exception is logged, and the remaining jacks get no handler.
                foreach (AudioJackInformationClient jackClient in AudioJackEnumerator.AvailableAudioJacks)
                {
                    jackClient.OnJackStatusChanged += new JackStatusChangedHandler(jackClient_OnJackStatusChanged);
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("AudioJackPopupClient::ListenToJackSenseEvents()", Severity.FATALERROR, ex);
            }
        }

        /// <summary>
        /// Shows the popup on request, from the jack retasking button: for the first retaskable
        /// jack that is plugged in, or the first retaskable one when none is, whether or not its
        /// popup is turned off. Nothing is shown while a popup is being edited or when no popup
        /// view is attached.
        /// </summary>
        public void ShowPopupFromButton()
        {
            try
            {
                if (OnShowJackPopupHandler == null || (OnIsJackPopupEditing != null && OnIsJackPopupEditing()))
                {
                    return;
                }

                IAudioJackInformation jackToPopup = null;
                foreach (IAudioJackInformation jackInfo in AudioJackEnumerator.AvailableAudioJacks)
                {
                    if (jackInfo.IsJackRetaskable)
                    {
                        if (jackInfo.IsJackPluggedIn)
                        {
                            jackToPopup = jackInfo;
                            break;
                        }
                        if (jackToPopup == null)
                        {
                            jackToPopup = jackInfo;
                        }
                    }
                }

                if (jackToPopup != null)
                {
                    // The status passed is the chosen jack's current plug state, not a queued
                    // event.
                    OnShowJackPopupHandler(jackToPopup, jackToPopup.IsJackPluggedIn ? CxJackPluginStatus.Plugged : CxJackPluginStatus.Unplugged);
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("AudioJackPopupClient::ShowPopupFromButton()", Severity.FATALERROR, ex);
            }
        }
        #endregion

        #region Event Handlers
        void jackClient_OnJackStatusChanged(IAudioJackInformation audioJackInfo, CxJackPluginStatus newStatus)
        {
            try
            {
                if (audioJackInfo.IsJackRetaskable == false)
                {
                    return;
                }

                // An unplug is handled only when that jack already has a queued entry or a popup
                // is open; otherwise it is dropped without touching the queue.
                if (newStatus == CxJackPluginStatus.Unplugged && !_jackStatusQueue.IsAlreadyQueued(audioJackInfo) && !OnIsJackPopupActive(audioJackInfo, newStatus))
                {
                    return;
                }

                // With a popup open, an unplug dismisses it and then goes on to be queued; a plug
                // returns here, so no second popup is queued.
                if (OnIsJackPopupActive(audioJackInfo,newStatus))
                {
                    if(newStatus == CxJackPluginStatus.Unplugged)
                    {
                        OnDismissPopupHandler(audioJackInfo, newStatus);
                    }
                    else
                    {
                        return;
                    }
                }

                // Unplug entries are queued as well; ShowNextPluggedJack dequeues them but shows
                // only plugged entries.
                _jackStatusQueue.UpdateQueue(Convert.ToInt32(audioJackInfo.AudioJackConfig.PortID), newStatus, audioJackInfo);

                if (OnShowNextJackHandler != null)
                {
                    OnShowNextJackHandler(audioJackInfo, newStatus);
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("AudioJackPopupClient::jackClient_OnJackStatusChanged()", Severity.FATALERROR, ex);
            }
        }
        #endregion

        #region Private Properties
        /// <summary>
        /// The global popup switch kept in the client manager's settings, separate from the
        /// per-jack ShowJackPopup checked in ShowNextPluggedJack; ClientManager must be set before
        /// this is read.
        /// </summary>
        public bool ShowJackPopup
        {
            get
            {
                return (ClientManager.Settings.ShowJackPopup);
            }
            set
            {
                ClientManager.Settings.ShowJackPopup = value;
            }
        }
        #endregion

        #region Private Methods       

        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
            // The view's own defaults are restored before the base restore runs.
            if (RestoreDefaults != null)
            {
                RestoreDefaults();
            }
            return base.OnRestoreToDefaults(smartAudioSettings);
        }

        public override bool OnLanguageChanged(object reserved)
        {
            // Raised so that bindings re-read LocationName after the language changes.
            FirePropertyChanged("LocationName");
            return base.OnLanguageChanged(reserved);
        }

        public void ShowNextPluggedJack()
        {
            try
            {
                // Nothing is dequeued while a popup is being edited or when no editing handler is
                // attached; entries stay queued for a later call.
                if (_jackStatusQueue.CurrentQueue.Count > 0 && OnIsJackPopupEditing != null && !OnIsJackPopupEditing())
                {
                    // Exactly one entry is removed per call even when nothing is shown, for
                    // example an unplug entry or a jack whose popup is turned off.
                    JackStatusInfo statusInfoToPopup = _jackStatusQueue.CurrentQueue.Dequeue();
                    if (statusInfoToPopup.NewStatus == CxJackPluginStatus.Plugged && OnShowJackPopupHandler != null && statusInfoToPopup.AudioJackInformation.ShowJackPopup)
                    {
                        //Sleeping before the popup is shown. After certain jacks are initialized, they are reported as plugged
                        //right after being reported as unplugged.
                        Thread.Sleep(1000);
                        // The one-second wait above blocks the thread that delivered the jack
                        // event.
                        OnShowJackPopupHandler(statusInfoToPopup.AudioJackInformation, statusInfoToPopup.NewStatus);
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("AudioJackPopupClient::ShowNextPluggedJack()", Severity.FATALERROR, ex);
            }
        }
        #endregion
    }
}
