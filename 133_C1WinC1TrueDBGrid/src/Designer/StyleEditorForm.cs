// Written from its callers (the action lists' style tasks: GroupBy Style, Caption Style, Column Style): the grid's
// style editor form stands in no part. It edits a copy of the style (made in the same style context, with the same
// parent) in a property grid; on OK the caller takes the attributes the copy sets (its mask) into the style.
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid.Designer
{
	internal class StyleEditorForm : Form
	{
		private readonly Style _style;

		internal StyleEditorForm(Style source)
		{
			_style = new Style(source);
			PropertyGrid properties = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = _style };
			Design.DialogButtons.Layout(this, "Style", new System.Drawing.Size(360, 420), properties);
		}

		/// <summary>The edited copy.</summary>
		internal Style Style
		{
			get { return _style; }
		}
	}
}
