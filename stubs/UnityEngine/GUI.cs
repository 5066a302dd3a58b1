// Part of the plain stand-in for the game engine (not the engine itself): immediate-mode GUI.
// Controls are recorded in the order drawn as the frame's screen. Input that the text-mode player
// queues reaches the control it names: a click the button or toggle with that text (its n-th
// occurrence), typed text the n-th text field, a value the n-th slider. What lies off the screen
// (an area or control outside it, or of no size) is neither shown nor reachable.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum EventType
    {
        Repaint,
        KeyDown,
        keyDown = KeyDown
    }

    /// <summary>The frame's key press as KeyDown, else a repaint.</summary>
    public class Event
    {
        public EventType type;
        public KeyCode keyCode;

        public static Event current = new Event();
    }

    public class GUIStyle
    {
    }

    public class GUISettings
    {
        public float cursorFlashSpeed;
    }

    /// <summary>A blank skin: every style is a plain style.</summary>
    public class GUISkin : Object
    {
        public GUIStyle box = new GUIStyle();
        public GUIStyle button = new GUIStyle();
        public GUISettings settings = new GUISettings();

        /// <summary>
        /// In this stub, every name, known or not, gives a new blank style. Unity instead looks the
        /// name up among the skin's styles.
        /// </summary>
        public GUIStyle GetStyle(string styleName)
        {
            return new GUIStyle();
        }
    }

    public sealed class GUILayoutOption
    {
    }

    public static class GUI
    {
        static readonly GUISkin defaultSkin = new GUISkin();
        static GUISkin currentSkin = defaultSkin;

        public static Color color = Color.white;
        public static bool changed;

        /// <summary>Set to null, the default skin comes back.</summary>
        public static GUISkin skin
        {
            get { return currentSkin; }
            set { currentSkin = value ?? defaultSkin; }
        }

        public static bool Button(Rect position, Texture image)
        {
            return Screens.Shown(position) && Screens.Button(image == null ? string.Empty : image.name);
        }

        public static string TextField(Rect position, string text)
        {
            return Screens.Shown(position) ? Screens.Field(text, null) : text;
        }

        public static void Label(Rect position, string text)
        {
            if (Screens.Shown(position))
            {
                Screens.Add(text);
            }
        }

        public static void SetNextControlName(string name)
        {
            Screens.nextControlName = name;
        }

        public static void FocusControl(string name)
        {
            Screens.focused = name;
        }

        public static string GetNameOfFocusedControl()
        {
            return Screens.focused;
        }

        internal static void Reset()
        {
            currentSkin = defaultSkin;
            color = Color.white;
            changed = false;
        }
    }

    public static class GUILayout
    {
        /// <summary>
        /// Width and ExpandHeight ignore their argument here and return an option that holds
        /// nothing. In Unity, Width fixes a control's width and ExpandHeight sets whether the
        /// control stretches to fill the height.
        /// </summary>
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }

        /// <summary>An area off the screen hides what is drawn in it.</summary>
        public static void BeginArea(Rect screenRect)
        {
            Screens.Break();
            Screens.areaShown = Screens.OnScreen(screenRect);
        }

        public static void EndArea()
        {
            Screens.Break();
            Screens.areaShown = true;
        }
        /// <summary>
        /// Vertical groups do nothing in this stub and leave the recorded lines as they are. Unity
        /// stacks a vertical group's controls one under another.
        /// </summary>
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void BeginVertical(string style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { Screens.horizontal++; }
        public static void BeginHorizontal(string style, params GUILayoutOption[] options) { Screens.horizontal++; }

        public static void EndHorizontal()
        {
            Screens.horizontal--;
            Screens.EndLine();
        }

        /// <summary>
        /// The scroll position comes back unchanged here. In Unity, scrolling by the user moves it.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        /// <summary>
        /// No gap is added in this stub, unlike Unity, which leaves that many pixels of space.
        /// </summary>
        public static void Space(float pixels) { }

        public static void Label(string text, params GUILayoutOption[] options) { Label(text, null, options); }

        /// <summary>
        /// The style is ignored in this stub. Unity draws the label with it.
        /// </summary>
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            if (Screens.areaShown)
            {
                Screens.Add(text);
            }
        }

        public static bool Button(string text, params GUILayoutOption[] options) { return Screens.areaShown && Screens.Button(text); }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
        {
            return Screens.areaShown ? Screens.Toggle(value, text) : value;
        }

        public static string TextField(string text, params GUILayoutOption[] options)
        {
            return Screens.areaShown ? Screens.Field(text, null) : text;
        }

        public static string PasswordField(string password, char maskChar, params GUILayoutOption[] options)
        {
            return Screens.areaShown ? Screens.Field(password, maskChar) : password;
        }

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            return Screens.areaShown ? Screens.Slider(value, leftValue, rightValue) : value;
        }
    }

    /// <summary>The frame's recorded controls and the input queued for them.</summary>
    internal static class Screens
    {
        class Queued
        {
            public string text;
            public int number;
            public float value;
            public bool used;
        }

        static readonly List<string> lines = new List<string>();
        static readonly StringBuilder line = new StringBuilder();
        static readonly Dictionary<string, int> seen = new Dictionary<string, int>();
        static int fields;
        static int sliders;
        static Queued click;
        static Queued typed;
        static Queued slide;

        internal static int horizontal;
        internal static bool areaShown = true;
        internal static string nextControlName;
        internal static string focused = string.Empty;

        /// <summary>The last frame's screen, one control or row a line.</summary>
        internal static string Last = string.Empty;

        internal static void QueueClick(string text, int occurrence) { click = new Queued { text = text, number = occurrence }; }
        internal static void QueueTyping(int field, string text) { typed = new Queued { text = text, number = field }; }
        internal static void QueueSlide(int slider, float value) { slide = new Queued { number = slider, value = value }; }

        internal static void BeginFrame()
        {
            lines.Clear();
            line.Clear();
            seen.Clear();
            fields = 0;
            sliders = 0;
            horizontal = 0;
            areaShown = true;
        }

        /// <summary>Whether a rectangle has a size and lies at least partly on the screen.</summary>
        internal static bool OnScreen(Rect r)
        {
            return r.width > 0f && r.height > 0f && r.x < Screen.width && r.y < Screen.height && r.x + r.width > 0f && r.y + r.height > 0f;
        }

        internal static bool Shown(Rect r)
        {
            return areaShown && OnScreen(r);
        }

        /// <summary>Keeps the screen; returns what the queued input could not reach.</summary>
        internal static string EndFrame()
        {
            EndLine();
            Last = string.Join("\n", lines);
            string missed = null;
            if (click != null && !click.used)
            {
                missed = "no control \"" + click.text + "\"" + (click.number > 1 ? " #" + click.number : string.Empty) + " on screen";
            }
            if (typed != null && !typed.used)
            {
                missed = "no text field " + typed.number + " on screen";
            }
            if (slide != null && !slide.used)
            {
                missed = "no slider " + slide.number + " on screen";
            }
            click = null;
            typed = null;
            slide = null;
            nextControlName = null;
            return missed;
        }

        internal static void Break()
        {
            EndLine();
        }

        internal static void EndLine()
        {
            if (line.Length > 0)
            {
                lines.Add(line.ToString());
                line.Clear();
            }
        }

        internal static void Add(string text)
        {
            if (line.Length > 0)
            {
                line.Append("  ");
            }
            line.Append(text);
            nextControlName = null;
            if (horizontal <= 0)
            {
                EndLine();
            }
        }

        static bool Clicked(string text)
        {
            int n;
            seen.TryGetValue(text, out n);
            seen[text] = ++n;
            if (click != null && !click.used && click.text == text && click.number == n)
            {
                click.used = true;
                GUI.changed = true;
                return true;
            }
            return false;
        }

        internal static bool Button(string text)
        {
            Add("[" + text + "]");
            return Clicked(text);
        }

        internal static bool Toggle(bool value, string text)
        {
            bool flip = Clicked(text);
            bool now = flip ? !value : value;
            Add((now ? "[x] " : "[ ] ") + text);
            return now;
        }

        internal static string Field(string text, char? mask)
        {
            int n = ++fields;
            string name = nextControlName;
            if (typed != null && !typed.used && typed.number == n)
            {
                typed.used = true;
                text = typed.text;
                GUI.changed = true;
                if (name != null)
                {
                    focused = name;
                }
            }
            string shown = mask.HasValue ? new string(mask.Value, (text ?? string.Empty).Length) : text;
            Add("{field " + n + ": " + shown + "}");
            return text;
        }

        internal static float Slider(float value, float left, float right)
        {
            int n = ++sliders;
            if (slide != null && !slide.used && slide.number == n)
            {
                slide.used = true;
                value = Mathf.Clamp(slide.value, Mathf.Min(left, right), Mathf.Max(left, right));
                GUI.changed = true;
            }
            Add("{slider " + n + ": " + value + " (" + left + " to " + right + ")}");
            return value;
        }
    }
}
