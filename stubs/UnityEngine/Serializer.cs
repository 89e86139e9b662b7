// Part of the stand-in for the Unity engine: Unity's serialisation rules, used to deep-copy hierarchies for Instantiate and to give new components the non-null defaults the serialiser gives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Serializer
    {
        const int MaxDepth = 10;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The fields Unity serialises: public or [SerializeField], instance, not readonly or [NonSerialized], of a serialisable type.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var cached)) return cached;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && IsSerializable(f.FieldType, true))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        static bool IsSerializable(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (allowCollection && t.IsArray && t.GetArrayRank() == 1) return IsSerializable(t.GetElementType(), false);
            if (allowCollection && IsList(t)) return IsSerializable(t.GetGenericArguments()[0], false);
            // IsPlain rejects every generic type, unlike Unity, which also serialises a field of a
            // closed generic [Serializable] type such as Wrapper<int>.
            return IsPlain(t);
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>A [Serializable] class or struct of the game's or the engine's own (not .NET's collections or delegates).</summary>
        static bool IsPlain(Type t) =>
            t.IsDefined(typeof(SerializableAttribute), false) && !t.IsArray && !t.IsGenericType && !t.IsAbstract && !t.IsInterface
            && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t);

        /// <summary>Fills null serialised fields as Unity's serialiser does: "" strings, empty arrays and lists, new plain objects.</summary>
        internal static void Normalize(object target, int depth = 0)
        {
            foreach (var f in Fields(target.GetType()))
            {
                object v = f.GetValue(target);
                if (v == null) { v = DefaultFor(f.FieldType, depth); if (v != null) f.SetValue(target, v); }
                else if (IsPlain(f.FieldType) && !f.FieldType.IsValueType && depth < MaxDepth) Normalize(v, depth + 1);
            }
        }

        static object DefaultFor(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return Activator.CreateInstance(t, true);
            if (IsPlain(t) && !t.IsValueType && depth < MaxDepth)
            {
                object o = New(t);
                Normalize(o, depth + 1);
                return o;
            }
            return null;
        }

        /// <summary>A new plain object: by its parameterless constructor (so field initialisers run), else uninitialised.</summary>
        static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);

        /// <summary>Copies a GameObject hierarchy; returns the map from each original GameObject and component to its copy.</summary>
        internal static Dictionary<Object, Object> CloneHierarchy(GameObject source, Vector3? position, Quaternion? rotation)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject root = CloneTree(source, null, map, pairs);
            root.name = source.name + "(Clone)";
            foreach (var (from, to) in pairs)
                foreach (var f in Fields(from.GetType()))
                    f.SetValue(to, CopyValue(f.FieldType, f.GetValue(from), map, 0));
            root.transform.localPosition = position ?? source.transform.position;
            root.transform.localRotation = rotation ?? source.transform.rotation;
            Engine.Wake(root);
            return map;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(original.name, bare: true) { tag = original.tag };
            copy.m_IsActive = original.m_IsActive;
            map[original] = copy;
            foreach (var c in original.components)
            {
                if (c.m_Destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            copy.transform.AttachParent(parent);
            foreach (Transform child in original.transform.children)
                CloneTree(child.gameObject, copy.transform, map, pairs);
            return copy;
        }

        static object CopyValue(Type type, object value, Dictionary<Object, Object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
                return value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value;
            if (value == null) return DefaultFor(type, depth);
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return value;
            if (value is UnityEventBase ev)
            {
                var copy = (UnityEventBase)Activator.CreateInstance(value.GetType(), true);
                copy.CopyListenersFrom(ev);
                return copy;
            }
            if (type.IsArray)
            {
                var src = (Array)value;
                var element = type.GetElementType();
                var dst = Array.CreateInstance(element, src.Length);
                for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(element, src.GetValue(i), map, depth), i);
                return dst;
            }
            if (IsList(type))
            {
                var element = type.GetGenericArguments()[0];
                var dst = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) dst.Add(CopyValue(element, item, map, depth));
                return dst;
            }
            if (type.IsValueType && type.Assembly == typeof(Object).Assembly) return value;
            if (depth >= MaxDepth) return null;
            // A plain [Serializable] class or struct: a new one of the declared type, field by field.
            object plain = type.IsValueType ? value : New(type);
            foreach (var f in Fields(type)) f.SetValue(plain, CopyValue(f.FieldType, f.GetValue(value), map, depth + 1));
            return plain;
        }
    }
}
