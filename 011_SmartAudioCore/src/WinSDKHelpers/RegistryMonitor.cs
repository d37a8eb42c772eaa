using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using Microsoft.Win32;

namespace SmartAudio.Core.WinSDKHelpers
{
    /// <summary>
    /// Represents an object to manage notifications for a particular registry value in the specified hive and key
    /// </summary>
    /// <typeparam name="T">Type of the Registry value to receive notifications on</typeparam>
    public class RegistryMonitor<T> : IDisposable
    {
        /// <summary>
        /// EventType
        /// </summary>
        public enum EventType
        {
            ValueAdded = 0,
            ValueDeleted = 1,
            ValueModified = 2,
            NoChange = 3
        };

        #region Data
        private RegistryHive _registryHive;
        private string _registryKey;
        private string _registryValueName;
        private T _defaultValue;

        /// <summary>
        /// Pausing only suppresses events. The thread keeps reading and rebasing, so changes made
        /// while paused are never reported later.
        /// </summary>
        private bool _pausedNotifying;
        // Typically the thread may be waiting for a registry value to change, so calling Stop will not terminate 
        // until the NotifyChange event is signaled or the window system terminates the thread at process end
        // Alternatively, the thread may be in between events waiting for a Stop call
        // Requires some thread synchronization variables to signal termination to thread

        private Thread _thread;
        private bool _disposed;
        #endregion

        /// <summary>
        /// This event provides information about Registry Key modifications.
        /// Callers can log these events for debugging and traces.
        /// </summary>
        public event EventHandler RegistryKeyChangedEvent;
        /// <summary>
        /// The change is logged even while notifications are paused.
        /// </summary>
        protected virtual void OnRegistryKeyChanged(RegistryValueEventArgs args)
        {
            SmartAudioLog.Log("RegistryMonitor::OnRegistryKeyChanged()", Severity.INFORMATION, 
                RegistryUtils.GetKeyAndValueAsString(_registryHive, _registryKey, _registryValueName, _defaultValue) + " Before: " + args.valueBefore.ToString() + " After: " + args.valueAfter.ToString());

            if (!_pausedNotifying)
            {
                EventHandler h = RegistryKeyChangedEvent;
                if (h != null)
                    h(this, args);
            }
        }

        /// <summary>
        /// This event notifies any listeners about exceptions that occured during Start execution in the secondary thread
        /// 
        /// The underlying Registry API mechanism is attached to a thread.  This event allows for a callback to the thread
        /// that the Start call was made.
        /// </summary>
        public event ErrorEventHandler ErrorEvent;
        protected virtual void OnError(Exception e)
        {
            if (!_pausedNotifying)
            {
                ErrorEventHandler h = ErrorEvent;
                if (h != null)
                    h(this, new ErrorEventArgs(e));
            }
        }

        private object _threadLock = new object();
        private ManualResetEvent _eventTerminate = new ManualResetEvent(false);

        public RegistryMonitor(RegistryHive registryHive, string keyPath, string valueName, T defaultValue)
        {
            _registryHive = registryHive;
            _registryKey = keyPath;
            _registryValueName = valueName;
            _defaultValue = defaultValue;
            
            _pausedNotifying = false;

            // The fields are set before the type check, and a rejected default throws
            // ArgumentException. The default also seeds every read on the monitor thread.
            if (!RegistryUtils.CheckType<T>(defaultValue))
            {
                throw new ArgumentException();
            }
        }

