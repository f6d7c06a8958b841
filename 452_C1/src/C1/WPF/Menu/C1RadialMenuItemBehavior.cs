/*
 * Handles keyboard and pointer input for one radial menu item. Arrow, Home and End keys pick
 * another item from the menu's current items, skipping those that are disabled or have no content
 * and wrapping at either end. Pointer enter and exit show and hide the menu tip, and pointer
 * release can open a submenu. Navigation uses the item's Index as its position in the list
 * returned by GetCurrentItems.
 */
using System;
using System.Windows.Input;

namespace C1.WPF.Menu
{
    internal class C1RadialMenuItemBehavior
    {
        /// <summary>
        /// Gets the corresponding <seealso cref="C1RadialMenuItem"/>.
        /// </summary>
        public C1RadialMenuItem MenuItem { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RadialMenuItemBehavior"/> class.
        /// </summary>
        /// <param name="item">The <seealso cref="C1RadialMenuItem"/>.</param>
        public C1RadialMenuItemBehavior(C1RadialMenuItem item)
        {
            // Rejecting null here lets every handler below use MenuItem without a null check.
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            MenuItem = item;
        }

        /// <summary>
        /// Handle the keys.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The item or null.</returns>
        public virtual C1RadialMenuItem HandleKey(Key key)
        {
            C1RadialMenuItem item = null;

            // Any other key leaves item null, which tells the caller the key was not used.
            switch (key)
            {
                case Key.Right:
                case Key.Down:
                    item = GetNextItem();
                    break;
                case Key.Left:
                case Key.Up:
                    item = GetPrevItem();
                    break;
                case Key.Home:
                    item = GetFirstItem();
                    break;
                case Key.End:
                    item = GetLastItem();
                    break;
            }

            return item;
        }

        public void OnPointerEntered(object sender, MouseEventArgs e)
        {
            MenuItem.Menu.ShowTip(MenuItem);
        }

        public void OnPointerExited(object sender, MouseEventArgs e)
        {
            MenuItem.Menu.HideTip();
        }

        public void OnPointerReleased(object sender, MouseEventArgs e)
        {
            // An item with children that does not show a selected item opens its submenu. The
            // event args may be null, so they are checked before being marked handled.
            if (MenuItem.HasItems && !MenuItem.ShowSelectedItem)
            {
                MenuItem.Menu.OpenSubmenu(MenuItem);
                if (e != null)
                {
                    e.Handled = true;
                }
            }

            // A release on an item with no content is also marked handled, which stops the routed
            // event here.
            if (e != null && !MenuItem.HasContent)
            {
                e.Handled = true;
            }
        }

        public C1RadialMenuItem GetNextItem()
        {
            var items = MenuItem.Menu.GetCurrentItems();
            // With 4 items and Index 3, the search starts at (3 + 1) % 4 = 0 and wraps to the
            // first item. If no item qualifies, the current item is kept.
            return GetNextEnabledItem(items, (MenuItem.Index + 1) % items.Count) ?? MenuItem;
        }

        public C1RadialMenuItem GetPrevItem()
        {
            var items = MenuItem.Menu.GetCurrentItems();
            // Index 0 wraps to the last position. With 4 items the search starts at 3.
            return GetPrevEnabledItem(items, MenuItem.Index == 0 ? items.Count - 1 : MenuItem.Index - 1) ?? MenuItem;
        }

        public C1RadialMenuItem GetFirstItem()
        {
            var items = MenuItem.Menu.GetCurrentItems();
            // Unlike next and previous, this returns null when no item qualifies.
            return GetNextEnabledItem(items, 0);
        }

        public C1RadialMenuItem GetLastItem()
        {
            var items = MenuItem.Menu.GetCurrentItems();
            return GetPrevEnabledItem(items, items.Count - 1);
        }

        public C1RadialMenuItem GetNextEnabledItem(System.Collections.Generic.IList<C1RadialMenuItem> items, int start)
        {
            // Scans start to the end, then 0 to start - 1, so each index is checked once. With
            // start 2 of 4, the order is 2, 3, 0, 1.
            for (int i = Math.Max(start, 0); i < items.Count; i++)
            {
                var item = items[i];
                if (item.IsEnabled && item.HasContent)
                {
                    return item;
                }
            }

            for (int i = 0; i < start; i++)
            {
                var item = items[i];
                if (item.IsEnabled && item.HasContent)
                {
                    return item;
                }
            }

            return null;
        }

        public C1RadialMenuItem GetPrevEnabledItem(System.Collections.Generic.IList<C1RadialMenuItem> items, int start)
        {
            // Scans start down to 0, then from the end down to start + 1. With start 1 of 4, the
            // order is 1, 0, 3, 2.
            for (int i = Math.Min(start, items.Count - 1); i >= 0; i--)
            {
                var item = items[i];
                if (item.IsEnabled && item.HasContent)
                {
                    return item;
                }
            }

            for (int i = items.Count - 1; i > start; i--)
            {
                var item = items[i];
                if (item.IsEnabled && item.HasContent)
                {
                    return item;
                }
            }

            return null;
        }
    }
}
