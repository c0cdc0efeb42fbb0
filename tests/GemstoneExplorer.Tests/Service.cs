using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace GemstoneExplorer.Tests
{
    /// <summary>The web-service stand-in, started on a free loopback port.</summary>
    public sealed class Service : IDisposable
    {
        readonly Process process;
        readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        public string Address { get; }
        public List<string> Log { get; } = new List<string>();

        public Service()
        {
            // Port 0 makes the service pick a free port. Its first output line must be "listening
            // on " plus the address.
            process = Process.Start(new ProcessStartInfo("dotnet", $"{Path.Combine(AppContext.BaseDirectory, "HoroscopeService.dll")} 0")
                { RedirectStandardOutput = true, UseShellExecute = false });
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
            process.BeginOutputReadLine();
            // With no line within 30 seconds, first is null and the Substring call throws.
            lines.TryTake(out var first, TimeSpan.FromSeconds(30));
            Address = first.Substring("listening on ".Length);
        }

        /// <summary>What the app needs to reach this service instead of the maker's.</summary>
        public Dictionary<string, string> Environment => EnvironmentOf(Address);

        /// <summary>The settings that point the app at a server at this address.</summary>
        public static Dictionary<string, string> EnvironmentOf(string address) => new Dictionary<string, string>
            { ["HOROSCOPE_SERVICE_URL"] = address, ["FEEDBACK_SERVICE_URL"] = address.TrimEnd('/') };

        /// <summary>Lines the service printed so far (the e-mails it would have sent, the feedback it stored).</summary>
        public List<string> Printed()
        {
            // Collects lines until 200 ms pass without one. Later output is picked up by the next
            // call, and Log keeps growing.
            while (lines.TryTake(out var line, TimeSpan.FromMilliseconds(200)))
                Log.Add(line);
            return Log;
        }

        /// <summary>
        /// Throws if no mail to this address has been printed.
        /// </summary>
        public string Mail(string email) => Printed().Last(l => l.StartsWith($"[mail] to {email}:"));

        /// <summary>Follows the link of the last mail to this address, as the person would.</summary>
        public string FollowLink(string email)
        {
            using var http = new HttpClient();
            // The link is the first run of non-spaces starting with "http" in the mail.
            return http.GetStringAsync(Regex.Match(Mail(email), @"http\S+").Value).Result;
        }

        public string Send(HttpMethod method, string path, params (string, string)[] fields)
        {
            using var http = new HttpClient();
            // Duplicate field names throw in ToDictionary. Fields go form-encoded for every
            // method, GET included.
            var request = new HttpRequestMessage(method, Address + path) { Content = new FormUrlEncodedContent(fields.ToDictionary(f => f.Item1, f => f.Item2)) };
            // The status is not checked, so error bodies come back as plain text.
            return http.Send(request).Content.ReadAsStringAsync().Result;
        }

        /// <summary>An account made through the service's sign-up call (the password as the app encrypts it), verified or not.</summary>
        public void Account(string name, string email, string encryptedPassword, bool verified = true)
        {
            Send(HttpMethod.Post, "users", ("Name", name), ("Email", email), ("Password", encryptedPassword));
            if (verified) FollowLink(email);
        }

        public void Dispose()
        {
            if (!process.HasExited) process.Kill();
        }
    }

    /// <summary>A server on a free loopback port that answers every request with one status and body, once let through (at most ten seconds later).</summary>
    public sealed class FixedReply : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public ManualResetEventSlim Gate { get; } = new ManualResetEventSlim(true);
        public string Address { get; }

        public FixedReply(int status, string body)
        {
            // Binding port 0 yields a free port, which is released again for HttpListener to take.
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Address = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            listener.Prefixes.Add(Address);
            listener.Start();
            Task.Run(() =>
            {
                // Requests are answered one at a time. While Gate is reset, each waits up to 10
                // seconds and is then answered anyway.
                while (listener.IsListening)
                {
                    var context = listener.GetContext();
                    Gate.Wait(TimeSpan.FromSeconds(10));
                    context.Response.StatusCode = status;
                    context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body));
                    context.Response.Close();
                }
            });
        }

        public Dictionary<string, string> Environment => Service.EnvironmentOf(Address);

        public void Dispose() => listener.Close();
    }
}
