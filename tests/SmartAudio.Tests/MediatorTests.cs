/*
 * Checks that AudioMediator delivers a message only to handlers registered for that message, and
 * stops delivering once a handler is unregistered. All mediator calls run on the mediator's own
 * dispatcher thread through MediatorThread.Invoke.
 */
using System.Collections.Generic;
using SmartAudio.Core.Mediator;
using Xunit;

namespace SmartAudio.Tests
{
    public class MediatorTests
    {
        private readonly List<object> _received = new List<object>();

        private void OnRefreshEndpoints(object parameter)
        {
            _received.Add(parameter);
        }

        [Fact]
        public void AMessageReachesItsColleaguesAndNoOthers()
        {
            // A second instance has its own received list, so a handler registered under a
            // different message can be checked separately.
            MediatorTests other = new MediatorTests();
            MediatorThread.Invoke(() =>
            {
                AudioMediator mediator = MediatorThread.Mediator;
                mediator.Register(Messages.RefreshEndpoints, OnRefreshEndpoints);
                mediator.Register(Messages.ChangeEqPreset, other.OnRefreshEndpoints);

                mediator.NotifyColleagues(Messages.RefreshEndpoints, "speakers");
                mediator.Unregister(Messages.RefreshEndpoints, OnRefreshEndpoints);
                // This is sent after the handler was unregistered, so "headphones" must not reach
                // _received.
                mediator.NotifyColleagues(Messages.RefreshEndpoints, "headphones");
                mediator.UnregisterAll(Messages.ChangeEqPreset);
            });

            Assert.Equal(new object[] { "speakers" }, _received);
            // ChangeEqPreset was never notified, so the other instance receives nothing.
            Assert.Empty(other._received);
        }
    }
}
