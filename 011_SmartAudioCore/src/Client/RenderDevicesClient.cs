using CxHDAudioAPILib;
using SmartAudio.Core.Exceptions;
using SmartAudio.Core.CxAPI;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// Root client for the speaker and headphone devices, shown in a tab container.
    /// </summary>
    public class RenderDevicesClient : AudioClient
    {
        public RenderDevicesClient(CxHDAudioFactory audioFactory)
            : base("Speakers Client", audioFactory)
        {
            // A root item, shown by the handler named here as a string.
            IsRootItem = true;
            Handler = "Tab Container";
        }


        public override string HeaderText
        {
            get
            {
                return Localization.Properties.Resources.SA_MENU_SpeakerHeadphones;
            }
        }
    }
}
