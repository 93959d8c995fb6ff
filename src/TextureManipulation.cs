using System.Collections.Generic;
using UnityEngine;

public static class TextureManipulation
{
    /// <summary>
    /// Makes transparent every pixel reached from (x, y) through 4-connected pixels whose alpha is at least
    /// opacityThreshold (0..1); pixels under it (the cut lines, the margin beyond the picture) stop the fill. Started in
    /// the padding outside the cut lines, it clears all the padding linked to it and leaves the pieces. Returns pixels.
    /// </summary>
    public static Color32[] PuzzleFloodFillTexture(Color32[] pixels, int w, int h, int x, int y, float opacityThreshold)
    {
        float limit = opacityThreshold * 255f;
        Stack<int> open = new Stack<int>();
        Clear(pixels, w, h, x, y, limit, open);
        while (open.Count > 0)
        {
            int i = open.Pop(), px = i % w, py = i / w;
            Clear(pixels, w, h, px - 1, py, limit, open);
            Clear(pixels, w, h, px + 1, py, limit, open);
            Clear(pixels, w, h, px, py - 1, limit, open);
            Clear(pixels, w, h, px, py + 1, limit, open);
        }
        return pixels;
    }

    private static void Clear(Color32[] pixels, int w, int h, int x, int y, float limit, Stack<int> open)
    {
        if (x < 0 || y < 0 || x >= w || y >= h || pixels[y * w + x].a < limit) return;
        pixels[y * w + x].a = 0;
        open.Push(y * w + x);
    }
}
