/*
 * Gives the render equalizer its localized header, delete-preset label and preset names, each read
 * from the Resources class every time its property is read rather than held in a field. One
 * instance is created and registered with the shared string table machinery when the type is first
 * touched, and NamedStrings is the way callers reach it. Adding a preset name means adding one
 * more read-only property here that returns its resource.
 */
using SmartAudio.Localization;
using SmartAudio.Localization.Properties;

namespace SmartAudio.Core.Client.GalmerexRender
{
    /// <summary>
    /// The strings of the render equalizer: its header and the names of its presets.
    /// </summary>
    public class GalmerexRenderLocalizableStrings : SmartAudioStringTable
    {
        /// <summary>
        /// The static constructor runs once, before the first access to any static member, so
        /// NamedStrings is already set and registered when a caller first reads it.
        /// </summary>
        static GalmerexRenderLocalizableStrings()
        {
            NamedStrings = new GalmerexRenderLocalizableStrings();
            RegisterStringTable(NamedStrings);
        }

        /// <summary>
        /// Holds the instance the static constructor registers.
        /// </summary>
        public static GalmerexRenderLocalizableStrings NamedStrings { get; set; }

        /// <summary>
        /// Each property below is only a getter, with no state of its own.
        /// </summary>
        public string Equalizer { get { return Resources.SA_BTNEQUALIZER; } }
        public string GalmerexRenderDeleteSettingsLabel { get { return Resources.GALMEREX_EQ_DeletePreset; } }
        public string CustomLabel { get { return Resources.SA_XAML_Custom; } }
        public string NoneLabel { get { return Resources.GALMEREX_EQ_None; } }
        public string FlatLabel { get { return Resources.GALMEREX_EQ_Flat; } }
        public string BassLabel { get { return Resources.SA_Bass; } }
        public string TrebleLabel { get { return Resources.SA_EFFECTS_ENV_TREBLE; } }
        public string VocalLabel { get { return Resources.SA_EFFECTS_ENV_VOCAL; } }
        public string RockLabel { get { return Resources.SA_EFFECTS_ENV_ROCK; } }
        public string LiveLabel { get { return Resources.SA_EFFECTS_ENV_LIVE; } }
        public string PopLabel { get { return Resources.GALMEREX_EQ_Pop; } }
        public string JazzLabel { get { return Resources.GALMEREX_EQ_Jazz; } }
        public string ClassicalLabel { get { return Resources.GALMEREX_EQ_Classical; } }
        public string ClubLabel { get { return Resources.GALMEREX_EQ_Club; } }
        public string CountryLabel { get { return Resources.GALMEREX_EQ_Country; } }
        public string MovieLabel { get { return Resources.SA_Movie; } }
        public string MusicLabel { get { return Resources.SA_MUSIC; } }
        public string GameLabel { get { return Resources.SA_Game; } }
        public string VoiceLabel { get { return Resources.SA_VOICE; } }
    }
}
