/*
 * Wraps one audio endpoint as a non-root client labelled Microphone Levels, and reports the
 * feature as available only while it holds an endpoint.
 */
namespace SmartAudio.Core.Client
{
    public class MicrophoneLevel : AudioClient
    {
        public AudioEndPointClient _audoEndPoint;
        public MicrophoneLevel(AudioEndPointClient endPoint, CxHDAudioAPILib.CxHDAudioFactory audioFactory)
            : base("Microhone Levels Client", audioFactory)
        {

            IsRootItem = false;
            _audoEndPoint = endPoint;
            FriendlyName = "Microphone Levels";
        }

        public AudioEndPointClient AudoEndPoint
        {
            get
            {
                return _audoEndPoint;
            }
        }


        public override bool IsFeatureAvailable
        {
            get
            {
                // The endpoint reference is the only thing checked. A null one hides the feature,
                // whether it came from the constructor or was later written to the public field.
                if ((AudoEndPoint == null))
                {
                    return false;
                }

                return true;

            }

        }

    }
}
