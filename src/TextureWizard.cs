/*
 * Cuts a puzzle picture into pieces by erasing alpha along random curved borders, spread over many
 * calls so that a loading view can show progress. LoadTexture crops and scales the picture.
 * StartTexturePreparation seeds Random, builds the TextureMappingHelper, copies pixels into the
 * shared _pixels buffer and resets the x, y, border cursor. Each IncrementalPreparation call then
 * cuts at most one border, and FinalizePreparation flood-fills, bevels and splits the buffer into
 * mappedTextures. All state is static, so one preparation runs at a time, and Reset must come
 * before a new run.
 */
#pragma warning disable 0168
using UnityEngine;
using System;


public static class TextureWizard
{
    public const float opacityTreshold = 0.5f;
    /// <summary>
    /// The width of alpha, in pixels, that each line erases; WuLine spends it per sample, and
    /// ExtendPath pushes lines out by 0.8 of it.
    /// </summary>
    public const float wooWidth = 2;
    public static IntVector2 mappedTexturesCount = new IntVector2(1, 1);
    public static float wooSegmentLength = 2;
    private static Texture2D _blankTexture;
    public const int minPieceSize = 4;
    public const float bevelPercentage = 0.002f;
    /// <summary>
    /// Set to min(4, round(0.002 × screen width)): a width of 1920 gives 3.84, rounded to 4; a
    /// width of 1080 gives 2.16, rounded to 2.
    /// </summary>
    private static int _bevelRange = 0;

    public static Texture2D originalTexture;
    public static Texture2D[] mappedTextures;
    public static IntVector2[] mappingOffsets;

    public static TextureMappingHelper helper;
    public static int wooSegments;
    private static int _xPieces, _yPieces, _seed;
    private static int stepsDone = 1, stepsTotal = 1;
    private static Color32[] _pixels;
    /// <summary>
    /// Shared incremental state: x, y and border pick the next cell and border direction, shift is
    /// twice helper.ExtraSize, and _w, _h are the buffer's dimensions.
    /// </summary>
    private static int shift, x, y, border, _w, _h;
    private static bool finished = false;

