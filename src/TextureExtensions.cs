using System;
using UnityEngine;

public static class TextureExtensions
{
    /// <summary>
    /// A new texture holding the centred region of xPieces × yPieces square cells of the largest whole size that fits, so
    /// it divides into the grid without remainder and keeps the grid's proportions. The source is left as it is.
    /// </summary>
    public static Texture2D Crop(this Texture2D tex, int xPieces, int yPieces)
    {
        int cell = Mathf.Min(tex.width / xPieces, tex.height / yPieces);
        int w = cell * xPieces, h = cell * yPieces, left = (tex.width - w) / 2, bottom = (tex.height - h) / 2;
        Color32[] source = tex.GetPixels32(), pixels = new Color32[w * h];
        for (int y = 0; y < h; y++)
        {
            Array.Copy(source, (bottom + y) * tex.width + left, pixels, y * w, w);
        }
        Texture2D result = new Texture2D(w, h, TextureFormat.RGBA32, false);
        result.SetPixels32(pixels);
        result.Apply();
        return result;
    }

    /// <summary>
    /// The vector turned counter-clockwise by degrees (negative turns clockwise: (1, 0) by -90 gives (0, -1)).
    /// </summary>
    public static Vector2 Rotate(this Vector2 v, float degrees)
    {
        float sin = Mathf.Sin(degrees * Mathf.Deg2Rad), cos = Mathf.Cos(degrees * Mathf.Deg2Rad);
        return new Vector2(cos * v.x - sin * v.y, sin * v.x + cos * v.y);
    }
}
