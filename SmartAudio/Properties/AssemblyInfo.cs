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
