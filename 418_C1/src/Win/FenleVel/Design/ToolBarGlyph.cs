/*
 * Marks one preview toolbar on the design surface. GetAreas maps the toolbar's ToolStrip bounds
 * into screen coordinates, then into the control's client space, and then into adorner-window
 * coordinates. It returns no area when no control is present or the strip is hidden.
 */
using C1.Win.FenleVel;
using System.Drawing;

namespace C1.Win.FenleVel.Design
{
    internal class ToolBarGlyph : GlyphBase
    {
        private C1PrintPreviewControl.PreviewToolBar _toolBar;
        public ToolBarGlyph(FenleVelDesignerBase designer, GlyphManager manager, C1PrintPreviewControl.PreviewToolBar toolBar)
            : base(designer, manager)
        {
            _toolBar = toolBar;
        }
        public C1PrintPreviewControl.PreviewToolBar ToolBar { get { return _toolBar; } }
        protected override System.Drawing.Rectangle[] GetAreas()
        {
            if (Control == null) return null;
            if (!_toolBar.ToolStrip.Visible) return null;

            Rectangle rc = Control.RectangleToClient(_toolBar.ToolStrip.RectangleToScreen(new Rectangle(Point.Empty,_toolBar.ToolStrip.Size)));
            Rectangle crc = ControlToAdornerWindow(rc);
            return new Rectangle[] { crc };
        }
    }
}
