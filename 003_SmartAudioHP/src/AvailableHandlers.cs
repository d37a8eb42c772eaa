/*
 * Names of the HP window handlers as const strings. ApplicationController sets its Handler to
 * MainHandler.
 */
namespace SmartAudio.HP
{
    public class AvailableHandlers
    {
        public const string MainHandler = "Main Window Handler";
        public const string MixerPage = "Mixer Page";
        public const string ListeningExperiencePage = "Listening Experience Page";
        public const string RecordingExperiencePage = "Recording Experience Page";
        public const string AdvancedSettingsPage = "Advanced Settings Page";
    }
}
