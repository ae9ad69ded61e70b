// Stand-in of the Facebook SDK: its dictionary helper, which copies every entry of another dictionary.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public static class DictionaryExtensions
    {
        public static void AddAllKVPFrom(this Dictionary<string, object> target, Dictionary<string, object> source)
        {
            foreach (var entry in source)
            {
                target[entry.Key] = entry.Value;
            }
        }
    }
}
