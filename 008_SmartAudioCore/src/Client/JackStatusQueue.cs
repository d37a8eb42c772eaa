/*
 * Keeps a first-in, first-out queue of pending jack-plug events. UpdateQueue queues a plug event
 * unless IsAlreadyQueued finds an entry for that jack's port. Any other status removes every entry
 * for the given port.
 */
using System.Collections.Generic;
using System.Linq;

using SmartAudio.Core.Interfaces;
using System.Collections;
using SmartAudio.Core.Client;

namespace SmartAudio.Core.Client
{
    public class JackStatusQueue
    {
        Queue<JackStatusInfo> _jackStatusQueue;

        public JackStatusQueue()
        {
            _jackStatusQueue = new Queue<JackStatusInfo>();
        }

        /// <summary>
        /// Returns the live queue object. An unplug replaces the field with a new queue, so a
        /// reference taken earlier does not see later updates.
        /// </summary>
        public Queue<JackStatusInfo> CurrentQueue
        {
            get
            {
                return _jackStatusQueue;
            }
        }

        public bool UpdateQueue(int portID, CxHDAudioAPILib.CxJackPluginStatus newStatus, IAudioJackInformation audioJackInformation)
        {
            // A duplicate plug event matches neither branch, so the queued entry for the port
            // is kept.
            if (newStatus == CxHDAudioAPILib.CxJackPluginStatus.CX_JACK_PLUGGED && IsAlreadyQueued(audioJackInformation) == false) //Jack plugged
            {
                JackStatusInfo jackStatus = new JackStatusInfo();
                jackStatus.PortID = portID;
                jackStatus.NewStatus = newStatus;
                jackStatus.AudioJackInformation = audioJackInformation;
                _jackStatusQueue.Enqueue(jackStatus);
            }
            else if (newStatus != CxHDAudioAPILib.CxJackPluginStatus.CX_JACK_PLUGGED) //Remove the entries of this port from the queue
            {
                // Rebuilds the queue instead of removing in place, which keeps the order of other
                // ports' entries. For example, entries for ports 1, 2, 1, 3 with portID 1 leave 2,
                // 3.
                Queue<JackStatusInfo> destQueue = new Queue<JackStatusInfo>();

                while (_jackStatusQueue.Count > 0)
                {
                    JackStatusInfo info = _jackStatusQueue.Dequeue();
                    if (info.PortID != portID)
                    {
                        destQueue.Enqueue(info);
                    }
                }

                _jackStatusQueue = destQueue;
            }

            // Returns true in every case, whether the queue changed or not.
            return true;         
        }


        public bool IsAlreadyQueued(IAudioJackInformation audioJackInfo)
        {
            JackStatusInfo[] tmpList = _jackStatusQueue.ToArray();

            if (tmpList != null)
            {
                foreach (JackStatusInfo status in tmpList)
                {
                    // Matches on the port ID inside the jack information, cast to uint, and not on
                    // the portID argument that UpdateQueue received.
                    if ((uint)audioJackInfo.AudioJackConfig.PortID == status.PortID)
                    {
                        return true;
                    }
                }
            }

            return false;                                
        }
    }
}
