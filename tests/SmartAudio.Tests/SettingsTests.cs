/*
 * Tests that settings load, fall back to defaults, reset and save. Each test points
 * SmartAudioSettings.ApplicationFolder at a fresh TestFolder, which is also the current folder, so
 * every SASettings.xml it reads or writes is its own. The first test briefly replaces the shipped
 * defaults file. The last test clears ClientManager's static restore event, so that only its own
 * subscriber answers.
 */
using System.IO;
using System.Reflection;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Interfaces;
using Xunit;

namespace SmartAudio.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void OnAFirstRunRestoreToDefaultsGivesTheShippedDefaults()
        {
            // The shipped defaults are read first so the finally block can put them back; without
            // that, later tests would load the altered defaults file.
            string shipped = File.ReadAllText(SmartAudioSettings.DefaultSettingsPath);
            try
            {
                // RunInSystemTray is true in this replacement file. The check after
                // RestoreToDefaults can pass only if the value is read back from this file.
                File.WriteAllText(SmartAudioSettings.DefaultSettingsPath, "<SmartAudioSettings><RunInSystemTray>true</RunInSystemTray></SmartAudioSettings>");
                using (TestFolder folder = new TestFolder())
                {
                    SmartAudioSettings.ApplicationFolder = folder.Path;
                    SmartAudioSettings settings = SmartAudioSettings.CreateSettings();
                    // In an empty folder there is no saved file, so the new settings take this
                    // value from the defaults file.
                    Assert.True(settings.RunInSystemTray);
                    settings.RunInSystemTray = false;

                    settings.RestoreToDefaults();

                    Assert.True(settings.RunInSystemTray);
                }
            }
            finally
            {
                File.WriteAllText(SmartAudioSettings.DefaultSettingsPath, shipped);
            }
        }

        [Fact]
        public void AMissingOrCorruptFileGivesTheDefaults()
        {
            using (TestFolder folder = new TestFolder())
            {
                SmartAudioSettings.ApplicationFolder = folder.Path;
                SmartAudioSettings settings = SmartAudioSettings.CreateSettings();
                Assert.True(settings.ShowJackPopup);
                // -1 is the expected default for SelectedEQProfile.
                Assert.Equal(-1, settings.SelectedEQProfile);
                // The first CreateSettings writes SASettings.xml into the folder.
                Assert.True(File.Exists(Path.Combine(folder.Path, "SASettings.xml")));

                // The XML is cut off, yet CreateSettings must still return defaults rather than
                // throw.
                folder.Write("SASettings.xml", "<SmartAudioSettings><ShowJackPopup>");
                Assert.True(SmartAudioSettings.CreateSettings().ShowJackPopup);
            }
        }

        [Fact]
        public void RestoreToDefaultsResetsSavesAndNotifies()
        {
            using (TestFolder folder = new TestFolder())
            {
                SmartAudioSettings.ApplicationFolder = folder.Path;
                // The clients of other tests listen too, and answer on the WPF dispatcher: only
                // this test's subscriber stays.
                typeof(ClientManager).GetField("onRestoreToDefaults", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                // A new manager gets settings from the empty folder; RunInSystemTray is then set
                // to true so the reset visibly changes it.
                ClientManager clientManager = new ClientManager(new CxHDAudioFactoryClass());
                clientManager.Settings = SmartAudioSettings.CreateSettings();
                clientManager.Settings.RunInSystemTray = true;
                SmartAudioSettings notified = null;
                // The handler captures whatever settings object the event passes.
                RestoreToDefaultsHandler handler = settings => notified = settings;
                ClientManager.OnRestoreToDefaults += handler;
                try
                {
                    clientManager.RestoreToDefaults();
                }
                finally
                {
                    // Removed in finally so that a failing restore does not leave the handler on
                    // the static event for other tests.
                    ClientManager.OnRestoreToDefaults -= handler;
                }

                // The event must carry the manager's own settings object.
                Assert.Same(clientManager.Settings, notified);
                Assert.False(notified.RunInSystemTray);
                // Reloading from disk shows that the reset value was also saved.
                Assert.False(SmartAudioSettings.CreateSettings().RunInSystemTray);
            }
        }
    }
}
