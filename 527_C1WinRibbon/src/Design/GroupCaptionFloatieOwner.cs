/*
 * Anchors a ribbon group's floating toolbar to the group's caption. The cursor counts as inside
 * only while the group is selected, the cursor is not over a glyph, and it is over the group
 * button that TestForGroupButton returns or, failing that, over the label area. The toolbar opens
 * at that area's bottom-left corner: bounds at (40,10) of size 60x20 give (40,30) in view
 * coordinates, which are then converted to screen coordinates.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Ribbon.Design
{
	internal class GroupCaptionFloatieOwner : GroupBaseFloatieOwner
	{
		internal GroupCaptionFloatieOwner(RibbonGroup group) : base(group)
		{ }

		internal override bool IsCursorInsideElement()
		{
			if (!_sh.IsSelected(_group))
				return false;
			if (_sh.IsCursorInSomeGlyph())
				return false;

			XRibbonGroup g = _group.XRibbonGroup;
			XRibbonGroupButton b = _sh.TestForGroupButton(g) as XRibbonGroupButton;
			return _sh.IsCursorInElement(b ?? (Element)g.LabelArea);
		}

		internal override Point GetFloatiePosition()
		{
			XRibbonGroup g = _group.XRibbonGroup;
			XRibbonGroupButton b = _sh.TestForGroupButton(g) as XRibbonGroupButton;
			Rectangle r = _sh.XView.GetBounds(b ?? (Element)g.LabelArea);
			return _sh.XView.PointToScreen(new Point(r.X, r.Bottom));
		}

		/// <summary>
		/// Appends the new item at the end of the group's Items.
		/// </summary>
		internal override bool AppendItem(RibbonItem item)
		{
			// InitializeNew runs before Changing, so an item that is refused has already been
			// initialized when the caller disposes it.
			item.InitializeNew(_group.Items);
			if (!_sh.Changing(_group, _pd))
				return false;
			_group.Items.Add(item);
			_sh.Changed(_group, _pd);
			return true;
		}
	}
}
