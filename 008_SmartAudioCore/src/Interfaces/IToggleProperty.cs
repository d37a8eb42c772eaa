/*
 * Exposes a single settable boolean flag for an item that can be toggled.
 */
namespace SmartAudio.Core.Interfaces
{
    public interface IToggleProperty
    {
        bool IsFlagSet { get; set; }
    }
}
