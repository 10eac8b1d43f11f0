// Stand-in for the Unity engine's objects (the engine cannot be had here): Object, GameObject,
// Component, Behaviour, MonoBehaviour and Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A scene is kept as plain lists: each GameObject holds its components with the Transform
    /// first, and registers itself with Engine when constructed. A destroyed object compares equal
    /// to null, as in Unity, but nothing here waits for the end of a frame.
    /// </summary>
    public class Object
    {
        string objName = string.Empty;
        internal bool destroyed;

        public virtual string name { get { return objName; } set { objName = value; } }

        public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object obj)
        {
            // Destruction happens at once, together with all children. Unity delays Destroy until
            // after the current Update loop.
            if (obj is GameObject go) go.destroy();
            else if (obj is Component c && c) { c.destroyed = true; c.gameObject.components.Remove(c); Engine.cancel(c); }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            go.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = Engine.clone(source, null, map);
            clone.name = source.name + "(Clone)";
            Engine.remap(map);
            clone.transform.position = source.transform.position;
            clone.transform.rotation = source.transform.rotation;
            Engine.awake(clone);
            return (T)map[original];
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.live())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) found.Add(c);
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool keep;
        bool isPrefab;

        public int layer;

        /// <summary>
        /// When no name is given, this stub uses "GameObject". Unity names such an object "New Game
        /// Object".
        /// </summary>
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get { return activeSelfFlag && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        // Stand-in only: a prefab gets no calls and is found by no query; Instantiate gives a live copy.
        public bool prefab
        {
            get { return isPrefab || (transform.parent != null && transform.parent.gameObject.prefab); }
            set { isPrefab = value; }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            if (value) Engine.awake(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            if (c is MonoBehaviour m) Engine.awake(m);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components) if (c is T t) return t;
            return null;
        }

        public T[] GetComponents<T>() where T : class { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() where T : class
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            var list = new List<T>();
            collect(list);
            return list.ToArray();
        }

        void collect<T>(List<T> list) where T : class
        {
            if (!activeInHierarchy || prefab) return;
            foreach (Component c in components) if (c is T t) list.Add(t);
            foreach (Transform child in transform.children) child.gameObject.collect(list);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.live())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        internal void destroy()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.destroy();
            foreach (Component c in components) { c.destroyed = true; Engine.cancel(c); }
            destroyed = true;
            if (transform.parent != null) transform.parent.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return owner.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            MethodInfo m = Engine.method(GetType(), methodName);
            Engine.schedule(this, time, () => m.Invoke(this, null));
        }

        public void CancelInvoke() { Engine.cancel(this, true); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.step(this, routine);
            // The returned Coroutine is empty and has no link to the routine, so it cannot be used
            // to stop it. Unity's Coroutine can be passed to StopCoroutine.
            return new Coroutine();
        }
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        Vector3 pos = Vector3.zero, scale = Vector3.one;
        Quaternion rot = Quaternion.identity;
        Transform parentT;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get { return parentT; } set { SetParent(value); } }
        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
            if (!worldPositionStays) return;
            position = wp;
            rotation = wr;
            Vector3 ps = p == null ? Vector3.one : p.lossyScale;
            localScale = new Vector3(ws.x / ps.x, ws.y / ps.y, ws.z / ps.z);
        }

        public Vector3 localPosition { get { return pos; } set { pos = value; } }
        public Quaternion localRotation { get { return rot; } set { rot = value; } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }
        public Vector3 lossyScale { get { return parentT == null ? scale : Vector3.Scale(parentT.lossyScale, scale); } }

        public Vector3 position
        {
            get { return parentT == null ? pos : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, pos); }
            set
            {
                if (parentT == null) { pos = value; return; }
                Vector3 l = Quaternion.Inverse(parentT.rotation) * (value - parentT.position), s = parentT.lossyScale;
                pos = new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? rot : parentT.rotation * rot; }
            set { rot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return rot.eulerAngles; } set { rot = Quaternion.Euler(value); } }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, Vector3.up);
        }
    }
}
