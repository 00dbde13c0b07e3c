// Stand-in of Unity's RectTransform: a Transform with anchors, pivot and size, from which rect and anchoredPosition (kept in the local position) follow.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		[SerializeField]
		Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		[SerializeField]
		Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		[SerializeField]
		Vector2 m_SizeDelta = new Vector2(100f, 100f);
		[SerializeField]
		Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		RectTransform()
		{
		}

		internal override void CopyFrom(Transform other)
		{
			base.CopyFrom(other);
			RectTransform r = other as RectTransform;
			if (r == null)
				return;
			m_AnchorMin = r.m_AnchorMin;
			m_AnchorMax = r.m_AnchorMax;
			m_SizeDelta = r.m_SizeDelta;
			m_Pivot = r.m_Pivot;
		}

		public Vector2 anchorMin
		{
			get { return m_AnchorMin; }
			set { m_AnchorMin = value; }
		}

		public Vector2 anchorMax
		{
			get { return m_AnchorMax; }
			set { m_AnchorMax = value; }
		}

		public Vector2 pivot
		{
			get { return m_Pivot; }
			set { m_Pivot = value; }
		}

		public Vector2 sizeDelta
		{
			get
			{
				Vector2 size;
				return DrivenRootSize(out size) ? size : m_SizeDelta;
			}
			set { m_SizeDelta = value; }
		}

		/// <summary>The pivot's position relative to the anchors' reference point in the parent's rect.</summary>
		public Vector2 anchoredPosition
		{
			get
			{
				Vector3 p = localPosition;
				Vector2 reference = AnchorReference();
				return new Vector2(p.x - reference.x, p.y - reference.y);
			}
			set
			{
				Vector2 reference = AnchorReference();
				localPosition = new Vector3(reference.x + value.x, reference.y + value.y, localPosition.z);
			}
		}

		/// <summary>Lower left corner relative to the lower left anchor.</summary>
		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(sizeDelta, m_Pivot); }
			set
			{
				Vector2 max = offsetMax;
				m_SizeDelta = max - value;
				anchoredPosition = value + Vector2.Scale(m_SizeDelta, m_Pivot);
			}
		}

		/// <summary>Upper right corner relative to the upper right anchor.</summary>
		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - m_Pivot); }
			set
			{
				Vector2 min = offsetMin;
				m_SizeDelta = value - min;
				anchoredPosition = min + Vector2.Scale(m_SizeDelta, m_Pivot);
			}
		}

		/// <summary>The rectangle in local space: its size comes from the parent's rect, the anchors and sizeDelta.</summary>
		public Rect rect
		{
			get
			{
				Vector2 size;
				if (!DrivenRootSize(out size))
				{
					Rect p = ParentRect();
					size = new Vector2(p.width * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x,
						p.height * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y);
				}
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		Rect ParentRect()
		{
			RectTransform p = parent as RectTransform;
			return p != null ? p.rect : new Rect(0f, 0f, 0f, 0f);
		}

		Vector2 AnchorReference()
		{
			Rect p = ParentRect();
			float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
			float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
			return new Vector2(p.x + p.width * ax, p.y + p.height * ay);
		}

		/// <summary>A root canvas is sized by the screen, as Unity drives it (see Canvas).</summary>
		bool DrivenRootSize(out Vector2 size)
		{
			size = Vector2.zero;
			if (owner == null || parent is RectTransform)
				return false;
			Canvas canvas = owner.GetComponent<Canvas>();
			if (canvas == null)
				return false;
			size = canvas.RootSize();
			return true;
		}
	}
}
