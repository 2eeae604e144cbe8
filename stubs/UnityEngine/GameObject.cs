// Stand-in for Unity's UnityEngine.GameObject (not Unity's code): a named object holding a RectTransform and its
// components; activity (activeSelf / activeInHierarchy), tags and layers, the GetComponent family, AddComponent and the
// static Find functions over the active scene objects.
using System;
using System.Collections.Generic;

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
        /// <summary>
        /// Any string is accepted as a tag in this stub, while Unity throws when a tag is set that
        /// is not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject(string name) : this(name, asset: false, inert: Host.building) { }

        internal GameObject(string name, bool asset, bool inert)
        {
            this.name = name;
            isAsset = asset;
            this.inert = inert;
            // Every object in this stub gets a RectTransform, while Unity's new GameObject gets a
            // plain Transform.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Host.Register(this);
            wasLive = IsLive;
        }

        public bool activeSelf => activeSelfFlag;

        internal bool activeInHierarchy =>
            activeSelfFlag && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);

        // Obsolete in Unity; reads activeInHierarchy.
        public bool active => activeInHierarchy;

        internal bool InScene => !destroyed && !isAsset;
        internal bool IsLive => !destroyed && !isAsset && !inert && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            Host.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: " + type + " is not a component type that can be added.");
                return null;
            }
            foreach (RequireComponent attr in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (attr.requiredComponent is Type required && GetComponent(required) is null) AddComponent(required);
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

        internal Component GetComponent(Type type)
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

        internal T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }

        // Self first, then the children depth-first; objects inactive in the hierarchy are skipped.
        internal T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (c is T t && !c.destroyed) list.Add(t);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, list);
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

        /// <summary>
        /// In this stub a tag that is not defined just gives an empty array, while Unity throws for
        /// it.
        /// </summary>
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
