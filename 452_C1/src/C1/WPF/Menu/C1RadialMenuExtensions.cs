/*
 * Finds the generated container of each item in an ItemsControl and keeps those of a requested
 * type, in item order. When no container has been generated, the item itself is used if it is
 * already an ItemsControl.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace C1.WPF.Menu
{
    internal static class C1RadialMenuExtensions
    {
        internal static ItemsControl GetContainer(this ItemsControl control, object item)
        {
            return control.ItemContainerGenerator.ContainerFromItem(item) as ItemsControl ?? item as ItemsControl;
        }

        /// <summary>
        /// A null control gives an empty list. Items whose container is missing or of another type
        /// are skipped.
        /// </summary>
        internal static IList<T> GetContainers<T>(this ItemsControl control)
        {
            IList<T> items = new List<T>();
            if (control != null)
            {
                foreach (var obj in control.Items)
                {
                    object container = GetContainer(control, obj);
                    if (container != null && container is T)
                    {
                        items.Add((T)container);
                    }
                }
            }
            return items;
        }
    }
}
