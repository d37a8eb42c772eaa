/*
 * Holds three settable speaker spreading values, a WPF visibility and two flags, with no behaviour
 * beyond the base AudioClient constructor.
 */
namespace SmartAudio.Torritix.Client
{
    using System;
    using CxHDAudioAPILib;
    using SmartAudio.Core.Client;
    using System.Windows;

    public class SpeakerSpreading : AudioClient
    {
        public SpeakerSpreading(CxHDAudioFactory audioFactory): base("Speaker Setup Client", audioFactory)
        {
        }

        public Visibility SpreadingVisibility { get; set; }

        public Boolean IsSpreadingEnabled { get; set; }

        public Boolean IsSpreadingSet { get; set; }
    }
}
