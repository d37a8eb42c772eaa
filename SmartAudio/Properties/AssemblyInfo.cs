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
