/*
 * Gathers three version strings for an About page: the audio driver and HD Audio API versions from
 * the factory's DeviceIOConfig, and the version of the executing assembly. The constructor only
 * stores the factory, so the version properties stay null until Initialize runs. OnLanguageChanged
 * re-runs Initialize so the localized Unknown fallback follows the new language.
 */
namespace SmartAudio.Core.Client
{
    #region Using directives.
        using System;
        using System.Windows;
        using System.Windows.Controls;
        using CxHDAudioAPILib;

using SmartAudio.Localization.Properties;
		using SmartAudio.Core.Utilities;
    #endregion

    /// <summary>
    /// About client
    /// </summary>
    public class AboutClient : AudioClient
    {
        private CxHDAudioFactory _audioFactory;
        public AdditionalGUISettings _additionalGUISettings;


        private string _audioDriverVersion;
        private string _hdaudioAPIVersion;
        private string _smartAudioVersion;
                
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="audioFactory">HD Audio API Factory</param>
        public AboutClient(CxHDAudioFactory audioFactory)                        
            : base("About Client",audioFactory)
        {
            IsRootItem = true;
            this._audioFactory = audioFactory;

            // Created once per client and exposed read-only through the AdditionalGUISettings
            // property; Initialize never replaces it.
            _additionalGUISettings = new AdditionalGUISettings();
            return;
        }

        /// <summary>
        /// Initialize the client
        /// </summary>
        /// <returns></returns>
        public override bool Initialize()
        {
            // Driver Version.
            try
            {
                // An empty driver version and a failed read both end as the localized Unknown
                // label.
                _audioDriverVersion = this._audioFactory.DeviceIOConfig.DriverVersion;
                if (_audioDriverVersion == String.Empty) _audioDriverVersion = SmartAudioLocalizableStrings.NamedStrings.UnknownLabel;
            }
            catch (System.Exception exception)
            {
                SmartAudioLog.Log("AboutClient : Initialize Driver version",Severity.WARNING, exception);
                _audioDriverVersion = SmartAudioLocalizableStrings.NamedStrings.UnknownLabel;
                
            }

            // HD Audio API Version.
            _hdaudioAPIVersion = this._audioFactory.DeviceIOConfig.APIVersion;

			// SmartAudio Version.
            try
            {
                // The API version read just above has no fallback, so an exception there leaves
                // Initialize before this point.
                System.Reflection.Assembly exeAssembly = System.Reflection.Assembly.GetExecutingAssembly();

                System.Reflection.AssemblyName exeName = exeAssembly.GetName(false);
                if (exeName != null)
                {
                    _smartAudioVersion = exeName.Version.ToString();
                }
            }
            catch (System.Exception exception)
            {
                SmartAudioLog.Log("AboutClient : Initialize SmartAudio version",Severity.WARNING, exception);
                _smartAudioVersion = SmartAudioLocalizableStrings.NamedStrings.UnknownLabel;
            }
            return true;
        }

        #region properties

        public AdditionalGUISettings AdditionalGUISettings
        {
            get { return _additionalGUISettings; }
        }

        public String DriverVersion
        {
            get { return this._audioDriverVersion; }
        }

        public String HDAudioAPIVersion
        {
            get { return this._hdaudioAPIVersion; }
        }

        public String SmartAudioVersion
        {
            get { return this._smartAudioVersion; }
        }

        public override string HeaderText
        {
            get
            {
                return SmartAudio.Localization.Properties.Resources.SA_About;
            }
        }

        public override bool OnLanguageChanged(object reserved)
        {
            // Refreshes the stored strings before the base class handles the change, so the
            // Unknown fallbacks are re-read in the new language; Initialize's bool result is
            // ignored.
            Initialize();

            return base.OnLanguageChanged(reserved);

        }
        #endregion
    }
}
