/*
 * Random-element helpers for sequences, either with a shared Random or with one passed in by the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class RandomEnumerableExtensions
{
    private static readonly Random random = new Random();

    public static T RandomElement<T>(this IEnumerable<T> enumerable)
    {
        return RandomElementUsing<T>(enumerable, random);
    }

    /// <summary>
    /// Next's upper bound is exclusive, so the index is from 0 to Count-1.
    /// </summary>
    public static T RandomElementUsing<T>(this IEnumerable<T> enumerable, Random rand)
    {
        // Count and ElementAt each enumerate the sequence; on an empty sequence, Next(0, 0)
        // returns 0 and ElementAt(0) throws.
        int index = rand.Next(0, enumerable.Count());
        return enumerable.ElementAt(index);
    }

    public static int RandomElementIndex<T>(this IEnumerable<T> enumerable)
    {
        return RandomElementIndexUsing<T>(enumerable, random);
    }

    public static int RandomElementIndexUsing<T>(this IEnumerable<T> enumerable, Random rand)
    {
        return rand.Next(0, enumerable.Count());
    }
}
