using System;
using System.Threading.Tasks;

namespace GalviZa.DB
{
    public static class TaskExtensions
    {
        // NOTE: Async void is intentional here. This provides a way
        // to call an async method from the constructor while
        // communicating intent to fire and forget, and allow
        // handling of exceptions
        public static async void SafeFireAndForget(this Task task, 
            bool returnToCallingContext, 
            Action<Exception> onException = null)
        {
            try
            {
                // Passing false lets the rest of the method run off the calling thread, for
                // example off the UI thread.
                await task.ConfigureAwait(returnToCallingContext);
            }
            // if the provided action is not null, catch and 
            // pass the thrown exception
            catch (Exception ex) when (onException != null)
            {
                onException(ex);
            }
        }
    }
}
