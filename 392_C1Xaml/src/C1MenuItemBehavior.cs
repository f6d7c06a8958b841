/*
 * Base for the objects that decide how a C1MenuItem reacts to keys, pointer input and submenu
 * display. HandleKey maps arrow, Home and End keys onto the abstract navigation methods, and the
 * item they return is the one that should take focus. Subclasses implement navigation with the
 * wrap-around searches GetNextEnabledItem and GetPrevEnabledItem and supply the pointer handlers.
 * Popup placement and opening have defaults here that subclasses may override.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;

namespace C1.Xaml
{
    internal abstract class C1MenuItemBehavior
    {
        /// <summary>
        /// Set inside the first deferred open in ShowSubItems; once it is true, later calls set
        /// IsOpen directly.
        /// </summary>
        bool _popupLoaded;

        /// <summary>
        /// Gets or sets the menu item associated with the behavior.
        /// </summary>
        public C1MenuItem MenuItem { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1MenuItemBehavior" /> class.
        /// </summary>
        /// <param name="item">The menu item associated with the behavior.</param>
        public C1MenuItemBehavior(C1MenuItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            this.MenuItem = item;
        }

        /// <summary>
        /// Handles the key Down.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The menu item that should receive the focus.</returns>
        public virtual C1MenuItem HandleKey(VirtualKey key)
        {
            // Any key other than the six handled ones leaves focus on this item.
            C1MenuItem result = this.MenuItem;
            switch (key)
            {
                case VirtualKey.Down:
                    result = GetNextItem(Orientation.Vertical);
                    break;
                case VirtualKey.Up:
                    result = GetPrevItem(Orientation.Vertical);
                    break;
                case VirtualKey.Right:
                    result = GetNextItem(Orientation.Horizontal);
                    break;
                case VirtualKey.Left:
                    result = GetPrevItem(Orientation.Horizontal);
                    break;
                case VirtualKey.Home:
                    result = GetFirstItem();
                    break;
                case VirtualKey.End:
                    result = GetLastItem();
                    break;
            }

            return result;
        }

        /// <summary>
        /// Walks the sibling list of menuItem. Each sibling other than this behavior's own item
        /// loses its open-submenu visual, and where that sibling's submenu is open the method
        /// recurses through its children so nested open submenus are cleared as well. The
        /// comparison always uses this.MenuItem, even during recursion. menuItem's visual is turned
        /// on only when this.MenuItem appears in the list and its submenu is open.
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
                        foreach (var menuItem1 in item.MenuItems)
                        {
                            ResetIsSubmenuOpenVisuals(menuItem1);
                        }
                    }
                }
                else if (this.MenuItem.IsSubmenuOpen)
                {
                    menuItem.IsSubmenuOpenVisual = true;
                }
            }
        }

        public abstract void OnPointerEntered(object sender, PointerRoutedEventArgs e);
        public abstract void OnPointerExited(object sender, PointerRoutedEventArgs e);
        public abstract void OnPointerTapped(object sender, TappedRoutedEventArgs e);

        /// <summary>
        /// Returns the first enabled item at or after start, then wraps to search indexes 0 to
        /// start-1. It returns null if nothing is enabled, including for an empty list. Example:
        /// enabled flags [false, true, false] with start 2 check index 2, then 0, then 1, and
        /// return index 1. A negative start searches from 0 with no wrap pass.
        /// </summary>
        public C1MenuItem GetNextEnabledItem(IList<C1MenuItem> items, int start)
        {
            for (int i = Math.Max(start, 0); i < items.Count; i++)
            {
                if (items[i].IsEnabled)
                {
                    return items[i];
                }
            }

            for (var i = 0; i < start; i++)
            {
                if (items[i].IsEnabled)
                {
                    return items[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Mirror of GetNextEnabledItem: searches from start down to 0, then from the last index
        /// down to start+1. Example: with four items, only index 3 enabled and start 1, it checks
        /// 1, 0, then 3. A start past the end is clamped to the last index, and an empty list
        /// yields null.
        /// </summary>
        public C1MenuItem GetPrevEnabledItem(IList<C1MenuItem> items, int start)
        {
            for (var i = Math.Min(start, items.Count - 1); i >= 0; i--)
            {
                if (items[i].IsEnabled)
                {
                    return items[i];
                }
            }

            for (var i = items.Count - 1; i > start; i--)
            {
                if (items[i].IsEnabled)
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

        public virtual void MakeRelative(Popup popup)
        {
            popup.MakeRelative(
                this.MenuItem,
                GetPreferedLocations);
        }

        /// <summary>
        /// Ordered fallback pairings for placing the submenu popup. The first pairs the fixed
        /// element's TopRight with the moveable element's TopLeft. The next ones mirror that to the
        /// left, then align bottom corners instead of top ones, and the last entry repeats the
        /// first.
        /// </summary>
        public virtual List<AnchorMatching> GetPreferedLocations()
        {
            return new List<AnchorMatching>
            {
                new AnchorMatching()
                {
                    FixedElementAnchor = Anchor.TopRight,
                    MoveableElementAnchor = Anchor.TopLeft,
                },
                new AnchorMatching()
                {
                    FixedElementAnchor = Anchor.TopLeft,
                    MoveableElementAnchor = Anchor.TopRight,
                },
                new AnchorMatching()
                {
                    FixedElementAnchor = Anchor.BottomRight,
                    MoveableElementAnchor = Anchor.BottomLeft,
                },
                 new AnchorMatching()
                {
                    FixedElementAnchor = Anchor.BottomLeft,
                    MoveableElementAnchor = Anchor.BottomRight,
                },
                new AnchorMatching()
                {
                    FixedElementAnchor = Anchor.TopRight,
                    MoveableElementAnchor = Anchor.TopLeft,
                },
            };
        }

        /// <summary>
        /// The first call opens the popup through C1BeginInvoke rather than at once, and the flag
        /// is set inside that callback, so only later calls open it immediately.
        /// </summary>
        public virtual void ShowSubItems()
        {
            if (_popupLoaded)
            {
                this.MenuItem._elementSubItemsPopup.IsOpen = true;
            }
            else
            {
                this.MenuItem._elementSubItemsPopup.C1BeginInvoke(() =>
                {
                    _popupLoaded = true;
                    this.MenuItem._elementSubItemsPopup.IsOpen = true;
                });
            }
        }
    }
}
