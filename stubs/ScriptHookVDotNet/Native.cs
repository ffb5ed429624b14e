// Stand-in for the game's script API (ScriptHookVDotNet v2), written for running the script
// outside the game; this is not the real library.
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using GTA.Math;

namespace GTA.Native
{
    public sealed class InputArgument
    {
        public InputArgument(object value) { Value = value; }
        public object Value { get; }

        // byte and the other small types are listed so that e.g. Color.R picks one operator.
        public static implicit operator InputArgument(byte v) => new InputArgument((int)v);
        public static implicit operator InputArgument(short v) => new InputArgument((int)v);
        public static implicit operator InputArgument(int v) => new InputArgument(v);
        public static implicit operator InputArgument(uint v) => new InputArgument(v);
        public static implicit operator InputArgument(long v) => new InputArgument(v);
        public static implicit operator InputArgument(ulong v) => new InputArgument(v);
        public static implicit operator InputArgument(float v) => new InputArgument(v);
        public static implicit operator InputArgument(double v) => new InputArgument((float)v);
        public static implicit operator InputArgument(bool v) => new InputArgument(v);
        public static implicit operator InputArgument(string v) => new InputArgument(v);
        public static implicit operator InputArgument(Entity v) => new InputArgument(v);
        public static implicit operator InputArgument(Blip v) => new InputArgument(v);
        public static implicit operator InputArgument(Vector3 v) => new InputArgument(v);

        public override string ToString() => Value is float f ? GameState.F(f) : Value?.ToString() ?? "null";
    }

    public static class Function
    {
        public static void Call(Hash hash, params InputArgument[] arguments) => Natives.Invoke(hash, arguments);

        public static T Call<T>(Hash hash, params InputArgument[] arguments)
        {
            object r = Natives.Invoke(hash, arguments);
            if (r == null) return default(T);
            if (r is T t) return t;
            try { return (T)Convert.ChangeType(r, typeof(T), CultureInfo.InvariantCulture); }
            catch (Exception) { return default(T); }
        }
    }

    internal static class Natives
    {
        private static object Arg(InputArgument[] a, int i) => a != null && i < a.Length ? a[i]?.Value : null;

        private static int I(InputArgument[] a, int i)
        {
            switch (Arg(a, i))
            {
                case int v: return v;
                case uint v: return unchecked((int)v);
                case long v: return (int)v;
                case ulong v: return unchecked((int)v);
                case float v: return (int)v;
                case bool v: return v ? 1 : 0;
                case Entity e: return e.Handle;
                case Blip b: return b.Handle;
                default: return 0;
            }
        }

        private static float F(InputArgument[] a, int i) => Arg(a, i) is float f ? f : I(a, i);
        private static bool B(InputArgument[] a, int i) => Arg(a, i) is bool b ? b : I(a, i) != 0;
        private static string S(InputArgument[] a, int i) => Arg(a, i) as string;

        // An entity argument may also come as its handle.
        private static Entity E(InputArgument[] a, int i)
        {
            object v = Arg(a, i);
            return v is Entity e ? e : v is int h ? GameState.FindEntity(h) : null;
        }

        private static Ped P(InputArgument[] a, int i) => E(a, i) is Ped p && p.Exists() ? p : null;

        private static Color C(InputArgument[] a, int i)
        {
            int c(int k) => System.Math.Max(0, System.Math.Min(255, I(a, k)));
            return Color.FromArgb(c(i + 3), c(i), c(i + 1), c(i + 2));
        }

