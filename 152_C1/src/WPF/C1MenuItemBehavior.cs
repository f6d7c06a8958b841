/*
 * Base for the per-item strategies that decide how a C1MenuItem reacts to the mouse, to navigation
 * keys and to opening its sub-item popup. HandleKey turns a key into a call to one of the abstract
 * Get*Item methods. Subclasses implement those methods with the wrapping enabled-item searches
 * defined here. MakeRelative and GetPreferedLocations position the popup, and ShowSubItems opens
 * it, deferring the first opening.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

namespace C1.WPF
{
    internal abstract class C1MenuItemBehavior
    {
        /// <summary>
        /// Becomes true once the first deferred opening has run; after that ShowSubItems opens the
        /// popup directly.
        /// </summary>
        private bool _popupLoaded;

        public abstract void OnMouseEnter(object sender, MouseEventArgs e);
        public abstract void OnMouseLeave(object sender, MouseEventArgs e);
        public abstract void OnMouseClick(object sender, MouseEventArgs e);

        public abstract C1MenuItem GetNextItem(Orientation orientation);
        public abstract C1MenuItem GetPrevItem(Orientation orientation);
        public abstract C1MenuItem GetFirstItem();
        public abstract C1MenuItem GetLastItem();

        public C1MenuItem MenuItem { get; set; }

        public C1MenuItemBehavior(C1MenuItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            MenuItem = item;
        }

        /// <summary>
        /// Any key other than the arrows, Home and End leaves the current item as the result. Home
        /// and End may yield null when nothing is enabled.
        /// </summary>
        public virtual C1MenuItem HandleKey(Key key)
        {
            C1MenuItem newItem = MenuItem;
            switch (key)
            {
                case Key.Down:
                    newItem = GetNextItem(Orientation.Vertical);
                    break;
                case Key.Up:
                    newItem = GetPrevItem(Orientation.Vertical);
                    break;
                case Key.Right:
                    newItem = GetNextItem(Orientation.Horizontal);
                    break;
                case Key.Left:
                    newItem = GetPrevItem(Orientation.Horizontal); 
                    break;
                case Key.Home:
                    newItem = GetFirstItem();
                    break;
                case Key.End:
                    newItem = GetLastItem();
                    break;
            }
            return newItem;
        }

        /// <summary>
        /// Walks the items around menuItem. Every item other than this behavior's MenuItem loses
        /// its open-submenu visual, and the method recurses into the children of those items whose
        /// submenu is open. When MenuItem is found among them and its submenu is open, the argument
        /// gets the visual instead.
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
                        foreach (var innerItem in item.MenuItems)
                        {
                            ResetIsSubmenuOpenVisuals(innerItem);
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
        /// Scans forward from start to the end, then wraps to the items before start. Example:
        /// enabled flags [false, true, false] with start 2 check index 2, then 0, then return index
        /// 1. Returns null for an empty list or when nothing is enabled; a negative start is
        /// treated as 0.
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
            for (int i = 0; i < start; i++)
            {
                if (items[i].IsEnabled)
                {
                    return items[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Mirror of GetNextEnabledItem: scans backward from start, clamped to the last index, then
        /// wraps from the end down to just after start. Returns null when nothing is enabled.
        /// </summary>
        public C1MenuItem GetPrevEnabledItem(IList<C1MenuItem> items, int start)
        {
            for (int i = Math.Min(start, items.Count - 1); i >= 0; i--)
            {
                if (items[i].IsEnabled)
                {
                    return items[i];
                }
            }
            for (int i = items.Count - 1; i > start; i--)
            {
                if (items[i].IsEnabled)
                {
                    return items[i];
                }
            }
            return null;
        }

        public virtual void MakeRelative(Popup popup)
        {
            popup.MakeRelative(MenuItem, GetPreferedLocations, false);
        }

        /// <summary>
        /// Anchor pairs for placing the sub-item popup. The first puts the popup's top-left against
        /// the item's top-right, followed by left-side and bottom-aligned variants. The list goes
        /// to Popup.MakeRelative as a delegate.
        /// </summary>
        public virtual List<AnchorMatching> GetPreferedLocations()
        {
            return new List<AnchorMatching>
                {
                    new AnchorMatching 
                    {
                        FixedElementAnchor = Anchor.TopRight,
                        MoveableElementAnchor = Anchor.TopLeft
                    },
                    new AnchorMatching 
                    {
                        FixedElementAnchor = Anchor.TopLeft,
                        MoveableElementAnchor = Anchor.TopRight
                    },
                    new AnchorMatching 
                    {
                        FixedElementAnchor = Anchor.BottomRight,
                        MoveableElementAnchor = Anchor.BottomLeft
                    },
                    new AnchorMatching 
                    {
                        FixedElementAnchor = Anchor.BottomLeft,
                        MoveableElementAnchor = Anchor.BottomRight
                    },
                    new AnchorMatching 
                    {
                        FixedElementAnchor = Anchor.TopRight,
                        MoveableElementAnchor = Anchor.TopLeft
                    }
                };
        }

        public virtual void ShowSubItems()
        {
            if (_popupLoaded)
            {
                MenuItem._elementSubItemsPopup.IsOpen = true;
            }
            else
            {
                // The first opening is queued through C1BeginInvoke instead of done at once. The
                // flag is set inside the callback, so later calls open directly.
                MenuItem._elementSubItemsPopup.C1BeginInvoke(() =>
                {
                    _popupLoaded = true;
                    MenuItem._elementSubItemsPopup.IsOpen = true;
                }
                    );
            }
        } 
    }
}
