namespace SmartAudio.Talledex.Client.EffectsPage
{
    /// <summary>
    /// The ten bands of the headset's equalizer, by centre frequency.
    /// </summary>
    public enum EQBand
    {
        Band30,
        Band60,
        Band120,
        Band250,
        Band500,
        Band1K,
        Band2K,
        Band4K,
        Band8K,
        Band16K
    }
}
