/*
 * Checks, with settings kept in a temporary folder, that the HP2016 enumerator's language
 * selection lists two languages, puts en-US at index 0, and writes the chosen locale into the
 * shared settings.
 */
using CxHDAudioAPILib;
using SmartAudio.Core;
using Xunit;

namespace SmartAudio.Tests
{
    public class VariantTests
    {
        [Fact]
        public void TheEditionsEnumeratorListsTheLanguagesAndStoresTheChosenOne()
        {
            using (TestFolder folder = new TestFolder())
            {
                // Set before CreateSettings runs, so the test works on settings inside the
                // temporary folder.
                SmartAudioSettings.ApplicationFolder = folder.Path;
                CxHDAudioFactoryClass factory = new CxHDAudioFactoryClass();
                ClientManager clientManager = new ClientManager(factory);
                clientManager.Settings = SmartAudioSettings.CreateSettings();
                SmartAudio.HP2016.HPFeatureEnumerator hp2016 = new SmartAudio.HP2016.HPFeatureEnumerator(factory);
                // Language changes reach the settings through this client manager, which the
                // asserts below read.
                hp2016.ClientManager = clientManager;
                // Set before LanguageSelection is read, so index 0 should match en-US.
                clientManager.Settings.SelectedLocale = "en-US";
                SmartAudio.HP.LanguageSelection languages = hp2016.LanguageSelection;

                Assert.Equal(2, languages.ItemsCollection.Count);
                Assert.Equal(0, languages.SelectedIndex);
                languages.SelectedIndex = 1;

                Assert.Equal("zh-Hans", clientManager.Settings.SelectedLocale);
                Assert.Equal(1, languages.SelectedIndex);

                // A list that loses its selection (-1) leaves the language as it is.
                languages.SelectedIndex = -1;
                Assert.Equal("zh-Hans", clientManager.Settings.SelectedLocale);
            }
        }
    }
}
