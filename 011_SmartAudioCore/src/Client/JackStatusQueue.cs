using System.Collections.Generic;
using System.Linq;
using SmartAudio.Core.Interfaces;
using CxHDAudioAPILib;


namespace SmartAudio.Core.Client
{
    /// <summary>
    /// Holds plug events for jacks awaiting the popup, with at most one entry per port, in arrival
    /// order.
    /// </summary>
    public class JackStatusQueue
    {
        Queue<JackStatusInfo> _jackStatusQueue;
        
        //!The constructor.        
        public JackStatusQueue()
        {
            _jackStatusQueue = new Queue<JackStatusInfo>();
        }

        //!The current queue        
        public Queue<JackStatusInfo> CurrentQueue
        {
            get { return _jackStatusQueue; }
        }

        //!UpdateQueue updates a queue with jack Plug Events
        public bool UpdateQueue(int portID, CxHDAudioAPILib.CxJackPluginStatus newStatus, IAudioJackInformation audioJackInformation)
        {
            // Only a plug event for a port not yet queued is added; a repeat plug keeps the queued
            // entry. An unplug removes every entry for that port.
            if ((newStatus == CxHDAudioAPILib.CxJackPluginStatus.CxStatusPlugged) && !IsAlreadyQueued(audioJackInformation))
            {
                JackStatusInfo statusInfo = new JackStatusInfo();
                statusInfo.PortID = portID;
                statusInfo.NewStatus = newStatus;
                statusInfo.AudioJackInformation = audioJackInformation;
                _jackStatusQueue.Enqueue(statusInfo);
            }
            else if (newStatus != CxHDAudioAPILib.CxJackPluginStatus.CxStatusPlugged)
            {
                // Queue has no remove-by-value, so it is rebuilt, keeping the other entries in
                // their order.
                Queue<JackStatusInfo> newQueue = new Queue<JackStatusInfo>();
                
                while (_jackStatusQueue.Count > 0)
                {
                    JackStatusInfo jsInfo = _jackStatusQueue.Dequeue();
                    if (jsInfo.PortID != portID)
                    {
                        newQueue.Enqueue(jsInfo);
                    }
                }

                _jackStatusQueue = newQueue;
            }

            // Always true, whichever branch ran.
            return true;
        }

        //!IsAlreadyQueued helps in determining duplicate jack plug events
        public bool IsAlreadyQueued(IAudioJackInformation audioJackInfo)
        {
            // Matches by port ID only, so a second plug of a queued port counts as a duplicate
            // whatever its status.
            JackStatusInfo []queuedStatusInfo = _jackStatusQueue.ToArray();
            if(queuedStatusInfo != null)
            {
                foreach (JackStatusInfo jsi in queuedStatusInfo)
                {
                    if (audioJackInfo.AudioJackConfig.PortID == jsi.PortID)
                        return true;
                }
            }
            return false;
        }
    }
}
