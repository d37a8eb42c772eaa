// Stand-in for CxHDAudioAPILib, the HD audio driver's COM type library: volume, mute and boost controls, kept in memory; a master control raises its change events.
using System;

namespace CxHDAudioAPILib
{
    /// <summary>
    /// A volume control: level, level in dB, mute.
    /// </summary>
    public interface ICxHDVolumeControl
    {
        /// <summary>
        /// The level, within GetRange.
        /// </summary>
        double Volume { get; set; }

        /// <summary>
        /// The level in dB.
        /// </summary>
        double VolumeDb { get; set; }

        /// <summary>
        /// Whether the control is muted.
        /// </summary>
        bool Mute { get; set; }

        /// <summary>
        /// The range of Volume. Callers that pass ref arguments use the extension in CxHDVolumeControlRefExtensions.
        /// </summary>
        void GetRange(out double minimum, out double maximum);
    }

    /// <summary>
    /// An endpoint's master volume control: a volume control with a boost (input gain).
    /// </summary>
    public interface ICxHDMasterVolumeControl : ICxHDVolumeControl
    {
        /// <summary>
        /// The boost in dB, within BoostRange.
        /// </summary>
        double Boost { get; set; }

        /// <summary>
        /// The range and step of Boost. Callers that pass ref arguments use the extension in CxHDVolumeControlRefExtensions.
        /// </summary>
        void BoostRange(out double minimum, out double maximum, out double step);
    }

    /// <summary>
    /// Raised when a master volume control's level changes.
    /// </summary>
    public delegate void _ICxHDMasterVolumeControlEvents_OnVolumeChangedEventHandler(double newValue, string context);

    /// <summary>
    /// Raised when a master volume control is muted (1) or unmuted (0).
    /// </summary>
    public delegate void _ICxHDMasterVolumeControlEvents_OnMutedEventHandler(int bValue, string context);

    /// <summary>
    /// The name the program uses for a master volume control.
    /// </summary>
    public interface CxHDMasterVolumeControl : ICxHDMasterVolumeControl
    {
        /// <summary>
        /// Raised when Volume changes.
        /// </summary>
        event _ICxHDMasterVolumeControlEvents_OnVolumeChangedEventHandler OnVolumeChanged;

        /// <summary>
        /// Raised when Mute changes.
        /// </summary>
        event _ICxHDMasterVolumeControlEvents_OnMutedEventHandler OnMuted;
    }

    /// <summary>
    /// The ref forms of GetRange and BoostRange. The program calls them with ref in some files and out in others; one
    /// C# signature cannot take both, so the ref form lives here.
    /// </summary>
    public static class CxHDVolumeControlRefExtensions
    {
        /// <summary>
        /// GetRange with ref arguments.
        /// </summary>
        public static void GetRange(this ICxHDVolumeControl volumeControl, ref double minimum, ref double maximum)
        {
            volumeControl.GetRange(out minimum, out maximum);
        }

        /// <summary>
        /// BoostRange with ref arguments.
        /// </summary>
        public static void BoostRange(this ICxHDMasterVolumeControl volumeControl, ref double minimum, ref double maximum, ref double step)
        {
            volumeControl.BoostRange(out minimum, out maximum, out step);
        }
    }

    /// <summary>
    /// A simulated volume control: Volume 0..100, mapped linearly onto -64..0 dB; Boost clamped to its range.
    /// </summary>
    internal sealed class CxHDMasterVolumeControlClass : CxHDMasterVolumeControl
    {
        private const double MinimumVolume = 0.0;
        private const double MaximumVolume = 100.0;
        private const double MinimumDb = -64.0;
        private const double MaximumDb = 0.0;

        private readonly double _maximumBoost;
        private readonly double _boostStep;
        private double _volume;
        private double _boost;
        private bool _mute;

        public event _ICxHDMasterVolumeControlEvents_OnVolumeChangedEventHandler OnVolumeChanged;
        public event _ICxHDMasterVolumeControlEvents_OnMutedEventHandler OnMuted;

        internal CxHDMasterVolumeControlClass(double volume, double boost, double maximumBoost, double boostStep)
        {
            _maximumBoost = maximumBoost;
            _boostStep = boostStep;
            Volume = volume;
            Boost = boost;
        }

        /// <summary>
        /// The level, 0..100.
        /// </summary>
        public double Volume
        {
            get { return _volume; }
            set
            {
                if (value < MinimumVolume || value > MaximumVolume)
                {
                    // The driver refuses a level outside its range (E_INVALIDARG).
                    throw new ArgumentOutOfRangeException("value");
                }
                bool isChanged = _volume != value;
                _volume = value;
                if (isChanged && OnVolumeChanged != null)
                {
                    OnVolumeChanged(value, "Volume");
                }
            }
        }

        /// <summary>
        /// The level in dB; setting it sets Volume.
        /// </summary>
        public double VolumeDb
        {
            get { return MinimumDb + (MaximumDb - MinimumDb) * (_volume - MinimumVolume) / (MaximumVolume - MinimumVolume); }
            set { Volume = MinimumVolume + (MaximumVolume - MinimumVolume) * (value - MinimumDb) / (MaximumDb - MinimumDb); }
        }

        /// <summary>
        /// Whether the control is muted.
        /// </summary>
        public bool Mute
        {
            get { return _mute; }
            set
            {
                bool isChanged = _mute != value;
                _mute = value;
                if (isChanged && OnMuted != null)
                {
                    OnMuted(value ? 1 : 0, "Mute");
                }
            }
        }

        /// <summary>
        /// The boost, clamped to 0..maximum.
        /// </summary>
        public double Boost
        {
            get { return _boost; }
            set { _boost = Math.Max(0.0, Math.Min(_maximumBoost, value)); }
        }

        /// <summary>
        /// 0..100.
        /// </summary>
        public void GetRange(out double minimum, out double maximum)
        {
            minimum = MinimumVolume;
            maximum = MaximumVolume;
        }

        /// <summary>
        /// 0..maximum with the boost step (0..0 step 0 when the control has no boost).
        /// </summary>
        public void BoostRange(out double minimum, out double maximum, out double step)
        {
            minimum = 0.0;
            maximum = _maximumBoost;
            step = _boostStep;
        }
    }
}
