// Stand-in for SA3_SSP_CallarioController, the Callario SSP controller library: the driver-side enhancement engine of the
// simulated machine, installed there, its state (on/off, operating mode) kept in memory for the process.
using SA3_SSP_CallarioController.Objects;

namespace SA3_SSP_CallarioController
{
    /// <summary>
    /// The Callario enhancement engine. Every instance reaches the same engine, as the driver has only one.
    /// </summary>
    public class CallarioController
    {
        private static readonly object _lock = new object();
        private static bool _installed = true;
        private static bool _enabled;
        private static CallarioOperatingMode _mode = CallarioOperatingMode.Music;

        /// <summary>
        /// Whether the engine is installed on the machine; it is, unless a test takes it away.
        /// </summary>
        public static bool IsInstalled
        {
            get { lock (_lock) { return _installed; } }
            set { lock (_lock) { _installed = value; } }
        }

        /// <summary>
        /// Whether the engine processes the output.
        /// </summary>
        public bool Enabled
        {
            get { lock (_lock) { return _enabled; } }
            set { lock (_lock) { _enabled = value; } }
        }

        /// <summary>
        /// The engine's operating mode, kept while the engine is off.
        /// </summary>
        public CallarioOperatingMode OperatingMode
        {
            get { lock (_lock) { return _mode; } }
            set { lock (_lock) { _mode = value; } }
        }
    }
}
