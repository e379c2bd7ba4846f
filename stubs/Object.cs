// Stand-in for the game engine, written from this project's calls: objects, components and the
// engine's null rules (a destroyed object equals null and converts to false).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        /// <summary>
        /// Two different destroyed objects compare equal here; Unity compares their instance IDs,
        /// so they stay unequal.
        /// </summary>
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object o) => Engine.destroyQueue.Add(o);

        /// <summary>
        /// The rotation is ignored here, unlike Unity, which sets the clone's rotation; an original
        /// that is not a GameObject reaches Clone as null.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Clone(original as GameObject, position) as T;

        public static T FindFirstObjectByType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();

        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object => Engine.Live<T>().ToArray();
    }

    public enum FindObjectsSortMode { None }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Joins the active scene.</summary>
        public GameObject(string name)
        {
            this.name = name;
            components.Add(new RectTransform { gameObject = this });
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T));
            c.gameObject = this;
            Engine.Changed(this, () => components.Add(c));
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A tag that is not defined simply compares unequal here, whereas Unity reports an error.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value) => Engine.Changed(this, () => activeSelf = value);

        /// <summary>Calls the named method on every behaviour of the object, private ones too.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!Engine.Message(this, methodName, value)) Debug.LogError($"SendMessage {methodName} has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);
    }

    public class Behaviour : Component
    {
        private bool on = true;

        public bool enabled
        {
            get => on;
            set { if (on != value) Engine.Changed(gameObject, () => on = value); }
        }

        public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopAllCoroutines() => Engine.StopCoroutines(this);

        /// <summary>Calls the named method, private ones too, after delay seconds of game time.</summary>
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.clock + time));
    }

    /// <summary>The position is the object's own; a child does not follow its parent.</summary>
    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }
        internal IEnumerable<Transform> Children => children;

        public void SetParent(Transform p) => Engine.Changed(gameObject, () =>
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        });
    }

    /// <summary>Every object's transform is one of these here.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
