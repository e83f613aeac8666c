// Stand-in for UnityEngine: Object, the base of everything the engine owns; Instantiate clones like Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        internal bool destroyed;

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go)
            {
                return CloneHierarchy(go, null);
            }
            if (original is Component c)
            {
                var map = new Dictionary<object, object>();
                CloneHierarchy(c.gameObject, map);
                return (Object)map[c];
            }
            var copy = (Object)original.MemberwiseClone();
            copy.destroyed = false;
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = Instantiate(original);
            var t = copy is GameObject g ? g.transform : ((Component)copy).transform;
            // The pose is set after the clone has awoken, so Awake sees the original's transform,
            // while in Unity Awake already sees the given pose.
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Destruction happens at once here, while Unity defers it to the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.DestroyAll();
            }
            else if (obj is Component c)
            {
                c.gameObject.RemoveComponent(c);
            }
            else if (obj != null)
            {
                obj.destroyed = true;
            }
        }

        /// <summary>
        /// This does nothing here, while Unity keeps the object across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        // Unity compares a destroyed object equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        private static GameObject CloneHierarchy(GameObject original, Dictionary<object, object> map)
        {
            map = map ?? new Dictionary<object, object>();
            var clone = CloneObject(original, null, map);
            clone.name = original.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Value is Component comp && !(comp is Transform))
                {
                    CopySerializedFields(pair.Key, comp, map);
                }
            }
            clone.AwakeHierarchy();
            return clone;
        }

        private static GameObject CloneObject(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var clone = new GameObject(original.name, false);
            map[original] = clone;
            map[original.transform] = clone.transform;
            clone.activeSelf = original.activeSelf;
            clone.layer = original.layer;
            clone.transform.CopyLocal(original.transform, parent);
            foreach (var comp in original.components)
            {
                if (comp is Transform)
                {
                    continue;
                }
                var copy = (Component)Activator.CreateInstance(comp.GetType(), true);
                map[comp] = copy;
                clone.Attach(copy);
            }
            foreach (var child in original.transform.children.ToArray())
            {
                CloneObject(child.gameObject, clone.transform, map);
            }
            return clone;
        }

        // Copies what Unity serializes: public or [SerializeField] fields of serializable types.
        private static void CopySerializedFields(object from, object to, Dictionary<object, object> map)
        {
            for (var type = from.GetType(); type != null && type != typeof(Component); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly;
                    if (serialized && IsSerializable(f.FieldType))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsArray)
            {
                return IsSerializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(t.GetGenericArguments()[0]);
            }
            // Any struct passes here, while Unity serializes only its own struct types and those
            // marked [Serializable].
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out var mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            // Instances of [Serializable] classes come back as they are, so the original and the
            // clone share them, while Unity copies such fields by value.
            return value;
        }
    }
}
