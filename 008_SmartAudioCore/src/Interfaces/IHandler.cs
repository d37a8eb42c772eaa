/*
 * Links a UI handler to an AudioClient and a connected object. It carries unique, friendly and
 * display names and an ordinal, and shows or hides its controls.
 */
using System;
using SmartAudio.Core.Client;

namespace SmartAudio.Core.Interfaces
{
    public interface IHandler
    {
        String UniqueID { get; set; }
        String FriendlyName { get; }
        object ConnectedObject { get; }
        String DisplayName { get; set; }
        AudioClient AudioClient { get; set; }
        bool Connect(object objectToConnect);
        void ShowControls();
        void HideControls();
        int Ordinal { get; set; }
    }
}
