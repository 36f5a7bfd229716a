// Stands in for the phone's UI thread (Android's main looper): work posted by Forms
// (BeginInvokeOnMainThread, timers, animation frames) and await continuations of app code queue
// here and run on the thread that pumps the loop.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Headless
{
    public sealed class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        int threadId = Environment.CurrentManagedThreadId;

        // Run when the queue is empty; returns true when it changed something (the visible pages).
        internal Func<bool> Idle;

        public bool IsOnLoopThread => Environment.CurrentManagedThreadId == threadId;

        public void Post(Action action) => queue.Add(action);

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsOnLoopThread)
            {
                d(state);
                return;
            }
            using var done = new ManualResetEventSlim();
            Exception error = null;
            Post(() =>
            {
                try { d(state); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            });
            done.Wait();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public override SynchronizationContext CreateCopy() => this;

        // The pumping thread is the UI thread. An exception thrown by queued work (an async void
        // handler, say) comes out of here: the app has crashed.
        void Enter()
        {
            threadId = Environment.CurrentManagedThreadId;
            SetSynchronizationContext(this);
        }

        public void RunUntilIdle()
        {
            Enter();
            for (var rounds = 0; rounds < 10000; rounds++)
            {
                while (queue.TryTake(out var action))
                    action();
                if (!(Idle?.Invoke() ?? false) && queue.Count == 0)
                    return;
            }
        }

        public void Run(TimeSpan time)
        {
            var clock = Stopwatch.StartNew();
            for (RunUntilIdle(); clock.Elapsed < time; RunUntilIdle())
            {
                if (queue.TryTake(out var action, time - clock.Elapsed))
                    action();
            }
        }

        // Runs until nothing has arrived for `quiet` while `busy` says no work is under way
        // elsewhere, or until `max` has passed.
        public void RunUntilQuiet(TimeSpan quiet, TimeSpan max, Func<bool> busy = null)
        {
            var clock = Stopwatch.StartNew();
            while (true)
            {
                RunUntilIdle();
                var left = max - clock.Elapsed;
                if (left <= TimeSpan.Zero)
                    return;
                if (queue.TryTake(out var action, quiet < left ? quiet : left))
                    action();
                else if (!(busy?.Invoke() ?? false))
                    return;
            }
        }
    }
}
