using System;
using System.Threading;
using System.Windows.Threading;
using SmartAudio.Core.Mediator;

namespace SmartAudio.Tests
{
    /// <summary>
    /// The program creates its mediator on the UI thread, which runs a dispatcher; the tests do
    /// the same on one thread of their own.
    /// </summary>
    public static class MediatorThread
    {
        private static AudioMediator _mediator;
        private static readonly Dispatcher _dispatcher = StartDispatcher();

        public static AudioMediator Mediator
        {
            get { return _mediator; }
        }

        /// <summary>
        /// Runs the action on the mediator's thread and waits for it; an exception it throws is
        /// thrown here. (Mono's dispatcher only runs work posted with BeginInvoke.)
        /// </summary>
        public static void Invoke(Action action)
        {
            Exception failure = null;
            ManualResetEvent done = new ManualResetEvent(false);
            _dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                done.Set();
            }));
            done.WaitOne();
            if (failure != null)
            {
                throw new Exception("Failed on the mediator's thread", failure);
            }
        }

        private static Dispatcher StartDispatcher()
        {
            Dispatcher dispatcher = null;
            AudioMediator mediator = null;
            ManualResetEvent started = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                dispatcher = Dispatcher.CurrentDispatcher;
                mediator = AudioMediator.Instance ?? new AudioMediator();
                started.Set();
                Dispatcher.Run();
            });
            thread.IsBackground = true;
            thread.Start();
            started.WaitOne();
            _mediator = mediator;
            return dispatcher;
        }
    }
}
