/*
 * Turns keyboard and pointer input on one radial menu item into menu actions. HandleKey maps
 * navigation keys to the GetItem methods. These take the item containers of the menu's current
 * item presenter and search them in a cycle for an item that is enabled and has content. Pointer
 * handlers show or hide the menu tip and, on release, can open the item's submenu.
 */
using System;
using Windows.UI.Xaml.Input;
using Windows.System;

namespace C1.Xaml
{
    // Impelment mouse and keyboard interactions
	internal class C1RadialMenuItemBehavior
	{
		public C1RadialMenuItem MenuItem { get; set; }

		public C1RadialMenuItemBehavior(C1RadialMenuItem item)
		{
			// The item is required because every handler reaches the menu through it.
			if (item == null) throw new ArgumentNullException("item");

			this.MenuItem = item;
		}

        // Keypress on the menu
        public virtual C1RadialMenuItem HandleKey(VirtualKey key)
        {
            C1RadialMenuItem newItem = null;
            // Right and Down step forward, Left and Up step back, and Home and End jump to the
            // ends; any other key leaves the result null.
            switch (key)
            {
                case VirtualKey.Right:
                case VirtualKey.Down:
                    newItem = GetNextItem();
                    break;
                case VirtualKey.Left:
                case VirtualKey.Up:
                    newItem = GetPrevItem();
                    break;
                case VirtualKey.Home:
                    newItem = GetFirstItem();
                    break;
                case VirtualKey.End:
                    newItem = GetLastItem();
                    break;
            }
            return newItem;
        }

        public void OnPointerEntered(object sender, PointerRoutedEventArgs e)
        {
            MenuItem.Menu.ShowTip(MenuItem);
        }

        public void OnPointerExited(object sender, PointerRoutedEventArgs e)
        {
            MenuItem.Menu.HideTip();
        }

        public void OnPointerReleased(object sender, PointerRoutedEventArgs e)
        {
            if (MenuItem.HasItems)
            {
                // A parent item opens its submenu unless ShowSelectedItem is set, and the event is
                // then marked handled.
                if (!MenuItem.ShowSelectedItem)
                {
                    MenuItem.Menu.OpenSubmenu(MenuItem);
                    if (e != null)
                        e.Handled = true;
                }
            }

            // Items without content also mark the release handled; e may be null, so each use of
            // it is guarded.
            if (e != null && !MenuItem.HasContent)
            {
                e.Handled = true;
            }
        }

        #region GetItem methods
        public C1RadialMenuItem GetNextItem()
        {
            var items = MenuItem.Menu._elementCurrentItemPresenter.GetContainers<C1RadialMenuItem>();
            // Wraps forward: with 5 items and Index 4 the search starts at 0, and if no item
            // qualifies the current item is kept.
            return GetNextEnabledItem(items, (MenuItem.Index + 1) % items.Count) ?? MenuItem;
        }

        public C1RadialMenuItem GetPrevItem()
        {
            var items = MenuItem.Menu._elementCurrentItemPresenter.GetContainers<C1RadialMenuItem>();
            // Index 0 wraps to the last item, so the backward search starts at Count - 1.
            return GetPrevEnabledItem(items, MenuItem.Index == 0 ? items.Count - 1 : MenuItem.Index - 1) ?? MenuItem;
        }

        public C1RadialMenuItem GetFirstItem()
        {
            var items = MenuItem.Menu._elementCurrentItemPresenter.GetContainers<C1RadialMenuItem>();
            // Unlike next and previous, first and last have no fallback and return null when no
            // item qualifies.
            return GetNextEnabledItem(items, 0);
        }

        public C1RadialMenuItem GetLastItem()
        {
            var items = MenuItem.Menu._elementCurrentItemPresenter.GetContainers<C1RadialMenuItem>();
            return GetPrevEnabledItem(items, items.Count - 1);
        }

        public C1RadialMenuItem GetNextEnabledItem(System.Collections.Generic.IList<C1RadialMenuItem> items, int start)
        {
            // The first pass scans from start to the end and the second from 0 up to start, so
            // each index is checked once; with 5 items and start 3 the order is 3, 4, 0, 1, 2.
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
            // This mirrors the forward search: it goes from start down to 0, then from the last
            // index down to start + 1.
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
        #endregion
    }
}
