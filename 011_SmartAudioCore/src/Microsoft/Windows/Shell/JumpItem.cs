namespace Microsoft.Windows.Shell
{
    /// <summary>
    /// An entry of a jump list: the base of JumpPath and JumpTask. (The framework's own
    /// System.Windows.Shell.JumpItem can't be derived from outside it.)
    /// </summary>
    public abstract class JumpItem
    {
        /// <summary>
        /// The category the entry is listed under; null lists it under Tasks.
        /// </summary>
        public string CustomCategory { get; set; }
    }
}
