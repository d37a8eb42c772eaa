namespace SmartAudio.DTS
{
    /// <summary>
    /// The DTS APO's equalizer: its gain range, the names of its band controls, and the log texts
    /// of the band bindings.
    /// </summary>
    public static class DtsConstants
    {
        public const int MinGainSettingForDts = -150;
        public const int MaxGainSettingForDts = 150;
        public const string MaxValueZeroDts = "DTS Max value returned 0; manually setting to 100";
        public const string DtsGainSet = "DTS _intelDspApo.set_Property: ";

        /// <summary>
        /// The names of the DTS APO's equalizer band controls.
        /// </summary>
        public static class BandsSettingsKeys
        {
            public const string _100hz = "SS3D-GEQ 100Hz Gain";
            public const string _300hz = "SS3D-GEQ 300Hz Gain";
            public const string _1khz = "SS3D-GEQ 1kHz Gain";
            public const string _3khz = "SS3D-GEQ 3kHz Gain";
            public const string _10khz = "SS3D-GEQ 10kHz Gain";
        }
    }
}
