/*
 * Styles the drop-down pane from a copy of the theme's Pane style and takes the host font when the
 * host is an XView. When the theme's pressed color is set and not transparent, it adds a one-pixel
 * border in that color before the base class styles the items.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.GaldaZo;

internal class DropDownPanel2 : DropDownScrollPanel
{
	internal DropDownPanel2(IDropDownController controller)
		: base(controller)
	{
	}

	#region Methods

	#region Private

	internal override void ApplyStyle(SplitButtonTheme theme)
	{
		base.Style = (Style)theme[MenuStyles.Pane].Clone(); // Clone so we can set Font and Border
		if (base.HostControl is XView)
			base.Style.Font = base.HostControl.Font;

		if (!theme.PressedColor.IsEmpty &&
			theme.PressedColor != Color.Transparent)
		{
			base.Style.Border = new Thickness(1);
			base.Style.BorderColor = theme.PressedColor;
		}

		base.ApplyStyle(theme);
	}

	#endregion

	#endregion

	#region Properties

	#region Private

	internal new DropDownItemElement2 Controller
	{
		get
		{
			return (DropDownItemElement2)base.Controller;
		}
	}

	#endregion

	#endregion
}
