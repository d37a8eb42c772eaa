using System.Windows;
using System.Windows.Shell;

namespace Microsoft.Windows.Shell
{
    /// <summary>
    /// Because we need to be able to freeze WindowChromeWorker, we need to
    /// able to freeze ThumbButtonInfoCollection. But we need to be able to freeze
    /// it sometimes when it has change listeners and sometimes when it doesn't.
    /// </summary>
    public class ThumbButtonInfoCollection : FreezableCollection<ThumbButtonInfo>
    {
        #region Data

        private static ThumbButtonInfoCollection s_empty;

        #endregion

        #region Constructors

        /// <summary>
        /// Freezable needs this override so that clones and frozen copies come out as
        /// ThumbButtonInfoCollection, not as the base collection type.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new ThumbButtonInfoCollection();
        }

        #endregion

        #region Methods

        internal static ThumbButtonInfoCollection Empty
        {
            get
            {
                // Built lazily on first use, then frozen, so every caller shares one instance that
                // cannot be changed.
                if (s_empty == null)
                {
                    ThumbButtonInfoCollection e = new ThumbButtonInfoCollection();
                    e.Freeze();

                    s_empty = e;
                }

                return s_empty;
            }
        }

        #endregion
    }
}
