/*
 * Sets only an Image's alpha; the Color struct is copied, changed and assigned back.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UiExtensions
{
    public static void SetAlpha(this Image image, float alpha)
    {
        Color color = image.color;
        color.a = alpha;
        image.color = color;
    }
}
