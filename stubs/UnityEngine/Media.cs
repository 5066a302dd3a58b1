// Part of the plain stand-in for the game engine (not the engine itself): sound, particles, lights,
// cameras, materials, meshes, renderers and the render and quality settings. Nothing is drawn or
// heard: a sound plays for its clip's length, particles are counted, cameras give rays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A blank clip: a name and a length in seconds.</summary>
    public class AudioClip : Object
    {
        public float length;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    /// <summary>Play makes isPlaying true for the clip's length while the source is enabled.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        double endsAt = -1;

        public bool isPlaying
        {
            get { return enabled && gameObject.activeInHierarchy && Engine.now < endsAt; }
        }

        public void Play()
        {
            endsAt = clip == null ? -1 : Engine.now + clip.length;
        }

        public void Stop()
        {
            endsAt = -1;
        }
    }

    /// <summary>Plays and stops; emitted particles are counted.</summary>
    public class ParticleSystem : Component
    {
        bool playing;
        int emitted;

        public bool isPlaying { get { return playing; } }
        public int particleCount { get { return emitted; } }

        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void Emit(int count) { emitted += count; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    /// <summary>Rays and projections from the camera's position, rotation, field of view and the screen's aspect.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public Color backgroundColor;

        /// <summary>The enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    Camera c = go.tag == "MainCamera" && go.activeInHierarchy ? go.GetComponent<Camera>() : null;
                    if (c != null && c.enabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        float HalfHeight { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float aspect = (float)Screen.width / Screen.height;
            float x = (position.x / Screen.width * 2f - 1f) * HalfHeight * aspect;
            float y = (position.y / Screen.height * 2f - 1f) * HalfHeight;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            float aspect = (float)Screen.width / Screen.height;
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (Math.Abs(local.z) < 1e-6f)
            {
                return new Vector3(0.5f, 0.5f, 0f);
            }
            float x = local.x / (local.z * HalfHeight * aspect);
            float y = local.y / (local.z * HalfHeight);
            return new Vector3((x + 1f) * 0.5f, (y + 1f) * 0.5f, local.z);
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
    }

    public class Mesh : Object
    {
    }

    /// <summary>Named float and colour properties, a colour and a main texture.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Color color = Color.white;
        public Texture mainTexture;

        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }

        public float GetFloat(string propertyName)
        {
            float value;
            return floats.TryGetValue(propertyName, out value) ? value : 0f;
        }

        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }

        public Color GetColor(string propertyName)
        {
            Color value;
            return colors.TryGetValue(propertyName, out value) ? value : Color.white;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor;
        public static float fogDensity;
        public static float fogStartDistance;
        public static Color ambientLight;
        public static Material skybox;

        internal static void Reset()
        {
            fog = false;
            fogColor = Color.gray;
            fogDensity = 0.01f;
            fogStartDistance = 0f;
            ambientLight = Color.gray;
            skybox = null;
        }
    }

    /// <summary>Levels 0 to 4, starting at 4.</summary>
    public static class QualitySettings
    {
        static int level = 4;

        internal static void Reset() { level = 4; }

        public static int GetQualityLevel() { return level; }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = Mathf.Clamp(index, 0, 4);
        }
    }

    /// <summary>Editor drawing: nothing here.</summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
