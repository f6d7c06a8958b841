using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
namespace C1.WPF
{
	/// <summary>
	/// Represents a specialized list of menu items to be displayed in a popup.
	/// </summary>
	[LicenseProvider]
	public class C1MenuList : C1Menu
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1MenuList"/> class.
		/// </summary>
		public C1MenuList()
			: base()
		{
			// Makes the control use the C1MenuList default style instead of C1Menu's.
			this.DefaultStyleKey = typeof(C1MenuList);
		}

		/// <summary>
		/// Prepares the specified element to display the specified item by setting the IsFirstLevel property of C1MenuItem to False.
		/// </summary>
		/// <param name="element">Element used to display the specified item.</param>
		/// <param name="item">Specified item.</param>
		protected override void PrepareContainerForItemOverride(System.Windows.DependencyObject element, object item)
		{
			base.PrepareContainerForItemOverride(element, item);

			C1MenuItem cmi = element as C1MenuItem;

			if (cmi != null)
			{
				// Every container gets the list behavior and is marked not first-level, so items
				// use the delayed hover behavior and the list's navigation rules.
				cmi.MenuBehavior = new C1ContextMenuItemBehavior(cmi);
				cmi.IsFirstLevel = false;
			}
		}

		/// <summary>
		/// Closing the list also closes the drop-down of a C1DropDownButton that hosts it.
		/// </summary>
		internal override void CloseMenu()
		{
			base.CloseMenu();
			C1DropDownButton dropDownButton = Parent as C1DropDownButton;
			if (dropDownButton != null)
			{
				dropDownButton.IsDropDownOpen = false;
			}
		}
	}
}
