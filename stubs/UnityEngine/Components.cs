// Stand-in for the Unity engine (not the engine itself): values, engine components, UI, events,
// scenes and saved preferences, with only the members that src/ uses. What shows on a screen is
// printed instead.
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

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:f2}, {1:f2}, {2:f2})", x, y, z);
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
    }

    /// <summary>
    /// Held as its Euler angles in degrees.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }
    }

    /// <summary>
    /// A component whose text shows on the screen: each change is printed as "PATH: text".
    /// </summary>
    public class ShownText : Component
    {
        string shown = string.Empty;

        public string text
        {
            get { return shown; }
            set
            {
                if (value != shown)
                {
                    shown = value;
                    Console.WriteLine(Engine.PathOf(gameObject) + ": " + value);
                }
            }
        }
    }

    public class TextMesh : ShownText
    {
    }

    public class Animator : Component
    {
        internal readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public void SetInteger(string name, int value)
        {
            values[name] = value;
        }

        public int GetInteger(string name)
        {
            values.TryGetValue(name, out int value);
            return value;
        }
    }

    public class AudioSource : Component
    {
        public bool mute;
    }

    /// <summary>
    /// Mass 1 and no colliders: a force adds force x 0.02 to the velocity; each fixed step moves the
    /// object and gravity pulls.
    /// </summary>
    public class Rigidbody : Component
    {
        internal Vector3 velocity;

        public void AddForce(Vector3 force)
        {
            velocity = velocity + force * 0.02f;
        }
    }

    /// <summary>
    /// Kept in a plain file in the working folder, so that what a program remembers outlives it.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = File.Exists(FileName) ? File.ReadAllLines(FileName).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                }
                return prefs;
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Prefs.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Prefs.Remove(key);
            Save();
        }

        static void Save()
        {
            File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : ShownText
    {
    }

    public class InputField : ShownText
    {
    }

    public class Toggle : Component
    {
        public bool isOn;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Takes effect on the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.nextScene = sceneBuildIndex;
        }
    }
}
