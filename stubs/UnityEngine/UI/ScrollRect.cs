// Stand-in of Unity's ScrollRect: a drag moves the content on the allowed axes; the normalized position is read off the content's place in the view.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		[SerializeField]
		RectTransform m_Content;
		[SerializeField]
		bool m_Horizontal = true;
		[SerializeField]
		bool m_Vertical = true;
		[SerializeField]
		float m_ScrollSensitivity = 1f;
		[SerializeField]
		ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		bool m_Dragging;
		Vector2 m_PointerStart;
		Vector2 m_ContentStart;

		public RectTransform content
		{
			get { return m_Content; }
			set { m_Content = value; }
		}

		public bool horizontal
		{
			get { return m_Horizontal; }
			set { m_Horizontal = value; }
		}

		public bool vertical
		{
			get { return m_Vertical; }
			set { m_Vertical = value; }
		}

		public float scrollSensitivity
		{
			get { return m_ScrollSensitivity; }
			set { m_ScrollSensitivity = value; }
		}

		public ScrollRectEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		public Vector2 normalizedPosition
		{
			get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
			set
			{
				SetNormalized(value.x, 0);
				SetNormalized(value.y, 1);
			}
		}

		/// <summary>0 when the content's left edge is at the view's, 1 when its right edge is.</summary>
		public float horizontalNormalizedPosition
		{
			get { return GetNormalized(0); }
			set { SetNormalized(value, 0); }
		}

		/// <summary>0 when the content's bottom edge is at the view's, 1 when its top edge is.</summary>
		public float verticalNormalizedPosition
		{
			get { return GetNormalized(1); }
			set { SetNormalized(value, 1); }
		}

		RectTransform viewRect
		{
			get { return transform as RectTransform; }
		}

		/// <summary>The content's rectangle in the view's space along an axis: its lower edge and its size.</summary>
		bool ContentSpan(int axis, out float min, out float size)
		{
			min = 0f;
			size = 0f;
			if (m_Content == null || viewRect == null)
				return false;
			Rect r = m_Content.rect;
			Vector3 a = transform.InverseTransformPoint(m_Content.TransformPoint(new Vector3(r.xMin, r.yMin, 0f)));
			Vector3 b = transform.InverseTransformPoint(m_Content.TransformPoint(new Vector3(r.xMax, r.yMax, 0f)));
			float lo = axis == 0 ? a.x : a.y;
			float hi = axis == 0 ? b.x : b.y;
			min = Math.Min(lo, hi);
			size = Math.Abs(hi - lo);
			return true;
		}

		float GetNormalized(int axis)
		{
			float contentMin, contentSize;
			if (!ContentSpan(axis, out contentMin, out contentSize))
				return 0f;
			Rect view = viewRect.rect;
			float viewMin = axis == 0 ? view.xMin : view.yMin;
			float hidden = contentSize - (axis == 0 ? view.width : view.height);
			if (hidden <= 0f)
				return viewMin > contentMin + 0.001f ? 1f : 0f;
			return (viewMin - contentMin) / hidden;
		}

		void SetNormalized(float value, int axis)
		{
			float contentMin, contentSize;
			if (!ContentSpan(axis, out contentMin, out contentSize))
				return;
			Rect view = viewRect.rect;
			float viewMin = axis == 0 ? view.xMin : view.yMin;
			float hidden = contentSize - (axis == 0 ? view.width : view.height);
			float offset = viewMin - value * hidden - contentMin;
			if (Mathf.Abs(offset) < 0.0001f)
				return;
			Vector3 move = transform.TransformVector(axis == 0 ? new Vector3(offset, 0f, 0f) : new Vector3(0f, offset, 0f));
			if (m_Content.parent != null)
				move = m_Content.parent.InverseTransformVector(move);
			m_Content.localPosition += move;
			m_OnValueChanged.Invoke(normalizedPosition);
		}

		void MoveContentTo(Vector2 anchored)
		{
			if (!m_Horizontal)
				anchored.x = m_Content.anchoredPosition.x;
			if (!m_Vertical)
				anchored.y = m_Content.anchoredPosition.y;
			// The content goes exactly where asked: Unity's default elastic return and inertia are
			// absent, so it can be dragged past the view's edges and it stops at once.
			if (anchored == m_Content.anchoredPosition)
				return;
			m_Content.anchoredPosition = anchored;
			m_OnValueChanged.Invoke(normalizedPosition);
		}

		public virtual void OnInitializePotentialDrag(PointerEventData eventData)
		{
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
				return;
			m_Dragging = true;
			m_PointerStart = eventData.position;
			m_ContentStart = m_Content.anchoredPosition;
		}

		/// <summary>Moves the content by the pointer's travel since the drag began (screen pixels taken as canvas units).</summary>
		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
				return;
			MoveContentTo(m_ContentStart + (eventData.position - m_PointerStart));
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
				return;
			m_Dragging = false;
		}

		public virtual void OnScroll(PointerEventData data)
		{
			if (!IsActive() || m_Content == null)
				return;
			Vector2 delta = data.scrollDelta;
			delta.y *= -1f;
			// Unlike Unity, the wheel delta is not turned onto the only allowed axis, so on a
			// horizontal-only view a vertical wheel is dropped by MoveContentTo instead of moving
			// the content sideways.
			MoveContentTo(m_Content.anchoredPosition + delta * m_ScrollSensitivity);
		}

		protected override void OnDisable()
		{
			m_Dragging = false;
			base.OnDisable();
		}
	}
}
