using C1.WPF.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using C1.WPF.Core;
using System.Windows.Threading;

namespace C1.WPF.Menu
{
	internal class C1MenuItemNonFirstLevel : C1MenuItemBehavior
    {
        /// <summary>
        /// Gets or sets the mouse timer.
        /// </summary>
        /// <value>The mouse timer.</value>
        private DispatcherTimer DelayTimer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether mouse event is mouse enter.
        /// </summary>
        /// <value><c>true</c> if mouse event is enter; otherwise, <c>false</c>.</value>
        private bool IsMouseEnterAction { get; set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="C1MenuItemNonFirstLevel"/> class.
		/// </summary>
		/// <param name="item">The item.</param>
		public C1MenuItemNonFirstLevel(C1MenuItem item) : base(item)
        {
            DelayTimer = new DispatcherTimer();
            // The interval is read once here, so a later change to MenuOpenDelay does not affect
            // this item's timer.
            DelayTimer.Interval = TimeSpan.FromMilliseconds(MenuItem.Menu.MenuOpenDelay);
            DelayTimer.Tick += MouseActionComplete;
        }

        /// <summary>
        /// Mouse actions the complete.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void MouseActionComplete(object sender, EventArgs e)
        {
            // One-shot timer: stopping first means each enter or leave produces a single tick. A
            // leave tick only stops the timer, so leaving before the delay elapses cancels the
            // pending open.
            DelayTimer.Stop();
            //if mouse event is mouse enter open the submenu if exist
            if (IsMouseEnterAction)
            {
                //collapse all siblings menuitems
                MenuItem.CollapseSibling();
                // Siblings are collapsed even when this item has no children, so hovering a leaf
                // still closes a neighbouring open submenu.
                if (MenuItem.HasContent)
                    //Open submenu
                    MenuItem.OnSubmenuOpening(new CancelSourceEventArgs() { Source = MenuItem, Cancel = false });               
            }
        }

        /// <summary>
        /// Handles the MouseEnter event for current MenuItem.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Provides additional information for the MouseEnter event.</param>
        public override void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Visual reset happens immediately on enter, while the actual open waits for the
            // delay.
            ResetIsSubmenuOpenVisuals(MenuItem);
            //Create delay on mouse changing
            DelayTimer.Stop();

            // Enter and leave share one timer, and the last event before the tick wins. Moving
            // quickly across several items opens only the one the mouse rests on.
            IsMouseEnterAction = true;
            DelayTimer.Start();
        }

        /// <summary>
        /// Handles the MouseLeave event for current MenuItem.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Provides additional information for the MouseLeave event.</param>
        public override void OnMouseLeave(object sender, MouseEventArgs e)
        {
            //Create delay on mouse changing
            DelayTimer.Stop();

            IsMouseEnterAction = false;
            DelayTimer.Start();
        }

        /// <summary>
        /// Handles the MouseClick event for current MenuItem. Should procces selectin and closing of items.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Provides additional information for the MouseClick event.</param>
        public override void OnMouseClick(object sender, MouseEventArgs e)
        {
            // A click acts at once, so any pending hover tick is dropped so it cannot reopen or
            // collapse siblings afterwards.
            DelayTimer.Stop();

            // Clicking a leaf closes the whole menu; clicking a parent only opens its submenu.
            if (MenuItem.HasContent)      
                // open submenu
                MenuItem.OnSubmenuOpening(new CancelSourceEventArgs() {Source = MenuItem, Cancel = false});               
            else
                MenuItem.Menu.CloseMenu();
        }

