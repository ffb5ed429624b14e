// Stand-in for the game's script API (ScriptHookVDotNet v2), written for running the script
// outside the game; this is not the real library.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GTA.Math;
using GTA.Native;

namespace GTA
{
    public sealed class GameEvent
    {
        public int Time;
        public string Kind, Text;
        public override string ToString() => "[" + Kind + "] " + Text;
    }

    public sealed class NativeCall
    {
        public int Time;
        public Hash Hash;
        public object[] Args;
        public override string ToString() =>
            (Enum.IsDefined(typeof(Hash), Hash) ? Hash.ToString() : "0x" + ((ulong)Hash).ToString("X16")) +
            "(" + string.Join(", ", Args.Select(a => a is string s ? "\"" + s + "\"" : a?.ToString() ?? "null")) + ")";
    }

    /// <summary>
    /// Everything the stand-in game holds, in one static place the host and tests can read.
    /// Reset() starts a new game.
    /// </summary>
    public static class GameState
    {
        public const int FrameMs = 50, CutsceneMs = 10000, RespawnMs = 5000;
        public static readonly Vector3 PlayerStart = new Vector3(-400f, 6140f, 31.5f);
        public static readonly Vector3 Hospital = new Vector3(340f, -1396f, 32.5f);

        public static readonly List<Entity> Entities = new List<Entity>();
        public static readonly List<Blip> Blips = new List<Blip>();
        public static readonly HashSet<string> LoadedIpls = new HashSet<string>();
        public static readonly HashSet<string> AnimDicts = new HashSet<string>();
        public static readonly HashSet<string> TextureDicts = new HashSet<string>();
        public static readonly HashSet<string> LoadedModels = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        // Notifications, subtitles, fades, teleports, wasted/respawn, music and cutscene events.
        public static readonly List<GameEvent> Events = new List<GameEvent>();
        public static readonly List<string> HelpMessages = new List<string>();
        public static readonly List<NativeCall> NativeCalls = new List<NativeCall>();
        public static readonly List<(Relationship Relationship, int Group1, int Group2)> Relationships = new List<(Relationship, int, int)>();
        public static readonly Dictionary<string, bool> AudioFlags = new Dictionary<string, bool>();
        public static readonly Dictionary<int, float> SceneRates = new Dictionary<int, float>();

        // What is drawn in the current frame; cleared when a frame begins.
        public static readonly List<DrawnItem> Drawn = new List<DrawnItem>();
        public static readonly List<DrawnText> Texts = new List<DrawnText>();
        public static readonly HashSet<Control> DisabledControls = new HashSet<Control>();
        public static string FrameHelp;
        // Keys the host holds down for the coming frame.
        public static readonly HashSet<Keys> HeldKeys = new HashSet<Keys>();

        public static int GameTime { get; private set; }
        public static Player Player { get; private set; }
        public static string MusicEvent;
        public static bool ScreenFadedOut;
        public static string TimedHelp;
        public static int TimedHelpUntil;
        public static string RequestedCutscene, PlayingCutscene;
        public static int CutsceneStart = -1;
        public static int WastedAt = -1;
        internal static string PendingText;

        private static int nextHandle, lastStep;
        private static bool cutsceneEndLogged;
        private static Random rng = new Random();

        static GameState() { Reset(); }

        public static void Reset()
        {
            GameTime = lastStep = 0;
            nextHandle = 1;
            Entities.Clear(); Blips.Clear(); LoadedIpls.Clear(); AnimDicts.Clear(); TextureDicts.Clear(); LoadedModels.Clear();
            Events.Clear(); HelpMessages.Clear(); NativeCalls.Clear(); Relationships.Clear(); AudioFlags.Clear(); SceneRates.Clear();
            Drawn.Clear(); Texts.Clear(); DisabledControls.Clear(); HeldKeys.Clear();
            FrameHelp = TimedHelp = MusicEvent = RequestedCutscene = PlayingCutscene = PendingText = null;
            TimedHelpUntil = 0; CutsceneStart = -1; WastedAt = -1; ScreenFadedOut = false; cutsceneEndLogged = false;
            rng = new Random();
            Player = new Player();
            Player.Character = new Ped("player_zero", PlayerStart, 0f);
        }

        public static void Seed(int seed) { rng = new Random(seed); }

        // Upper bound excluded; an empty range gives its lower bound.
        public static int RandomInt(int min, int max) => max <= min ? min : rng.Next(min, max);

        public static void AdvanceTime(int ms) { GameTime += System.Math.Max(0, ms); }

        // The clock starts at 12:00 and runs a game minute per 2 s.
        public static int ClockHours => (12 * 60 + GameTime / 2000) / 60 % 24;
        public static int ClockMinutes => GameTime / 2000 % 60;

        public static bool CutscenePlaying => PlayingCutscene != null && GameTime < CutsceneStart + CutsceneMs;
        public static bool CutsceneFinished => PlayingCutscene != null && GameTime >= CutsceneStart + CutsceneMs;

        // The help box shows this frame's help text, else one from UI.ShowHelpMessage still in time.
        public static string HelpText => FrameHelp ?? (GameTime < TimedHelpUntil ? TimedHelp : null);

        internal static int NewHandle() => nextHandle++;

