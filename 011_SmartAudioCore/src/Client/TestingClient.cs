/*
 * A root-level audio client that carries a numeric testing-options value, which starts at zero,
 * and its own AdditionalGUISettings instance, created once in the constructor and exposed
 * read-only.
 */
using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// Client holding the testing options
    /// </summary>
    public class TestingClient : AudioClient
    {
        /// <summary>
        /// Never replaced after construction, so every caller of the property gets this same
        /// object.
        /// </summary>
        private AdditionalGUISettings _additionalGUISettings;

        /// <summary>
        /// Access to testing Options
        /// </summary>
        public ulong TestingOptions { get; set; }

        public TestingClient(CxHDAudioFactory audioFactory)
            : base("Testing Client",audioFactory)
        {
            IsRootItem = true;
            _additionalGUISettings = new AdditionalGUISettings();
            TestingOptions = 0;
        }

        public AdditionalGUISettings AdditionalGUISettings
        {
            get
            {
                return _additionalGUISettings;
            }
        }
    }
}
