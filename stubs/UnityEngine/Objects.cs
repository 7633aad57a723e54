// A plain stand-in of the Unity engine, not Unity itself: objects, components and transforms,
// with only what the game's scripts and the example host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    public class Object {
        public virtual string name { get; set; }
        internal bool destroyed;

        // A destroyed or missing object tests false.
        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;

        /// <summary>
        /// Casts to GameObject here, so passing a component throws; Unity also accepts a component
        /// and keeps its whole object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        public static void DestroyImmediate(Object obj) => ((GameObject)obj).Destroy();
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T GetComponentInParent<T>() {
            for (var t = transform; t != null; t = t.parent) {
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    public class Behaviour : Component {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;

        /// <summary>
        /// Returns nothing here; Unity's StartCoroutine returns a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

        // Calls the script's method of that name, if it has one; an exception is logged, as Unity does.
        internal bool Call(string method, object value = null) {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return false;
            try {
                m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e) {
                Debug.Log(e.InnerException);
            }
            return true;
        }
    }

    public class GameObject : Object {
        readonly List<Component> components = new List<Component>();
        internal bool kept;

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.roots.Add(transform);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new() {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        // The object itself, then its active children.
        public T GetComponentInChildren<T>() {
            var found = GetComponent<T>();
            foreach (Transform child in transform) {
                if (found == null && child.gameObject.activeSelf) found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(o => o.name == name);

        public void SendMessage(string methodName, object value = null) {
            bool received = false;
            foreach (var script in GetComponents<MonoBehaviour>()) received |= script.Call(methodName, value);
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        // Takes the children along; scripts that had woken get OnDestroy.
        internal void Destroy() {
            foreach (Transform child in transform) child.gameObject.Destroy();
            foreach (var script in GetComponents<MonoBehaviour>()) {
                if (script.awoken) script.Call("OnDestroy");
            }
            foreach (var component in components) component.destroyed = true;
            destroyed = true;
            transform.Siblings().Remove(transform);
        }
    }

    // Positions add up through the parents; rotations are not applied to them.
    public class Transform : Component, IEnumerable {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 angles;

        public Vector3 localPosition;

        /// <summary>
        /// Keeps localPosition as it was, so the world position changes with the new parent;
        /// Unity's parent setter keeps the world position instead.
        /// </summary>
        public Transform parent {
            get => parentTransform;
            set {
                Siblings().Remove(this);
                parentTransform = value;
                Siblings().Add(this);
            }
        }

        internal List<Transform> Siblings() => parentTransform?.children ?? Engine.roots;

        public Vector3 position => parentTransform == null ? localPosition : parentTransform.position + localPosition;

        // Kept in [0, 360), as Unity reports them.
        public Vector3 localEulerAngles {
            get => angles;
            set => angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        static float Wrap(float degrees) {
            degrees %= 360f;
            return degrees < 0 ? degrees + 360f : degrees;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => localEulerAngles = angles + new Vector3(xAngle, yAngle, zAngle);

        public void LookAt(Transform target) {
            var d = target.position - position;
            localEulerAngles = new Vector3((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI),
                (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }
}