        internal static object Invoke(Hash hash, InputArgument[] a)
        {
            string s0 = S(a, 0);
            switch (hash)
            {
                case Hash.DOES_ENTITY_EXIST: return E(a, 0)?.Exists() ?? false;
                case Hash.DOES_BLIP_EXIST: return Arg(a, 0) is Blip blip && blip.Exists();
                case Hash.GET_RANDOM_INT_IN_RANGE: return GameState.RandomInt(I(a, 0), I(a, 1));
                case Hash.SET_ENTITY_COORDS:
                    {
                        Entity e = E(a, 0);
                        if (e != null && e.Exists()) e.Position = new Vector3(F(a, 1), F(a, 2), F(a, 3));
                        return null;
                    }
                case Hash.SET_PED_COMPONENT_VARIATION: P(a, 0)?.SetVariation(false, I(a, 1), I(a, 2), I(a, 3)); return null;
                case Hash.SET_PED_PROP_INDEX: P(a, 0)?.SetVariation(true, I(a, 1), I(a, 2), I(a, 3)); return null;
                case Hash.GET_PED_DRAWABLE_VARIATION: return P(a, 0)?.GetVariation(false, I(a, 1), 0) ?? 0;
                case Hash.GET_PED_TEXTURE_VARIATION: return P(a, 0)?.GetVariation(false, I(a, 1), 1) ?? 0;
                case Hash.GET_PED_PROP_INDEX: return P(a, 0)?.GetVariation(true, I(a, 1), 0) ?? -1;
                case Hash.GET_PED_PROP_TEXTURE_INDEX: return P(a, 0)?.GetVariation(true, I(a, 1), 1) ?? -1;
                case Hash.REQUEST_STREAMED_TEXTURE_DICT: if (s0 != null) GameState.TextureDicts.Add(s0); return null;
                // A requested dictionary counts as loaded at once; in the game this can return
                // false for a while as the dictionary streams in.
                case Hash.HAS_STREAMED_TEXTURE_DICT_LOADED: return s0 != null && GameState.TextureDicts.Contains(s0);
                // Every texture reports 256 by 256 here, whatever is passed, where the game gives
                // the texture's own size.
                case Hash.GET_TEXTURE_RESOLUTION: return new Vector3(256f, 256f, 0f);
                // The rotation at index 6 is ignored, and a sprite is drawn only from a dictionary
                // requested earlier.
                case Hash.DRAW_SPRITE:
                    if (s0 != null && GameState.TextureDicts.Contains(s0))
                        GameState.Drawn.Add(new DrawnItem(s0, S(a, 1), F(a, 2), F(a, 3), F(a, 4), F(a, 5), C(a, 7)));
                    return null;
                case Hash.DRAW_RECT:
                    GameState.Drawn.Add(new DrawnItem(null, null, F(a, 0), F(a, 1), F(a, 2), F(a, 3), C(a, 4)));
                    return null;
                case Hash.REQUEST_ANIM_DICT: if (s0 != null) GameState.AnimDicts.Add(s0); return null;
                case Hash.HAS_ANIM_DICT_LOADED: return s0 != null && GameState.AnimDicts.Contains(s0);
                case Hash.TASK_PLAY_ANIM:
                    {
                        string dict = S(a, 1);
                        if (dict != null && GameState.AnimDicts.Contains(dict)) P(a, 0)?.PlayAnim(dict, S(a, 2));
                        return null;
                    }
                case Hash.REQUEST_IPL: if (s0 != null) GameState.LoadedIpls.Add(s0); return null;
                case Hash.REMOVE_IPL: if (s0 != null) GameState.LoadedIpls.Remove(s0); return null;
                case Hash.REQUEST_CUTSCENE: GameState.RequestedCutscene = s0; return null;
                // True as soon as any cutscene name was requested, with no loading delay.
                case Hash.HAS_CUTSCENE_LOADED: return GameState.RequestedCutscene != null;
                case Hash.START_CUTSCENE: GameState.StartCutscene(); return null;
                case Hash.IS_CUTSCENE_PLAYING: return GameState.CutscenePlaying;
                case Hash.HAS_CUTSCENE_FINISHED: return GameState.CutsceneFinished;
                case Hash.REMOVE_CUTSCENE: GameState.RemoveCutscene(); return null;
                case Hash._SET_TEXT_COMPONENT_FORMAT: GameState.PendingText = ""; return null;
                case Hash.ADD_TEXT_COMPONENT_SUBSTRING_PLAYER_NAME: GameState.PendingText = (GameState.PendingText ?? "") + s0; return null;
                case Hash._DISPLAY_HELP_TEXT_FROM_STRING_LABEL:
                    GameState.FrameHelp = GameState.PendingText ?? "";
                    GameState.PendingText = null;
                    return null;
                case Hash.TRIGGER_MUSIC_EVENT:
                    GameState.MusicEvent = s0;
                    GameState.Log("music", s0);
                    // Returns true for any event name.
                    return true;
                case Hash.SET_AUDIO_FLAG: if (s0 != null) GameState.AudioFlags[s0] = B(a, 1); return null;
                case Hash.GET_CLOCK_HOURS: return GameState.ClockHours;
                // Every ped is given group 1, whatever ped is passed.
                case Hash.GET_PED_GROUP_INDEX: return 1;
                case Hash.SET_SYNCHRONIZED_SCENE_RATE: GameState.SceneRates[I(a, 0)] = F(a, 1); return null;
                // Any native not handled above has no effect here and returns null, so Call<T> on
                // it gives default(T). The call is only recorded with its time and arguments.
                default:
                    GameState.NativeCalls.Add(new NativeCall
                    {
                        Time = GameState.GameTime,
                        Hash = hash,
                        Args = (a ?? new InputArgument[0]).Select(x => x?.Value).ToArray()
                    });
                    return null;
            }
        }
    }
}
