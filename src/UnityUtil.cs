using UnityEngine;
using UnityEngine.UI;

public static class UnityUtil
{
    /// <summary>
    /// Changes only the alpha of the image's colour.
    /// </summary>
    public static void SetAlpha(Image image, float alpha)
    {
        if (image == null)
        {
            return;
        }
        Color color = image.color;
        color.a = alpha;
        image.color = color;
    }
}
