using CxHDAudioAPILib;
using SmartAudio.Core.Client;

namespace SmartAudio.Core.Audio.Endpoints
{
    /// <summary>
    /// The endpoint item class for the Windows render endpoints
    /// </summary>
    public class RenderEndpointItem : AudioEndPointClient
    {
        /// <summary>
        /// Passes both arguments unchanged to the base class, which holds all the endpoint behavior
        /// for render devices.
        /// </summary>
        public RenderEndpointItem(CxHDAudioEndPoint audioEndPoint, CxHDAudioFactory audioFactory)
            : base(audioEndPoint, audioFactory)
        {
        }
    }
}
