namespace SmartAudio.Core
{
    /// <summary>
    /// Class to hold the audio endpoint information.
    /// </summary>
    public class EndpointInfo
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public EndpointInfo()
        {
            Initialize();

            return;
        }

        /// <summary>
        /// Get/Set unique identifier of the endpoint.
        /// </summary>
        public string UniqueIdentifier { get; set; }

        /// <summary>
        /// Volume on the endpoint.
        /// </summary>
        public double Volume { get; set; }

        /// <summary>
        /// Preamp boost on the endpoint.
        /// </summary>
        public double Boost { get; set; }
        
        /// <summary>
        /// Mute on the endpoint.
        /// </summary>
        public bool Mute { get; set; }

        /// <summary>
        /// Initialize the id & the values.
        /// </summary>
        private void Initialize()
        {
            UniqueIdentifier = "";
            
            Volume = 0.0;

            Mute = false;

            Boost = 0.0;
        }
    }
}
