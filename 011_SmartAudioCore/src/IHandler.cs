/*
 * Contract for handlers: identity, display names and the connected object.
 */
using System;

namespace SmartAudio.Core
{
    public interface IHandler
    {
        string UniqueID { get; set; }
        string FriendlyName { get; }
        Object ConnectedObject { get; }
        string DisplayName { get; set; }
    }
}
