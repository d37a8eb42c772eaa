/*
 * Provides a tab handler whose TabStyle looks up a Style resource using the key passed to the
 * constructor.
 */
using System.Linq;
using System.Windows;

using SmartAudio.Core;
using SmartAudio.Talledex.Shared;

namespace SmartAudio.Talledex.Controls
{
    /// <summary>
    /// Tab handler that's set in the tab factory.  Derives from Handler.
    /// </summary>
    public class TabHandler : Handler, IImageHeaderTab
    {
        private string _style = string.Empty;

        /// <summary>
        /// Leaves the resource key at its initial value.
        /// </summary>
        public TabHandler() {}

        public TabHandler(string UniqueID, string style)
            : base(UniqueID)
        {
            _style = style;
        }


        #region IImageHeaderTab Members

        public virtual Style TabStyle
        {
            get
            {
                // The resource is looked up on every read, and the as cast returns null when the
                // resource found is not a Style.
                return base.FindResource(_style) as Style;
            }
        }

        #endregion
    }
}
