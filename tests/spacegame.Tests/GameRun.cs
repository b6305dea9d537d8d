using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace spacegame.Tests
{
    /// <summary>
    /// The game started as a user starts it (mono on spacegame.exe, from its own folder, on the X
    /// display in DISPLAY), driven with xdotool through the real pointer and keys. Coordinates are
    /// the GUI's 1024x768 layout, centred in the window as the scenes centre it.
    /// </summary>
    sealed class GameRun : IDisposable
    {
        public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
        readonly Process process;
        string window;

        /// <summary>
        /// Starts the game with the given saved files (name, text) in its folder, and no others.
        /// </summary>
        public GameRun(params string[] files)
        {
            foreach (var name in new[] { "Settings.xml", "ShipWeapons.xml", "data.xml" })
                File.Delete(Path.Combine(Folder, name));
            for (int i = 0; i < files.Length; i += 2)
                File.WriteAllText(Path.Combine(Folder, files[i]), files[i + 1]);
            var info = new ProcessStartInfo("mono", "spacegame.exe") { WorkingDirectory = Folder, UseShellExecute = false };
            process = Process.Start(info);
            WaitFor(() => (window = Xdotool("search --name ^RhythmShooter").Split('\n')[0]) != "");
            Thread.Sleep(1500);
        }

        public string Read(string name)
        {
            var path = Path.Combine(Folder, name);
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        public string Title { get { return Xdotool("getwindowname " + window); } }

        public int[] Size
        {
            get
            {
                var geometry = Xdotool("getwindowgeometry " + window).Split('\n').First(l => l.Contains("Geometry"));
                return geometry.Split(' ').Last().Split('x').Select(int.Parse).ToArray();
            }
        }

        public void Click(int x, int y, int button = 1)
        {
            var size = Size;
            Xdotool($"mousemove --window {window} {x + (size[0] - 1024) / 2} {y + (size[1] - 768) / 2}");
            Thread.Sleep(150);
            Xdotool("mousedown " + button);
            Thread.Sleep(150);
            Xdotool("mouseup " + button);
            Thread.Sleep(1000);
        }

        public void Keys(params string[] keys)
        {
            foreach (var key in keys) Xdotool("keydown " + key);
            Thread.Sleep(200);
            foreach (var key in keys.Reverse()) Xdotool("keyup " + key);
            Thread.Sleep(800);
        }

        public bool Exited(int seconds)
        {
            return process.WaitForExit(seconds * 1000);
        }

        public static void WaitFor(Func<bool> condition, int seconds = 30)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(250);
            }
        }

        static string Xdotool(string arguments)
        {
            var info = new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var xdotool = Process.Start(info))
            {
                var output = xdotool.StandardOutput.ReadToEnd();
                xdotool.WaitForExit();
                return output.Trim();
            }
        }

        /// <summary>
        /// data.xml with every achievement, those named reached.
        /// </summary>
        public static string Achievements(params string[] reached)
        {
            var items = new[] { "SLOTS", "HARD", "LUNATIC", "DAMAGE", "BEAM", "BOMB", "MISSILE", "???", "OMFG" }.Select(id =>
                $"<item><key><string>{id}</string></key><value><Unlock><Name>{id}</Name><Description>{id}</Description>" +
                $"<CurrentValue>{(reached.Contains(id) ? 1 : 0)}</CurrentValue><NeedValue>1</NeedValue></Unlock></value></item>");
            return "<SerializableDictionaryOfStringUnlock>" + string.Concat(items) + "</SerializableDictionaryOfStringUnlock>";
        }

        public void Dispose()
        {
            if (!process.HasExited) process.Kill();
            process.WaitForExit();
        }
    }
}
