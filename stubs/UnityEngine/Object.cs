// Stand-in of Unity's Object: identity, "destroyed equals null", Destroy at the end of the frame,
// DontDestroyOnLoad, Instantiate (clones a hierarchy with its serialized field values) and FindObjectOfType.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceId;
		readonly int instanceId = --nextInstanceId;
		string objectName = string.Empty;
		internal bool isDestroyed;

		/// <summary>
		/// The name of a destroyed object can still be read and set here, whereas Unity throws a
		/// MissingReferenceException.
		/// </summary>
		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null && !(other is Object))
				return false;
			return this == o;
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.isDestroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
				return;
			PlayerLoop.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj))
				return;
			PlayerLoop.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original, null, false);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent, false);
		}

		public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
		{
			return (T)Instantiate((Object)original, parent, instantiateInWorldSpace);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T clone = (T)Instantiate((Object)original, null, false);
			Transform t = (clone as GameObject)?.transform ?? (clone as Component)?.transform;
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return clone;
		}

		public static Object Instantiate(Object original)
		{
			return Instantiate(original, null, false);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return Instantiate(original, parent, false);
		}

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceObject = original as GameObject ?? (original as Component)?.gameObject;
			if (sourceObject == null)
			{
				Object copy = Cloner.CloneAsset(original);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject clone = Cloner.CloneHierarchy(sourceObject, out Dictionary<Object, Object> map);
			clone.name = sourceObject.name + "(Clone)";
			if (parent != null)
				clone.transform.SetParent(parent, instantiateInWorldSpace);
			PlayerLoop.Activate(clone);
			return map[original];
		}

		public static Object FindObjectOfType(Type type)
		{
			return PlayerLoop.FindObjects(type).FirstOrDefault();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return PlayerLoop.FindObjects(type).ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return PlayerLoop.FindObjects(typeof(T)).Cast<T>().ToArray();
		}
	}
}
