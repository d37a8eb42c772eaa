namespace Microsoft.Windows.Shell
{
    /// <summary>
    /// Contains values for TaskbarItemInfo.ProgressState.
    /// </summary>
    public enum TaskbarItemProgressState
    {
        /// <summary>
        /// No progress is displayed.
        /// </summary>
        None = 0,
        /// <summary>
        /// The progress is indeterminate (marquee).
        /// </summary>
        Indeterminate = 1,
        /// <summary>
        /// Normal progress is displayed.
        /// </summary>
        Normal = 2,
        /// <summary>
        /// An error occurred (displayed in red).
        /// </summary>
        Error = 3,
        /// <summary>
        /// The operation is paused (displayed in yellow).
        /// </summary>
        Paused = 4
    }
}
