/*
 * Lets an item name its collection item type and create items from arguments.
 */
using System;

namespace SmartAudio.Core.Interfaces
{
    public interface ICollectionItemOverride
    {
        String CollectionItemType { get; set; }
        object CreateItem(params object[] args);
    }
}
