/*
 * Walks upward from an element through both content and visual parents. This lets lookups climb
 * from flow-document content, such as text elements, to the controls that host it.
 */
namespace MILATOR.Wordwall.View.Toolbox.UI
{
    using System.Windows;
    using System.Windows.Media;

    public static class DependencyObjectHelper
    {
        /// <summary>
        /// Tests obj itself first and then each parent from GetParent. Returns null when obj is
        /// null or when no ancestor is a T.
        /// </summary>
        public static T FindAncestorOrSelf<T>(this DependencyObject obj)
            where T : DependencyObject
        {
            do
            {
                T target = obj as T;

                if (target != null)
                {
                    return target;
                }

                obj = GetParent(obj);
            }
            while (obj != null);

            return null;
        }

        public static DependencyObject GetParent(DependencyObject obj)
        {
            if (obj == null)
            {
                return null;
            }
            else if (obj is ContentElement)
            {
                DependencyObject parentDOType = ContentOperations.GetParent(obj as ContentElement);
                if (parentDOType != null)
                {
                    return parentDOType;
                }
                else
                {
                    // When the content parent is null, the logical Parent of a
                    // FrameworkContentElement is used instead; any other ContentElement ends the
                    // climb.
                    FrameworkContentElement parentFrameworkElement = obj as FrameworkContentElement;
                    if (parentFrameworkElement == null)
                    {
                        return null;
                    }
                    else
                    {
                        return parentFrameworkElement.Parent;
                    }
                }
            }
            else
            {
                return VisualTreeHelper.GetParent(obj);
            }
        }
    }
}
