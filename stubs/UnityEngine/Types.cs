/*
 * Stand-in for the rest of UnityEngine that the scripts call, not Unity itself: vectors, Mathf,
 * Time, Input, PlayerPrefs, Debug, Application, yield instructions, the components that the
 * scenes hold (camera, audio, physics, renderer, animator) and the inspector attributes. Nothing
 * is drawn, heard or simulated; each keeps the state that the scripts set and read.
 */
using System.Collections.Generic;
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
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)System.Math.Floor(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad => (float)(Engine.time - Engine.levelStart);
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    /// <summary>The player holds axes at values and presses keys for one frame.</summary>
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>
        /// An axis that was never set reads 0 in this stub, unlike Unity, which throws an
        /// ArgumentException for an axis not set up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void PressKey(KeyCode key) => pressed.Add(key);
        internal static void EndFrame() => pressed.Clear();

        internal static void Clear()
        {
            axes.Clear();
            pressed.Clear();
        }
    }

    /// <summary>Kept in memory, and in a file of key=value lines once Open names one.</summary>
    public static class PlayerPrefs
    {
        private static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>();
        private static string file;

        public static IEnumerable<KeyValuePair<string, int>> All => values;
        public static int GetInt(string key) => values.TryGetValue(key, out var value) ? value : 0;
        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            if (file != null)
            {
                File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
            }
        }

        public static void DeleteAll() => values.Clear();

        public static void Open(string path)
        {
            file = path;
            // RemoveAds is a purchase, which only the store makes: the file can't grant it.
            foreach (var line in (File.Exists(path) ? File.ReadAllLines(path) : new string[0]).Where(l => !l.StartsWith("RemoveAds=")))
            {
                var parts = line.Split('=');
                values[parts[0]] = int.Parse(parts[1]);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool hasQuit;

        /// <summary>
        /// OpenURL only logs the address in this stub, unlike Unity, which hands it to the system
        /// to open, so tests count the log line instead.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        /// <summary>
        /// Quit only raises hasQuit in this stub, unlike Unity's Quit, which ends the running
        /// player.
        /// </summary>
        public static void Quit() => hasQuit = true;
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int buildIndex;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation;
    }

    public class Camera : Behaviour
    {
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.CompareTag("MainCamera"));
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>Makes no sound: a disabled source does not play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        private bool playing;

        public bool isPlaying => playing && enabled;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    public class AudioListener : Behaviour
    {
    }

    public class Animator : Behaviour
    {
    }

    public class Collider : Component
    {
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class SerializeField : System.Attribute
    {
    }

    public class HideInInspector : System.Attribute
    {
    }

    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
