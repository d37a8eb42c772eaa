using System.ComponentModel;

namespace SmartAudio.Core.Interfaces
{
    #region Delegates
    /// <summary>
    /// Unlike the standard changing event, this delegate returns a bool, so a subscriber can send
    /// back a result about the change.
    /// </summary>
    public delegate bool PropertyChangingEventHandlerEx(object sender, PropertyChangingEventArgs e);
    #endregion

    public interface INotifyPropertyChangingEx
    {
        /// <summary>
        /// Occurs when a property value is Changing.
        /// </summary>
        event PropertyChangingEventHandlerEx OnPropertyChanging;
    }
}
