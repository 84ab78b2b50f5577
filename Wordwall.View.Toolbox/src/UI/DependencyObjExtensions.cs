/*
 * Queries the WPF trees around a DependencyObject: one method walks upward and multiplies uniform
 * scale factors, and the others search downward for descendants of a given type. The downward
 * searches collect each node's visual children, add any logical children not already present, and
 * recurse into each child in that order. This gives a depth-first order with each parent before
 * its descendants. FindChildren is lazy and removes duplicates only among one node's own children.
 * FindAllChildren builds a list and keeps each element once.
 */
namespace MILATOR.Wordwall.View.Toolbox.UI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Media;

    public static class DependencyObjExtensions
    {
        /// <summary>
        /// Climbs from obj through VisualTreeHelper.GetParent and multiplies in each transform that
        /// is a pure uniform scale. For example, a scale of 2 on the parent and 0.5 on the
        /// grandparent gives 1. A transform that also rotates, skews, translates or scales the axes
        /// differently is left out entirely and counts as 1.
        /// </summary>
        public static double GetTotalTransformScale(this DependencyObject obj)
        {
            double scale = 1;

            DependencyObject target = obj as DependencyObject;

            do
            {
                Visual element = target as Visual;
                if (element != null)
                {
                    Transform t = VisualTreeHelper.GetTransform(element);
                    if (t != null)
                    {
                        // With no rotation or skew terms, no offset and equal X and Y scale, M11
                        // alone is the scale factor.
                        if (t.Value.M12 == 0 && t.Value.M21 == 0 && t.Value.OffsetX == 0 && t.Value.OffsetY == 0 && t.Value.M11 == t.Value.M22)
                        {
                            scale *= t.Value.M11;
                        }
                    }
                }

                target = VisualTreeHelper.GetParent(target);
            }
            while (target != null);

            return scale;
        }

        public static T FindChild<T>(this DependencyObject parent) where T : DependencyObject
        {
            return FindChild<T>(parent, child => true);
        }

        public static T FindChild<T>(this DependencyObject parent, Func<T, bool> predicate) where T : DependencyObject
        {
            // First throws InvalidOperationException when nothing matches; TryFindChild handles a
            // lookup that may find nothing.
            return FindChildren(parent, predicate).First();
        }

        public static T TryFindChild<T>(this DependencyObject parent) where T : DependencyObject
        {
            T found;
            // Returns the first descendant of type T in search order, or null when there is none.
            return TryFindChild(parent, child => true, out found) ? found : null;
        }

        public static bool TryFindChild<T>(this DependencyObject parent, Func<T, bool> predicate, out T foundChild) where T : DependencyObject
        {
            foundChild = null;

            IEnumerable<T> results = FindChildren(parent, predicate);

            if (results.Count() == 0)
            {
                return false;
            }
            else
            {
                foundChild = results.First();
                return true;
            }
        }

        public static IEnumerable<T> FindChildren<T>(this DependencyObject parent, Func<T, bool> predicate) where T : DependencyObject
        {
            List<DependencyObject> children = new List<DependencyObject>();

            // A parent that is not a Visual contributes no children, so the search stops below it.
            if (parent is Visual)
            {
                int numberOfChildren = VisualTreeHelper.GetChildrenCount(parent);
                for (int i = 0; i < numberOfChildren; i++)
                {
                    children.Add(VisualTreeHelper.GetChild(parent, i));
                }

                foreach (var item in LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>())
                {
                    // Skips an element that is both a visual and a logical child of the same
                    // parent.
                    if (!children.Contains(item))
                    {
                        children.Add(item);
                    }
                }
            }

            foreach (DependencyObject child in children)
            {
                T typedChild = child as T;
                if (typedChild != null && predicate(typedChild))
                {
                    yield return typedChild;
                }

                // Every child is searched further, including ones that matched, so nested matches
                // are also returned after their matching ancestor.
                foreach (T foundDescendant in FindChildren(child, predicate))
                {
                    yield return foundDescendant;
                }
            }
        }

        /// <summary>
        /// Builds the full list eagerly, with no predicate. The Contains checks keep each element
        /// once, even when it is reached through two different parents.
        /// </summary>
        public static List<T> FindAllChildren<T>(this DependencyObject parent) where T : DependencyObject
        {
            List<DependencyObject> children = new List<DependencyObject>();

            if (parent is Visual)
            {
                int numberOfChildren = VisualTreeHelper.GetChildrenCount(parent);
                for (int i = 0; i < numberOfChildren; i++)
                {
                    children.Add(VisualTreeHelper.GetChild(parent, i));
                }

                foreach (var item in LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>())
                {
                    if (!children.Contains(item))
                    {
                        children.Add(item);
                    }
                }
            }

            List<T> foundChildren = new List<T>();
            foreach (var child in children)
            {
                T typedChild = child as T;
                if (typedChild != null && !foundChildren.Contains(typedChild))
                {
                    foundChildren.Add(typedChild);
                }

                foreach (T foundDescendant in child.FindAllChildren<T>())
                {
                    if (!foundChildren.Contains(foundDescendant))
                    {
                        foundChildren.Add(foundDescendant);
                    }
                }
            }

            return foundChildren;
        }
    }
}
