/*
 * Collects independent extension helpers: tolerance-based colour comparison, length checks in
 * user-visible characters, sequence utilities (last n items, shuffling, maximum by key), prefab
 * instantiation under a parent, hierarchy paths, ray-plane intersection, deferred promise-timer
 * waits and rich-text colouring. The sequence-shuffle overloads share DoShuffle and differ only in
 * how the System.Random is seeded, and the Component overloads of AddInstance forward to the
 * GameObject ones.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using RSG;
using UnityEngine;
using Random = UnityEngine.Random;

namespace drataVio.core
{
    public static class Extensions
    {
        /// <summary>
        /// Half of one 1/255 step, so two colours match when every channel, alpha included, differs
        /// by less than half an 8-bit level.
        /// </summary>
        private const float ColorEps = 0.5f / 255;
        
        public static bool RoughlyEquals(this Color c1, Color c2)
        {
            return Mathf.Abs(c1.r - c2.r) < ColorEps && 
                   Mathf.Abs(c1.g - c2.g) < ColorEps && 
                   Mathf.Abs(c1.b - c2.b) < ColorEps && 
                   Mathf.Abs(c1.a - c2.a) < ColorEps;
        }
        
        public static bool CheckLength(this string s, int minLength, int maxLength)
        {
            // Counts text elements rather than chars, so a letter with a combining accent or a
            // surrogate-pair emoji counts as one; both bounds are inclusive.
            var strInfo = new StringInfo(s);
            var len = strInfo.LengthInTextElements;
            return len >= minLength && len <= maxLength;
        }

        public static IEnumerable<T> TakeLast<T>(this IEnumerable<T> source, int n) {
            if (source == null) {
                throw new ArgumentNullException("source");
            }
            if (n <= 0) {
                throw new ArgumentException("n = " + n + " <= 0");
            }
            // Keeps a sliding window of at most n items: for 1..5 and n = 2 it fills with 1,2,
            // then each later item drops the oldest, ending with 4,5; a shorter source returns all
            // its items.
            var result = new Queue<T>(n);
            using (var enumerator = source.GetEnumerator()) {
                while (result.Count < n && enumerator.MoveNext()) {
                    result.Enqueue(enumerator.Current);
                }
                //у нас наверняка кончилось все, но в enum могло быть
                //больше элементов, поэтому делаем строгую проверку
                while (enumerator.MoveNext()) {
                    //удаляем первый "когда у нас появился новый последний"
                    result.Dequeue();
                    result.Enqueue(enumerator.Current);
                }
            }
            // Runs eagerly: the whole source is consumed before returning, and argument errors are
            // thrown at the call.
            return result;
        }
        
        public static void Shuffle<T>(this T[] a)
        {
            // In-place Fisher-Yates: the int overload of Range excludes its upper bound, so j lies
            // in i..Length-1 and may equal i; the last slot needs no swap, and arrays of zero or
            // one item are left unchanged.
            for (var i = 0; i < a.Length - 1; i++)
            {
                var j = Random.Range(i, a.Length);
                var tmp = a[i];
                a[i] = a[j];
                a[j] = tmp;
            }
        }
        
        public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source) {
            // Time-seeded Random; the seeded overload gives the same order for the same seed and
            // input.
            return source.DoShuffle(new System.Random());
        }

        public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source, int seed) {
            return source.DoShuffle(new System.Random(seed));
        }
        
        static IEnumerable<T> DoShuffle<T>(this IEnumerable<T> source, System.Random rnd) {
            // The source is copied only when enumeration starts, and each item is yielded as soon
            // as its slot is fixed, so taking the first k items costs k swaps.
            T[] elements = source.ToArray ();
            for (int i = 0; i < elements.Length-1; i++)
            {
                int swapIndex = rnd.Next(i, elements.Length);
                T tmp = elements[i];
                elements[i] = elements[swapIndex];
                elements[swapIndex] = tmp;
                yield return elements[i];
            }
            // Lastly return the last element...
            if (elements.Length > 0)
                yield return elements[elements.Length - 1];
        }
        
        public static TSource MaxBy<TSource,TKey>(this IEnumerable<TSource> source,
                                                  Func<TSource,TKey> selector)
        {
            return source.MaxBy(selector, null);
        }

        public static TSource MaxBy<TSource,TKey>(this IEnumerable<TSource> source,
                                                  Func<TSource,TKey> selector,
                                                  IComparer<TKey> comparer)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (selector == null) throw new ArgumentNullException("selector");
            comparer = comparer ?? Comparer<TKey>.Default;

            using (IEnumerator<TSource> sourceIterator = source.GetEnumerator())
            {
                if (!sourceIterator.MoveNext())
                {
                    throw new InvalidOperationException("Sequence contains no elements");
                }
                TSource max = sourceIterator.Current;
                TKey maxKey = selector(max);

                while (sourceIterator.MoveNext())
                {
                    TSource candidate = sourceIterator.Current;
                    TKey candidateProjected = selector(candidate);
                    // Strictly greater, so among equal keys the first element wins, e.g. keys
                    // 3,5,5 return the element with the first 5.
                    if (comparer.Compare(candidateProjected, maxKey) > 0)
                    {
                        max = candidate;
                        maxKey = candidateProjected;
                    }
                }
                return max;
            }
        }

        public static GameObject AddInstance(this GameObject parent, GameObject prefab)
        {
            return UnityEngine.Object.Instantiate(prefab, parent.transform, false);
        }
        
        public static T AddInstance<T>(this GameObject parent, GameObject prefab) where T : MonoBehaviour
        {
            var pref = prefab.GetComponent<T>();
            // Unity's bool conversion makes this true when the prefab has no T component.
            if (!pref)
                throw new ArgumentException("prefab " + prefab.name + " doesn't have a script of type " + typeof(T));
            // Instantiating a component clones its whole GameObject and returns the T on the copy;
            // false keeps the prefab's local transform under the new parent.
            return UnityEngine.Object.Instantiate(pref, parent.transform, false);
        }
        
        public static T AddInstance<T>(this Component parent, GameObject prefab) where T : MonoBehaviour
        {
            return parent.gameObject.AddInstance<T>(prefab);
        }
        
        
        public static T AddInstance<T>(this GameObject parent, T prefab) where T : MonoBehaviour
        {
            return UnityEngine.Object.Instantiate(prefab, parent.transform, false);
        }
        
        public static T AddInstance<T>(this Component parent, T prefab) where T : MonoBehaviour
        {
            return parent.gameObject.AddInstance(prefab);
        }

        public static void SetActive(this Component comp, bool active) {
            comp.gameObject.SetActive(active);
        }
        
        public static string GetPath(this GameObject go)
        {
            var names = new List<string>();
    
                // Walks from the object up to the root, collecting names leaf first; the loop ends
                // when parent is null. Reversed below, Canvas > Panel > Button yields
                // "/Canvas/Panel/Button".
                for (var t = go.transform; t; t = t.transform.parent)
                {
                    names.Add(t.name);
                }
                var path = new StringBuilder();
                for (var i = names.Count - 1; i >= 0; i--)
                {
                    path.Append('/').Append(names[i] ?? string.Empty);
                }
                return path.ToString();
        }

        public static string GetPath(this Component comp)
        {
            return comp.gameObject.GetPath();
        }
        
        public static Vector3 GetIntersection(this Plane plane, Ray ray){
            var dist = 0f;
            // For a parallel ray Raycast sets dist to 0, so the ray origin is returned; for a
            // plane behind the ray it sets a negative dist, giving a point behind the origin.
            plane.Raycast(ray, out dist);
            return ray.GetPoint(dist);
        }
        
        public static Func<IPromise> WaitForFunc(this IPromiseTimer promiseTimer, float seconds)
        {
            // Returns a factory, so the wait starts only when the func is invoked, such as when a
            // promise chain reaches it.
            return () => promiseTimer.WaitFor(seconds);
        }

        public static Func<IPromise> WaitWhileFunc(this IPromiseTimer promiseTimer, Func<TimeData, bool> predicate)
        {
            return () => promiseTimer.WaitWhile(predicate);
        }
        
        public static Func<IPromise> WaitUntilFunc(this IPromiseTimer promiseTimer, Func<TimeData, bool> predicate)
        {
            return () => promiseTimer.WaitUntil(predicate);
        }

        public static long ToUnixMillis(this DateTime dt)
        {
            return Utilities.ToUnixMillis(dt);
        }

        public static string FormatTime(this TimeSpan ts)
        {
            return Utilities.FormatTime(ts);
        }

        // Rich text in the colour hex, e.g. "#01ADEF".
        public static string Color(this string s, string hex)
        {
            return "<color=" + hex + ">" + s + "</color>";
        }
    }
}
