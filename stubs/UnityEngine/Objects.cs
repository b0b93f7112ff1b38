// Stand-in for the Unity engine (not the engine itself): objects, components, transforms and
// scripts, with only the members that src/ uses. Scenes are not written: a missing object is a
// blank placeholder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// A destroyed object equals null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || (Dead(a) && Dead(b));
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        static bool Dead(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        /// <summary>
        /// Takes effect at the end of the frame, children included.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            Engine.doomed.Add(obj);
        }

        public static void DontDestroyOnLoad(Component target)
        {
            target.gameObject.kept = true;
        }

        /// <summary>
        /// Copies the object with its components' field values under parent, then wakes its scripts.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.components.Clear();
            foreach (Component c in original.components)
            {
                copy.Attach((Component)c.MemberwiseClone());
            }
            copy.SetParent(parent.gameObject);
            foreach (Component c in copy.components)
            {
                Engine.Added(c);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<GameObject> children = new List<GameObject>();
        internal GameObject parent;
        internal bool active = true;
        internal bool kept;
        internal bool inScene;

        /// <summary>
        /// A new object stands outside the scene, as a prefab does, until it is found or instantiated.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        internal bool Shown
        {
            get { return active && (parent == null || parent.Shown); }
        }

        /// <summary>
        /// The object at that path from a root; a missing one is created there as a blank placeholder.
        /// </summary>
        public static GameObject Find(string path)
        {
            return Engine.Find(path, true);
        }

        /// <summary>
        /// The first component that is a T. A missing engine component is added blank; a script never is.
        /// </summary>
        public T GetComponent<T>() where T : Component
        {
            T found = components.OfType<T>().FirstOrDefault();
            if (found == null && !typeof(MonoBehaviour).IsAssignableFrom(typeof(T)))
            {
                found = (T)Add((Component)Activator.CreateInstance(typeof(T)));
            }
            return found;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        Component Add(Component c)
        {
            Attach(c);
            if (inScene)
            {
                Engine.Added(c);
            }
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        internal void SetParent(GameObject newParent)
        {
            parent = newParent;
            (parent == null ? Engine.roots : parent.children).Add(this);
            inScene = true;
        }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Console.WriteLine(Engine.PathOf(this) + (value ? " shown" : " hidden"));
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    /// <summary>
    /// Rotations are held as Euler angles; a child's position is its parent's plus its own.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation;

        Transform parent
        {
            get { return gameObject.parent == null ? null : gameObject.parent.transform; }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : new Quaternion { eulerAngles = parent.rotation.eulerAngles + localRotation.eulerAngles }; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
        }

        public Vector3 forward
        {
            get
            {
                Vector3 e = rotation.eulerAngles * (MathF.PI / 180);
                return new Vector3(MathF.Cos(e.x) * MathF.Sin(e.y), -MathF.Sin(e.x), MathF.Cos(e.x) * MathF.Cos(e.y));
            }
        }
    }

    public class RectTransform : Transform
    {
    }

    /// <summary>
    /// Awake, Start, Update and FixedUpdate are called by name, as Unity does, private ones too.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Call { target = this, method = methodName, time = Engine.Now + time, repeat = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Call { target = this, method = methodName, time = Engine.Now + time, repeat = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(c => c.target == this && c.method == methodName);
        }
    }
}
