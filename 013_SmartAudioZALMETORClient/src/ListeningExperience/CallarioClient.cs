using SmartAudio.Core.Client;

namespace SmartAudio.Callario
{
    /// <summary>
    /// The Callario audio enhancement engine client. It offers no sliders of its own here: the
    /// engine's library is not part of this program.
    /// </summary>
    public class CallarioClient : AudioEnhancement
    {
        /// <summary>
        /// Whether the Callario enhancement engine is installed. Its library is not part of this
        /// program, so it is never found.
        /// </summary>
        public static bool IsCallarioInstalled()
        {
            return false;
        }
    }
}
