using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF.Core
{
    /// <summary>
    /// Visual tree helper class.
    /// </summary>
    public static class VTreeHelper
    {
        /// <summary>
        /// Looks for child of specified type in visual tree.
        /// </summary>
        /// <param name="reference">The reference object.</param>
        /// <param name="type">The type of child to find.</param>
        /// <returns>Reference to a child of specified type or null.</returns>
        public static DependencyObject GetChildOfType(DependencyObject reference, Type type)
        {
            // Returns null when nothing matches, when the reference has no children, or when the
            // first-child chain ends.
            DependencyObject res = null;

            if (VisualTreeHelper.GetChildrenCount(reference) > 0)
            {
                // This follows only the first child at each level, so a match under any later
                // sibling is never found.
                res = VisualTreeHelper.GetChild(reference, 0);

                for (; res != null; res = VisualTreeHelper.GetChild(res, 0))
                {
                    if (type.IsAssignableFrom(res.GetType()))
                    {
                        return res;
                    }

                    // A leaf ends the descent. Without this check GetChild(res, 0) would be asked
                    // for a child that does not exist.
                    if (VisualTreeHelper.GetChildrenCount(res) <= 0)
                    {
                        break;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Looks for children of specified type in visual tree.
        /// </summary>
        /// <param name="reference">The reference object.</param>
        /// <param name="type">The type of children to find.</param>
        /// <param name="list">List to add found children to.</param>
        public static void GetChildrenOfType(DependencyObject reference, Type type, ref IList<DependencyObject> list)
        {
            DependencyObject temp = null;
            // This is a depth-first walk over all children, unlike GetChildOfType, which follows
            // only the first child at each level.
            int children = VisualTreeHelper.GetChildrenCount(reference);

            for (int i = 0; i < children; i++)
            {
                temp = VisualTreeHelper.GetChild(reference, i);

                if (temp != null)
                {
                    // A matching element is added but not searched further, so matches nested
                    // inside a match are left out.
                    if (type.IsAssignableFrom(temp.GetType()))
                    {
                        list.Add(temp);
                    }
                    else
                    {
                        if (VisualTreeHelper.GetChildrenCount(temp) > 0)
                        {
                            // The same list is passed down, so results build up in visual order,
                            // and any items already in the caller's list are kept.
                            GetChildrenOfType(temp, type, ref list);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks for first parent of specified type.
        /// </summary>
        /// <param name="reference">The reference object.</param>
        /// <param name="type">The type of parent to find.</param>
        /// <returns>Reference to a parent of specified type or null.</returns>
        public static DependencyObject GetParentOfType(DependencyObject reference, Type type)
        {
            return GetParentOfType(reference, type, null, false);
        }

        /// <summary>
        /// Looks for first parent of specified type in bounds of specified object.
        /// </summary>
        /// <param name="reference">The reference object.</param>
        /// <param name="type">The type of parent to find.</param>
        /// <param name="endObject">The end search object.</param>
        /// <returns>Reference to a parent of specified type or null.</returns>
        public static DependencyObject GetParentOfType(DependencyObject reference, Type type, DependencyObject endObject)
        {
            return GetParentOfType(reference, type, endObject, false);
        }

        /// <summary>
        /// Looks for first parent of specified type.
        /// </summary>
        /// <param name="reference">The reference object.</param>
        /// <param name="type">The type of parent to find.</param>
        /// <param name="lookOutsideVisualTree">Indicates whether the search should continue outside the visual tree.</param>
        /// <returns>Reference to a parent of specified type or null.</returns>
        public static DependencyObject GetParentOfType(DependencyObject reference, Type type, bool lookOutsideVisualTree)
        {
            return GetParentOfType(reference, type, null, lookOutsideVisualTree);
        }

        /// <summary>
        /// Looks for first parent of specified type in bounds of specified object.
        /// </summary>
        /// <param name="reference">The reference object.</param>
        /// <param name="type">The type of parent to find.</param>
        /// <param name="endObject">The end search object.</param>
        /// <param name="lookOutsideVisualTree">Indicates whether the search should continue outside the visual tree.</param>
        /// <returns>Reference to a parent of specified type or null.</returns>
        public static DependencyObject GetParentOfType(DependencyObject reference, Type type, DependencyObject endObject, bool lookOutsideVisualTree)
        {
            // The reference itself is never tested; only its ancestors can match.
            if (reference == null) { return null; }

            while (true)
            {
                var parent = VisualTreeHelper.GetParent(reference);

                // The logical parent is used only when the visual parent is missing and the caller
                // asked for it, and only for a FrameworkElement.
                if ((parent == null) && lookOutsideVisualTree)
                {
                    // if the visual tree does not lead to the root of the application, 
                    // do try to get to a FrameworkElement and use its logical parent instead

                    var element = reference as FrameworkElement;
                    if (element != null)
                    {
                        parent = element.Parent;
                    }
                }

                // endObject is exclusive. Reaching it stops the search before its type is checked,
                // so it can never be returned.
                if (null == parent || parent == endObject)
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
        /// Looks for first parent of any of types in list.
        /// </summary>
        /// <param name="reference">The reference object.</param>
        /// <param name="types">The list of types of parent to find.</param>
        /// <param name="endObject">The end search object.</param>
        /// <returns>Reference to a first parent that matches one of specified types or null.</returns>
        public static DependencyObject GetFirstParent(DependencyObject reference, IList<Type> types, DependencyObject endObject)
        {
            if (reference == null) { return null; }

            while (true)
            {
                var parent = VisualTreeHelper.GetParent(reference);

                // Unlike GetParentOfType, this never falls back to the logical parent.
                if ((null == parent) || (parent == endObject))
                {
                    return null;
                }

                var parentType = parent.GetType();
                // The types are tried in list order for each ancestor, but the nearest ancestor
                // that matches any of them wins.
                foreach (var type in types)
                {
                    if (type.IsAssignableFrom(parentType))
                    {
                        return parent;
                    }
                }

                reference = parent;
            }
        }
    }
}
