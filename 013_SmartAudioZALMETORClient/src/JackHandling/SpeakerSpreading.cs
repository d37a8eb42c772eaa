namespace SmartAudio.ZALMETOR.Client.JackHandling
{
    using SmartAudio.Core.Client;

    using System.Windows;

    using CxHDAudioAPILib;

    /// <summary>
    /// Audio client to process speaker spreading settings for speakers
    /// </summary>
    public class SpeakerSpreading : AudioClient
    {
        /// <summary>
        /// Constructor for the client
        /// </summary>
        /// <param name="audioFactory">Audio factory that is owned by the device</param>
        public SpeakerSpreading(CxHDAudioFactory audioFactory)
            : base("Speaker Setup Client", audioFactory)
        {
        }

        /// <summary>
        /// Gets or sets the visibility of the Speaker Spreading setting
        /// </summary>
        public Visibility SpreadingVisibility { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Speaker Spreading is enabled or disabled
        /// </summary>
        public bool IsSpreadingEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Speaker Spreading has been set
        /// </summary>
        public bool IsSpreadingSet { get; set; }
    }
}
