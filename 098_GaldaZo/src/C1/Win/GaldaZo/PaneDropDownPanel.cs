/*
 * Drop-down panel for a popup pane: it takes a copy of the theme's Pane style, uses the host
 * XView's font and adds a one-pixel border in the theme's text colour when that colour is set and
 * not transparent. It then defers to the base theming, and OwnerButton casts the controller to
 * DropDownItemElement, which throws for any other controller type.
 */
namespace C1.Win.GaldaZo {

using C1.Framework;


internal class PaneDropDownPanel : DropDownPanel
{
	internal PaneDropDownPanel( IDropDownController controller ) : base( controller )
	{
	}

	internal override void ApplyTheme( SplitButtonTheme theme )
	{
		base.Style = theme[ MenuStyles.Pane ].Clone();

		XView Control = HostControl as XView;
		if(Control != null)
		{	base.Style.Font = Control.Font;	}
		
		if(!theme.TextColor.IsEmpty && theme.TextColor != System.Drawing.Color.Transparent)
		{
			base.Style.Border = new C1.Framework.Thickness(1);
			base.Style.BorderColor = theme.TextColor;
		}
		base.ApplyTheme (theme);
	}

	internal DropDownItemElement  OwnerButton
	{
		get	{	return (DropDownItemElement)DropDownController;	}
	}
}
}
