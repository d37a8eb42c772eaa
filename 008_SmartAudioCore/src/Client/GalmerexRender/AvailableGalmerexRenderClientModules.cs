namespace SmartAudio.Core.Client.GalmerexRender
{
    /// <summary>
    /// This class is responsible for providing the module name available in
    /// Galmerex HD audio driver
    /// </summary>
    public class AvailableGalmerexRenderClientModules : AvailableClientModules
    {
        /// <summary>
        /// Callario Render main page client/module name
        /// </summary>
        public const string GalmerexRenderMainPage = "Callario Render Main Page";

        /// <summary>
        /// Callario Speakers/Headphones page client name
        /// </summary>
        public const string GalmerexRenderSpeakersHeadphonesPage = "Callario Render Speakers/Headphones Page";

        /// <summary>
        /// Callario render ME client/module name
        /// </summary>
        public const string GalmerexRenderSharedClient = "Callario Render Shared Client";

        /// <summary>
        /// Callario render EQ client/module name
        /// </summary>
        public const string GalmerexRenderEQPage = "Callario Render EQ Page";
    }
}
