// Stands in for the Unity engine (UnityEngine.Object): identity, the destroyed-equals-null rule, Destroy, Instantiate, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        readonly int _id = System.Threading.Interlocked.Increment(ref s_nextId);
        string _name = "";
        internal bool destroyed;

        public virtual string name { get => _name; set => _name = value ?? ""; }

        public int GetInstanceID() => _id;

        static bool IsNull(Object o) => o is null || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode() => _id;

        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        // Destroy happens at the end of the frame (or after t seconds), as in Unity.
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            PlayerLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            PlayerLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in GameObject.live.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        public static Object Instantiate(Object original) => Clone(original, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, (position, rotation));

        // The clone is placed (under parent, or at position) before it wakes, as in Unity.
        static Object Clone(Object original, Transform parent, (Vector3 position, Quaternion rotation)? place = null)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(srcGo, map);
            root.name = srcGo.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            if (parent != null) root.transform.SetParent(parent, false);
            if (place.HasValue) { root.transform.position = place.Value.position; root.transform.rotation = place.Value.rotation; }
            foreach (var pair in map)
                if (pair.Value is GameObject g) { GameObject.live.Add(g); g.inScene = true; }
            root.RefreshActive();
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false);
            go.layer = src.layer;
            go.tag = src.tag;
            go.activeSelfRaw = src.activeSelf;
            Transform s = src.transform, d = go.transform;
            d.localPosition = s.localPosition; d.localRotation = s.localRotation; d.localScale = s.localScale;
            map[src] = go;
            map[s] = d;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in s.children)
                CloneTree(child.gameObject, map).transform.SetParentRaw(d);
            return go;
        }

        // Copies what Unity would serialize: public or [SerializeField] instance fields of script classes
        // and the state of the engine's own components, re-pointing references into the cloned hierarchy;
        // lists and arrays are copied, not shared.
        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst).enabled = b.enabled;
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engineState = t.Assembly == typeof(Object).Assembly && !f.IsInitOnly;
                    // A public field of any type, even a Dictionary or a delegate, is copied here,
                    // and an object of a plain [Serializable] class stays shared by reference with
                    // the original. Unity skips fields of types it can't serialize and gives the
                    // clone its own copy of a serializable class's fields.
                    bool serialized = !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
                    if (engineState || serialized) f.SetValue(dst, Remap(f.GetValue(src), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return o is not null && map.TryGetValue(o, out Object c) ? c : value;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    /// <summary>
    /// This derives from Attribute directly, where Unity's RangeAttribute derives from
    /// PropertyAttribute, so a lookup for PropertyAttribute won't find it in this stub.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
