/*
 * A cursor over a list that wraps at both ends: Next and Previous move the cursor and return the
 * item it then points at.
 */
using System.Collections.Generic;

public class CycleList<T>
{
    List<T> list = new List<T>();
    int index;

    public void Set(List<T> items)
    {
        list = new List<T>(items);
        index = 0;
    }

    public void Add(T item)
    {
        list.Add(item);
    }

    public T Current()
    {
        return list[index];
    }

    public T Next()
    {
        index = (index + 1) % list.Count;
        return list[index];
    }

    public T Previous()
    {
        index = (index - 1 + list.Count) % list.Count;
        return list[index];
    }

    public void SetIndex(T item)
    {
        index = list.IndexOf(item);
    }

    public void ResetIndex()
    {
        index = 0;
    }
}
