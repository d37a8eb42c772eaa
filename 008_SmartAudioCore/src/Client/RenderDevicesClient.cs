using CxHDAudioAPILib;
using SmartAudio.Localization.Properties;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// Handles all cilent adjustments
    /// Typically represented as an expander on the main user interface page
    /// </summary>
    public class RenderDevicesClient : AudioClient
    {
        # region Constructor

        /// <summary>
        /// Initializes a new instance of the RenderDevicesClient class.
        /// </summary>
        /// <param name="audioFactory"></param>
        public RenderDevicesClient(CxHDAudioFactory audioFactory)
            : base("Speakers Client", audioFactory)
        {
            // Marks this client as a root of the tree alongside the main and microphone clients.
            IsRootItem = true;
            // This assigns through the base Handler setter instead of overriding the getter. The
            // control creator matches on the text "Tab Container".
            Handler = "Tab Container";
        }

        # endregion

        #region Properties

        public override string HeaderText
        {
            get
            {
                // The header is read from the localized resources on every access.
                return Resources.SA_MENU_SpeakerHeadphones;
            }
        }

        #endregion
    }
}
