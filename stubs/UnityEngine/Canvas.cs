// Stand-in of Unity's Canvas and CanvasGroup: sorting values, a root canvas sized by the screen, and a group's alpha, interactable and blocksRaycasts.
using UnityEngine.UI;

namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		[SerializeField]
		bool m_OverrideSorting;
		[SerializeField]
		string m_SortingLayerName = "Default";
		[SerializeField]
		int m_SortingOrder;

		public bool overrideSorting
		{
			get { return m_OverrideSorting; }
			set { m_OverrideSorting = value; }
		}

		public string sortingLayerName
		{
			get { return m_SortingLayerName; }
			set { m_SortingLayerName = value; }
		}

		public int sortingOrder
		{
			get { return m_SortingOrder; }
			set { m_SortingOrder = value; }
		}

		/// <summary>
		/// Size of a root canvas: the screen, divided by the scale of a CanvasScaler on the canvas (taken as
		/// "scale with screen size": the reference resolution matched by width or height).
		/// </summary>
		internal Vector2 RootSize()
		{
			Vector2 screen = new Vector2(Screen.width, Screen.height);
			CanvasScaler scaler = GetComponent<CanvasScaler>();
			if (scaler == null)
				return screen;
			float scale = scaler.ScaleFor(screen);
			return scale > 0f ? screen / scale : screen;
		}
	}

	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField]
		float m_Alpha = 1f;
		[SerializeField]
		bool m_Interactable = true;
		[SerializeField]
		bool m_BlocksRaycasts = true;

		public float alpha
		{
			get { return m_Alpha; }
			set { m_Alpha = Mathf.Clamp01(value); }
		}

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public bool blocksRaycasts
		{
			get { return m_BlocksRaycasts; }
			set { m_BlocksRaycasts = value; }
		}

		/// <summary>False when an enabled group on the object or its parents switches the given flag off.</summary>
		internal static bool Allows(GameObject go, bool interaction)
		{
			for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
				foreach (CanvasGroup g in t.gameObject.GetComponents<CanvasGroup>())
					if (g.enabled && !(interaction ? g.m_Interactable : g.m_BlocksRaycasts))
						return false;
			return true;
		}
	}
}