        #region IDisposable Members
        /// <summary>
        /// Stops monitoring on the key registry
        /// Since disposed, cannot be restarted
        /// </summary>
        public void Dispose()
        {
            // Stop runs before _disposed is set because Stop throws once disposed. A second
            // Dispose returns before reaching Stop.
            if (_disposed)
                return;

            Stop();

            _disposed = true;

            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// True from Start until the monitor thread clears _thread as it exits.
        /// </summary>
        public bool IsMonitoring
        {
            get { return _thread != null; }
        }

        /// <summary>
        /// Sets or returns a flag to enable or disable notifications from the thread
        /// </summary>
        public bool PauseNotifications
        {
            get
            {
                if (_disposed)
                    throw new ObjectDisposedException(null, "This instance is already disposed");

                return _pausedNotifying;
            }
            set
            {
                if (_disposed)
                    throw new ObjectDisposedException(null, "This instance is already disposed");

                _pausedNotifying = value;
            }
        }

        public bool Start()
        {
            SmartAudioLog.Log("RegistryMonitor::Start()", Severity.INFORMATION, RegistryUtils.GetKeyAndValueNameAsString(_registryHive, _registryKey, _registryValueName, _defaultValue.GetType()));

            if(_disposed)
                throw new ObjectDisposedException(null, "This instance is already disposed");
            
            // Check if registry key exists
            if (!RegistryUtils.KeyExists(_registryHive, _registryKey))
            {
                // The key does not exist but may be created shortly after.   Needs investigation for subkey monitoring
                return false;
            }

            lock (_threadLock)
            {
                // Calling Start while running creates no second thread. The terminate event is
                // reset first, or a signal left by an earlier Stop would end the new loop at once.
                if (!IsMonitoring)
                {
                    _eventTerminate.Reset();

                    _thread = new Thread(new ThreadStart(MonitorThread));
                    // A background thread does not keep the process alive at exit.
                    _thread.IsBackground = true;
                    _thread.Start();
                }
            }
            return true;
        }

        public void Stop()
        {
            SmartAudioLog.Log("RegistryMonitor::Stop()", Severity.INFORMATION, 
                RegistryUtils.GetKeyAndValueNameAsString(_registryHive, _registryKey, _registryValueName, _defaultValue.GetType()));
            if (_disposed)
                throw new ObjectDisposedException(null, "This instance is already disposed");

             // Pausing is cleared, so a later Start reports changes again.
             _pausedNotifying = false;

            Thread thread;
            lock (_threadLock)
            {
                // Thread may not exist if key not found or never monitored
                // Otherwise the thread exists solo or the thread has terminated and thread ID is stale
                // Calling stop waits for thread to terminate. 
                thread = _thread;

                // The terminate event wakes WaitAny in the loop, so Join waits for the thread to
                // leave its loop, not for a registry change.
                if (thread != null)
                {
                    _eventTerminate.Set();
                    thread.Join();
                }
            }
        }

        /// <summary>
        /// Loop exceptions go to ErrorEvent on this thread instead of escaping and ending the
        /// process; while paused they are dropped. _thread is cleared either way, so Start can run
        /// again.
        /// </summary>
        private void MonitorThread()
        {
            try
            {
                ThreadLoop();
            }
            catch (Exception e)
            {
                OnError(e);
            }
            _thread = null;
        }

        private void ThreadLoop()
        {
            // Open the key, obtain a key/handle for asynchronous notification
            IntPtr keyHandle = IntPtr.Zero;
            int returnCode = RegistryUtils.OpenKeyForNotification(_registryHive, _registryKey, ref keyHandle);
            if (returnCode != RegistryUtils.ERROR_SUCCESS)
            {
                // Unexpected error.   Throw a win32 exception.
                throw new Win32Exception(returnCode);
            }

            // Before Event Loop, we need a baseline value from the registry.
            T registryBaseline = _defaultValue;
            // foundBaseValue records whether the value existed, so additions and deletions can be
            // told apart from modifications.
            bool foundBaseValue = RegistryUtils.Read<T>(_registryHive, _registryKey, _registryValueName, ref registryBaseline);

            // Setup a handle to an auto reset event which will signal when the registry has terminated
            // A Manual Reset event could be used to loop NotifyChange if flags had more than REG_NOTIFY_CHANGE_LAST_SET

            try
            {
                AutoResetEvent eventNotify = new AutoResetEvent(false); 
                
                // Array of events to wait for registry changes or thread terminations (destructors or Stop())
                WaitHandle[] waitHandleArray = new WaitHandle[] { eventNotify, _eventTerminate }; 

                // WaitOne(0) polls without blocking; the loop ends once Stop sets the terminate
                // event.
                while (!_eventTerminate.WaitOne(0, true))
                {
                    SafeHandle registryWaitHandle = eventNotify.SafeWaitHandle;
                    // The auto-reset event is registered again on every pass, so each wait covers
                    // one notification.
                    returnCode = RegistryUtils.RegisterForKeyNotification(keyHandle, registryWaitHandle);
                    if (returnCode != RegistryUtils.ERROR_SUCCESS)
                    {
                        // Unexpected error.   Throw a win32 exception.
                        throw new Win32Exception(returnCode);
                    }

                    // The index follows array order: 0 is a registry change, 1 is termination.
                    int signaledHandle = WaitHandle.WaitAny(waitHandleArray);
                    // Process registry notification on an index of the event WaitHandle Array
                    if (signaledHandle == 0)
                    {
                        // Read the new value
                        T registryIncrement = _defaultValue;
                        // The notification is for the whole key, so changes to other values also
                        // wake the loop; the comparison below filters those out.
                        bool foundIncrementValue = RegistryUtils.Read<T>(_registryHive, _registryKey, _registryValueName, ref registryIncrement);

                        // Generate our event change, notify clients, and rebase for next iteration
                        RegistryMonitor<T>.EventType e = GetEventType(foundBaseValue, foundIncrementValue);
                        // Presence counts as well as value. Example: with the value absent, then
                        // written with the same contents as the default, ValueAdded is still
                        // reported because foundBaseValue is false and foundIncrementValue is
                        // true.
                        if ((foundBaseValue != foundIncrementValue) ||
                            (!EqualityComparer<T>.Default.Equals(registryBaseline, registryIncrement)))
                        {
                            // Key values changed as new or updated - Notify Clients & Rebase
                            RegistryValueEventArgs args = new RegistryValueEventArgs(e, registryBaseline, registryIncrement);
                            OnRegistryKeyChanged(args);

                            // The baseline moves only when a change is detected, including while
                            // paused.
                            foundBaseValue = foundIncrementValue;
                            registryBaseline = registryIncrement;
                        }
                    }
                    else
                    {
                        // Thread terminated.   Do nothing. 
                        // Thread in RegisterForKeyNotification remains active until Key Closed Terminated
                    }

                } // !_eventTerminate.WaitOne()
            }
            finally
            {
                // Close the key handle, earlier asynchronous notification
                if (keyHandle != IntPtr.Zero)
                {
                    // Runs after both Stop and an exception, releasing the key opened before the
                    // loop.
                    RegistryUtils.CloseKey(keyHandle);
                }
            }
        }

        /// <summary>
        /// Before/after presence maps as: both present is modified, present then absent is deleted,
        /// absent then present is added, absent both times is no change.
        /// </summary>
        private EventType GetEventType(bool before, bool after)
        {
            if (before && after)
                return EventType.ValueModified;
            else if (before && !after)
                return EventType.ValueDeleted;
            else if (!before && after)
                return EventType.ValueAdded;
            else
                return EventType.NoChange;
        }

        /// <summary>
        /// Provides data for the <see cref="EventType" /> event.
        /// </summary>
        public class RegistryValueEventArgs : EventArgs
        {
            public EventType type;
            public T valueBefore;
            public T valueAfter;

            public RegistryValueEventArgs(EventType type, T valueBefore, T valueAfter)
            {
                this.type = type;
                this.valueBefore = valueBefore;
                this.valueAfter = valueAfter;
            }
        }

    }
}
