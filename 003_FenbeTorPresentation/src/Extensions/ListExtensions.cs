/*
 * Picks the list item next to a given item, preferring the following one.
 */
using System;
using System.Collections.Generic;

namespace FenbeTor.Presentation.Extensions
{
    public static class ListExtensions
    {
        public static T ChooseItemNeighbour<T>(this IList<T> list, T item) where T : class
        {
            if (list.Count == 1)
            {
                return null;
            }

            var index = list.IndexOf(item);
            if (index < 0)
            {
                return null;
            }

            // For [a, b, c]: b gives c; c is last, so it gives b. A single-item list, an empty
            // list or an absent item gives null.
            var neighbourIndex = index == list.Count - 1 ? index - 1 : index + 1;
            return list[neighbourIndex];
        }
    }
}
