// Stand-in for Unity's UnityEngine.GameObject (not Unity's code): a named object holding a RectTransform and its
// components; activity (activeSelf / activeInHierarchy), tags and layers, the GetComponent family, AddComponent and the
// static Find functions over the active scene objects.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isAsset;   // a prefab (Host.Prefab) or a child of one: never wakes, not in the scene
        internal bool inert;     // made during a scene build or a copy, not woken yet
        internal bool wasLive;   // whether its components were last told they are live (awake/enabled)

        public Transform transform { get; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, asset: false, inert: Host.building) { }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset, bool inert)
        {
            this.name = name;
            isAsset = asset;
            this.inert = inert;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Host.Register(this);
            wasLive = IsLive;
        }

        public bool activeSelf => activeSelfFlag;

        public bool activeInHierarchy =>
            activeSelfFlag && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);

        // Obsolete in Unity; reads activeInHierarchy, writes SetActive.
        public bool active { get => activeInHierarchy; set => SetActive(value); }

        internal bool InScene => !destroyed && !isAsset;
        internal bool IsLive => !destroyed && !isAsset && !inert && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            Host.Refresh(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: " + type + " is not a component type that can be added.");
                return null;
            }
            foreach (Attribute attr in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (FieldInfo f in attr.GetType().GetFields())
                    if (f.GetValue(attr) is Type required && GetComponent(required) is null) AddComponent(required);
            Component c = AddComponentRaw(type);
            if (wasLive) Host.Wake(c);
            return c;
        }

        internal Component AddComponentRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Host.components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        // Self first, then the children depth-first; objects inactive in the hierarchy are skipped unless asked.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (c is T t && !c.destroyed) list.Add(t);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.parentT)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T found && found != null) return found;
            return default;
        }

        // Active scene objects only; "a/b" finds b under an object named a.
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/', 2);
            foreach (GameObject go in Host.objects.ToArray())
            {
                if (!go.InScene || !go.activeInHierarchy || go.name != parts[0]) continue;
                if (name.StartsWith("/") && !(go.transform.parentT is null)) continue;
                if (parts.Length == 1) return go;
                Transform t = go.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in Host.objects)
                if (go.InScene && go.activeInHierarchy && go.tag == tag) list.Add(go);
            return list.ToArray();
        }

        internal void SetAssetTree(bool asset)
        {
            isAsset = asset;
            foreach (Transform child in transform.children) child.gameObject.SetAssetTree(asset);
        }

        internal void SetInertTree(bool value)
        {
            inert = value;
            foreach (Transform child in transform.children) child.gameObject.SetInertTree(value);
        }
    }
}
