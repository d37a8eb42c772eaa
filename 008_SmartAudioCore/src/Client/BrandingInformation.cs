/*
 * Holds branding data for a client module: an image, a logo text and a flag that says whether
 * branding is shown.
 */
using CxHDAudioAPILib;
using System.Windows.Media;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// This class is responsible for holding different Variables and methods related to 
    /// branding information
    /// </summary>
    public class BrandingInformation : ClientModule
    {
        /// <summary>
        /// Writing this field directly skips the change notification.
        /// </summary>
        public bool _showBranding;

        #region Constructor

        public BrandingInformation(string uniqueID, CxHDAudioFactory audioFactory)
            : base(uniqueID, audioFactory)
        {
        }

        #endregion

        #region Properties

        public ImageSource ImageSource { get; set; }

        public string LogoText { get; set; }

        public bool ShowBranding
        {
            get { return _showBranding; }
            set
            {
                _showBranding = value;
                // Raised on every assignment, even when the value is unchanged; ImageSource and
                // LogoText raise no notification.
                FirePropertyChanged("ShowBranding");
            }
        }

        #endregion
    }
}
