using CxHDAudioAPILib;
using SmartAudio.Localization.Properties;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// UI Tab 1 : Provides the user a central location for common settings (volume, mute...)
    /// Also present a general visual launching point for Speaker/Headphone/Microphone settings.
    /// </summary>
    public class MainClient : AudioClient
    {
        /// <summary>
        /// Constructs the main client
        /// </summary>
        /// <param name="audioFactory"></param>
        public MainClient(CxHDAudioFactory audioFactory) : base("Main Client", audioFactory)
        {
            // Marks this client as the first item when the client tree is built.
            IsRootItem = true;
        }

        public AudioEndPointClientEnumerator HDAudioEndPointFeature { get; set; }

        public override string HeaderText
        {
            // Read from the localized resources on every access, so the header follows the current
            // UI culture.
            get { return Resources.SA_XAML_Main; }
        }

        /// <summary>
        /// Abstracts the handler text from the Control creator
        /// </summary>
        public override string Handler
        {
            // The control creator matches on this exact text to choose the container, so it must
            // stay in step with the names that creator knows.
            get { return "Scroll Container"; }
        }
    }
}
