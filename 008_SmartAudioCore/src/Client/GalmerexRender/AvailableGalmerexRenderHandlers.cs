namespace SmartAudio.Core.Client.GalmerexRender
{
    /// <summary>
    /// This class provides the list of handlers available in the driver
    /// to the Render branded client
    /// </summary>
    public class AvailableGalmerexRenderHandlers : AvailableHandlers
    {
        /// <summary>
        /// Render Main page handler 
        /// </summary>
        public const string GalmerexRenderMainPageHandler = "Callario Render Main Page Handler";

        /// <summary>
        /// Render speakers and headphones ( just normal VALUE covers )
        /// </summary>
        public const string GalmerexRenderSpeakersHeadphonesPageHandler = "Callario Render Speakers/Headphones Page Handler";

        /// <summary>
        /// EQ handler title
        /// </summary>
        public const string GalmerexRenderEQPageHandler = "Callario Render EQ Page Handler";

    }
}
