/*
 * TestConnection fakes the connection check: the test sets the answer, and a pending wait
 * re-checks only when the test releases Tick. The tests register it into the built container and
 * watch the MessageBus: the reactive checker should publish "lost" once and "present" once around
 * a drop, and the state checker should turn exception and connection events into error view
 * models.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lansato.Launcher.Installer.Events;
using Lansato.Launcher.Installer.Services.Interfaces;
using Lansato.Launcher.Installer.ViewModels;
using Lansato.Launcher.Shared.Infrastructure.Internet.Interfaces;
using ReactiveUI;
using Xunit;

namespace Lansato.Launcher.Tests.Installer
{
    /// <summary>
    /// A connection whose answer the test sets; waiting for it checks again on each Tick instead of every few seconds.
    /// </summary>
    internal sealed class TestConnection : IInternetConnectionChecker
    {
        public bool IsConnected { get; set; }

        /// <summary>
        /// Starts at zero, so a wait blocks until the test releases it; each release allows exactly
        /// one more check.
        /// </summary>
        public SemaphoreSlim Tick { get; } = new SemaphoreSlim(0);

        /// <summary>
        /// The task of the latest wait, so the test can await the moment the callback has run.
        /// </summary>
        public Task Waiting { get; private set; }

        public Task<bool> CheckAsync() => Task.FromResult(IsConnected);

        /// <summary>
        /// Re-checks after every release and keeps waiting while still disconnected; the action
        /// runs once, on the first check that sees a connection.
        /// </summary>
        public Task DoWhenConnectionExistsAsync(Action action) => Waiting = Task.Run(async () =>
        {
            do
            {
                await Tick.WaitAsync();
            }
            while (!IsConnected);
            action();
        });
    }

    public class ConnectionStateTests
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task ADroppedConnectionSendsLostOnceThenPresentOnce(bool checkedBeforeTheWaitSeesIt)
        {
            var connection = new TestConnection();
            var container = InstallerContainer.Build();
            // Registered after the modules have run so it replaces their connection checker before
            // the reactive checker is resolved.
            container.RegisterInstance<IInternetConnectionChecker>(connection);
            var checker = container.Resolve<IInternetConnectionReactiveChecker>();
            var lost = new List<bool>();
            using var _ = MessageBus.Current.Listen<InternetConnectionStateEvent>().Subscribe(e => lost.Add(e.IsLost));

            Assert.False(await checker.CheckConnectionAsync());
            // A second failed check must not publish another "lost" event.
            Assert.False(await checker.CheckConnectionAsync());
            connection.IsConnected = true;
            // Covers both orders: a direct check seeing the connection before the wait does, or
            // the wait seeing it first; either way "present" must be published only once.
            if (checkedBeforeTheWaitSeesIt)
            {
                Assert.True(await checker.CheckConnectionAsync());
            }

            connection.Tick.Release();
            // WhenAny returns Waiting only if the callback finished within 10 seconds.
            Assert.Same(connection.Waiting, await Task.WhenAny(connection.Waiting, Task.Delay(TimeSpan.FromSeconds(10))));
            Assert.True(await checker.CheckConnectionAsync());

            // IsLost values in order: true for the drop, false for the return.
            Assert.Equal(new[] { true, false }, lost);
        }

        [Fact]
        public void StartTurnsExceptionAndConnectionEventsIntoApplicationStates()
        {
            var checker = InstallerContainer.Build().Resolve<IApplicationStateChecker>();
            var states = new List<IErrorViewModel>();
            // Start replays the latest event of each kind: these, not those of earlier tests.
            MessageBus.Current.SendMessage(new ExceptionEvent(new Exception("boom")));
            MessageBus.Current.SendMessage(new InternetConnectionStateEvent(true));
            // Subscribed after sending, so only what Start publishes is recorded.
            using var _ = MessageBus.Current.Listen<ApplicationStateEvent>().Subscribe(e => states.Add(e.ErrorViewModel));

            checker.Start();
            MessageBus.Current.SendMessage(new InternetConnectionStateEvent(false));
            MessageBus.Current.SendMessage(new ExceptionEvent(new Exception("boom")));

            // Traced: the replayed exception gives SomethingGoWrong, the replayed lost connection
            // gives NoInternet, the restored connection gives null (no error view), and the new
            // exception gives SomethingGoWrong again.
            Assert.Collection(states, v => Assert.IsType<SomethingGoWrongViewModel>(v), v => Assert.IsType<NoInternetViewModel>(v),
                Assert.Null, v => Assert.IsType<SomethingGoWrongViewModel>(v));
        }
    }
}
