// Stand-in for Unity's engine services and small types (UnityEngine.Debug, Application, PlayerPrefs, LayerMask, Space,
// ForceMode, the script attributes, UnassignedReferenceException, ICanvasRaycastFilter, RectOffset, and the Android
// bridge AndroidJavaObject / AndroidJavaClass): written from Unity's documented behaviour, not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // The console: each message is written to Console.Out as "[Log] ..." or "[Error] ..." and the same line is kept in
    // Logs.
    public static class Debug
    {
        public static readonly List<string> Logs = new List<string>();

        public static void Log(object message) => Write("Log", message);
        public static void LogError(object message) => Write("Error", message);

        static void Write(string kind, object message)
        {
            string line = "[" + kind + "] " + (message == null ? "Null" : message.ToString());
            Logs.Add(line);
            Console.Out.WriteLine(line);
        }
    }

    // The player application: nothing quits or opens here; each call is logged and remembered.
    public static class Application
    {
        public static bool QuitCalled;
        public static readonly List<string> OpenedURLs = new List<string>();

        public static void Quit()
        {
            QuitCalled = true;
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
            Debug.Log("Application.OpenURL " + url);
        }
    }

    // Saved preferences (integers here), kept in memory for the process.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();

        public static void SetInt(string key, int value) => values[key] = value;
        public static int GetInt(string key) => values.TryGetValue(key, out int v) ? v : 0;
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };
        static int nextUserLayer = 8;

        // Unity's built-in layers keep their numbers; any other name gets the next free number from 8, once for good.
        public static int NameToLayer(string layerName)
        {
            if (!layers.TryGetValue(layerName, out int layer))
            {
                layer = nextUserLayer++;
                layers.Add(layerName, layer);
            }
            return layer;
        }
    }

    public enum Space { Self = 1 }

    public enum ForceMode { Impulse = 1 }

    // Names an editor menu item: there is no editor here.
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type requiredComponent;
        public RequireComponent(Type requiredComponent) { this.requiredComponent = requiredComponent; }
    }

    // Thrown by Unity when a script uses a serialized reference field left unassigned in the Inspector.
    public class UnassignedReferenceException : Exception { }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    // Padding of a UI layout, a reference type as in Unity; serialized, so a copied object gets its own.
    [Serializable]
    public class RectOffset
    {
        public int left, right;
    }

    // A Java object on an Android device. There is no Java here: a call is written to the log with its method name and
    // nothing else happens.
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        internal AndroidJavaObject(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(className + "." + fieldName);
            return default;
        }

        public void Call(string methodName, params object[] args)
        {
            string line = "AndroidJavaObject.Call " + methodName;
            if (args != null && args.Length > 0)
                line += " " + string.Join(", ", args);
            Debug.Log(line);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
