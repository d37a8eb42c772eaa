/*
 * Holds speaker-spreading state for the UI in three plain auto-properties on an AudioClient named
 * "Speaker Setup Client"; no logic runs beyond passing the factory to the base.
 */
using CxHDAudioAPILib;
using SmartAudio.Core;
using SmartAudio.Core.Audio;
using SmartAudio.Core.Client;
using SmartAudio.Core.Interfaces;
using SmartAudio.Localization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace SmartAudio.Briveria.Client.JackHandling
{
    public class SpeakerSpreading : AudioClient
    {
        public SpeakerSpreading(CxHDAudioFactory audioFactory)
            : base("Speaker Setup Client", audioFactory)
        {

        }

        public Visibility SpreadingVisibility { get; set; }

        public bool IsSpreadingEnabled { get; set; }

        public bool IsSpreadingSet { get; set; }
    }
}
