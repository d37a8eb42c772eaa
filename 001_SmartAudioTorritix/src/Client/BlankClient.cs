using System.Diagnostics.CodeAnalysis;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using CxHDAudioAPILib;
using SmartAudio.Torritix.Handlers;

namespace SmartAudio.Torritix.Client
{
    /// <summary>
    ///  This is just a demo client which could be serve as a template to create new one!
    /// </summary>
    public class BlankClient : AudioClient
    {
        /// <summary>
        /// Template client with a fixed, unlocalized header.
        /// </summary>
        public BlankClient(CxHDAudioFactory audioFactory)
            : base("BlankClient", audioFactory)
        {
            IsRootItem = true;
            HeaderText = "My Header Name";
        }
    }
}
