using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Cutting a picture into pieces, through TextureWizard as the game calls it.</summary>
public class CuttingTests
{
    private const float Overlap = 0.3f;

    /// <summary>Engine on a fresh folder and a 640 x 480 screen, so a 4 x 3 grid has pieces of 160 pixels; two by two atlas textures.</summary>
    private static void Setup(int x, int y)
    {
        Engine.Start(Path.Combine(Path.GetTempPath(), "cutting-" + Guid.NewGuid().ToString("N")));
        Engine.SetScreen(640, 480, 132f);
        PuzzleGrid.Size = new GameFieldSize(x, y);
        TextureWizard.mappedTexturesCount = new IntVector2(2, 2);
    }

    /// <summary>A picture whose colour tells where a pixel is: red grows to the right, green upwards.</summary>
    private static Texture2D Picture(int w, int h)
    {
        Color32[] pixels = new Color32[w * h];
        for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color32((byte)(i % w * 255 / w), (byte)(i / w * 255 / h), 128, 255);
        Texture2D texture = new Texture2D(w, h, TextureFormat.RGBA32, false);
        texture.SetPixels32(pixels);
        texture.Apply();
        return texture;
    }

    /// <summary>Cuts as the game does: Reset, load, start, then IncrementalPreparation (once a frame) until it returns true.</summary>
    private static void Cut(Texture2D picture, int seed)
    {
        TextureWizard.Reset();
        TextureWizard.LoadTexture(picture);
        TextureWizard.StartTexturePreparation(Overlap, seed);
        int calls = 1;
        while (!TextureWizard.IncrementalPreparation()) calls++;
        Assert.Equal(PuzzleGrid.X * PuzzleGrid.Y * 2 + 1, calls);
        Assert.Equal(1f, TextureWizard.PreparationProgress);
        Assert.False(TextureWizard.IncrementalPreparation());
    }

    /// <summary>The cell of a piece (its part of the picture with the padding round it), read from its atlas texture.</summary>
    private static Color32[] Cell(int pieceId)
    {
        int r = TextureWizard.helper.RawPieceSize;
        Texture2D texture = TextureWizard.getSegmentTexture(pieceId);
        IntVector2 start = TextureWizard.mappingOffsets[TextureWizard.GetSegmentIndex(pieceId)];
        int left = pieceId % PuzzleGrid.X * r - start.x, bottom = pieceId / PuzzleGrid.X * r - start.y;
        Color32[] atlas = texture.GetPixels32(), cell = new Color32[r * r];
        for (int v = 0; v < r; v++) Array.Copy(atlas, (bottom + v) * texture.width + left, cell, v * r, r);
        return cell;
    }

