// Stand-in for Unity's Instantiate: clones a hierarchy, copying serialized fields the way Unity's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags c_Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject;
            if (original is Component)
            {
                source = ((Component)original).gameObject;
            }
            if (ReferenceEquals(source, null))
            {
                Object copy = (Object)NewInstance(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            Transform from = source.transform;
            root.transform.SetLocal(placed ? position : from.position, placed ? rotation : from.rotation, from.localScale);
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map, 0);
                }
            }
            Runtime.Refresh(root);
            return original is Component ? (Object)map[original] : root;
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelfRaw = source.activeSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    Component n = (Component)NewInstance(c.GetType());
                    copy.Attach(n);
                    map[c] = n;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParentRaw(copy.transform);
                childCopy.transform.SetLocal(child.localPosition, child.localRotation, child.localScale);
            }
            return copy;
        }

        // Runs the parameterless constructor (field initializers) or, when there is none, leaves the object uninitialized.
        internal static object NewInstance(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        // Public and [SerializeField] fields, not [NonSerialized], readonly or of a type Unity does not serialize.
        static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(c_Fields))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    object value;
                    if (TryCopy(f.GetValue(source), f.FieldType, map, depth, out value))
                    {
                        f.SetValue(target, value);
                    }
                }
            }
        }

        static bool TryCopy(object value, Type type, Dictionary<object, object> map, int depth, out object result)
        {
            result = value;
            if (typeof(Object).IsAssignableFrom(type))
            {
                object mapped;
                if (value != null && map.TryGetValue(value, out mapped))
                {
                    result = mapped;
                }
                return true;
            }
            if (type.IsValueType || type == typeof(string))
            {
                return true;
            }
            // Unity's serializer does not copy delegate fields, so Instantiate there does not
            // carry them over; this stub copies them and rebinds targets that lie inside the
            // cloned hierarchy.
            if (typeof(Delegate).IsAssignableFrom(type))
            {
                result = Rebind((Delegate)value, map);
                return true;
            }
            if (!IsSerializable(type) || depth > 10)
            {
                return false;
            }
            // A null field of a serializable class, array or list stays null in the clone, while
            // Unity's serializer gives a new default instance for a class and an empty array or
            // list for a collection.
            if (value == null)
            {
                return true;
            }
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                Array from = (Array)value;
                Array array = Array.CreateInstance(element, from.Length);
                for (int i = 0; i < from.Length; i++)
                {
                    object item;
                    if (TryCopy(from.GetValue(i), element, map, depth + 1, out item))
                    {
                        array.SetValue(item, i);
                    }
                }
                result = array;
                return true;
            }
            if (IsList(type))
            {
                Type element = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object from in (IList)value)
                {
                    object item;
                    TryCopy(from, element, map, depth + 1, out item);
                    list.Add(item);
                }
                result = list;
                return true;
            }
            object copy = NewInstance(type);
            CopyFields(value, copy, map, depth + 1);
            result = copy;
            return true;
        }

        static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        static bool IsSerializable(Type type)
        {
            if (typeof(Object).IsAssignableFrom(type) || type.IsValueType || type == typeof(string))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
            }
            if (IsList(type))
            {
                return IsSerializable(type.GetGenericArguments()[0]);
            }
            if (type.IsAbstract || type.IsInterface || (type.Namespace != null && type.Namespace.StartsWith("System")))
            {
                return false;
            }
            return type.IsDefined(typeof(SerializableAttribute), false);
        }

        // A serialized delegate whose target is in the cloned hierarchy calls the clone.
        static Delegate Rebind(Delegate value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            Delegate result = null;
            foreach (Delegate part in value.GetInvocationList())
            {
                object target;
                Delegate bound = part;
                if (part.Target != null && map.TryGetValue(part.Target, out target))
                {
                    bound = Delegate.CreateDelegate(part.GetType(), target, part.Method);
                }
                result = Delegate.Combine(result, bound);
            }
            return result;
        }
    }
}
