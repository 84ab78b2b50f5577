/*
 * Extension helpers for lists. Contains and Count scan the whole list in order against a
 * predicate. Shuffle reorders a list in place, drawing from one shared Random. FillSeries replaces
 * a list's content with 0, 1, 2…, optionally wrapped by a modulus.
 */
using System;
using System.Collections.Generic;

namespace MILATOR.Wordwall.Toolbox.Collections
{
    public static class ListExtensions
    {
        public static bool Contains<T>(this List<T> list, Predicate<T> match)
        {
            foreach(var item in list)
            {
                if(match(item))
                {
                    return true;
                }
            }
            return false;
        }

        public static int Count<T>(this List<T> list, Predicate<T> match)
        {
            var count = 0;
            foreach (var item in list)
            {
                if (match(item))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Every Shuffle call shares this generator; a positive seed replaces it, so later unseeded
        /// calls continue that seeded sequence.
        /// </summary>
        private static Random rng = new Random();  

        public static void Shuffle<T>(this IList<T> list, int seed = 0)  
        {
            if (seed > 0)
            {
                rng = new Random(seed);
            }

            int n = list.Count;  
            while (n > 1) {  
                n--;
                // k runs from 0 to n inclusive, so an element may stay where it is, and walking n
                // down gives each ordering an equal chance.
                int k = rng.Next(n + 1);  
                T value = list[k];  
                list[k] = list[n];  
                list[n] = value;  
            }
        }

        public static void FillSeries<T>(this IList<T> list, int count, int? limit = null)
        {
            list.Clear();
            for (int i = 0; i < count; i++)
            {
                // Count 5 with limit 3 gives 0,1,2,0,1; T must accept an int through
                // Convert.ChangeType, and a limit of 0 throws on the modulus.
                list.Add((T)Convert.ChangeType(limit != null ? i % limit : i, typeof(T)));
            }
        }
    }
}
