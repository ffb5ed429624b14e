// Console host for running game scripts against the stand-in for the game's script API
// (ScriptHookVDotNet v2) outside the game. It does what the game's script host does: loads
// scripts/*.dll, ticks every Script once a frame, and prints what the game would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GTA.Native;

namespace Host
{
    public class GameHost
    {
        public const string HelpText =
            "commands: frames [N] | wait SECONDS | key NAME... (held for one frame) | goto X Y Z | weapon NAME |\n" +
            "  kill | getin | getout | wanted N | die | seed N | state | peds | help | quit";

        private readonly List<Script> aborted = new List<Script>();
        private StringBuilder capture;
        private int eventIndex;
        private string lastHelp, lastTexts = "", lastDrawn = "";
        private int lastWanted, lastMoney;
        private Vector3 lastPlayerPos;

        /// <summary>Starts a new game: the static world state is reset.</summary>
        public GameHost(TextWriter output = null, int? seed = null)
        {
            Output = output ?? Console.Out;
            GameState.Reset();
            if (seed.HasValue) GameState.Seed(seed.Value);
            lastWanted = Game.Player.WantedLevel;
            lastMoney = Game.Player.Money;
            lastPlayerPos = Game.Player.Character.Position;
        }

        public TextWriter Output { get; set; }
        public List<Script> Scripts { get; } = new List<Script>();
        public IEnumerable<Script> AbortedScripts => aborted;
        public int Frame { get; private set; }

        private void Print(string line)
        {
            Output.WriteLine(line);
            capture?.AppendLine(line);
        }

