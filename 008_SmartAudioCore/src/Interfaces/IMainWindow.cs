/*
 * Declares a loaded callback that passes the window as an object, and main window calls to
 * reinitialize, select a page by int, or reactivate the default page.
 */
using CxHDAudioAPILib;

namespace SmartAudio.Core.Interfaces
{
    #region Delegates
    public delegate void MainWindowLoadedHandler( object window );
    #endregion

    public interface IMainWindow
    {
        void ReInitiailize();
        void SelectPage(int page);
        void ReactivateDefaultPage();
    }
}
