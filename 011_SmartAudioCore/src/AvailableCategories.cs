/*
 * Holds six category labels as public string constants; being const, their text is compiled into
 * every assembly that references them.
 */
namespace SmartAudio.Core
{
    public class AvailableCategories
    {
        public const string MainCategory = "Main Category";
        public const string SpeakerCategory = "Speaker Category";
        public const string HeadphoneCategory = "Headphone Category";
        public const string AdvancedCatetory = "Advanced Category";
        public const string MicrophoneCategory = "Microphone Category";
        public const string JacksCategory = "Jack Category";
    }
}
