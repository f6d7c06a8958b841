/*
 * Designer for CollapsibleGroupBox that lets clicks on its glyph reach the control at design time,
 * and draws the grid over its display rectangle.
 */
using System;

using System.Windows.Forms.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.NormeRel.Internal;

class CollapsibleGroupBoxDesigner : ParentControlDesigner
{
    protected override bool GetHitTest(Point point)
    {
        if (this.Control is CollapsibleGroupBox)
        {
            CollapsibleGroupBox box = (this.Control as CollapsibleGroupBox);
            if (box.Collapsible)
            {
                // The point arrives in screen coordinates. Returning true passes the click to the
                // control so it can toggle.
                point = box.PointToClient(point);
                if (box.GetGlyphRect().Contains(point))
                    return true;
            }
        }
            
        return base.GetHitTest(point);
    }

    protected override void OnPaintAdornments(PaintEventArgs pe)
    {
        if (this.DrawGrid)
        {
            Control control = this.Control;
            Rectangle controlDisplayRectangle = this.Control.DisplayRectangle;
            // The rectangle grows by 1 pixel each way so the last grid row and column are drawn.
            controlDisplayRectangle.Width++;
            controlDisplayRectangle.Height++;
            ControlPaint.DrawGrid(pe.Graphics, controlDisplayRectangle, this.GridSize, control.BackColor);
        }
    }
}
