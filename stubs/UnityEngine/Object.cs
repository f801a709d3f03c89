// Stand-in for the game engine's scene objects (UnityEngine): a plain replacement that lets the
// project's scripts run in the player, not a rebuild of the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        internal virtual bool alive { get { return !destroyed; } }

        /// <summary>False for null and for what was destroyed.</summary>
        public static implicit operator bool(Object o) { return o != null && o.alive; }

        /// <summary>
        /// Copies the whole GameObject tree of the original; references inside the tree point at
        /// the copies, and event handlers are not copied. Returns the copy of the original.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            var root = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            foreach (var t in root.transform.Tree())
                foreach (var o in t.gameObject.components.Prepend<Object>(t).Prepend(t.gameObject))
                    map[o] = (Object)o.MemberwiseClone();
            foreach (var copy in map.Values)
            {
                for (var type = copy.GetType(); type != null; type = type.BaseType)
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(copy);
                        if (v is Object o && map.TryGetValue(o, out var n)) f.SetValue(copy, n);
                        else if (v is Delegate) f.SetValue(copy, null);
                    }
                if (copy is GameObject g)
                {
                    g.components = g.components.Select(c => (Component)map[c]).ToList();
                    GameObject.scene.Add(g);
                }
                if (copy is Transform tr) tr.children = tr.children.Select(c => (Transform)map[c]).ToList();
                if (copy is MonoBehaviour b) b.enabledCalled = b.started = false;
            }
            ((GameObject)map[root]).transform.parent = null;
            return map[original];
        }

        public static void Destroy(Object obj)
        {
            var g = obj as GameObject;
            if (g == null)
            {
                obj.destroyed = true;
                return;
            }
            g.transform.parent = null;
            GameObject.Drop(g.transform.Tree().Select(t => t.gameObject).ToList());
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.scene.SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        /// <summary>The loaded scene's objects, in the order they were made.</summary>
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Calls the method of that name on each behaviour, with as many of the last args as it takes.</summary>
        public void SendMessage(string methodName, params object[] args)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                b.Call(methodName, args);
        }

        /// <summary>Disables the objects' behaviours and takes the objects out of the scene.</summary>
        internal static void Drop(List<GameObject> objects)
        {
            foreach (var g in objects)
            {
                foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => b.enabledCalled))
                {
                    b.enabledCalled = false;
                    b.Call("OnDisable");
                }
                g.destroyed = true;
                scene.Remove(g);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        internal override bool alive { get { return base.alive && gameObject; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class MonoBehaviour : Component
    {
        internal bool enabledCalled, started;

        /// <summary>
        /// Calls this behaviour's method of that name, private or inherited too, passing the last
        /// of args that it takes; nothing when there is none.
        /// </summary>
        internal void Call(string methodName, params object[] args)
        {
            for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var p = m.GetParameters();
                    if (m.Name != methodName || p.Length > args.Length) continue;
                    var a = args.Skip(args.Length - p.Length).ToArray();
                    if (p.Where((q, i) => q.ParameterType.IsInstanceOfType(a[i])).Count() < p.Length) continue;
                    m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, a, null);
                    return;
                }
        }
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null) _parent.children.Remove(this);
                _parent = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Vector3 position
        {
            get { return _parent != null ? _parent.position + localPosition : localPosition; }
            set { localPosition = _parent != null ? value - _parent.position : value; }
        }

        public Vector3 eulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public void Rotate(Vector3 axis, float angle)
        {
            eulerAngles = eulerAngles + axis * angle;
        }

        /// <summary>This transform and all below it, parents first.</summary>
        internal IEnumerable<Transform> Tree()
        {
            return children.ToList().SelectMany(c => c.Tree()).Prepend(this);
        }
    }
}
