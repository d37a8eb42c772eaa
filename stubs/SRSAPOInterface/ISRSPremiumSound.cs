// Stand-in for SRSAPOInterface, the SRS audio-processing object's COM library: the Premium Sound switch, mode and
// per-mode settings of one endpoint, kept in memory and loaded from a defaults file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace SRSAPOInterface
{
    /// <summary>
    /// The Premium Sound processing of an endpoint: on/off, the mode (0 music, 1 movie, 2 game) and each mode's settings.
    /// </summary>
    public interface ISRSPremiumSound
    {
        /// <summary>
        /// Whether the processing is on.
        /// </summary>
        bool Enable { get; set; }

        /// <summary>
        /// The mode: 0 music, 1 movie, 2 game.
        /// </summary>
        short Mode { get; set; }

        /// <summary>
        /// Loads the endpoint's settings from a defaults file.
        /// </summary>
        void InitializeEndpoint(string defaultsFile);

        /// <summary>
        /// The music mode's settings (an ISRSMusic).
        /// </summary>
        object SRSMusic { get; }

        /// <summary>
        /// The movie mode's settings (an ISRSMovie).
        /// </summary>
        object SRSMovie { get; }

        /// <summary>
        /// The game mode's settings (an ISRSGame).
        /// </summary>
        object SRSGame { get; }
    }

    /// <summary>
    /// The settings of one endpoint. InitializeEndpoint reads an XML file whose root carries Enable and Mode and
    /// whose Music, Movie, Game and Voice elements carry their settings as attributes named as the properties;
    /// what the file leaves out keeps its value.
    /// </summary>
    public class SRSPremiumSoundClass : ISRSPremiumSound
    {
        private readonly SRSSettings _music = new SRSSettings();
        private readonly SRSSettings _movie = new SRSSettings();
        private readonly SRSSettings _game = new SRSSettings();
        private readonly SRSSettings _voice = new SRSSettings();

        public bool Enable { get; set; }

        public short Mode { get; set; }

        /// <summary>
        /// The speakers the engine tunes for (SRSAPOGlobal.SpeakerType).
        /// </summary>
        public short SpeakerType { get; set; }

        public object SRSMusic
        {
            get { return _music; }
        }

        public object SRSMovie
        {
            get { return _movie; }
        }

        public object SRSGame
        {
            get { return _game; }
        }

        /// <summary>
        /// The voice settings (SRSAPOGlobal.SRSVoice).
        /// </summary>
        public SRSSettings Voice
        {
            get { return _voice; }
        }

        /// <summary>
        /// Throws when the file is missing or not a defaults file.
        /// </summary>
        public void InitializeEndpoint(string defaultsFile)
        {
            XmlDocument document = new XmlDocument();
            document.Load(defaultsFile);
            XmlElement root = document.DocumentElement;
            if (root == null || root.Name != "SRSDefaults")
            {
                throw new InvalidDataException(defaultsFile + " is not an SRS defaults file");
            }

            Dictionary<string, SRSSettings> modes = new Dictionary<string, SRSSettings>
            {
                { "Music", _music }, { "Movie", _movie }, { "Game", _game }, { "Voice", _voice }
            };
            foreach (XmlNode node in root.ChildNodes)
            {
                SRSSettings settings;
                if (node is XmlElement && modes.TryGetValue(node.Name, out settings))
                {
                    foreach (XmlAttribute attribute in node.Attributes)
                    {
                        settings.Set(attribute.Name, attribute.Value);
                    }
                }
            }
            if (root.HasAttribute("Enable"))
            {
                Enable = bool.Parse(root.GetAttribute("Enable"));
            }
            if (root.HasAttribute("Mode"))
            {
                Mode = short.Parse(root.GetAttribute("Mode"), CultureInfo.InvariantCulture);
            }
        }
    }
}
