/*
 * Gives a module a settable link to the shared client manager.
 */
namespace SmartAudio.Core.Interfaces
{
    #region Interfaces
    public interface IClientModule
    {
        IClientManager ClientManager { get; set; }
    }
    #endregion
}
