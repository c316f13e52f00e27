// Stand-in for Unity's value types, screen, camera, application, debug log, screenshots, resources
// and audio: no renderer, sound device or device storage here; what would be seen or heard is printed.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) => (this.x, this.y) = (x, y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
        public static Color white => new Color(1, 1, 1);
    }

    public static class Screen
    {
        public static int width => 750;
    }

    /// <summary>
    /// The main camera maps screen pixels one to one onto world units.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main { get; private set; }
        public Camera() => main = this;
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class Application
    {
        /// <summary>
        /// A folder on this machine; tests point it elsewhere.
        /// </summary>
        public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "PuzzleGame")).FullName;

        public static void OpenURL(string url) => Debug.Log("open url " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename) => Debug.Log("screenshot " + filename);
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Prefabs that the scene registers by path; a missing Sprite or AudioClip is a blank
    /// placeholder named by its path.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset) => s_Assets[path] = asset;

        public static T Load<T>(string path) where T : Object
        {
            if (!s_Assets.TryGetValue(path, out var asset) && (typeof(T) == typeof(Sprite) || typeof(T) == typeof(AudioClip)))
            {
                s_Assets[path] = asset = (T)Activator.CreateInstance(typeof(T));
                asset.name = path;
            }
            return asset as T;
        }
    }

    /// <summary>
    /// Prints what plays and at what volume.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;

        public void Play() => Debug.Log($"sound {clip.name}{(loop ? " (loop)" : "")} volume {volume}");
        public void PlayOneShot(AudioClip oneShot) => Debug.Log($"sound {oneShot.name} volume {volume}");
    }
}
