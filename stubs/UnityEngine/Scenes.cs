// Stand-in for the Unity engine: scene loading and saved preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// SceneManager keeps the builders in build order; a load only records the index, and the
    /// engine's settle later destroys the unkept objects and runs the builder.
    /// </summary>
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int active = -1, pending = -1;

        /// <summary>Registers a scene in build order, with the builder that creates its objects.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static void LoadScene(string sceneName) => LoadScene(scenes.FindIndex(s => s.name == sceneName));

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count)
                Debug.Log("Scene couldn't be loaded: it is not in the build settings");
            else
                pending = sceneBuildIndex;
        }

        public static Scene GetActiveScene() => new Scene { name = active < 0 ? "" : scenes[active].name, buildIndex = active };

        internal static void Reset()
        {
            scenes.Clear();
            active = pending = -1;
        }

        internal static void LoadPending()
        {
            if (pending < 0)
                return;
            foreach (GameObject g in Engine.objects.Where(g => !g.kept).ToArray())
                Engine.DestroyNow(g);
            active = pending;
            pending = -1;
            scenes[active].build();
        }
    }
}

namespace UnityEngine
{
    /// <summary>Kept in one plain file in the working folder, a "key=value" line each.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Unity writes prefs to disk on Save or at quit; this stub rewrites the whole file on
            // every set.
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save() => File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
    }
}
