// Stand-in of Unity's Sprite: a rectangle of a texture with a pivot; a blank one (no texture) stands in for missing art.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		[SerializeField]
		Texture2D m_Texture;
		[SerializeField]
		Rect m_Rect = new Rect(0f, 0f, 100f, 100f);
		[SerializeField]
		Vector2 m_Pivot = new Vector2(50f, 50f);
		[SerializeField]
		float m_PixelsPerUnit = 100f;

		/// <summary>A blank sprite of 100 x 100 pixels without a texture.</summary>
		public Sprite()
		{
		}

		/// <summary>A sprite showing the given rectangle of the texture; pivot is relative to the rectangle (0..1).</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite sprite = new Sprite();
			sprite.m_Texture = texture;
			sprite.m_Rect = rect;
			sprite.m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			sprite.m_PixelsPerUnit = pixelsPerUnit;
			return sprite;
		}

		public Texture2D texture
		{
			get { return m_Texture; }
		}

		public Rect rect
		{
			get { return m_Rect; }
		}

		/// <summary>The pivot in pixels from the rectangle's lower left corner.</summary>
		public Vector2 pivot
		{
			get { return m_Pivot; }
		}

		public float pixelsPerUnit
		{
			get { return m_PixelsPerUnit; }
		}
	}
}
