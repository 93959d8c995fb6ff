using System;
using UnityEngine;

/// <summary>
/// Layout of a cut puzzle. Piece (x, y), y = 0 the bottom row as in Unity textures, gets a square cell of RawPieceSize
/// pixels at (x, y) * RawPieceSize: its own part of the picture in the middle, with ExtraSize pixels of the surrounding
/// picture (transparent beyond the picture's edge) all round as room for the tabs. The layout is split into
/// TextureWizard.mappedTexturesCount atlas textures of whole cells.
/// </summary>
public class TextureMappingHelper
{
    /// <summary>
    /// Pixels a border curve runs past the piece corners at each end. A neighbour's copy of a border is also drawn
    /// 2 * BordersOverlap nearer to the border's owner, so neighbouring pieces overlap a little and no seam shows.
    /// </summary>
    public static int BordersOverlap = 1;
    /// <summary>Edge of a piece without padding, in pixels.</summary>
    public int pieceSize;
    /// <summary>Padding on each side of a piece: pieceSize × overlap, the height scale of the tabs.</summary>
    public int ExtraSize;
    /// <summary>Size of the whole layout in pixels: every piece's cell side by side.</summary>
    public int Width, Height;
    private readonly int _xPieces, _yPieces, _partsX, _partsY;

    public TextureMappingHelper(int xPieces, int yPieces, float overlap)
    {
        _xPieces = xPieces;
        _yPieces = yPieces;
        pieceSize = PuzzleGrid.ScaledGridPixelWidth / xPieces;
        ExtraSize = Mathf.CeilToInt(pieceSize * overlap);
        Width = xPieces * RawPieceSize;
        Height = yPieces * RawPieceSize;
        _partsX = Mathf.Clamp(TextureWizard.mappedTexturesCount.x, 1, xPieces);
        _partsY = Mathf.Clamp(TextureWizard.mappedTexturesCount.y, 1, yPieces);
    }

    /// <summary>Edge of a piece's cell: the piece with its padding.</summary>
    public int RawPieceSize
    {
        get { return pieceSize + 2 * ExtraSize; }
    }

    /// <summary>
    /// The atlas texture holding the piece; pieceId = x + y * X.
    /// </summary>
    public int GetSegmentIndex(int pieceId)
    {
        return Part(pieceId % _xPieces, _xPieces, _partsX) + Part(pieceId / _xPieces, _yPieces, _partsY) * _partsX;
    }

    /// <summary>Bottom-left pixel of the piece's own picture part in the layout.</summary>
    public Vector2 getPieceStart(int x, int y)
    {
        return new Vector2(x * RawPieceSize + ExtraSize, y * RawPieceSize + ExtraSize);
    }

    /// <summary>
    /// A piece owns border 0, its top edge (shared with piece (x, y + 1)), and border 1, its right edge (shared with
    /// (x + 1, y)); none on the outer edge of the picture.
    /// </summary>
    public bool doNeedBorder(int x, int y, int border)
    {
        return border == 0 ? y < _yPieces - 1 : x < _xPieces - 1;
    }

    /// <summary>
    /// Border 0 starts at its left end and runs right; border 1 (the curve turned by -90 degrees) starts at its top end
    /// and runs down. Both start BordersOverlap before the corner.
    /// </summary>
    public Vector2 getBorderStart(int x, int y, int border)
    {
        return getPieceStart(x, y) + (border == 0 ? new Vector2(-BordersOverlap, pieceSize) : new Vector2(pieceSize, pieceSize + BordersOverlap));
    }

    /// <summary>
    /// Lays the picture's pixels out into the cells (reusing pixels when it has the layout's size).
    /// </summary>
    public void ExtractPixels(ref Color32[] pixels, Texture2D src)
    {
        if (pixels == null || pixels.Length != Width * Height) pixels = new Color32[Width * Height];
        Color32[] picture = src.GetPixels32();
        int cell = RawPieceSize;
        for (int y = 0; y < Height; y++)
        {
            int py = y / cell * pieceSize - ExtraSize + y % cell;
            for (int x = 0; x < Width; x++)
            {
                int px = x / cell * pieceSize - ExtraSize + x % cell;
                bool inside = px >= 0 && px < src.width && py >= 0 && py < src.height;
                pixels[y * Width + x] = inside ? picture[py * src.width + px] : new Color32(0, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Splits the layout into the atlas textures (index i + j * columns) and stores where each starts in
    /// TextureWizard.mappingOffsets.
    /// </summary>
    public Texture2D[] InjectPixels(Color32[] pixels)
    {
        Texture2D[] textures = new Texture2D[_partsX * _partsY];
        TextureWizard.mappingOffsets = new IntVector2[textures.Length];
        for (int j = 0; j < _partsY; j++)
        {
            for (int i = 0; i < _partsX; i++)
            {
                int left = i * _xPieces / _partsX * RawPieceSize, right = (i + 1) * _xPieces / _partsX * RawPieceSize;
                int bottom = j * _yPieces / _partsY * RawPieceSize, top = (j + 1) * _yPieces / _partsY * RawPieceSize;
                Color32[] part = new Color32[(right - left) * (top - bottom)];
                for (int y = bottom; y < top; y++)
                {
                    Array.Copy(pixels, y * Width + left, part, (y - bottom) * (right - left), right - left);
                }
                Texture2D texture = new Texture2D(right - left, top - bottom, TextureFormat.RGBA32, false);
                texture.SetPixels32(part);
                texture.Apply();
                textures[i + j * _partsX] = texture;
                TextureWizard.mappingOffsets[i + j * _partsX] = new IntVector2(left, bottom);
            }
        }
        return textures;
    }

    /// <summary>
    /// Which of parts even runs of cells holds the cell: part k holds cells k * cells / parts up to (k + 1) * cells / parts.
    /// </summary>
    private static int Part(int cell, int cells, int parts)
    {
        return ((cell + 1) * parts - 1) / cells;
    }
}
