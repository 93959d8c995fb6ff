using System;

public static class ArrayWizard
{
    /// <summary>Replaces array with a copy one shorter, without the element at index.</summary>
    public static void RemoveAt<T>(ref T[] array, int index)
    {
        T[] result = new T[array.Length - 1];
        Array.Copy(array, 0, result, 0, index);
        Array.Copy(array, index + 1, result, index, array.Length - index - 1);
        array = result;
    }
}
