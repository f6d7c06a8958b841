/*
 * Defines the theme property bags for a tree view: a top-level bag of border, line, font and
 * alignment settings, a column-header bag, and seven node-state bags that each carry a background
 * brush and a fore color. The column-header bag derives from the node bag, so it holds those two
 * properties plus its own font, alignment and wrapping.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Xml.XPath;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1TreeViewStylesPropBag : ThemeItem
	{
		#region ThemeItem

		protected override void InitChildren()
		{
			// Unlike the other children, these five start with values set at creation: border
			// style ColumnsHeaderOnly, border and line width 1, and black lines that are shown.
			Children.AddInt(new EnumProp<TreeViewBorderStyleEnum>() { Name = "BorderStyle", Value = TreeViewBorderStyleEnum.ColumnsHeaderOnly});
			Children.AddInt(new IntProp() { Name = "Border", Value = 1 });
			Children.AddInt(new IntProp() { Name = "LinesWidth", Value = 1 });
			Children.AddInt(new ColorProp() { Name = "LinesColor", Value = System.Drawing.Color.Black });
			Children.AddInt(new BoolProp() { Name = "ShowLines", Value = true });
			Children.AddInt(new ColorProp() { Name = "BorderColor" });
			Children.AddInt(new FontProp() { Name = "Font" });
			Children.AddInt(new EnumProp<HorizontalAlignment>() { Name = "HorizontalAlign" });
			Children.AddInt(new EnumProp<VerticalAlignment>() { Name = "VerticalAlign" });
			Children.AddInt(new BoolProp() { Name = "WordWrap" });
			Children.AddInt(new C1TreeViewColumnHeaderStylePropBag() { Name = "ColumnHeader" });
			// Seven instances of the same node bag, one per node state, differing only by Name.
			Children.AddInt(new C1TreeViewNodeSellaRexPropBag() { Name = "Default" });
			Children.AddInt(new C1TreeViewNodeSellaRexPropBag() { Name = "Selected" });
			Children.AddInt(new C1TreeViewNodeSellaRexPropBag() { Name = "Hot" });
			Children.AddInt(new C1TreeViewNodeSellaRexPropBag() { Name = "HotSelected" });
			Children.AddInt(new C1TreeViewNodeSellaRexPropBag() { Name = "UnfocusedSelected" });
			Children.AddInt(new C1TreeViewNodeSellaRexPropBag() { Name = "Editor" });
			Children.AddInt(new C1TreeViewNodeSellaRexPropBag() { Name = "Disabled" });
		}

		public override ThemeItemAttrs Attrs { get { return ThemeItemAttrs.InitChildren; } }

		#endregion
	}
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1TreeViewColumnHeaderStylePropBag : C1TreeViewNodeSellaRexPropBag
	{
		#region ThemeItem

		protected override void InitChildren()
		{
			// The base call adds BackBrush and ForeColor; without it the header bag would lack
			// both.
			base.InitChildren();
			Children.AddInt(new FontProp() { Name = "Font" });
			Children.AddInt(new EnumProp<HorizontalAlignment>() { Name = "HorizontalAlign" });
			Children.AddInt(new EnumProp<VerticalAlignment>() { Name = "VerticalAlign" });
			Children.AddInt(new BoolProp() { Name = "WordWrap" });
		}

		public override ThemeItemAttrs Attrs { get { return ThemeItemAttrs.InitChildren; } }

		#endregion
	}
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1TreeViewNodeSellaRexPropBag : ThemeItem
	{
		#region ThemeItem

		/// <summary>
		/// Only a background brush and a fore color per state. No defaults are overridden, so both
		/// use the base lookup.
		/// </summary>
		protected override void InitChildren()
		{
			Children.AddInt(new BackgroundProp() { Name = "BackBrush" });
			Children.AddInt(new ColorProp() { Name = "ForeColor" });
		}

		public override ThemeItemAttrs Attrs { get { return ThemeItemAttrs.InitChildren; } }

		#endregion
	}
}
