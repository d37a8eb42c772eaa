using System.Windows.Controls;
using System.Windows;
using System.IO;

namespace Microsoft.Windows.Shell
{
    /// <summary>
    /// JumpPath
    /// </summary>
    public class JumpPath : JumpItem
    {
        public JumpPath()
        {
        }

        /// <summary>
        /// The path of the folder or file that will be opened by the jump list entry.
        /// </summary>
        public string Path { get; set; }

    }
}
