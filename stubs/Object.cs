// A stand-in of Unity's objects and components, so that the scripts in src/ run here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal virtual bool Alive => true;

        // Like Unity, a destroyed object compares equal to null and converts to false.
        static bool IsNull(Object o) => (object)o == null || !o.Alive;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject can be destroyed here: a component throws on the cast, whereas Unity's
        /// Destroy removes just that component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Destroy((GameObject)obj);

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Live().SelectMany(o => o.components).OfType<T>().ToArray();

        // Copies the object and its components' fields; a field that points at the original or one of
        // its components points at the copy's own.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name) { layer = original.layer };
            copy.SetActive(original.activeSelf);
            var map = new Dictionary<Object, Object> { [original] = copy, [original.transform] = copy.transform };
            foreach (var c in original.components.Skip(1))
            {
                map[c] = copy.Add((Component)Activator.CreateInstance(c.GetType()));
            }
            foreach (var c in original.components)
            {
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = f.GetValue(c);
                        // Every instance field is copied, private non-serialized ones included,
                        // whereas Unity's Instantiate copies only serialized fields.
                        f.SetValue(map[c], value is Object o && map.TryGetValue(o, out var mine) ? mine : value);
                    }
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Add(copy);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        public string name;
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        internal override bool Alive => !destroyed;
        public bool activeSelf => active;
        /// <summary>
        /// Only the flag changes; Unity would also call OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        // Calls the method on each script of the object, whatever its access, as the mouse does.
        public void SendMessage(string methodName) => Engine.Send(this, methodName);

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool Alive => gameObject.Alive;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public void StartCoroutine(System.Collections.IEnumerator routine) => Engine.StartCoroutine(routine);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public class SpriteRenderer : Component
    {
        public Color color;
    }
}
