/*
 * Collects three version strings for an About page and exposes them as read-only properties, along
 * with header text and a settings object. Initialize reads the driver version and the API version
 * from the factory's device I/O configuration, and the application version from the executing
 * assembly. If reading the driver or assembly version fails, the failure is logged and a localized
 * unknown label is used instead. A language change re-runs Initialize before handing on to the
 * base class, so that label follows the current language.
 */
namespace SmartAudio.Core.Client
{
    using global::System;
    using global::System.Windows;
    using global::System.Windows.Controls;
    using global::System.Windows.Data;
    using global::System.Windows.Interop;
    using global::System.Windows.Media;
    using global::System.Diagnostics;
    using global::System.Globalization;
    using global::System.Threading;
    using global::System.Reflection;

    using global::SmartAudio.Core;
    using global::SmartAudio.Core.PInvoke;
    using global::SmartAudio.Core.Controls;
    using global::SmartAudio.Core.Topology;


    public class AboutClient : AudioClient
    {
        private CxHDAudioAPILib.CxHDAudioFactory _audioFactory;
        public AdditionalGUISettings _additionalGUISettings;

        private String _audioDriverVersion;
        private String _hdaudioAPIVersion;
        private String _smartAudioVersion;

        public AboutClient(CxHDAudioAPILib.CxHDAudioFactory audioFactory) :
            base("About Client", audioFactory)
        {
            IsRootItem = true;
            _audioFactory = audioFactory;
            _additionalGUISettings = new AdditionalGUISettings();

        }

        #region IInitializable Members

        public override bool Initialize()
        {

            // Get Audio driver version
            try
            {
                _audioDriverVersion = _audioFactory.DeviceIOConfig.DriverVersion;
                // An empty driver version string is shown as the unknown label rather than left
                // blank.
                if(_audioDriverVersion == string.Empty)
                    _audioDriverVersion = Localization.SmartAudioLocalizableStrings.NamedStrings.UnknownLabel;
            }
            catch (Exception ex)
            {
                // A failed read is only logged as a warning, so Initialize still goes on to read
                // the other versions and returns true.
                SmartAudioLog.Log("AboutClient : Initialize Driver version", Severity.WARNING, ex);
                _audioDriverVersion = Localization.SmartAudioLocalizableStrings.NamedStrings.UnknownLabel;
            }


            // Get API version
            _hdaudioAPIVersion = _audioFactory.DeviceIOConfig.APIVersion;

            // Get SmartAudio App Version
            try
            {
                AssemblyName appName = Assembly.GetExecutingAssembly().GetName(false);
                // If GetName returned null, the field keeps its earlier value, which is null on
                // the first call.
                if (appName != null)
                {
                    _smartAudioVersion = appName.Version.ToString();
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("AboutClient : Initialize SmartAudio version", Severity.WARNING, ex);
                _smartAudioVersion = Localization.SmartAudioLocalizableStrings.NamedStrings.UnknownLabel;
            }

            return true;
        }
        #endregion


        public AdditionalGUISettings AdditionalGUISettings
        {
            get { return _additionalGUISettings; }
        }

        public String DriverVersion
        {
            get { return _audioDriverVersion; }
        }

        public String HDAudioAPIVersion
        {
            get { return _hdaudioAPIVersion; }
        }

        public String SmartAudioVersion
        {
            get { return _smartAudioVersion; }
        }

        public override String HeaderText
        {
            get
            {
                // The header is fetched from resources on every get, so it follows the current
                // culture without caching.
                return Localization.Properties.Resources.SA_About;
            }
        }

        public override bool OnLanguageChanged(object reserved)
        {
            // Initialize runs first so that a fallback unknown label is re-read in the new
            // language before the base handling runs.
            Initialize();
            return base.OnLanguageChanged(reserved);
        }
    }
}
