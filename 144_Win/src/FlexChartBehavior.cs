/*
 * Provides design-time hit testing, highlighting and selection for a FlexChart on the designer's
 * adorner layer. GetHitTest records the element, series and axis under the mouse. HandleMouseDown
 * copies that hover state into the selection: _selectedAxis, SelectedSeries and ActiveElement.
 * DrawAdornments then outlines both the hovered element and the selected one. Selecting a series
 * hooks its SymbolRendered event, so each symbol it renders gets corner markers.
 */
using DorviRo;
using C1.Win.Chart;
using System;
using System.Linq;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.Design.Behavior;
using System.Drawing.Design;

internal class FlexChartBehavior : AdornerBehaviorBase
{
    private FlexChart _chart;

    public FlexChartBehavior(BehaviorService service, DesignerActionUIService actionService, ISelectionService selectionService, FlexChart control)
        : base(service, actionService, selectionService, control)
    {
        _chart = control;
    }

    public override Cursor GetHitTest(System.Drawing.Point p)
    {
        // Until the chart itself is selected in the designer, null is returned and this behavior
        // supplies no cursor.
        if (!C1BaseControlDesignerHandler.GetComponentSelected(_chart))
        {
            return null;
        }

        // Subtracts the chart's position from ControlToAdornerWindow to turn p into chart client
        // coordinates. For example, a position of (100, 50) maps (130, 70) to (30, 20).
        System.Drawing.Point screenPoint = DesignerUtility.ControlToAdornerWindow(_chart);
        p.Offset(-screenPoint.X, -screenPoint.Y);

        if (!_chart.ClientRectangle.Contains(p))
        {
            return null;
        }

        // When the hit test returns null, the previous ChartElement, HitSeries and _axis are kept.
        var hit = _chart.HitTest(p);
        if (hit != null)
        {
            this.ChartElement = hit.ChartElement;
            // A series counts as hit only within 8 units of the point. Farther away, HitSeries is
            // cleared while ChartElement is still updated.
            this.HitSeries = hit.Distance <= 8 ? hit.Series as Series : null;
            this._axis = (Axis)hit.Axis;
        }

        // Only elements other than None and ChartArea return the arrow cursor.
        if(this.ChartElement == ChartElement.None || this.ChartElement == ChartElement.ChartArea)
        {
            return null;
        }
        return Cursors.Arrow;
    }

    public Series HitSeries
    {
        get
        {
            return this._series;
        }
        private set
        {
            this._series = value;
        }
    }

    public Series SelectedSeries
    {
        get
        {
            return _selectedSeries;
        }
        set
        {
            // Assigning the same series again does nothing, so the handler is never attached twice
            // to one series.
            if (this._selectedSeries != value)
            {
                if (this._selectedSeries != null)
                {
                    // Detached first, so the previously selected series stops drawing selection
                    // markers.
                    this._selectedSeries.SymbolRendered -= this.Series_SymbolRendered;
                }

                this._selectedSeries = value;
                if (this._selectedSeries != null)
                {
                    this._selectedSeries.SymbolRendered += this.Series_SymbolRendered;
                }
                this._chart.Invalidate();
                this.Ignore = true;
            }
        }
    }

    public override ChartElement ActiveElement
    {
        get
        {
            return this._selectedElement;
        }
        set
        {
            if (this._selectedElement != value)
            {
                this._selectedElement = value;
                // Any element other than PlotArea clears SelectedSeries, so a series stays
                // selected only while the plot area is active.
                if (this._selectedElement != ChartElement.PlotArea)
                {
                    this.SelectedSeries = null;
                }
                if (this._selectedElement == ChartElement.AxisX)
                {
                    this._selectedAxis = this._chart.AxisX;
                }
                else if (this._selectedElement == ChartElement.AxisY)
                {
                    // Uses the hovered axis when the hover is also on a Y axis; otherwise it falls
                    // back to the chart's main AxisY.
                    this._selectedAxis = (this.ChartElement == ChartElement.AxisY && this._axis != null) ? this._axis : this._chart.AxisY;
                }
                this._chart.Invalidate();
                this.Ignore = true;
                this.UpdateComp();
            }
        }
    }

