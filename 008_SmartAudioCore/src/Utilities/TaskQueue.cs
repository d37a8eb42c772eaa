/*
 * Runs queued callbacks one at a time, in the order they were added, on a single worker thread
 * that AddTask creates on first use. All shared state, meaning the task list and the map of
 * completion events, is guarded by _lock. The worker waits on _newTaskEvent, then drains the list
 * through PopTask until it is empty. AddTaskSynchronous registers an event for its callback and
 * blocks until the worker has run it, or until Clear or Stop releases it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace SmartAudio.Core.Utilities
{
    class TaskQueue
    {
        Thread _taskThread;
        bool _bBackground;
        object _lock = new object();
        List<WaitCallback> _queue = new List<WaitCallback>();
        /// <summary>
        /// Completion events for callers of AddTaskSynchronous, keyed by delegate, so equal
        /// delegates share one entry.
        /// </summary>
        Dictionary<WaitCallback, AutoResetEvent> _queneInvoke = new Dictionary<WaitCallback, AutoResetEvent>();

        AutoResetEvent _newTaskEvent = new AutoResetEvent(false);

        /// <summary>
        /// bBackground decides whether the worker thread keeps the process alive at exit.
        /// </summary>
        internal TaskQueue(bool bBackground = false)
        {
            _bBackground = bBackground;
        }

        ~TaskQueue()
        {
            Stop();
        }

        void ThreadHandler(object obj)
        {
            while (true)
            {
                _newTaskEvent.WaitOne();
                Thread.Sleep(0);
                // Set calls made while the queue was being drained leave the event signalled. The
                // next wait may then return at once and find nothing, in which case this loop just
                // breaks.
                while (true)
                {
                    WaitCallback task = PopTask();
                    if (task == null)
                        break;

                    // obj is null because the thread is started with no argument, so every task
                    // receives null as its state.
                    task(obj);

                    lock (_lock)
                    {
                        if (_queneInvoke.ContainsKey(task))
                        {
                            _queneInvoke[task].Set();
                            _queneInvoke.Remove(task);
                        }
                    }
                }
            }
        }

        internal void AddTask(WaitCallback task)
        {
            try
            {
                // Monitor locks are reentrant, which lets AddTaskSynchronous call this method
                // while already holding _lock.
                lock (_lock)
                {
                    _queue.Add(task);
                    _newTaskEvent.Set();

                    if (_taskThread == null)
                    {
                        _taskThread = new Thread(ThreadHandler);
                        _taskThread.IsBackground = _bBackground;
                        _taskThread.Start();
                    }
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("TaskQueue::AddTask()", Severity.FATALERROR, e);
            }
        }

        internal void AddTaskSynchronous(WaitCallback task)
        {
            try
            {
                AutoResetEvent invokeEvent = null;
                lock (_lock)
                {
                    // If an equal callback is already waiting for completion, nothing is queued
                    // and the call returns without blocking.
                    if (!_queneInvoke.ContainsKey(task))
                    {
                        invokeEvent = new AutoResetEvent(false);
                        _queneInvoke.Add(task, invokeEvent);
                        AddTask(task);
                    }
                }
                // The wait happens outside the lock so the worker can take _lock to signal this
                // event.
                if (invokeEvent != null)
                    invokeEvent.WaitOne();
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("TaskQueue::AddTaskInvoke()", Severity.FATALERROR, e);
            }
        }

        internal void Stop()
        {
            try
            {
                lock (_lock)
                {
                    if (_taskThread == null)
                        return;

                    // Aborts the worker, then clears pending tasks and signals every waiting
                    // synchronous caller so none stay blocked. A later AddTask starts a new
                    // thread.
                    _taskThread.Abort();
                    _newTaskEvent.Set();
                    _taskThread.Join();
                    _taskThread = null;
                    _queue.Clear();
                    foreach (KeyValuePair<WaitCallback, AutoResetEvent> pair in _queneInvoke)
                        pair.Value.Set();
                    _queneInvoke.Clear();
                }
            }
            catch (Exception e)
            {
                SmartAudioLog.Log("TaskQueue::Stop()", Severity.FATALERROR, e);
            }
        }

        internal void Clear()
        {
            lock (_lock)
            {
                _queue.Clear();
                foreach (KeyValuePair<WaitCallback, AutoResetEvent> pair in _queneInvoke)
                    pair.Value.Set();
                _queneInvoke.Clear();
            }
        }

        WaitCallback PopTask()
        {
            WaitCallback task = null;
            lock (_lock)
            {
                if (_queue.Count > 0)
                {
                    task = _queue.First();
                    _queue.RemoveAt(0);
                }
            }
            return task;
        }
    }
}
