using SmartAudio.Core;
using SmartAudio.Core.Audio;
using SmartAudio.Core.Client.GalmerexRender;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.HP.Client.ListeningExperience
{
    /// <summary>
    /// This class manages the Audio Enhancement controls.
    /// </summary>
    public class ListeningExperienceClient : AudioFeatureClientModule
    {
        /// <summary>
        /// Variables and structures.
        /// </summary>
        public delegate void ListeningExperienceEnhancementDefaults();
        /// <summary>
        /// The enhancement handler assigns this. If it is unset, OnRestoreToDefaults fails without
        /// restoring anything.
        /// </summary>
        public ListeningExperienceEnhancementDefaults RestoreEnhDefaults;

        public delegate void ListeningExperienceEqualizerDefaults();
        /// <summary>
        /// EqualizerHandler.Connect assigns this to ResetDefaults.
        /// </summary>
        public ListeningExperienceEqualizerDefaults RestoreEqDefaults;

        /// <summary>
        /// Device state of the listening endpoints - enabled/disabled. The default state is false, or 
        ///     they will be enabled in the driver.
        ///     
        ///     If we determine that the each individual endpoint has been turned off,
        ///     then our state will be false, else true, meaning the user has disabled them all via the system audio tray. 
        /// </summary>
        private bool _listeningEndpointsDisabled = false;


        /// <summary>
        /// Constructor to initialize the audio enhancement UI.
        /// </summary>
        public ListeningExperienceClient(CxAudioFeatureFactory audioFactory, IClientManager clientManager) : base("Listening Experience Client", audioFactory)
        {
            this.IsRootItem = true;
            this.HeaderText = HpLocalizableStrings.NamedStrings.ListeningExperience;
        }

        public GalmerexRenderClient GalmerexRenderClient
        {
            get
            {
                // This cast assumes the factory is a CxAudioFeatureFactory; any other factory type
                // throws.
                return ((CxAudioFeatureFactory)AudioFeatureFactory).RenderClientFactory._GalmerexRenderClient;
            }
        }

        /// <summary>
        /// Over-ride method to initialize the controls.
        /// </summary>
        public override bool Initialize()
        {
            return base.Initialize();
        }

        #region Properties

        /// <summary>
        /// This raises PropertyChanged even when the value did not change, because the setter
        /// itself raises nothing.
        /// </summary>
        public void AreListeningEndPointsDisabled(bool isDisabled)
        {
            this.ListeningEndpointsDisabled = isDisabled;
            FirePropertyChanged("ListeningEndpointsDisabled");
        }

        /// <summary>
        /// Property to store the cached enum state of whether or not the speaker endpoint is enabled or disabled.
        /// </summary>
        public bool ListeningEndpointsDisabled
        {
            get { return this._listeningEndpointsDisabled; }
            set
            {
                if (value != this._listeningEndpointsDisabled)
                {
                    this._listeningEndpointsDisabled = value;
                }
            }
        }        

        #endregion

        #region Callbacks

        /// <summary>
        /// Parent callback if the user presses the HP and Audio Tray Reset buttons in the "Advance Settings" pane -
        /// This will send a message to each handler to allow the handler to read the client default settings and apply
        /// them/make a call to the driver.
        /// </summary>
        /// <param name="smartAudioSettings">The smartaudio.conf settings.</param>
        /// <returns></returns>
        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
            if (this.RestoreEnhDefaults != null)
            {
                this.RestoreEnhDefaults();
            }
            else
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.ListeningExperience.ListeningExperienceClient.OnRestoreToDefaults()", Severity.Warning, "Failed to restore listening experience defaults");
                return false;
            }

            // This is reached only when the enhancement restore ran. A missing enhancement
            // delegate returns false before the equalizer is reset.
            if (this.RestoreEqDefaults != null)
            {
                this.RestoreEqDefaults();
            }
            else
            {
                SmartAudioLog.Log("SmartAudio.HP.Client.ListeningExperience.ListeningExperienceClient.OnRestoreToDefaults()", Severity.Warning, "Failed to restore listening experience defaults");
                return false;
            }

            return true;
        }

        #endregion

    }
}
