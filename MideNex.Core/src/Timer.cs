/*
 * A one-shot timer built on a cancellation token source. The constructor starts a delay of dueTime
 * milliseconds and then calls the callback with its state on the thread pool. Dispose cancels the
 * delay, so a callback that has not yet started never runs.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace MideNex
{
    sealed class Timer : CancellationTokenSource, IDisposable
    {
        internal Timer(TimerCallback callback, object state, int dueTime)
        {
            // The continuation runs only when the delay completes, not on cancellation.
            Task.Delay(dueTime, Token).ContinueWith((t, s) =>
            {
                var tuple = (Tuple<TimerCallback, object>)s;
                tuple.Item1(tuple.Item2);
            }, Tuple.Create(callback, state), CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously | TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);
        }

        public void Dispose()
        {
            Cancel();
        }
    }
}
