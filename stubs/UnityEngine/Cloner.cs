// Part of the engine stand-in: copies objects the way Unity's Instantiate does, field by serialized field.
// References that point inside the copied hierarchy are remapped to the copy; all others are kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>True for a field that Unity would serialize: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
		public static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0)
				return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		public static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (IsSerialized(f))
						yield return f;
		}

		internal static GameObject CloneHierarchy(GameObject source, out Dictionary<Object, Object> map)
		{
			map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<(Component from, Component to)> pairs = new List<(Component, Component)>();
			GameObject clone = CopyObjects(source, null, map, pairs);
			foreach ((Component from, Component to) in pairs)
				CopyFields(from, to, from.GetType(), map);
			return clone;
		}

		static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			GameObject go = new GameObject(source.name, source.transform.GetType());
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelfFlag = source.activeSelfFlag;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.CopyFrom(source.transform);
			if (parent != null)
				go.transform.AttachTo(parent);
			foreach (Component c in source.components)
			{
				if (c is Transform)
					continue;
				Component copy = (Component)CreateInstance(c.GetType());
				go.Attach(copy);
				map[c] = copy;
				pairs.Add((c, copy));
			}
			pairs.Add((source.transform, go.transform));
			foreach (Transform child in source.transform.children)
				CopyObjects(child.gameObject, go.transform, map, pairs);
			return go;
		}

		internal static object CreateInstance(Type type)
		{
			return Activator.CreateInstance(type, true);
		}

		internal static Object CloneAsset(Object original)
		{
			Object copy = (Object)CreateInstance(original.GetType());
			CopyFields(original, copy, original.GetType(), new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
			return copy;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(type))
			{
				object value = f.GetValue(from);
				if (TryConvert(value, f.FieldType, map, out object converted))
					f.SetValue(to, converted);
			}
			if (from is Behaviour b)
				((Behaviour)to).enabledFlag = b.enabledFlag;
		}

		static bool TryConvert(object value, Type type, Dictionary<Object, Object> map, out object result)
		{
			result = value;
			// A null reference stays null here; Unity's Instantiate turns a null field of a
			// serializable class, list or array into a new empty one, as its serializer stores no
			// null for them.
			if (value == null)
				return true;
			if (value is Object o)
			{
				if (map.TryGetValue(o, out Object mapped))
					result = mapped;
				return true;
			}
			Type vt = value.GetType();
			if (vt.IsPrimitive || vt.IsEnum || value is string || value is decimal)
				return true;
			if (value is Array array)
			{
				Type et = vt.GetElementType();
				Array copy = Array.CreateInstance(et, array.Length);
				for (int i = 0; i < array.Length; i++)
					if (TryConvert(array.GetValue(i), et, map, out object e))
						copy.SetValue(e, i);
				result = copy;
				return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = vt.GetGenericArguments()[0];
				IList copy = (IList)Activator.CreateInstance(vt);
				foreach (object item in (IList)value)
					copy.Add(TryConvert(item, et, map, out object e) ? e : null);
				result = copy;
				return true;
			}
			if (vt.IsValueType)
			{
				// A custom struct without [Serializable] keeps its value here, while Unity does
				// not serialize such a field, so its Instantiate copy keeps what the new object's
				// constructor set.
				if (vt.Namespace == "UnityEngine" || !vt.IsDefined(typeof(SerializableAttribute), false))
					return true;
			}
			else if (!vt.IsDefined(typeof(SerializableAttribute), false) || typeof(Delegate).IsAssignableFrom(vt))
				return false;
			object clone = vt.IsValueType ? value : RuntimeHelpers.GetUninitializedObject(vt);
			if (!vt.IsValueType && vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null)
				clone = CreateInstance(vt);
			// Nesting has no depth limit here; Unity's serializer stops at ten levels.
			foreach (FieldInfo f in SerializedFieldsOfPlain(vt))
				if (TryConvert(f.GetValue(value), f.FieldType, map, out object e))
					f.SetValue(clone, e);
			result = clone;
			return true;
		}

		static IEnumerable<FieldInfo> SerializedFieldsOfPlain(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (IsSerialized(f))
						yield return f;
		}
	}
}
