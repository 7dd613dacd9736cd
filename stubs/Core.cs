// Stand-in for Unity (UnityEngine): objects, components and the engine services the scripts call.
// Not Unity's code: written from the scripts' calls. Sounds print their clip's name; art and fonts are blank.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object counts as null, as in Unity
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => (!a && !b) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Live().SelectMany(o => o.components).OfType<T>().ToArray();
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, copies);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // References among the copied objects point at the copies
            foreach (Object o in copies.Values)
            {
                for (Type type = o.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(o) is Object target && copies.TryGetValue(target, out Object targetCopy))
                        {
                            field.SetValue(o, targetCopy);
                        }
                    }
                }
            }
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            copy.transform.localScale = original.transform.localScale;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies fields shallowly, so a list or array a script holds is
                // shared by the original and every copy, and objects inside arrays are not
                // remapped below; Unity's Instantiate gives each copy its own.
                var componentCopy = (Component)component.MemberwiseClone();
                if (componentCopy is MonoBehaviour behaviour)
                {
                    behaviour.started = false;
                }
                copy.components.Add(componentCopy);
                copies[component] = componentCopy;
            }
            foreach (Transform child in original.transform.children)
            {
                Transform childCopy = Copy(child.gameObject, copies).transform;
                childCopy.SetParent(copy.transform);
                childCopy.localPosition = child.localPosition;
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool isPrefab; // a prefab stays out of the scene; Instantiate copies it in
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null ? !isPrefab : transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake and OnEnable are not called here and Start waits for the next frame; Unity
            // calls Awake as soon as AddComponent adds a script to an active object.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string tag) => this.tag == tag;
        /// <summary>
        /// Matches the exact name only; Unity's Find also accepts a path such as Parent/Child.
        /// </summary>
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(o => o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(o => o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        // Children follow their parent's position and scale
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.ToWorld(localPosition);
            set => localPosition = parent == null ? value : parent.ToLocal(value);
        }

        /// <summary>
        /// Always world right, and position ignores rotation too; in Unity both follow the
        /// transform's rotation.
        /// </summary>
        public Vector3 right => Vector3.right;

        Vector3 ToWorld(Vector3 point) => position + Vector3.Scale(point, localScale);

        Vector3 ToLocal(Vector3 point)
        {
            Vector3 offset = point - position;
            return new Vector3(offset.x / localScale.x, offset.y / localScale.y, offset.z / localScale.z);
        }

        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, time = Time.time + time, repeatRate = repeatRate });
        }

        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float resumeAt;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at 0.02, so Time.time is the frame count × 0.02; Unity's deltaTime varies with
        /// each frame's real length.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode { Space, A, D, E, Q, R, LeftArrow, RightArrow }

    public static class Input
    {
        internal static KeyCode[] held = new KeyCode[0], pressed = held;

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        public static float GetAxisRaw(string axisName)
        {
            // Any other axis, Vertical included, reads 0 here; Unity's default input maps Vertical
            // to W/S and the up and down arrows.
            if (axisName != "Horizontal")
            {
                return 0f;
            }
            return (Held(KeyCode.D, KeyCode.RightArrow) ? 1f : 0f) - (Held(KeyCode.A, KeyCode.LeftArrow) ? 1f : 0f);
        }

        static bool Held(KeyCode key, KeyCode other) => held.Contains(key) || held.Contains(other);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    // Gizmos are drawn only in Unity's editor: nothing to do here
    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("Sound: " + clip.name);
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> parameters; // made on first use, so that Instantiate's copies never share it

        public void SetBool(string name, bool value) => (parameters ??= new Dictionary<string, bool>())[name] = value;
        /// <summary>
        /// A trigger here is a bool that stays true; in Unity a trigger resets once a transition
        /// consumes it.
        /// </summary>
        public void SetTrigger(string name) => SetBool(name, true);
        public bool GetBool(string name) => parameters != null && parameters.TryGetValue(name, out bool value) && value;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public enum RenderMode { ScreenSpaceOverlay }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
    }

    public class CanvasRenderer : Component { }

    public enum TextAnchor { MiddleCenter }

    public class Font : Object { }

    public static class Resources
    {
        // Built-in resources are blank placeholders named by their path
        public static T GetBuiltinResource<T>(string path) where T : Object, new() => new T { name = path };
    }
}
