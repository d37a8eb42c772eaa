namespace Microsoft.Windows.Shell
{
    /// <summary>
    /// Describes why a jump item was not added to the jump list.
    /// </summary>
    public enum JumpItemRejectionReason
    {
        /// <summary>
        /// No reason given.
        /// </summary>
        None = 0,
        /// <summary>
        /// The item is not valid.
        /// </summary>
        InvalidItem = 1,
        /// <summary>
        /// No handler is registered for the item.
        /// </summary>
        NoRegisteredHandler = 2,
        /// <summary>
        /// The item was removed by the user.
        /// </summary>
        RemovedByUser = 3
    }
}
