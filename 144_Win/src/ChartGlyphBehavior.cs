/*
 * Mouse behavior attached to chart glyphs: a left-button press on a chart glyph is passed to its
 * HandleClick, then the default handling runs for every press.
 */
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;
using C1.Win.Chart;
using System.Drawing;
using System.Drawing.Design;

internal class ChartGlyphBehavior : Behavior
{
    private FlexChartBase _flexChart;

    public ChartGlyphBehavior(FlexChartBase flexChart)
    {
        this._flexChart = flexChart;
    }
    public override bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc)
    {
        if (button == MouseButtons.Left)
        {
            var hitGlyph = g as AdornerBehaviorBase;
            if (hitGlyph != null)
                hitGlyph.HandleClick(mouseLoc);
        }

        // Default processing runs for every button.
        return base.OnMouseDown(g, button, mouseLoc);
    }
}
