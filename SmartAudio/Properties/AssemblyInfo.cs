using System.Reflection;
using SmartAudio.Core;

[assembly: AssemblyTitle("SmartAudio")]
[assembly: AssemblyProduct("SmartAudio")]

// The client modules the clients create by name (AudioClient.CreateItem).
[assembly: RegisterClientModule("SmartAudio.Core.Client.AudioEndPointClient", AvailableClientModules.AudioEndPointClient)]
[assembly: RegisterClientModule("SmartAudio.Core.Client.AudioJackLocationClient", AvailableClientModules.AudioJackLocationClient)]
[assembly: RegisterClientModule("SmartAudio.Core.Client.AudioJackTypeClient", AvailableClientModules.AudioJackTypeClient)]
[assembly: RegisterClientModule("SmartAudio.Core.Client.BlankClient", AvailableClientModules.CoreBlankClient)]
[assembly: RegisterClientModule("SmartAudio.Core.Separator", AvailableClientModules.Separator)]

// The core's handlers, each under its ID with the client modules it shows.
[assembly: RegisterHandler("SmartAudio.Core.Handlers.AboutHandler", AvailableHandlers.CoreAboutHandler, AvailableClientModules.AboutClient)]
[assembly: RegisterHandler("SmartAudio.Core.Handlers.AudioEqualizerHandler", AvailableHandlers.AudioEqualizerHandler, AvailableClientModules.AudioEqualizerClient)]
[assembly: RegisterHandler("SmartAudio.Core.Handlers.SettingsHandler", AvailableHandlers.CoreSettingsHandler, AvailableClientModules.SettingsClient)]
[assembly: RegisterHandler("SmartAudio.Core.Handlers.TestingHandler", AvailableHandlers.TestingHandler, AvailableClientModules.TestingClient)]
[assembly: RegisterHandler("SmartAudio.Core.Handlers.GenericTypePopupHandler", AvailableHandlers.GenericTypePopupHandler, AvailableClientModules.GenericTypeSelectorPopupClient)]
[assembly: RegisterHandler("SmartAudio.Core.Handlers.MultipleMicrophoneLevelSettingsHandler", AvailableHandlers.MultipleMicrophoneLevelSettingsHandler, AvailableClientModules.MicrophoneLevelSettingsClientEnumerator)]
[assembly: RegisterHandler("SmartAudio.Core.Handlers.SimpleMicrophoneLevelSettingsHandler", AvailableHandlers.SimpleMicrophoneLevelSettingsHandler, AvailableClientModules.MicrophoneLevelSettings)]
[assembly: RegisterHandler("SmartAudio.Torritix.Handlers.MicrophoneLevelSettingsHandler", AvailableHandlers.MicrophoneLevelSettingsHandler, AvailableClientModules.MicrophoneLevelSettings)]
[assembly: RegisterHandler("SmartAudio.Core.Handlers.SimpleLevelControl", AvailableHandlers.LevelHandler, AvailableClientModules.MicrophoneLevel)]
[assembly: RegisterHandler("SmartAudio.Core.Handlers.SAAudioEndPointFeatureHandler", AvailableHandlers.SAEndPointEnumerator, AvailableClientModules.SAAudioEndPointClient)]
[assembly: RegisterHandler("SmartAudio.Core.Handlers.Containers.MainContainer", AvailableHandlers.MainContainerHandler, AvailableClientModules.AudioFeaturesEnum)]
[assembly: RegisterHandler("SmartAudio.Core.Handlers.Containers.TabContainer", AvailableHandlers.TabContainerHandler, AvailableClientModules.RenderClient, AvailableClientModules.AudioAdvancedClientCollection)]
[assembly: RegisterHandler("SmartAudio.Core.Handlers.Containers.ScrollContainer", AvailableHandlers.ScrollContainerHandler, AvailableClientModules.AudioMicrophoneClient)]
[assembly: RegisterHandler("SmartAudio.Core.Handlers.Containers.StackContainer", AvailableHandlers.StackContainerHandler, AvailableClientModules.AudioMainClient)]

