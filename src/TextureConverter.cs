/*
 * Builds a new ARGB32 texture with no mipmaps, whose colour channels are multiplied by their
 * alpha. The source is only read, not changed.
 */
using UnityEngine;

/**
 * Converts a texture into a premultiplied alpha pixels version.
 */
public static class TextureConverter
{
    public static Texture2D ConvertToPremultipliedAlpha(Texture2D source)
    {
        Debug.LogWarning("Texture2D converter is probabaly deprecated. Let's see if it's still used!");
        Color[] pixels = source.GetPixels();
        Color[] premultiplied = new Color[pixels.Length];
        for (int i = 0; i < pixels.Length; i++)
        {
            Color pixel = pixels[i];
            float alpha = pixel.a;
            // For example, (1, 0.5, 0, 0.5) becomes (0.5, 0.25, 0, 0.5).
            premultiplied[i] = new Color(pixel.r * alpha, pixel.g * alpha, pixel.b * alpha, alpha);
        }
        Texture2D newTex = new Texture2D(source.width, source.height, TextureFormat.ARGB32, false);
        newTex.SetPixels(premultiplied);
        // Apply uploads the pixels that SetPixels wrote.
        newTex.Apply();
        return newTex;
    }
}
