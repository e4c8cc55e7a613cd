using UnityEngine;

/**
 * Converts a texture into a premultiplied alpha pixels version.
 */
public static class TextureConverter
{
    /// <summary>
    /// Returns a new ARGB32 texture without mipmaps and leaves the source unchanged; the source
    /// must be readable for GetPixels. Each colour channel is multiplied by alpha, e.g. (1, 0.5, 0,
    /// 0.5) becomes (0.5, 0.25, 0, 0.5).
    /// </summary>
    public static Texture2D ConvertToPremultipliedAlpha(Texture2D source)
    {
        Debug.LogWarning("Texture2D converter is probabaly deprecated. Let's see if it's still used!");
        Color[] premultiplied = source.GetPixels();
        Color[] premult = new Color[premultiplied.Length];
        for (int i = 0; i < premultiplied.Length; i++)
        {
            Color temp = premultiplied[i];
            float alpha = temp.a;
            premult[i] = new Color(temp.r * alpha, temp.g * alpha, temp.b * alpha, alpha);
        }
        Texture2D newTex = new Texture2D(source.width, source.height, TextureFormat.ARGB32, false);
        newTex.SetPixels(premult);
        newTex.Apply();
        return newTex;
    }
}
