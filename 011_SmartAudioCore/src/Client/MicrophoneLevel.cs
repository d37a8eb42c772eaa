/*
 * Non-root client for the microphone levels page that carries one AudioEndPointClient, given at
 * construction and exposed as AudoEndPoint. It registers under the
 * AvailableClientModules.MicrophoneLevel text and is available only when that endpoint is
 * non-null.
 */
using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{
    public class MicrophoneLevel : AudioClient
    {
        public AudioEndPointClient _audoEndPoint;

        public MicrophoneLevel(AudioEndPointClient endPoint, CxHDAudioFactory audioFactory)
        : base("Microhone Levels Client", audioFactory)
        {
            IsRootItem = false;
            _audoEndPoint = endPoint;
            FriendlyName = "Microphone Levels";
        }

        public AudioEndPointClient AudoEndPoint
        {
            get { return _audoEndPoint; }
        }

        public override bool IsFeatureAvailable
        {
            get
            {
                if (AudoEndPoint == null)
                    return false;
                return true;
            }
        }
    }
}
