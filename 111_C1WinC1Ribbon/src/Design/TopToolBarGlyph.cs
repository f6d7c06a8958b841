/*
 * Design-time glyph that marks the ribbon top toolbar under the mouse by drawing an arrows image
 * over its bounds. UpdatePendingToolBar picks a candidate from the mouse owner or its parent and
 * asks the designer to repaint, and ApplySelectedToolBar then makes that candidate current and
 * recomputes its bounds. The constructor adds the glyph to the designer's glyph list.
 */
namespace C1.Win.C1Ribbon.Design
{
	using System.Windows.Forms.Design.Behavior;
	using System.Drawing;
	using System.Windows.Forms;

	internal class TopToolBarGlyph : Glyph
	{
		private ComponentDesignContext designer;
		private RibbonTopToolBar newTopToolBar;
		private RibbonTopToolBar topToolBar;
		private Rectangle bounds = Rectangle.Empty;

		public TopToolBarGlyph(ComponentDesignContext designer) : base(null)
		{
			this.designer = designer;
			designer.Glyphs.Add(this);
		}

		internal RibbonTopToolBar SelectedToolBar
		{
			get { return topToolBar; }
		}

		public override Rectangle Bounds
		{
			get { return bounds; }
		}

		internal void UpdatePendingToolBar()
		{
			RibbonElement focusItem = null;
			if (designer.MouseOwner != null && designer.SelectionStatus == SelectionStatus.Ready)
			{
				focusItem = designer.MouseOwner.Owner;
				// Only one level up is checked: an element directly inside a top toolbar selects
				// it, while anything nested deeper gives null.
				if (focusItem != null && !(focusItem is RibbonTopToolBar))
				{
					focusItem = focusItem.Parent;
					if (!(focusItem is RibbonTopToolBar))
						focusItem = null;
				}
			}
			if (focusItem != newTopToolBar)
			{
				newTopToolBar = (RibbonTopToolBar)focusItem;
				designer.Invalidate();
			}
		}

		internal void ApplySelectedToolBar()
		{
			if (newTopToolBar != topToolBar)
			{
				RibbonTopToolBar toolbar = topToolBar;
				topToolBar = newTopToolBar;
				// The old bounds are invalidated before they are replaced, so the previous arrows
				// get erased.
				if (toolbar != null)
					designer.Invalidate(bounds);
				if (topToolBar == null)
				{
					bounds = Rectangle.Empty;
					return;
				}
				bounds = designer.ConvertBounds(topToolBar, true);
				designer.Invalidate(bounds);
			}
		}

		public override void Paint(PaintEventArgs pe)
		{
			if (designer.IsRunTime)
				return;
			Rectangle rc = bounds;
			if (topToolBar != null && rc.IntersectsWith(pe.ClipRectangle))
			{
				pe.Graphics.DrawImage(ButtonImages.ArrowsImage, rc);
			}
		}

		/// <summary>
		/// Returning null means the glyph never claims the mouse.
		/// </summary>
		public override Cursor GetHitTest(Point p)
		{
			return null;
		}
	}
}
