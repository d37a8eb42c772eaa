using System.Collections.Generic;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using Xunit;

namespace SmartAudio.Tests
{
    public class VariantTests
    {
        [Fact]
        public void EachEditionsEnumeratorListsTheLanguagesAndStoresTheChosenOne()
        {
            using (TestFolder folder = new TestFolder())
            {
                SmartAudioSettings.ApplicationFolder = folder.Path;
                CxHDAudioFactoryClass factory = new CxHDAudioFactoryClass();
                ClientManager clientManager = new ClientManager(factory);
                clientManager.Settings = SmartAudioSettings.CreateSettings();
                SmartAudio.HP2016.HPFeatureEnumerator hp2016 = new SmartAudio.HP2016.HPFeatureEnumerator(factory);
                SmartAudio.HPDyson.HPFeatureEnumerator dyson = new SmartAudio.HPDyson.HPFeatureEnumerator(factory);
                SmartAudio.WELDETOR.HPFeatureEnumerator weldetor = new SmartAudio.WELDETOR.HPFeatureEnumerator(factory);
                Dictionary<AudioFeatureEnumerator, SmartAudio.HP.LanguageSelection> editions = new Dictionary<AudioFeatureEnumerator, SmartAudio.HP.LanguageSelection>
                {
                    { hp2016, hp2016.LanguageSelection },
                    { dyson, dyson.LanguageSelection },
                    { weldetor, weldetor.LanguageSelection },
                };
                foreach (KeyValuePair<AudioFeatureEnumerator, SmartAudio.HP.LanguageSelection> edition in editions)
                {
                    edition.Key.ClientManager = clientManager;
                    clientManager.Settings.SelectedLocale = "en-US";
                    SmartAudio.HP.LanguageSelection languages = edition.Value;

                    Assert.Equal(2, languages.ItemsCollection.Count);
                    Assert.Equal(0, languages.SelectedIndex);
                    languages.SelectedIndex = 1;

                    Assert.Equal("zh-Hans", clientManager.Settings.SelectedLocale);
                    Assert.Equal(1, languages.SelectedIndex);
                }
            }
        }
    }
}
