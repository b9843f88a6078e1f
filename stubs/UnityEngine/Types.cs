// Stand-in for the Unity engine (not Unity's code): its values, rendering components with no
// renderer behind them, placeholder art, audio that tells what is heard, the log, and PlayerPrefs
// kept in a text file (PLAYERPREFS_FILE names another one).
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => default;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color red => new Color(1, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
    }

    public static class Mathf
    {
        public static int Abs(int value) => System.Math.Abs(value);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>An int from min up to, not including, max.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Log.Add(message?.ToString());
        }
    }

    public class HideInInspector : System.Attribute { }

    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Sprite : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>No art ships: a blank placeholder named by its path, the same one for the same path.</summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            // Unity's Resources.Load returns null when no asset is at the path. This stub never
            // does: it creates and caches a blank asset instead.
            if (!loaded.TryGetValue(path, out Object asset))
                loaded[path] = asset = new T { name = path };
            return (T)asset;
        }
    }

    public class Renderer : Component
    {
        public string sortingLayerName;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Component
    {
        /// <summary>Heard while the volume is above 0.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            // Nothing plays and volumeScale is ignored, so only the clip's name is recorded. Unity
            // scales the one-shot's loudness by volumeScale.
            if (AudioListener.volume > 0)
                Engine.Heard.Add(clip.name);
        }
    }

    public static class PlayerPrefs
    {
        static string Path => System.Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";

        static Dictionary<string, int> Read()
        {
            return File.Exists(Path)
                ? File.ReadAllLines(Path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                : new Dictionary<string, int>();
        }

        public static int GetInt(string key)
        {
            return Read().TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> values = Read();
            values[key] = value;
            // This stub rewrites the whole file on each call. Unity keeps the change in memory
            // until PlayerPrefs.Save or quitting.
            File.WriteAllLines(Path, values.Select(p => p.Key + "=" + p.Value));
        }
    }
}
