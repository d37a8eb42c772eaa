/*
 * Declares a handler signature that takes the arguments of a value change from an int registry
 * monitor.
 */
using SmartAudio.Core.WinSDKHelpers;

namespace SmartAudio.Creative.Client
{
    internal delegate void CreativeRegistryHandler( RegistryMonitor<int>.RegistryValueEventArgs e );
}