    public static float PreparationProgress
    {
        get
        {
            return (float)stepsDone / stepsTotal;
        }
    }
    public static int GetSegmentIndex(int pieceId)
    {
        return helper.GetSegmentIndex(pieceId);
    }
    public static Texture2D getSegmentTexture(int pieceId)
    {
        return mappedTextures[GetSegmentIndex(pieceId)];
    }
    public static void Reset()
    {
        finished = false;
        stepsDone = 0;
        stepsTotal = 1;
    }
    public static void Dispose()
    {
        _pixels = new Color32[1];
        GameObject.Destroy(originalTexture);
        originalTexture = null;

        for (int i = 0; i < mappedTextures.Length; i++)
        {
            GameObject.Destroy(mappedTextures[i]);
            mappedTextures[i] = null;
        }
        mappedTextures = new Texture2D[0];
    }
    public static void LoadTexture(Texture2D victimTexture)
    {
        originalTexture = victimTexture.Crop(PuzzleGrid.X, PuzzleGrid.Y);
        TextureScale.Bilinear(originalTexture, PuzzleGrid.ScaledGridPixelWidth, PuzzleGrid.ScaledGridPixelHeight);
    }
    public static void StartTexturePreparation(float overlap, int seed)
    {
        UnityEngine.Random.InitState(_seed = seed);
        helper = new TextureMappingHelper(PuzzleGrid.X, PuzzleGrid.Y, overlap);
        // Half the piece size: a 100-pixel piece gives 50 segments, so each border curve is
        // sampled at 51 points.
        wooSegments = (int)(helper.pieceSize / wooWidth);
        _xPieces = PuzzleGrid.X;
        _yPieces = PuzzleGrid.Y;
        shift = helper.ExtraSize * 2;
        _bevelRange = Mathf.Min(minPieceSize, Mathf.RoundToInt(bevelPercentage * Screen.currentResolution.width));

        x = 0;
        y = 0;
        border = -1;
        _w = helper.Width;
        _h = helper.Height;
        stepsDone = 0;
        stepsTotal = PuzzleGrid.X * PuzzleGrid.Y * 2;

        // Reads the scaled originalTexture, so LoadTexture must run first.
        helper.ExtractPixels(ref _pixels, originalTexture);
    }
    public static void FinalizePreparation()
    {
        finished = true;
        Vector2 fillPoint = helper.getPieceStart(1, 1) - new Vector2(helper.ExtraSize, helper.ExtraSize);
        _pixels = TextureManipulation.PuzzleFloodFillTexture(_pixels, _w, _h, (int)fillPoint.x, (int)fillPoint.y, opacityTreshold);
        new TextureBevelEffect(_w, _h, _bevelRange).IgnoreRegions(new IntVector2(helper.ExtraSize, helper.ExtraSize), helper.RawPieceSize, shift).Apply(ref _pixels);
        mappedTextures = helper.InjectPixels(_pixels);
        originalTexture.Compress(false);
        originalTexture.Apply(false, true);
        _pixels = null;
    }
    public static bool IncrementalPreparation()
    {
        if (!finished)
        {
            // Border runs 0 then 1 for each y within each x. On a 2×2 grid the calls visit
            // (0,0,0), (0,0,1), (0,1,0), (0,1,1), (1,0,0) up to (1,1,1), and the ninth call
            // finalizes.
            border++;
            if (border > 1)
            {
                border = 0;
                y++;
            }
            if (y >= _yPieces)
            {
                y = 0;
                x++;
            }
            if (x >= _xPieces)
            {
                FinalizePreparation();
                return true;
            }

            IncrementalCut();
        }
        return false;
    }
    private static void IncrementalCut()
    {
        // A cell whose border the helper reports as not needed still counts as a step, so progress
        // reaches stepsTotal.
        if (helper.doNeedBorder(x, y, border))
        {
            Vector2 borderStart = helper.getBorderStart(x, y, border);
            int shifterPadding = 2 * TextureMappingHelper.BordersOverlap;
            Vector2[] path = GenerateBezierParams(helper.pieceSize + shifterPadding + 1, helper.ExtraSize, (int)borderStart.x, (int)borderStart.y, border, UnityEngine.Random.seed, x + y + border);
            CreateBorderPaths(path);
        }

        stepsDone++;
    }
    private static void CreateBorderPaths(Vector2[] bezierParams)
    {
        int shifterPadding = 2 * TextureMappingHelper.BordersOverlap;

        // path1 samples wooSegments+1 points on the curve; path2 is a moved copy, offset by shift
        // minus the padding along y for border 0 and along x for border 1. MoveParams returns a
        // new array, so extending path1 leaves path2 alone.
        Vector2[] path1 = new Vector2[wooSegments + 1], path2;
        for (int j = 0; j <= wooSegments; j++)
        {
            float t = (float)j / wooSegments;
            path1[j] = Bezier.xCurve(t, bezierParams);
        }

        path1 = ReducePath(path1);
        path2 = MoveParams(path1,
                           border == 0 ? 0 : shift - shifterPadding,
                           border == 1 ? 0 : shift - shifterPadding);

        if (helper.pieceSize >= minPieceSize)
        {
            // The two copies are pushed out in opposite directions by 1.6 pixels and drawn with
            // opposite ltr, so each copy's erased band lies on the other side of its line.
            ExtendPath(ref path1, wooWidth * 0.8f, false);
            ExtendPath(ref path2, wooWidth * 0.8f, true);
        }

        WuPath(path1, Color.clear, true);
        WuPath(path2, Color.clear, false);
    }

    private static Vector2[] ReducePath(Vector2[] path)
    {
        int start = 0;
        Vector2 lastVector = new Vector2(0, 0);
        float angle = 0;
        float angleThreshold = 5;
        int newPointIndex = 1;

        // Kept points are the first, the second, the last, and any point whose direction from the
        // last kept point turns more than 5 degrees from the last kept segment or lies
        // wooSegmentLength or more away; the array is then trimmed to that count.
        Vector2[] newPath = new Vector2[path.Length];
        newPath[0] = path[0];
        for (int i = start; i < path.Length - 1; i++)
        {
            angle = Vector2.Angle(path[i + 1] - path[start], lastVector);
            bool store = i == path.Length - 2; //last segment always store
            store |= start == 0; //always store second point to get path shape, make sure you disable extendPath before
            store |= angle > angleThreshold || (path[start] - path[i + 1]).magnitude >= wooSegmentLength;

            if (store)
            {
                lastVector = path[i + 1] - path[start];
                start = i + 1;
                newPath[newPointIndex++] = path[i + 1];
            }
        }

        Array.Resize(ref newPath, newPointIndex);
        return newPath;
    }

