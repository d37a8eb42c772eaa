namespace SmartAudio.HP.Client.MixerPage
{
    /// <summary>
    /// Definition of the delegate used to notify refresh to the application
    /// </summary>
    /// <param name="mixerPageClient">The client that asks for  a refresh</param>
    internal delegate void Refresh(MixerPageClient mixerPageClient);
}
