namespace SmartAudio.Waves.Resources
{
    /// <summary>
    /// Automation IDs of the Waves pages' controls, as the views name them.
    /// </summary>
    public static class ControlIds
    {
        public const string WAVES_MAIN_PAGE_ENABLE_EFFECTS_ID = "WavesMainPageEnableEffects";
        public const string WAVES_MAIN_PAGE_PRESETS_ID = "WavesMainPagePresets";
        public const string WAVES_MAIN_PAGE_PLAY_SAMPLE_ID = "WavesMainPagePlaySample";
    }
}
