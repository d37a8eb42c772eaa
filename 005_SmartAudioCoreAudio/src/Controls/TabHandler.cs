/*
 * Maps a tab to a WPF Style by looking up a resource key; the key is set only by the two-argument
 * constructor and otherwise stays empty.
 */
namespace SmartAudio.Core.Audio.Controls
{
    using System.Windows;

    public class TabHandler : Handler, IImageHeaderTab
    {
        private string _style = string.Empty;

        #region Constructors and Destructors

        public TabHandler()
        { }

        public TabHandler(string UniqueID)
            : base(UniqueID)
        {}

        public TabHandler(string UniqueID, string style)
            : base(UniqueID)
        {
            _style = style;
        }

        #endregion

        public virtual Style TabStyle
        {
            get
            {
                // The as cast yields null, rather than throwing, when the found resource is not a
                // Style.
                return FindResource(_style) as Style;    
            }
        }
    }
}
