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
            Thread.Sleep(3000);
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
            Thread.Sleep(300);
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

        /// <summary>
        /// Answers the game's file dialog: the path typed and Enter, or Escape for Cancel when null.
        /// </summary>
        public void Pick(string path)
        {
            string dialog = "";
            WaitFor(() => (dialog = Xdotool("search --name ^Open$").Split('\n')[0]) != "");
            Thread.Sleep(500);
            Xdotool("windowfocus " + dialog);
            if (path != null) Xdotool("type --delay 20 " + path);
            Keys(path == null ? "Escape" : "Return");
        }

        /// <summary>
        /// A song of tones whose pitch and loudness change, made with ffmpeg; the file's name is
        /// its title in the game.
        /// </summary>
        public static string Song(string name, int seconds)
        {
            var path = Path.Combine(Path.GetTempPath(), name);
            var ffmpeg = Process.Start(new ProcessStartInfo("ffmpeg", "-y -v error -f lavfi -i sine=f=220:d=" + seconds +
                " -f lavfi -i sine=f=880:d=" + seconds + " -filter_complex amix,volume='0.3+0.7*abs(sin(t*3))':eval=frame -ac 2 " + path) { UseShellExecute = false });
            ffmpeg.WaitForExit();
            Assert.Equal(0, ffmpeg.ExitCode);
            return path;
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
