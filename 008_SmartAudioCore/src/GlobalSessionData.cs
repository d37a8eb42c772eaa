/*
 * Holds one settable integer, ActiveItem, with no other state or logic.
 */
namespace SmartAudio.Core
{
    public class GlobalSessionData
    {
        public int ActiveItem { get; set; }        
    }

}
