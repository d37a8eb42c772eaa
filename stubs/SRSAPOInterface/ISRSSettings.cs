// Stand-in for SRSAPOInterface, the SRS audio-processing object's COM library: the settings of each mode, kept in memory.
using System;
using System.Globalization;
using System.Reflection;

namespace SRSAPOInterface
{
    /// <summary>
    /// The music mode's settings.
    /// </summary>
    public interface ISRSMusic
    {
        short TruBassLevel { get; set; }
        short TruBassSpeakerSize { get; set; }
        short DefinitionLevel { get; set; }
        short SpaceLevel { get; set; }
        bool TruVolumeEnable { get; set; }
    }

    /// <summary>
    /// The movie mode's settings.
    /// </summary>
    public interface ISRSMovie
    {
        short TruBassLevel { get; set; }
        short TruBassSpeakerSize { get; set; }
        short DefinitionLevel { get; set; }
        short DialogClarityLevel { get; set; }
        bool TruVolumeEnable { get; set; }
    }

    /// <summary>
    /// The game mode's settings.
    /// </summary>
    public interface ISRSGame
    {
        short TruBassLevel { get; set; }
        short TruBassSpeakerSize { get; set; }
        short DefinitionLevel { get; set; }
        short DialogClarityLevel { get; set; }
        bool TruVolumeEnable { get; set; }
    }

    /// <summary>
    /// The voice (Premium Voice Pro) settings.
    /// </summary>
    public interface ISRSVoice
    {
        short TruBassLevel { get; set; }
        short TruBassSpeakerSize { get; set; }
        short DefinitionLevel { get; set; }
        short Clarity { get; set; }
        short AmbientNoiseSensitivity { get; set; }
        bool AmbientNoiseMonitoring { get; set; }
    }

    /// <summary>
    /// One mode's settings as the engine holds them; each mode object answers to its own interface.
    /// </summary>
    public class SRSSettings : ISRSMusic, ISRSMovie, ISRSGame, ISRSVoice
    {
        public short TruBassLevel { get; set; }
        public short TruBassSpeakerSize { get; set; }
        public short DefinitionLevel { get; set; }
        public short SpaceLevel { get; set; }
        public short DialogClarityLevel { get; set; }
        public short Clarity { get; set; }
        public short AmbientNoiseSensitivity { get; set; }
        public bool TruVolumeEnable { get; set; }
        public bool AmbientNoiseMonitoring { get; set; }

        /// <summary>
        /// Sets the named setting from its text in a defaults file; throws on an unknown name or a bad value.
        /// </summary>
        internal void Set(string name, string text)
        {
            PropertyInfo property = GetType().GetProperty(name);
            if (property == null)
            {
                throw new ArgumentException("No SRS setting " + name);
            }
            property.SetValue(this, Convert.ChangeType(text, property.PropertyType, CultureInfo.InvariantCulture), null);
        }
    }
}
