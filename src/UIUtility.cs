using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Helpers that fill a view's texts and images through the Transform that holds them.
/// </summary>
public static class UIUtility
{
    /// <summary>
    /// Sets the first Text on the transform or below it.
    /// </summary>
    public static void SetText(Transform t, string text)
    {
        t.GetComponentInChildren<Text>(true).text = text;
    }

    public static void SetText(Transform t, int number)
    {
        SetText(t, number.ToString());
    }

    /// <summary>
    /// "a/b"; with firstRed, a count short of b shows in red.
    /// </summary>
    public static string GetFractionText(int a, int b, bool firstRed = false)
    {
        if (firstRed && a < b)
            return "<color=red>" + a + "</color>/" + b;
        return a + "/" + b;
    }

    /// <summary>
    /// A share of 0 to 1 as a whole percent, 0.25 giving "25%".
    /// </summary>
    public static string GetPercentText(float share)
    {
        return Mathf.FloorToInt(share * 100f) + "%";
    }

    public static void SetImage(Transform t, Sprite sprite, bool nativeSize)
    {
        Image image = t.GetComponent<Image>();
        image.sprite = sprite;
        if (nativeSize)
            image.SetNativeSize();
    }

    /// <summary>
    /// Gives the node's children the sprites in order; children past the list are hidden.
    /// </summary>
    public static void SetChildrenImage(Transform node, List<Sprite> sprites)
    {
        for (int i = 0; i < node.childCount; i++)
        {
            Transform child = node.GetChild(i);
            child.gameObject.SetActive(i < sprites.Count);
            if (i < sprites.Count)
                SetImage(child, sprites[i], false);
        }
    }
}
