// Stand-in for the game's script API (ScriptHookVDotNet v2), written for running the script
// outside the game; this is not the real library.
using System.Drawing;

namespace GTA
{
    public static class UI
    {
        public static void Notify(string message) => GameState.Log("notify", message);
        /// <summary>
        /// The duration is ignored: the subtitle is only logged, while the library shows it for
        /// that many milliseconds.
        /// </summary>
        public static void ShowSubtitle(string message, int duration) => GameState.Log("subtitle", message);

        // Shows in the help box for duration ms unless a frame's own help text covers it.
        public static void ShowHelpMessage(string message, int duration)
        {
            GameState.HelpMessages.Add(message);
            GameState.TimedHelp = message;
            GameState.TimedHelpUntil = GameState.GameTime + duration;
        }
    }

    public class UIText
    {
        public UIText(string caption, Point position, float scale) : this(caption, position, scale, Color.WhiteSmoke, Font.ChaletLondon, false) { }

        public UIText(string caption, Point position, float scale, Color color, Font font, bool centered)
        {
            Caption = caption; Position = position; Scale = scale; Color = color; Font = font; Centered = centered;
        }

        public string Caption { get; set; }
        public Point Position { get; set; }
        public float Scale { get; set; }
        public Color Color { get; set; }
        public Font Font { get; set; }
        public bool Centered { get; set; }

        /// <summary>
        /// Draw only records the text for this frame instead of rendering it.
        /// </summary>
        public void Draw() => GameState.Texts.Add(new DrawnText(Caption, Position, Scale, Color, Font, Centered));
    }

    /// <summary>A text drawn this frame.</summary>
    public sealed class DrawnText
    {
        public DrawnText(string caption, Point position, float scale, Color color, Font font, bool centered)
        {
            Caption = caption; Position = position; Scale = scale; Color = color; Font = font; Centered = centered;
        }

        public string Caption { get; }
        public Point Position { get; }
        public float Scale { get; }
        public Color Color { get; }
        public Font Font { get; }
        public bool Centered { get; }

        public override string ToString() => Caption;
    }

    /// <summary>A sprite (DRAW_SPRITE) or, with no dictionary, a rectangle (DRAW_RECT) drawn this frame.</summary>
    public sealed class DrawnItem
    {
        public DrawnItem(string dict, string texture, float x, float y, float width, float height, Color color)
        {
            Dictionary = dict; Texture = texture; X = x; Y = y; Width = width; Height = height; Color = color;
        }

        public string Dictionary { get; }
        public string Texture { get; }
        public float X { get; }
        public float Y { get; }
        public float Width { get; }
        public float Height { get; }
        public Color Color { get; }
        public bool IsRect => Dictionary == null;

        public override string ToString()
        {
            string at = GameState.F(X) + "," + GameState.F(Y);
            string rgba = Color.R + "," + Color.G + "," + Color.B + "," + Color.A;
            return IsRect
                ? "rect at " + at + " size " + GameState.F(Width) + "x" + GameState.F(Height) + " rgba " + rgba
                : Dictionary + "/" + Texture + " at " + at + " rgba " + rgba;
        }
    }
}