// The application the program runs: the HP one.
[assembly: RegisterApplicationClient("SmartAudio.HP.ApplicationController", "HP Audio")]

// The string tables of the program.
[assembly: RegisterLocalizableStringTable("SmartAudio.Core.SmartAudioLocalizableStrings", "SmartAudio")]
[assembly: RegisterLocalizableStringTable("SmartAudio.Core.AboutLocalizableStrings", "About")]
[assembly: RegisterLocalizableStringTable("SmartAudio.Core.Client.GalmerexRender.GalmerexRenderLocalizableStrings", "GalmerexRender")]
[assembly: RegisterLocalizableStringTable("SmartAudio.HP.HpLocalizableStrings", "HP")]
[assembly: RegisterLocalizableStringTable("SmartAudio.HP2016.HpLocalizableStrings", "HP2016")]
[assembly: RegisterLocalizableStringTable("SmartAudio.HPDyson.HpLocalizableStrings", "HPDyson")]
[assembly: RegisterLocalizableStringTable("SmartAudio.WELDETOR.HpLocalizableStrings", "WELDETOR")]
[assembly: RegisterLocalizableStringTable("SmartAudio.Briveria.BriveriaLocalizableStrings", "Briveria")]
[assembly: RegisterLocalizableStringTable("SmartAudio.Torritix.TorritixLocalizableStrings", "Torritix")]
[assembly: RegisterLocalizableStringTable("SmartAudio.Creative.CreativeLocalizableStrings", "Creative")]
[assembly: RegisterLocalizableStringTable("SmartAudio.SRS.SRSLocalizableStrings", "SRS")]

// HP's client modules.
[assembly: RegisterClientModule("SmartAudio.HP.Client.MixerPage.MixerPageClient", SmartAudio.HP.AvailableClientModules.AudioMixerPageClient)]
[assembly: RegisterClientModule("SmartAudio.ZALMETOR.Client.ListeningExperience.ListeningExperienceClient", SmartAudio.HP.AvailableClientModules.ListeningExperienceClient)]
[assembly: RegisterClientModule("SmartAudio.HP.Client.RecordingExperience.RecordingExperienceClient", SmartAudio.HP.AvailableClientModules.RecordingExperienceClient)]
[assembly: RegisterClientModule("SmartAudio.ZALMETOR.Client.AdvancedSettings.AdvancedSettingsClient", SmartAudio.HP.AvailableClientModules.AdvancedSettingsClient)]
[assembly: RegisterClientModule("SmartAudio.ZALMETOR.Client.JackHandling.HPSpeakerSetupClient", SmartAudio.HP.AvailableClientModules.SpeakerSetupClient)]
[assembly: RegisterLocalizableStringTable("IXVEVO.LocalizableStrings", "IXVEVO")]

// HP's handlers.
[assembly: RegisterHandler("SmartAudio.HP.MainWindow", SmartAudio.HP.AvailableHandlers.MainHandler, AvailableClientModules.AudioFeaturesEnum)]
[assembly: RegisterHandler("SmartAudio.Briveria.Client.MixerPage.MixerPageHandler", SmartAudio.HP.AvailableHandlers.MixerPage, SmartAudio.HP.AvailableClientModules.AudioMixerPageClient)]
[assembly: RegisterHandler("SmartAudio.ZALMETOR.Client.ListeningExperience.ListeningExperienceClientHandler", SmartAudio.HP.AvailableHandlers.ListeningExperiencePage, SmartAudio.HP.AvailableClientModules.ListeningExperienceClient)]
[assembly: RegisterHandler("SmartAudio.HP.Client.RecordingExperience.RecordingExperienceClientHandler", SmartAudio.HP.AvailableHandlers.RecordingExperiencePage, SmartAudio.HP.AvailableClientModules.RecordingExperienceClient)]
[assembly: RegisterHandler("SmartAudio.Briveria.Client.AdvancedSettings.AdvancedSettingsClientHandler", SmartAudio.HP.AvailableHandlers.AdvancedSettingsPage, SmartAudio.HP.AvailableClientModules.AdvancedSettingsClient)]

