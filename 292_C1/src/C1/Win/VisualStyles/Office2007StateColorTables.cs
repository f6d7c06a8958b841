// The Office 2007 look's colour tables that stand in no part, written from their one caller, 131's
// Win/VisualStyles (Office2007ColorTable's ApplyBlueScheme, ApplyBlackScheme and ApplySilverScheme fill them;
// Office2007RibbonBarColorTable, Office2007DialogLauncherColorTable and Office2007SystemButtonColorTable hold their
// states). Only the entries those schemes write.
using System.Drawing;

namespace C1.Win.VisualStyles
{
	/// <summary>The tool bar's colours: the popup bar's background and border, the bar's top and bottom.</summary>
	internal class Office2007BarColorTable
	{
		public LinearGradientColorTable PopupToolbarBackground;
		public Color PopupToolbarBorder;
		public LinearGradientColorTable ToolbarTopBackground;
		public LinearGradientColorTable ToolbarBottomBackground;
		public Color ToolbarBottomBorder;
	}

	/// <summary>An item group's background halves, borders and divider lines.</summary>
	internal class Office2007ItemGroupColorTable
	{
		public LinearGradientColorTable TopBackground;
		public LinearGradientColorTable BottomBackground;
		public LinearGradientColorTable InnerBorder;
		public LinearGradientColorTable OuterBorder;
		public Color ItemGroupDividerDark;
		public Color ItemGroupDividerLight;
	}

	/// <summary>The ribbon's borders, panel halves, tab strip and tab dividers.</summary>
	internal class Office2007RibbonColorTable
	{
		public LinearGradientColorTable InnerBorder;
		public LinearGradientColorTable OuterBorder;
		public LinearGradientColorTable PanelTopBackground;
		public LinearGradientColorTable PanelBottomBackground;
		public LinearGradientColorTable TabsBackground;
		public Color TabDividerBorder;
		public Color TabDividerBorderLight;
	}

	/// <summary>One state (default, hover, pressed) of a group's dialog launcher button.</summary>
	internal class Office2007DialogLauncherStateColorTable
	{
		public Color DialogLauncher;
		public Color DialogLauncherShade;
		public LinearGradientColorTable TopBackground;
		public LinearGradientColorTable BottomBackground;
		public LinearGradientColorTable InnerBorder;
		public LinearGradientColorTable OuterBorder;
	}

	/// <summary>One state (default, hover, pressed) of a form's system button.</summary>
	internal class Office2007SystemButtonStateColorTable
	{
		public LinearGradientColorTable Foreground;
		public Color DarkShade;
		public Color LightShade;
		public LinearGradientColorTable TopBackground;
		public LinearGradientColorTable BottomBackground;
		public LinearGradientColorTable TopHighlight;
		public LinearGradientColorTable BottomHighlight;
		public LinearGradientColorTable InnerBorder;
		public LinearGradientColorTable OuterBorder;
	}

	/// <summary>One state (default, expanded, hover) of the ribbon bar; no scheme sets its colours.</summary>
	internal class Office2007RibbonBarStateColorTable
	{
	}
}
