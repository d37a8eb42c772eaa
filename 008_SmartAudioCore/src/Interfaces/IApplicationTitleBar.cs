/*
 * Declares the title bar contract: drag, minimize and close events, each passing the window as an
 * object, plus a settable EnableDragging switch.
 */
using System;

namespace SmartAudio.Core.Interfaces
{
    #region Delegates
    public delegate void CloseHandler( object window );
    public delegate void MinimizeHandler( object window );
    public delegate void TitleBarDragHandler( object window );
    #endregion

    public interface IApplicationTitleBar
    {
        event TitleBarDragHandler OnDragWindow;
        event MinimizeHandler OnMinimizeWindow;
        event CloseHandler OnCloseWindow;
        Boolean EnableDragging { get; set; }
        
    }
}
