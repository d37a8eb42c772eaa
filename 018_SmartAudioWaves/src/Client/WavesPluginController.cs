using System;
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
        private const string TorritixPrefix = "Torritix_";

        /// <summary>
        /// The Torritix speaker models the engine has an output mode for, each keyed by the core's
        /// speaker model of the same name and shown by its model name (e.g. "AY410").
        /// </summary>
        public static Dictionary<int, string> GetTorritixSpeakerModels()
        {
            Dictionary<int, string> models = new Dictionary<int, string>();
            for (WavesOutputModeSelector.eWavesOutputModes mode = WavesOutputModeSelector.eWavesOutputModes.Torritix_Speakers_First + 1;
                 mode < WavesOutputModeSelector.eWavesOutputModes.Torritix_Speakers_Last; ++mode)
            {
                string name = mode.ToString();
                models.Add((int)Enum.Parse(typeof(SpeakerProperty.eSpeakerModels), name), name.Substring(TorritixPrefix.Length));
            }
            return models;
        }
    }
}
