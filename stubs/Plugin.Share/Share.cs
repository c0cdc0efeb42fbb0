// Stand-in for Plugin.Share: the share sheet prints the message it would share.
using System;
using System.Threading.Tasks;
using Plugin.Share.Abstractions;

namespace Plugin.Share.Abstractions
{
    /// <summary>
    /// Sharing always succeeds here: the message's three fields are printed and true is returned at
    /// once.
    /// </summary>
    public class ShareMessage
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Url { get; set; }
    }

    public interface IShare
    {
        Task<bool> Share(ShareMessage message);
    }
}

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static IShare Current { get; } = new ConsoleShare();

        sealed class ConsoleShare : IShare
        {
            public Task<bool> Share(ShareMessage message)
            {
                Console.WriteLine($"[share] {message.Title} | {message.Text} | {message.Url}");
                return Task.FromResult(true);
            }
        }
    }
}
