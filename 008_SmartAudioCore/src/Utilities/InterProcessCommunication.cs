using System;
using System.Diagnostics;
using System.Threading;

namespace SmartAudio.Core.Utilities
{
    /// <summary>
    /// The flow event between the running copies of the program: a copy that changes the
    /// enhancement settings signals the others, and each copy raises EnhancementFlowEvent through
    /// the mediator when another one signals it. Each copy waits on an event named after its
    /// process id.
    /// </summary>
    public class InterProcessCommunication
    {
        private const string FlowEventName = "SmartAudio.FlowEvent.";

        private EventWaitHandle _flowEvent;

        /// <summary>
        /// Creates this copy's event and starts waiting on it.
        /// </summary>
        public void InitializeIpc()
        {
            try
            {
                _flowEvent = new EventWaitHandle(false, EventResetMode.AutoReset, FlowEventName + Process.GetCurrentProcess().Id);
                Thread waiter = new Thread(WaitForFlowEvents);
                waiter.IsBackground = true;
                waiter.Start();
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Core.Utilities.InterProcessCommunication::InitializeIpc()", Severity.Error, ex);
            }
        }

        /// <summary>
        /// Signals every other running copy of the program that the enhancement settings changed.
        /// </summary>
        public void SignalFlowEvent()
        {
            try
            {
                Process current = Process.GetCurrentProcess();
                foreach (Process process in Process.GetProcessesByName(current.ProcessName))
                {
                    EventWaitHandle other;
                    if (process.Id != current.Id && EventWaitHandle.TryOpenExisting(FlowEventName + process.Id, out other))
                    {
                        other.Set();
                        other.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                SmartAudioLog.Log("SmartAudio.Core.Utilities.InterProcessCommunication::SignalFlowEvent()", Severity.Error, ex);
            }
        }

        private void WaitForFlowEvents()
        {
            while (_flowEvent.WaitOne())
            {
                ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.EnhancementFlowEvent, null);
            }
        }
    }
}
