/*
 * Keeps the current puzzle session settings in static fields and turns a difficulty mode index
 * into a grid size. The grid table depends on the device: smartphones use one of two tables,
 * picked by whether the no-ads purchase is set, and all other devices use a third. The piece count
 * is the grid's columns times rows, and PiecesLimit falls back to it until a positive limit is
 * set. Mode values outside a table's cases get a 3 by 2 grid.
 */
using System.Collections.Generic;

static public class GameState
{
    static public bool isStartedNewGame = false;
    static private int _puzzleIndex = 0;
    static private bool _puzzleRotation = false;
    /// <summary>
    /// Default mode 4, which the tablet table maps to 15 by 10.
    /// </summary>
    static private int mode = 4;
    /// <summary>
    /// Any value below 1 means no explicit limit.
    /// </summary>
    static private int piecesLimit = -1;
    static public int TotalModes = 9;

    static public string PictureSetAlias = string.Empty;
    static public string PicturePackageAlias = string.Empty;

    static public Dictionary<int, string> NameDifficulty = new Dictionary<int, string>();
    static public int Mode
    {
        get
        {
            return mode;
        }
        set
        {
            mode = value;
        }
    }
    #region PiecesLimit
    static public int PiecesLimit
    {
        // Example: with limit -1 and mode 4 on a tablet, this returns 15 times 10, so 150.
        get { return piecesLimit < 1 ? _GetNumbersPiecesCount(mode) : piecesLimit; }
        set { piecesLimit = value; }
    }

    static public void ResetPieciesLimit()
    {
        // Restores the fallback to the mode's piece count.
        piecesLimit = -1;
    }
    #endregion

  public static GameFieldSize GetPiecesCount(int gameMode)
    {
        return GetGameFieldSize(gameMode);
    }

    static public int _GetNumbersPiecesCount(int gameMode)
    {
        // Resolved through the device and purchase checks on every call, so the count changes if
        // the no-ads flag changes.
        GameFieldSize gameField = GameState.GetGameFieldSize(gameMode);

        return gameField.Xcount * gameField.Ycount;
    }

    /// <summary>
    /// A gameMode of -1 is passed on, and each table reads it as the stored mode.
    /// </summary>
    static public GameFieldSize GetGameFieldSize(int gameMode = -1)
    {
        if (ScreenSizeHelper.isSmartphone())
        {
            if (!Ads.AdsManager.isNoAdsPurchased)
            {
                return GetPhoneFieldSizeWithBanner(gameMode);
            }
            else
            {
                return GetPhoneFieldSize(gameMode);
            }
        }
        
        return GetAndroidTabletFieldSize(gameMode);        
    }
    public static int GetDefaultDifficulty()
    {
        return _GetNumbersPiecesCount(mode);
    }

    static GameFieldSize GetAndroidTabletFieldSize(int gameMode = -1)
    {
        // Only -1 means the stored mode; any other unmatched value, such as 9 or -2, falls through
        // to 3 by 2.
        switch (gameMode == -1 ? mode : gameMode)
        {
            case 0:
                return new GameFieldSize(7, 4);
            case 1:
                return new GameFieldSize(9, 5);
            case 2:
                return new GameFieldSize(11, 6);
            case 3:
                return new GameFieldSize(13, 8);
            case 4:
                return new GameFieldSize(15, 10);
            case 5:
                return new GameFieldSize(18, 11);
            case 6:
                return new GameFieldSize(20, 13);
            case 7:
                return new GameFieldSize(22, 15);
            case 8:
                return new GameFieldSize(24, 16);
        }
        return new GameFieldSize(3, 2);
    }


    static GameFieldSize GetPhoneFieldSize(int gameMode = -1)
    {
        // Cases run 0 to 9 here; mode 4 gives 16 by 7, so 112 pieces.
        switch (gameMode == -1 ? mode : gameMode)
        {
            case 0:
                return new GameFieldSize(7, 3);
            case 1:
                return new GameFieldSize(9, 4);
            case 2:
                return new GameFieldSize(11, 5);
            case 3:
                return new GameFieldSize(13, 6);
            case 4:
                return new GameFieldSize(16, 7);
            case 5:
                return new GameFieldSize(18, 8);
            case 6:
                return new GameFieldSize(19, 8);
            case 7:
                return new GameFieldSize(20, 9);
            case 8:
                return new GameFieldSize(22, 10);
            case 9:
                return new GameFieldSize(24, 11);
        }
        return new GameFieldSize(3, 2);
    }

    static GameFieldSize GetPhoneFieldSizeWithBanner(int gameMode = -1)
    {
        // With the banner, mode 4 gives 17 by 7, so 119 pieces; modes 5 and 6 match the no-banner
        // table.
        switch (gameMode == -1 ? mode : gameMode)
        {
            case 0:
                return new GameFieldSize(9, 4);
            case 1:
                return new GameFieldSize(11, 5);
            case 2:
                return new GameFieldSize(12, 5);
            case 3:
                return new GameFieldSize(14, 6);
            case 4:
                return new GameFieldSize(17, 7);
            case 5:
                return new GameFieldSize(18, 8);
            case 6:
                return new GameFieldSize(19, 8);
            case 7:
                return new GameFieldSize(22, 9);
            case 8:
                return new GameFieldSize(24, 10);
            case 9:
                return new GameFieldSize(26, 15);
        }
        return new GameFieldSize(3, 2);
    }

    static public bool GetRotation()
    {
        return _puzzleRotation;
    }

    static public void SetRotation(bool rotation)
    {
        _puzzleRotation = rotation;
    }

    static public int GetIndex()
    {
        return _puzzleIndex;
    }
    static public void SetIndex(int index)
    {
        // Stored as given, with no range check.
        _puzzleIndex = index;
    }

    static public int maxOrder()
    {
        // Reads the stored mode, not a parameter; any mode outside 0 to 9 returns 5.
        switch (mode)
        {
            case 0:
                return 3;
            case 1:
                return 3;
            case 2:
                return 2;
            case 3:
                return 2;
            case 4:
                return 1;
            case 5:
                return 1;
            case 6:
                return 3;
            case 7:
                return 1;
            case 8:
                return 0;
            case 9:
                return 2;
			default:
                return 5;
        }
    }
}
