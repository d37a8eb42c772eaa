namespace SmartAudio.Core
{
    /// <summary>
    /// Defines value types of settings
    /// </summary>
    public enum SettingsTypes
    {
        /// <summary>
        /// Boolean value
        /// </summary>
        eBool = 0,

        /// <summary>
        /// Integer value
        /// </summary>
        eInt = 1,

        /// <summary>
        /// String value
        /// </summary>
        eString = 2,
    }
}
