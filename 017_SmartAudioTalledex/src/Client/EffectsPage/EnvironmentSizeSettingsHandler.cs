/*
 * Binds a room-size list box to the client's RoomSizeSelector and swaps the style of a _roomSize
 * display to match the selected size. Connect checks the client and calls OnInitializeHandler,
 * which sets the binding and styles and then fires SelectedValue so the list picks up the current
 * value. Refresh fires that notification again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SmartAudio.Core;
using SmartAudio.Talledex.Controls;

namespace SmartAudio.Talledex.Client.EffectsPage
{
    /// <summary>
    /// Interaction logic for EnvironmentSizeSettingsHandler.xaml
    /// </summary>
    public partial class EnvironmentSizeSettingsHandler : Handler
    {
        #region Private Members
        private EffectsPageClient _effectsPageClient;
        #endregion Private Members

        #region Constructor
        public EnvironmentSizeSettingsHandler()
            : base("Environment Settings")
        {
            try
            {
                InitializeComponent();
                return;
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.EffectsPage.EnvironmentSizeSettingsHandler.EnvironmentSizeSettingsHandler()", Severity.Error, ex);
                return;
            }
        }
        #endregion Constructor


        #region HandlersImpl
        /// <summary>
        /// Unlike the other effects handlers, this takes the client from the audioClient parameter
        /// and overwrites the field. It returns false if that parameter is not an
        /// EffectsPageClient, and true otherwise, even after a logged failure.
        /// </summary>
        public bool OnInitializeHandler(object sender, Core.Client.AudioClient audioClient)
        {
            try
            {
                _effectsPageClient = audioClient as EffectsPageClient;
                if (_effectsPageClient == null)
                {
                    return false;
                }

                _roomSizeSelector.DataContext = _effectsPageClient.RoomSizeSelector;
                _smallRoom.Style = FindResource("SmallRoomListItem") as Style;
                _mediumRoom.Style = FindResource("MediumRoomListItem") as Style;
                _largeRoom.Style = FindResource("LargeRoomListItem") as Style;

                _roomSizeSelector.Style = FindResource("VerticalImageListBox") as Style;


                // Fired after the DataContext and styles are in place, so the list's bindings read
                // the client's current value against the final template.
                _effectsPageClient.RoomSizeSelector.FirePropertyChanged("SelectedValue");
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.EffectsPage.EnvironmentSizeSettingsHandler.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", ex);
            }

            return true;
        }
        #endregion HandlersImpl
        #region IModuleControl

        public override bool Connect(object objectToConnect)
        {
            bool success = base.Connect(objectToConnect);
            if (!success)
            {
                return success;
            }
            try
            {
                _effectsPageClient = objectToConnect as EffectsPageClient;
                if (_effectsPageClient == null)
                {
                    return false;
                }
                OnInitializeHandler(this, _effectsPageClient);
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.EffectsPage.EffectsPageHandler.OnInitializeHandler()", Severity.Error, "Failed to initialize handler", ex);
            }
            return success;
        }

        #endregion

        /// <summary>
        /// Maps the selected index to a style: 0 small, 1 medium, 2 large. An index of 3 or more
        /// fails the check and changes nothing. An index of -1 passes the check, the array access
        /// throws, and the catch logs it while leaving the style as it was.
        /// </summary>
        private void _roomSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                string[] roomSizeImages = { "EnvironmentSize_SmallRoom", "EnvironmentSize_MediumRoom", "EnvironmentSize_LargeRoom" };
                // GetLength(0) of this one-dimensional array is 3.
                if (_roomSizeSelector.SelectedIndex < roomSizeImages.GetLength(0))
                {
                    _roomSize.Style = FindResource(roomSizeImages[_roomSizeSelector.SelectedIndex]) as Style;
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Talledex.Client.EffectsPage.EnvironmentSizeSettingsHandler._roomSize_SelectionChanged()", Severity.Error, ex);
            }
            return;
        }


        /// <summary>
        /// Re-raises SelectedValue so the bound list re-reads the client. It relies on Connect
        /// having set _effectsPageClient.
        /// </summary>
        public override void Refresh()
        {
            _effectsPageClient.RoomSizeSelector.FirePropertyChanged("SelectedValue");
        }
    }
}
