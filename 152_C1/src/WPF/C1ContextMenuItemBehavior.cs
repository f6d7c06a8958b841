/*
 * Supplies keyboard navigation and popup placement for items shown in a C1MenuList, and reuses the
 * hover and click timing of the non-first-level behavior. Unlike that base, Right and Left never
 * jump to a neighbouring top-level menu. Right goes down into the item's own submenu, and Left
 * closes that submenu or climbs to the parent item. Up, Down, Home and End move among the items
 * returned by GetParentContainers, wrapping at either end.
 */
using System;
using System.Linq;
using System.Windows.Controls;

namespace C1.WPF
{
    internal class C1ContextMenuItemBehavior: C1MenuItemNonFirstLevel
    {
        public C1ContextMenuItemBehavior(C1MenuItem item):
            base(item)
        {

        }

        public override C1MenuItem GetNextItem(Orientation orientation)
        {
            C1MenuItem newItem = null;
            switch (orientation)
            {
                case Orientation.Horizontal:
                    if (MenuItem.HasItems)
                    {
                        // Right picks the first enabled child. If every child is disabled and the
                        // submenu is closed, the submenu is opened and focus stays on this item.
                        newItem = GetNextEnabledItem(MenuItem.MenuItems, 0);
                        if (newItem == null && !MenuItem.IsSubmenuOpen)
                        {
                            MenuItem.OnSubmenuOpening(new CancelSourceEventArgs { Source = MenuItem, Cancel = false });
                        }
                    }
                    return newItem ?? MenuItem;
                case Orientation.Vertical:
                default:
                    if (MenuItem.IsSubmenuOpen && MenuItem.HasItems)
                    {
                        newItem = GetNextEnabledItem(MenuItem.MenuItems, 0);
                        return newItem ?? MenuItem;
                    }
                    var list = MenuItem.GetParentContainers<C1MenuItem>();
                    // Down wraps: with four siblings and Index 3 the search starts at 0.
                    // GetNextEnabledItem skips disabled siblings, and this item is returned when
                    // none is enabled.
                    newItem = GetNextEnabledItem(list, (MenuItem.Index + 1) % list.Count);
                    return newItem ?? MenuItem;
                
            }
        }

        public override C1MenuItem GetPrevItem(Orientation orientation)
        {
            C1MenuItem newItem;
            switch (orientation)
            {
                case Orientation.Horizontal:
                    newItem = MenuItem;
                    if (MenuItem.IsSubmenuOpen)
                    {
                        MenuItem.OnSubmenuClosing(new CancelSourceEventArgs { Source = MenuItem, Cancel = false });
                    }
                    else
                    {
                        // Left on a closed item climbs to its parent only when the item is not
                        // first-level; otherwise the item itself is returned.
                        if (!MenuItem.IsFirstLevel)
                        {
                            newItem = MenuItem.ParentItem;
                        }
                    }
                    return newItem;
                case Orientation.Vertical:
                default:
                    if (MenuItem.IsSubmenuOpen && MenuItem.HasItems)
                    {
                        newItem = GetPrevEnabledItem(MenuItem.MenuItems, MenuItem.MenuItems.Count - 1);
                        return newItem ?? MenuItem;
                    }
                    var list = MenuItem.GetParentContainers<C1MenuItem>();
                    newItem = GetPrevEnabledItem(list, MenuItem.Index == 0 ? list.Count - 1 : MenuItem.Index - 1);
                    return newItem ?? MenuItem;

            }
        }

        public override C1MenuItem GetLastItem()
        {
            // End and Home search the sibling list, not the submenu, and return null when no
            // sibling is enabled.
            return GetPrevEnabledItem(MenuItem.GetParentContainers<C1MenuItem>(), MenuItem.GetParentContainers<C1MenuItem>().Count - 1);
        }

        public override C1MenuItem GetFirstItem()
        {
            return GetNextEnabledItem(MenuItem.GetParentContainers<C1MenuItem>(), 0);
        }

        public override void MakeRelative(System.Windows.Controls.Primitives.Popup popup)
        {
            popup.MakeRelative(MenuItem, GetPreferedLocations, null, null, false);
        }
    }
}