        public static void Log(string kind, string text) => Events.Add(new GameEvent { Time = GameTime, Kind = kind, Text = text });

        public static Entity FindEntity(int handle) => Entities.FirstOrDefault(e => e.Handle == handle);

        /// <summary>Starts a frame: clears the frame's drawing, moves the clock and the world on.</summary>
        public static void BeginFrame()
        {
            Drawn.Clear(); Texts.Clear(); DisabledControls.Clear();
            FrameHelp = null;
            GameTime += FrameMs;
            Simulate();
        }

        /// <summary>
        /// Moves peds on their tasks by the game time since the last step (script waits included),
        /// and runs the player's death and respawn.
        /// </summary>
        public static void Simulate()
        {
            int ms = GameTime - lastStep;
            lastStep = GameTime;
            foreach (Ped p in Entities.OfType<Ped>().ToArray()) p.Step(ms);

            Ped me = Player.Character;
            if (WastedAt < 0 && me.IsDead)
            {
                WastedAt = GameTime;
                Log("wasted", "WASTED");
            }
            else if (WastedAt >= 0 && GameTime >= WastedAt + RespawnMs)
            {
                WastedAt = -1;
                me.Unseat(false);
                me.Detach();
                me.pos = Hospital;
                me.Health = 200;
                me.CurrentTask = null;
                me.CurrentAnimation = null;
                Player.WantedLevel = 0;
                Log("respawn", Fmt(Hospital));
            }
            if (CutsceneFinished && !cutsceneEndLogged)
            {
                cutsceneEndLogged = true;
                Log("cutscene", "end " + PlayingCutscene);
            }
        }

        internal static void StartCutscene()
        {
            if (RequestedCutscene == null) return;
            PlayingCutscene = RequestedCutscene;
            CutsceneStart = GameTime;
            cutsceneEndLogged = false;
            Log("cutscene", "start " + PlayingCutscene);
        }

        internal static void RemoveCutscene()
        {
            RequestedCutscene = PlayingCutscene = null;
            CutsceneStart = -1;
        }

        public static string Fmt(Vector3 v) => F(v.X) + " " + F(v.Y) + " " + F(v.Z);
        public static string F(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);
    }

    public static class Game
    {
        public static Player Player => GameState.Player;
        public static int GameTime => GameState.GameTime;

        // Jenkins one-at-a-time over the lower-cased name, as the game hashes names.
        public static int GenerateHash(string input)
        {
            uint h = 0;
            foreach (byte c in Encoding.UTF8.GetBytes((input ?? "").ToLowerInvariant()))
            {
                h += c; h += h << 10; h ^= h >> 6;
            }
            h += h << 3; h ^= h >> 11; h += h << 15;
            return unchecked((int)h);
        }

        /// <summary>
        /// The fade takes effect at once in this stub, so ScreenFadedOut changes in the same call
        /// whatever time is passed, while the game fades the screen over that many milliseconds and
        /// counts it as faded out only when the fade ends.
        /// </summary>
        public static void FadeScreenIn(int time) { GameState.ScreenFadedOut = false; GameState.Log("fade", "in " + time); }
        public static void FadeScreenOut(int time) { GameState.ScreenFadedOut = true; GameState.Log("fade", "out " + time); }
        /// <summary>
        /// The index argument is ignored in this stub and only the control is recorded, while in
        /// the game the index chooses which control group is disabled.
        /// </summary>
        public static void DisableControlThisFrame(int index, Control control) => GameState.DisabledControls.Add(control);
        public static bool IsKeyPressed(Keys key) => GameState.HeldKeys.Contains(key);
    }

    public static class World
    {
        /// <summary>
        /// The dynamic and placeOnGround arguments are ignored in this stub, so the prop stays at
        /// the given height even when placeOnGround is true, where the game would set it down on
        /// the ground.
        /// </summary>
        public static Prop CreateProp(Model model, Vector3 position, Vector3 rotation, bool dynamic, bool placeOnGround) =>
            model.IsValid ? new Prop(model, position, rotation) : null;

        public static Ped CreatePed(Model model, Vector3 position, float heading) =>
            model.IsValid ? new Ped(model, position, heading) : null;

        public static Vehicle CreateVehicle(Model model, Vector3 position, float heading) =>
            model.IsValid ? new Vehicle(model, position, heading) : null;

        public static Blip CreateBlip(Vector3 position) => new Blip(position, null);

        public static Ped[] GetNearbyPeds(Vector3 position, float radius) =>
            GameState.Entities.OfType<Ped>()
                .Where(p => p.Exists() && p.IsAlive && p != GameState.Player.Character && p.Position.DistanceTo(position) <= radius)
                .ToArray();

        public static void SetRelationshipBetweenGroups(Relationship relationship, int group1, int group2) =>
            GameState.Relationships.Add((relationship, group1, group2));
    }

    public abstract class Script
    {
        public event EventHandler Tick;

        // Moves the game clock on; no frame runs meanwhile (the world catches up next frame).
        public static void Wait(int ms) => GameState.AdvanceTime(ms);

        // Called by the host once a frame, as the game's script host does.
        public void RaiseTick() => Tick?.Invoke(this, EventArgs.Empty);
    }
}
