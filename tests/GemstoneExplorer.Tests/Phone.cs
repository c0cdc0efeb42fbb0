using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace GemstoneExplorer.Tests
{
    /// <summary>One element line of the device's screen: "[index] Kind#name: value".</summary>
    public record Item(int Index, string Kind, string Name, string Value);

    /// <summary>The app started through the device stand-in (as Android starts it), driven as a person would.</summary>
    public sealed class Phone : IDisposable
    {
        /// <summary>
        /// One app process per Phone, started with its own home directory. Standard output is split
        /// into screens and log lines.
        /// </summary>
        readonly Process process;
        /// <summary>
        /// Filled by the output reader thread. CompleteAdding at end of stream lets ReadScreen stop
        /// waiting once the app exits.
        /// </summary>
        readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        public string Home { get; }
        public List<Item> Screen { get; private set; } = new List<Item>();
        public string ScreenText { get; private set; } = "";
        /// <summary>Lines printed beside the screens (toasts, browser, share...), since the start.</summary>
        public List<string> Log { get; } = new List<string>();
        public bool Closed { get; private set; }

        /// <summary>The known person of the tests: born 15 July 1990, 6:30 AM, New Delhi (28°36' N, 77°12' E, GMT+5:30).</summary>
        public static readonly object[] Asha = { "Asha", "1990-07-15", "6:30 AM", 0, "New Delhi", "India", "77.12", "E", "28.36", "N", "5.5", 1 };

        /// <summary>An app started before (its database in place, language chosen), with these persons stored, started again.</summary>
        public static Phone Installed(string language = "en", params object[][] persons) => Installed(language, null, persons);

        public static Phone Installed(string language, Action<SQLite.SQLiteConnection> setup, params object[][] persons) => Installed(language, setup, null, persons);

        public static Phone Installed(string language, Action<SQLite.SQLiteConnection> setup, Dictionary<string, string> environment, params object[][] persons)
        {
            // A fresh temp home per phone keeps tests from sharing a database.
            var home = Directory.CreateTempSubdirectory("phone").FullName;
            var documents = Directory.CreateDirectory(Path.Combine(home, "Documents")).FullName;
            var db = Path.Combine(documents, "GemstoneExplorer.db");
            // The shipped database is copied and edited before the app starts, so the app finds it
            // as a previous install.
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Assets", "GemstoneExplorer.db"), db);
            using (var connection = new SQLite.SQLiteConnection(db))
            {
                // These defaults are written before setup, so a setup action can override them, as
                // PopupTests does with showDate.
                connection.Execute("UPDATE appStart SET appStartCount = 1");
                connection.Execute("UPDATE settings SET selectedLanguageCode = ?", language);
                connection.Execute("UPDATE appUpdate SET showDate = ?", DateTime.Now.ToString("dd/MM/yyyy"));
                // Each person array binds to the 12 placeholders in order. An array of another
                // length fails the insert.
                foreach (var person in persons)
                    connection.Execute("INSERT INTO UserEnteries (Name, Dob, BirthTime, Gender, City, Country, Longitude, LongDir, Latitude, LatDir, Timezone, Active) " +
                        "VALUES (?,?,?,?,?,?,?,?,?,?,?,?)", person);
                setup?.Invoke(connection);
            }
            return new Phone(home, environment);
        }

        /// <summary>The app's database, as the app left it.</summary>
        public SQLite.SQLiteConnection Database() => new SQLite.SQLiteConnection(Path.Combine(Home, "Documents", "GemstoneExplorer.db"));

        public Phone(string home = null, Dictionary<string, string> environment = null)
        {
            // With no home given, the app starts with no database, as on a first install.
            Home = home ?? Directory.CreateTempSubdirectory("phone").FullName;
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Device.dll"))
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
                WorkingDirectory = Home
            };
            // The app's Documents folder lies under HOME, which is why Installed and Database use
            // Home/Documents.
            start.Environment["HOME"] = Home;
            foreach (var (key, value) in environment ?? new Dictionary<string, string>())
                start.Environment[key] = value;
            process = Process.Start(start);
            // A null line marks the end of output. Reading only begins with BeginOutputReadLine,
            // so no line is lost before the handler is attached.
            process.OutputDataReceived += (s, e) => { if (e.Data == null) lines.CompleteAdding(); else lines.Add(e.Data); };
            // Error lines arrive on another thread while ReadScreen also appends to Log, hence the
            // lock.
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (Log) Log.Add("[stderr] " + e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // The constructor returns only after the first screen, so Screen is already filled.
            ReadScreen();
        }

        /// <summary>A phone started on a copy of another phone's data (the same installed app, started again).</summary>
        public Phone Restart()
        {
            // The old app is stopped first so its files are complete and unchanged while they are
            // copied. The old Home itself is left as it is.
            Dispose();
            var home = Directory.CreateTempSubdirectory("phone").FullName;
            foreach (var file in Directory.GetFiles(Home, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(home, Path.GetRelativePath(Home, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            return new Phone(home);
        }

        void ReadScreen()
        {
            var screen = new List<string>();
            bool inScreen = false;
            // Each line is waited for up to 60 seconds. The loop ends on a timeout or at end of
            // output.
            while (lines.TryTake(out var line, TimeSpan.FromSeconds(60)))
            {
                // A new start marker drops any half-read screen.
                if (line == "=== screen ===") { inScreen = true; screen.Clear(); continue; }
                if (line == "=== end ===")
                {
                    ScreenText = string.Join("\n", screen);
                    // For "[3] Button#btnSubmit: SUBMIT" this gives Index 3, Kind "Button", Name
                    // "btnSubmit", Value "SUBMIT". Name is "" when there is no # or @ part. Lines
                    // that don't match stay in ScreenText but not in Screen.
                    Screen = screen.Select(l => Regex.Match(l, @"^\[(\d+)\] ([^#:@]+)(?:[#@]([^:]*))?: ?(.*)$")).Where(m => m.Success)
                        .Select(m => new Item(int.Parse(m.Groups[1].Value), m.Groups[2].Value, m.Groups[3].Value, m.Groups[4].Value)).ToList();
                    return;
                }
                if (inScreen) screen.Add(line);
                else lock (Log) Log.Add(line);
                // A closed or crashed app rightly shows no further screen, so the failure below is
                // skipped.
                if (line.StartsWith("[app closed]") || line.StartsWith("[crash]")) Closed = true;
            }
            if (!Closed)
                Assert.Fail("The device showed no screen:\n" + string.Join("\n", Log));
        }

        public Phone Do(string command)
        {
            process.StandardInput.WriteLine(command);
            process.StandardInput.Flush();
            ReadScreen();
            // A crash line anywhere in the log fails every later command too.
            Assert.DoesNotContain(Log, l => l.StartsWith("[crash]"));
            return this;
        }

        /// <summary>The element with this x:Name, or else the first whose text is this.</summary>
        public Item Find(string nameOrText, int skip = 0) =>
            Screen.Where(i => i.Name == nameOrText).Skip(skip).FirstOrDefault()
            ?? Screen.Where(i => i.Value == nameOrText).Skip(skip).FirstOrDefault()
            ?? throw new Xunit.Sdk.XunitException($"\"{nameOrText}\" is not on the screen:\n{ScreenText}");

        public IEnumerable<Item> All(string kind) => Screen.Where(i => i.Kind == kind);
        /// <summary>The files the app's process holds open.</summary>
        public List<string> OpenFiles() => Directory.GetFiles($"/proc/{process.Id}/fd").Select(f => new FileInfo(f).LinkTarget).ToList();
        /// <summary>
        /// Substrings count as well, so a longer text that contains this one also passes.
        /// </summary>
        public bool Shows(string text) => Screen.Any(i => i.Value == text || i.Value.Contains(text));
        public string Value(string name) => Find(name).Value;

        /// <summary>Fails, showing the screen, unless some element shows this text (looked for again while the app shows it is loading).</summary>
        public Phone Expect(string text)
        {
            // The screen is fetched again only while a Loading element is shown, at most 25 times.
            // Without one, a missing text fails at once.
            for (var looks = 0; !Shows(text) && All("Loading").Any() && looks < 25; looks++)
                Do("show");
            if (!Shows(text))
                throw new Xunit.Sdk.XunitException($"\"{text}\" is not on the screen:\n{ScreenText}\n{string.Join("\n", Log)}");
            return this;
        }

        /// <summary>
        /// Kinds beginning with "Tap(" are tappable areas.
        /// </summary>
        static bool Touchable(Item i) => i.Kind.StartsWith("Tap(") || i.Kind is "Button" or "Radio" or "Row" or "Toolbar";

        /// <summary>Taps what has this name or text: a button, row or tappable area before anything else that shows it.</summary>
        public Phone Tap(string nameOrText, int skip = 0)
        {
            // Tappable areas come before buttons, rows and radios. OrderBy is stable, so screen
            // order is kept within each group. With fewer than skip + 1 matches, this falls back
            // to Find.
            var touchable = Screen.Where(i => Touchable(i) && (i.Name == nameOrText || i.Value == nameOrText)).OrderBy(i => i.Kind.StartsWith("Tap(") ? 0 : 1).ToList();
            return Do($"tap {(touchable.Count > skip ? touchable[skip] : Find(nameOrText, skip)).Index}");
        }
        public Phone Type(string name, string text) => Do($"type {Find(name).Index} {text}");
        public Phone Back() => Do("back");
        public Phone Menu() => Do("menu");

        /// <summary>The value shown after a heading label, as the two-column pages show heads and values.</summary>
        public string After(string heading) => Screen[Screen.IndexOf(Find(heading)) + 1].Value;

        public void Dispose()
        {
            // The app is asked to quit. If it is still running after 10 seconds, it is killed with
            // its child processes. Writing to an input already closed throws IOException, which is
            // ignored.
            if (!process.HasExited)
            {
                try { process.StandardInput.WriteLine("quit"); process.StandardInput.Close(); } catch (IOException) { }
                if (!process.WaitForExit(10000)) process.Kill(true);
            }
        }
    }
}
