/*
 * Typed lookups over a panel's UIElementCollection: all elements of a type, the first one, or how
 * many there are. Each lookup matches an element whose runtime type is T or derives from T,
 * checked by reflection on that type.
 */
namespace MILATOR.Wordwall.View.Toolbox.UI
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Controls;

    public static class UIElementCollectionExtensions
    {
        public static List<T> FindAll<T>(this UIElementCollection collection)
        {
            List<T> foundChildren = new List<T>();

            foreach (var obj in collection)
            {
                Type objType = obj.GetType();

                if (obj != null)
                {
                    // When T is an interface, nothing matches, since no runtime type equals it or
                    // is a subclass of it.
                    if (objType == typeof(T) || objType.IsSubclassOf(typeof(T)))
                    {
                        foundChildren.Add((T)obj);
                    }
                }
            }

            return foundChildren;
        }

        public static T Find<T>(this UIElementCollection collection)
        {
            foreach (var obj in collection)
            {
                Type objType = obj.GetType();

                if (obj != null)
                {
                    if (objType == typeof(T) || objType.IsSubclassOf(typeof(T)))
                    {
                        return (T)obj;
                    }
                }
            }

            // When nothing matches, null is converted to T, which gives null when T is a reference
            // type.
            return (T)Convert.ChangeType(null, typeof(T));
        }

        public static int Count<T>(this UIElementCollection collection)
        {
            int count = 0;

            foreach (var obj in collection)
            {
                Type objType = obj.GetType();

                if (obj != null)
                {
                    if (objType == typeof(T) || objType.IsSubclassOf(typeof(T)))
                    {
                        count++;
                    }
                }
            }

            return count;
        }
    }
}
