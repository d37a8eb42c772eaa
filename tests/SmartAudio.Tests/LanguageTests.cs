/*
 * Tests the language switch along its three entry points: LanguageManager.SetLanguage run on the
 * mediator thread, a direct SmartAudioStringTable.ChangeLanguage call, and a ChangeUiLanguage
 * message handled by the HP application controller. Each test checks what the switch should reach,
 * such as the saved settings, the static language event, the string table's change notice and
 * Resources.Culture. Every test that can change the culture resets it to the invariant culture in
 * a finally block, because that culture is static and would otherwise leak into later tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using SmartAudio.Core.Mediator;
using SmartAudio.Localization;
using Xunit;

namespace SmartAudio.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void TheLanguageSwitchReachesTheStringTables()
        {
            using (TestFolder folder = new TestFolder())
            {
                AudioMediatorReady();
                // The application folder points at the test folder before the manager and its
                // settings are created, so the settings are made with it already in place.
                SmartAudioSettings.ApplicationFolder = folder.Path;
                ClientManager clientManager = new ClientManager(new CxHDAudioFactoryClass());
                clientManager.Settings = SmartAudioSettings.CreateSettings();
                // The controller is referenced nowhere else, and GC.KeepAlive at the end keeps it
                // reachable until the switch and its checks are done.
                ApplicationControllerBase controller = new ApplicationControllerBase();
                SmartAudioLocalizableStrings table = SmartAudioLocalizableStrings.NamedStrings;
                string refreshed = null;
                // The test expects an empty property name, which under the INotifyPropertyChanged
                // convention means that every property of the table changed.
                table.PropertyChanged += (sender, e) => refreshed = e.PropertyName;
                string changedTo = null;
                ManualResetEvent changed = new ManualResetEvent(false);
                LanguageChangedHandler handler = locale => { changedTo = (string)locale; changed.Set(); };
                SmartAudioStringTable.OnLanguageChanged += handler;
                try
                {
                    MediatorThread.Invoke(() => LanguageManager.Instance.SetLanguage("german"));

                    Assert.Equal("de-DE", clientManager.Settings.SelectedLocale);
                    Assert.True(clientManager.Settings.OverrideCurrentLocale);
                    // WaitOne(0) does not wait, so the language event must already have been
                    // raised by the time Invoke returns.
                    Assert.True(changed.WaitOne(0));
                    Assert.Equal("de-DE", changedTo);
                    Assert.Equal(string.Empty, refreshed);
                    Assert.Equal("de-DE", SmartAudio.Localization.Properties.Resources.Culture.Name);
                }
                finally
                {
                    // OnLanguageChanged is a static event, so a handler left attached would
                    // outlive this test and run in later ones.
                    SmartAudioStringTable.OnLanguageChanged -= handler;
                    SmartAudio.Localization.Properties.Resources.Culture = CultureInfo.InvariantCulture;
                }
                GC.KeepAlive(controller);
            }
        }

        [Fact]
        public void AClientHearsTheLanguageSwitchYetIsCollectedOnceItsOwnerDropsIt()
        {
            CxHDAudioFactoryClass factory = new CxHDAudioFactoryClass();
            WeakReference dropped = null;
            // The client is created and dropped inside another thread, so once Join returns only
            // the WeakReference refers to it and nothing in this method's locals keeps it alive.
            Thread owner = new Thread(() => dropped = new WeakReference(new BlankClient(factory)));
            owner.Start();
            owner.Join();
            BlankClient kept = new BlankClient(factory);
            object heard = null;
            kept.OnLanguageChangedHandler += locale => heard = locale;
            try
            {
                SmartAudioStringTable.ChangeLanguage("de-DE");
                // Collect, then wait for finalizers, then collect again, so that anything freed
                // only after finalization is gone too before IsAlive is checked.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();

                Assert.Equal("de-DE", heard);
                // The dropped client must be collected, although it existed when the language
                // changed, while the kept client still receives the switch.
                Assert.False(dropped.IsAlive);
            }
            finally
            {
                SmartAudio.Localization.Properties.Resources.Culture = CultureInfo.InvariantCulture;
            }
        }

        [Fact]
        public void AnUnknownLanguageChangesNothing()
        {
            using (TestFolder folder = new TestFolder())
            {
                SmartAudioSettings.ApplicationFolder = folder.Path;
                ClientManager clientManager = new ClientManager(new CxHDAudioFactoryClass());
                clientManager.Settings = SmartAudioSettings.CreateSettings();

                // An unrecognised name leaves the selected locale empty and the override flag off.
                LanguageManager.Instance.SetLanguage("klingon");

                Assert.Equal(string.Empty, clientManager.Settings.SelectedLocale);
                Assert.False(clientManager.Settings.OverrideCurrentLocale);
            }
        }

        [Fact]
        public void ALanguageChosenOnTheAdvancedPageSwitchesItAndTellsTheWindowAndThePages()
        {
            AudioMediatorReady();
            SmartAudio.HP.ApplicationController controller = new SmartAudio.HP.ApplicationController();
            List<string> received = new List<string>();
            Action<object> onWindow = locale => received.Add("window " + locale);
            Action<object> onPages = locale => received.Add("pages " + locale);
            try
            {
                // Registering, notifying and unregistering all run in one call on the mediator
                // thread, so the two recipients hear only this switch and none from later tests.
                MediatorThread.Invoke(() =>
                {
                    MediatorThread.Mediator.Register(Messages.UpdateLanguageInItem, onWindow);
                    MediatorThread.Mediator.Register(Messages.LocalizationUpdated, onPages);
                    MediatorThread.Mediator.NotifyColleagues(Messages.ChangeUiLanguage, "zh-Hans");
                    MediatorThread.Mediator.Unregister(Messages.UpdateLanguageInItem, onWindow);
                    MediatorThread.Mediator.Unregister(Messages.LocalizationUpdated, onPages);
                });

                Assert.Equal("zh-Hans", SmartAudio.Localization.Properties.Resources.Culture.Name);
                // Contains checks neither the order of the messages nor whether either one arrives
                // more than once.
                Assert.Contains("window zh-Hans", received);
                Assert.Contains("pages zh-Hans", received);
            }
            finally
            {
                SmartAudio.Localization.Properties.Resources.Culture = CultureInfo.InvariantCulture;
            }
            GC.KeepAlive(controller);
        }

        private static void AudioMediatorReady()
        {
            // Fails early if there is no mediator, before any test uses MediatorThread.Invoke.
            Assert.NotNull(MediatorThread.Mediator);
        }
    }
}
