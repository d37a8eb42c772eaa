/*
 * Provides the output-page client module and the detector that picks the single sound-enhancement
 * engine for it. ListeningExperienceClient holds two restore delegates that page code assigns, and
 * OnRestoreToDefaults runs enhancement defaults first and equalizer defaults second.
 * EnhancementPlugin's first instance becomes a process-wide singleton, probes the engines in
 * order, keeps the first that constructs, and wires each of its three engine sliders to the
 * matching band binding of an EnhancementFormats. The chosen type is static, so PluginType reports
 * it to code that holds no instance.
 */
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Audio;
using SmartAudio.Core.Client.GalmerexRender;
using SmartAudio.HP;
using SmartAudio.HP.Client.ListeningExperience;

namespace SmartAudio.ZALMETOR.Client.ListeningExperience
{
    public class ListeningExperienceClient : AudioFeatureClientModule
    {
        public delegate void ListeningExperienceEnhancementDefaults();
        public delegate void ListeningExperienceEqualizerDefaults();
        /// <summary>
        /// Both delegates are null until page code assigns them; OnRestoreToDefaults treats a null
        /// one as failure.
        /// </summary>
        public ListeningExperienceEnhancementDefaults RestoreEnhDefaults;
        public ListeningExperienceEqualizerDefaults RestoreEqDefaults;

        CxHDAudioConfig _cxHDAudioConfig;
        public static bool _equalizerEnabled;
        private bool _listeningEndpointsDisabled;

        public CxHDAudioConfig HDAudioConfig
        {
            get { return _cxHDAudioConfig; }
            set
            {
                _cxHDAudioConfig = value;
            }
        }

        private CxHDAudioEndPoint _MICAudioEndPoint;
        public CxHDAudioEndPoint MICAudioEndPoint
        {
            get { return _MICAudioEndPoint; }
            set { _MICAudioEndPoint = value; }
        }

        public GalmerexRenderClient GalmerexRenderClient
        {
            // Casts the base factory to CxAudioFeatureFactory, which throws InvalidCastException
            // for any other factory type, and returns whatever render client that factory
            // currently holds.
            get { return ((CxAudioFeatureFactory)AudioFeatureFactory).RenderClientFactory._GalmerexRenderClient; }
        }

        /// <summary>
        /// Class Constructor
        /// </summary>
        public ListeningExperienceClient(CxAudioFeatureFactory audioFactory)
            : base("Listening Experience Client", audioFactory)
        {
            IsRootItem = true;
            HeaderText = IXVEVO.LocalizableStrings.NamedStrings.OutputPage;
        }

        /// <summary>
        /// Initialization of the module
        /// </summary>
        /// <returns></returns>
        public override bool Initialize()
        {
            return base.Initialize();
        }

        /// <summary>
        /// Set whether the listening endpoints are disabled
        /// </summary>
        /// <param name="isDisabled"></param>
        public void AreListeningEndPointsDisabled(bool isDisabled)
        {
            // The property setter raises no change notification itself, so the notification is
            // fired here, even when the value did not change.
            ListeningEndpointsDisabled = isDisabled;
            FirePropertyChanged("ListeningEndpointsDisabled");
        }

        public bool ListeningEndpointsDisabled
        {
            get { return _listeningEndpointsDisabled; }
            set
            {
                if (value != _listeningEndpointsDisabled)
                {
                    _listeningEndpointsDisabled = value;
                }
            }
        }

        /// <summary>
        /// Custom restore to defaults for the Listening Experience Page.
        /// </summary>
        /// <param name="smartAudioSettings">Container used when defaulting from flash.</param>
        /// <returns>false if a restore to defaults handler is not set.</returns>
        public override bool OnRestoreToDefaults(SmartAudioSettings smartAudioSettings)
        {
            // Stops at the first missing handler: with no enhancement handler the equalizer
            // handler is never called, and the method logs and returns false.
            if (RestoreEnhDefaults != null)
            {
                RestoreEnhDefaults();
            }
            else
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.ListeningExperienceClient.OnRestoreToDefaults()", Severity.Warning, "Failed to restore listening experience defaults");
                return false;
            }

