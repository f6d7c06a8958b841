/*
 * Keyboard and mouse handling for menu items, split into a shared base class and three variants:
 * items on the menu bar, nested items, and items in a context or drop-down list. HandleKey maps
 * arrow, Home and End keys to abstract navigation methods, each of which returns the item that
 * should take focus next and mostly falls back to the current item when nothing enabled is found.
 * Mouse handlers open or close submenus through OnSubmenuOpening and OnSubmenuClosing on the item;
 * the nested variant defers hover actions with a DispatcherTimer. Popup placement is given as
 * anchor pairs from GetPreferedLocations, and ShowSubItems opens the item's sub-items popup.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Controls;

namespace C1.WPF
{
	/// <summary>
	/// Each behavior is bound to one C1MenuItem; derived classes supply the mouse reactions and the
	/// directional lookups that HandleKey dispatches to.
	/// </summary>
	internal abstract class C1MenuItemBehavior
	{
		public C1MenuItem MenuItem { get; set; }

		public C1MenuItemBehavior(C1MenuItem item)
		{
			// Rejecting null here means MenuItem is non-null right after construction, which every
			// method below dereferences without checks.
			if (item == null)
				throw new ArgumentNullException("item");

			this.MenuItem = item;
		}

		/// <summary>
		/// Returns the item that should receive focus; Down and Up map to vertical moves, Right and
		/// Left to horizontal ones, and any other key returns MenuItem unchanged. Home and End may
		/// return null when no item in their list is enabled.
		/// </summary>
		public virtual C1MenuItem HandleKey(Key key)
		{
			C1MenuItem result = this.MenuItem;

			switch(key)
			{
				case Key.Down:
					result = GetNextItem(Orientation.Vertical);
					break;

				case Key.Up:
					result = GetPrevItem(Orientation.Vertical);
					break;

				case Key.Right:
					result = GetNextItem(Orientation.Horizontal);
					break;

				case Key.Left:
					result = GetPrevItem(Orientation.Horizontal);
					break;

				case Key.Home:
					result = GetFirstItem();			   
					break;

				case Key.End:
					result = GetLastItem();
					break;
			}

			return result;
		}

		public void ResetIsSubmenuOpenVisuals(C1MenuItem menuItem)
		{
			// For each item GetParentContainers yields, every one other than this behavior's item
			// loses its open-submenu visual, and open submenus are cleared recursively; only this
			// behavior's own item may keep the visual, and only while its submenu is open.
			foreach (var item in menuItem.GetParentContainers<C1MenuItem>())
			{
				if (item != this.MenuItem)   
				{
					// should stay opened only menus on the way up to the parrent menu
					item.IsSubmenuOpenVisual = false;			 
					if (item.IsSubmenuOpen)
					{
						foreach (var subItem in item.MenuItems)
							ResetIsSubmenuOpenVisuals(subItem);
					}
				}
				else
				{
					if (this.MenuItem.IsSubmenuOpen)
					{
						menuItem.IsSubmenuOpenVisual = true;
					}
				}
			}
		}

		/// <summary>
		/// Wrap-around forward search: first from start (clamped to 0) to the end, then from 0 up
		/// to start - 1. Example: 4 items, start 2, only index 0 enabled: checks 2 and 3, then 0,
		/// and returns items[0]. Returns null for an empty list or when none is enabled.
		/// </summary>
		public C1MenuItem GetNextEnabledItem(IList<C1MenuItem> items, int start)
		{
			// search after start
			for (int i = Math.Max(start, 0); i < items.Count; i++)
				if (items[i].IsEnabled)
					return items[i];

			// search before start as well
			for (int i = 0; i < start; i++)
				if (items[i].IsEnabled)
					return items[i];

			return null;
		}

		/// <summary>
		/// Mirror of GetNextEnabledItem: scans down from start (clamped to Count - 1) to 0, then
		/// from the end down to start + 1. Example: 4 items, start 1, only index 3 enabled: checks
		/// 1 and 0, then 3, and returns items[3].
		/// </summary>
		public C1MenuItem GetPrevEnabledItem(IList<C1MenuItem> items, int start)
		{
			// search before start
			for (int i = Math.Min(start, items.Count - 1); i >= 0; i--)
				if (items[i].IsEnabled)
					return items[i];

			// search after start as well
			for (int i = items.Count - 1; i > start; i--)
				if (items[i].IsEnabled)
					return items[i];

			return null;
		}

		public virtual void MakeRelative( Popup popup )
		{
			// GetPreferedLocations is passed as a delegate, so the anchor list is built when the
			// placement runs and an override in a subclass is used.
			popup.MakeRelative(MenuItem, GetPreferedLocations, false);
		}

		/// <summary>
		/// Anchor pairs are added in this order: submenu to the right with tops aligned, to the
		/// left with tops aligned, then right and left with bottoms aligned, and finally the
		/// right-hand top-aligned pair again.
		/// </summary>
		public virtual List<AnchorMatching> GetPreferedLocations()
		{
			List<AnchorMatching> preferedAnchorMatches = new List<AnchorMatching>();

			preferedAnchorMatches.Add(
				new AnchorMatching()
				{
					FixedElementAnchor = Anchor.TopRight,
					MoveableElementAnchor = Anchor.TopLeft
				});

			preferedAnchorMatches.Add(
				new AnchorMatching()
				{
					FixedElementAnchor = Anchor.TopLeft,
					MoveableElementAnchor = Anchor.TopRight
				});

			preferedAnchorMatches.Add(
				new AnchorMatching()
				{
					FixedElementAnchor = Anchor.BottomRight,
					MoveableElementAnchor = Anchor.BottomLeft
				});

			preferedAnchorMatches.Add(
				new AnchorMatching()
				{
					FixedElementAnchor = Anchor.BottomLeft,
					MoveableElementAnchor = Anchor.BottomRight
				});

			preferedAnchorMatches.Add(
				new AnchorMatching()
				{
					FixedElementAnchor = Anchor.TopRight,
					MoveableElementAnchor = Anchor.TopLeft
				});

			return preferedAnchorMatches;
		}

		/// <summary>
		/// Stays false until the first deferred open has run; after that the popup opens
		/// synchronously.
		/// </summary>
		bool _popupLoaded;
		public virtual void ShowSubItems()
		{
			if (_popupLoaded)
			{
				MenuItem._elementSubItemsPopup.IsOpen = true;
			}
			else
			{
				// The first open is queued on the popup's dispatcher rather than done inline; the
				// flag is set inside the callback, so further calls before it runs also go through
				// the queue.
				PlatformIndependent.C1BeginInvoke(MenuItem._elementSubItemsPopup, () =>
				{
					_popupLoaded = true;
					MenuItem._elementSubItemsPopup.IsOpen = true;
				});
			}
		}

		public abstract void OnMouseEnter(object sender, MouseEventArgs e);
		public abstract void OnMouseLeave(object sender, MouseEventArgs e);
		public abstract void OnMouseClick(object sender, MouseEventArgs e);
		public abstract C1MenuItem GetNextItem(Orientation orientation);
		public abstract C1MenuItem GetPrevItem(Orientation orientation);
		public abstract C1MenuItem GetFirstItem();
		public abstract C1MenuItem GetLastItem();
	}

	/// <summary>
	/// Behavior for items below the first level: hover reacts only after the menu's open delay, and
	/// keyboard Left/Right can cross over to the neighbouring top-level menu.
	/// </summary>
	internal class C1MenuItemNonFirstLevel : C1MenuItemBehavior
	{
		private DispatcherTimer DelayTimer { get; set; }
		private bool IsMouseEnterAction { get; set; }

		public C1MenuItemNonFirstLevel(C1MenuItem item)
			: base(item)
		{
			DelayTimer = new DispatcherTimer();
			// MenuOpenDelay is used as milliseconds and read once here, so the timer keeps the
			// delay the menu had when this behavior was created.
			DelayTimer.Interval = new TimeSpan(0, 0, 0, 0, MenuItem.Menu.MenuOpenDelay);
			DelayTimer.Tick += MouseActionComplete;
		}

		/// <summary>
		/// Timer callback that fires once per start. After an enter it collapses sibling submenus
		/// and opens this item's submenu if it has children; after a leave it only stops the timer.
		/// </summary>
		private void MouseActionComplete(object sender, EventArgs e)
		{
			DelayTimer.Stop();
			if (IsMouseEnterAction)
			{
				MenuItem.CollapseSibling();
				if (MenuItem.HasItems)
					MenuItem.OnSubmenuOpening(new CancelSourceEventArgs() { Source = MenuItem, Cancel = false });
			}
		}

		public override void OnMouseEnter(object sender, MouseEventArgs e)
		{
			ResetIsSubmenuOpenVisuals(MenuItem);

			// Stopping before restarting means moving quickly across several items triggers only
			// the last one entered, and a leave within the delay cancels a pending open.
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
			// A click cancels any pending hover action; an item with children opens its submenu,
			// and a leaf closes the whole menu.
			DelayTimer.Stop();

			if (MenuItem.HasItems)
				MenuItem.OnSubmenuOpening(new CancelSourceEventArgs() { Source = MenuItem, Cancel = false });
			else
				MenuItem.Menu.CloseMenu();
		}

		public override C1MenuItem GetNextItem(Orientation orientation)
		{
			C1MenuItem result;

			switch (orientation)
			{
				// navigate right
				case Orientation.Horizontal:
					// Right first tries to step into the first enabled child; with no enabled
					// child and a closed submenu it opens the submenu and keeps focus here.
					if (MenuItem.HasItems)
					{
						result = GetNextEnabledItem(MenuItem.MenuItems, 0);
						if (result != null) { return result; }

						if (!MenuItem.IsSubmenuOpen)
						{
							MenuItem.OnSubmenuOpening(new CancelSourceEventArgs() { Source = MenuItem, Cancel = false });
							return MenuItem;
						}
					}

					// Otherwise the move is delegated to the first-level item's behavior; if the
					// result still belongs to the same top-level menu, no move to another menu
					// happened and focus stays here.
					result = MenuItem.FirstLevelMenu.MenuBehavior.GetNextItem(Orientation.Horizontal);
					return result.FirstLevelMenu == MenuItem.FirstLevelMenu ? MenuItem : result;

				case Orientation.Vertical:
					// navigate down
					if (MenuItem.IsSubmenuOpen && MenuItem.HasItems)
					{
						result = GetNextEnabledItem(MenuItem.MenuItems, 0);
						if (result != null) { return result; }
						return MenuItem;
					}

					var count1 = MenuItem.GetParentContainers<C1MenuItem>();
					// Search starts just after this item and wraps: Index 3 of 4 siblings gives (3
					// + 1) % 4 = 0, so it continues from the top.
					result = GetNextEnabledItem(count1, (MenuItem.Index + 1) % (count1.Count));
					if (result != null) { return result; }
					return MenuItem;
			}

			return MenuItem;
		}

		public override C1MenuItem GetPrevItem(Orientation orientation)
		{
			C1MenuItem result;

			switch (orientation)
			{
				// navigate left
				case Orientation.Horizontal:
					// Left closes an open submenu first and keeps focus; otherwise a child of a
					// top-level item moves to the previous top-level menu, and deeper items return
					// to their parent.
					if (MenuItem.IsSubmenuOpen)
					{
						MenuItem.OnSubmenuClosing(new CancelSourceEventArgs() { Source = MenuItem, Cancel = false });
						return MenuItem;
					}

					if (MenuItem.ParentItem.IsFirstLevel)
					{
						result = MenuItem.FirstLevelMenu.MenuBehavior.GetPrevItem(Orientation.Horizontal);
						return result.FirstLevelMenu == MenuItem.FirstLevelMenu ? MenuItem : result;
					}
					else
						return MenuItem.ParentItem;

				case Orientation.Vertical:
					// navigate up
					if (MenuItem.IsSubmenuOpen && MenuItem.HasItems)
					{
						// With the submenu open, Up enters it from the last enabled child.
						result = GetPrevEnabledItem(MenuItem.MenuItems, MenuItem.MenuItems.Count - 1);
						if (result != null) { return result; }
						return MenuItem;
					}

					var count = MenuItem.GetParentContainers<C1MenuItem>();
					// Index 0 wraps to Count - 1 so Up from the first sibling goes to the last.
					result = GetPrevEnabledItem(count,
							   MenuItem.Index == 0 ? count.Count - 1 : MenuItem.Index - 1);
					if (result != null) { return result; }
					return MenuItem;
			}

			return MenuItem;
		}

		public override C1MenuItem GetLastItem()
		{
			// Last enabled sibling of this item, or null when none is enabled.
			return GetPrevEnabledItem(MenuItem.GetParentContainers<C1MenuItem>(), MenuItem.GetParentContainers<C1MenuItem>().Count - 1);
		}

		public override C1MenuItem GetFirstItem()
		{
			return GetNextEnabledItem(MenuItem.GetParentContainers<C1MenuItem>(), 0);
		}

		public override void ShowSubItems()
		{
			// Without boundary detection, nested submenus are forced to open on the right side of
			// their item.
			if (!MenuItem.Menu.DetectBoundaries && MenuItem._elementSubItemsPopup.Placement != PlacementMode.Right)
			{
				MenuItem._elementSubItemsPopup.Placement = PlacementMode.Right;
			}
			base.ShowSubItems();
		}
	}

	/// <summary>
	/// Behavior for items on the menu bar itself: clicks toggle the dropdown and keyboard moves
	/// walk between top-level items.
	/// </summary>
	internal class C1MenuItemFirstLevel : C1MenuItemBehavior
	{
		public C1MenuItemFirstLevel(C1MenuItem item)
			: base(item)   
		{ }

		public override void OnMouseEnter(object sender, MouseEventArgs e)
		{
			// Hover switches dropdowns only while the menu already has a submenu open; leaving the
			// item does nothing.
			if (MenuItem.Menu.IsSubmenuOpen)
			{
				ResetIsSubmenuOpenVisuals(MenuItem);
				MenuItem.OnSubmenuOpening(new CancelSourceEventArgs() { Source = MenuItem, Cancel = false });
			}
		}

		public override void OnMouseLeave(object sender, MouseEventArgs e)
		{
		}

		public override void OnMouseClick(object sender, MouseEventArgs e)
		{
			// Click toggles this item's submenu between open and closed.
			if (MenuItem.IsSubmenuOpen)
			{
				MenuItem.OnSubmenuClosing(new CancelSourceEventArgs() { Source = MenuItem, Cancel = false });
			}
			else
			{
				MenuItem.OnSubmenuOpening(new CancelSourceEventArgs() { Source = MenuItem, Cancel = false });
			}
		}

		public override C1MenuItem GetNextItem(Orientation orientation)
		{
			C1MenuItem result;

			switch (orientation)
			{
				case Orientation.Horizontal:
					// navigate right
					{
						var count = MenuItem.GetParentContainers<C1MenuItem>();
						// Next enabled top-level item, wrapping at the end. Focus then goes to
						// that item's first enabled child; if it has none, its submenu is opened
						// and the top-level item itself is returned.
						result = GetNextEnabledItem(count, (MenuItem.Index + 1) % (count.Count));

						if (result != null)
						{
							var item = GetNextEnabledItem(result.MenuItems, 0);

							if (item == null)
							{
								result.OnSubmenuOpening(new CancelSourceEventArgs() { Source = result, Cancel = false });
								return result;
							}

							return item;
						}
					}

					return MenuItem;

				case Orientation.Vertical:
					// navigate down
					result = GetNextEnabledItem(MenuItem.MenuItems, 0);
					if (result != null) { return result; }
					return MenuItem;
			}

			return MenuItem;
		}

		public override C1MenuItem GetPrevItem(Orientation orientation)
		{
			C1MenuItem result;

			switch (orientation)
			{
				case Orientation.Horizontal:
					// navigate left
					{
						var count = MenuItem.GetParentContainers<C1MenuItem>();
						// Previous enabled top-level item, with Index 0 wrapping to the last; like
						// Right, focus moves into its first enabled child when there is one.
						result = GetPrevEnabledItem(count, MenuItem.Index == 0 ? count.Count - 1 : MenuItem.Index - 1);

						if (result != null)
						{
							var item = GetNextEnabledItem(result.MenuItems, 0);

							if (item == null)
							{
								result.OnSubmenuOpening(new CancelSourceEventArgs() { Source = result, Cancel = false });
								return result;
							}

							return item;
						}

					}

					return MenuItem;

				case Orientation.Vertical:

					// navigate up
					result = GetPrevEnabledItem(MenuItem.MenuItems, MenuItem.MenuItems.Count - 1);
					if (result != null) { return result; }
					return MenuItem;
			}

			return MenuItem;
		}

		public override C1MenuItem GetLastItem()
		{
			return GetPrevEnabledItem(MenuItem.MenuItems, MenuItem.MenuItems.Count - 1);
		}

		public override C1MenuItem GetFirstItem()
		{
			return GetNextEnabledItem(MenuItem.MenuItems, 0);
		}

		public override List<AnchorMatching> GetPreferedLocations()
		{
			// On a horizontal bar the dropdown prefers opening below the item, left-aligned, then
			// right-aligned, then above it; vertical menus use the base side placements.
			if (MenuItem.Menu.Orientation == Orientation.Horizontal)
			{
				List<AnchorMatching> preferedAnchorMatches = new List<AnchorMatching>();

				preferedAnchorMatches.Add(
					new AnchorMatching()
					{
						FixedElementAnchor = Anchor.BottomLeft,
						MoveableElementAnchor = Anchor.TopLeft
					});

				preferedAnchorMatches.Add(
					new AnchorMatching()
					{
						FixedElementAnchor = Anchor.BottomRight,
						MoveableElementAnchor = Anchor.TopRight
					});

				preferedAnchorMatches.Add(
					new AnchorMatching()
					{
						FixedElementAnchor = Anchor.TopLeft,
						MoveableElementAnchor = Anchor.BottomLeft
					});

				preferedAnchorMatches.Add(
					new AnchorMatching()
					{
						FixedElementAnchor = Anchor.TopRight,
						MoveableElementAnchor = Anchor.BottomRight
					});

				preferedAnchorMatches.Add(
					new AnchorMatching()
					{
						FixedElementAnchor = Anchor.BottomLeft,
						MoveableElementAnchor = Anchor.TopLeft
					});

				return preferedAnchorMatches;
			}
			else
				return base.GetPreferedLocations();
		}

		public override void ShowSubItems()
		{
			var popup = MenuItem._elementSubItemsPopup;

			if (!MenuItem.Menu.DetectBoundaries)
			{
				// if not determined by user, place the popup next to the first level item
				if (MenuItem.Menu.Orientation == Orientation.Vertical)
				{
					// On a vertical menu without boundary detection, the popup is shifted right by
					// the item's width and up by its height, e.g. 120 right and 24 up for a 120 by
					// 24 item.
					popup.RenderTransform = new System.Windows.Media.TranslateTransform()
					{
						X = MenuItem.ActualWidth,
						Y = -MenuItem.ActualHeight
					};
				}
			}
			// Unlike the base version, the popup opens immediately, with no deferred first open.
			popup.IsOpen = true;
		}
	}

	/// <summary>
	/// Behavior for items in a menu list: mouse handling is inherited, but keyboard navigation
	/// never moves to a neighbouring top-level menu.
	/// </summary>
	internal class C1ContextMenuItemBehavior : C1MenuItemNonFirstLevel
	{
		public C1ContextMenuItemBehavior(C1MenuItem item)
			: base(item)
		{ }

		public override C1MenuItem GetNextItem(Orientation orientation)
		{
			switch (orientation)
			{
				// navigate right
				case Orientation.Horizontal:

					C1MenuItem result = null;

					if (MenuItem.HasItems)
					{
						result = GetNextEnabledItem(MenuItem.MenuItems, 0);

						// Right moves into the first enabled child; with none and a closed
						// submenu, the submenu is opened and focus stays on this item.
						if (result == null && !MenuItem.IsSubmenuOpen)
						{
							MenuItem.OnSubmenuOpening(new CancelSourceEventArgs() { Source = MenuItem, Cancel = false });
						}
					}

					return result ?? MenuItem;

				case Orientation.Vertical:
					// navigate down
					if (MenuItem.IsSubmenuOpen && MenuItem.HasItems)
						return GetNextEnabledItem(MenuItem.MenuItems, 0) ?? MenuItem;

					var count1 = MenuItem.GetParentContainers<C1MenuItem>();
					return GetNextEnabledItem(count1, (MenuItem.Index + 1) % (count1.Count)) ?? MenuItem;
			}

			return MenuItem;
		}

		public override C1MenuItem GetPrevItem(Orientation orientation)
		{
			C1MenuItem result;
			switch (orientation)
			{
				// navigate left
				case Orientation.Horizontal:

					result = MenuItem;

					// Left closes an open submenu and keeps focus; otherwise a nested item moves
					// to its parent, and a first-level item stays put.
					if (MenuItem.IsSubmenuOpen)
					{
						MenuItem.OnSubmenuClosing(new CancelSourceEventArgs() { Source = MenuItem, Cancel = false });
					}
					else
						if (!MenuItem.IsFirstLevel)
						{
							result = MenuItem.ParentItem;
						}

					return result;

				case Orientation.Vertical:
					// navigate up
					if (MenuItem.IsSubmenuOpen && MenuItem.HasItems)
						return GetPrevEnabledItem(MenuItem.MenuItems, MenuItem.MenuItems.Count - 1) ?? MenuItem;

					var count = MenuItem.GetParentContainers<C1MenuItem>();
					return GetPrevEnabledItem(count,
							   MenuItem.Index == 0 ? count.Count - 1 : MenuItem.Index - 1) ?? MenuItem;
			}

			return MenuItem;
		}

		public override C1MenuItem GetLastItem()
		{
			return GetPrevEnabledItem(MenuItem.GetParentContainers<C1MenuItem>(), MenuItem.GetParentContainers<C1MenuItem>().Count - 1);
		}

		public override C1MenuItem GetFirstItem()
		{
			return GetNextEnabledItem(MenuItem.GetParentContainers<C1MenuItem>(), 0);
		}

		public override void MakeRelative(Popup popup)
		{
			// Uses a different MakeRelative overload, passing null for its two extra arguments.
			popup.MakeRelative(MenuItem, GetPreferedLocations, null, null, false);
		}

	}
}