// The feature factories, created by ClientManager.CreateAvailableFeatureFactories.
[assembly: RegisterFeatureFactory("SmartAudio.Core.Client.GalmerexRender.GalmerexRenderClientFactory", "GalmerexRender")]

// The jack handlers HP shows.
[assembly: RegisterHandler("SmartAudio.Torritix.Handlers.JackEnumeratorHandler", AvailableHandlers.JackEnumerationHandler, AvailableClientModules.AudioJackEnumeratorClient)]
[assembly: RegisterHandler("SmartAudio.Torritix.Handlers.JackInformationHandler", AvailableHandlers.JackInformationHandler, AvailableClientModules.AudioJackInformationClient)]
[assembly: RegisterHandler("SmartAudio.Briveria.Client.JackHandling.HPJackPopupHandler", AvailableHandlers.JackPopupHandler, AvailableClientModules.AudioJackPopupClient)]

// Talledex's pages (another edition's: its AudioClientManager is not the application), under their
// IDs; "Mixer Page" is HP's.
[assembly: RegisterHandler("SmartAudio.Talledex.Client.MainPage.MainPageHandler", "Main Page", "Main Page Client")]
[assembly: RegisterHandler("SmartAudio.Talledex.Client.EffectsPage.EffectsPageHandler", "Effects Page", "Effects Page Client")]
[assembly: RegisterHandler("SmartAudio.Talledex.Client.KaraokePage.KaraokePageHandler", "Karaoke Page", "Karaoke Page Client")]
[assembly: RegisterHandler("SmartAudio.Talledex.Client.InformationPage.InformationPageHandler", "Information Page", "Information Page Client")]

// The Torritix edition (001): its handlers and client modules under the Torritix IDs. Its controller
// (SmartAudio.Torritix.AudioClientManager) is another edition's and is not the registered application.
// IDs that a handler or client module of the program already holds stay with that one: "Settings Handler"
// (TorritixSettingsHandler) and "BlankClient"; VolumeBarControl shares "Endpoint Handler" with
// SimpleLevelControl and is created by the endpoint handler itself.
[assembly: RegisterHandler("SmartAudio.Torritix.MainWindow", SmartAudio.Torritix.AvailableTorritixHandlers.TorritixMainWindow, AvailableClientModules.AudioFeaturesEnum)]
[assembly: RegisterHandler("SmartAudio.Torritix.Handlers.TorritixAudioEndPointFeatureHandler", SmartAudio.Torritix.AvailableTorritixHandlers.EndPointEnumerator, SmartAudio.Torritix.AvailableTorritixClientModules.TorritixAudioEndPointsEnumerator)]
[assembly: RegisterHandler("SmartAudio.Torritix.Handlers.SimpleLevelControl", SmartAudio.Torritix.AvailableTorritixHandlers.EndPointHandler, AvailableClientModules.MicrophoneLevel)]
[assembly: RegisterHandler("SmartAudio.Torritix.Handlers.VoiceEffectsHandler", SmartAudio.Torritix.AvailableTorritixHandlers.VoiceEffectsHandler, AvailableClientModules.AudioVoiceEffectsSharedClient)]
[assembly: RegisterHandler("SmartAudio.Torritix.Handlers.HeadingHandler", SmartAudio.Torritix.AvailableTorritixHandlers.HeaderHandler, SmartAudio.Torritix.AvailableTorritixClientModules.HeaderClient)]
[assembly: RegisterHandler("SmartAudio.Torritix.Handlers.RestoreDefaultsHandler", SmartAudio.Torritix.AvailableTorritixHandlers.RestoreDefaultsHandler, AvailableClientModules.RestoreDefaultsClient)]
[assembly: RegisterHandler("SmartAudio.Torritix.Handlers.TorritixSpeakerSetupHandler", SmartAudio.Torritix.AvailableTorritixHandlers.TorritixSpeakerSetupHandler, SmartAudio.Torritix.AvailableTorritixClientModules.TorritixSpeakerSetupClient)]
[assembly: RegisterHandler("SmartAudio.Torritix.Handlers.SeparatorHandler", SmartAudio.Torritix.AvailableTorritixHandlers.Separator, AvailableClientModules.Separator)]
[assembly: RegisterHandler("SmartAudio.Torritix.Handlers.BlankHandler", SmartAudio.Torritix.AvailableTorritixHandlers.PleaseDefineNewConstantForThisHandler, SmartAudio.Torritix.AvailableTorritixClientModules.PleaseDefineNewConstantForClient)]
[assembly: RegisterClientModule("SmartAudio.Torritix.Client.AudioTorritixEndpointsEnumerator", SmartAudio.Torritix.AvailableTorritixClientModules.TorritixAudioEndPointsEnumerator)]
[assembly: RegisterClientModule("SmartAudio.Torritix.Client.AudioTorritixEndpoint", SmartAudio.Torritix.AvailableTorritixClientModules.TorritixEndPointClient)]
[assembly: RegisterClientModule("SmartAudio.Torritix.Client.HeaderClient", SmartAudio.Torritix.AvailableTorritixClientModules.HeaderClient)]
[assembly: RegisterClientModule("SmartAudio.Torritix.Client.TorritixSpeakerSetupClient", SmartAudio.Torritix.AvailableTorritixClientModules.TorritixSpeakerSetupClient)]
[assembly: RegisterClientModule("SmartAudio.Torritix.Client.SpeakerTypeSelectorPopup", SmartAudio.Torritix.AvailableTorritixClientModules.SpeakerTypeSelectorPopupClient)]

