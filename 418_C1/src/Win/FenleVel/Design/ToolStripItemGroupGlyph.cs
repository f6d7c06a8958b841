/*
 * A glyph that covers several toolstrip items which change together. The constructor adds one
 * child glyph per item. GetAreas returns a single rectangle that bounds every visible item. The
 * children reuse the single-item glyph behaviour but paint only a focus rectangle while they are
 * active. The group's preview action is the one of its first item.
 */
namespace C1.Win.FenleVel.Design
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Win.FenleVel.C1PrintPreviewControl.PreviewToolBar;

    /// <summary>
    /// A glyph which corresponds to several toolstrip items, which can be changed simultaneously.
    /// </summary>
    internal class ToolStripItemGroupGlyph : DesignerAreaGlyph
    {
        private ToolStripItemInfo[] _items;

        public ToolStripItemGroupGlyph(FenleVelDesignerBase designer, GlyphManager manager, ToolStripItemInfo[] items)
			: base(designer, manager)
		{
            _items = items;
            // _items must not be null: one child glyph is created for each item.
            foreach (ToolStripItemInfo itm in _items)
            {
                Children.Add(new ToolStripItemInGroupGlyph(this.Designer, this.Manager, itm));
            }
        }

        protected override Rectangle[] GetAreas()
        {
            if (this.Control == null)
                return null;

            // Sentinel values: if no item is visible, minX stays at MaxValue and GetAreas returns
            // null.
            int minX = int.MaxValue;
            int minY = int.MaxValue;
            int maxX = int.MinValue;
            int maxY = int.MinValue;
            foreach (ToolStripItemInfo itm in _items)
            {
                if (itm.Item.Visible)
                {
                    minX = Math.Min(minX, itm.Item.Bounds.Left);
                    minY = Math.Min(minY, itm.Item.Bounds.Top);
                    maxX = Math.Max(maxX, itm.Item.Bounds.Right);
                    maxY = Math.Max(maxY, itm.Item.Bounds.Bottom);
                }
            }
            if (minX == int.MaxValue)
                return null;

            // Bounds are combined in the first item's owner coordinates, so the items are expected
            // to share one owner. For example, bounds (10,2,20,20) and (32,2,20,20) give
            // FromLTRB(10,2,52,22).
            Rectangle r = this.ControlToAdornerWindow(
                this.Control.RectangleToClient(
                    _items[0].Item.Owner.RectangleToScreen(Rectangle.FromLTRB(minX, minY, maxX, maxY))));
            return new Rectangle[] { r };
        }

        public FenleVelActionFlags PreviewAction
        {
            get 
            {
                // An empty group reports no action; otherwise the first item stands for the whole
                // group.
                if (_items.Length == 0)
                    return FenleVelActionFlags.None;

                return _items[0].PreviewAction;
            }
        }
        public ToolStripItemInfo[] Items
        {
            get 
            {
                return _items;
            }
        }
    }


    /// <summary>
    /// A glyph, which corresponds to a toolstrip item which can be changed 
    /// simultaneously together with other toolstrip items.
    /// </summary>
    /// <remarks>
    /// This class is behaves exactly as <see cref="ToolStripItemGlyph"/>, except bounds highlighting for the item.
    /// </remarks>
    internal class ToolStripItemInGroupGlyph : ToolStripItemGlyph
    {

        public ToolStripItemInGroupGlyph(FenleVelDesignerBase designer, 
            GlyphManager manager, 
            C1.Win.FenleVel.C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo itemInfo)
			: base(designer, manager, itemInfo)
		{
        }

        protected override void InternalPaint(PaintEventArgs pe)
        {
            // Drawn only when the item is visible, the glyph is active and it has areas; a focus
            // rectangle is drawn around each area.
            if (!this.ItemVisible || !this.Active || !this.HasAreas)
                return;

            Region oldClip = null;
            if (this.HasClip)
            {
                // The Clip getter returns a copy, so the saved region is restored afterwards and
                // then disposed.
                oldClip = pe.Graphics.Clip;
                pe.Graphics.SetClip(this.ClipRect, System.Drawing.Drawing2D.CombineMode.Intersect);
            }

            for (int i = 0; i < this.Areas.Length; i++)
            {
                ControlPaint.DrawFocusRectangle(pe.Graphics, this.Areas[i]);
            }

            if (this.HasClip)
            {
                pe.Graphics.Clip = oldClip;
                oldClip.Dispose();
                oldClip = null;
            }
        }
    }
}
