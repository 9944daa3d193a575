// Stand-in for what Unity's serializer does to a script's fields: no null [Serializable] objects or arrays
// after a load, and Instantiate copying the serialized fields with references inside the copy pointed at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Deserializer
	{
		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Serializable(f.FieldType))
						yield return f;
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			// A jagged array or a list of lists passes this check, because the element type is
			// checked in the same way. Unity's serializer does not serialize such nested types, so
			// this stub fills and copies fields that Unity would leave out.
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(t.GetGenericArguments()[0]);
			if (t.IsValueType)
				return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static bool IsPlainClass(Type t)
		{
			return t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsArray
				&& !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
		}

		// Null strings, arrays and lists become empty, null [Serializable] objects (and array elements) get made.
		internal static void FillDefaults(object target)
		{
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				object v = f.GetValue(target);
				Type t = f.FieldType;
				if (v == null && t == typeof(string))
					f.SetValue(target, "");
				else if (v == null && t.IsArray)
					f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (v == null && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
					f.SetValue(target, Activator.CreateInstance(t));
				else if (v == null && IsPlainClass(t))
				{
					v = Activator.CreateInstance(t, true);
					FillDefaults(v);
					f.SetValue(target, v);
				}
				else if (v is Array && IsPlainClass(t.GetElementType()))
				{
					Array a = (Array)v;
					for (int i = 0; i < a.Length; i++)
					{
						if (a.GetValue(i) == null)
							a.SetValue(Activator.CreateInstance(t.GetElementType(), true), i);
						FillDefaults(a.GetValue(i));
					}
				}
				else if (v != null && IsPlainClass(t))
					FillDefaults(v);
			}
		}

		// Instantiate: scripts get their serialized fields; engine components get their Object references remapped.
		internal static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
		{
			if (copy is MonoBehaviour)
			{
				foreach (FieldInfo f in SerializedFields(copy.GetType()))
					f.SetValue(copy, Copy(f.GetValue(source), map));
				return;
			}
			for (Type t = copy.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (typeof(Object).IsAssignableFrom(f.FieldType) && f.Name != "parentTransform")
						f.SetValue(copy, Copy(f.GetValue(copy), map));
		}

		static object Copy(object v, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType)
				return v;
			Object o = v as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++)
					a.SetValue(Copy(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in (IList)v)
					list.Add(Copy(item, map));
				return list;
			}
			object copy = Activator.CreateInstance(v.GetType(), true);
			foreach (FieldInfo f in SerializedFields(v.GetType()))
				f.SetValue(copy, Copy(f.GetValue(v), map));
			return copy;
		}
	}
}
