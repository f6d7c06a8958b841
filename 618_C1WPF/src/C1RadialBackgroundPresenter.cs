/*
 * Draws one background shape per item of a radial menu by wrapping every item in a new
 * ContentControl. Each wrapper takes the item as its DataContext and the presenter's
 * ItemContainerStyle. A C1RadialColorItem's wrapper keeps its Background bound to that item; any
 * other item's wrapper gets a one-time copy of the owning menu's Background. Clearing a wrapper
 * removes that Background again.
 */
using C1.WPF.Localization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Automation.Peers;


namespace C1.WPF
{
	/// <summary>
	/// The control that present the backgrounds of items in the <see cref="C1RadialMenu"/>.
	/// </summary>
	public class C1RadialBackgroundPresenter : ItemsControl
	{
		#region public variables
		#endregion
		#region private variables
		/// <summary>
		/// Cached owning menu, filled on the first Menu read or through the internal setter.
		/// </summary>
		C1RadialMenu _menu = null;
		#endregion

		#region ctor
		/// <summary>
		/// Initializes the new instance of the <see cref="C1RadialBackgroundPresenter"/> class.
		/// </summary>
		public C1RadialBackgroundPresenter()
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
					// If no C1RadialMenu ancestor is found the cache stays null, so the lookup
					// runs again on the next read.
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
			// Returning false means even menu items get a separate ContentControl wrapper, so
			// GetContainerForItemOverride runs for every item.
			return false;
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new ContentControl();
		}

		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			((FrameworkElement)element).DataContext = item;
			((ContentControl)element).Style = this.ItemContainerStyle;
			// The else branch copies the value, so later changes to the menu's Background do not
			// reach wrappers that are already prepared; it also needs Menu to resolve to a menu.
			if (item is C1RadialColorItem)
			{
				((ContentControl)element).SetBinding(ContentControl.BackgroundProperty, new Binding().From<Control>((Control)item, (x) => x.Background, null));
			}
			else
			{
				((ContentControl)element).Background = this.Menu.Background;
			}
		}

		protected override void ClearContainerForItemOverride(DependencyObject element, object item)
		{
			// ClearValue removes both the binding and the copied value set during preparation.
			base.ClearContainerForItemOverride(element, item);
			((ContentControl)element).ClearValue(ContentControl.BackgroundProperty);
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
