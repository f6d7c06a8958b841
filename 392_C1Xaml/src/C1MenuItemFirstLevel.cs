/*
 * Handles items at the top level of a C1Menu. Tapping alternates between raising the submenu's
 * closing and opening. Hovering raises the opening only when the menu already has a submenu open.
 * Left and Right move between enabled top-level items with wrap-around, then descend into or open
 * the target's submenu. Up, Down, Home and End work on the item's own children. The subitems popup
 * is placed below or beside the item depending on the menu's Orientation.
 */
using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    internal class C1MenuItemFirstLevel : C1MenuItemBehavior
    {
        public C1MenuItemFirstLevel(C1MenuItem item)
            : base(item)
        {
        }

        public override void OnPointerEntered(object sender, PointerRoutedEventArgs e)
        {
            this.MenuItem.IsMouseOver = true;
            // When no submenu in the menu is open, hovering only updates IsMouseOver.
            if (this.MenuItem.Menu.IsSubmenuOpen)
            {

                this.ResetIsSubmenuOpenVisuals(MenuItem);
                MenuItem.OnSubmenuOpening(
                    new CancelSourceEventArgs { Source = this.MenuItem, Cancel = false });
            }
        }

        public override void OnPointerExited(object sender, PointerRoutedEventArgs e)
        {
            this.MenuItem.IsMouseOver = false;
        }

        public override void OnPointerTapped(object sender, TappedRoutedEventArgs e)
        {
            if (this.MenuItem.IsSubmenuOpen)
            {
                MenuItem.OnSubmenuClosing(new CancelSourceEventArgs { Source = this.MenuItem, Cancel = false });
            }
            else
            {
                MenuItem.OnSubmenuOpening(new CancelSourceEventArgs { Source = this.MenuItem, Cancel = false });
            }
        }

        /// <summary>
        /// Horizontal moves to the next enabled top-level item. If that item has an enabled child,
        /// the child is returned; otherwise the item's submenu opening is raised and the item
        /// itself is returned. If no top-level item is enabled, focus stays here. Vertical enters
        /// this item's children.
        /// </summary>
        public override C1MenuItem GetNextItem(Orientation orientation)
        {
            C1MenuItem result;

            switch (orientation)
            {
                case Orientation.Horizontal:
                    var list = this.MenuItem.GetParentContainers<C1MenuItem>();
                    // The modulo wraps from the last top-level item back to the first: at Index 3
                    // of 4, the search starts at 0.
                    result = GetNextEnabledItem(list, (this.MenuItem.Index + 1) % list.Count);
                    if (result != null)
                    {
                        var sub = GetNextEnabledItem(result.MenuItems, 0);
                        if (sub == null)
                        {
                            result.OnSubmenuOpening(new CancelSourceEventArgs { Source = result, Cancel = false });
                            return result;
                        }

                        return sub;
                    }
                    break;
                case Orientation.Vertical:
                    result = GetNextEnabledItem(this.MenuItem.MenuItems, 0);
                    return result ?? MenuItem;
            }

            return MenuItem;
        }

        public override C1MenuItem GetPrevItem(Orientation orientation)
        {
            C1MenuItem result;
            switch (orientation)
            {
                case Orientation.Horizontal:
                    var list = this.MenuItem.GetParentContainers<C1MenuItem>();
                    // At Index 0, the backward search starts from the last top-level item.
                    result = GetPrevEnabledItem(list, this.MenuItem.Index == 0 ? list.Count - 1 : this.MenuItem.Index - 1);
                    if (result != null)
                    {
                        // Even when moving left, this picks the target's first enabled child, not
                        // its last.
                        var sub = GetNextEnabledItem(result.MenuItems, 0);
                        if (sub == null)
                        {
                            result.OnSubmenuOpening(new CancelSourceEventArgs { Source = result, Cancel = false });
                            return result;
                        }

                        return sub;
                    }
                    break;
                case Orientation.Vertical:
                    // Up from a top-level item jumps to the last enabled child of its submenu.
                    result = GetPrevEnabledItem(this.MenuItem.MenuItems, this.MenuItem.MenuItems.Count - 1);
                    return result ?? MenuItem;
            }

            return MenuItem;
        }

        /// <summary>
        /// Unlike deeper items, Home and End pick from this item's children rather than its
        /// siblings, and return null when none is enabled.
        /// </summary>
        public override C1MenuItem GetLastItem()
        {
            return GetPrevEnabledItem(this.MenuItem.MenuItems, this.MenuItem.MenuItems.Count - 1);
        }

        public override C1MenuItem GetFirstItem()
        {
            return GetNextEnabledItem(this.MenuItem.MenuItems, 0);
        }

        /// <summary>
        /// In a horizontal menu, the first choice pairs the fixed element's BottomLeft with the
        /// moveable element's TopLeft, followed by the right-aligned version, then the two top-edge
        /// variants, repeating the first at the end. A vertical menu falls back to the base class
        /// list.
        /// </summary>
        public override List<AnchorMatching> GetPreferedLocations()
        {
            if (this.MenuItem.Menu.Orientation == Orientation.Horizontal)
            {
                return new List<AnchorMatching>
                {
                    new AnchorMatching
                    {
                        FixedElementAnchor = Anchor.BottomLeft,
                        MoveableElementAnchor = Anchor.TopLeft,
                    },
                    new AnchorMatching
                    {
                        FixedElementAnchor = Anchor.BottomRight,
                        MoveableElementAnchor = Anchor.TopRight,
                    },
                     new AnchorMatching
                    {
                        FixedElementAnchor = Anchor.TopLeft,
                        MoveableElementAnchor = Anchor.BottomLeft,
                    },
                    new AnchorMatching
                    {
                        FixedElementAnchor = Anchor.TopRight,
                        MoveableElementAnchor = Anchor.BottomRight,
                    },
                    new AnchorMatching
                    {
                        FixedElementAnchor = Anchor.BottomLeft,
                        MoveableElementAnchor = Anchor.TopLeft,
                    }
                };
            }
            return base.GetPreferedLocations();
        }

        /// <summary>
        /// When DetectBoundaries is off, a vertical menu offsets the popup by the item's size, for
        /// example X = 120 and Y = -30 for a 120 by 30 item. A horizontal menu clears any transform
        /// set earlier. The popup opens at once, without the base class's deferred first open.
        /// </summary>
        public override void ShowSubItems()
        {
            var popup = this.MenuItem._elementSubItemsPopup;
            if (!this.MenuItem.Menu.DetectBoundaries)
            {
                if (this.MenuItem.Menu.Orientation == Orientation.Vertical)
                {
                    popup.RenderTransform = new TranslateTransform
                    {
                        X = this.MenuItem.ActualWidth,
                        Y = -this.MenuItem.ActualHeight
                    };
                }
                else
                {
                    popup.ClearValue(UIElement.RenderTransformProperty);
                }
            }

            popup.IsOpen = true;
        }
    }
}
