using System.Collections.Generic;

/// <summary>A cursor over a list that stops at both ends.</summary>
public class NavigationList<T>
{
    private readonly List<T> _items;
    private int _index;

    public NavigationList(List<T> items)
    {
        _items = items;
    }

    public int IndexOf(T item)
    {
        return _items.IndexOf(item);
    }

    public int CurrnetIndex { set { _index = value; } }

    public T Current { get { return _items[_index]; } }
    public T First { get { return _items[0]; } }
    public T Last { get { return _items[_items.Count - 1]; } }

    /// <summary>Moves the cursor one step on (not past the last item) and gives the item there.</summary>
    public T MoveNext
    {
        get
        {
            if (_index < _items.Count - 1) _index++;
            return Current;
        }
    }

    /// <summary>Moves the cursor one step back (not before the first item) and gives the item there.</summary>
    public T MovePrevious
    {
        get
        {
            if (_index > 0) _index--;
            return Current;
        }
    }
}
