// Stand-in for the Unity engine, which is not on these machines and is not rebuilt: the members that
// src/menu.cs calls, and what the host in example/ needs to play the engine's part. What the phone would
// carry out (a URL opened, a level loaded, a sound played, the app quit) is printed, a line each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.SocialPlatforms { }

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static implicit operator bool(Object obj) { return (object)obj != null; }

        // Copies the object into the open scene, at the given place.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.localScale = ((GameObject)original).transform.localScale;
            return copy;
        }

        public static void Destroy(Object obj) { GameObject.scene.Remove(obj as GameObject); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.scene.SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        // The objects of the open scene.
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public static GameObject Find(string name) { return scene.Find(g => g.name == name); }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        // Calls the method of that name on each script of the object; a coroutine that comes back is run.
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
            {
                object result = script.GetType().GetMethod(methodName)?.Invoke(script, new[] { value });
                if (result is IEnumerator routine)
                    script.StartCoroutine(routine);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
    }

    public class MonoBehaviour : Component
    {
        // There is no clock here: the coroutine runs to its end at once, and each wait passes.
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext()) { }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public readonly Material material = new Material();
    }

    public class Material
    {
        public Texture mainTexture;
    }

    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Component
    {
        public float volume = 1;

        public void Play() { Console.WriteLine("AudioSource.Play() on " + gameObject.name); }

        public void PlayOneShot(AudioClip clip) { Console.WriteLine("AudioSource.PlayOneShot(" + clip.name + ") on " + gameObject.name); }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Camera : Component
    {
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", x, y, z); }
    }

    // Nothing here turns, so a rotation holds nothing.
    public struct Quaternion
    {
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion(); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        // A missing key, or one saved as the other type, reads 0.
        public static int GetInt(string key) { return prefs.GetValueOrDefault(key) is int value ? value : 0; }
        public static float GetFloat(string key) { return prefs.GetValueOrDefault(key) is float value ? value : 0; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Mathf
    {
        public static float Floor(float f) { return (float)Math.Floor(f); }
    }

    public static class Random
    {
        public static float value { get { return (float)System.Random.Shared.NextDouble(); } }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        // For the host: the key is held down, or let go.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) held.Add(key); else held.Remove(key);
        }
    }

    public static class Application
    {
        // Set by the host while a scene plays; Quit ends it.
        public static bool isPlaying;
        public static string loadedLevelName;

        public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL(" + url + ")"); }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit()");
            isPlaying = false;
        }

        // Ends the open scene; the host opens the level's objects where it has them.
        public static void LoadLevel(string name)
        {
            Console.WriteLine("Application.LoadLevel(" + name + ")");
            GameObject.scene.Clear();
            loadedLevelName = name;
        }
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds) { }
    }
}
