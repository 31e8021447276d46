// Stand-in for the Unity engine's scene objects (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform, RectTransform): only the members the game's scripts, the
// DOTween replacement and the host call, with the Unity behaviour they rely on. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;

#pragma warning disable CS0660, CS0661 // == keeps Unity's "destroyed is null"; Equals stays by reference

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// <summary>Deep-copies the object with its children and components under parent.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent) { return PlayerLoop.Clone(original, parent); }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Only a live GameObject is queued, so a component passed here stays in place, whereas
            // Unity's Destroy removes that component from its object.
            if (obj is GameObject go && go != null) PlayerLoop.destroyQueue.Add(go);
        }

        /// <summary>
        /// The argument must be a GameObject: a component throws InvalidCastException here, whereas
        /// Unity accepts a component and keeps its object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).transform.root.gameObject.keep = true; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, where Unity gives a new GameObject a plain
            // Transform.
            transform = new RectTransform();
            Attach(transform);
            PlayerLoop.roots.Add(transform);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentField) if (!t.gameObject.active) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was == activeInHierarchy) return;
            if (value) PlayerLoop.Enable(transform);
            else PlayerLoop.Disable(transform);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            if (activeInHierarchy) PlayerLoop.Enable(transform);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        /// <summary>The first active scene object of that name.</summary>
        public static GameObject Find(string name)
        {
            foreach (Transform root in PlayerLoop.roots.ToArray())
            {
                Transform found = root.Find(t => t.name == name && t.gameObject.activeInHierarchy);
                if (found != null) return found.gameObject;
            }
            return null;
        }

        /// <summary>Calls the method on every behaviour of this object; a string value is turned
        /// into the parameter's type.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no behaviour declares is skipped silently, whereas Unity's default
            // option, RequireReceiver, logs an error then.
            foreach (Component c in components.ToArray()) if (c is MonoBehaviour mb) PlayerLoop.Send(mb, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        /// <summary>Self first, then the children, active objects only.</summary>
        public T GetComponentInChildren<T>()
        {
            Transform found = transform.Find(t => t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() != null);
            return found == null ? default(T) : found.gameObject.GetComponent<T>();
        }

        public void SendMessageUpwards(string methodName)
        {
            for (Transform t = transform; t != null; t = t.parentField) t.gameObject.SendMessage(methodName);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this flag calls neither OnEnable nor OnDisable, unlike Unity, which calls one of
        /// them when it changes; the loop only reads it when choosing which behaviours get calls.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledCalled;

        /// <summary>Runs the body at once up to its first yield.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }

        public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time, -1); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { PlayerLoop.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke(string methodName) { PlayerLoop.CancelInvoke(this, methodName); }
    }

    public class Transform : Component
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;

        public Transform parent { get { return parentField; } }

        public Transform root { get { return parentField == null ? this : parentField.root; } }

        public Vector3 lossyScale { get { return parentField == null ? localScale : Scale(parentField.lossyScale, localScale); } }

        /// <summary>World position: the parents' positions and scales (rotation left out).</summary>
        public Vector3 position
        {
            get { return parentField == null ? localPosition : parentField.position + Scale(parentField.lossyScale, localPosition); }
            set
            {
                if (parentField == null) { localPosition = value; return; }
                Vector3 s = parentField.lossyScale, d = value - parentField.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            Siblings.Remove(this);
            parentField = p;
            Siblings.Add(this);
            if (worldPositionStays) position = world;
        }

        List<Transform> Siblings { get { return parentField == null ? PlayerLoop.roots : parentField.children; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetSiblingIndex(int index)
        {
            List<Transform> list = Siblings;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        /// <summary>
        /// The scaled axis is added to the Euler angles with no wrap to 0–360, whereas Unity
        /// composes a rotation about the axis; the results differ once turns about different axes
        /// are combined.
        /// </summary>
        public void Rotate(Vector3 axis, float angle) { localEulerAngles = localEulerAngles + axis * angle; }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), 1); }

        /// <summary>Depth-first search of this transform and its children.</summary>
        internal Transform Find(Predicate<Transform> match)
        {
            if (match(this)) return this;
            foreach (Transform child in children.ToArray())
            {
                Transform found = child.Find(match);
                if (found != null) return found;
            }
            return null;
        }
    }

    /// <summary>Every UI object's transform.</summary>
    public class RectTransform : Transform
    {
        /// <summary>No layout runs here, so every rect is 0 wide.</summary>
        public Rect rect { get { return new Rect(); } }
    }
}