// The Creative plug-in (006): its feature factory, which adds the Sound Blaster tab under the
// feature enumerator, its handlers and its client modules.
[assembly: RegisterFeatureFactory("SmartAudio.Creative.CreativeClientFactory", "Creative")]
[assembly: RegisterHandler("SmartAudio.Creative.Client.CreativeMainPagePluginHandler", SmartAudio.Creative.AvailableCreativeHandlers.CreativeMainPageHandler, SmartAudio.Creative.AvailableCreativeClientModules.CreativeSBMainPageClient)]
[assembly: RegisterHandler("SmartAudio.Creative.Client.CreativeTabPagePluginHandler", SmartAudio.Creative.AvailableCreativeHandlers.CreativeTabPageHandler, SmartAudio.Creative.AvailableCreativeClientModules.CreativeSBTabPageClient)]
[assembly: RegisterClientModule("SmartAudio.Creative.Client.CreativeSBClient", SmartAudio.Creative.AvailableCreativeClientModules.CreativeSBMainPageClient)]
[assembly: RegisterClientModule("SmartAudio.Creative.Client.CreateSBTabClient", SmartAudio.Creative.AvailableCreativeClientModules.CreativeSBTabPageClient)]

// The SRS plug-in (007): its feature factory, created at start, and its handlers with the clients they show.
[assembly: RegisterFeatureFactory("SmartAudio.SRS.SRSClientFactory", "SRS")]
[assembly: RegisterHandler("SmartAudio.SRS.Handlers.SRSPremiumSoundHD", SmartAudio.SRS.AvailableSRSHandlers.SRSPremiumSoundHDHandler, SmartAudio.SRS.AvailableSRSClientModules.SRSPremiumSoundHDClient)]
[assembly: RegisterHandler("SmartAudio.SRS.Handlers.SRSPremiumSoundHDMini", SmartAudio.SRS.AvailableSRSHandlers.SRSPremiumSoundHDMiniHandler, SmartAudio.SRS.AvailableSRSClientModules.SRSPremiumSoundHDClient)]
[assembly: RegisterHandler("SmartAudio.SRS.Handlers.SRSPremiumVoicePro", SmartAudio.SRS.AvailableSRSHandlers.SRSPremiumVoiceProHandler, SmartAudio.SRS.AvailableSRSClientModules.SRSPremiumVoiceProClient)]
[assembly: RegisterHandler("SmartAudio.SRS.Handlers.SRSPremiumVoiceProMini", SmartAudio.SRS.AvailableSRSHandlers.SRSPremiumVoiceProMiniHandler, SmartAudio.SRS.AvailableSRSClientModules.SRSPremiumVoiceProClient)]
