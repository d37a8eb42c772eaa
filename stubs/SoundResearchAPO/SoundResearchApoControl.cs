// Stand-in for the SoundResearch audio processing engine (its APO), driver-side: installed on the simulated machine, its
// switch and operating mode kept in memory for the process. Its equalizer is not licensed for this system, so it refuses
// band gains.
namespace SoundResearchAPO
{
    /// <summary>
    /// The SoundResearch engine. Every instance reaches the same engine, as the driver has only one.
    /// </summary>
    public class SoundResearchApoControl
    {
        private static readonly object _lock = new object();
        private static bool _installed = true;
        private static bool _enabled;
        private static int _mode;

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
        /// The engine's operating mode, as a number; 0 until one is set.
        /// </summary>
        public int Mode
        {
            get { lock (_lock) { return _mode; } }
            set { lock (_lock) { _mode = value; } }
        }

        /// <summary>
        /// Whether the engine's equalizer is licensed for this operating system: it is not.
        /// </summary>
        public bool IsEqualizerLicensed
        {
            get { return false; }
        }

        /// <summary>
        /// Sets the gain of an equalizer band; refused (false) while the equalizer is not licensed.
        /// </summary>
        public bool SetEqualizerGain(string band, int gain)
        {
            return IsEqualizerLicensed;
        }
    }
}
