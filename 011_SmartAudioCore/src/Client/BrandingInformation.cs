/*
 * Holds branding data for the GUI: an image, a logo text and a flag for showing them. Only the
 * flag raises a property-change notification when it is set.
 */
using SmartAudio.Client;
using SmartAudio.Common;
using System.Windows;
using System.Windows.Media;
using CxHDAudioAPILib;

namespace SmartAudio.Core.Client
{
    public class BrandingInformation : ClientModule
    {
        public bool _showBranding;

        public BrandingInformation(string uniqueID, CxHDAudioFactory audioFactory)
            : base(uniqueID, audioFactory)
        {
        }

        public System.Windows.Media.ImageSource ImageSource
        {
            get;
            set;
        }

        public string LogoText
        {
            get;
            set;
        }

        #region Notifications

        /// <summary>
        /// Setting this always fires the notification, even when the new value equals the old one;
        /// ImageSource and LogoText change without any notification.
        /// </summary>
        public bool ShowBranding
        {
            get
            {
                return _showBranding;
            }
            set
            {
                _showBranding = value;

                FirePropertyChanged("ShowBranding");
            }
        }

        #endregion
    }
}