            if (RestoreEqDefaults != null)
            {
                RestoreEqDefaults();
            }
            else
            {
                SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.ListeningExperienceClient.OnRestoreToDefaults()", Severity.Warning, "Failed to restore listening experience defaults");
                return false;
            }
            // True only when both handlers were present and ran.
            return true;
        }
    }  

    /// <summary>
    /// Picks one installed sound-enhancement engine in a fixed order, Callario, then DTS, then SR,
    /// and binds its three sliders.
    /// </summary>
    public class EnhancementPlugin
    {
        /// <summary>
        /// Values 1 to 3 name the engines; None (0) stays in place when detection finds no usable
        /// engine.
        /// </summary>
        public enum EnhancementType
        {
            None = 0,
            DTS = 1,
            SR = 2,
            Callario = 3,
        }
        /// <summary>
        /// Static, so it is shared by all instances; only the singleton's constructor writes it.
        /// </summary>
        static EnhancementType _enhancementType = EnhancementType.None;
        public EnhancementFormats _sliderBindings;
        public SmartAudio.Core.Client.AudioEnhancement _audioEnhancement;
        static EnhancementPlugin _singleton = null;
        private SmartAudio.Core.Interfaces.IClientManager _clientManager;

        public static EnhancementType PluginType
        {
            get { return _enhancementType; }
        }

        public static EnhancementPlugin Singleton
        {
            get { return _singleton; }
        }

        public EnhancementPlugin(SmartAudio.Core.Interfaces.IClientManager clientManager)
        {
            // Only the first instance runs detection; a later instance leaves its own fields null
            // and its client manager unset, while Singleton keeps returning the first.
            if (_singleton == null)
            {
                _singleton = this;
                _clientManager = clientManager;

                #region Callario Detection
                // Engines are tried only while _audioEnhancement is null, so the first engine
                // whose object constructs without throwing is kept, even if it has no bass slider.
                if (SmartAudio.Callario.CallarioClient.IsCallarioInstalled())
                {
                    try
                    {
                        _audioEnhancement = new SmartAudio.Callario.CallarioClient();
                        // A null bass slider keeps the engine object but skips slider wiring,
                        // leaving the type at None and, because _audioEnhancement is set, leaving
                        // later engines untried.
                        if (_audioEnhancement._sliderBass != null)
                        {
                            _sliderBindings = new EnhancementFormats(EnhancementType.Callario);
                            // Each engine slider gets the matching band binding's Callback, so the
                            // engine can hand its slider object to the binding: bass to band 1,
                            // center to band 3, focus to band 5.
                            _audioEnhancement._sliderBass._callback = _sliderBindings._band1Binding.Callback;
                            _audioEnhancement._sliderCenter._callback = _sliderBindings._band3Binding.Callback;
                            _audioEnhancement._sliderFocus._callback = _sliderBindings._band5Binding.Callback;

                            // Set last, so the type is reported as Callario only after all three
                            // callbacks were assigned without throwing.
                            _enhancementType = EnhancementType.Callario;
                        }
                    }
                    catch (System.Exception e)
                    {
                        // Only the Callario path clears the engine on failure, so DTS detection
                        // can still run; a DTS failure leaves its partial object and SR is
                        // skipped.
                        _audioEnhancement = null;
                        SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.OutputPage.EnhancementPlugin()", Severity.Error, "Failed to initialize Callario", e);
                    }
                }
                #endregion

                #region DTS Detection
                // The DTS check receives whether the I2S codec is enabled and returns a number;
                // any nonzero result counts as installed.
                if (_audioEnhancement == null && SmartAudio.DTS.DTSClient.IsDtsinstalled(GlobalDefinitions.IsI2SCodecEnabled) != 0)
                {
                    try
                    {
                        _audioEnhancement = new SmartAudio.DTS.DTSClient();
                        if (_audioEnhancement._sliderBass != null)
                        {
                            _sliderBindings = new EnhancementFormats(EnhancementType.DTS);
                            _audioEnhancement._sliderBass._callback = _sliderBindings._band1Binding.Callback;
                            // DTS maps treble to band 3 and clarity to band 5, where Callario and
                            // SR use center and focus.
                            _audioEnhancement._sliderTreble._callback = _sliderBindings._band3Binding.Callback;
                            _audioEnhancement._sliderClarity._callback = _sliderBindings._band5Binding.Callback;

                            _enhancementType = EnhancementType.DTS;
                        }
                    }
                    catch (System.Exception e)
                    {
                        SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.AudioEnhancementHandler.Connect()", Severity.Error, "Failed to initialize DTS", e);
                    }
                }
                #endregion
                #region SR Detection             
                if (_audioEnhancement == null && SmartAudio.SoundResearch.SoundResearchClient.IsSoundResearchInstalled())
                {
                    try
                    {
                        _audioEnhancement = new SmartAudio.SoundResearch.SoundResearchClient();

                        if (_audioEnhancement._sliderBass != null)
                        {
                            _sliderBindings = new EnhancementFormats(EnhancementType.SR);
                            // Same center and focus mapping as Callario; each SrSliderBinding
                            // reads the slider's Value when its Callback receives the SR control.
                            _audioEnhancement._sliderBass._callback = _sliderBindings._band1Binding.Callback;
                            _audioEnhancement._sliderCenter._callback = _sliderBindings._band3Binding.Callback;
                            _audioEnhancement._sliderFocus._callback = _sliderBindings._band5Binding.Callback;

                            _enhancementType = EnhancementType.SR;
                        }
                    }
                    catch (System.Exception e)
                    {
                        SmartAudioLog.Log("SmartAudio.ZALMETOR.Client.ListeningExperience.AudioEnhancementHandler.Connect()", Severity.Error, "Failed to initialize SoundResearch", e);
                    }
                }
                #endregion
            }

        }
    }
}
