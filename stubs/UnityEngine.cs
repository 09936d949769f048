// A plain stand-in for the Unity engine, not the engine: only the members that the game's scripts, the
// tween replacement and the example call. There is no physics, rendering, sound or scene file; the host
// (the example or a test) lays out each scene's objects and runs frames through Host.RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using Numerics = System.Numerics;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: one call runs one frame of the given length.
    /// </summary>
    public static class Host
    {
        public static void RunFrame(float seconds)
        {
            SceneManager.Activate();
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var behaviour in GameObject.all.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray())
            {
                behaviour.RunFrame();
            }
            Object.DestroyDue();
            SceneManager.Progress();
        }
    }

    public class Object
    {
        static readonly List<(Object target, float time)> doomed = new List<(Object, float)>();
        internal bool destroyed;
        public string name { get; set; }

        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Copies a GameObject with its children, its components' field values and its active state.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            // A Component original gives null from the cast, and Copy then throws, unlike Unity,
            // which clones the component's GameObject and returns the matching component.
            var copy = Copy(original as GameObject, original.name + "(Clone)");
            copy.transform.SetParent(parent, false);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T;
        }

        static GameObject Copy(GameObject original, string name)
        {
            var copy = new GameObject(name) { tag = original.tag, isStatic = original.isStatic };
            copy.SetActive(original.activeSelf);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                // Clones are shallow: a field that points at the original or its children still
                // points there, unlike Unity, which repoints such references to the cloned
                // objects.
                copy.Add((Component)component.MemberwiseClone());
            }
            foreach (var child in original.transform.children)
            {
                Copy(child.gameObject, child.gameObject.name).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            doomed.Add((obj, Time.time + t));
        }

        internal static void DestroyDue()
        {
            foreach (var due in doomed.Where(d => d.time <= Time.time).ToArray())
            {
                doomed.Remove(due);
                due.target.Kill();
            }
        }

        internal virtual void Kill()
        {
            destroyed = true;
        }

        /// <summary>
        /// A Component throws an InvalidCastException here, unlike Unity, which keeps the
        /// component's GameObject across loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        bool active = true;
        public string tag = "Untagged";
        public bool isStatic;
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is called here, unlike Unity.
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        /// <summary>
        /// Attaches a component; a MonoBehaviour gets a fresh coroutine list and its Awake at once.
        /// </summary>
        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                behaviour.Attach();
                // Awake runs even on an inactive object, unlike Unity, which waits until the
                // object is first active in the hierarchy.
                behaviour.Call("Awake");
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Calls the named method on every component that has it, as the host reports a contact.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            // Inactive objects still get the message, and a name that no component has is ignored,
            // unlike Unity, which skips inactive objects and by default logs a missing receiver.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                behaviour.Call(methodName, value);
            }
        }

        internal override void Kill()
        {
            base.Kill();
            all.Remove(this);
            transform.parent?.children.Remove(transform);
            foreach (var child in transform.children.ToArray())
            {
                child.gameObject.Kill();
            }
            // No OnDestroy is called here, unlike Unity.
            foreach (var component in components)
            {
                component.destroyed = true;
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        internal override void Kill()
        {
            base.Kill();
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        List<Routine> routines;
        bool started;

        internal void Attach()
        {
            routines = new List<Routine>();
            started = false;
        }

        /// <summary>
        /// Coroutines go on while the behaviour is disabled; Start and Update need it enabled.
        /// </summary>
        internal void RunFrame()
        {
            // An inactive object's coroutines only pause here and resume once it is active again,
            // unlike Unity, which stops them when the object is deactivated.
            if (this == null || !gameObject.activeInHierarchy)
                return;
            // Coroutines step before Start and Update here, unlike Unity, which resumes yielded
            // coroutines after Update.
            foreach (var routine in routines.ToArray())
            {
                if (this != null && routine.Ready() && !routine.Next())
                    routines.Remove(routine);
            }
            if (this == null || !enabled)
                return;
            if (!started)
            {
                started = true;
                Call("Start");
            }
            Call("Update");
        }

        internal void Call(string methodName, params object[] args)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>
        /// Runs the routine up to its first yield at once, then on later frames.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var started = new Routine(routine);
            if (started.Next())
                routines.Add(started);
        }

        public void Invoke(string methodName, float time)
        {
            StartCoroutine(InvokeLater(methodName, time));
        }

        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Call(methodName);
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }

        class Routine
        {
            readonly IEnumerator steps;
            float wakeTime;

            public Routine(IEnumerator steps)
            {
                this.steps = steps;
            }

            /// <summary>
            /// A yielded IEnumerator steps once a frame, and its own yields, WaitForSeconds
            /// included, are not waited for, unlike Unity, which runs it as a nested coroutine that
            /// honours them.
            /// </summary>
            public bool Ready() => steps.Current switch
            {
                WaitForSeconds _ => Time.time >= wakeTime,
                IEnumerator inner => !inner.MoveNext(),
                _ => true,
            };

            public bool Next()
            {
                if (!steps.MoveNext())
                    return false;
                if (steps.Current is WaitForSeconds wait)
                    wakeTime = Time.time + wait.seconds;
                return true;
            }
        }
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
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var (worldPosition, worldRotation) = (position, rotation);
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            // World scale is not kept, unlike Unity, which also adjusts the local scale when
            // worldPositionStays is true.
            if (worldPositionStays)
                (position, rotation) = (worldPosition, worldRotation);
        }

        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only a direct child with the exact name matches; a path with slashes is not followed as
        /// it is in Unity.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        public Vector3 position
        {
            // Parent scale is ignored here, unlike Unity.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float this[int index]
        {
            // Any index but 0 or 1 reads or writes z here, unlike Unity, which throws an
            // IndexOutOfRangeException.
            get => index == 0 ? x : index == 1 ? y : z;
            set
            {
                if (index == 0)
                    x = value;
                else if (index == 1)
                    y = value;
                else
                    z = value;
            }
        }

        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    /// <summary>
    /// Euler angles in degrees, turned about z, then x, then y, and read back within 0..360.
    /// </summary>
    public struct Quaternion
    {
        const float Degrees = 180 / MathF.PI;
        Numerics.Quaternion value;

        public static Quaternion identity => new Quaternion { value = Numerics.Quaternion.Identity };
        public static Quaternion Euler(Vector3 euler) => new Quaternion { value = Numerics.Quaternion.CreateFromYawPitchRoll(euler.y / Degrees, euler.x / Degrees, euler.z / Degrees) };
        public static Quaternion Inverse(Quaternion rotation) => new Quaternion { value = Numerics.Quaternion.Inverse(rotation.value) };
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { value = a.value * b.value };

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            var turned = Numerics.Vector3.Transform(new Numerics.Vector3(point.x, point.y, point.z), rotation.value);
            return new Vector3(turned.X, turned.Y, turned.Z);
        }

        public Vector3 eulerAngles
        {
            get
            {
                var (x, y, z, w) = (value.X, value.Y, value.Z, value.W);
                return new Vector3(
                    Wrap(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
                    Wrap(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
                    Wrap(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
            }
        }

        static float Wrap(float radians) => (radians * Degrees % 360 + 360) % 360;
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;

        public Quaternion rotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }
    }

    public class Collider : Component
    {
    }

    public class CapsuleCollider : Collider
    {
        float size = 0.5f;

        // Writing to a destroyed collider throws, as in the engine.
        public float radius
        {
            get => size;
            set => size = destroyed ? throw new NullReferenceException() : value;
        }
    }

    public class Animator : Behaviour
    {
    }

    public class MeshRenderer : Behaviour
    {
    }

    public class AnimationClip : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;

        /// <summary>
        /// Nothing is drawn, so playing only leaves the clip chosen.
        /// </summary>
        public void Play()
        {
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true once set, unlike Unity, where it turns false when a non-looping
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public enum KeyCode
    {
        A, D, K, L, S, W, Space, LeftShift
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class DisallowMultipleComponentAttribute : Attribute
    {
    }

    public static class Debug
    {
        /// <summary>
        /// Settable here, unlike Unity, where it is read-only.
        /// </summary>
        public static bool isDebugBuild { get; set; }
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// Kept in memory for the life of the process.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public class AsyncOperation
    {
        internal string sceneName;
        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>
    /// A load takes effect at the start of the next frame: the old scene's objects are destroyed, and the
    /// host sees the new name and lays out that scene's objects.
    /// </summary>
    public static class SceneManager
    {
        static string active = "", next;
        static AsyncOperation loading;

        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(string sceneName)
        {
            next = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return loading = new AsyncOperation { sceneName = sceneName };
        }

        internal static void Activate()
        {
            if (next == null)
                return;
            foreach (var root in GameObject.all.Where(g => !g.persistent && g.transform.parent == null).ToArray())
            {
                root.Kill();
            }
            (active, next, loading) = (next, null, null);
        }

        /// <summary>
        /// Progress rises a tenth a frame up to 0.9 and waits there until activation is allowed.
        /// </summary>
        internal static void Progress()
        {
            if (loading == null)
                return;
            loading.progress = Math.Min(loading.progress + 0.1f, 0.9f);
            if (loading.allowSceneActivation && loading.progress >= 0.9f)
            {
                loading.progress = 1;
                LoadScene(loading.sceneName);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;

        public float fillAmount
        {
            get => fill;
            set => fill = Math.Clamp(value, 0, 1);
        }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}