        /// <summary>
        /// Retrieves item for selecting in horizontal or vertical orientations.
        /// </summary>
        public override C1MenuItem GetNextItem(Orientation orientation)
        {
            switch (orientation)
            {
                case Orientation.Horizontal:
                    if (MenuItem.HasContent)
                    {
                        // Right arrow moves into the first enabled child. If none is enabled yet
                        // (for example the submenu's children are not generated until it opens),
                        // the submenu is opened and focus stays on this item.
                        var item = GetNextEnabledItem(MenuItem.MenuItems, 0);
                        if (item != null)
                            return item;

                        if (!MenuItem.IsSubmenuOpen)
                        {
                            MenuItem.OnSubmenuOpening(new CancelSourceEventArgs() { Source = MenuItem, Cancel = false });
                            return MenuItem;
                        }
                    }
                    // Right arrow on a leaf, or on an already open submenu with no enabled child,
                    // keeps the current item.
                    return MenuItem;
                default:
                    //Orientation.Vertical
                    if (MenuItem.IsSubmenuOpen && MenuItem.HasContent)
                    {
                        var item = GetNextEnabledItem(MenuItem.MenuItems, 0);
                        // When no child is enabled, the selection stays on this item rather than
                        // returning null.
                        return item ?? MenuItem;
                    }                    
                    else
                    {
                        var parentItems = MenuItem.GetParentContainers<C1MenuItem>();
                        // Wraps to the start: with 4 siblings and Index 3, the search starts at
                        // (3+1)%4 = 0. A Count of zero would throw here; the item itself is
                        // assumed to be among its parent's containers.
                        var item = GetNextEnabledItem(parentItems, (MenuItem.Index + 1) % parentItems.Count);
                        return item ?? MenuItem;
                    }                        
            }
        }
        /// <summary>
        /// Retrieves item for selecting in horizontal or vertical orientations.
        /// </summary>
        public override C1MenuItem GetPrevItem(Orientation orientation)
        {
            switch (orientation)
            {
                case Orientation.Horizontal:
                // Left arrow first closes this item's own open submenu; only a second press moves
                // to the parent.
                if (MenuItem.IsSubmenuOpen)
                {
                    MenuItem.OnSubmenuClosing(new CancelSourceEventArgs() {Source = MenuItem, Cancel = false});
                    return MenuItem;
                }
                // A nested item at Level 0 has no parent item to return to, so it stays selected.
                if (MenuItem.Level == 0)
                    return MenuItem;                
                return MenuItem.ParentItem;
                default:
                    //Orientation.Vertical
                    if (MenuItem.IsSubmenuOpen && MenuItem.HasContent)
                    {
                        var item = GetPrevEnabledItem(MenuItem.MenuItems, MenuItem.MenuItems.Count - 1);
                        return item ?? MenuItem;
                    }
                    else
                    {
                        var parentItems = MenuItem.GetParentContainers<C1MenuItem>();
                        // Wraps to the end: Index 0 starts the backward search at the last
                        // sibling.
                        var item = GetPrevEnabledItem(parentItems, MenuItem.Index == 0 ? parentItems.Count - 1 : MenuItem.Index - 1);
                        return item ?? MenuItem;
                    }                     
            }
        }

        /// <summary>
        /// Retrieves last item for horizontal or vertical orientations.
        /// </summary>
        public override C1MenuItem GetLastItem()
        {
            // First and last are taken among siblings, not children, for nested items.
            return GetPrevEnabledItem(MenuItem.GetParentContainers<C1MenuItem>(), MenuItem.GetParentContainers<C1MenuItem>().Count - 1);
        }

        /// <summary>
        /// Retrieves first item for horizontal or vertical orientations.
        /// </summary>
        public override C1MenuItem GetFirstItem()
        {
            return GetNextEnabledItem(MenuItem.GetParentContainers<C1MenuItem>(), 0);
        }

        /// <summary>
		/// Show subitems.
		/// </summary>
		public override void ShowSubItems()
        {
            // Without boundary detection the submenu always opens to the right of its parent; with
            // detection the base class is left to choose the placement.
            if (!MenuItem.Menu.DetectBoundaries && MenuItem._elementSubItemsPopup.Placement != PlacementMode.Right)
            {
                MenuItem._elementSubItemsPopup.Placement = PlacementMode.Right;
            }
            base.ShowSubItems();
        }
    }
    
    /// <summary>
    /// Behaviour for items placed directly on the menu bar: no hover delay, and hover only switches
    /// submenus once the menu is already open.
    /// </summary>
    internal class C1MenuItemFirstLevel : C1MenuItemBehavior
    {        
		/// <summary>
		/// Initializes a new instance of the <see cref="C1MenuItemFirstLevel"/> class.
		/// </summary>
		/// <param name="item">The item.</param>
		public C1MenuItemFirstLevel(C1MenuItem item) : base(item)
        {
        }

        /// <summary>
        /// Handles the MouseEnter event for current MenuItem.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Provides additional information for the MouseEnter event.</param>
        public override void OnMouseEnter(object sender, MouseEventArgs e)
        {
            //If menu is active we should add animation for it
            if (MenuItem.Menu.IsSubmenuOpen)
            {
                ResetIsSubmenuOpenVisuals(MenuItem);
                MenuItem.OnSubmenuOpening(new CancelSourceEventArgs() {Source = MenuItem, Cancel = false});
            }
        }

