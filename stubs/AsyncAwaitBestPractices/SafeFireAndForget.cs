// Stand-in for AsyncAwaitBestPractices: SafeFireAndForget runs a task without awaiting it, writes what it throws and hands it to the caller's handler.
using System;
using System.Threading.Tasks;

namespace AsyncAwaitBestPractices
{
    public static class SafeFireAndForgetExtensions
    {
        public static async void SafeFireAndForget(this Task task, Action<Exception> onException = null)
        {
            // Unlike the library, this stub also prints each exception to the console.
            try { await task.ConfigureAwait(false); }
            catch (Exception e) { Console.WriteLine("[SafeFireAndForget] " + e); onException?.Invoke(e); }
        }

        public static async void SafeFireAndForget(this ValueTask task)
        {
            try { await task.ConfigureAwait(false); }
            catch (Exception e) { Console.WriteLine("[SafeFireAndForget] " + e); }
        }
    }
}
