/*
 * Defines an audio feature client module named VoiceProcesingClient, passing that name and the
 * feature factory to its base and adding nothing else.
 */
using SmartAudio.Core;
using System.Runtime.CompilerServices;
using SmartAudio.Core.Audio;
using SmartAudio.HP;

namespace SmartAudio.Talledex.Client.MainPage
{
    public  class VoiceProcesingClient : AudioFeatureClientModule
    {
        public VoiceProcesingClient(CxAudioFeatureFactory audioFactory)
            : base("VoiceProcesingClient", audioFactory)
        {

        }
        
    }
}
