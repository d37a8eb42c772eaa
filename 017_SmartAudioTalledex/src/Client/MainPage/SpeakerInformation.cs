namespace SmartAudio.Talledex.Client.MainPage
{
    using System.Windows;
    using SmartAudio.Core.Client;

    /// <summary>
    /// One virtual speaker of the preview: where it stands (angle in degrees and distance, from
    /// the room's center and from the listener) and, as its CurrentValue, the level in dB that the
    /// driver gives it there.
    /// </summary>
    public class SpeakerInformation : RangeObject
    {
        private SpeakerConfiguration _configuration;

        public SpeakerInformation(SpeakerConfiguration configuration, SpeakerType speakerType)
            : base(speakerType.ToString(), null)
        {
            _configuration = configuration;
            SpeakerType = speakerType;
        }

        public SpeakerType SpeakerType { get; private set; }

        /// <summary>
        /// The speaker's name in the driver's structs (SpeakerLFangle, SpeakerCenterDB, ...).
        /// </summary>
        public string DriverName
        {
            get
            {
                switch (SpeakerType)
                {
                    case SpeakerType.FrontLeft: return "LF";
                    case SpeakerType.FrontRight: return "RF";
                    case SpeakerType.SurroundBackLeft: return "LB";
                    case SpeakerType.SurroundBackRight: return "RB";
                    case SpeakerType.SurroundLeft: return "LS";
                    case SpeakerType.SurroundRight: return "RS";
                    default: return SpeakerType.ToString();
                }
            }
        }

        public double AngleFromCenter { get; set; }

        public double DistanceFromCenter { get; set; }

        public double AngleFromListener { get; set; }

        public double DistanceFromListener { get; set; }

        public Point Position { get; set; }

        /// <summary>
        /// Set while the user places the speaker by hand; the preview then leaves it where it is.
        /// </summary>
        public bool ManualPlacement { get; set; }

        /// <summary>
        /// The subwoofer has no direction: it neither turns nor zooms.
        /// </summary>
        public bool IsSpeakerStatic
        {
            get { return SpeakerType == SpeakerType.Sub; }
        }

        public string SpeakerImageKey
        {
            get { return SpeakerType + "Speaker"; }
        }

        public string SpeakerImageDisabledKey
        {
            get { return SpeakerType + "SpeakerDisabled"; }
        }

        /// <summary>
        /// Hands the layout to the driver; a changed distance changes the levels too.
        /// </summary>
        public void ApplySpeakerSettings(bool distanceChanged)
        {
            _configuration.WriteValuesToDriver();
            if (distanceChanged)
            {
                _configuration.ReadLevelsFromDriver();
            }
        }
    }
}
