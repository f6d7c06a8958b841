/*
 * Handles items that sit directly in the menu bar. Hovering switches the open submenu only while
 * the menu already has one open, and clicking toggles the item's submenu. Left and Right move
 * between enabled top-level siblings and land on the first enabled entry of the new sibling's
 * submenu. Up, Down, Home and End move within the item's own submenu. GetPreferedLocations favours
 * placing the popup below the item in a horizontal bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace C1.WPF
{
    internal class C1MenuItemFirstLevel: C1MenuItemBehavior
    {
        #region C1MenuItemFirstLevel
        public C1MenuItemFirstLevel(C1MenuItem item):
            base(item)
        {
            
        }

        public override void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Hover alone never opens a top-level submenu; it only moves one that is already open,
            // after clearing the other items' open visuals.
            if (MenuItem.Menu.IsSubmenuOpen)
            {
                ResetIsSubmenuOpenVisuals(MenuItem);
                MenuItem.OnSubmenuOpening(new CancelSourceEventArgs { Source = MenuItem, Cancel = false });
            }
        }

        public override void OnMouseLeave(object sender, MouseEventArgs e)
        {

        }

        public override void OnMouseClick(object sender, MouseEventArgs e)
        {
            if (MenuItem.IsSubmenuOpen)
            {
                MenuItem.OnSubmenuClosing(new CancelSourceEventArgs { Source = MenuItem, Cancel = false });
            }
            else
            {
                MenuItem.OnSubmenuOpening(new CancelSourceEventArgs { Source = MenuItem, Cancel = false });
            }
        }

        public override C1MenuItem GetNextItem(Orientation orientation)
        {
            C1MenuItem newItem, nextItem;
            switch(orientation)
            {
                case Orientation.Horizontal:
                    var list = MenuItem.GetParentContainers<C1MenuItem>();
                    // Right wraps across siblings: with three top-level items and Index 2 the
                    // search starts at 0.
                    newItem = GetNextEnabledItem(list, (MenuItem.Index + 1) % list.Count);
                    if (newItem != null)
                    {
                        nextItem = GetNextEnabledItem(newItem.MenuItems, 0);
                        // When the new sibling has an enabled child, that child is returned and no
                        // opening is requested here. Otherwise the sibling's submenu is opened and
                        // the sibling itself becomes current.
                        if (nextItem == null)
                        {
                            newItem.OnSubmenuOpening(new CancelSourceEventArgs { Source = newItem, Cancel = false });
                            return newItem;
                        }
                        return nextItem;
                    }
                    else
                    {
                        return MenuItem;
                    }
                case Orientation.Vertical:
                default:
                    // Down enters the submenu at its first enabled child, and stays on this item
                    // if none is enabled.
                    newItem = GetNextEnabledItem(MenuItem.MenuItems, 0);
                    return newItem ?? MenuItem;
            }
        }

        public override C1MenuItem GetPrevItem(Orientation orientation)
        {
            C1MenuItem newItem, nextItem;
            switch(orientation)
            {
            
                case Orientation.Horizontal:
                    var list = MenuItem.GetParentContainers<C1MenuItem>();
                    // Left wraps the other way: Index 0 starts the backward search at the last
                    // sibling. Landing follows the same rule as GetNextItem and takes the first
                    // enabled child, not the last.
                    newItem = GetPrevEnabledItem(list, MenuItem.Index == 0 ? list.Count - 1 : MenuItem.Index - 1);
                    if (newItem != null)
                    {
                        nextItem = GetNextEnabledItem(newItem.MenuItems, 0);
                        if (nextItem == null)
                        {
                            newItem.OnSubmenuOpening(new CancelSourceEventArgs { Source = newItem, Cancel = false });
                            return newItem;
                        }
                        return nextItem;
                    }
                    else
                    {
                        return MenuItem;
                    }
                case Orientation.Vertical:
                default:
                    // Up enters the submenu at its last enabled child.
                    newItem = GetPrevEnabledItem(MenuItem.MenuItems, MenuItem.MenuItems.Count - 1);
                    return newItem ?? MenuItem;
                }
        }

        public override C1MenuItem GetLastItem()
        {
            // Unlike deeper items, Home and End search this item's children rather than its
            // siblings, and return null when none is enabled.
            return GetPrevEnabledItem(MenuItem.MenuItems, MenuItem.MenuItems.Count - 1);
        }

        public override C1MenuItem GetFirstItem()
        {
            return GetNextEnabledItem(MenuItem.MenuItems, 0);
        }        

        public override List<AnchorMatching> GetPreferedLocations()
        {
            // A horizontal bar prefers the popup under the item, first with left edges aligned,
            // then with right edges aligned, then above the item. A vertical menu falls back to
            // the side-by-side base placements.
            if (MenuItem.Menu.Orientation == Orientation.Horizontal)
            {
                return new List<AnchorMatching>
                {
                    new AnchorMatching 
                    {
                        FixedElementAnchor = Anchor.BottomLeft,
                        MoveableElementAnchor = Anchor.TopLeft
                    },
                    new AnchorMatching 
                    {
                        FixedElementAnchor = Anchor.BottomRight,
                        MoveableElementAnchor = Anchor.TopRight
                    },
                    new AnchorMatching 
                    {
                        FixedElementAnchor = Anchor.TopLeft,
                        MoveableElementAnchor = Anchor.BottomLeft
                    },
                    new AnchorMatching 
                    {
                        FixedElementAnchor = Anchor.TopRight,
                        MoveableElementAnchor = Anchor.BottomRight
                    },
                    new AnchorMatching 
                    {
                        FixedElementAnchor = Anchor.BottomLeft,
                        MoveableElementAnchor = Anchor.TopLeft
                    }
                };
            }
            return base.GetPreferedLocations();
        }

        public override void ShowSubItems()
        {
            Popup popup = MenuItem._elementSubItemsPopup;
            // Without boundary detection in a vertical menu, the popup is shifted right by the
            // item's width and up by its height. An item 120 wide and 24 high gives X = 120, Y =
            // -24.
            if (!MenuItem.Menu.DetectBoundaries && MenuItem.Menu.Orientation == Orientation.Vertical)
            {
                popup.RenderTransform = new TranslateTransform
                {
                    X = MenuItem.ActualWidth,
                    Y = -MenuItem.ActualHeight
                };
            }
            // Opens immediately, unlike the base, which defers the first opening.
            popup.IsOpen = true;
        }
        #endregion
    }
}
