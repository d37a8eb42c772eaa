/*
 * Defines an assembly-internal callback signature that takes a RecordingExperienceClient and
 * returns nothing.
 */
using System.Windows;
using SmartAudio.Core.Client;
using CxHDAudioAPILib;

namespace SmartAudio.Briveria.Client.RecordingExperience
{
    internal delegate void Refresh(RecordingExperienceClient RecordingExpPageClient);
}
