/*
 * Helpers for resetting and reparenting transforms and for making a RectTransform fill its parent.
 */
using UnityEngine;

public class TransformUtility {

    public static void SetIdentityLocal( Transform target )
    {
        target.localScale = Vector3.one;
        target.localRotation = Quaternion.identity;
        target.localPosition = Vector3.zero;
    }

    public static void FullInGridCell( RectTransform target )
    {
        target.localScale = Vector3.one;
        target.offsetMin = new Vector2(0, 0);
        target.offsetMax = new Vector2( 0, 0);
        // Anchors at the parent's corners with zero offsets stretch the rect over the whole
        // parent.
        target.anchorMin = new Vector2(0, 0);
        target.anchorMax = new Vector2(1, 1);
        SetIdentityLocal(target);
    }

    public static void KillChildren( Transform parent )
    {
        while ( parent.childCount > 0 )
        {
            // DestroyImmediate removes the child at once, so childCount drops on each pass;
            // Destroy is deferred and would keep this loop running.
            GameObject.DestroyImmediate(parent.GetChild(0).gameObject);
        }
    }

    public static void SetParent(Transform t, Transform parent, bool worldPositionStay = false)
    {
        t.SetParent(parent, worldPositionStay);
        t.localScale = Vector3.one;
    }
}