        /// <summary>
        /// Handles the MouseLeave event for current MenuItem.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Provides additional information for the MouseLeave event.</param>
        public override void OnMouseLeave(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Handles the MouseClick event for current MenuItem.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Provides additional information for the MouseClick event.</param>
        public override void OnMouseClick(object sender, MouseEventArgs e)
        {
            // Click toggles the submenu instead of closing the menu, since top-level items act as
            // headers.
            if (MenuItem.IsSubmenuOpen)
            {
                MenuItem.OnSubmenuClosing(new CancelSourceEventArgs() {Source = MenuItem, Cancel = false});
            }
            else
            {
                MenuItem.OnSubmenuOpening(new CancelSourceEventArgs() { Source = MenuItem, Cancel = false });
            }
        }

        /// <summary>
        /// Retrieves item for selecting in horizontal or vertical orientations.
        /// </summary>
        public override C1MenuItem GetNextItem(Orientation orientation)
        {
            switch (orientation)
            {
                case Orientation.Horizontal:
                {
                    var parentItems = MenuItem.GetParentContainers<C1MenuItem>();
                    // Left and right arrows move between top-level siblings with wrap-around, and
                    // land directly on the first enabled child of the new item's submenu.
                    var item = GetNextEnabledItem(parentItems, (MenuItem.Index + 1) % parentItems.Count);
                    if (item != null)
                    {
                        var menuItem = GetNextEnabledItem(item.MenuItems, 0);
                        // When the sibling has no enabled child yet, its submenu is opened and
                        // focus stays on the sibling itself.
                        if (menuItem == null)
                        {
                            item.OnSubmenuOpening(new CancelSourceEventArgs() { Source = item, Cancel = false });
                            return item;
                        }
                        return menuItem;
                    }
                    // No enabled sibling was found, so the selection stays here.
                    return MenuItem;
                }
                default: //Orientation.Vertical
                    {
                        // Down arrow on a top-level item goes into its own children.
                        var item = GetNextEnabledItem(MenuItem.MenuItems, 0);
                        return item ?? MenuItem;
                    }
            }
        }
        /// <summary>
        /// Retrieves item for selecting in horizontal or vertical orientations.
        /// </summary>
        public override C1MenuItem GetPrevItem(Orientation orientation)
        {
            switch (orientation)
            {
                case Orientation.Horizontal:
                {
                    var parentItems = MenuItem.GetParentContainers<C1MenuItem>();
                    var item = GetPrevEnabledItem(parentItems, MenuItem.Index == 0 ? parentItems.Count - 1 : MenuItem.Index - 1);
                    if (item != null)
                    {
                        // Moving left also lands on the first child, not the last, matching the
                        // right-arrow behaviour.
                        var menuItem = GetNextEnabledItem(item.MenuItems, 0);
                        if (menuItem == null)
                        {
                            item.OnSubmenuOpening(new CancelSourceEventArgs() { Source = item, Cancel = false });
                            return item;
                        }
                        return menuItem;
                    }
                    return MenuItem;
                }
                default://Orientation.Vertical
                    {
                        var item = GetPrevEnabledItem(MenuItem.MenuItems, MenuItem.MenuItems.Count - 1);
                        return item ?? MenuItem;
                    }
            }
        }

        /// <summary>
        /// Retrieves last item for horizontal or vertical orientations.
        /// </summary>
        public override C1MenuItem GetLastItem()
        {
            // Unlike nested items, first and last refer to this item's children.
            return GetPrevEnabledItem(MenuItem.MenuItems, MenuItem.MenuItems.Count - 1);
        }

        /// <summary>
        /// Retrieves first item for horizontal or vertical orientations.
        /// </summary>
        public override C1MenuItem GetFirstItem()
        {
            return GetNextEnabledItem(MenuItem.MenuItems, 0);
        }

		/// <summary>
		/// Get preferred locations for subitems.
		/// </summary>
		public override List<AnchorMatching> GetPreferedLocations()
		{
			if (MenuItem.Menu.Orientation == Orientation.Horizontal)
			{
				var res = new List<AnchorMatching>();
				// Candidates are tried in order: below aligned left, below aligned right, above
				// left, above right. The first entry is repeated at the end, presumably as the
				// fallback when none fit.
				res.Add(new AnchorMatching() { FixedElementAnchor = Anchor.BottomLeft, MoveableElementAnchor = Anchor.TopLeft });
				res.Add(new AnchorMatching() { FixedElementAnchor = Anchor.BottomRight, MoveableElementAnchor = Anchor.TopRight });
				res.Add(new AnchorMatching() { FixedElementAnchor = Anchor.TopLeft, MoveableElementAnchor = Anchor.BottomLeft });
				res.Add(new AnchorMatching() { FixedElementAnchor = Anchor.TopRight, MoveableElementAnchor = Anchor.BottomRight });
				res.Add(new AnchorMatching() { FixedElementAnchor = Anchor.BottomLeft, MoveableElementAnchor = Anchor.TopLeft });
				return res;
			}
			else
			{
				// A vertical menu bar uses the base (side) placements.
				return base.GetPreferedLocations();

			}
		}

		/// <summary>
		/// Show subitems.
		/// </summary>
		public override void ShowSubItems()
        {
            var menupopup = MenuItem._elementSubItemsPopup;
            // Without boundary detection in a vertical bar, the popup is shifted one item width
            // right and one item height up so it sits beside the item instead of below it.
            if (!MenuItem.Menu.DetectBoundaries && MenuItem.Menu.Orientation == Orientation.Vertical)
            {
                menupopup.RenderTransform = new TranslateTransform()
                {
                    X = MenuItem.ActualWidth,
                    Y = -MenuItem.ActualHeight,
                };
            }

            // This override opens the popup directly and does not call base.ShowSubItems.
            menupopup.IsOpen = true;
        }
    }
}
