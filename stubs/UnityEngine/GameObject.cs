// Stand-in of Unity's GameObject: a named node with components and a Transform, active flags, tags and lookups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool keepOnLoad;
		/// <summary>False for a prefab or other asset: it gets no messages and is not found in the scene.</summary>
		internal bool inScene = true;
		Transform mTransform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, typeof(Transform))
		{
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, Type transformType)
		{
			this.name = name;
			mTransform = (Transform)Cloner.CreateInstance(transformType);
			Attach(mTransform);
			PlayerLoop.Register(this);
		}

		public Transform transform
		{
			get { return mTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag { get; set; } = "Untagged";

		public int layer { get; set; }

		public bool activeSelf
		{
			get { return activeSelfFlag; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (isDestroyed || !inScene)
					return false;
				for (Transform t = mTransform; t != null; t = t.parent)
					if (!t.gameObject.activeSelfFlag)
						return false;
				return true;
			}
		}

		/// <summary>
		/// Any string is compared as given, so a tag that is not defined simply gives false here,
		/// unlike Unity, which throws for an undefined tag. The same holds for FindWithTag and
		/// FindGameObjectsWithTag below.
		/// </summary>
		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value)
				return;
			activeSelfFlag = value;
			if (value)
				PlayerLoop.Activate(this);
			else
				PlayerLoop.Deactivate(this);
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		internal void ReplaceTransform(Transform replacement)
		{
			replacement.CopyFrom(mTransform);
			Transform parent = mTransform.parent;
			List<Transform> children = new List<Transform>(mTransform.children);
			int index = parent != null ? mTransform.GetSiblingIndex() : 0;
			mTransform.Detach();
			components[components.IndexOf(mTransform)] = replacement;
			replacement.owner = this;
			mTransform.isDestroyed = true;
			mTransform = replacement;
			if (parent != null)
			{
				replacement.AttachTo(parent);
				replacement.SetSiblingIndex(index);
			}
			foreach (Transform child in children)
				child.AttachTo(replacement);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType.IsInstanceOfType(mTransform))
					return mTransform;
				ReplaceTransform((Transform)Cloner.CreateInstance(componentType));
				return mTransform;
			}
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && GetComponent(t) == null)
						AddComponent(t);
			Component c = (Component)Cloner.CreateInstance(componentType);
			Attach(c);
			if (activeInHierarchy)
				PlayerLoop.Awaken(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.isDestroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (!c.isDestroyed && c.GetType().Name == type)
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			return components.Where(c => !c.isDestroyed).OfType<T>().ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			return components.Where(c => !c.isDestroyed && type.IsInstanceOfType(c)).ToArray();
		}

		internal IEnumerable<GameObject> SelfAndDescendants()
		{
			yield return this;
			foreach (Transform child in mTransform.children.ToArray())
				foreach (GameObject go in child.gameObject.SelfAndDescendants())
					yield return go;
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentsInChildren(type, false).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return SelfAndDescendants()
				.Where(go => includeInactive || go.activeInHierarchy || !go.inScene && go.IsActiveInAsset())
				.SelectMany(go => go.GetComponents(type)).ToArray();
		}

		bool IsActiveInAsset()
		{
			for (Transform t = mTransform; t != null; t = t.parent)
				if (!t.gameObject.activeSelfFlag)
					return false;
			return true;
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = mTransform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null && (!(c is Object o) || o))
					return c;
			}
			return default(T);
		}

		/// <summary>
		/// Components are collected from this object and every parent, active or not, unlike
		/// Unity's parameterless GetComponentsInParent, which skips inactive objects.
		/// </summary>
		public T[] GetComponentsInParent<T>()
		{
			List<T> found = new List<T>();
			for (Transform t = mTransform; t != null; t = t.parent)
				found.AddRange(t.gameObject.GetComponents<T>());
			return found.ToArray();
		}

		/// <summary>Finds an active object by name, or by a path of names from a root ("Canvas/Panel").</summary>
		public static GameObject Find(string name)
		{
			// The leading slash is only stripped, and the parent of the first path part is never
			// checked. So "/Panel" matches any active Panel, unlike Unity, where a leading slash
			// requires the first name to be a root object.
			if (name.StartsWith("/"))
				name = name.Substring(1);
			string[] parts = name.Split('/');
			foreach (GameObject go in PlayerLoop.SceneObjects())
			{
				if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
					continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--)
				{
					t = t.parent;
					match = t != null && t.name == parts[i];
				}
				if (match)
					return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return PlayerLoop.SceneObjects().FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return PlayerLoop.SceneObjects().Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !c.isDestroyed)
					PlayerLoop.Invoke(mb, methodName, value);
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			foreach (GameObject go in SelfAndDescendants())
				if (go.activeInHierarchy)
					go.SendMessage(methodName, parameter);
		}
	}
}
