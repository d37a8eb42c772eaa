namespace SmartAudio.Talledex.Client.MixerPage
{
    /// <summary>
    /// Reads the peak meter's endpoint again, on the UI thread. This carries no value, so the
    /// handler reads the peak value itself.
    /// </summary>
    public delegate void RefreshPeakValueHandler();
}
