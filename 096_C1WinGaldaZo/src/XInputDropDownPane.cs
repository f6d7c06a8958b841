/*
 * Abstract base for the panel that holds drop-down elements. The owning controller is supplied at
 * construction or replaced later, and subclasses provide the element list. ApplyTheme sets the
 * pane padding from the theme and then themes each element, Dispose disposes each element, and
 * IsEnabled also requires the owner to be enabled.
 */
using C1.Framework;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
	internal abstract class XInputDropDownPane : ColumnPanel
	{
		#region Construction

		internal XInputDropDownPane(IDropDownController ownerDropDown)
		{
			_ownerDropDown = ownerDropDown;
		}

		internal void SetOwnerDropDown(IDropDownController ownerDropDown)
		{
			_ownerDropDown = ownerDropDown;
		}

		internal virtual void Dispose()
		{
			ElementList list = GetElements();
			for (int i = 0; i < list.Count; ++i)
				((XInputElement) list[i]).Dispose();
		}

		#endregion

		#region Interface

		internal IDropDownController OwnerDropDown
		{
			get { return _ownerDropDown; }
		}

		internal abstract ElementList GetElements();

		internal virtual void ApplyTheme(InputTheme theme)
		{
			Style.Padding = new Thickness(theme.PopupPadding.Left, 
										  theme.PopupPadding.Top,
										  theme.PopupPadding.Right,
										  theme.PopupPadding.Bottom);
			ElementList list = GetElements();
			for (int i = 0; i < list.Count; ++i)
				((XInputElement) list[i]).ApplyTheme(theme);
		}

		#endregion

		#region Overrides

		public override bool IsEnabled
		{
			// A null owner leaves only the pane's own Enabled state.
			get
			{ return base.Enabled && (_ownerDropDown == null || _ownerDropDown.IsEnabled); }
		}

		#endregion

		#region Members

		IDropDownController _ownerDropDown;

		#endregion
	}
}
