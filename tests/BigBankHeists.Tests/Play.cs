/*
 * Sets up a fresh game folder for each test: the built script DLL and its INI, with chosen INI
 * lines replaced, are loaded into a new game host. Extension methods turn actions such as
 * entering, walking to a model or solving the puzzle into host commands and return their joined
 * output. Query helpers read the static game state. The assembly attribute makes tests run one at
 * a time.
 */
using System;
using System.IO;
using System.Linq;
using GTA;
using GTA.Math;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BigBankHeists.Tests
{
    /// <summary>
    /// Starts the host on a fresh game folder holding the built script and its INI, with some INI
    /// lines changed, and plays typed commands.
    /// </summary>
    public static class Play
    {
        public static GameHost Start(params string[] settings)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // A new GUID folder per call keeps each test's script and INI apart from the others.
            string scripts = Path.Combine(Path.GetTempPath(), "bbh-" + Guid.NewGuid().ToString("N"), "scripts");
            Directory.CreateDirectory(scripts);
            File.Copy(Path.Combine(bin, "BigBankHeists.dll"), Path.Combine(scripts, "BigBankHeists.dll"));
            var lines = File.ReadAllLines(Path.Combine(bin, "BigBankHeists.ini")).ToList();
            foreach (string setting in settings)
            {
                // The key is the text before the first '=', trimmed; every line with that key is
                // dropped and the setting appended, so "Vault Random = False" replaces any earlier
                // "Vault Random" line, and a later duplicate wins.
                string key = setting.Split('=')[0].Trim();
                lines.RemoveAll(l => l.Split('=')[0].Trim() == key);
                lines.Add(setting);
            }
            File.WriteAllLines(Path.Combine(scripts, "BigBankHeists.ini"), lines);
            var host = new GameHost(TextWriter.Null, 7);
            host.Load(scripts);
            return host;
        }

        /// <summary>
        /// Runs the commands in order and joins their outputs.
        /// </summary>
        public static string Do(this GameHost host, params string[] commands) =>
            string.Concat(commands.Select(host.Execute));

        /// <summary>Walks to the first existing entity of the model, standing 1 m above it.</summary>
        public static string At(this GameHost host, string model, int skip = 0)
        {
            // First throws if no existing entity of the model remains after skipping.
            Entity e = Find(model).Skip(skip).First();
            return host.Do(Goto(e.Position + new Vector3(0f, 0f, 1f)), "frames 1");
        }

        /// <summary>
        /// Invariant formatting keeps a '.' decimal point whatever the culture.
        /// </summary>
        public static string Goto(Vector3 v) => FormattableString.Invariant($"goto {v.X} {v.Y} {v.Z}");

        public static Entity[] Find(string model) =>
            GameState.Entities.Where(e => e.Exists() && e.Model.Name == model).ToArray();

        public static string[] Blips() => GameState.Blips.Where(b => b.Exists()).Select(b => b.Name).ToArray();

        /// <summary>
        /// Flat distance from the player to (x, y), ignoring height.
        /// </summary>
        public static float From(float x, float y) =>
            new Vector3(x, y, 0f).DistanceTo(new Vector3(Game.Player.Character.Position.X, Game.Player.Character.Position.Y, 0f));

        /// <summary>
        /// The caption of the last text, or null if there is none; tests read it as the take, such
        /// as "$80000".
        /// </summary>
        public static string Take() => GameState.Texts.Select(t => t.Caption).LastOrDefault();

        public static string Enter(this GameHost host) => host.Do("goto -405.39 6150.61 31.68", "frames 1", "key E");

        /// <summary>Turns bar n to slice n from the starting layout 1 4 0 2 3 6 7 5.</summary>
        public static string Solve(this GameHost host, int bars = 8)
        {
            int[] start = { 1, 4, 0, 2, 3, 6, 7, 5 };
            string output = "";
            for (int bar = 0; bar < bars; bar++)
            {
                // Right presses turn bar from its start slice to its own index mod 8: bar 0 starts
                // at 1, so (0 - 1 + 8) % 8 = 7 presses; bar 2 starts at 0, so 2 presses. One Down
                // press follows each bar.
                for (int i = 0; i < (bar - start[bar] + 8) % 8; i++) output += host.Do("key Right");
                output += host.Do("key Down");
            }
            return output;
        }
    }
}
