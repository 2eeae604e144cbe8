// Stand-in for Unity's UnityEngine.Object (not Unity's code): a named engine object whose ==, != and bool conversion
// treat a destroyed object as null; Instantiate (deep copy of a GameObject hierarchy with references re-pointed),
// Destroy and the FindObjectOfType family over the active scene objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate of an object that is neither a GameObject nor a component is a shallow
    /// MemberwiseClone in this stub, so reference fields such as lists stay shared with the
    /// original, whereas Unity builds the copy from the object's serialized data.
    /// </summary>
    public class Object
    {
        static long lastId;
        internal long id = ++lastId; // creation order
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        // Identity, except that a destroyed object also equals null (consistent with the id-based hash).
        public override bool Equals(object other) => ReferenceEquals(this, other) || (other is null && destroyed);

        public override int GetHashCode() => id.GetHashCode();

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Clone(original, (position, rotation));

        // Takes effect at the end of the frame (a GameObject with its children, or one component).
        public static void Destroy(Object obj) => Host.QueueDestroy(obj);

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in Host.FindAll(typeof(T))) return (T)o;
            return null;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Host.FindAll(type)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Object o in Host.FindAll(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        internal Object CopyAsset()
        {
            var copy = (Object)MemberwiseClone();
            copy.id = ++lastId;
            copy.destroyed = false;
            copy.name = name + "(Clone)";
            return copy;
        }
    }

    // The deep copy behind Instantiate.
    static class Cloner
    {
        internal static Object Clone(Object original, (Vector3 pos, Quaternion rot)? place)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null) return original.CopyAsset();

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject root = CopyObject(source, map, pairs);
            root.name = source.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, from.GetType(), map);

            Transform t = root.transform, st = source.transform;
            if (st.parentT != null) { t.position = st.position; t.rotation = st.rotation; }
            if (place.HasValue) { t.position = place.Value.pos; t.rotation = place.Value.rot; }
            if (!Host.building) { root.SetInertTree(false); Host.Refresh(root); }
            return (Object)map[original];
        }

        // Makes the GameObjects and components of the copy, not yet awake, and records old -> new.
        static GameObject CopyObject(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, asset: false, inert: true);
            go.activeSelfFlag = src.activeSelfFlag;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyFrom(src.transform);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = go.AddComponentRaw(c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in src.transform.children)
                CopyObject(child.gameObject, map, pairs).transform.AttachRaw(go.transform);
            return go;
        }

        // Copies every instance field declared below the stand-in's own base classes.
        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Component) && t != typeof(Behaviour)
                 && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v is null) return null;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            Type t = v.GetType();
            if (v is Object || v is string || t.IsPrimitive || t.IsEnum) return v; // outside objects and assets are kept
            if (v is Delegate) return null; // runtime subscribers are not copied
            if (IsUnityEvent(t)) return Activator.CreateInstance(t);
            bool userSerializable = t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
            if (t.IsValueType)
            {
                if (!userSerializable) return v;
                object box = RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, box, t, map);
                return box;
            }
            if (v is Array a && t.GetArrayRank() == 1)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
            {
                object copy = Activator.CreateInstance(t);
                map[v] = copy;
                if (v is IDictionary d)
                    foreach (DictionaryEntry e in d) ((IDictionary)copy)[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
                else
                    foreach (object e in (IList)v) ((IList)copy).Add(CopyValue(e, map));
                return copy;
            }
            if (userSerializable)
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = copy;
                CopyFields(v, copy, t, map);
                return copy;
            }
            return v;
        }

        static bool IsUnityEvent(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.Namespace == "UnityEngine.Events" && t.Name.StartsWith("UnityEvent")) return true;
            return false;
        }
    }
}
