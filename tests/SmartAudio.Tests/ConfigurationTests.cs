/*
 * Tests SmartAudioConfiguration, which reads settings from SAConfiguration.xml, and
 * SmartAudioIniFile, which picks the settings and configuration file names for a device's hardware
 * ID. Each test writes its input into a TestFolder and then calls the code that reads it. Missing,
 * unreadable or malformed input must leave the built-in defaults in place rather than fail.
 */
using SmartAudio.Core;
using Xunit;

namespace SmartAudio.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void KeysAreReadFromTheFileAndAbsentOnesKeepTheirDefaults()
        {
            using (TestFolder folder = new TestFolder())
            {
                // The file mixes cases: a valid false, an unparsable "maybe" that keeps the
                // default false, an unknown element that is ignored, an integer and a string.
                // ShowLanguageSelectionList and DefaultSkin are absent, so they keep their
                // defaults.
                folder.Write("SAConfiguration.xml",
                    "<SmartAudioConfiguration><ShowSpeakerSetupPage>false</ShowSpeakerSetupPage>"
                    + "<HideDriverNotFoundMessage>maybe</HideDriverNotFoundMessage><Unknown>1</Unknown>"
                    + "<SplitStreamingMode>2</SplitStreamingMode><ApplicationTitle>Audio</ApplicationTitle></SmartAudioConfiguration>");

                SmartAudioConfiguration configuration = SmartAudioConfiguration.CreateConfiguration();

                Assert.False(configuration.ShowSpeakerSetupPage);
                Assert.False(configuration.HideDriverNotFoundMessage);
                Assert.True(configuration.ShowLanguageSelectionList);
                Assert.Equal(2, configuration.SplitStreamingMode);
                Assert.Equal("Audio", configuration.ApplicationTitle);
                Assert.Equal("SmartAudio.HP", configuration.DefaultSkin);
                // CreateConfiguration also stores what it built as the static Instance.
                Assert.Same(configuration, SmartAudioConfiguration.Instance);
            }
        }

        [Fact]
        public void AMissingOrMalformedFileGivesTheDefaults()
        {
            using (TestFolder folder = new TestFolder())
            {
                // With no file at all, the defaults apply.
                Assert.True(SmartAudioConfiguration.CreateConfiguration().ShowSpeakerSetupPage);

                // Text that is not XML gives the same defaults as a missing file.
                folder.Write("SAConfiguration.xml", "this is not xml");
                SmartAudioConfiguration configuration = SmartAudioConfiguration.CreateConfiguration();

                Assert.True(configuration.ShowSpeakerSetupPage);
                Assert.False(configuration.EnableHeadphonesJackPopupWindow);
            }
        }

        [Fact]
        public void TheIniFileChoosesTheFilesOfTheCodecsModel()
        {
            using (TestFolder folder = new TestFolder())
            {
                // In the Callario section, each model maps to "section name, hardware ID prefix";
                // each model section then maps Settings and Config to CopyFiles entries.
                folder.Write("SAConfig.ini",
                    "; models by codec\r\n[Callario]\r\nGeneric=Generic,HDAUDIO\\FUNC_01&VEN_14F1\r\n"
                    + "Model8000=Model8000,HDAUDIO\\FUNC_01&VEN_14F1&SUBSYS_103C8000\r\n"
                    + "[Model8000]\r\nSettings=CopyFiles.Settings.NB\r\nConfig=CopyFiles.Config.Common\r\n"
                    + "[Generic]\r\nSettings=CopyFiles.Settings.Desktop\r\nConfig=CopyFiles.Config.Desktop\r\n");
                // IsUWPApp is static, so it stays set for every test that runs after this one.
                GlobalDefinitions.IsUWPApp = true;

                SmartAudioIniFile iniFile = new SmartAudioIniFile();
                // This ID matches both prefixes, and the longer model line wins:
                // CopyFiles.Settings.NB gives SASettings.NB.xml and CopyFiles.Config.Common gives
                // SAConfiguration.xml.
                iniFile.UpdateBySSID(@"HDAUDIO\FUNC_01&VEN_14F1&SUBSYS_103C8000");
                Assert.Equal("SASettings.NB.xml", iniFile.Setting);
                // DicSAConfig holds the settings name first, then the configuration name.
                Assert.Equal(new[] { "SASettings.NB.xml", "SAConfiguration.xml" }, iniFile.DicSAConfig.Values);

                // Subsystem 103C9999 matches only the generic prefix, so the Desktop names are
                // used, and CopyFiles.Config.Desktop gives SAConfig.Desktop.xml.
                iniFile.UpdateBySSID(@"HDAUDIO\FUNC_01&VEN_14F1&SUBSYS_103C9999");
                Assert.Equal("SASettings.Desktop.xml", iniFile.Setting);
                Assert.Equal(new[] { "SASettings.Desktop.xml", "SAConfig.Desktop.xml" }, iniFile.DicSAConfig.Values);

                // The model's own line wins also when it comes before the generic one.
                folder.Write("SAConfig.ini",
                    "[Callario]\r\nModel8000=Model8000,HDAUDIO\\FUNC_01&VEN_14F1&SUBSYS_103C8000\r\n"
                    + "Generic=Generic,HDAUDIO\\FUNC_01&VEN_14F1\r\n"
                    + "[Model8000]\r\nSettings=CopyFiles.Settings.NB\r\n[Generic]\r\nSettings=CopyFiles.Settings.Desktop\r\n");
                // A new instance is made so that the rewritten file is the one read.
                iniFile = new SmartAudioIniFile();
                iniFile.UpdateBySSID(@"HDAUDIO\FUNC_01&VEN_14F1&SUBSYS_103C8000");
                Assert.Equal("SASettings.NB.xml", iniFile.Setting);
            }
        }
    }
}
