/*
 * Represents a spacer entry among the audio clients: a non-root item with empty header text and
 * the handler name "Separator". SpaceAbove and SpaceBelow both default to 15 and can be changed by
 * callers.
 */
using System.Windows.Controls;

using CxHDAudioAPILib;

namespace SmartAudio.Core
{
    public class Separator : SmartAudio.Core.Client.AudioClient
    {
        public Separator(CxHDAudioFactory audioFactory)
            : base("Separator", audioFactory)
        {
            IsRootItem = false;
            HeaderText = "";
            Handler = "Separator";
            SpaceAbove = 15;
            SpaceBelow = 15;
        }

        public override string Handler
        {
            get
            {
                return _handler;
            }
            set
            {
                _handler = value;
            }
        }

        public int SpaceAbove
        {
            get;
            set;
        }

        public int SpaceBelow
        {
            get;
            set;
        }
    }
}
