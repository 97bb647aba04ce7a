// Stand-in for the Unity engine's serializer: the defaults a serialized field gets when a
// component is added ("" for strings, empty arrays and lists, new instances of
// [Serializable] classes), and the field copy Instantiate makes, with references into the
// copied hierarchy pointed at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        public static FieldInfo[] Fields(Type type)
        {
            if (cache.TryGetValue(type, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((fi.IsPublic || fi.IsDefined(typeof(SerializeField))) && !fi.IsInitOnly && !fi.IsNotSerialized && Serializable(fi.FieldType))
                        list.Add(fi);
            return cache[type] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            // Nested containers such as List<int>[] or List<int[]> pass here, though Unity
            // serializes neither.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsData(t) || (t.IsValueType && t.Namespace == "UnityEngine");
        }

        static bool IsData(Type t)
        {
            // A user-defined [Serializable] struct has no parameterless constructor for
            // GetConstructor to find, so this stub never treats one outside the UnityEngine
            // namespace as serializable; Unity serializes such structs.
            return !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsPrimitive && !t.IsEnum
                && t != typeof(string) && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                && (t.Namespace == null || t.Namespace.StartsWith("UnityEngine") || t.Assembly != typeof(object).Assembly);
        }

        /// <summary>Gives the serialized fields of obj Unity's defaults where they are null.</summary>
        public static void InitFields(object obj) { InitFields(obj, 0); }
        static void InitFields(object obj, int depth)
        {
            // Nesting stops at depth 7 in this stub, whereas Unity's serializer goes to a depth
            // limit of 10.
            if (depth > 7) return;
            foreach (var f in Fields(obj.GetType()))
            {
                if (f.GetValue(obj) != null) { if (IsData(f.FieldType) && !f.FieldType.IsValueType) InitArrayElements(f.GetValue(obj), depth); else if (f.FieldType.IsArray) InitArrayElements(f.GetValue(obj), depth); continue; }
                var v = Default(f.FieldType, depth);
                if (v != null) f.SetValue(obj, v);
            }
        }
        static void InitArrayElements(object value, int depth)
        {
            if (value is Array a && IsData(a.GetType().GetElementType()))
                for (int i = 0; i < a.Length; i++) { if (a.GetValue(i) == null) a.SetValue(Default(a.GetType().GetElementType(), depth), i); else InitFields(a.GetValue(i), depth + 1); }
            else if (value != null && IsData(value.GetType())) InitFields(value, depth + 1);
        }

        static object Default(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (IsData(t) && !t.IsValueType && depth < 7)
            {
                var o = Activator.CreateInstance(t, true);
                InitFields(o, depth + 1);
                return o;
            }
            return null;
        }

        /// <summary>Makes n new elements of a serialized data class, with Unity's defaults.</summary>
        public static T[] NewArray<T>(int n) where T : class
        {
            var a = new T[n];
            for (int i = 0; i < n; i++) { a[i] = (T)Activator.CreateInstance(typeof(T), true); InitFields(a[i]); }
            return a;
        }

        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map));
        }

        static object Copy(object v, Type declared, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (v is Array a)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), t.GetElementType(), map), i);
                return n;
            }
            if (v is IList list && t.IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var e in list) n.Add(Copy(e, t.GetGenericArguments()[0], map));
                return n;
            }
            if (IsData(t))
            {
                var n = Activator.CreateInstance(t, true);
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }

        internal static Object CloneAsset(Object original)
        {
            // MemberwiseClone copies fields shallowly, so the clone shares arrays, lists and
            // nested objects with the original; Unity's Instantiate of an asset copies serialized
            // data into new instances.
            var m = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            var c = (Object)m.Invoke(original, null);
            c.name = original.name + "(Clone)";
            return c;
        }
    }
}
