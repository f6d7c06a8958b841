/*
 * Draws design-time hover and selection highlights over a chart control's legend, header and
 * footer, and turns clicks on them into a selected chart element. The behavior service calls
 * GetHitTest on mouse movement, which records the element under the pointer in HitElement. Clicks
 * then reach HandleClick through the ChartGlyphBehavior passed to the base constructor, and
 * HandleClick copies HitElement into SelectedElement. Paint reads both properties to draw a faded
 * box for a hovered legend and an outline with corner handles for the selected element. Points
 * arrive in adorner-window coordinates and are shifted by the control's offset before they are
 * compared with chart rectangles.
 */
using DorviRo;
using C1.Win.Chart;
using System;
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Drawing;

internal class AdornerBehaviorBase : Glyph
{
    protected FlexChartBase ChartControl;
    protected BehaviorService AdornerService;
    protected DesignerActionUIService ActionUIService;
    protected ISelectionService SelectionService;
    /// <summary>
    /// Drawing resources shared as statics by every glyph instance, so fonts and brushes are
    /// created once rather than per paint.
    /// </summary>
    protected class GlyphResources
    {
        public static Brush WhiteHoverBrush = new SolidBrush(Color.FromArgb(128, Color.White));
        public static Brush GrayBrush = Brushes.DarkGray;
        public static Pen GrayPen = Pens.DarkGray;
        public static Font TitleFont = new Font("Segoe UI", 12f, FontStyle.Regular);
        public static Font LabelFont = new Font("Segoe UI", 10f, FontStyle.Regular);
        public static Brush WhiteFadeBrush = new SolidBrush(Color.FromArgb(32, Color.White));
        public static Brush GrayFillBrush = Brushes.DarkGray;
        public static Pen GrayOutlinePen = Pens.DarkGray;
        public static Pen GrayHandlePen = new Pen(Color.DarkGray);
    }
    public ChartElement CurrentElement
    {
        get { return this.CurrentElementValue; }
        set
        {
            if (this.CurrentElementValue != value)
            {
                this.CurrentElementValue = value;
            }
        }
    }
    public ChartElement HitElement
    {
        get { return this.HitElementValue; }
        // Invalidating the adorner window on each change repaints the hover highlight as soon as
        // the pointer moves to another element; unchanged values skip the repaint.
        set
        {
            if (this.HitElementValue != value)
            {
                this.HitElementValue = value;
                AdornerService.Invalidate();
            }
        }
    }
    public virtual ChartElement SelectedElement
    {
        get { return this.SelectedElementValue; }
        // Besides repainting the chart, a change sets NeedsRefresh so that RefreshAdornerUI
        // redisplays the designer action UI once for this new selection.
        set
        {
            if (this.SelectedElementValue != value)
            {
                this.SelectedElementValue = value;
                ChartControl.Invalidate();
                NeedsRefresh = true;
                RefreshAdornerUI();
            }
        }
    }
    /// <summary>
    /// All three elements start as ChartElement.None, so nothing is highlighted until a hit test or
    /// click sets them.
    /// </summary>
    protected ChartElement CurrentElementValue = ChartElement.None;
    protected ChartElement HitElementValue = ChartElement.None;
    protected ChartElement SelectedElementValue = ChartElement.None;
    protected bool NeedsRefresh;
    /// <summary>
    /// The ChartGlyphBehavior given to the base Glyph receives this glyph's mouse events, which is
    /// how left clicks get back to HandleClick.
    /// </summary>
    public AdornerBehaviorBase(BehaviorService behaviorService, DesignerActionUIService designerActionUIService, ISelectionService selectionService, FlexChartBase control) : base(new ChartGlyphBehavior(control))
    {
        this.AdornerService = behaviorService;
        this.ActionUIService = designerActionUIService;
        this.SelectionService = selectionService;
        this.ChartControl = control;
    }

    /// <summary>
    /// The point is in adorner-window coordinates; clicks outside the control or while the control
    /// is not selected leave the selection unchanged. Whatever GetHitTest last stored, including
    /// None, becomes the selected element.
    /// </summary>
    internal virtual void HandleClick(Point p)
    {
        var rcCtrl = AdornerService.ControlRectInAdornerWindow(this.ChartControl);
        if (!rcCtrl.Contains(p))
            return;

        if (!SelectionService.GetComponentSelected(this.ChartControl))
            return;

        this.SelectedElement = this.HitElement;
        // Because the SelectedElement setter already refreshed and cleared NeedsRefresh, this call
        // returns at once unless the selection was unchanged and a refresh was still pending.
        RefreshAdornerUI();
    }

