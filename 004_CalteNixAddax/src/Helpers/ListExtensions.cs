/*
 * Swaps two entries of a list in place and returns the same list so calls can be chained.
 */
using System.Collections.Generic;

namespace CalteNix.Addax.Helpers
{
    static class ListExtensions
    {
        public static IList<T> Swap<T>(this IList<T> list, int indexA, int indexB)
        {
            T tmp = list[indexA];
            list[indexA] = list[indexB];
            list[indexB] = tmp;
            return list;
        }
    }
}
