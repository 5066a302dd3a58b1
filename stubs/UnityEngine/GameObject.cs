// Part of the plain stand-in for the game engine (not the engine itself): GameObject, Component,
// Behaviour and MonoBehaviour, with the engine's lifecycle (see Engine.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        /// <summary>False while the loader builds it and for prefabs that Resources holds.</summary>
        internal bool inScene;

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined.
        /// </summary>
        public string tag = "Untagged";

        /// <summary>A new active object in the scene.</summary>
        public GameObject(string name) : this(name, true)
        {
            Engine.objects.Add(this);
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            Attach(new Transform());
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return (Transform)components[0]; } }

        internal bool activeSelf { get { return activeFlag; } }

        internal bool activeInHierarchy
        {
            get
            {
                if (destroyed || !inScene || !activeFlag)
                {
                    return false;
                }
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public bool GetActive() { return activeFlag; }

        public void SetActive(bool value)
        {
            if (activeFlag == value)
            {
                return;
            }
            Engine.ChangeActivation(this, () => activeFlag = value);
        }

        /// <summary>On an active object Awake and OnEnable run at once; otherwise at activation.</summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                RectTransform rect = new RectTransform();
                rect.owner = this;
                rect.TakeOver(transform);
                components[0] = rect;
                return rect;
            }
            Component c = (Component)Activator.CreateInstance(componentType);
            Attach(c);
            if (c is MonoBehaviour)
            {
                Engine.Refresh((MonoBehaviour)c);
            }
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    found.Add((T)c);
                }
            }
            return found.ToArray();
        }

        /// <summary>This object's and its children's, down the hierarchy.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.Subtree(this))
            {
                if (includeInactive || go.activeInHierarchy)
                {
                    found.AddRange(go.GetComponents<T>());
                }
            }
            return found.ToArray();
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public void SendMessage(string methodName)
        {
            Engine.SendMessage(this, methodName, new object[0], true);
        }

        public void SendMessage(string methodName, object value)
        {
            Engine.SendMessage(this, methodName, new object[] { value }, true);
        }

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name)
        {
            // Only a whole name matches in this stub. Unity also reads a name that contains
            // slashes as a path down the hierarchy.
            foreach (GameObject go in Engine.objects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        /// <summary>
        /// Read-only in this stub. In Unity, Component.tag can also be set, which changes the
        /// object's tag.
        /// </summary>
        public string tag
        {
            get { return owner.tag; }
        }

        internal override string GetName() { return owner.name; }
        internal override void SetName(string value) { owner.name = value; }

        public T GetComponent<T>() where T : Component
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public Rigidbody rigidbody { get { return owner.rigidbody; } }
        public Collider collider { get { return owner.collider; } }
        public Camera camera { get { return owner.camera; } }
        public AudioSource audio { get { return owner.audio; } }
        public Renderer renderer { get { return owner.renderer; } }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                enabledFlag = value;
                if (this is MonoBehaviour)
                {
                    Engine.Refresh((MonoBehaviour)this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        /// <summary>OnEnable has run and OnDisable has not run since.</summary>
        internal bool live;

        /// <summary>Calls the method of that name after the delay, in the frame's Invoke phase.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.ScheduleInvoke(this, methodName, time);
        }
    }
}
