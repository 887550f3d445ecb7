// Stand-in for the Unity engine, not Unity itself: value types, assets, audio, input, time,
// logging and PlayerPrefs, with the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x + 0f, y + 0f, z + 0f);
    }

    /// <summary>Keeps the Euler angles it was built from, in [0, 360).</summary>
    public struct Quaternion
    {
        private Vector3 angles;

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { angles = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };
        }

        private static float Wrap(float a) => (a % 360 + 360) % 360;

        /// <summary>
        /// This gives back the wrapped inputs, so Euler(100, 0, 0) reads (100, 0, 0). Unity
        /// converts to a rotation and may return an equivalent set such as (80, 180, 180).
        /// </summary>
        public Vector3 eulerAngles => angles;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black => new Color(0, 0, 0);
        public static Color white => new Color(1, 1, 1);

        public static Color HSVToRGB(float H, float S, float V)
        {
            float h = (H % 1f) * 6f;
            int i = (int)h;
            float f = h - i, p = V * (1 - S), q = V * (1 - S * f), t = V * (1 - S * (1 - f));
            switch (i)
            {
                case 0: return new Color(V, t, p);
                case 1: return new Color(q, V, p);
                case 2: return new Color(p, V, t);
                case 3: return new Color(p, q, V);
                case 4: return new Color(t, p, V);
                default: return new Color(V, p, q);
            }
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", r, g, b, a);
    }

    public class HideInInspector : Attribute { }

    /// <summary>A blank placeholder: a name and nothing to draw.</summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    /// <summary>A blank placeholder: a name and a length in seconds, no sound.</summary>
    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>Plays a clip for its length in simulated time, a looping one until stopped.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float volume = 1f;
        public bool loop;
        private bool playing;
        private float startTime;

        public bool isPlaying => playing && clip != null && (loop || Time.time - startTime < clip.length);

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max) => min < max ? random.Next(min, max) : min;

        /// <summary>max is included.</summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Time
    {
        public static float deltaTime => Engine.deltaTime;
        public static float time => Engine.time;
    }

    public class Gyroscope
    {
        /// <summary>
        /// attitude changes only when code assigns it, and enabled starts nothing. Unity fills
        /// attitude from the device's gyroscope.
        /// </summary>
        public Quaternion attitude;
        public bool enabled;
    }

    public static class Input
    {
        public static Gyroscope gyro { get; } = new Gyroscope();
    }

    public static class Application
    {
        /// <summary>
        /// Only prints the address, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    /// <summary>Kept in a file, written on every change, so that a second run finds what the first saved.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn", "PlayerPrefs.txt");

        public static string path
        {
            get => file;
            set
            {
                file = value;
                values = null;
            }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(file)
                        ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        private static void Set(string key, string value)
        {
            if (value == null)
            {
                Values.Remove(key);
            }
            else
            {
                Values[key] = value;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Set(key, null);

        public static void DeleteAll()
        {
            Values.Clear();
            Set("", null);
        }

        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out string s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values.TryGetValue(key, out string s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string s) ? s : defaultValue;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;

        public GameObject[] GetRootGameObjects() => Engine.roots.Select(t => t.gameObject).ToArray();
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        /// <summary>Destroys the scene and builds it again at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}
