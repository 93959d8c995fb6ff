/*
 * Adds a membership test that returns false for a null or empty list instead of calling Contains
 * on it.
 */
using System;
using System.Collections.Generic;

public static class ListExtension
{
    public static bool IsContains<T>(this List<T> list, T item)
    {
        if (list == null || list.Count == 0) {
            return false;
        }

        return list.Contains(item);
    }
}