    private static void ExtendPath(ref Vector2[] path, float magnitude, bool shifted)
    {
        float shiftMultiplier = shifted ? -1 : 1;
        for (int i = 0; i < path.Length; i++)
        {
            if (i == 0)
            {
                path[i] += ExtensionShift(true, shifted) * magnitude;
            }
            else if (i == path.Length - 1)
            {
                path[i] += ExtensionShift(false, shifted) * magnitude;
            }
            else
            {
                path[i] += Bissect(path[i - 1], path[i], path[i + 1]) * shiftMultiplier * magnitude;
            }
        }
    }

    private static Vector2 ExtensionShift(bool start, bool shifted)
    {
        Vector2 result = start ? new Vector2(-1, 1) : new Vector2(1, 1);
        // For border 1 the diagonal is turned a quarter, (x, y) becoming (y, -x), so the start's
        // (-1, 1) becomes (1, 1).
        if (border != 0) result = new Vector2(result.y, -1 * result.x);

        // The shifted copy mirrors y for border 0 and x for border 1; for example, border 0's
        // start (-1, 1) becomes (-1, -1).
        if (shifted) result = new Vector2(border == 0 ? result.x : -1 * result.x, border == 0 ? -1 * result.y : result.y);

        return result;
    }

    private static Vector2 Bissect(Vector2 v1, Vector2 v2, Vector2 v3)
    {
        Vector2 p1 = (v1 - v2).normalized;
        Vector2 p2 = (v3 - v2).normalized;
        float angle = Vector2.Angle(v2 - v1, p2);
        if (Vector3.Cross(p1, p2).z > 0) angle = 360 - angle; //left or right
        // Vector2.Angle never exceeds 180, so the sign is negative exactly when the cross
        // product's z is positive, and the result follows the turn direction. For collinear points
        // p1+p2 is zero, so that point does not move.
        float neg = (angle > 180) ? -1 : 1; //direction of normals
        return neg * (p1 + p2).normalized;
    }

    public static void WuPath(Vector2[] path, Color color, bool ltr = true)
    {
        for (int i = 0; i < path.Length - 1; i++)
        {
            // Only the last segment gets addEnd 1, one extra pixel along its main axis; inner
            // segments end where the next one begins.
            WuLine(path[i], path[i + 1], color, i + 1 == path.Length - 1 ? 1 : 0, ltr);
        }
    }

    public static void WuLine(Vector2 start, Vector2 end, Color color, int addEnd, bool ltr)
    {
        if (Mathf.Abs(start.x - end.x) >= Mathf.Abs(start.y - end.y))
        {
            WuLine(start, end, color, 0, 1, addEnd, ltr);
        }
        else
        {
            WuLine(start, end, color, 1, 0, addEnd, ltr);
        }
    }
    public static void WuLine(Vector2 start, Vector2 end, Color color, int main, int sec, int addEnd, bool outerLeft)
    {
        float gradient = (end[sec] - start[sec]) / (end[main] - start[main]);
        float intersection = start[sec] - gradient * start[main];
        int xPxDirection = outerLeft ? 1 : -1;
        int plottedPixel, rightEndPoint;
        if (start[main] <= end[main])
        {
            plottedPixel = Mathf.RoundToInt(start[main]);
            rightEndPoint = Mathf.RoundToInt(end[main] + addEnd);
            // Pixels always run from the lower main end to the upper one. xPxDirection is flipped
            // by that swap and by which axis is main, so the extra pixels stay on one fixed side
            // of the start-to-end direction.
            xPxDirection = main < sec ? xPxDirection : -xPxDirection;
        }
        else
        {
            plottedPixel = Mathf.RoundToInt(end[main]);
            rightEndPoint = Mathf.RoundToInt(start[main] + addEnd);
            xPxDirection = main < sec ? -xPxDirection : xPxDirection;
        }
        for (int x = plottedPixel; x <= rightEndPoint; x++)
        {
            float wooWidthLeft = wooWidth;
            float secValue = intersection + x * gradient;
            int secPlottedPixel = xPxDirection > 0 ? Mathf.FloorToInt(secValue) : Mathf.CeilToInt(secValue);
            // Example: secValue 10.3 going +1 starts at pixel 10 with opacity 0.7, then pixels 11
            // and 12 at 1; the width left goes 1.3, 0.3, -0.7, so three pixels are erased.
            float diff = Mathf.Abs(secValue - secPlottedPixel);
            bool draw = true;
            while (wooWidthLeft > 0)
            {
                float opacity = draw ? 1 - diff : 1;
                Vector2 pos = sec > main ? new Vector2(x, secPlottedPixel) : new Vector2(secPlottedPixel, x);
                Point(pos,
                       color,
                       opacity);
                wooWidthLeft -= opacity;
                secPlottedPixel += xPxDirection;
                draw = false;
            }
        }
    }
    public static void Point(Vector2 position, Color color, float alpha)
    {
        if (position.x >= 0 && position.x < _w && position.y >= 0 && position.y < _h)
        {
            Point(_position(position),
                  color,
                  alpha);
        }
    }
    public static void Point(int position, Color color, float alpha)
    {
        // Alpha moves toward 0 by the given fraction: 200 at 0.7 becomes 60, and a full hit clears
        // it, so repeated hits only lower it.
        _pixels[position].a = (byte)Mathf.Lerp(_pixels[position].a, 0, alpha);
    }

