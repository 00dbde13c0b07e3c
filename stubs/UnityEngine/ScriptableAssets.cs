// Part of the engine stand-in: a ScriptableObject asset (such as a level's LevelData) is a ".asset" file holding
// the JSON of its serialized fields. Fields left out keep what the class's constructor gives them; a serialized
// string, list, array or [Serializable] object that is still empty then gets what Unity's deserializer gives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
	public static class ScriptableAssets
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const int MaxDepth = 8;

		/// <summary>Reads "x.asset" as the asked ScriptableObject class; null for any other file or type.</summary>
		internal static Object LoadAsset(string file, Type type)
		{
			if (Path.GetExtension(file) != ".asset" || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type))
				return null;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
			{
				if (doc.RootElement.ValueKind != JsonValueKind.Object)
					throw new FormatException("The asset " + file + " is not a JSON object of fields.");
				Object asset = (Object)Cloner.CreateInstance(type);
				Populate(asset, type, doc.RootElement, 0);
				return asset;
			}
		}

		static void Populate(object target, Type type, JsonElement fields, int depth)
		{
			foreach (JsonProperty p in fields.EnumerateObject())
			{
				FieldInfo f = FindField(type, p.Name);
				if (f == null)
					throw new FormatException(type.Name + " has no serialized field " + p.Name);
				f.SetValue(target, Convert(p.Value, f.FieldType, depth + 1));
			}
			FillEmpty(target, type, depth);
		}

		static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Fields);
				if (f != null && Cloner.IsSerialized(f))
					return f;
			}
			return null;
		}

		static object Convert(JsonElement v, Type type, int depth)
		{
			if (v.ValueKind == JsonValueKind.Null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsEnum)
				return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt64());
			if (type == typeof(string))
				return v.GetString();
			if (type == typeof(bool))
				return v.ValueKind == JsonValueKind.Number ? v.GetInt32() != 0 : v.GetBoolean();
			if (type.IsPrimitive || type == typeof(decimal))
				return System.Convert.ChangeType(v.GetDouble(), type, System.Globalization.CultureInfo.InvariantCulture);
			if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
				foreach (JsonElement item in v.EnumerateArray())
					list.Add(Convert(item, et, depth + 1));
				if (!type.IsArray)
					return list;
				Array array = Array.CreateInstance(et, list.Count);
				list.CopyTo(array, 0);
				return array;
			}
			if (typeof(Object).IsAssignableFrom(type))
				return null;
			if (v.ValueKind != JsonValueKind.Object || depth > MaxDepth)
				throw new FormatException("Can't read " + v.GetRawText() + " as " + type.Name);
			object o = NewPlain(type);
			Populate(o, type, v, depth);
			return o;
		}

		/// <summary>A plain serialized object: its parameterless constructor when it has one, else an uninitialized one, as Unity does.</summary>
		static object NewPlain(Type type)
		{
			if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null)
				return Activator.CreateInstance(type, true);
			return RuntimeHelpers.GetUninitializedObject(type);
		}

		static void FillEmpty(object target, Type type, int depth)
		{
			if (type.IsValueType)
				return;
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (!Cloner.IsSerialized(f) || f.GetValue(target) != null)
						continue;
					Type ft = f.FieldType;
					if (ft == typeof(string))
						f.SetValue(target, string.Empty);
					else if (ft.IsArray)
						f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
						f.SetValue(target, Activator.CreateInstance(ft));
					else if (ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
						&& ft.IsDefined(typeof(SerializableAttribute), false) && depth < MaxDepth)
					{
						object o = NewPlain(ft);
						FillEmpty(o, ft, depth + 1);
						f.SetValue(target, o);
					}
				}
		}
	}
}
