/*
 * Declares the base contract for audio feature items arranged as a tree. An item has a category
 * and child items, the audio factory, a provider and branding. It has Initialize and CreateItem,
 * installed, enabled and available flags, a root flag, child insertion, subscription to property
 * changes, and text identifiers including a read-only UniqueID.
 */
using System.Collections.Generic;
using System.ComponentModel;
using CxHDAudioAPILib;
using SmartAudio.Core.Client;
using SmartAudio.Localization;

namespace SmartAudio.Core.Interfaces
{
    public interface IAudioClient
    {
        event LanguageChangedHandler OnLanguageChangedHandler;

        AudioClientCategory Category { get; set; }
        /// <summary>
        /// The property is get-only, but List is mutable, so callers can add to or remove from the
        /// children while never replacing the list itself.
        /// </summary>
        List<IAudioClient> ChildItems { get; }
        CxHDAudioFactory HDAudioFactory { get; set; }
        object Provider { get; set; }
        BrandingInformation Branding { get; set; }
        object CreateItem(params object[] args);
        bool Initialize();
        bool IsFeatureInstalled { get; }
        bool IsFeatureEnabled { get; }
        bool IsFeatureAvailable { get; }
        bool IsRootItem { get; set; }
        /// <summary>
        /// Takes the concrete AudioClient rather than IAudioClient, together with flags that mark
        /// the last item and allow an existing entry to be updated.
        /// </summary>
        bool SimpleAddChildItem(AudioClient item, bool bLastItem, IClientManager clientManager, AudioClientCategory category, bool updateExisting);
        void SubscribeToPropertyChanges(PropertyChangedEventHandler propertyChanged);
        void UnsubscribeFromPropertyChanges(PropertyChangedEventHandler propertyChanged);
        string HeaderText { get; set; }
        string Handler { get; set; }
        /// <summary>
        /// CollectionItemType and CreateItem match ICollectionItemOverride's members exactly, so
        /// one pair of public members satisfies both interfaces.
        /// </summary>
        string CollectionItemType { get; set; }
        string UniqueID { get; }
    }
}
