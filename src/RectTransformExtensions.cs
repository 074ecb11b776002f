using UnityEngine;

public static class RectTransformExtensions
{
    /// <summary>
    /// Sets the width and keeps the height.
    /// </summary>
    public static void SetWidth(this RectTransform trans, float newSize)
    {
        trans.sizeDelta = new Vector2(newSize, trans.sizeDelta.y);
    }
}
