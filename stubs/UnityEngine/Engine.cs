// Part of the plain stand-in for the game engine (not the engine itself): the frame loop, the
// scripts' lifecycle and messages, Instantiate and Destroy. The host and the tests drive it through
// the public members here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Every object in the scene, in the order it was made.</summary>
        internal static readonly List<GameObject> objects = new List<GameObject>();

        class Pending
        {
            public MonoBehaviour target;
            public string method;
            public Object victim;
            public double due;
        }

        static readonly List<Pending> invokes = new List<Pending>();
        static readonly List<Pending> destroys = new List<Pending>();
        static readonly Dictionary<string, MethodInfo> messageCache = new Dictionary<string, MethodInfo>();

        const int TicksPerFrame = 50;
        const int TicksPerFixedStep = 60;
        static int fixedTicks;

        internal static double now;

        /// <summary>Where logs and the engine's notices are printed.</summary>
        public static TextWriter Output = Console.Out;

        /// <summary>Every line logged since the last reset.</summary>
        public static readonly List<string> Logs = new List<string>();

        /// <summary>Set by Application.Quit; the host stops.</summary>
        internal static bool QuitRequested;

        /// <summary>Raised by Reset, for plug-ins that keep state of their own.</summary>
        public static event Action Resetting;

        /// <summary>Drops every object and all the engine's state, for a new run.</summary>
        public static void Reset()
        {
            if (Resetting != null)
            {
                Resetting();
            }
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
            }
            objects.Clear();
            invokes.Clear();
            destroys.Clear();
            Logs.Clear();
            fixedTicks = 0;
            now = 0;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Screen.lockCursor = false;
            Application.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            // The generator starts from the same seed on every reset, so each run repeats its
            // random numbers; Unity seeds it differently at each start.
            Random.InitState(0);
            Physics.Reset();
            GUI.Reset();
            Screens.focused = string.Empty;
            Screens.Last = string.Empty;
            RenderSettings.Reset();
            QualitySettings.Reset();
            AudioListener.volume = 1f;
            pendingKey = KeyCode.None;
        }

        /// <summary>Builds the scene file's top-level children as the scene's objects and activates them.</summary>
        public static void LoadScene(string path, int level)
        {
            GameObject top = PrefabLoader.Load(path, null);
            Application.loadedLevel = level;
            List<GameObject> all = new List<GameObject>();
            foreach (Transform root in top.transform.children)
            {
                root.parentTransform = null;
                all.AddRange(Subtree(root.gameObject));
            }
            top.transform.children.Clear();
            PutInScene(all);
        }

        /// <summary>The objects join the scene together, then each gets its Awake and OnEnable.</summary>
        static void PutInScene(List<GameObject> all)
        {
            foreach (GameObject go in all)
            {
                go.inScene = true;
                objects.Add(go);
            }
            foreach (GameObject go in all)
            {
                Refresh(go);
            }
        }

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Frame()
        {
            // Time here advances by a fixed amount per frame however long the frame really takes,
            // unlike Unity, whose frame time is measured.
            now += Time.FrameLength;
            Time.frameCount++;
            RunStarts();
            // Fifty ticks a frame against sixty per fixed step give no FixedUpdate in the first
            // frame after a reset, then five in every six frames: the count goes 50, 100 to 40, 90
            // to 30, 80 to 20, 70 to 10, 60 to 0.
            fixedTicks += TicksPerFrame;
            while (fixedTicks >= TicksPerFixedStep)
            {
                fixedTicks -= TicksPerFixedStep;
                Time.deltaTime = Time.FixedStep;
                RunPhase("FixedUpdate");
                Physics.Step(Time.FixedStep);
                RunStarts();
            }
            Time.deltaTime = Time.FrameLength;
            RunStarts();
            RunPhase("Update");
            RunInvokes();
            RunPhase("LateUpdate");
            RunGUI();
            RunDestroys();
            Input.EndFrame();
        }

        /// <summary>Sends the message to every active object, where a script has a method of that name.</summary>
        public static void Broadcast(string methodName, params object[] args)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    SendMessage(go, methodName, args, false);
                }
            }
        }

        /// <summary>
        /// Clones the original's hierarchy as the scene's Instantiate does; beforeActivate runs on the
        /// copy before its Awake and OnEnable.
        /// </summary>
        public static Object Clone(Object original, Vector3? position, Quaternion? rotation, Action<GameObject> beforeActivate)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyHierarchy(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            copy.name = source.name + "(Clone)";
            copy.transform.localPos = position ?? source.transform.position;
            copy.transform.localRot = rotation ?? source.transform.rotation;
            if (beforeActivate != null)
            {
                beforeActivate(copy);
            }
            PutInScene(Subtree(copy));
            return map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.tag = source.tag;
            copy.activeFlag = source.activeFlag;
            map[source] = copy;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    Transform t = copy.transform;
                    if (c.GetType() != typeof(Transform))
                    {
                        t = (Transform)Activator.CreateInstance(c.GetType());
                        t.owner = copy;
                        copy.components[0] = t;
                    }
                    CopyFields(c, t, map);
                    t.localPos = source.transform.localPos;
                    t.localRot = source.transform.localRot;
                    t.localScl = source.transform.localScl;
                    map[c] = t;
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyHierarchy(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Copies what the engine would keep: every field of its own components, the serialized
        /// fields of scripts; references inside the hierarchy point at the copies.
        /// </summary>
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour)
            {
                ((Behaviour)to).enabledFlag = ((Behaviour)from).enabledFlag;
            }
            bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (!engineType && !PrefabLoader.IsSerialized(f)))
                    {
                        continue;
                    }
                    if (engineType && typeof(Transform).IsAssignableFrom(t) && f.DeclaringType == typeof(Transform))
                    {
                        continue;
                    }
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                }
                return copy;
            }
            return value;
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(root, list);
            return list;
        }

        static void AddSubtree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                AddSubtree(child.gameObject, list);
            }
        }

        /// <summary>Makes a change that may activate or deactivate a hierarchy, then runs the callbacks.</summary>
        internal static void ChangeActivation(GameObject root, Action change)
        {
            change();
            foreach (GameObject go in Subtree(root))
            {
                Refresh(go);
            }
        }

        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    Refresh((MonoBehaviour)c);
                }
            }
        }

        /// <summary>Brings a script's Awake, OnEnable and OnDisable in line with its state.</summary>
        internal static void Refresh(MonoBehaviour mb)
        {
            bool active = !mb.destroyed && mb.gameObject.activeInHierarchy;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                active = !mb.destroyed && mb.gameObject.activeInHierarchy;
            }
            bool on = active && mb.enabledFlag;
            if (on && !mb.live)
            {
                mb.live = true;
                Call(mb, "OnEnable");
            }
            else if (!on && mb.live)
            {
                mb.live = false;
                Call(mb, "OnDisable");
            }
        }

        static IEnumerable<MonoBehaviour> LiveScripts()
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.live && !mb.destroyed)
                    {
                        yield return mb;
                    }
                }
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in LiveScripts())
            {
                if (!mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
        }

        internal static void RunPhase(string method)
        {
            foreach (MonoBehaviour mb in LiveScripts())
            {
                if (mb.started && mb.live)
                {
                    Call(mb, method);
                }
            }
        }

        /// <summary>OnGUI once a frame, with the frame's key press as the event; the screen is recorded.</summary>
        static void RunGUI()
        {
            // Unity calls OnGUI several times a frame, for layout and for each event; here each
            // script gets one call, whose event is either the queued key press or a repaint, never
            // both.
            Event.current = new Event { type = pendingKey == KeyCode.None ? EventType.Repaint : EventType.KeyDown, keyCode = pendingKey };
            pendingKey = KeyCode.None;
            Screens.BeginFrame();
            foreach (MonoBehaviour mb in LiveScripts())
            {
                if (mb.started && mb.live)
                {
                    GUI.changed = false;
                    Call(mb, "OnGUI");
                }
            }
            Event.current = new Event();
            Missed = Screens.EndFrame();
        }

        /// <summary>The key that the next frame's OnGUI sees as pressed.</summary>
        internal static KeyCode pendingKey;

        /// <summary>What the last frame's queued GUI input could not reach, or null.</summary>
        internal static string Missed;

        internal static void ScheduleInvoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add(new Pending { target = target, method = method, due = now + delay });
        }

        static void RunInvokes()
        {
            foreach (Pending p in TakeDue(invokes))
            {
                if (!p.target.destroyed)
                {
                    Call(p.target, p.method);
                }
            }
        }

        /// <summary>Removes and returns the entries whose time has come.</summary>
        static List<Pending> TakeDue(List<Pending> list)
        {
            List<Pending> due = list.FindAll(p => p.due <= now + 1e-9);
            list.RemoveAll(due.Contains);
            return due;
        }

        internal static void ScheduleDestroy(Object victim, float delay)
        {
            destroys.Add(new Pending { victim = victim, due = now + delay });
        }

        static void RunDestroys()
        {
            foreach (Pending p in TakeDue(destroys))
            {
                if (!p.victim.destroyed)
                {
                    DestroyNow(p.victim);
                }
            }
        }

        static void DestroyNow(Object victim)
        {
            GameObject go = victim as GameObject;
            if (go == null)
            {
                Component c = (Component)victim;
                EndScript(c);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            List<GameObject> all = Subtree(go);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray())
                {
                    EndScript(c);
                }
            }
            if (go.transform.parentTransform != null)
            {
                go.transform.parentTransform.children.Remove(go.transform);
                go.transform.parentTransform = null;
            }
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                }
                objects.Remove(g);
            }
        }

        static void EndScript(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed)
            {
                return;
            }
            if (mb.live)
            {
                mb.live = false;
                Call(mb, "OnDisable");
            }
            if (mb.awoken)
            {
                Call(mb, "OnDestroy");
            }
        }

        internal static void SendMessage(GameObject go, string methodName, object[] args, bool requireReceiver)
        {
            bool found = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && FindMessage(mb.GetType(), methodName, args.Length) != null)
                {
                    found = true;
                    Call(mb, methodName, args);
                }
            }
            if (!found && requireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>A method of that name on the script, any access level; one taking no arguments also fits.</summary>
        internal static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            string key = type.FullName + "/" + name + "/" + argCount;
            MethodInfo found;
            if (messageCache.TryGetValue(key, out found))
            {
                return found;
            }
            MethodInfo fallback = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethod)
                    {
                        continue;
                    }
                    int count = m.GetParameters().Length;
                    if (count == argCount && found == null)
                    {
                        found = m;
                    }
                    if (count == 0 && fallback == null)
                    {
                        fallback = m;
                    }
                }
            }
            found = found ?? fallback;
            messageCache[key] = found;
            return found;
        }

        internal static void Call(MonoBehaviour mb, string method, params object[] args)
        {
            MethodInfo m = FindMessage(mb.GetType(), method, args.Length);
            if (m != null)
            {
                // The method's return value is dropped, so an IEnumerator Start never runs its
                // body here, whereas Unity runs such a Start as a coroutine.
                Invoke(mb, m, m.GetParameters().Length == 0 ? new object[0] : args);
            }
        }

        /// <summary>Calls a script's method; an exception is logged as an error and the frame goes on.</summary>
        public static object Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException;
                Debug.LogError(inner.GetType().Name + ": " + inner.Message + " (in " + method.DeclaringType.Name + "." + method.Name + ")");
                return null;
            }
        }

        /// <summary>Prints a line to the output and keeps it in Logs.</summary>
        internal static void Print(string line)
        {
            Logs.Add(line);
            Output.WriteLine(line);
        }
    }
}