        /// <summary>
        /// Loads every *.dll in scriptsDir and creates each non-abstract Script in it. The working
        /// directory becomes the folder above scriptsDir, as the game folder is for the game.
        /// </summary>
        public string Load(string scriptsDir)
        {
            return Capture(() =>
            {
                string dir = Path.GetFullPath(scriptsDir);
                Directory.SetCurrentDirectory(Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar)));
                AppDomain.CurrentDomain.AssemblyResolve -= ResolveApi;
                AppDomain.CurrentDomain.AssemblyResolve += ResolveApi;
                if (!Directory.Exists(dir)) { Print("[load] no folder " + dir); return; }
                // Only *.dll files are picked up here, while the game's script host also compiles
                // .cs and .vb script files found in its scripts folder.
                foreach (string dll in Directory.GetFiles(dir, "*.dll").OrderBy(f => f))
                {
                    Type[] types;
                    try { types = Assembly.LoadFrom(dll).GetTypes(); }
                    catch (Exception ex) { Print("[error] " + Path.GetFileName(dll) + ": " + ex.Message); continue; }
                    foreach (Type t in types.Where(t => typeof(Script).IsAssignableFrom(t) && !t.IsAbstract))
                    {
                        try
                        {
                            Scripts.Add((Script)Activator.CreateInstance(t));
                            Print("[load] " + t.Name + " from " + Path.GetFileName(dll));
                        }
                        catch (Exception ex) { Print("[error] " + t.Name + " failed to start: " + Describe(ex)); }
                    }
                }
                Report(false);
            });
        }

        private static Assembly ResolveApi(object sender, ResolveEventArgs e) =>
            new AssemblyName(e.Name).Name == "ScriptHookVDotNet" ? typeof(Script).Assembly : null;

        private static string Describe(Exception ex)
        {
            if (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
            string at = (ex.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim() ?? "";
            return ex.GetType().Name + ": " + ex.Message + (at.Length > 0 ? " (" + at + ")" : "");
        }

        private string Capture(Action action)
        {
            StringBuilder outer = capture, mine = new StringBuilder();
            capture = mine;
            try { action(); }
            finally { capture = outer; outer?.Append(mine); }
            return mine.ToString();
        }

        /// <summary>
        /// One frame: clear the frame's drawing, move the clock 50 ms and the world on, tick each
        /// script (one that throws is aborted, as in the game), then print what changed.
        /// </summary>
        public void RunFrame()
        {
            GameState.BeginFrame();
            foreach (Script s in Scripts.ToArray())
            {
                if (aborted.Contains(s)) continue;
                try { s.RaiseTick(); }
                catch (Exception ex)
                {
                    aborted.Add(s);
                    Print("[error] " + s.GetType().Name + " aborted: " + Describe(ex));
                }
            }
            GameState.HeldKeys.Clear();
            Frame++;
            Report(true);
        }

        public string RunFrames(int n) => Capture(() => { for (int i = 0; i < n; i++) RunFrame(); });

        /// <summary>Holds the keys for one frame and runs it.</summary>
        public string PressKeys(params Keys[] keys) => Capture(() =>
        {
            foreach (Keys k in keys) GameState.HeldKeys.Add(k);
            RunFrame();
        });

        // Prints the new events and whatever the screen shows differently from last time.
        private void Report(bool frame)
        {
            var events = GameState.Events;
            bool moved = false;
            for (; eventIndex < events.Count; eventIndex++)
            {
                moved |= events[eventIndex].Kind == "teleport" || events[eventIndex].Kind == "respawn";
                Print(events[eventIndex].ToString());
            }
            Vector3 pos = Game.Player.Character.Position;
            if (!moved && pos.DistanceTo(lastPlayerPos) > 10f) Print("[teleport] " + GameState.Fmt(pos));
            lastPlayerPos = pos;
            if (Game.Player.WantedLevel != lastWanted) Print("[wanted] " + (lastWanted = Game.Player.WantedLevel));
            if (Game.Player.Money != lastMoney)
            {
                int diff = Game.Player.Money - lastMoney;
                lastMoney = Game.Player.Money;
                Print("[money] $" + lastMoney + " (" + (diff > 0 ? "+" : "") + diff + ")");
            }
            if (!frame) return;

            string help = GameState.HelpText;
            if (help != lastHelp) Print(help == null ? "[help] (gone)" : "[help] " + help);
            lastHelp = help;

            string texts = string.Join("\n", GameState.Texts.Select(t => "[text] " + t.Caption));
            if (texts != lastTexts) Print(texts.Length > 0 ? texts : "[text] (none)");
            lastTexts = texts;

            string drawn = string.Join("\n", GameState.Drawn.Select(d => (d.IsRect ? "[rect] " : "[sprite] ") + d));
            if (drawn != lastDrawn) Print(drawn.Length > 0 ? drawn : "[sprite] (none)");
            lastDrawn = drawn;
        }

        /// <summary>Runs one typed command and returns what it printed.</summary>
        public string Execute(string commandLine)
        {
            return Capture(() =>
            {
                string[] w = (commandLine ?? "").Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0) return;
                try { Run(w[0].ToLowerInvariant(), w.Skip(1).ToArray()); }
                catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is IndexOutOfRangeException)
                {
                    Print("[error] " + ex.Message + " (type help)");
                }
            });
        }

        private static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        private void Run(string cmd, string[] a)
        {
            Ped me = Game.Player.Character;
            switch (cmd)
            {
                case "help": Print(HelpText); break;
                case "frames": RunFrames(a.Length > 0 ? int.Parse(a[0]) : 1); break;
                case "wait": RunFrames((int)System.Math.Ceiling(Num(a[0]) * 1000f / GameState.FrameMs)); break;
                case "key":
                    if (a.Length == 0) throw new ArgumentException("key needs a name");
                    PressKeys(a.Select(k => (Keys)Enum.Parse(typeof(Keys), k, true)).ToArray());
                    break;
                case "goto":
                    {
                        var to = new Vector3(Num(a[0]), Num(a[1]), Num(a[2]));
                        if (me.IsInVehicle()) me.CurrentVehicle.Position = to; else me.Position = to;
                        Report(false);
                        break;
                    }
                case "weapon":
                    {
                        var h = (WeaponHash)Enum.Parse(typeof(WeaponHash), a[0], true);
                        if (h == WeaponHash.Unarmed) me.Weapons.Select(h); else me.Weapons.Give(h, 250, true, true);
                        Print("[weapon] " + me.Weapons.Current.Hash);
                        break;
                    }
                case "kill":
                    {
                        // As if shot: invisible or invincible peds are left alone.
                        Ped target = GameState.Entities.OfType<Ped>()
                            .Where(p => p != me && p.Exists() && p.IsAlive && p.IsVisible && !p.IsInvincible)
                            .OrderBy(p => p.Position.DistanceTo(me.Position)).FirstOrDefault();
                        if (target == null) { Print("[kill] no ped to kill"); break; }
                        target.Health = 0;
                        Print("[kill] " + target.Model.Name + " #" + target.Handle + " at " + GameState.Fmt(target.Position));
                        break;
                    }
                case "getin":
                    {
                        // Locked vehicles cannot be entered, as in the game.
                        Vehicle v = GameState.Entities.OfType<Vehicle>()
                            .Where(x => x.Exists() && x.LockStatus != VehicleLockStatus.Locked && x.Position.DistanceTo(me.Position) <= 10f)
                            .OrderBy(x => x.Position.DistanceTo(me.Position)).FirstOrDefault();
                        if (v == null)
                        {
                            double r = me.Heading * System.Math.PI / 180.0;
                            var beside = new Vector3((float)(3 * System.Math.Cos(r)), (float)(3 * System.Math.Sin(r)), 0f);
                            v = World.CreateVehicle("sultan", me.Position + beside, me.Heading);
                        }
                        me.SetIntoVehicle(v, VehicleSeat.Driver);
                        Print("[getin] " + v.Model.Name + " #" + v.Handle + " at " + GameState.Fmt(v.Position));
                        break;
                    }
                case "getout":
                    if (!me.IsInVehicle()) { Print("[getout] not in a vehicle"); break; }
                    me.Task.LeaveVehicle();
                    Print("[getout] at " + GameState.Fmt(me.Position));
                    break;
                case "wanted": Game.Player.WantedLevel = int.Parse(a[0]); Report(false); break;
                case "die": me.Health = 0; Print("[die] player health 0"); break;
                case "seed": GameState.Seed(int.Parse(a[0])); break;
                case "state": PrintState(); break;
                case "peds": PrintPeds(); break;
                default: Print("[error] unknown command " + cmd + " (type help)"); break;
            }
        }

        private static string Describe(Ped p)
        {
            string s = p.Model.Name + " #" + p.Handle + " at " + GameState.Fmt(p.Position) + " heading " + GameState.F(p.Heading);
            if (!p.IsVisible) s += " invisible";
            if (p.FreezePosition) s += " frozen";
            if (p.IsInvincible) s += " invincible";
            if (p.IsDead) s += " dead";
            if (p.CurrentTask != null) s += " task=" + p.CurrentTask;
            if (p.CurrentAnimation != null) s += " anim=" + p.CurrentAnimation;
            if (p.Weapons.Current.Hash != WeaponHash.Unarmed) s += " weapon=" + p.Weapons.Current.Hash;
            if (p.IsInVehicle()) s += " in " + p.CurrentVehicle.Model.Name + " #" + p.CurrentVehicle.Handle;
            return s;
        }

        private void PrintState()
        {
            Player pl = Game.Player;
            Print("time " + GameState.ClockHours.ToString("00") + ":" + GameState.ClockMinutes.ToString("00") +
                  " (" + GameState.GameTime + " ms), frame " + Frame);
            Print("player " + Describe(pl.Character) + (pl.IsDead ? "" : " alive"));
            Print("wanted " + pl.WantedLevel + ", money $" + pl.Money + ", control " + (pl.CanControlCharacter ? "on" : "off") +
                  (GameState.ScreenFadedOut ? ", screen faded out" : ""));
            Print("blips " + GameState.Blips.Count + (GameState.Blips.Count > 0 ? ":" : ""));
            foreach (Blip b in GameState.Blips) Print("  " + b);
            Print("music " + (GameState.MusicEvent ?? "(none)"));
            if (GameState.CutscenePlaying) Print("cutscene " + GameState.PlayingCutscene + " playing");
            if (GameState.HelpText != null) Print("help " + GameState.HelpText);
            if (aborted.Count > 0) Print("aborted scripts: " + string.Join(", ", aborted.Select(s => s.GetType().Name)));
        }

        private void PrintPeds()
        {
            Vector3 at = Game.Player.Character.Position;
            Ped[] peds = World.GetNearbyPeds(at, 50f);
            Print("peds within 50 m: " + peds.Length);
            foreach (Ped p in peds.OrderBy(p => p.Position.DistanceTo(at))) Print("  " + Describe(p));
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            Directory.SetCurrentDirectory(baseDir);
            var host = new GameHost(Console.Out);
            host.Load(Path.Combine(baseDir, "scripts"));
            Console.WriteLine(GameHost.HelpText);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string cmd = line.Trim().ToLowerInvariant();
                if (cmd == "quit" || cmd == "exit") break;
                if (Console.IsInputRedirected && cmd.Length > 0) Console.WriteLine("> " + line.Trim());
                host.Execute(line);
            }
            return 0;
        }
    }
}
