// Part of the plain stand-in for the game engine (not the engine itself): the text-mode player.
// Each line is a command; each command runs one frame unless it says otherwise; "#" starts a
// comment ("#2" after a click's text picks the second control of that text). "move" puts an object
// down at rest, as a hand would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class TextPlayer
    {
        /// <summary>Plays the commands read from input until it ends or the game quits.</summary>
        public static void Run(TextReader input, TextWriter output)
        {
            Engine.Output = output;
            string line;
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null && Execute(line))
            {
            }
        }

        /// <summary>Runs one command line; false once the player should stop.</summary>
        public static bool Execute(string line)
        {
            line = StripComment(line).Trim();
            if (line.Length == 0)
            {
                return true;
            }
            Engine.Output.WriteLine("> " + line);
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            try
            {
                return Run(command, rest);
            }
            catch (FormatException)
            {
                Engine.Output.WriteLine("[player] cannot read \"" + line + "\"");
            }
            catch (IndexOutOfRangeException)
            {
                Engine.Output.WriteLine("[player] too few words in \"" + line + "\"");
            }
            return true;
        }

        static bool Run(string command, string rest)
        {
            List<string> words = Words(rest);
            switch (command)
            {
                case "quit":
                    return false;
                case "show":
                    Engine.Output.WriteLine(Screen());
                    return true;
                case "inspect":
                    Inspect(string.Join(" ", words));
                    return true;
                case "frames":
                    Frames(int.Parse(rest, CultureInfo.InvariantCulture));
                    return true;
                case "click":
                    int occurrence = 1;
                    int hash = rest.LastIndexOf(" #", StringComparison.Ordinal);
                    if (hash >= 0 && int.TryParse(rest.Substring(hash + 2), out occurrence))
                    {
                        rest = rest.Substring(0, hash).TrimEnd();
                    }
                    else
                    {
                        occurrence = 1;
                    }
                    Screens.QueueClick(rest, occurrence);
                    break;
                case "field":
                    int fieldSpace = rest.IndexOf(' ');
                    string typed = fieldSpace < 0 ? string.Empty : rest.Substring(fieldSpace + 1);
                    Screens.QueueTyping(int.Parse(fieldSpace < 0 ? rest : rest.Substring(0, fieldSpace), CultureInfo.InvariantCulture), typed);
                    break;
                case "slide":
                    Screens.QueueSlide(int.Parse(words[0], CultureInfo.InvariantCulture), float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "press":
                    Input.Press(rest);
                    break;
                case "release":
                    Input.Release(rest);
                    break;
                case "key":
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), rest);
                    Input.PressKey(key);
                    Engine.pendingKey = key;
                    break;
                case "axis":
                    int last = rest.LastIndexOf(' ');
                    Input.SetAxis(rest.Substring(0, last), float.Parse(rest.Substring(last + 1), CultureInfo.InvariantCulture));
                    break;
                case "move":
                    GameObject moved = Find(string.Join(" ", words.GetRange(0, words.Count - 3)));
                    if (moved != null)
                    {
                        moved.transform.position = new Vector3(Number(words[words.Count - 3]), Number(words[words.Count - 2]), Number(words[words.Count - 1]));
                        Rigidbody body = moved.GetComponent<Rigidbody>();
                        if (body != null)
                        {
                            body.velocity = Vector3.zero;
                            body.angularVelocity = Vector3.zero;
                        }
                    }
                    break;
                case "lookat":
                    GameObject looker = Find(words[0]);
                    GameObject target = Find(words[1]);
                    if (looker != null && target != null)
                    {
                        looker.transform.LookAt(target.transform);
                    }
                    break;
                case "collide":
                    Collide(Find(words[0]), Find(words[1]), Number(words[2]));
                    break;
                case "trigger":
                    GameObject entered = Find(words[0]);
                    GameObject other = Find(words[1]);
                    if (entered != null && other != null && entered.activeInHierarchy)
                    {
                        Engine.SendMessage(entered, "OnTriggerEnter", new object[] { other.GetComponent<Collider>() }, false);
                    }
                    break;
                default:
                    Engine.Output.WriteLine("[player] no command \"" + command + "\"");
                    return true;
            }
            Frames(1);
            return true;
        }

        static void Frames(int count)
        {
            for (int i = 0; i < count && !Engine.QuitRequested; i++)
            {
                Engine.Frame();
                if (Engine.Missed != null)
                {
                    Engine.Output.WriteLine("[player] " + Engine.Missed);
                }
            }
        }

        /// <summary>The last frame's GUI controls in drawn order, then the enabled UI texts.</summary>
        public static string Screen()
        {
            StringBuilder s = new StringBuilder();
            s.AppendLine("--- screen, frame " + Time.frameCount + " ---");
            if (Screens.Last.Length > 0)
            {
                s.AppendLine(Screens.Last);
            }
            foreach (GameObject go in Engine.objects)
            {
                Text text = go.activeInHierarchy ? go.GetComponent<Text>() : null;
                if (text != null && text.enabled && text.text.Length > 0)
                {
                    s.AppendLine("(" + go.name + ") " + text.text + (text.alpha < 1f ? " [alpha " + text.alpha.ToString("0.00", CultureInfo.InvariantCulture) + "]" : string.Empty));
                }
            }
            s.Append("---");
            return s.ToString();
        }

        static void Collide(GameObject obj, GameObject other, float speed)
        {
            if (obj == null || other == null)
            {
                return;
            }
            Collider own = obj.GetComponent<Collider>();
            Collider theirs = other.GetComponent<Collider>();
            if (own == null || theirs == null)
            {
                Engine.Output.WriteLine("[player] both need a collider");
                return;
            }
            Vector3 direction = (obj.transform.position - other.transform.position).normalized;
            if (direction == Vector3.zero)
            {
                direction = Vector3.up;
            }
            ContactPoint contact = new ContactPoint { point = obj.transform.position, normal = direction, thisCollider = own, otherCollider = theirs };
            Collision collision = new Collision(theirs, direction * speed, new ContactPoint[] { contact });
            Engine.SendMessage(obj, "OnCollisionEnter", new object[] { collision }, false);
        }

        /// <summary>The first object of that name in the scene, active or not; "A/B" is a path.</summary>
        static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject go in Engine.objects)
            {
                if (go.name != path[path.Length - 1])
                {
                    continue;
                }
                Transform t = go.transform;
                int i = path.Length - 2;
                while (i >= 0 && t.parent != null && t.parent.gameObject.name == path[i])
                {
                    t = t.parent;
                    i--;
                }
                if (i < 0)
                {
                    return go;
                }
            }
            Engine.Output.WriteLine("[player] no object \"" + name + "\"");
            return null;
        }

        static void Inspect(string name)
        {
            GameObject go = Find(name);
            if (go == null)
            {
                return;
            }
            TextWriter o = Engine.Output;
            o.WriteLine(go.name + (go.activeInHierarchy ? " (active)" : " (inactive)") + " tag " + go.tag
                + " position " + go.transform.position + " rotation " + go.transform.eulerAngles
                + (go.transform.parent != null ? " parent " + go.transform.parent.gameObject.name : string.Empty));
            foreach (Component c in go.components)
            {
                if (c is Transform && !(c is RectTransform))
                {
                    continue;
                }
                Behaviour b = c as Behaviour;
                o.WriteLine("  " + c.GetType().Name + (b != null && !b.enabled ? " (disabled)" : string.Empty) + ": " + Members(c));
            }
        }

        /// <summary>Public fields, and for the engine's own components their public properties.</summary>
        static string Members(Component c)
        {
            List<string> parts = new List<string>();
            bool engineType = c.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    parts.Add(f.Name + "=" + Show(f.GetValue(c)));
                }
                if (!engineType)
                {
                    continue;
                }
                foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (p.GetIndexParameters().Length == 0 && p.CanRead && p.GetGetMethod().GetBaseDefinition().DeclaringType == t)
                    {
                        parts.Add(p.Name + "=" + Show(p.GetValue(c)));
                    }
                }
            }
            return string.Join(", ", parts);
        }

        static string Show(object value)
        {
            if (value == null || (value is Object && !(Object)value))
            {
                return "null";
            }
            if (value is Object)
            {
                return ((Object)value).name;
            }
            if (value is float)
            {
                return ((float)value).ToString("0.###", CultureInfo.InvariantCulture);
            }
            Array array = value as Array;
            if (array != null)
            {
                List<string> items = new List<string>();
                foreach (object item in array)
                {
                    items.Add(Show(item));
                }
                return "[" + string.Join(", ", items) + "]";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        static float Number(string word)
        {
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        /// <summary>Words split at spaces; a name with spaces goes in double quotes.</summary>
        static List<string> Words(string text)
        {
            List<string> words = new List<string>();
            StringBuilder word = new StringBuilder();
            bool quoted = false;
            foreach (char ch in text)
            {
                if (ch == '"')
                {
                    quoted = !quoted;
                }
                else if (ch == ' ' && !quoted)
                {
                    if (word.Length > 0)
                    {
                        words.Add(word.ToString());
                        word.Clear();
                    }
                }
                else
                {
                    word.Append(ch);
                }
            }
            if (word.Length > 0)
            {
                words.Add(word.ToString());
            }
            return words;
        }

        /// <summary>A "#" at the start or after a space starts a comment, unless a number follows it.</summary>
        static string StripComment(string line)
        {
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '#' && (i == 0 || line[i - 1] == ' ') && (i + 1 >= line.Length || !char.IsDigit(line[i + 1])))
                {
                    return line.Substring(0, i);
                }
            }
            return line;
        }
    }
}
