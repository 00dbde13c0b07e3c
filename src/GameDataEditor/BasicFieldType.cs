/*
 * Field types as bit flags, so one value can hold several types.
 */
using System;

namespace GameDataEditor
{
    /// <summary>
    /// Flags makes ToString print combinations, e.g. Bool | Int (value 3) prints "Bool, Int".
    /// </summary>
    [Flags]
    public enum BasicFieldType
    {
        Undefined = 0,
        Bool = 1 << 0,
        Int = 1 << 1,
        Float = 1 << 2,
        String = 1 << 3,
        Vector2 = 1 << 4,
        Vector3 = 1 << 5,
        Vector4 = 1 << 6,
        Color = 1 << 7,
        GameObject = 1 << 8,
        Texture2D = 1 << 9,
        Material = 1 << 10,
        AudioClip = 1 << 11
    }
}
