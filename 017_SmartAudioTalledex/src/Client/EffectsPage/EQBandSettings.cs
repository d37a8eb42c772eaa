namespace SmartAudio.Talledex.Client.EffectsPage
{
    using SmartAudio.Core.AudioDriverAPI.Types;

    /// <summary>
    /// A custom equalizer profile: the driver's profile index (12 to 21) and its band values and
    /// name.
    /// </summary>
    public class EQBandSettings
    {
        public EQBandSettings()
        {
        }

        public EQBandSettings(int index, eqSettingDesc bandSettings)
        {
            Index = index;
            BandSettings = bandSettings;
        }

        public int Index { get; set; }

        public eqSettingDesc BandSettings { get; set; }
    }
}
