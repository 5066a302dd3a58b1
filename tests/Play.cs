// Test helper: a fresh run of the example's main scene, driven as a user drives it, through the
// text-mode player's commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    static readonly string scene = FindScene();

    /// <summary>Every test starts from a reset engine, the game's statics as at start-up, and the loaded scene.</summary>
    protected Play()
    {
        Engine.Reset();
        Engine.Output = TextWriter.Null;
        ResetStatics();
        Engine.LoadScene(scene, 1);
    }

    static string FindScene()
    {
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
        {
            string path = Path.Combine(d.FullName, "example", "Main.scene");
            if (File.Exists(path))
            {
                return path;
            }
        }
        throw new FileNotFoundException("example/Main.scene");
    }

    static Dictionary<FieldInfo, object> initial;

    /// <summary>The scripts' static fields back to the values they had before the first test.</summary>
    static void ResetStatics()
    {
        if (initial == null)
        {
            initial = new Dictionary<FieldInfo, object>();
            foreach (Type t in typeof(GameManager).Assembly.GetTypes())
            {
                if (t.Name.StartsWith("Photon") || t.IsGenericTypeDefinition)
                {
                    continue;
                }
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsLiteral && !f.IsInitOnly)
                    {
                        initial[f] = Copy(f.GetValue(null));
                    }
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> pair in initial)
        {
            pair.Key.SetValue(null, Copy(pair.Value));
        }
    }

    static object Copy(object value)
    {
        Array array = value as Array;
        return array == null ? value : array.Clone();
    }

    /// <summary>Runs the commands, one line each, as typed into the player.</summary>
    protected static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            TextPlayer.Execute(line);
        }
    }

    /// <summary>Connects and joins the first default server; the camera settles on the new player.</summary>
    protected static void Join()
    {
        Do("frames 3", "click Join", "frames 30");
    }

    /// <summary>Opens the debug menu and types the password, then resumes.</summary>
    protected static void BecomeAdmin()
    {
        Do("press Pause", "release Pause", "click Debug", "field 1 " + MenuScript.debugPasswordCorrect, "click Back");
    }

    /// <summary>Turns the player to face the object and lets the camera settle.</summary>
    protected static void Face(string name)
    {
        Do("lookat PlayerPrefab(Clone) \"" + name + "\"", "frames 20");
    }

    /// <summary>Opens the pause menu's spawn list and clicks the button.</summary>
    protected static void Spawn(string button)
    {
        Do("press Pause", "release Pause", "click Spawn", "click " + button, "frames 2");
    }

    protected static void Press(string button)
    {
        Do("press " + button, "release " + button);
    }

    protected static void Console(string command)
    {
        Do("field 1 " + command, "key Return");
    }

    protected static string Screen { get { return TextPlayer.Screen(); } }

    protected static string Log { get { return string.Join("\n", Engine.Logs); } }

    protected static float Dot(Vector3 a, Vector3 b)
    {
        return a.x * b.x + a.y * b.y + a.z * b.z;
    }

    protected static float Dot(Quaternion a, Quaternion b)
    {
        return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
    }

    protected static Vector3 Unit(Vector3 v)
    {
        return v / v.magnitude;
    }

    protected static GameObject Find(string name)
    {
        foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
        {
            if (o.name == name)
            {
                return ((Transform)o).gameObject;
            }
        }
        return null;
    }

    protected static T Get<T>(string name) where T : Component
    {
        return Find(name).GetComponent<T>();
    }
}
