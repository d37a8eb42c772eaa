using System;
using System.Windows;

namespace SmartAudio.Core.Interfaces
{
    /// <summary>
    /// Gives a tab its header name and a WPF Style for its image.
    /// </summary>
    public interface ITabSettings
    {
        Style TabImageStyle { get; }
        String HeaderName { get; }
    }
}
