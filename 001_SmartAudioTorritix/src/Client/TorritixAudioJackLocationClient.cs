/*
 * Jack location client shown as a root item with no header style, which re-announces its
 * LocationName on a language change before letting the base class handle it.
 */
using CxHDAudioAPILib;
using SmartAudio.Core.Client;
using System.Windows;

namespace SmartAudio.Torritix.Client
{
    public class TorritixAudioJackLocationClient : AudioJackLocationClient
    {
        public TorritixAudioJackLocationClient(CxHDAudioFactory audioFactory)
            : base(audioFactory)
        {
            IsRootItem = true;
        }

        public override System.Windows.Style JackLocationHeaderStyle { get { return null; } }

        public override bool OnLanguageChanged(object reserved)
        {
            FirePropertyChanged("LocationName");
            return base.OnLanguageChanged(reserved);
        }
    }
}
