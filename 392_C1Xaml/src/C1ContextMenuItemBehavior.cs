/*
 * Handles keyboard navigation and popup placement for items inside a C1MenuList, which gives this
 * behavior to each item container. It keeps the non-first-level pointer and timer handling. Arrow
 * keys, however, never leave the list: Right and Left step into or out of submenus instead of
 * switching top-level menus. Up and Down cycle through the item's siblings or its open submenu,
 * using the base class's wrapping searches for enabled items.
 */
using System;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    internal class C1ContextMenuItemBehavior : C1MenuItemNonFirstLevel
    {
        public C1ContextMenuItemBehavior(C1MenuItem item)
            : base(item)
        {
        }

        /// <summary>
        /// Right (Horizontal) goes to the submenu's first enabled child. If no child is enabled and
        /// the submenu is closed, it raises the submenu opening and focus stays here. Down
        /// (Vertical) enters an open submenu, or else moves to the next enabled sibling.
        /// </summary>
        public override C1MenuItem GetNextItem(Orientation orientation)
        {
            C1MenuItem result = null;
            switch (orientation)
            {
                case Orientation.Horizontal:
                    if (this.MenuItem.HasItems)
                    {
                        result = GetNextEnabledItem(this.MenuItem.MenuItems, 0);
                        if (result == null && !this.MenuItem.IsSubmenuOpen)
                        {
                            this.MenuItem.OnSubmenuOpening(new CancelSourceEventArgs { Source = this.MenuItem, Cancel = false });
                        }
                    }
                    return result ?? MenuItem;
                case Orientation.Vertical:
                    if (this.MenuItem.IsSubmenuOpen && this.MenuItem.HasItems)
                    {
                        result = GetNextEnabledItem(this.MenuItem.MenuItems, 0);
                        return result ?? MenuItem;
                    }
                    else
                    {
                        var list = this.MenuItem.GetParentContainers<C1MenuItem>();
                        // The modulo wraps past the last sibling: at Index 2 of 3 siblings, the
                        // search starts at 0.
                        result = GetNextEnabledItem(list, (this.MenuItem.Index + 1) % list.Count);
                        return result ?? MenuItem;
                    }
            }
            return MenuItem;
        }

        /// <summary>
        /// Left closes this item's open submenu and keeps focus here. With no open submenu, it
        /// returns focus to the parent item unless this item is first level.
        /// </summary>
        public override C1MenuItem GetPrevItem(Orientation orientation)
        {
            C1MenuItem result;
            switch (orientation)
            {
                case Orientation.Horizontal:
                    result = MenuItem;
                    if (this.MenuItem.IsSubmenuOpen)
                    {
                        this.MenuItem.OnSubmenuClosing(new CancelSourceEventArgs { Source = this.MenuItem, Cancel = false });
                    }
                    else if (!this.MenuItem.IsFirstLevel)
                    {
                        result = MenuItem.ParentItem;
                    }
                    return result;
                case Orientation.Vertical:
                    if (this.MenuItem.IsSubmenuOpen && this.MenuItem.HasItems)
                    {
                        result = GetPrevEnabledItem(this.MenuItem.MenuItems, this.MenuItem.MenuItems.Count - 1);
                        return result ?? MenuItem;
                    }
                    else
                    {
                        var list = this.MenuItem.GetParentContainers<C1MenuItem>();
                        // Index 0 wraps to the last sibling as the starting point.
                        result = GetPrevEnabledItem(list, this.MenuItem.Index == 0 ? list.Count - 1 : this.MenuItem.Index - 1);
                        return result ?? MenuItem;
                    }
            }

            return MenuItem;
        }

        public override C1MenuItem GetLastItem()
        {
            // Home and End use the item's sibling list, not its children, and return null when no
            // sibling is enabled.
            return GetPrevEnabledItem(this.MenuItem.GetParentContainers<C1MenuItem>(), this.MenuItem.GetParentContainers<C1MenuItem>().Count - 1);
        }

        public override C1MenuItem GetFirstItem()
        {
            return GetNextEnabledItem(this.MenuItem.GetParentContainers<C1MenuItem>(), 0);
        }

        public override void MakeRelative(Popup popup)
        {
            // Places the submenu popup from this behavior's anchor preferences and passes the two
            // extra arguments as null.
            popup.MakeRelative(this.MenuItem, GetPreferedLocations, null, null);
        }
    }
}
