/*
 * Looks up the container generated for each item of an ItemsControl, falling back to the item
 * itself when it is an ItemsControl, and collects those of a requested type.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF
{
    internal static class C1RadialMenuExtensions
    {
        internal static ItemsControl GetContainer(this ItemsControl control, object item)
        {
            return control.ItemContainerGenerator.ContainerFromItem(item) as ItemsControl
                ?? item as ItemsControl;
        }

        internal static IList<T> GetContainers<T>(this ItemsControl control)
        {
            var containers = new List<T>();
            if (control != null)
            {
                foreach (var item in control.Items)
                {
                    object container = control.GetContainer(item);
                    // Items with no container, or with one that is not a T, are skipped, so the
                    // list can be shorter than Items.
                    if (container != null && container is T) containers.Add((T)container);
                }
            }
            return containers;
        }
    }
}
