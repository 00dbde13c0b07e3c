// Stand-in of Unity's UI graphics (Graphic, Text, Image, RawImage, Mask, Shadow, Outline): nothing is drawn, they hold their values.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField]
		Material m_Material;
		[SerializeField]
		Color m_Color = Color.white;
		[SerializeField]
		bool m_RaycastTarget = true;

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public virtual Material material
		{
			get { return m_Material; }
			set { m_Material = value; }
		}

		public virtual bool raycastTarget
		{
			get { return m_RaycastTarget; }
			set { m_RaycastTarget = value; }
		}

		/// <summary>The object's RectTransform; a plain Transform is swapped for one, as a UI object has one.</summary>
		public RectTransform rectTransform
		{
			get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); }
		}

		public Canvas canvas
		{
			get { return GetComponentInParent<Canvas>(); }
		}

		public virtual void SetNativeSize()
		{
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
		[SerializeField]
		bool m_Maskable = true;

		public bool maskable
		{
			get { return m_Maskable; }
			set { m_Maskable = value; }
		}
	}

	public class Text : MaskableGraphic
	{
		[SerializeField]
		Font m_Font;
		[SerializeField]
		string m_Text = string.Empty;
		[SerializeField]
		int m_FontSize = 14;
		[SerializeField]
		float m_LineSpacing = 1f;
		[SerializeField]
		bool m_RichText = true;

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; }
		}

		public Font font
		{
			get { return m_Font; }
			set { m_Font = value; }
		}

		public int fontSize
		{
			get { return m_FontSize; }
			set { m_FontSize = value; }
		}

		public float lineSpacing
		{
			get { return m_LineSpacing; }
			set { m_LineSpacing = value; }
		}

		public bool supportRichText
		{
			get { return m_RichText; }
			set { m_RichText = value; }
		}

		/// <summary>Width that the text needs on one line per line break: half the font size per character (no font metrics here).</summary>
		public virtual float preferredWidth
		{
			get
			{
				int longest = 0;
				foreach (string line in Lines())
					longest = Math.Max(longest, line.Length);
				return longest * m_FontSize * 0.5f;
			}
		}

		/// <summary>Height of the text's lines at the font size and line spacing.</summary>
		public virtual float preferredHeight
		{
			get { return m_Text.Length == 0 ? 0f : Lines().Length * m_FontSize * m_LineSpacing; }
		}

		string[] Lines()
		{
			string shown = m_Text;
			if (m_RichText)
				shown = System.Text.RegularExpressions.Regex.Replace(shown, "</?(b|i|size|color|material|quad)(=[^>]*)?>", string.Empty);
			return shown.Split('\n');
		}
	}

	public class Image : MaskableGraphic
	{
		public enum Type
		{
			Simple = 0,
			Sliced = 1,
			Tiled = 2,
			Filled = 3,
		}

		[SerializeField]
		Sprite m_Sprite;
		[SerializeField]
		Type m_Type = Type.Simple;
		[SerializeField]
		bool m_PreserveAspect;
		[SerializeField]
		float m_FillAmount = 1f;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public Type type
		{
			get { return m_Type; }
			set { m_Type = value; }
		}

		public bool preserveAspect
		{
			get { return m_PreserveAspect; }
			set { m_PreserveAspect = value; }
		}

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}

		/// <summary>Sizes the rectangle to the sprite's pixels.</summary>
		public override void SetNativeSize()
		{
			if (m_Sprite == null)
				return;
			RectTransform rt = rectTransform;
			rt.anchorMax = rt.anchorMin;
			// Takes the canvas's reference pixels per unit as a fixed 100, where Unity reads it
			// from the Canvas; for example, a 200 by 100 pixel sprite at 100 pixels per unit gets
			// a size of 200 by 100.
			rt.sizeDelta = m_Sprite.rect.size * (100f / m_Sprite.pixelsPerUnit);
		}
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField]
		Texture m_Texture;

		public Texture texture
		{
			get { return m_Texture; }
			set { m_Texture = value; }
		}

		/// <summary>Sizes the rectangle to the texture's pixels.</summary>
		public override void SetNativeSize()
		{
			if (m_Texture == null)
				return;
			RectTransform rt = rectTransform;
			rt.anchorMax = rt.anchorMin;
			// Uses the whole texture, where Unity scales the size by the uvRect, which this stub
			// does not have.
			rt.sizeDelta = new Vector2(m_Texture.width, m_Texture.height);
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class Mask : UIBehaviour
	{
		[SerializeField]
		bool m_ShowMaskGraphic = true;

		public bool showMaskGraphic
		{
			get { return m_ShowMaskGraphic; }
			set { m_ShowMaskGraphic = value; }
		}
	}

	public abstract class BaseMeshEffect : UIBehaviour
	{
		public Graphic graphic
		{
			get { return GetComponent<Graphic>(); }
		}
	}

	public class Shadow : BaseMeshEffect
	{
		[SerializeField]
		Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
		[SerializeField]
		Vector2 m_EffectDistance = new Vector2(1f, -1f);

		public Color effectColor
		{
			get { return m_EffectColor; }
			set { m_EffectColor = value; }
		}

		public Vector2 effectDistance
		{
			get { return m_EffectDistance; }
			set { m_EffectDistance = value; }
		}
	}

	public class Outline : Shadow
	{
	}
}
