/*
 * Presents the color entries of a radial menu. An item that is already a C1RadialColorItem is its
 * own container; any other item, such as a Brush or a Color, is wrapped in a new
 * C1RadialColorItem. Preparation links the container to the owning Menu and to CurrentItem as its
 * parent, applies the menu's ColorItemStyle, and copies in the brush or color. It also binds
 * ExpandAreaThickness and IsEnabled to the menu, registers the container's group and attaches a
 * fresh behavior. Clearing removes the style, except in design mode.
 */
using C1.WPF.Localization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Automation.Peers;


namespace C1.WPF
{
	/// <summary>
	/// The control that present items of <see cref="C1RadialMenu"/> with except expanding sub-menu.
	/// </summary>
	public class C1RadialColorItemsPresenter : ItemsControl
	{
		#region public variables
		#endregion
		#region private variables
		C1RadialMenu _menu = null;
		#endregion

		#region ctor
		/// <summary>
		/// Initializes the new instance of the <see cref="C1RadialColorItemsPresenter"/> class.
		/// </summary>
		public C1RadialColorItemsPresenter()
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

		/// <summary>
		/// Assigned as ParentItem to each container when it is created and prepared, so it has to
		/// be set before items are generated.
		/// </summary>
		public ItemsControl CurrentItem { get; internal set; }
		#endregion

		#region ** Base ItemsControl Implementation

		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			// Items that are their own containers get their Menu here, before preparation sets it
			// again.
			if (item is C1RadialColorItem)
			{
				((C1RadialColorItem)item).Menu = this.Menu;
				return true;
			}
			return false;
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			var item = new C1RadialColorItem();
			item.Menu = Menu;
			item.ParentItem = CurrentItem;
			return item;
		}

		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			var item2 = element as C1RadialColorItem;
			if (item2 != null)
			{
				base.PrepareContainerForItemOverride(element, item);

				item2.Menu = this.Menu;
				item2.ParentItem = CurrentItem;

				// Element in case of ColorItem is C1RadialColorItem
				item2.Style = Menu.ColorItemStyle;
				// For a C1RadialColorItem that is its own container, item and element are the same
				// object, so neither branch runs and its own brush or color stays.
				if (item is System.Windows.Media.Brush)
				{
					item2.Brush = item as System.Windows.Media.Brush;
				}
				else if (item is System.Windows.Media.Color)
				{
					item2.Color = (System.Windows.Media.Color)item;
				}

				// These bindings keep the container in step with later changes to the menu's
				// ExpandAreaThickness and IsEnabled.
				item2.SetBinding(C1RadialMenuItem.ExpandAreaThicknessProperty, Menu, (m) => m.ExpandAreaThickness);
				item2.SetBinding(C1RadialMenuItem.IsEnabledProperty, Menu, (m) => m.IsEnabled);

				item2.UpdateGroupChecks(string.Empty, item2.GroupName);

				// Each preparation attaches a new behavior object, replacing any earlier one on a
				// reused container.
				item2.MenuBehavior = new C1RadialMenuItemBehavior(item2);
			}
		}

		protected override void ClearContainerForItemOverride(DependencyObject element, object item)
		{
			base.ClearContainerForItemOverride(element, item);

			var item2 = element as C1RadialColorItem;
			// The style is left in place in design mode.
			if (item2 != null && !C1.WPF.PlatformIndependent.IsInDesignMode(this))
			{
				item2.ClearValue(StyleProperty);
			}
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
