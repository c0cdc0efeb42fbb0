// Stand-in for AsyncAwaitBestPractices: SafeFireAndForget runs a task without awaiting it and writes what it throws.
using System;
using System.Threading.Tasks;

namespace AsyncAwaitBestPractices
{
    public static class SafeFireAndForgetExtensions
    {
        public static async void SafeFireAndForget(this Task task)
        {
            try { await task.ConfigureAwait(false); }
            catch (Exception e) { Console.WriteLine("[SafeFireAndForget] " + e); }
        }

        public static async void SafeFireAndForget(this ValueTask task)
        {
            try { await task.ConfigureAwait(false); }
            catch (Exception e) { Console.WriteLine("[SafeFireAndForget] " + e); }
        }
    }
}
