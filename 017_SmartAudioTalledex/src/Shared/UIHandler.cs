namespace SmartAudio.Talledex.Shared
{
    /// <summary>
    /// Results of the audio driver calls as the pages read them.
    /// </summary>
    public class UIHandler
    {
        public enum HR
        {
            SAUD_OK = 0
        }
    }
}