    [Fact]
    public void Cutting_AFourByThreeGrid_GivesEveryPieceWithTabsThatFit()
    {
        Setup(4, 3);
        Cut(Picture(700, 500), 5);
        int p = TextureWizard.helper.pieceSize, e = TextureWizard.helper.ExtraSize, r = TextureWizard.helper.RawPieceSize;
        Assert.Equal(new[] { 160, 48, 640, 480 }, new[] { p, e, TextureWizard.originalTexture.width, TextureWizard.originalTexture.height });
        Assert.Equal(new[] { 2 * r, 2 * r, 2 * r, 2 * r }, TextureWizard.mappedTextures.Select(t => t.width).ToArray());
        Assert.Equal(new[] { r, r, 2 * r, 2 * r }, TextureWizard.mappedTextures.Select(t => t.height).ToArray());

        // The 700 x 500 picture is cropped to its centred 664 x 498 (4 x 3 cells of 166) and scaled to 640 x 480.
        int[] cover = new int[640 * 480];
        int[,] acrossRows = new int[4, 4], acrossColumns = new int[5, 3];
        for (int id = 0; id < 12; id++)
        {
            int x = id % 4, y = id / 4;
            Color32[] cell = Cell(id);
            for (int v = 0; v < r; v++)
            {
                for (int u = 0; u < r; u++)
                {
                    Color32 c = cell[v * r + u];
                    int qx = x * p - e + u, qy = y * p - e + v;
                    bool inside = u >= 2 * e && u < p && v >= 2 * e && v < p;
                    if (inside)
                    {
                        Assert.Equal(255, c.a);
                        Assert.InRange(c.r - (18 + (qx + 0.5f) * 664 / 640 - 0.5f) * 255 / 700, -3f, 3f);
                        Assert.InRange(c.g - (1 + (qy + 0.5f) * 498 / 480 - 0.5f) * 255 / 500, -3f, 3f);
                    }
                    bool corner = (u < e / 2 || u >= r - e / 2) && (v < e / 2 || v >= r - e / 2);
                    if (corner || u == 0 || v == 0 || u == r - 1 || v == r - 1) Assert.Equal(0, c.a);
                    if (c.a < 128) continue;
                    Assert.True(qx >= 0 && qx < 640 && qy >= 0 && qy < 480);
                    cover[qy * 640 + qx]++;
                    // Pixels well across a straight edge: the piece's tab there.
                    if (qy >= (y + 1) * p + 8) acrossRows[x, y + 1]++;
                    if (qy < y * p - 8) acrossRows[x, y]++;
                    if (qx >= (x + 1) * p + 8) acrossColumns[x + 1, y]++;
                    if (qx < x * p - 8) acrossColumns[x, y]++;
                }
            }
        }
        // Tabs fit: every pixel of the picture is on some piece (where one has a tab the other has its notch), few on two.
        Assert.InRange(cover.Count(n => n == 0), 0, 10);
        Assert.InRange(cover.Count(n => n > 1), 1, 17 * p * 8);
        for (int x = 0; x < 4; x++) for (int row = 1; row < 3; row++) Assert.True(acrossRows[x, row] > 300);
        for (int column = 1; column < 4; column++) for (int y = 0; y < 3; y++) Assert.True(acrossColumns[column, y] > 300);
    }

    [Fact]
    public void Cutting_TheSameSeed_CutsTheSamePieces()
    {
        Setup(4, 3);
        Texture2D picture = Picture(700, 500);
        Func<int, byte[]> cutAlpha = seed =>
        {
            Cut(picture, seed);
            return TextureWizard.mappedTextures.SelectMany(t => t.GetPixels32()).Select(c => c.a).ToArray();
        };
        byte[] first = cutAlpha(7);
        Assert.Equal(first, cutAlpha(7));
        Assert.NotEqual(first, cutAlpha(8));
    }

    [Fact]
    public void ResetAndDispose_LeaveTheWizardReadyForTheNextPicture()
    {
        Setup(4, 3);
        Texture2D blank = TextureWizard.GetBlankTexture();
        Cut(Picture(700, 500), 1);
        Texture2D[] used = TextureWizard.mappedTextures.Append(TextureWizard.originalTexture).ToArray();

        TextureWizard.Dispose();
        Engine.Frame();
        Assert.Null(TextureWizard.originalTexture);
        Assert.Empty(TextureWizard.mappedTextures);
        Assert.All(used, t => Assert.True(t == null));
        TextureWizard.Reset();
        Assert.Equal(0f, TextureWizard.PreparationProgress);

        // A portrait picture on a 3 x 2 grid: cropped to 300 x 200, scaled to 639 x 426 (pieces of 213).
        PuzzleGrid.Size = new GameFieldSize(3, 2);
        Cut(Picture(300, 400), 2);
        Assert.Equal(new[] { 639, 426 }, new[] { TextureWizard.originalTexture.width, TextureWizard.originalTexture.height });
        Assert.Equal(4, TextureWizard.mappedTextures.Length);
        Assert.Equal(255, Cell(4)[(TextureWizard.helper.RawPieceSize / 2) * (TextureWizard.helper.RawPieceSize + 1)].a);

        Assert.Same(blank, TextureWizard.GetBlankTexture());
        Assert.Equal(0, blank.width);
    }
}
