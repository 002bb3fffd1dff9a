// Stand-in of the Unity engine, not the real one: the built-in components and assets the scripts
// use, with no rendering, animation or audio behind them.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class ScriptableObject : Object { }
    public class Sprite : Object { }

    public class SpriteRenderer : Component { public Sprite sprite; }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }

    /// <summary>A box of the given size around its object's position.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size;
        internal bool Overlaps(Collider2D o)
        {
            Vector3 a = transform.position, b = o.transform.position;
            // A test of axis-aligned boxes centred on the positions, ignoring rotation, scale and
            // offset, unlike Unity's collider shapes.
            return Math.Abs(a.x - b.x) <= (size.x + o.size.x) / 2 && Math.Abs(a.y - b.y) <= (size.y + o.size.y) / 2;
        }
        internal bool Contains(Vector2 p) => Math.Abs(p.x - transform.position.x) <= size.x / 2 && Math.Abs(p.y - transform.position.y) <= size.y / 2;
    }

    /// <summary>Keeps the played state and the parameters; a state's tag is taken to be its name.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "";
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => state = stateName;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = state };
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public bool IsTag(string tag) => name == tag;
    }

    /// <summary>Counts the particles emitted; the emission module's setters write to the system.</summary>
    public class ParticleSystem : Component
    {
        /// <summary>
        /// Only Emit adds to this and nothing removes particles, whereas in Unity they expire and
        /// emission runs by itself.
        /// </summary>
        public int particleCount;
        bool emissionEnabled = true;
        float rateOverTime, rateOverDistance;
        public void Emit(int count) => particleCount += count;
        public EmissionModule emission => new EmissionModule { system = this };

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
            public float rateOverTime { get => system.rateOverTime; set => system.rateOverTime = value; }
            public float rateOverDistance { get => system.rateOverDistance; set => system.rateOverDistance = value; }
        }
    }

    public class AudioSource : Behaviour
    {
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Stays true until Stop, unlike Unity, where it turns false once a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>Kept in a file, tab-separated, that a later run reads back (PLAYERPREFS_FILE, or beside the program).</summary>
    public static class PlayerPrefs
    {
        static readonly string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static readonly Dictionary<string, object> prefs = Load();

        static Dictionary<string, object> Load()
        {
            var d = new Dictionary<string, object>();
            if (File.Exists(file))
                foreach (string[] f in Array.ConvertAll(File.ReadAllLines(file), l => l.Split('\t')))
                    d[f[1]] = f[0] == "i" ? int.Parse(f[2]) : (object)f[2];
            return d;
        }

        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static string GetString(string key) => prefs.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetString(string key, string value) => prefs[key] = value;
        public static int GetInt(string key) => prefs.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void DeleteAll() { prefs.Clear(); File.Delete(file); }
        /// <summary>
        /// Setters change only memory until Save; Unity also writes prefs out when the application
        /// quits.
        /// </summary>
        public static void Save()
        {
            var lines = new List<string>();
            foreach (var p in prefs) lines.Add((p.Value is int ? "i\t" : "s\t") + p.Key + "\t" + p.Value);
            File.WriteAllLines(file, lines);
        }
    }
}
