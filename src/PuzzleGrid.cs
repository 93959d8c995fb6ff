using UnityEngine;

/// <summary>
/// The grid a picture is cut into: X × Y square pieces (GameState's field size for the current mode unless Size is set),
/// each as large as lets the whole grid fit the screen.
/// </summary>
public static class PuzzleGrid
{
    private static GameFieldSize _size;

    /// <summary>
    /// The grid to cut. Left empty (the default), it is GameState's field size for the current mode.
    /// </summary>
    public static GameFieldSize Size
    {
        get { return _size.Xcount > 0 && _size.Ycount > 0 ? _size : GameState.GetGameFieldSize(); }
        set { _size = value; }
    }

    public static int X { get { return Size.Xcount; } }
    public static int Y { get { return Size.Ycount; } }

    /// <summary>
    /// Width in pixels the picture is scaled to: X pieces of the largest square size that fits the screen. For example, a
    /// 2048 x 1536 screen and a 15 x 10 grid give pieces of 136 pixels, so 2040 x 1360.
    /// </summary>
    public static int ScaledGridPixelWidth { get { return X * PiecePixelSize; } }
    public static int ScaledGridPixelHeight { get { return Y * PiecePixelSize; } }

    private static int PiecePixelSize
    {
        get { return Mathf.Min(Screen.currentResolution.width / X, Screen.currentResolution.height / Y); }
    }
}
