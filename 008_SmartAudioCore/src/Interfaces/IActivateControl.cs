/*
 * Declares activation of a control, either with the control passed as an object or with none.
 */
namespace SmartAudio.Core.Interfaces
{
    public interface IActivateControl
    {
        void ActivateHandler(object control);
        void ActivateHandler();
    }
}
