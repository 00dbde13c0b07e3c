/*
 * Shows a ratio as the size of the Scrollbar on the same object and can also write it as a percent
 * or a fraction into a text node.
 */
using UnityEngine.UI;
using UnityEngine;

public class UIValueScrollBar : MonoBehaviour {
    public enum TextType
    {
        None,
        Percent,
        Fraction
    }

    UnityEngine.UI.Scrollbar mScrollBar;

    /// <summary>
    /// Looked up lazily and cached on first access; Start disables the object when the component is
    /// missing.
    /// </summary>
    public Scrollbar scrollBar
    {
        get
        {
            if (!mScrollBar)
            {
                mScrollBar = gameObject.GetComponent<UnityEngine.UI.Scrollbar>();
            }
            return mScrollBar;
        }
    }

    public Transform text;

    // Use this for initialization
    void Start () {
        if (!scrollBar)
        {
            PelviRio.GameDebug.LogError("Can't find UIScrollBar! " + this.name);
            gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Size is num1 divided by num2, e.g. 3 and 4 give 0.75; Fraction mode truncates both values to
    /// int, and None clears the text.
    /// </summary>
    public void Set(double num1, double num2, TextType type = UIValueScrollBar.TextType.None)
    {
        float size = (float)(num1 / num2);
        scrollBar.size = size;
        switch (type)
        {
            case TextType.Percent:
                UIUtility.SetText(text, UIUtility.GetPercentText(size));
                break;
            case TextType.Fraction:
                UIUtility.SetText(text, UIUtility.GetFractionText((int)num1, (int)num2));
                break;
            case TextType.None:
                UIUtility.SetText(text, null);
                break;
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
}
