/*
 * Implements the mouse and keyboard navigation of menu items, with one strategy object attached to
 * each C1MenuItem. The abstract base maps arrow, Home and End keys onto navigation methods and
 * supplies wrap-around searches for selectable items. C1MenuItemFirstLevel handles top-level
 * items: a click toggles the submenu, and hovering opens it only while the menu already has a
 * submenu open. C1MenuItemNonFirstLevel handles nested items: hovering opens the submenu after a
 * DispatcherTimer delay, which a mouse leave cancels. Navigation returns the item to move to and
 * may ask items to open or close their submenus on the way.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace C1.WPF.Menu
{
    /// <summary>
    /// Base strategy bound to a single menu item; the two nested subclasses differ in how siblings
    /// and children are reached.
    /// </summary>
    internal abstract class C1MenuItemBehavior
    {
        private bool _popupLoaded = false;

        public C1MenuItem MenuItem { get; set; }

        /// <summary>
        /// A null item is rejected at once because every member dereferences MenuItem.
        /// </summary>
        public C1MenuItemBehavior(C1MenuItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            this.MenuItem = item;
        }

        /// <summary>
        /// Returns the item that should become current after a key press; any other key returns the
        /// bound item unchanged. Home and End can return null when no item is selectable, unlike
        /// the arrow keys, which fall back to MenuItem.
        /// </summary>
        public virtual C1MenuItem HandleKey(Key key)
        {
            var retval = MenuItem;
            switch (key)
            {
                case Key.Right:
                    retval = GetNextItem(Orientation.Horizontal);
                    break;
                case Key.Left:
                    retval = GetPrevItem(Orientation.Horizontal);
                    break;
                case Key.Down:
                    retval = GetNextItem(Orientation.Vertical);
                    break;
                case Key.Up:
                    retval = GetPrevItem(Orientation.Vertical);
                    break;
                case Key.Home:
                    retval = GetFirstItem();
                    break;
                case Key.End:
                    retval = GetLastItem();
                    break;
            }
            return retval;
        }

        public abstract void OnMouseEnter();
        public abstract void OnMouseLeave();
        public abstract void OnMouseClick();

        public abstract C1MenuItem GetNextItem(System.Windows.Controls.Orientation orientation);
        public abstract C1MenuItem GetPrevItem(System.Windows.Controls.Orientation orientation);

        public abstract C1MenuItem GetFirstItem();
        public abstract C1MenuItem GetLastItem();

        /// <summary>
        /// Walks menuItem's sibling list: every sibling other than the bound item loses its
        /// open-submenu visual, and its open descendants are cleared recursively. The bound item
        /// keeps the visual only while its submenu is really open. OnMouseEnter calls this so that
        /// only the hovered branch looks expanded.
        /// </summary>
        public void ResetIsSubmenuOpenVisuals(C1MenuItem menuItem)
        {
            foreach (var item in menuItem.GetParentContainers<C1MenuItem>())
            {
                if (item != MenuItem)
                {
                    item.IsSubmenuOpenVisual = false;
                    if (item.IsSubmenuOpen)
                    {
                        foreach (var subitem in item.MenuItems)
                        {
                            ResetIsSubmenuOpenVisuals(subitem);
                        }
                    }
                }
                else if (this.MenuItem.IsSubmenuOpen)
                {
                    menuItem.IsSubmenuOpenVisual = true;
                }
            }
        }

        /// <summary>
        /// Circular forward search for the first keyboard-selectable item, starting at start.
        /// Example with 5 items and start 3: indexes 3, 4, 0, 1, 2 are checked. An empty list or no
        /// selectable item yields null. A negative start is clamped to 0 for the first pass and
        /// skips the second.
        /// </summary>
        public C1MenuItem GetNextEnabledItem(IList<C1MenuItem> items, int start)
        {
            for (var i = Math.Max(start, 0); i < items.Count; i++)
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
        /// Circular backward search from start. Example with 5 items and start 1: indexes 1, 0, 4,
        /// 3, 2 are checked. The first pass clamps start to the last index, and an empty list
        /// returns null.
        /// </summary>
        public C1MenuItem GetPrevEnabledItem(IList<C1MenuItem> items, int start)
        {
            for (var i = Math.Min(start, items.Count - 1); i >= 0; i--)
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

        /// <summary>
        /// An item takes keyboard focus only when it is enabled, visible and supports highlighting,
        /// so disabled or collapsed entries are skipped.
        /// </summary>
        private bool IskeyboardSelectable(C1MenuItem item)
        {
            return item.IsEnabled &&
                item.Visibility == Visibility.Visible &&
                item.IsHighlightSupported;
        }

        /// <summary>
        /// Strategy for items below the top level, where submenus open on hover after a delay.
        /// </summary>
        internal class C1MenuItemNonFirstLevel : C1MenuItemBehavior
        {
            public C1MenuItemNonFirstLevel(C1MenuItem item)
                : base(item)
            {
                // The interval is read once from the menu's MenuOpenDelay in milliseconds, so
                // later changes to that value do not affect behaviors that already exist.
                DelayTimer = new DispatcherTimer
                {
                    Interval = new TimeSpan(0, 0, 0, 0, MenuItem.Menu.MenuOpenDelay)
                };
                DelayTimer.Tick += new EventHandler(MouseActionComplete);
            }

            private DispatcherTimer DelayTimer { get; set; }
            private bool IsMouseEnterAction { get; set; }

            /// <summary>
            /// Acts as a one-shot timer by stopping itself first. The submenu opens only if the
            /// pointer is still over the item, which the flag records, and sibling submenus are
            /// collapsed first.
            /// </summary>
            private void MouseActionComplete(object sender, EventArgs e)
            {
                DelayTimer.Stop();

                if (this.IsMouseEnterAction)
                {
                    this.MenuItem.CollapseSibling();
                    if (this.MenuItem.HasContent)
                    {
                        this.MenuItem.OnSubmenuOpening(new Core.CancelSourceEventArgs() { Source = this.MenuItem, Cancel = false });
                    }
                }
            }

            /// <summary>
            /// Restarting the timer makes the delay count from the latest entry, so moving quickly
            /// across items opens nothing until the pointer rests.
            /// </summary>
            public override void OnMouseEnter()
            {
                this.ResetIsSubmenuOpenVisuals(this.MenuItem);
                DelayTimer.Stop();
                this.IsMouseEnterAction = true;
                DelayTimer.Start();
            }

            /// <summary>
            /// Clearing the flag as well as stopping the timer ensures that a pending tick cannot
            /// open the submenu.
            /// </summary>
            public override void OnMouseLeave()
            {
                DelayTimer.Stop();
                this.IsMouseEnterAction = false;
            }

            /// <summary>
            /// Cancels any pending hover action, then opens the submenu for a parent item or closes
            /// the whole menu for a leaf item.
            /// </summary>
            public override void OnMouseClick()
            {
                DelayTimer.Stop();

                if (MenuItem.HasContent)
                {
                    this.MenuItem.OnSubmenuOpening(new Core.CancelSourceEventArgs() { Source = this.MenuItem, Cancel = false });
                }
                else
                {
                    this.MenuItem.Menu.CloseMenu();
                }
            }

            /// <summary>
            /// Right moves into the submenu, and Down moves to the next sibling, or into the
            /// submenu when it is already open.
            /// </summary>
            public override C1MenuItem GetNextItem(Orientation orientation)
            {
                switch (orientation)
                {
                    case Orientation.Horizontal:
                        // With children but none selectable, the submenu is asked to open and
                        // focus stays here.
                        if (this.MenuItem.HasContent)
                        {
                            var nextItem = GetNextEnabledItem(this.MenuItem.MenuItems, 0);
                            if (nextItem != null)
                            {
                                return nextItem;
                            }
                            else if (!this.MenuItem.IsSubmenuOpen)
                            {
                                this.MenuItem.OnSubmenuOpening(new Core.CancelSourceEventArgs() { Source = this.MenuItem, Cancel = false });
                                return this.MenuItem;
                            }
                        }
                        return this.MenuItem;
                    case Orientation.Vertical:
                    default:
                        if (this.MenuItem.IsSubmenuOpen && this.MenuItem.HasContent)
                        {
                            var first = GetNextEnabledItem(this.MenuItem.MenuItems, 0);
                            return first != null ? first : this.MenuItem;
                        }
                        else
                        {
                            var neighbor = this.MenuItem.GetParentContainers<C1MenuItem>();
                            // The next sibling wraps: at Index 4 of 5 the search starts at 0.
                            var next = GetNextEnabledItem(neighbor, (this.MenuItem.Index + 1) % neighbor.Count);
                            return next != null ? next : MenuItem;
                        }
                }
            }

            /// <summary>
            /// Left closes this item's open submenu first; otherwise it climbs to the parent item,
            /// or stays put at level 0.
            /// </summary>
            public override C1MenuItem GetPrevItem(Orientation orientation)
            {
                switch (orientation)
                {
                    case Orientation.Horizontal:
                        if (this.MenuItem.IsSubmenuOpen)
                        {
                            this.MenuItem.OnSubmenuClosing(new Core.CancelSourceEventArgs() { Source = this.MenuItem, Cancel = false });
                            return this.MenuItem;
                        }
                        else if (this.MenuItem.Level == 0)
                        {
                            return this.MenuItem;
                        }
                        else
                        {
                            return this.MenuItem.ParentItem;
                        }
                    case Orientation.Vertical:
                    default:
                        if (this.MenuItem.IsSubmenuOpen && this.MenuItem.HasContent)
                        {
                            var last = GetPrevEnabledItem(this.MenuItem.MenuItems, this.MenuItem.MenuItems.Count - 1);
                            return last != null ? last : this.MenuItem;
                        }
                        else
                        {
                            var neighbor = this.MenuItem.GetParentContainers<C1MenuItem>();
                            var prev = GetPrevEnabledItem(neighbor,
                                this.MenuItem.Index == 0 ? neighbor.Count - 1 : this.MenuItem.Index - 1);
                            return prev != null ? prev : this.MenuItem;
                        }
                }
            }

            /// <summary>
            /// Home and End for nested items operate on the sibling list, not on this item's
            /// children.
            /// </summary>
            public override C1MenuItem GetLastItem()
            {
                return GetPrevEnabledItem(this.MenuItem.GetParentContainers<C1MenuItem>(),
                    this.MenuItem.GetParentContainers<C1MenuItem>().Count - 1);
            }

            public override C1MenuItem GetFirstItem()
            {
                return GetNextEnabledItem(this.MenuItem.GetParentContainers<C1MenuItem>(), 0);
            }
        }

        /// <summary>
        /// Strategy for top-level items, which have no hover delay.
        /// </summary>
        internal class C1MenuItemFirstLevel : C1MenuItemBehavior
        {
            public C1MenuItemFirstLevel(C1MenuItem item)
                : base(item)
            {
            }

            /// <summary>
            /// Hover switches the open submenu to this item only while some submenu of the menu is
            /// already open; otherwise hovering does nothing.
            /// </summary>
            public override void OnMouseEnter()
            {
                if (this.MenuItem.Menu.IsSubmenuOpen)
                {
                    this.ResetIsSubmenuOpenVisuals(this.MenuItem);
                    this.MenuItem.OnSubmenuOpening(new Core.CancelSourceEventArgs() { Source = this.MenuItem, Cancel = false });
                }
            }

            public override void OnMouseLeave()
            {
            }

            /// <summary>
            /// A click toggles the submenu.
            /// </summary>
            public override void OnMouseClick()
            {
                if (this.MenuItem.IsSubmenuOpen)
                {
                    this.MenuItem.OnSubmenuClosing(new Core.CancelSourceEventArgs() { Source = this.MenuItem, Cancel = false });
                }
                else
                {
                    this.MenuItem.OnSubmenuOpening(new Core.CancelSourceEventArgs() { Source = this.MenuItem, Cancel = false });
                }
            }

            /// <summary>
            /// Right moves to the next top-level item with wrap-around and lands on its first
            /// selectable child. If that item has none, its submenu is asked to open and the item
            /// itself is returned. Down enters this item's own children.
            /// </summary>
            public override C1MenuItem GetNextItem(Orientation orientation)
            {
                switch (orientation)
                {
                    case Orientation.Horizontal:
                        var neighbor = this.MenuItem.GetParentContainers<C1MenuItem>();
                        var next = GetNextEnabledItem(neighbor, (this.MenuItem.Index + 1) % neighbor.Count);
                        if (next != null)
                        {
                            var fitstMenuItem = GetNextEnabledItem(next.MenuItems, 0);
                            if (fitstMenuItem == null)
                            {
                                next.OnSubmenuOpening(new Core.CancelSourceEventArgs() { Source = next, Cancel = false });
                                return next;
                            }
                            return fitstMenuItem;
                        }
                        return this.MenuItem;
                    case Orientation.Vertical:
                    default:
                        var nextItem = GetNextEnabledItem(this.MenuItem.MenuItems, 0);
                        return nextItem != null ? nextItem : this.MenuItem;
                }
            }

            /// <summary>
            /// Mirrors GetNextItem: Left moves to the previous top-level item with wrap-around and
            /// lands on its first child, not its last. Up selects the last selectable child.
            /// </summary>
            public override C1MenuItem GetPrevItem(Orientation orientation)
            {
                switch (orientation)
                {
                    case Orientation.Horizontal:
                        var neighbor = this.MenuItem.GetParentContainers<C1MenuItem>();
                        var prev = GetPrevEnabledItem(neighbor, this.MenuItem.Index == 0 ?
                            neighbor.Count - 1 : this.MenuItem.Index - 1);
                        if (prev != null)
                        {
                            var fitstMenuItem = GetNextEnabledItem(prev.MenuItems, 0);
                            if (fitstMenuItem == null)
                            {
                                prev.OnSubmenuOpening(new Core.CancelSourceEventArgs() { Source = prev, Cancel = false });
                                return prev;
                            }
                            return fitstMenuItem;
                        }
                        return this.MenuItem;
                    case Orientation.Vertical:
                    default:
                        var pretItem = GetPrevEnabledItem(this.MenuItem.MenuItems, this.MenuItem.MenuItems.Count - 1);
                        return pretItem != null ? pretItem : this.MenuItem;
                }
            }

            /// <summary>
            /// Home and End for top-level items pick among this item's own children, unlike the
            /// nested strategy.
            /// </summary>
            public override C1MenuItem GetLastItem()
            {
                return GetPrevEnabledItem(this.MenuItem.MenuItems, this.MenuItem.MenuItems.Count - 1);
            }

            public override C1MenuItem GetFirstItem()
            {
                return GetNextEnabledItem(this.MenuItem.MenuItems, 0);
            }
        }
    }
}