    private static int _position(Vector2 position)
    {
        // A row-major index clamped into the buffer: on a buffer 100 wide, (5, 3) maps to 305.
        return (int)Mathf.Clamp(Mathf.RoundToInt(position.y) * _w + position.x, 0, _w * _h - 1);
    }

    /// <summary>
    /// The _w and _h parameters hide the buffer fields of the same names; here they are the curve's
    /// length and height.
    /// </summary>
    private static Vector2[] GenerateBezierParams(int _w, int _h, int _x, int _y, int rotation, int flip, int seed)
    {
        float bend = (UnityEngine.Random.value - 0.5f) * 0.2f;
        // bend moves the inner control points by up to ±0.1 along the border, and blend adds -0.2
        // to -0.4. After the doubling below, the tab top lies between 0.66 and 1.06 of the height.
        // The end points (0,0) and (1,0) are untouched, so every curve ends one length along x
        // from its start.
        float blend = -(0.2f + (UnityEngine.Random.value) * 0.2f);
        Vector2[] param = new Vector2[]{
            new Vector2(0, 0),
            new Vector2(0.25f + bend, blend),
            new Vector2(0.9f + bend, blend),
            new Vector2(0.0f + bend, 0.1f + blend),
            new Vector2(0.2f + bend, 0.73f + blend),
            new Vector2(0.2f + bend, 0.73f + blend),
            new Vector2(0.5f + bend, 0.73f + blend),
            new Vector2(0.8f + bend, 0.73f + blend),
            new Vector2(0.8f + bend, 0.73f + blend),
            new Vector2(1 + bend, 0.1f + blend),
            new Vector2(0.1f + bend, blend),
            new Vector2(0.75f + bend, blend),
            new Vector2(1, 0)
        };
        for (int i = 0; i < param.Length; i++)
        {
            param[i].y *= 2;
        }

        // C# keeps the dividend's sign, so a negative value never flips; otherwise a remainder of
        // 2 or 3 flips the curve and 0 or 1 does not.
        if ((flip % 4) >= 2) param = FlipParamsY(param);

        param = ScaleParams(param, _w, _h);
        param = RotateParams(param, -90f * rotation);
        param = MoveParams(param, _x, _y);
        return param;
    }
    private static Vector2[] FlipParamsY(Vector2[] arrayParams)
    {
        Vector2[] result = new Vector2[arrayParams.Length];
        for (int i = 0; i < arrayParams.Length; i++) result[i] = new Vector2(arrayParams[i].x, -arrayParams[i].y);
        return result;
    }
    private static Vector2[] MoveParams(Vector2[] arrayParams, int _x, int _y)
    {
        Vector2[] result = new Vector2[arrayParams.Length];
        for (int i = 0; i < arrayParams.Length; i++) result[i] = new Vector2(arrayParams[i].x + _x, arrayParams[i].y + _y);
        return result;
    }
    private static Vector2[] RotateParams(Vector2[] arrayParams, float degree)
    {
        // Rotate and scale change the array in place, while flip and move return new arrays.
        for (int i = 0; i < arrayParams.Length; i++)
        {
            arrayParams[i] = arrayParams[i].Rotate(degree);
        }
        return arrayParams;
    }
    private static Vector2[] ScaleParams(Vector2[] arrayParams, int _w, int _h)
    {
        for (int i = 0; i < arrayParams.Length; i++)
        {
            arrayParams[i].x *= _w;
            arrayParams[i].y *= _h;
        }
        return arrayParams;
    }
    public static Texture2D GetBlankTexture()
    {
        if (_blankTexture == null)
        {
            _blankTexture = new Texture2D(0, 0, TextureFormat.RGBA32, false);
        }
        return _blankTexture;
    }
}
