// Stand-in for the Unity engine, the host of the gun shop scripts. It is no rebuild of Unity: it
// holds only the members that the scripts and the example host call, so that the game's own code
// can run outside the editor. Objects live in memory, nothing is drawn and no sound is played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    public class Object
    {
        public string name;

        private bool destroyed;

        private static Object Alive(Object o)
        {
            return o is null || o.destroyed ? null : o;
        }

        /// <summary>As in Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(Alive(a), Alive(b));
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>Copies a GameObject with a copy of each of its components, each instance its own.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.activeSelf = source.activeSelf;
            copy.transform.position = position;
            foreach (Component component in source.components)
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.SendMessage("Awake");
            if (copy.activeSelf)
            {
                copy.SendMessage("OnEnable");
            }
            return copy;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        /// <summary>Takes the object, with its components, out of the scene.</summary>
        public static void Destroy(Object obj)
        {
            // Unity defers a Destroy to the end of the frame, whereas this stub marks the object
            // and its components destroyed and detaches it from its parent at once.
            if (obj is GameObject gameObject)
            {
                gameObject.transform.parent = null;
                gameObject.transform.destroyed = true;
                gameObject.components.ForEach(c => c.destroyed = true);
            }
            obj.destroyed = true;
        }
    }
#pragma warning restore CS0660, CS0661

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Runs the routine to its end at once, one Time.deltaTime per yield.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Unity resumes a coroutine on later frames, while this stub passes over every yielded
            // value, whatever it is, before StartCoroutine returns.
            while (routine.MoveNext())
            {
            }
        }

        /// <summary>Routines have already run to their end, so none is left to stop.</summary>
        public void StopAllCoroutines()
        {
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf { get; internal set; } = true;

        /// <summary>
        /// Unity sends OnDisable when an object is deactivated and enables its children too. It
        /// also skips OnEnable under an inactive parent. This stub sends only OnEnable, only to
        /// this object's own components, and ignores the parents.
        /// </summary>
        public void SetActive(bool value)
        {
            bool wasActive = activeSelf;
            activeSelf = value;
            if (value && !wasActive)
            {
                SendMessage("OnEnable");
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            SendTo(component, "Awake");
            if (activeSelf)
            {
                SendTo(component, "OnEnable");
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.Find(c => c is T) as T;
        }

        /// <summary>Calls methodName, private ones too, on each component that has it.</summary>
        public void SendMessage(string methodName)
        {
            // Unity's SendMessage logs an error by default when no component has the method,
            // whereas this stub skips such components silently.
            foreach (Component component in components.ToArray())
            {
                SendTo(component, methodName);
            }
        }

        private void SendTo(Component component, string methodName)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            method?.Invoke(component, null);
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;

        private readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;

        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public struct Vector3
    {
        public float x;

        public float y;

        public float z;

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

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Rect
    {
        public float x;

        public float y;

        public float width;

        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Color
    {
        public float r;

        public float g;

        public float b;

        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f, 1f);

        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1f);
    }

    /// <summary>The stand-in has no asset files: Load returns the prefab that the host registered.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

        public static void Register(string path, Object prefab)
        {
            prefabs[path] = prefab;
        }

        public static Object Load(string path)
        {
            // Unity's Resources.Load returns null for a path it cannot find, whereas this stub
            // throws KeyNotFoundException for a path that was never registered.
            return prefabs[path];
        }
    }

    public static class Mathf
    {
        public static float Min(float a, float b)
        {
            return Math.Min(a, b);
        }
    }

    public static class Time
    {
        /// <summary>One frame at 60 frames a second.</summary>
        public static float deltaTime => 1f / 60f;
    }

    /// <summary>Keys live in memory; Save writes them all to PlayerPrefs.json in the working directory,
    /// which the first read loads.</summary>
    public static class PlayerPrefs
    {
        private const string FilePath = "PlayerPrefs.json";

        private static Dictionary<string, string> keys;

        private static Dictionary<string, string> Keys
        {
            get
            {
                if (keys == null)
                {
                    keys = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                }
                return keys;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Keys.TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Keys[key] = value.ToString();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Keys.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Keys[key] = value;
        }

        public static void DeleteAll()
        {
            keys = new Dictionary<string, string>();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Keys, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = true }));
        }
    }

    /// <summary>Public fields to and from JSON, through System.Text.Json.</summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>There is no sound device: nothing is played.</summary>
    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
