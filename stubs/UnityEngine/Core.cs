// Stand-in for Unity's core services: Time, Application, Debug, JsonUtility (handed on to
// Newtonsoft.Json), PlayerPrefs, Resources, Screen, Camera, Input and GUI, and the asset types
// Sprite, Material and TextAsset. Only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Time moves by a fixed 1/60 second on each Advance, whatever the real clock does, unlike
    /// Unity: at timeScale 0.5, deltaTime is 1/120 and time gains that amount, while
    /// realtimeSinceStartup still gains 1/60 and frameCount gains one. Reset sets them back to zero
    /// with timeScale 1 for a new run. The other services keep their state in static fields that
    /// the Player and the engine read, such as GUI.labels, Input.touches, Resources.registry and
    /// PlayerPrefs.values.
    /// </summary>
    public static class Time
    {
        const float FrameSeconds = 1f / 60;
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = FrameSeconds * timeScale;
            time += deltaTime;
            realtimeSinceStartup += FrameSeconds;
        }
        internal static void Reset()
        {
            timeScale = 1;
            deltaTime = time = realtimeSinceStartup = 0;
            frameCount = 0;
        }
    }

    public enum RuntimePlatform { LinuxPlayer = 13, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        static string dataPath = "data";
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate = -1;
        /// <summary>The folder the Player is told, created when missing.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set => dataPath = value;
        }
        public static bool isQuitting { get; internal set; }
        public static void Quit() => isQuitting = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj);
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            try { JsonConvert.PopulateObject(json, objectToOverwrite, settings); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
    }

    /// <summary>Keeps ints and floats for the run.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
        /// <summary>Registers an asset under a path; a GameObject becomes a prefab, outside the scene.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) Engine.MakePrefab(go);
            registry[path] = asset;
        }
        public static T Load<T>(string path) where T : Object => registry.TryGetValue(path, out var asset) ? asset as T : null;
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values in this stub, unlike Unity, which reports the real screen size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public sealed class Camera : Behaviour
    {
        static Camera mainCamera;
        public static Camera main => mainCamera ??= new Camera();
        /// <summary>Screen and world points map one to one.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static readonly List<Touch> touches = new List<Touch>();
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        /// <summary>Sets the first touch; it is kept until it has ended.</summary>
        public static void SetTouch(TouchPhase phase, Vector2 position)
        {
            var touch = new Touch { phase = phase, position = position };
            if (touches.Count == 0) touches.Add(touch); else touches[0] = touch;
        }
        /// <summary>After a frame a touch that began or moved stands still, and an ended one is gone.</summary>
        internal static void EndFrame()
        {
            if (touches.Count == 0) return;
            if (touches[0].phase == TouchPhase.Ended) touches.RemoveAt(0);
            else SetTouch(TouchPhase.Stationary, touches[0].position);
        }
    }

    public class GUIStyleState { public Color textColor; }
    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }
    public static class GUI
    {
        /// <summary>This frame's labels, with the object whose script drew each.</summary>
        public static readonly List<(GameObject owner, string text)> labels = new List<(GameObject, string)>();
        public static void Label(Rect position, string text, GUIStyle style) => labels.Add((Engine.current?.gameObject, text));
    }

    public class Sprite : Object { }
    public class TextAsset : Object { }
    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public void SetFloat(string name, float value) => properties[name] = value;
        public void SetColor(string name, Color value) => properties[name] = value;
        public override string ToString() => name + (properties.Count == 0 ? "" : " {" + string.Join(", ", properties) + "}");
    }
}