    /// <summary>
    /// Default selection rectangle painting.
    /// </summary>
    /// <param name="g">The Graphics instance used to draw the background.</param>
    protected override void DrawAdornments(Graphics g)
    {
        // Without a Graphics, nothing is drawn.
        if (g == null)
        {
            return;
        }
        var flexChart = this._chart;
        var rect = ((IChart)flexChart).AxisX.Rect;
        var rect2 = ((IChart)flexChart).AxisY.Rect;
        var rect3 = ((IChart)flexChart).GetPlotRect();
        // This chain outlines the hovered element with adornment and highlight pens and a label.
        // The chain below draws the selected element with SelectedPen and the last argument set to
        // true.
        if (this.ChartElement == ChartElement.AxisX)
        {
            DrawRect(g, DrawAdornmentPen, DrawHighLightPen, SelectedAdornmentPen, rect, null, "X-Axis", false);
        }
        else if (this.ChartElement == ChartElement.AxisY)
        {
            // The main Y axis uses the rectangle read above; any other hovered Y axis supplies its
            // own Rect through IAxis.
            if(this._axis == flexChart.AxisY)
            {
                DrawRect(g, DrawAdornmentPen, DrawHighLightPen, SelectedAdornmentPen, rect2, null, "Y-Axis", false);
            }
            else
            {
                DrawRect(g, DrawAdornmentPen, DrawHighLightPen, SelectedAdornmentPen, ((IAxis)this._axis).Rect, null, "Y-Axis", false);
            }
        }
        else if (this.ChartElement == ChartElement.PlotArea)
        {
            // The plot area is drawn without the adornment pen and with an empty label.
            DrawRect(g, null, DrawHighLightPen, SelectedAdornmentPen, rect3, null, "", false);
        }
        else if (this.ChartElement == ChartElement.Legend)
        {
            DrawRect(g, DrawAdornmentPen, DrawHighLightPen, SelectedAdornmentPen, this.RenderRect(), null, "", false);
        }
        // The selection chain also covers Header and Footer, which the hover chain above never
        // outlines.
        if (this.ActiveElement == ChartElement.AxisX)
        {
            DrawRect(g, null, null, SelectedPen, rect, null, null, true);
        }
        else if (this.ActiveElement == ChartElement.AxisY)
        {
            DrawRect(g, null, null, SelectedPen, (this._selectedAxis == flexChart.AxisY) ? rect2 : ((IAxis)this._selectedAxis).Rect, null, null, true);
        }
        else if (this.ActiveElement == ChartElement.PlotArea)
        {
            DrawRect(g, null, null, SelectedPen, rect3, null, null, true);
        }
        else if (this.ActiveElement == ChartElement.Legend)
        {
            DrawRect(g, null, null, SelectedPen, this.RenderRect(), null, null, true);
        }
        else if (this.ActiveElement == ChartElement.Header)
        {
            DrawRect(g, null, null, SelectedPen, this._chart.Header.GetRect(), null, null, true);
        }
        else if (this.ActiveElement == ChartElement.Footer)
        {
            DrawRect(g, null, null, SelectedPen, this._chart.Footer.GetRect(), null, null, true);
        }
    }

    private void Series_SymbolRendered(object sender, RenderSymbolEventArgs e)
    {
        var graphics = e.Graphics;
        if (graphics == null)
        {
            return;
        }
        var pen = SelectedPen;
        // Draws a 6-pixel circle at each corner of a 10x10 square centred on the symbol. For
        // example, a point at (50, 40) gives circles centred at (45, 35), (55, 35), (45, 45) and
        // (55, 45).
        var rect = new RectangleF(e.Point.X - 5, e.Point.Y - 5, 10, 10);
        graphics.DrawEllipse(pen, rect.Left - 3, rect.Top - 3, 6, 6);
        graphics.DrawEllipse(pen, rect.Right - 3, rect.Top - 3, 6, 6);
        graphics.DrawEllipse(pen, rect.Left - 3, rect.Bottom - 3, 6, 6);
        graphics.DrawEllipse(pen, rect.Right - 3, rect.Bottom - 3, 6, 6);
    }

    internal override void HandleMouseDown(System.Drawing.Point ptScreen)
    {
        // Clicks outside the chart's rectangle in the adorner window, or made while the chart is
        // not selected, leave the selection unchanged.
        if (!DesignerUtility.ControlRectInAdornerWindow(this._chart).Contains(ptScreen))
        {
            return;
        }

        if (!C1BaseControlDesignerHandler.GetComponentSelected(this._chart))
        {
            return;
        }

        // Set before ActiveElement. The ActiveElement setter replaces this value when the element
        // changes to AxisX or AxisY.
        this._selectedAxis = this._axis;
        this.SelectedSeries = this.HitSeries;
        this.ActiveElement = this.ChartElement;
        // ActiveElement's setter calls UpdateComp only when the element changes; this call also
        // runs it when the same element is clicked again.
        this.UpdateComp();
    }

    /// <summary>
    /// _series is the hovered series and _selectedSeries the clicked one; _axis and _selectedAxis
    /// follow the same split for axes.
    /// </summary>
    private Series _series, _selectedSeries;
    private Axis _axis, _selectedAxis;
}
