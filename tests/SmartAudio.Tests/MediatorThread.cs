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
        private static readonly Dispatcher _dispatcher = StartDispatcher();

        public static AudioMediator Mediator { get; private set; }

        public static void Invoke(Action action)
        {
            _dispatcher.Invoke(action);
        }

        private static Dispatcher StartDispatcher()
        {
            Dispatcher dispatcher = null;
            ManualResetEvent started = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                dispatcher = Dispatcher.CurrentDispatcher;
                Mediator = AudioMediator.Instance ?? new AudioMediator();
                started.Set();
                Dispatcher.Run();
            });
            thread.IsBackground = true;
            thread.Start();
            started.WaitOne();
            return dispatcher;
        }
    }
}
