// Replacement of the RSG C-Sharp-Promise library: its enumerable helper.
using System;
using System.Collections.Generic;

namespace RSG.Promises
{
    public static class EnumerableExt
    {
        public static void Each<T>(this IEnumerable<T> source, Action<T> fn)
        {
            foreach (var item in source)
            {
                fn(item);
            }
        }
    }
}
