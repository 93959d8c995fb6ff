/*
 * Resizes a texture in place by bilinear filtering, writing the new pixel array back only after
 * Resize.
 */
using UnityEngine;

public static class TextureScale
{
    /// <summary>
    /// Resizes tex in place to width × height: every new pixel blends the four source pixels around its centre.
    /// </summary>
    public static void Bilinear(Texture2D tex, int width, int height)
    {
        int sw = tex.width, sh = tex.height;
        Color32[] source = tex.GetPixels32(), pixels = new Color32[width * height];
        for (int y = 0; y < height; y++)
        {
            // Maps the new pixel's centre into source coordinates, clamped to the edges: shrinking
            // 4 rows to 2, row 0 gives 0.5 * 4 / 2 - 0.5 = 0.5, halfway between source rows 0 and
            // 1.
            float fy = Mathf.Clamp((y + 0.5f) * sh / height - 0.5f, 0, sh - 1);
            int y0 = (int)fy, y1 = Mathf.Min(y0 + 1, sh - 1);
            for (int x = 0; x < width; x++)
            {
                float fx = Mathf.Clamp((x + 0.5f) * sw / width - 0.5f, 0, sw - 1);
                int x0 = (int)fx, x1 = Mathf.Min(x0 + 1, sw - 1);
                Color32 bottom = Lerp(source[y0 * sw + x0], source[y0 * sw + x1], fx - x0);
                Color32 top = Lerp(source[y1 * sw + x0], source[y1 * sw + x1], fx - x0);
                pixels[y * width + x] = Lerp(bottom, top, fy - y0);
            }
        }
        // Resize comes first so that the texture's size matches the array SetPixels32 gets.
        tex.Resize(width, height);
        tex.SetPixels32(pixels);
        tex.Apply();
    }

    private static Color32 Lerp(Color32 a, Color32 b, float t)
    {
        // Adding 0.5 before the cast rounds to nearest instead of truncating.
        return new Color32((byte)(a.r + (b.r - a.r) * t + 0.5f), (byte)(a.g + (b.g - a.g) * t + 0.5f),
                           (byte)(a.b + (b.b - a.b) * t + 0.5f), (byte)(a.a + (b.a - a.a) * t + 0.5f));
    }
}
