// Stand-in of Unity's UI layout groups, ContentSizeFitter, CanvasScaler and GraphicRaycaster: they hold their settings; children are not moved.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour
	{
		[SerializeField]
		protected RectOffset m_Padding = new RectOffset();

		public RectOffset padding
		{
			get { return m_Padding; }
			set { m_Padding = value ?? new RectOffset(); }
		}
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		[SerializeField]
		protected float m_Spacing;

		public float spacing
		{
			get { return m_Spacing; }
			set { m_Spacing = value; }
		}
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public enum Constraint
		{
			Flexible = 0,
			FixedColumnCount = 1,
			FixedRowCount = 2,
		}

		[SerializeField]
		protected Vector2 m_CellSize = new Vector2(100f, 100f);
		[SerializeField]
		protected Vector2 m_Spacing = Vector2.zero;
		[SerializeField]
		protected Constraint m_Constraint = Constraint.Flexible;
		[SerializeField]
		protected int m_ConstraintCount = 2;

		public Vector2 cellSize
		{
			get { return m_CellSize; }
			set { m_CellSize = value; }
		}

		public Vector2 spacing
		{
			get { return m_Spacing; }
			set { m_Spacing = value; }
		}

		public Constraint constraint
		{
			get { return m_Constraint; }
			set { m_Constraint = value; }
		}

		public int constraintCount
		{
			get { return m_ConstraintCount; }
			set { m_ConstraintCount = Mathf.Max(1, value); }
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class ContentSizeFitter : UIBehaviour
	{
		public enum FitMode
		{
			Unconstrained = 0,
			MinSize = 1,
			PreferredSize = 2,
		}

		[SerializeField]
		protected FitMode m_HorizontalFit = FitMode.Unconstrained;
		[SerializeField]
		protected FitMode m_VerticalFit = FitMode.Unconstrained;

		public FitMode horizontalFit
		{
			get { return m_HorizontalFit; }
			set { m_HorizontalFit = value; }
		}

		public FitMode verticalFit
		{
			get { return m_VerticalFit; }
			set { m_VerticalFit = value; }
		}
	}

	/// <summary>Scales a root canvas with the screen: the reference resolution matched by width (0) or height (1).</summary>
	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : UIBehaviour
	{
		[SerializeField]
		protected Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
		[SerializeField]
		protected float m_MatchWidthOrHeight;

		public Vector2 referenceResolution
		{
			get { return m_ReferenceResolution; }
			set { m_ReferenceResolution = value; }
		}

		public float matchWidthOrHeight
		{
			get { return m_MatchWidthOrHeight; }
			set { m_MatchWidthOrHeight = value; }
		}

		/// <summary>Scale of the canvas on a screen of the given size (screen pixels per canvas unit).</summary>
		internal float ScaleFor(Vector2 screen)
		{
			// This stub has no scale mode and always scales with the screen size, while Unity's
			// CanvasScaler defaults to a constant pixel size and scales this way only in its Scale
			// With Screen Size mode with Match Width Or Height.
			if (m_ReferenceResolution.x <= 0f || m_ReferenceResolution.y <= 0f)
				return 1f;
			float logWidth = Mathf.Log(screen.x / m_ReferenceResolution.x, 2f);
			float logHeight = Mathf.Log(screen.y / m_ReferenceResolution.y, 2f);
			return Mathf.Pow(2f, Mathf.Lerp(logWidth, logHeight, m_MatchWidthOrHeight));
		}
	}

	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : BaseRaycaster
	{
	}
}
