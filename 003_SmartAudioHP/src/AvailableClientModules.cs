/*
 * Holds the display names of the five HP client modules as compile-time constants. Because they
 * are const, their values are copied into any code that reads them.
 */
namespace SmartAudio.HP
{
    // Constants indicating the available Audio HP client modules
    public class AvailableClientModules
    {
        public const string AudioMixerPageClient = "Mixer Page Client";
        public const string ListeningExperienceClient = "Listening Experience Client";
        public const string RecordingExperienceClient = "Recording Experience Client";
        public const string AdvancedSettingsClient = "Advanced Settings Client";
        public const string SpeakerSetupClient = "Speaker Setup Client";
    }
}
