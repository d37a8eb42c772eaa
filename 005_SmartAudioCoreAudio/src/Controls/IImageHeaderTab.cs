namespace SmartAudio.Core.Audio.Controls
{
    using System.Windows;

    /// <summary>
    /// A page whose tab header shows an image, in the style the page names.
    /// </summary>
    public interface IImageHeaderTab
    {
        Style TabStyle { get; }
    }
}
