/*
 * Watches from a BackgroundWorker whether a named system mutex exists, polling once a second. It
 * raises MutexChanged(true) when the mutex appears and MutexChanged(false) when it goes away.
 * Start cancels any running watch and then launches a worker on the given name; Stop cancels it.
 * The worker reports changes through ReportProgress, so handlers run on the synchronization
 * context in which Start was called, such as the UI thread.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Security.AccessControl;

namespace SmartAudio.Core.WinSDKHelpers
{
    public class MutexMonitor
    {
        private const int pollingRate = 1000;

        public delegate void MutexExistenceChangeEventHandler(bool created);
        public event MutexExistenceChangeEventHandler MutexChanged;
        
        private bool monitoring;
        private String mutexName;
        private BackgroundWorker backgroundWorker;

        public MutexMonitor()
        {
            monitoring = false;
            mutexName = "";
            backgroundWorker = null;
        }

        ~MutexMonitor()
        {
            Stop();
        }

        public bool IsMonitoring { get { return monitoring; } }
        public string Name { get { return mutexName; } }

        public void Start(String namedMutex)
        {
            if (true == monitoring) Stop();

            mutexName = namedMutex;
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.DoWork += new DoWorkEventHandler(this.backgroundWorker_DoWork);
            backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            backgroundWorker.RunWorkerAsync(namedMutex);
            monitoring = true;
        }

        public void Stop()
        {
            if (true == monitoring)
            {
                // CancelAsync only asks the worker to stop; the old worker finishes its current
                // sleep and poll, up to a second, before its loop ends.
                backgroundWorker.CancelAsync();
                backgroundWorker = null;
                monitoring = false;
            }
        }

        public bool DoesMutexExist(String namedMutex)
        {
            try
            {
                // Opening with only Synchronize rights is enough to test existence; the handle is
                // closed at once.
                Mutex mutex = Mutex.OpenExisting(namedMutex, MutexRights.Synchronize);
                
                mutex.Close();
                return true;
            }
            catch (WaitHandleCannotBeOpenedException )
            {
            }
            catch (UnauthorizedAccessException)
            {
                // The mutex exists but this process may not open it, so it still counts as
                // existing.
                return true;
            }
            catch (Exception)
            {
                // Any other failure stops monitoring and reports the mutex as absent.
                Stop();
            }

            return false;
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            String name = e.Argument as string;
            // This first check sets the baseline, so the state at start is never reported; only
            // later transitions are.
            bool lastExist = DoesMutexExist(name);

            // Enter monitoring loop and if the mutex changes, report progress;
            do
            {
                // A mutex created and released again between two polls goes unseen.
                Thread.Sleep(pollingRate);
                bool existsNow = DoesMutexExist(name);

                if (existsNow != lastExist)
                {
                    // Progress 1 means created and 0 means released. For example, a mutex absent
                    // at start and created 2.5 s later is reported at the third poll.
                    worker.ReportProgress(existsNow == true ? 1 : 0);
                }

                lastExist = existsNow;
            }
            while (false == worker.CancellationPending);
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Maps the progress value back to the flag: 1 gives true and 0 gives false.
            bool creating = (e.ProgressPercentage > 0 ? true : false);

            if (null != MutexChanged)
            {
                MutexChanged(creating);
            }
        }
    }
}
