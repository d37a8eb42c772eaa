/*
 * Extends IAudioClient for a popup that lets the user pick a type. It adds an item collection with
 * a settable selection, messages and link text, the client manager and jack enumerator, and events
 * to show, dismiss, advance and query the popup.
 */
using System;
using CxHDAudioAPILib;
using SmartAudio.Core.AudioDriverAPI;
using SmartAudio.Core.Client;
using System.Windows;
using System.Windows.Media.Effects;

namespace SmartAudio.Core.Interfaces
{
    #region Delegates
    public delegate void ShowNextTypeHandler( AudioClient typeInfo, CxJackPluginStatus newStatus );
    public delegate bool IsTypePopupActiveHandler( AudioClient typeInfo, CxJackPluginStatus newStatus );
    public delegate void ShowTypePopupHandler( AudioClient typeInfo, CxJackPluginStatus newStatus );
    public delegate void DismissTypePopupHandler( AudioClient typeInfo, CxJackPluginStatus newStatus );
    public delegate bool IsTypePopupEditingHandler();
    #endregion

    public interface ITypeSelectorPopupClient : IAudioClient
    {
        object ItemsCollection { get; }
        String PopupSettingsMessage { get; }
        String PopupMessage { get; }
        event ShowNextTypeHandler OnShowNextTypeHandler;
        event IsTypePopupActiveHandler OnIsTypePopupActive;
        event ShowTypePopupHandler OnShowTypePopupHandler;
        event DismissTypePopupHandler OnDismissTypePopupHandler;
        object SelectedItem { get; set; }
        IClientManager ClientManager { get; }
        void FirePropertyChanged(String propertyName);
        String LinkTextToMainPage { get; }
        /// <summary>
        /// This event is typed with the jack popup's editing delegate. IsTypePopupEditingHandler
        /// has the same parameterless bool signature, but the types are not interchangeable, so
        /// subscribers must supply an IsJackPopupEditingHandler.
        /// </summary>
        event IsJackPopupEditingHandler OnIsTypePopupEditing;
        AudioJackEnumerator AudioJackEnumerator { get; }
    }
}
