namespace SmartAudio.Core.Client
{
    /// <summary>
    /// JackType class which maps different jack types
    /// </summary>
    public class JackType
    {
        /// <summary>
        /// Plain int codes, not an enum, so derived classes such as TorritixJackType can add codes.
        /// </summary>
        public const int Empty = 0;
        public const int HeadPhoneJack = 1;
        public const int MicophoneJack = 2;
        public const int FrontSpeakers = 3;
        public const int CenterSpeakers = 4;
        public const int RearSpeakers = 5;      
        public const int LineIN = 6;
        public const int LineOut = 7;
        public const int HeadsetJack = 8;
        public const int AppleMic = 9;
        public const int PoweredSpeakers = 10;
        /// <summary>
        /// Last is int.MaxValue, an upper sentinel that is greater than any real code.
        /// </summary>
        public const int Last = 2147483647;
    }

    /// <summary>
    /// Defines Torritix specific jack types.
    /// </summary>
    public class TorritixJackType : JackType
    {
        /// <summary>
        /// Continues after PoweredSpeakers (10); a new base code would have to avoid 11.
        /// </summary>
        public const int TorritixSpeakerOut = 11;
    }
}
