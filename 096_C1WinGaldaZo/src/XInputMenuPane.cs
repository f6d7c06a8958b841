/*
 * Menu pane whose elements are its panel children. ApplyTheme replaces the style with a clone of
 * the theme's Pane style, takes the font from a hosting XView, and adds a 1-pixel border when a
 * submenu border color is set.
 */
using C1.Framework;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
	internal class XInputMenuPane : XInputDropDownPane
	{
		#region Construction

		internal XInputMenuPane(IDropDownController ownerMenu) : base(ownerMenu)
		{}

		#endregion

		#region Interface

		internal XInputMenu Menu
		{
			get { return (XInputMenu) OwnerDropDown; }
		}

		internal override ElementList GetElements()
		{
			return this.Children;
		}

		internal override void ApplyTheme(InputTheme theme)
		{			
			Style = (Style)theme[MenuStyles.Pane].Clone();

			// sync fonts
			XView xView = HostControl as XView;
			if (xView != null)
				Style.Font = xView.Font;

			// apply menu borders
			if(theme.SubmenuBorderColor !=Color.Empty
				&& theme.SubmenuBorderColor != Color.Transparent)
			{
				Style.Border =new Thickness(1);
				Style.BorderColor = theme.SubmenuBorderColor;
			}

			// The base call comes last so that its padding lands on the newly cloned Style.
			base.ApplyTheme(theme);
		}
		#endregion
	}
}
