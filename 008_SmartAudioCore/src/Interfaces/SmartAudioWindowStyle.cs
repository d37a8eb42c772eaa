namespace SmartAudio.Core.Interfaces
{
    /// <summary>
    /// Represents the application window style
    /// </summary>
    public enum SmartAudioWindowStyle
    {
        /// <summary>
        /// The window is layered
        /// </summary>
        LayeredWindow,
        /// <summary>
        /// The window displayed in region mode.
        /// </summary>
        RegionWindow,

        /// <summary>
        /// The window displayed in regular mode.
        /// </summary>
        RegularWindow,
        /// <summary>
        /// The window displayed in Chrome mode.
        /// </summary>
        ChromeWindow,
        /// <summary>
        /// The window displayed with the standard frame of the system.
        /// </summary>
        Standard,
        /// <summary>
        /// The window of a secondary application, drawn by its own skin.
        /// </summary>
        SecondaryApplication,
        /// <summary>
        /// The window displayed without a border.
        /// </summary>
        NoBorder,
    }
}
