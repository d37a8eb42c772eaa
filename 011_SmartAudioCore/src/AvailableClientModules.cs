/*
 * Named text constants that identify client modules. Clients hand the same text to their base
 * constructor or to UniqueID, so the value, not the constant's name, is what identifies a module.
 * AudioRenderingEndPointsClient uses a constant directly. CaptureDevicesClient, MicrophoneLevel
 * and AudioJackInformationClient pass matching literals instead, so a value changed here no longer
 * matches those clients.
 */
using System;

namespace SmartAudio.Core
{
    public class AvailableClientModules
    {
        public const string CoreBlankClient = "BlankClient";
        public const string AudioFeaturesEnum = "Audio Feature Enum";

        public const string AudioEndPointClient = "Audio End Point Client";
        public const string SAAudioEndPointClient = "SA Audio End Point Feature";
        public const string AudioEndPointClientEnumerator = "Audio End Point Enumerator";
        public const string AudioAdvancedClientCollection = "Advanced Features Client Collection";

        /// <summary>
        /// Same text that CaptureDevicesClient passes to its base, not the text MicrophoneLevel
        /// uses.
        /// </summary>
        public const string AudioMicrophoneClient = "Audio Microphone Client";
        public const string AudioEqualizerClient = "Audio Equalizer Client";
        public const string RenderClient = "Speakers Client";

        /// <summary>
        /// Assigned as UniqueID by AudioRenderingEndPointsClient.
        /// </summary>
        public const string AudioRenderingEndPoints = "Audio Rendering EndPoints";
        public const string AudioCaptureEndPoints = "Audio Capture EndPoints";

        public const string AudioMainClient = "Main Client";

        public const string AudioMixerEndPointClient = "Audio Mixer Endpoint Client";
        public const string AudioVoiceEffectsClient = "Voice Effects Client";
        public const string AudioVoiceEffectsSharedClient = "Voice Effects Shared Client";

        public const string Separator = "Separator";

        public const string MainPageSpeakerEnhancement = "Main Page Speaker Enhancement";

        public const string AboutClient = "About Client";
        public const string SettingsClient = "Settings Client";

        public const string RestoreDefaultsClient = "Restore Defaults Client";

        /// <summary>
        /// Matches the literal that AudioJackInformationClient passes to its base constructor.
        /// </summary>
        public const string AudioJackInformationClient = "Audio Jack Information Client";
        public const string AudioJackEnumeratorClient = "Audio Jack Enumerator Client";

        public const string AudioJackLocationClient = "Audio Jack Location Client";

        public const string TestingClient = "Testing Client";

        public const string SpeakerSetupClient = "Speaker Setup Client";
        public const string AudioJackTypeSelector = "Audio Jack Type Selector Client";
        public const string AudioJackTypeClient = "Audio Jack Type Client";
        public const string AudioJackPopupClient = "Audio Jack Popup Client";

        /// <summary>
        /// The four values below share the "Microhone" spelling, and MicrophoneLevel passes
        /// "Microhone Levels Client" as a literal, so the two must be edited together.
        /// </summary>
        public const string MicrophoneLevelSettingsClientEnumerator = "Microhone Levels Client Enumerator";
        public const string MicrophoneLevel = "Microhone Levels Client";
        public const string MicrophoneLevelSettings = "Microhone Level Settings";
        public const string MicrophoneBoostClient = "Microhone Boost Client";

        public const string SpeakerProperty = "Speaker Property";
        public const string GenericTypeSelectorPopupClient = "Generic Type Selector Popup Client";
    }
}
