/*
 * Extension methods on List<T>: FindMin returns the element with the smallest key.
 */
using System;
using System.Collections.Generic;

public static class ListExtensions
{
    public static T FindMin<T, TKey>(this List<T> list, Func<T, TKey> key) where TKey : IComparable<TKey>
    {
        T min = list[0];
        TKey minKey = key(min);
        for (int i = 1; i < list.Count; i++)
        {
            TKey k = key(list[i]);
            if (k.CompareTo(minKey) < 0)
            {
                min = list[i];
                minKey = k;
            }
        }
        return min;
    }
}
