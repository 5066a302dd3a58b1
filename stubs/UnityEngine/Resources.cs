// Part of the plain stand-in for the game engine (not the engine itself): Resources, reading the
// prefab files under Application.dataPath/Resources, and the SerializeField attribute the loader
// honours.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void Reset()
        {
            loaded.Clear();
        }

        static string Folder { get { return Path.Combine(Application.dataPath, "Resources"); } }

        /// <summary>
        /// The prefab at that path, built once and kept out of the scene; null and a logged error
        /// where there is none.
        /// </summary>
        public static Object Load(string path)
        {
            Object found;
            if (loaded.TryGetValue(path, out found))
            {
                return found;
            }
            string file = Path.Combine(Folder, path + ".prefab");
            if (File.Exists(file))
            {
                return PrefabLoader.Load(file, go =>
                {
                    go.name = Path.GetFileName(path);
                    loaded[path] = go;
                });
            }
            string folder = Path.GetDirectoryName(Path.Combine(Folder, path));
            if (Directory.Exists(folder))
            {
                foreach (string other in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
                {
                    Object asset = PrefabLoader.PlaceholderFor(other);
                    loaded[path] = asset;
                    return asset;
                }
            }
            Debug.LogError("Resources.Load: nothing at \"" + path + "\"");
            return null;
        }

        /// <summary>Everything in the folder, by file name.</summary>
        public static Object[] LoadAll(string path)
        {
            List<Object> all = new List<Object>();
            string folder = Path.Combine(Folder, path);
            if (Directory.Exists(folder))
            {
                List<string> files = new List<string>(Directory.GetFiles(folder));
                files.Sort(StringComparer.Ordinal);
                foreach (string file in files)
                {
                    string name = Path.GetFileNameWithoutExtension(file);
                    Object asset = Load(path.Length == 0 ? name : path + "/" + name);
                    if (asset != null)
                    {
                        all.Add(asset);
                    }
                }
            }
            return all.ToArray();
        }
    }
}
