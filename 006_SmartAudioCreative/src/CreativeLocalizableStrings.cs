/*
 * Exposes the plug-in's localized message strings through one static instance, which the static
 * constructor creates and registers with the shared string table the first time the type is used.
 */
using SmartAudio.Localization;
using SmartAudio.Localization.Properties;

namespace SmartAudio.Creative
{
    public class CreativeLocalizableStrings : SmartAudioStringTable
    {
        static CreativeLocalizableStrings()
        {
            NamedStrings = new CreativeLocalizableStrings();
            RegisterStringTable(NamedStrings);
        }

        public static CreativeLocalizableStrings NamedStrings { get; set; }

        public string Msg_SwitchTechnologies
        {
            get { return Resources.SA_MSG_SwitchTechnologies; }
        }

        public string Msg_DontRemindMeAgain
        {
            get { return Resources.SA_MSG_DontRemindAgain; }
        }

    } 
}
