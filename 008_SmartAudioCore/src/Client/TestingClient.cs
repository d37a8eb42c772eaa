/*
 * Provides a root client that carries a 64-bit options value, starting at 0, and its own new
 * AdditionalGUISettings instance, exposed read-only.
 */
using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{
    #region testing
    public class TestingClient : AudioClient
    {
        private AdditionalGUISettings _additionalGUISettings = null;

        /// <summary>
        /// Nothing in this class reads or interprets these bits.
        /// </summary>
        public ulong TestingOptions { get; set; }

        public TestingClient(CxHDAudioFactory audioFactory)
            : base("Testing Client", audioFactory)
        {
            IsRootItem = true;

            _additionalGUISettings = new AdditionalGUISettings();
            TestingOptions = 0;
        }

        #region Properties
        public AdditionalGUISettings AdditionalGUISettings { get { return _additionalGUISettings; } }

        #endregion
    }
    #endregion
}
