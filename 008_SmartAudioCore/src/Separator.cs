/*
 * Defines a non-root AudioClient with an empty header that names the Separator handler and carries
 * 15 units of space above and below.
 */
using CxHDAudioAPILib;
using SmartAudio.Core.Client;


namespace SmartAudio.Core
{
    public class Separator : AudioClient
    {
        public Separator(CxHDAudioFactory audioFactory)
            : base(AvailableClientModules.Separator, audioFactory)
        {
            IsRootItem = false;
            HeaderText = "";
            Handler = AvailableHandlers.Separator;
            SpaceAbove = 15;
            SpaceBelow = 15;
        }

        /// <summary>
        /// Reads and writes the base _handler field directly, adding no checks.
        /// </summary>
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

        public int SpaceAbove { get; set; }
        public int SpaceBelow { get; set; }

    }
}
