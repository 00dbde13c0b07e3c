/*
 * Builds a path from a transform up to the root, leaf first: Button under Panel under Canvas gives
 * "Button/Panel/Canvas/".
 */
using UnityEngine;
using PelviRio;

public class DebugUtility  {
    public static string FullObjPath(Transform t)
    {
        if (t == null)
        {
            return string.Empty;
        }

        return t.name + "/" + FullObjPath(t.parent);
    }
}
