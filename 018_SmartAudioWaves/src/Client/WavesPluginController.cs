using System.Collections.Generic;
using SmartAudio.Core.Client;

namespace SmartAudio.Waves.Client
{
    /// <summary>
    /// What the core asks of this plug-in by name once it has loaded SmartAudio.Waves.dll
    /// (SpeakerModelSelector.RefreshSelections).
    /// </summary>
    public class WavesPluginController
    {
        /// <summary>
        /// The speaker models the engine has an output mode for, keyed by the core's speaker model value.
        /// </summary>
        public static Dictionary<int, string> GetTorritixSpeakerModels()
        {
            Dictionary<int, string> models = new Dictionary<int, string>();
            models.Add((int)SpeakerProperty.eSpeakerModels.Torritix_AY410, "AY410");
            models.Add((int)SpeakerProperty.eSpeakerModels.Torritix_AX210, "AX210");
            models.Add((int)SpeakerProperty.eSpeakerModels.Torritix_AX510, "AX510");
            return models;
        }
    }
}
