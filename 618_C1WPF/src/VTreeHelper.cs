/*
 * Static searches over the WPF visual tree. Child searches go downward from a reference element.
 * Parent searches walk VisualTreeHelper.GetParent upward, optionally stop before an end object,
 * and can fall back to FrameworkElement.Parent. Type matches use IsAssignableFrom, so derived
 * types also match.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace C1.WPF
{
    /// <summary>
    /// Provides a helper class for navigating the visual tree,
    /// including finding ancestors and descendants of specific types.
    /// </summary>
    public static class VTreeHelper
    {
        /// <summary>
        /// Follows only the first child at each level and stops at the first match, or returns null
        /// at a childless node. A match under a second or later child is not found.
        /// </summary>
        public static DependencyObject GetChildOfType(DependencyObject reference, Type type)
        {
            DependencyObject child = null;

            if (VisualTreeHelper.GetChildrenCount(reference) > 0)
            {
                child = VisualTreeHelper.GetChild(reference, 0);
                while (child != null)
                {
                    if (type.IsAssignableFrom(child.GetType()))
                    {
                        return child;
                    }
                    else if (VisualTreeHelper.GetChildrenCount(child) > 0)
                    {
                        child = VisualTreeHelper.GetChild(child, 0);
                    }
                    else
                    {
                        break;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Depth-first search that appends every descendant of the type to list, which must already
        /// exist. It does not descend into a matched element, so matches nested inside a match are
        /// skipped.
        /// </summary>
        public static void GetChildrenOfType(DependencyObject reference, Type type, ref IList<DependencyObject> list)
        {
            DependencyObject child = null;

            int count = VisualTreeHelper.GetChildrenCount(reference);
            for (int i = 0; i < count; i++)
            {
                child = VisualTreeHelper.GetChild(reference, i);
                if (child != null)
                {
                    if (type.IsAssignableFrom(child.GetType()))
                    {
                        list.Add(child);
                    }
                    else if (VisualTreeHelper.GetChildrenCount(child) > 0)
                    {
                        GetChildrenOfType(child, type, ref list);
                    }
                }
            }
        }

        public static DependencyObject GetParentOfType(DependencyObject reference, Type type)
        {
            return GetParentOfType(reference, type, null, false);
        }

        public static DependencyObject GetParentOfType(DependencyObject reference, Type type, DependencyObject endObject)
        {
            return GetParentOfType(reference, type, endObject, false);
        }

        public static DependencyObject GetParentOfType(DependencyObject reference, Type type, bool lookOutsideVisualTree)
        {
            return GetParentOfType(reference, type, null, lookOutsideVisualTree);
        }

        /// <summary>
        /// The reference itself is never tested; the search starts at its parent. Reaching
        /// endObject returns null, so endObject is never returned even if it matches.
        /// </summary>
        public static DependencyObject GetParentOfType(DependencyObject reference, Type type, DependencyObject endObject, bool lookOutsideVisualTree)
        {
            if (reference == null)
                return null;

            while (true)
            {
                DependencyObject parent = VisualTreeHelper.GetParent(reference);
                // With lookOutsideVisualTree, an element with no visual parent continues through
                // its logical Parent.
                if (parent == null && lookOutsideVisualTree)
                {
                    var f = reference as FrameworkElement;
                    if (f != null)
                    {
                        parent = f.Parent;
                    }
                }
                if (parent == null || parent == endObject)
                {
                    return null;
                }

                if (type.IsAssignableFrom(parent.GetType()))
                {
                    return parent;
                }

                reference = parent;
            }
        }

        /// <summary>
        /// Returns the nearest ancestor matching any type in types, so the order of types does not
        /// change which ancestor wins. The search stops before endObject and uses only the visual
        /// tree.
        /// </summary>
        public static DependencyObject GetFirstParent(DependencyObject reference, IList<Type> types, DependencyObject endObject)
        {
            if (reference == null)
                return null;

            while (true)
            {
                DependencyObject parent = VisualTreeHelper.GetParent(reference);
                if (parent == null || parent == endObject)
                {
                    return null;
                }

                Type parentType = parent.GetType();
                foreach (Type t in types)
                {
                    if (t.IsAssignableFrom(parentType))
                    {
                        return parent;
                    }
                }

                reference = parent;
            }
        }
    }
}
