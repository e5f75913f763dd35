using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalviZa.Helpers
{
    /// <summary>
    /// Repeating timer that is its own cancellation source; cancelling or disposing stops further
    /// ticks.
    /// </summary>
    public sealed class Timer : CancellationTokenSource
    {
        public bool IsDisposed { get; private set; }

        public Timer(Action<object> callback, object state, int dueTime, int period)
        {
            // Cancellation during the initial delay cancels that task, and OnlyOnRanToCompletion
            // then skips the loop entirely.
            Task.Delay(dueTime, Token)
                .ContinueWith(async (t, s) =>
                {
                    var tuple = (Tuple<Action<object>, object>)s;

                    while (!IsCancellationRequested)
                    {
                        // The callback is not awaited, so a slow callback can overlap the next
                        // tick and its exceptions are not observed here.
                        Task.Run(() => tuple.Item1(tuple.Item2));

                        // Period is waited out without the token, so after a cancel at most one
                        // more wait passes before the loop exits.
                        await Task.Delay(period);
                    }
                }
                , Tuple.Create(callback, state)
                , CancellationToken.None
                , TaskContinuationOptions.OnlyOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously
                , TaskScheduler.Default);
        }

        protected override void Dispose(bool disposing)
        {
            // Set before cancelling so callers see the timer as disposed even while the loop
            // finishes its current wait. Only the first dispose cancels: the source is disposed
            // after it, and Cancel would then throw.
            bool wasDisposed = IsDisposed;
            IsDisposed = true;

            if (disposing && !wasDisposed)
            {
                Cancel();
            }

            base.Dispose(disposing);
        }
    }
}
