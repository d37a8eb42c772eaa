/*
 * Defines an assembly-internal callback signature that takes a MixerPageClient and returns
 * nothing.
 */
using System.Windows;
using SmartAudio.Core.Client;
using CxHDAudioAPILib;

namespace SmartAudio.Briveria.Client.MixerPage
{
    internal delegate void Refresh(MixerPageClient mixerPageClient);
}
