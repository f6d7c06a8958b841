using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Generic;

namespace System.Windows
{
    /// <summary>
    /// Extended helpers for browsing through the Visual Tree.
    /// It works like jQuery.children() for HTML DOM.
    /// </summary>
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// Returns immediate children of the specified <paramref name="depObject"/>.
        /// </summary>
        /// <param name="depObject"></param>
        /// <returns></returns>
        public static IEnumerable<DependencyObject> GetChildren(this DependencyObject depObject)
        {
            return GetChildren(depObject, false);
        }

        /// <summary>
        /// Returns immediate children of the specified <paramref name="depObject"/> or
        /// recursively all descendants when <paramref name="recursive"/> is <c>true</c>.
        /// </summary>
        /// <param name="depObject"></param>
        /// <param name="recursive"></param>
        /// <returns></returns>
        public static IEnumerable<DependencyObject> GetChildren(this DependencyObject depObject, bool recursive)
        {
            // Children are produced lazily; the tree is read as enumeration proceeds, so changes
            // in between are seen.
            int count = depObject.GetChildrenCount();
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(depObject, i);

                // Order is depth-first, with each child before its own descendants.
                yield return child;

                // recursively
                if (recursive)
                {
                    foreach (var desc in child.GetChildren(recursive))
                    {
                        yield return desc;
                    }
                }
            }
        }

        /// <summary>
        /// Helper extension for VisualTreeHelper.GetChild(childIndex)
        /// Returns the child at the specified index.
        /// </summary>
        /// <param name="depObject"></param>
        /// <param name="childIndex"></param>
        /// <returns></returns>
        public static DependencyObject GetChild(this DependencyObject depObject, int childIndex)
        {
            return VisualTreeHelper.GetChild(depObject, childIndex);
        }

        /// <summary>
        /// Helper extension for <code>FindName</code>.
        /// It finds immediate child with the specified name.
        /// For ChildWindow and some other objects this is not possible and
        /// the extension will help.
        /// </summary>
        /// <param name="depObject"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static DependencyObject GetChild(this DependencyObject depObject, string name)
        {
            return GetChild(depObject, name, false);
        }

        /// <summary>
        /// Helper extension for <code>FindName</code>.
        /// It finds child with the specified name.
        /// For ChildWindow and some other objects this is not possible and
        /// the extension will help.
        /// </summary>
        /// <param name="depObject"></param>
        /// <param name="name"></param>
        /// <param name="recursive"></param>
        /// <returns></returns>
        public static DependencyObject GetChild(this DependencyObject depObject, string name, bool recursive)
        {
            // Only immediate children are scanned here; depth comes from the recursive call below.
            foreach (var child in depObject.GetChildren())
            {
                var fe = child as FrameworkElement;
                if (fe != null)
                {
                    // didn't work for ChildWindow objects
                    if (fe.Name == name)
                    {
                        return fe;
                    }

                    // try FindName, ths works better with ChildWindow objects
                    var elName = fe.FindName(name) as DependencyObject;
                    if (elName != null)
                    {
                        return elName;
                    }
                }
                // retry we need it
                if (recursive)
                {
                    // Returns the first match in depth-first order; later matches with the same
                    // name are never reached.
                    var desc = child.GetChild(name, true);
                    if (desc != null)
                    {
                        return desc;
                    }
                }
            }
            // Returns null when nothing matches, including when the object has no children.
            return null;
        }

        /// <summary>
        /// Helper extension for VisualTreeHelper.GetChildrenCount()
        /// Returns the number of immediate children of the specified <paramref name="depObject">DependencyObject</paramref>
        /// </summary>
        /// <param name="depObject"></param>
        /// <returns></returns>
        public static int GetChildrenCount(this DependencyObject depObject)
        {
            return VisualTreeHelper.GetChildrenCount(depObject);
        }

        /// <summary>
        /// Helper extension for VisualTreeHelper.GetParent()
        /// Returns the immediate parent of the specified <paramref name="depObject"/>. 
        /// </summary>
        /// <param name="depObject"></param>
        /// <returns></returns>
        public static DependencyObject GetParent(this DependencyObject depObject)
        {
            return VisualTreeHelper.GetParent(depObject);
        }

        /// <summary>
        /// Helper extension that recursive tries to find parent of the specific type.
        /// Returns the immediate parent of the specified <paramref name="depObject"/> of the desired type.
        /// </summary>
        /// <param name="depObject"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static DependencyObject GetParentOfType(this DependencyObject depObject, Type type)
        {
            // Walks up to the root; the match is by exact type, so derived types are skipped.
            var parent = VisualTreeHelper.GetParent(depObject);
            if (parent != null)
            {
                // A subclass of the wanted type does not count as a match.
                if (!parent.GetType().Equals(type))
                {
                    return parent.GetParentOfType(type);
                }
                return parent;
            }
            // Returns null when no ancestor has exactly the given type.
            return null;
        }

        /// <summary>
        /// Runs the asctio for every runtime child in the specified <paramref name="depObject"/>.
        /// </summary>
        /// <param name="depObject"></param>
        /// <param name="action"></param>
        public static void MapElements(this DependencyObject depObject, Action<DependencyObject> action)
        {
            // Visits every descendant depth-first, with each parent acted on before its children.
            foreach (var child in depObject.GetChildren())
            {
                action(child);
                MapElements(child, action);
            }
        }

        /// <summary>
        /// Runs the asctio for every runtime child named <paramref name="name"/> in the specified <paramref name="depObject"/>.
        /// </summary>
        /// <param name="depObject"></param>
        /// <param name="name"></param>
        /// <param name="action"></param>
        public static void MapNamedElements(this DependencyObject depObject, string name, Action<DependencyObject> action)
        {
            foreach (var child in depObject.GetChildren())
            {
                if (child is FrameworkElement)
                {
                    var fe = child as FrameworkElement;
                    // Names are compared exactly; every match is acted on, and the search keeps
                    // going below matched elements too.
                    if (fe.Name == name)
                    {
                        action(child);
                    }
                }

                MapNamedElements(child, name, action);
            }
        }
    }
}
