namespace SmartAudio.Talledex.Client.EffectsPage
{
    using SmartAudio.Core.Client;

    /// <summary>
    /// The gain of one equalizer band, as its slider shows and edits it.
    /// </summary>
    public class BandSetting : RangeObject
    {
        public BandSetting()
            : base("BandSetting", null)
        {
        }
    }
}
