using SmartAudio.Core;
using SmartAudio.Waves;

// The Waves plug-in's registrations, read when the start queries SmartAudio.Waves.dll.

// The feature factory, created by ClientManager.CreateAvailableFeatureFactories.
[assembly: RegisterFeatureFactory("SmartAudio.Waves.WavesClientFactory", "Waves")]

// The string table.
[assembly: RegisterLocalizableStringTable("SmartAudio.Waves.WavesLocalizableStrings", "Waves")]

// The pages, each under the handler ID the factory gives its client. No class of its own stands
// for the MaxxVoice Pro speakers page, so the speakers page serves that ID too.
[assembly: RegisterHandler("SmartAudio.Waves.Handlers.WavesMainPage", AvailableWavesHandlers.WavesMainPageHandler, AvailableWavesClientModules.WavesMainPage)]
[assembly: RegisterHandler("SmartAudio.Waves.Handlers.WavesMainPageMaxxVoicePro", AvailableWavesHandlers.WavesMainPageMaxxVoiceProHandler, AvailableWavesClientModules.WavesMainPageMaxxVoicePro)]
[assembly: RegisterHandler("SmartAudio.Waves.Handlers.WavesSpeakersHeadphonesPage", AvailableWavesHandlers.WavesSpeakersHeadphonesPageHandler, AvailableWavesClientModules.WavesSpeakersHeadphonesPage)]
[assembly: RegisterHandler("SmartAudio.Waves.Handlers.WavesSpeakersHeadphonesPage", AvailableWavesHandlers.WavesSpeakersHeadphonesPageMaxxVoiceProHandler, AvailableWavesClientModules.WavesSpeakersHeadphonesPageMaxxVoicePro)]
[assembly: RegisterHandler("SmartAudio.Waves.Handlers.WavesEQPage", AvailableWavesHandlers.WavesEQPageHandler, AvailableWavesClientModules.WavesEQPage)]
[assembly: RegisterHandler("SmartAudio.Waves.Handlers.WavesMicrophonePage", AvailableWavesHandlers.WavesMicrophonePageHandler, AvailableWavesClientModules.WavesMicrophonePage)]
