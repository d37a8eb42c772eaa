using System.Windows;
using SmartAudio.Core.Handlers.Containers;

namespace SmartAudio.Briveria.Core.Resources.Themes.Templates.Controls
{
    /// <summary>
    /// Represents SmartAudio IXVEVO tab item
    /// </summary>
    public class SmartAudioHPTabItem : SmartAudioTabItem
    {
        #region Declarations

        // Tab margin dependency property
        public static readonly DependencyProperty TabMarginProperty =
                        DependencyProperty.Register("TabMargin", typeof(Thickness), typeof(SmartAudioHPTabItem));

        #endregion

        #region Setters/Getters 

        /// <summary>
        /// Gets or sets tab margin
        /// </summary>
        public Thickness TabMargin
        {
            // Registered without metadata, so the default is a zero Thickness on every side.
            // Changes do not invalidate layout by themselves.
            get { return (Thickness)GetValue(TabMarginProperty); }
            set { SetValue(TabMarginProperty, value); }
        }

        #endregion
    }
}
