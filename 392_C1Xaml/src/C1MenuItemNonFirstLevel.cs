/*
 * Handles items nested inside a submenu. Pointer enter and exit both restart one DispatcherTimer
 * and record which of them happened last. When the timer ticks after MenuOpenDelay, an enter
 * collapses siblings and opens this item's submenu, while an exit does nothing. Tapping bypasses
 * the delay. Arrow keys stay within the submenu tree, except where Left or Right reach its edge
 * and hand off to the top-level item's behavior to switch menus.
 */
using System;
using System.Linq;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;

namespace C1.Xaml
{
    internal class C1MenuItemNonFirstLevel : C1MenuItemBehavior
    {
        DispatcherTimer DelayTimer { get; set; }

        private bool IsMouseEnterAction { set; get; }

        public C1MenuItemNonFirstLevel(C1MenuItem item)
            : base(item)
        {
            DelayTimer = new DispatcherTimer();
            // The delay is read once here, so changing MenuOpenDelay later does not affect this
            // instance.
            DelayTimer.Interval = TimeSpan.FromMilliseconds(MenuItem.Menu.MenuOpenDelay);
            DelayTimer.Tick += MouseActionComplete;
        }

        private void MouseActionComplete(object sender, object e)
        {
            // Stopping here makes each enter or exit produce at most one tick.
            DelayTimer.Stop();
            if (IsMouseEnterAction)
            {
                MenuItem.CollapseSibling();
                if (MenuItem.HasItems)
                {
                    MenuItem.OnSubmenuOpening(new CancelSourceEventArgs { Source = this.MenuItem, Cancel = false });
                }
            }
        }

        public override void OnPointerEntered(object sender, PointerRoutedEventArgs e)
        {
            this.MenuItem.IsMouseOver = true;
            this.ResetIsSubmenuOpenVisuals(MenuItem);
            
            // Stopping before starting restarts the full interval, so only the last pointer action
            // within the delay takes effect.
            DelayTimer.Stop();
            IsMouseEnterAction = true;
            DelayTimer.Start();
        }

        public override void OnPointerExited(object sender, PointerRoutedEventArgs e)
        {
            this.MenuItem.IsMouseOver = false;
            DelayTimer.Stop();
            // With the flag false, the pending tick only stops the timer, which cancels an open
            // scheduled by an earlier enter.
            IsMouseEnterAction = false;
            DelayTimer.Start();
        }

        public override void OnPointerTapped(object sender, TappedRoutedEventArgs e)
        {
            // Stopping the timer keeps a pending hover action from running after the tap.
            this.DelayTimer.Stop();
            if (this.MenuItem.HasItems)
            {
                MenuItem.OnSubmenuOpening(new CancelSourceEventArgs { Source = this.MenuItem, Cancel = false });
            }
            else
            {
                // Tapping an item without children closes the whole menu.
                this.MenuItem.Menu.CloseMenu();
            }
        }

        /// <summary>
        /// Right enters the first enabled child. If no child is enabled and the submenu is closed,
        /// it raises the opening and stays here. Otherwise it asks the top-level ancestor's
        /// behavior for the next top-level item and moves only if the result lies under a different
        /// top-level item. With a single enabled top-level item, focus therefore stays here.
        /// </summary>
        public override C1MenuItem GetNextItem(Orientation orientation)
        {
            C1MenuItem result;
            switch (orientation)
            {
                case Orientation.Horizontal:
                    if (this.MenuItem.HasItems)
                    {
                        result = GetNextEnabledItem(this.MenuItem.MenuItems, 0);
                        if (result != null) return result;

                        if (!this.MenuItem.IsSubmenuOpen)
                        {
                            MenuItem.OnSubmenuOpening(new CancelSourceEventArgs { Source = this.MenuItem, Cancel = false });
                            return MenuItem;
                        }
                    }
                    result = this.MenuItem.FirstLevelMenu.MenuBehavior.GetNextItem(Orientation.Horizontal);
                    if (result.FirstLevelMenu != this.MenuItem.FirstLevelMenu)
                    {
                        return result;
                    }
                    return MenuItem;
                case Orientation.Vertical:
                    if (this.MenuItem.IsSubmenuOpen && this.MenuItem.HasItems)
                    {
                        result = GetNextEnabledItem(this.MenuItem.MenuItems, 0);
                        return result ?? MenuItem;
                    }
                    else
                    {
                        var list = this.MenuItem.GetParentContainers<C1MenuItem>();
                        result = GetNextEnabledItem(list, (this.MenuItem.Index + 1) % list.Count);
                        return result ?? MenuItem;
                    }
            }

            return MenuItem;
        }

        public override C1MenuItem GetPrevItem(Orientation orientation)
        {
            C1MenuItem result;
            switch (orientation)
            {
                case Orientation.Horizontal:
                    // Left first closes this item's own open submenu and keeps focus on the item.
                    if (this.MenuItem.IsSubmenuOpen)
                    {
                        MenuItem.OnSubmenuClosing(new CancelSourceEventArgs { Source = this.MenuItem, Cancel = false });
                        return MenuItem;
                    }
                    // Directly under a top-level item, Left switches to the previous top-level
                    // menu; deeper down, it returns to the parent item.
                    if (this.MenuItem.ParentItem.IsFirstLevel)
                    {
                        result = this.MenuItem.FirstLevelMenu.MenuBehavior.GetPrevItem(Orientation.Horizontal);
                        if (result.FirstLevelMenu != this.MenuItem.FirstLevelMenu)
                        {
                            return result;
                        }
                        return MenuItem;
                    }
                    return this.MenuItem.ParentItem;
                case Orientation.Vertical:
                    if (this.MenuItem.IsSubmenuOpen && this.MenuItem.HasItems)
                    {
                        result = GetPrevEnabledItem(this.MenuItem.MenuItems, this.MenuItem.MenuItems.Count - 1);
                        return result ?? MenuItem;
                    }
                    else
                    {
                        var list = this.MenuItem.GetParentContainers<C1MenuItem>();
                        // At Index 0, the backward search starts from the last sibling.
                        result = GetPrevEnabledItem(list, this.MenuItem.Index == 0 ? list.Count - 1 : this.MenuItem.Index - 1);
                        return result ?? MenuItem;
                    }
            }

            return MenuItem;
        }

        public override C1MenuItem GetLastItem()
        {
            // Home and End use the sibling list and return null when no sibling is enabled.
            return GetPrevEnabledItem(this.MenuItem.GetParentContainers<C1MenuItem>(), this.MenuItem.GetParentContainers<C1MenuItem>().Count - 1);
        }

        public override C1MenuItem GetFirstItem()
        {
            return GetNextEnabledItem(this.MenuItem.GetParentContainers<C1MenuItem>(), 0);
        }

        public override void ShowSubItems()
        {
            // Keeps the base class's deferred first open.
            base.ShowSubItems();
        }
    }
}
