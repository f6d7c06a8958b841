/*
 * Presents the items of the radial menu. A C1RadialMenuItem is its own container; any other item
 * is wrapped in a new C1RadialMenuItem whose parent is the menu's CurrentItem. Preparation splits
 * by container type: color items get the menu's ColorItemStyle plus any brush or color, and other
 * items get their header template, background, foreground, accent brush and icon style bound from
 * the menu. Every container is then bound to the menu's ExpandAreaThickness and IsEnabled,
 * registered in its group, and given a new behavior. Clearing reverses the group registration
 * outside design mode and drops the style of color items.
 */
using C1.WPF.Localization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Automation.Peers;


namespace C1.WPF
{
	/// <summary>
	/// The control that present items of <see cref="C1RadialMenu"/>.
	/// </summary>
	public class C1RadialMenuItemsPresenter : ItemsControl
	{
		#region public variables
		#endregion
		#region private variables
		/// <summary>
		/// Cached owning menu; when it is null, the next Menu read searches the ancestors again.
		/// </summary>
		C1RadialMenu _menu = null;
		#endregion

		#region ctor
		/// <summary>
		/// Initializes the new instance of the <see cref="C1RadialMenuItemsPresenter"/> class.
		/// </summary>
		public C1RadialMenuItemsPresenter()
		{

		}
		#endregion

		#region public properties

		public C1RadialMenu Menu
		{
			get
			{
				if (_menu == null)
				{
					_menu = VTreeHelper.GetParentOfType(this, typeof(C1RadialMenu)) as C1RadialMenu;
				}
				return _menu;
			}
			internal set
			{
				_menu = value;
			}
		}
		#endregion

		#region ** Base ItemsControl Implementation
		
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			// Direct items get their Menu at this check, before preparation runs.
			if(item is C1RadialMenuItem)
			{
				((C1RadialMenuItem)item).Menu = this.Menu;
				return true;
			}
			return false;
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			var item = new C1RadialMenuItem();
			item.Menu = Menu;
			// The parent comes from Menu.CurrentItem, read when the container is created, so the
			// menu must already be resolvable here.
			item.ParentItem = Menu.CurrentItem;
			return item;
		}

		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			var item2 = element as C1RadialMenuItem;
			if (item2 != null)
			{
				base.PrepareContainerForItemOverride(element, item);

				item2.Menu = this.Menu;
				item2.ParentItem = Menu.CurrentItem;

				// Color containers keep the color styling path, and all other containers take
				// their header look from the menu through bindings.
				var colorItem = item2 as C1RadialColorItem;
				if (colorItem != null)
				{
					// Element in case of ColorItem is C1RadialColorItem
					colorItem.Style = Menu.ColorItemStyle;
					if (item is System.Windows.Media.Brush)
					{
						colorItem.Brush = item as System.Windows.Media.Brush;
					}
					else if (item is System.Windows.Media.Color)
					{
						colorItem.Color = (System.Windows.Media.Color)item;
					}
				}
				else
				{
					// These bindings follow later changes to the menu's properties rather than
					// copying them once.
					item2.SetBinding(C1RadialMenuItem.HeaderTemplateProperty, Menu, (m) => m.ItemTemplate);
					item2.SetBinding(C1RadialMenuItem.HeaderBackgroundProperty, Menu, (m) => m.Background);
					item2.SetBinding(C1RadialMenuItem.HeaderForegroundProperty, Menu, (m) => m.Foreground);
					item2.SetBinding(C1RadialMenuItem.AccentBrushProperty, Menu, (m) => m.AccentBrush);
					item2.SetBinding(C1RadialMenuItem.IconStyleProperty, Menu, (m) => m.ItemIconStyle);
				}

				item2.SetBinding(C1RadialMenuItem.ExpandAreaThicknessProperty, Menu, (m) => m.ExpandAreaThickness);
				item2.SetBinding(C1RadialMenuItem.IsEnabledProperty, Menu, (m) => m.IsEnabled);

				// Group registration goes from an empty name to the item's GroupName; clearing
				// passes the same two names in reverse order.
				item2.UpdateGroupChecks(string.Empty, item2.GroupName);

				item2.MenuBehavior = new C1RadialMenuItemBehavior(item2);
			}
		}

		protected override void ClearContainerForItemOverride(DependencyObject element, object item)
		{
			base.ClearContainerForItemOverride(element, item);

			var item2 = element as C1RadialMenuItem;
			if (item2 != null && !C1.WPF.PlatformIndependent.IsInDesignMode(this))
			{
				// In design mode the group registration is left as it is.
				item2.UpdateGroupChecks(item2.GroupName, string.Empty);
			}

			// Unlike the group step, the style is removed of color items in design mode as well.
			if (item2 is C1RadialColorItem)
				item2.ClearValue(StyleProperty);
		}
		#endregion
		#region Overrides

		#endregion
		#region event handlers

		#endregion

		#region helper methods
		#endregion

	}
}
