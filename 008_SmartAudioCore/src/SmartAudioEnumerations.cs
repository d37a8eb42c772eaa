namespace SmartAudio.Core
{
    /// <summary>
    /// Keys the pages save settings under.
    /// </summary>
    public static class SmartAudioEnumerations
    {
        /// <summary>
        /// The registry value name of each five-band equalizer band's saved gain.
        /// </summary>
        public static class EqBandSettings
        {
            public const string _100Hz = "1";
            public const string _300Hz = "2";
            public const string _1KHz = "3";
            public const string _3KHz = "4";
            public const string _10KHz = "5";
        }
    }
}
