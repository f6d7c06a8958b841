/*
 * Fills a ComboBoxStyle and its StyleSet either from a theme or from built-in palettes.
 * ApplySettings reads values under a key prefix, writes theme colors and item styles into the
 * StyleSet, and then rebuilds the ComboBoxStyle's override item styles so they pick up the new
 * values. SetVisualStyle instead resets both item styles to a shared base, overlays one palette
 * for each visual style, and raises the StyleSet's change event. That event makes the
 * ComboBoxStyle reset itself unless SuppressReset is in effect.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Framework;
using C1.Win.GaldaZo;
using VisualStyle = C1.Win.GaldaZo.VisualStyle;

internal class ComboBoxStyleHelper
{
	internal static void ApplySettings(ComboBoxStyle style, object owner, ThemeProxy theme, string prefix)
	{
		if(owner == null)
		{
			return;
		}
		if(theme == null)
		{
			return;
		}
		style.Theme = VisualStyle.Custom;
		// Drops any explicit drop-down color that equals the current theme color, so the property
		// follows the theme colors read below instead of staying fixed.
		style.ClearDefaultColors();

		// Each key is the prefix plus "DropDown\" plus a name, so a prefix of "A\" gives the
		// padding key "A\DropDown\Padding".
		string dropDown = prefix + "DropDown\\";
		// Padding, TextSpacing and SelectionView change only when the theme has the key; corners
		// are read every time.
		if(theme.HasValue(dropDown + "Padding"))
		{
			style.Padding = theme.GetInt(dropDown + "Padding", style.Padding);
		}
		style.DropDownCorners = StyleSerializer.GetCorners(theme, dropDown + "Corners\\");
		if(theme.HasValue(dropDown + "Font"))
		{
			style.Font = theme.GetFont(dropDown + "Font");
		}
		else
		{
			// Without a theme font the override is cleared, and the StyleSet fonts are written
			// into whichever item styles DefaultItemStyle and HotItemStyle now return.
			style.Font = null;
			style.DefaultItemStyle.Font = style.Styles.DefaultItem.Font;
			style.HotItemStyle.Font = style.Styles.HotItem.Font;
		}
		if(theme.HasValue(dropDown + "TextSpacing"))
		{
			style.TextSpacing = theme.GetInt(dropDown + "TextSpacing", style.TextSpacing);
		}
		if(theme.HasValue(dropDown + "SelectionView"))
		{
			style.SelectionView = theme.GetEnum<SelectionView>(dropDown + "SelectionView", style.SelectionView);
		}
		// The current effective drop-down colors serve as fallbacks when the theme has no color.
		style.Styles.BackColor = theme.GetColor(dropDown + "BackColor", style.DropDownBackColor);
		style.Styles.BorderColor = theme.GetColor(dropDown + "BorderColor", style.DropDownBorderColor);
		StyleSerializer.ReadStyle(theme, style.Styles.DefaultItem, dropDown + "DefaultItem");
		StyleSerializer.ReadStyle(theme, style.Styles.HotItem, dropDown + "HotItem");
		// This must run after ReadStyle, because the override styles copy layout and any unset
		// values from the StyleSet items just read.
		style.UpdateDefaultItemStyle();
		style.UpdateHotItemStyle();
	}

	internal static void SetFont(ComboBoxStyle style, Font font)
	{
		style.Styles.DefaultItem.Font = font;
		style.Styles.HotItem.Font = font;
	}

	internal static void ApplyVisualStyleWithFont(ComboBoxStyle style, Font font, VisualStyle visualStyle)
	{
		// The font is set before SetVisualStyle raises the change event.
		SetFont(style, font);
		SetVisualStyle(style.Styles, visualStyle);
	}

	internal static void SetVisualStyle(StyleSet styles, VisualStyle visualStyle)
	{
		styles.Style = visualStyle;
		// Custom, or any value without a case, leaves the item styles untouched, yet the event
		// below is still raised.
		switch(visualStyle)
		{
			case VisualStyle.System:
				ApplySystemStyle(styles);
				break;
			case VisualStyle.Office2007Black:
				ApplyOffice2007BlackStyle(styles);
				break;
			case VisualStyle.Office2007Blue:
				ApplyOffice2007BlueStyle(styles);
				break;
			case VisualStyle.Office2007Silver:
				ApplyOffice2007SilverStyle(styles);
				break;
			case VisualStyle.Office2010Black:
				ApplyOffice2010BlackStyle(styles);
				break;
			case VisualStyle.Office2010Blue:
				ApplyOffice2010BlueStyle(styles);
				break;
			case VisualStyle.Office2010Silver:
				ApplyOffice2010SilverStyle(styles);
				break;
		}
		styles.RaiseStyleChanged();
	}

	internal static bool IsHighlightColor(Color color)
	{
		// True only for the same color value that ApplyBaseStyle assigns to the hot item
		// background.
		return color.Equals(Color.FromArgb(255, 252, 217));
	}

	internal static void ApplyBaseStyle(StyleSet styles)
	{
		ItemStyle item = styles.DefaultItem;
		ItemStyle hot = styles.HotItem;

		// This is the layout shared by every palette method. Each one calls it first and then
		// overrides colors; ApplySystemStyle also replaces the padding.
		item.Padding = new Thickness(0, 4);
		hot.Padding = item.Padding;
		hot.GradientMode = GradientMode.None;
		hot.GradientInterpolationColors = null;
		// Both item states get a one-unit border, transparent for default items, so hot and normal
		// items have the same border thickness.
		hot.Border = new Thickness(1);
		hot.BorderColor = Color.Transparent;
		hot.BackColor = Color.FromArgb(255, 252, 217);

		item.Border = new Thickness(1);
		item.GradientMode = GradientMode.None;
		item.GradientInterpolationColors = null;
		item.BackColor = Color.Transparent;
		item.BorderColor = Color.Transparent;
	}

	internal static void ApplySystemStyle(StyleSet styles)
	{
		ApplyBaseStyle(styles);
		ItemStyle item = styles.DefaultItem;
		ItemStyle hot = styles.HotItem;

		styles.BackColor = SystemColors.Window;
		styles.BorderColor = SystemColors.Highlight;
		item.ForeColor = SystemColors.WindowText;
		item.Padding = new Thickness(0, 2);
		hot.Padding = item.Padding;
		hot.ForeColor = SystemColors.HighlightText;
		// Hot items use the system highlight pair, and their border takes the same color as their
		// fill.
		hot.BackColor = SystemColors.Highlight;
		hot.BorderColor = SystemColors.Highlight;
	}

	internal static void ApplyOffice2007BlackStyle(StyleSet styles)
	{
		ApplyBaseStyle(styles);
		ItemStyle hot = styles.HotItem;

		styles.BackColor = Color.FromArgb(246, 246, 246);
		styles.BorderColor = Color.FromArgb(76, 83, 92);
		styles.DefaultItem.ForeColor = Color.Black;
		hot.ForeColor = Color.Black;
		// Hot items get a vertical gradient with three stops. Positions holds one entry per color,
		// running from 0 at the start to 1 at the end.
		hot.GradientMode = GradientMode.Vertical;
		ColorBlend blend = new ColorBlend(3);
		blend.Positions = new float[] { 0f, 0.37f, 1f };
		blend.Colors = new Color[] { Color.FromArgb(255, 252, 217), Color.FromArgb(255, 231, 150), Color.FromArgb(255, 231, 148) };
		hot.GradientInterpolationColors = blend;
		hot.BorderColor = Color.FromArgb(255, 189, 105);
		hot.Border = new Thickness(1);
	}

	internal static void ApplyOffice2007BlueStyle(StyleSet styles)
	{
		ApplyBaseStyle(styles);
		ItemStyle hot = styles.HotItem;

		// Hot item values match the previous method; only the drop-down border color differs.
		styles.BackColor = Color.FromArgb(246, 246, 246);
		styles.BorderColor = Color.FromArgb(101, 147, 207);
		styles.DefaultItem.ForeColor = Color.Black;
		hot.ForeColor = Color.Black;
		hot.GradientMode = GradientMode.Vertical;
		ColorBlend blend = new ColorBlend(3);
		blend.Positions = new float[] { 0f, 0.37f, 1f };
		blend.Colors = new Color[] { Color.FromArgb(255, 252, 217), Color.FromArgb(255, 231, 150), Color.FromArgb(255, 231, 148) };
		hot.GradientInterpolationColors = blend;
		hot.BorderColor = Color.FromArgb(255, 189, 105);
		hot.Border = new Thickness(1);
	}

	internal static void ApplyOffice2007SilverStyle(StyleSet styles)
	{
		ApplyBaseStyle(styles);
		ItemStyle hot = styles.HotItem;

		// The hot item values match the two methods above; this palette has its own drop-down back
		// and border colors.
		styles.BackColor = Color.FromArgb(253, 250, 255);
		styles.BorderColor = Color.FromArgb(111, 112, 116);
		styles.DefaultItem.ForeColor = Color.Black;
		hot.ForeColor = Color.Black;
		hot.GradientMode = GradientMode.Vertical;
		ColorBlend blend = new ColorBlend(3);
		blend.Positions = new float[] { 0f, 0.37f, 1f };
		blend.Colors = new Color[] { Color.FromArgb(255, 252, 217), Color.FromArgb(255, 231, 150), Color.FromArgb(255, 231, 148) };
		hot.GradientInterpolationColors = blend;
		hot.BorderColor = Color.FromArgb(255, 189, 105);
		hot.Border = new Thickness(1);
	}

	internal static void ApplyOffice2010BlackStyle(StyleSet styles)
	{
		ApplyBaseStyle(styles);
		ItemStyle hot = styles.HotItem;

		styles.BackColor = Color.FromArgb(131, 131, 131);
		styles.BorderColor = Color.FromArgb(46, 46, 46);
		// Default and hot item text colors differ here, and the hot gradient has four stops
		// instead of three.
		styles.DefaultItem.ForeColor = Color.FromArgb(237, 237, 237);
		hot.ForeColor = Color.Black;
		hot.GradientMode = GradientMode.Vertical;
		ColorBlend blend = new ColorBlend(4);
		blend.Positions = new float[] { 0f, 0.11f, 0.71f, 1f };
		blend.Colors = new Color[] { Color.FromArgb(255, 219, 105), Color.FromArgb(255, 229, 114), Color.FromArgb(255, 236, 156), Color.FromArgb(255, 247, 184) };
		hot.GradientInterpolationColors = blend;
		hot.BorderColor = Color.FromArgb(208, 144, 110);
		hot.Border = new Thickness(1);
	}

	internal static void ApplyOffice2010BlueStyle(StyleSet styles)
	{
		ApplyBaseStyle(styles);
		ItemStyle hot = styles.HotItem;

		styles.BackColor = Color.FromArgb(233, 241, 250);
		styles.BorderColor = Color.FromArgb(133, 158, 191);
		// Default and hot item text share one color, and the hot border color differs from the
		// other palettes.
		styles.DefaultItem.ForeColor = Color.FromArgb(43, 82, 160);
		hot.ForeColor = Color.FromArgb(43, 82, 160);
		hot.GradientMode = GradientMode.Vertical;
		ColorBlend blend = new ColorBlend(3);
		blend.Positions = new float[] { 0f, 0.37f, 1f };
		blend.Colors = new Color[] { Color.FromArgb(255, 252, 217), Color.FromArgb(255, 231, 150), Color.FromArgb(255, 231, 148) };
		hot.GradientInterpolationColors = blend;
		hot.BorderColor = Color.FromArgb(255, 178, 102);
		hot.Border = new Thickness(1);
	}

	internal static void ApplyOffice2010SilverStyle(StyleSet styles)
	{
		ApplyBaseStyle(styles);
		ItemStyle hot = styles.HotItem;

		// Every value here equals those set by the earlier silver palette method.
		styles.BackColor = Color.FromArgb(253, 250, 255);
		styles.BorderColor = Color.FromArgb(111, 112, 116);
		styles.DefaultItem.ForeColor = Color.Black;
		hot.ForeColor = Color.Black;
		hot.GradientMode = GradientMode.Vertical;
		ColorBlend blend = new ColorBlend(3);
		blend.Positions = new float[] { 0f, 0.37f, 1f };
		blend.Colors = new Color[] { Color.FromArgb(255, 252, 217), Color.FromArgb(255, 231, 150), Color.FromArgb(255, 231, 148) };
		hot.GradientInterpolationColors = blend;
		hot.BorderColor = Color.FromArgb(255, 189, 105);
		hot.Border = new Thickness(1);
	}
}
