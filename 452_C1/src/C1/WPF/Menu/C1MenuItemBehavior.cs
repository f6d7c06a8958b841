/*
 * Turns mouse and keyboard input on a menu item into submenu opening, closing and highlight
 * movement, with one behavior object per item. The abstract base holds the item, maps navigation
 * keys in HandleKey onto four abstract lookups, and supplies wrapping searches for the next or
 * previous item that can take keyboard highlight. One nested subclass serves top-level items,
 * toggling their submenus on click and moving sideways across the bar. The other serves nested
 * items, opening a submenu only after the hover delay runs out and moving into or out of child
 * lists. The lookups return the item to highlight next, usually keeping the current item when
 * nothing selectable is found, but the Home and End lookups can return null.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;

namespace C1.WPF.Menu
{
    internal abstract class C1MenuItemBehavior
    {
        /// <summary>
        /// The item whose input this object handles; the constructor rejects null, and every lookup
        /// measures its moves from this item.
        /// </summary>
        public C1MenuItem MenuItem { get; set; }

        private bool _popupLoaded;

        public abstract void OnMouseEnter(object sender, MouseEventArgs e);

        public abstract void OnMouseLeave(object sender, MouseEventArgs e);

        public abstract void OnMouseClick(object sender, MouseEventArgs e);

        public C1MenuItemBehavior(C1MenuItem item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }
            MenuItem = item;
        }

        /// <summary>
        /// Returns the item to highlight after a key press; unhandled keys return MenuItem
        /// unchanged, while Home and End return whatever GetFirstItem or GetLastItem finds, which
        /// is null when no item in that list is keyboard selectable.
        /// </summary>
        public virtual C1MenuItem HandleKey(Key key)
        {
            C1MenuItem menuItem = MenuItem;

            switch (key)
            {
                case Key.Down: menuItem = GetNextItem(Orientation.Vertical); break;
                case Key.Up: menuItem = GetPrevItem(Orientation.Vertical); break;
                case Key.Right: menuItem = GetNextItem(Orientation.Horizontal); break;
                case Key.Left: menuItem = GetPrevItem(Orientation.Horizontal); break;
                case Key.Home: menuItem = GetFirstItem(); break;
                case Key.End: menuItem = GetLastItem(); break;
                default: break;
            }
            return menuItem;
        }

        /// <summary>
        /// Clears the open-submenu highlight on every other item in menuItem's container list, and
        /// descends into any of them whose submenu is open so nested highlights are cleared too.
        /// When the loop reaches this behavior's own item and its submenu is open, the flag is set
        /// on the passed item instead.
        /// </summary>
        public void ResetIsSubmenuOpenVisuals(C1MenuItem menuItem)
        {
            foreach (var menuItemParent in menuItem.GetParentContainers<C1MenuItem>())
            {
                if (menuItemParent != MenuItem)
                {
                    menuItemParent.IsSubmenuOpenVisual = false;

                    if (menuItemParent.IsSubmenuOpen)
                    {
                        foreach (var childItem in menuItemParent.MenuItems)
                        {
                            ResetIsSubmenuOpenVisuals(childItem);
                        }
                    }
                }
                else if (MenuItem.IsSubmenuOpen)
                {
                    menuItem.IsSubmenuOpenVisual = true;
                }
            }
        }

        /// <summary>
        /// Searches forward from start to the end, then wraps to the beginning and stops before
        /// start, returning the first selectable item or null. For four items and start 2 the order
        /// is 2, 3, 0, 1. A negative start is treated as 0 and the wrap loop does not run; an empty
        /// list returns null.
        /// </summary>
        public C1MenuItem GetNextEnabledItem(IList<C1MenuItem> items, int start)
        {
            for (var i = System.Math.Max(start, 0); i < items.Count; i++)
            {
                if (IskeyboardSelectable(items[i]))
                {
                    return items[i];
                }
            }
            for (var i = 0; i < start; i++)
            {
                if (IskeyboardSelectable(items[i]))
                {
                    return items[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Mirror of GetNextEnabledItem: scans down from start, capped at the last index, to 0,
        /// then wraps from the last index down to just above start. For four items and start 1 the
        /// order is 1, 0, 3, 2; an empty list returns null.
        /// </summary>
        public C1MenuItem GetPrevEnabledItem(IList<C1MenuItem> items, int start)
        {
            for (var i = System.Math.Min(start, items.Count - 1); i >= 0; i--)
            {
                if (IskeyboardSelectable(items[i]))
                {
                    return items[i];
                }
            }
            for (var i = items.Count - 1; i > start; i--)
            {
                if (IskeyboardSelectable(items[i]))
                {
                    return items[i];
                }
            }
            return null;
        }

        public abstract C1MenuItem GetNextItem(Orientation orientation);

        public abstract C1MenuItem GetPrevItem(Orientation orientation);

        public abstract C1MenuItem GetFirstItem();

        public abstract C1MenuItem GetLastItem();

        /// <summary>
        /// An item can take keyboard highlight only when it is enabled, Visible (Hidden and
        /// Collapsed both fail) and reports IsHighlightSupported.
        /// </summary>
        private bool IskeyboardSelectable(C1MenuItem item)
        {
            return item.IsEnabled && item.Visibility == System.Windows.Visibility.Visible && item.IsHighlightSupported;
        }
        #region C1MenuItemNonFirstLevel implementation
        /// <summary>
        /// Behavior for items below the top bar: hovering starts a timer, and the submenu opens
        /// only if the hover is still in progress when the timer fires.
        /// </summary>
        internal class C1MenuItemNonFirstLevel : C1MenuItemBehavior
        {
            private System.Windows.Threading.DispatcherTimer DelayTimer { get; set; }

            private bool IsMouseEnterAction { get; set; }

            public C1MenuItemNonFirstLevel(C1MenuItem item) : base(item)
            {
                DelayTimer = new System.Windows.Threading.DispatcherTimer();
                // The delay is MenuOpenDelay read as milliseconds once, when the behavior is
                // built, so the item must already have its Menu at that point and later changes to
                // the delay do not reach this timer.
                DelayTimer.Interval = new System.TimeSpan(0, 0, 0, 0, MenuItem.Menu.MenuOpenDelay);
                DelayTimer.Tick += MouseActionComplete;
            }

            private void MouseActionComplete(object sender, System.EventArgs e)
            {
                // Stopping first makes each hover fire the timer once. IsMouseEnterAction is
                // cleared by OnMouseLeave, so only a hover still in progress collapses the
                // siblings and then opens this item's submenu.
                DelayTimer.Stop();
                if (IsMouseEnterAction)
                {
                    MenuItem.CollapseSibling();
                    if (MenuItem.HasContent)
                    {
                        // OpenSubmenu.
                        MenuItem.OnSubmenuOpening(new Core.CancelSourceEventArgs { Source = MenuItem, Cancel = false });
                    }
                }
            }

            public override void OnMouseEnter(object sender, MouseEventArgs e)
            {
                ResetIsSubmenuOpenVisuals(MenuItem);
                // Restarting the timer on each entry resets the delay, so moving quickly across
                // several items only opens the submenu of the item the pointer rests on.
                DelayTimer.Stop();

                IsMouseEnterAction = true;
                DelayTimer.Start();
            }

            public override void OnMouseLeave(object sender, MouseEventArgs e)
            {
                // Stopping the timer and clearing the flag cancels a pending open, so briefly
                // passing over an item does not open its submenu.
                DelayTimer.Stop();

                IsMouseEnterAction = false;
            }

            public override void OnMouseClick(object sender, MouseEventArgs e)
            {
                // A click skips the delay: an item with children opens its submenu at once, while
                // a leaf item closes the whole menu.
                DelayTimer.Stop();

                if (MenuItem.HasContent)
                {
                    // OpenSubmenu.
                    MenuItem.OnSubmenuOpening(new Core.CancelSourceEventArgs { Source = MenuItem, Cancel = false });
                }
                else
                {
                    // If the item has no sub menu, close the menu.
                    MenuItem.Menu.CloseMenu();
                }
            }

            /// <summary>
            /// Horizontal movement steps into the first selectable child; if none is found and the
            /// submenu is closed, it is opened and the item stays highlighted. Vertical movement
            /// enters an open submenu's first selectable child, otherwise moves to the next sibling
            /// with wrap-around.
            /// </summary>
            public override C1MenuItem GetNextItem(Orientation orientation)
            {
                C1MenuItem item;

                switch (orientation)
                {
                    // orientation not vertical
                    case Orientation.Horizontal:
                        if (MenuItem.HasContent)
                        {
                            item = GetNextEnabledItem(MenuItem.MenuItems, 0);
                            if (item != null)
                            {
                                return item;
                            }

                            if (!MenuItem.IsSubmenuOpen)
                            {
                                MenuItem.OnSubmenuOpening(new Core.CancelSourceEventArgs { Source = MenuItem, Cancel = false });
                                return MenuItem;
                            }
                        }
                        return MenuItem;

                    // orientation vertical
                    default:
                        if (MenuItem.IsSubmenuOpen && MenuItem.HasContent)
                        {
                            item = GetNextEnabledItem(MenuItem.MenuItems, 0);
                            return item ?? MenuItem;
                        }

                        var items = MenuItem.GetParentContainers<C1MenuItem>();

                        // For Index 2 among three items, (2 + 1) % 3 gives start 0, so the search
                        // wraps to the first sibling; if no sibling is selectable the current item
                        // is kept.
                        item = GetNextEnabledItem(items, (MenuItem.Index + 1) % items.Count);
                        return item ?? MenuItem;
                }
            }

            /// <summary>
            /// Horizontal movement first closes this item's open submenu and keeps it highlighted;
            /// a second press then moves to ParentItem, except at level 0, where the item stays.
            /// Vertical movement jumps to the last selectable child of an open submenu, or
            /// otherwise to the previous sibling.
            /// </summary>
            public override C1MenuItem GetPrevItem(Orientation orientation)
            {
                switch (orientation)
                {
                    // Horizontal
                    case Orientation.Horizontal:
                        if (MenuItem.IsSubmenuOpen)
                        {
                            MenuItem.OnSubmenuClosing(new Core.CancelSourceEventArgs { Source = MenuItem, Cancel = false });
                            return MenuItem;
                        }
                        return MenuItem.Level == 0 ? MenuItem : MenuItem.ParentItem;

                    // Vertical
                    default:
                        if (MenuItem.IsSubmenuOpen && MenuItem.HasContent)
                        {
                            return GetPrevEnabledItem(MenuItem.MenuItems, MenuItem.MenuItems.Count - 1) ?? MenuItem;
                        }

                        var items = MenuItem.GetParentContainers<C1MenuItem>();
                        // Index 0 starts the backward search at the last sibling, so moving up
                        // from the first item wraps to the bottom of the list.
                        return GetPrevEnabledItem(items, MenuItem.Index == 0 ? items.Count - 1 : MenuItem.Index - 1) ?? MenuItem;
                }
            }

            /// <summary>
            /// Home and End search this item's container list from either end, returning null if
            /// nothing in it is selectable.
            /// </summary>
            public override C1MenuItem GetLastItem()
            {
                return GetPrevEnabledItem(MenuItem.GetParentContainers<C1MenuItem>(), MenuItem.GetParentContainers<C1MenuItem>().Count - 1);
            }

            public override C1MenuItem GetFirstItem()
            {
                return GetNextEnabledItem(MenuItem.GetParentContainers<C1MenuItem>(), 0);
            }

        }
        #endregion

        #region C1MenuItemFirstLevel implementation
        /// <summary>
        /// Behavior for items on the top bar: clicking toggles the submenu, and hovering opens it
        /// only while the menu already shows a submenu, so pointing across the bar switches between
        /// open submenus without a click.
        /// </summary>
        internal class C1MenuItemFirstLevel : C1MenuItemBehavior
        {
            public C1MenuItemFirstLevel(C1MenuItem item) : base(item)
            {
            }

            public override void OnMouseEnter(object sender, MouseEventArgs e)
            {
                if(MenuItem.Menu.IsSubmenuOpen)
                {
                    ResetIsSubmenuOpenVisuals(MenuItem);

                    // Open submenu.
                    MenuItem.OnSubmenuOpening(new Core.CancelSourceEventArgs { Source = MenuItem, Cancel = false });
                }
            }

            /// <summary>
            /// Leaving a top-level item changes nothing, since hovering here starts no delayed open
            /// that would need cancelling.
            /// </summary>
            public override void OnMouseLeave(object sender, MouseEventArgs e)
            {
            }

            public override void OnMouseClick(object sender, MouseEventArgs e)
            {
                if (MenuItem.IsSubmenuOpen)
                {
                    // Close submenu.
                    MenuItem.OnSubmenuClosing(new Core.CancelSourceEventArgs { Source = MenuItem, Cancel = false });
                }
                else
                {
                    // Open submenu.
                    MenuItem.OnSubmenuOpening(new Core.CancelSourceEventArgs { Source = MenuItem, Cancel = false });
                }
            }

            /// <summary>
            /// Horizontal movement goes to the next selectable top-level item, wrapping from the
            /// last to the first, and lands on its first selectable child; if that item has no such
            /// child its submenu is opened and the item itself is returned. Vertical movement
            /// enters this item's own children, or stays put when none is selectable.
            /// </summary>
            public override C1MenuItem GetNextItem(Orientation orientation)
            {
                C1MenuItem parentItem;

                switch (orientation)
                {
                    // Horizontal
                    case Orientation.Horizontal:
                        var items = MenuItem.GetParentContainers<C1MenuItem>();
                        var item = GetNextEnabledItem(items, (MenuItem.Index + 1) % items.Count);
                        if (item != null)
                        {
                            var childItem = GetNextEnabledItem(item.MenuItems, 0);
                            if (childItem == null)
                            {
                                item.OnSubmenuOpening(new Core.CancelSourceEventArgs { Source = item, Cancel = false });
                                return item;
                            }
                            return childItem;
                        }
                        return MenuItem;

                    // Vertical
                    default:
                        parentItem = GetNextEnabledItem(MenuItem.MenuItems, 0);
                        return parentItem ?? MenuItem;
                }
            }

            /// <summary>
            /// Horizontal movement mirrors GetNextItem toward the previous top-level item, wrapping
            /// from Index 0 to the last, and still lands on that item's first selectable child
            /// rather than its last. Vertical movement picks the last selectable child, so Up from
            /// the bar reaches the bottom of the submenu.
            /// </summary>
            public override C1MenuItem GetPrevItem(Orientation orientation)
            {
                C1MenuItem parentItem;

                switch (orientation)
                {
                    // Horizontal
                    case Orientation.Horizontal:

                        var items = MenuItem.GetParentContainers<C1MenuItem>();

                        parentItem = GetPrevEnabledItem(items, MenuItem.Index == 0 ? items.Count - 1 : MenuItem.Index - 1);

                        if (parentItem != null)
                        {
                            var childItem = GetNextEnabledItem(parentItem.MenuItems, 0);

                            if (childItem == null)
                            {
                                parentItem.OnSubmenuOpening(new Core.CancelSourceEventArgs { Source = parentItem, Cancel = false });
                                return parentItem;
                            }

                            return childItem;
                        }
                        return MenuItem;

                    // Vertical
                    default:
                        parentItem = GetPrevEnabledItem(MenuItem.MenuItems, MenuItem.MenuItems.Count - 1);
                        return parentItem ?? MenuItem;
                }
            }

            /// <summary>
            /// Unlike the nested behavior, Home and End search this item's own children rather than
            /// its siblings, returning null when none is selectable.
            /// </summary>
            public override C1MenuItem GetLastItem()
            {
                return GetPrevEnabledItem(MenuItem.MenuItems, MenuItem.MenuItems.Count - 1);
            }

            public override C1MenuItem GetFirstItem()
            {
                return GetNextEnabledItem(MenuItem.MenuItems, 0);
            }
        }
        #endregion
    }
}