    protected void RefreshAdornerUI()
    {
        if (!NeedsRefresh)
            return;

        NeedsRefresh = false;
        // Hiding and then showing the action UI re-displays it for the control, and only while the
        // control is selected.
        if (SelectionService.GetComponentSelected(this.ChartControl))
        {
            ActionUIService?.HideUI(this.ChartControl);
            ActionUIService?.ShowUI(this.ChartControl);
        }
    }
    /// <summary>
    /// The glyph covers the whole chart control, so every point over the control is offered to
    /// GetHitTest.
    /// </summary>
    public override Rectangle Bounds
    {
        get { return AdornerService.ControlRectInAdornerWindow(ChartControl); }
    }
    public override void Paint(PaintEventArgs pe)
    {
        this.DrawElementHighlight(pe.Graphics);
    }
    public override Cursor GetHitTest(Point p)
    {
        if (!SelectionService.GetComponentSelected(ChartControl))
            return null;

        // Converts from adorner-window to control client coordinates; for example, with the
        // control at offset (50, 40), adorner point (70, 60) becomes (20, 20).
        Point offset = AdornerService.ControlToAdornerWindow(ChartControl);
        p.Offset(-offset.X, -offset.Y);

        if (!ChartControl.ClientRectangle.Contains(p))
            return null;

        HitTestInfo info = ChartControl.HitTest(p);
        if (info != null)
        {
            // Any hit element is stored, not only the three handled below, so moving over the plot
            // clears the legend hover highlight.
            this.HitElement = info.ChartElement;
            if (this.HitElement == ChartElement.Legend ||
                this.HitElement == ChartElement.Header ||
                this.HitElement == ChartElement.Footer)
            {
                // Returning a cursor marks the glyph as hit, so the behavior service routes the
                // mouse events to this glyph's behavior; a null result lets them pass to the
                // control.
                return Cursors.Arrow;
            }
        }

        return null;
    }
    protected virtual void DrawElementHighlight(Graphics g)
    {
        if (g == null)
            return;

        // Only the legend gets a hover box. It is drawn before the selection outline, so a hovered
        // and selected legend shows both.
        if (this.HitElement == ChartElement.Legend)
        {
            this.DrawElementBox(g, GlyphResources.WhiteFadeBrush, GlyphResources.GrayFillBrush, GlyphResources.GrayOutlinePen,
                this.GetLegendRect(), null, "", false);
        }
        if (this.SelectedElement == ChartElement.Legend)
        {
            this.DrawElementBox(g, null, null, GlyphResources.GrayHandlePen, this.GetLegendRect(), null, null, true);
            // Each branch returns after drawing, so at most one selection outline is drawn per
            // paint.
            return;
        }
        if (this.SelectedElement == ChartElement.Header)
        {
            this.DrawElementBox(g, null, null, GlyphResources.GrayHandlePen, this.ChartControl.Header.GetRect(), null, null, true);
            return;
        }
        if (this.SelectedElement == ChartElement.Footer)
        {
            this.DrawElementBox(g, null, null, GlyphResources.GrayHandlePen, this.ChartControl.Footer.GetRect(), null, null, true);
        }
    }

    protected Rectangle ToRectangle(C1.UWP.Chart._Rect _rc)
    {
        // The casts to int truncate, so a left edge of 12.7 becomes 12.
        return new Rectangle((int)_rc.Left, (int)_rc.Top, (int)_rc.Width, (int)_rc.Height);
    }
    protected C1.UWP.Chart._Rect GetLegendRect()
    {
        // The legend's bounds are read through reflection from its non-public instance property
        // named Rect.
        var rcLegend = (C1.UWP.Chart._Rect)ChartControl.Legend.GetType().GetProperty("Rect",
            BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ChartControl.Legend);

        // The box is inset by 3 on every side; for example, a legend at (10, 20) sized 100 by 50
        // gives (13, 23) sized 94 by 44.
        rcLegend = new C1.UWP.Chart._Rect(rcLegend.Left + 3, rcLegend.Top + 3, rcLegend.Width - 6, rcLegend.Height - 6);

        return rcLegend;
    }

    protected void DrawElementBox(Graphics g, Brush fillBrush, Brush selectionCaptionBrush, Pen selectionPen,
        C1.UWP.Chart._Rect _rect, string hoverLayerCaption, string elementName = null, bool drawSelectionBoxes = false)
    {
        var drawRect = this.ToRectangle(_rect);

        // Rectangles come in control coordinates and are moved by the control's offset within the
        // adorner window before drawing.
        var offset = AdornerService.ControlToAdornerWindow(ChartControl);
        drawRect.Offset(offset);
        if (fillBrush != null)
        {
            g.FillRectangle(fillBrush, drawRect);
        }
        if (elementName != null)
        {
            SizeF elementSize = g.MeasureString(elementName, GlyphResources.LabelFont);
            // The label sits on a white background just above the box, with its bottom edge on the
            // box's top edge.
            g.FillRectangle(Brushes.White, new Rectangle(drawRect.Left, (int)(drawRect.Top - elementSize.Height), (int)elementSize.Width, (int)elementSize.Height));
            g.DrawString(elementName, GlyphResources.LabelFont, selectionCaptionBrush, new Point(drawRect.Left, (int)(drawRect.Top - elementSize.Height)));
        }
        if (hoverLayerCaption != null)
        {
            SizeF captionSize = g.MeasureString(hoverLayerCaption, GlyphResources.TitleFont);
            // The caption is centred by placing its top-left corner at half of the leftover width
            // and height inside the box.
            g.DrawString(hoverLayerCaption, GlyphResources.TitleFont, selectionCaptionBrush, new Point((int)(drawRect.Left + 0.5 * (drawRect.Width - captionSize.Width)), (int)(drawRect.Top + 0.5 * (drawRect.Height - captionSize.Height))));
        }
        if (selectionPen != null)
        {
            g.DrawRectangle(selectionPen, drawRect);
            if (drawSelectionBoxes)
            {
                // Each handle is a 6 by 6 square centred on a corner of the box, reaching 3 pixels
                // either side of it.
                g.DrawRectangle(selectionPen, drawRect.Left - 3, drawRect.Top - 3, 6, 6);
                g.DrawRectangle(selectionPen, drawRect.Right - 3, drawRect.Top - 3, 6, 6);
                g.DrawRectangle(selectionPen, drawRect.Left - 3, drawRect.Bottom - 3, 6, 6);
                g.DrawRectangle(selectionPen, drawRect.Right - 3, drawRect.Bottom - 3, 6, 6);
            }
        }
    }
}
