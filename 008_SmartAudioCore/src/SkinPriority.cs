namespace SmartAudio.Core
{
    /// <summary>
    /// Defines priority of skins contains in a compound skin
    /// </summary>
    public enum SkinPriority
    {
        /// <summary>
        /// Highest priority
        /// </summary>
        FirstPriority = 0,

        /// <summary>
        /// Medium priority
        /// </summary>
        SecondPriority = 1,

        /// <summary>
        /// Lowest priority
        /// </summary>
        NormalPriority = 2,
    }
}
