/*
 * Holds a puzzle grid's column and row counts as a value with value equality and an implicit
 * conversion to IntVector2.
 */
using System;

public struct GameFieldSize
{
    /// <summary>
    /// A default struct, so both counts are 0.
    /// </summary>
    public static GameFieldSize Empty = new GameFieldSize();
    public int Xcount;
    public int Ycount;

    public GameFieldSize(int xCount, int yCount)
    {
        Xcount = xCount;
        Ycount = yCount;
    }

    public override string ToString()
    {
        return "X: " + Xcount + " Y: " + Ycount;
    }

    public override bool Equals(System.Object obj)
    {
        // If parameter is null return false.
        if (obj is GameFieldSize)
        {
            GameFieldSize tmp = ((GameFieldSize)obj);

            return tmp.Xcount == Xcount && tmp.Ycount == Ycount;    
        }

        // Any other type, including IntVector2, also returns false.
        return false;
    }

    public static implicit operator IntVector2(GameFieldSize gameField)
    {
        return new IntVector2(gameField.Xcount, gameField.Ycount);
    }
}
