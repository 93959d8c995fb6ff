using UnityEngine;

/// <summary>
/// Bevel on the pieces' alpha edges: an opaque pixel up to bevelRange pixels from transparency towards the top left is
/// lit, towards the bottom right shaded, the more the nearer the edge. Pixels in the ignored regions stay as they are.
/// </summary>
public class TextureBevelEffect
{
    private const float strength = 0.35f;
    private readonly int _w, _h, _range;
    private IntVector2 _offset;
    private int _cell, _shift;

    public TextureBevelEffect(int w, int h, int bevelRange)
    {
        _w = w;
        _h = h;
        _range = bevelRange;
    }

    /// <summary>
    /// Skips the padding of a grid of square cells of cellSize pixels: along each axis, counted from offset, the last
    /// shift pixels of every cell. With offset ExtraSize, the cell size and shift 2 * ExtraSize, only the pieces' own
    /// parts are shaded.
    /// </summary>
    public TextureBevelEffect IgnoreRegions(IntVector2 offset, int cellSize, int shift)
    {
        _offset = offset;
        _cell = cellSize;
        _shift = shift;
        return this;
    }

    public void Apply(ref Color32[] pixels)
    {
        for (int y = 0; y < _h; y++)
        {
            for (int x = 0; x < _w; x++)
            {
                if (!Opaque(pixels, x, y) || Ignored(x, _offset.x) || Ignored(y, _offset.y)) continue;
                for (int k = 1; k <= _range; k++)
                {
                    float amount = strength * (_range - k + 1) / _range;
                    bool lit = !Opaque(pixels, x - k, y + k);
                    if (lit || !Opaque(pixels, x + k, y - k))
                    {
                        Color32 c = pixels[y * _w + x];
                        pixels[y * _w + x] = new Color32(Shade(c.r, amount, lit), Shade(c.g, amount, lit), Shade(c.b, amount, lit), c.a);
                        break;
                    }
                }
            }
        }
    }

    private bool Opaque(Color32[] pixels, int x, int y)
    {
        return x < 0 || y < 0 || x >= _w || y >= _h || pixels[y * _w + x].a >= 128;
    }

    private bool Ignored(int coordinate, int offset)
    {
        return _cell > 0 && ((coordinate - offset) % _cell + _cell) % _cell >= _cell - _shift;
    }

    private static byte Shade(byte value, float amount, bool lit)
    {
        return (byte)(lit ? value + (255 - value) * amount : value * (1 - amount));
    }
}
