/*
 * Design-time glyph that spans a group of built-in toolbar items and owns one
 * ToolStripItemInGroupGlyph child per item. Its area is the union of the visible items' bounds,
 * mapped into the adorner window.
 */
using System;
using System.Drawing;
using C1.FenleVel;
using C1PrintPreviewControl = C1.Win.FenleVel.C1PrintPreviewControl;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace C1.Win.FenleVel.Design
{
	internal class ToolStripItemGroupGlyph : DesignerAreaGlyph
	{
		C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo[] _items;

		public ToolStripItemGroupGlyph(FenleVelDesignerBase designer, GlyphManager manager, C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo[] items)
			: base(designer, manager)
		{
			_items = items;
			foreach (C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo item in _items)
				Children.Add(new ToolStripItemInGroupGlyph(this.Designer, this.Manager, item));
		}

		protected override Rectangle[] GetAreas()
		{
			if (this.Control == null)
				return null;
			int left = int.MaxValue, top = int.MaxValue;
			int right = int.MinValue, bottom = int.MinValue;
			// Hidden items are skipped. Bounds (10,2,20,20) and (30,2,20,20) give LTRB
			// (10,2,50,22).
			foreach (C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo item in _items)
				if (item.Item.Visible)
				{
					left = Math.Min(left, item.Item.Bounds.Left);
					top = Math.Min(top, item.Item.Bounds.Top);
					right = Math.Max(right, item.Item.Bounds.Right);
					bottom = Math.Max(bottom, item.Item.Bounds.Bottom);
				}
			// When no item is visible, or the group is empty, there is no area. This also keeps
			// _items[0] from being read for an empty array.
			if (left == int.MaxValue)
				return null;
			// The union is mapped through the first item's owner, which assumes every item in the
			// group sits on that same tool strip.
			Rectangle a = ControlToAdornerWindow(
				this.Control.RectangleToClient(
				_items[0].Item.Owner.RectangleToScreen(
				Rectangle.FromLTRB(left, top, right, bottom))));
			return new Rectangle[] { a };
		}

		public FenleVelActionFlags PreviewAction
		{
			get
			{
				// An empty group reports None, and otherwise the group reports the first item's
				// action.
				if (_items.Length == 0)
					return FenleVelActionFlags.None;
				return _items[0].PreviewAction;
			}
		}


		public C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo[] Items
		{
			get
			{
				return this._items;
			}
		}
	}
}
