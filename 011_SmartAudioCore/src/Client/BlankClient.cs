/*
 * Minimal root-level client with a fixed English header and a constant Handler string; it
 * overrides nothing else.
 */
namespace SmartAudio.Core.Client
{
    #region Using directives.
        using System.Windows;
        using System.Windows.Controls;
        using CxHDAudioAPILib;
    #endregion

    /// <summary>
    /// Sample client
    /// </summary>
    public class BlankClient : AudioClient
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="audioFactory">HD Audio API Factory</param>
        public BlankClient(CxHDAudioFactory audioFactory)
            : base("BlankClient", audioFactory)
        {
            IsRootItem = true;
            HeaderText = "My Blank Client";

            return;
        }

        /// <summary>
        /// Returns the same constant whatever the state of the client.
        /// </summary>
        public override string Handler
        {
            get
            {
                return "Dummy Handler";
            }
        }
    }
}
