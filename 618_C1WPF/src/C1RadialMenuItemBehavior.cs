/*
 * Handles keys and pointer events for one radial menu item. Arrow, Home and End keys are mapped to
 * the navigation methods in the other half of this partial class. Pointer events are passed on to
 * the item's menu to show or hide its tip or to open a submenu.
 */
using System;
using System.Windows.Input;

namespace C1.WPF
{
	internal partial class C1RadialMenuItemBehavior
	{
		public C1RadialMenuItem MenuItem { get; set; }

		public C1RadialMenuItemBehavior(C1RadialMenuItem item)
		{
			if (item == null)
			{
				// Rejecting null here lets every handler use MenuItem without a check.
				throw new ArgumentNullException(nameof(item));
			}
			MenuItem = item;
		}

		public virtual C1RadialMenuItem HandleKey(Key key)
		{
			C1RadialMenuItem newItem = null;
			// Right and Down move forward, Left and Up move back, Home and End jump to the ends;
			// any other key returns null, meaning no target.
			switch (key)
			{
				case Key.Right:
				case Key.Down:
					newItem = GetNextItem();
					break;
				case Key.Left:
				case Key.Up:
					newItem = GetPrevItem();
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
			// A submenu opens only for an item that has children and does not show its selected
			// item; e may be null when this is called without an event.
			if (MenuItem.HasItems && !MenuItem.ShowSelectedItem)
			{
				MenuItem.Menu.OpenSubmenu(MenuItem);
				if (e != null)
				{
					e.Handled = true;
				}
			}

			// Items without content also mark the event handled, even when no submenu opens.
			if (e != null && !MenuItem.HasContent)
			{
				e.Handled = true;
			}
		}
	}
}
