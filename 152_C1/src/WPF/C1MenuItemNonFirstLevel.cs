/*
 * Handles items inside a submenu. Mouse enter and leave both restart one DispatcherTimer, and when
 * it fires only the latest action counts. An enter collapses sibling submenus and opens this
 * item's submenu, while a leave does nothing, so moving on before the delay cancels the pending
 * open. Left and Right close or open submenus, and at the edges they ask the first-level
 * ancestor's behavior to move to a neighbouring top-level menu. Other keys move among the item's
 * siblings with wraparound.
 */
using System;
using System.Linq;
using System.Windows.Threading;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
namespace C1.WPF
{
    internal class C1MenuItemNonFirstLevel: C1MenuItemBehavior
    {
        #region C1MenuItemNonFirstLevel
        DispatcherTimer DelayTimer { get; set; }
        bool IsMouseEnterAction { get; set; }
        public C1MenuItemNonFirstLevel(C1MenuItem item)
            : base(item)
        {
            DelayTimer = new DispatcherTimer();
            // The delay is read from Menu.MenuOpenDelay, in milliseconds, only once here; later
            // changes to that property do not reach an existing behavior.
            DelayTimer.Interval = new TimeSpan(0, 0, 0, 0, MenuItem.Menu.MenuOpenDelay);
            DelayTimer.Tick += MouseActionComplete;
        }

        void MouseActionComplete(object sender, EventArgs e)
        {
            DelayTimer.Stop();
            if (IsMouseEnterAction)
            {
                MenuItem.CollapseSibling();
                if (MenuItem.HasItems)
                {
                    MenuItem.OnSubmenuOpening(new CancelSourceEventArgs { Source = MenuItem, Cancel = false });
                }
            }
        }

        public override void OnMouseEnter(object sender, MouseEventArgs e)
        {
            ResetIsSubmenuOpenVisuals(MenuItem);
            // Stopping before starting makes each hover restart the full delay instead of firing
            // early because of an earlier event.
            DelayTimer.Stop();
            IsMouseEnterAction = true;
            DelayTimer.Start();
        }

        public override void OnMouseLeave(object sender, MouseEventArgs e)
        {
            DelayTimer.Stop();
            IsMouseEnterAction = false;
            DelayTimer.Start();
        }

        public override void OnMouseClick(object sender, MouseEventArgs e)
        {
            // A click acts at once and cancels any pending hover action; an item without children
            // closes the whole menu.
            DelayTimer.Stop();
            if (MenuItem.HasItems)
            {
                MenuItem.OnSubmenuOpening(new CancelSourceEventArgs { Source = MenuItem, Cancel = false });
            }
            else
            {
                MenuItem.Menu.CloseMenu();
            }
        }


        public override C1MenuItem GetNextItem(Orientation orientation)
        {
            C1MenuItem newItem;
            switch(orientation)
            {
                case Orientation.Horizontal:
                    if (MenuItem.HasItems)
                    {
                        newItem = GetNextEnabledItem(MenuItem.MenuItems, 0);
                        if (newItem != null)
                        {
                            return newItem;
                        }
                        // If all children are disabled, Right opens the closed submenu and stays.
                        // When the submenu is already open, it falls through to the top-level
                        // move.
                        if (!MenuItem.IsSubmenuOpen)
                        {
                            MenuItem.OnSubmenuOpening(new CancelSourceEventArgs { Source = MenuItem, Cancel = false });
                            return MenuItem;
                        }
                    }
                    // Delegates to the first-level item's Right handling, which may open that
                    // neighbour's submenu. The result is used only if it belongs to a different
                    // first-level menu, so wrapping back to the same one leaves focus here.
                    newItem = MenuItem.FirstLevelMenu.MenuBehavior.GetNextItem(Orientation.Horizontal);
                    if (newItem.FirstLevelMenu != MenuItem.FirstLevelMenu)
                    {
                        return newItem;
                    }
                    return MenuItem;
                case Orientation.Vertical:
                default:
                    // While the submenu is open, Up and Down step into it instead of across
                    // siblings.
                    if (MenuItem.IsSubmenuOpen && MenuItem.HasItems)
                    {
                        newItem = GetNextEnabledItem(MenuItem.MenuItems, 0);
                        return newItem ?? MenuItem;
                    }
                    var list = MenuItem.GetParentContainers<C1MenuItem>();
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
                    // Left first closes this item's own open submenu. On a later press it climbs
                    // to the parent, or, directly under the bar, moves to the previous top-level
                    // menu.
                    if (MenuItem.IsSubmenuOpen)
                    {
                        MenuItem.OnSubmenuClosing(new CancelSourceEventArgs { Source = MenuItem, Cancel = false }); 
                        return MenuItem;
                    }
                    if (MenuItem.ParentItem.IsFirstLevel)
                    {
                        newItem = MenuItem.FirstLevelMenu.MenuBehavior.GetPrevItem(Orientation.Horizontal);
                        if (newItem.FirstLevelMenu != MenuItem.FirstLevelMenu)
                        {
                            return newItem;
                        }
                        return MenuItem;
                    }
                    return MenuItem.ParentItem;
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
            return GetPrevEnabledItem(MenuItem.GetParentContainers<C1MenuItem>(), MenuItem.GetParentContainers<C1MenuItem>().Count - 1);
        }

        public override C1MenuItem GetFirstItem()
        {
            return GetNextEnabledItem(MenuItem.GetParentContainers<C1MenuItem>(), 0);
        }

        

        public override void ShowSubItems()
        {
            // Without boundary detection, the popup is forced to open on the right before the base
            // opens it.
            if (!MenuItem.Menu.DetectBoundaries && MenuItem._elementSubItemsPopup.Placement != PlacementMode.Right)
            {
                MenuItem._elementSubItemsPopup.Placement = PlacementMode.Right;
            }
            base.ShowSubItems();
        }
        #endregion
    }
}
