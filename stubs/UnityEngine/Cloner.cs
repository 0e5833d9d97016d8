// Stands in for the Unity engine's serialization copy used by Instantiate: public and [SerializeField]
// fields of the whole class chain; arrays and List<T> become new collections; [Serializable] classes are
// copied member-wise; references to objects inside the cloned hierarchy point to their clones.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			CopyFields(src, dst, map, 0);
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
				&& t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					// a delegate is copied (as the same reference) only when marked [SerializeField]
					if (!Copied(f.FieldType) && !(typeof(Delegate).IsAssignableFrom(f.FieldType) && f.IsDefined(typeof(SerializeField), false))) continue;
					f.SetValue(dst, Copy(f.GetValue(src), map, depth));
				}
			}
		}

		static bool Copied(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Copied(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copied(t.GetGenericArguments()[0]);
			return IsPlainSerializable(t) || t.Namespace == "UnityEngine";
		}

		static bool IsPlainSerializable(Type t)
		{
			return t.IsClass && !t.IsAbstract && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t)
				&& (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			// A null field stays null in the clone here, while Unity fills a null field of a plain
			// [Serializable] class with a new instance.
			if (v == null) return null;
			if (v is Object o)
			{
				Object m;
				return map.TryGetValue(o, out m) ? m : o;
			}
			if (v is Array a)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth), i);
				return n;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(Copy(e, map, depth));
				return n;
			}
			if (depth < 7 && IsPlainSerializable(t))
			{
				object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, n, map, depth + 1);
				return n;
			}
			// Other reference types, such as AnimationCurve, come back as the same instance, so
			// source and clone share them, while Unity gives the clone its own copy.
			return v;
		}
	}
}
