/*
 * Supplies a chart title that can hold rich text, a chart area that places itself inside an
 * enclosing rectangle, and a design-time designer for the chart. The title keeps an RTF string;
 * AppendRtfText builds it up by loading it into a RichTextBox, appending formatted text and
 * writing the result back through Rtf, which calls NotifyChanges only when the text actually
 * changes. When RTF is present, GetContentSize and Draw use a lazily created RtfRenderer;
 * otherwise they defer to baseChartRect. The area's AutoPosition scales positive defaults by
 * DrawFactor and fills negative ones from the rectangle less a margin.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Util;
using C1.Util.Licensing;
using C1.Util.Styles;
using System.Windows.Forms.Design;

namespace C1.Win.DorviRoBase
{
    [TypeConverter(typeof(dorviRoTypeConverter))]
    public class baseChartTitle : baseChartRect, IDisposable
    {
        public baseChartTitle(baseChartStyle c1Style, iChartRect ctrl)
            : base(c1Style, ctrl)
        {
            m_compass = CompassEnum.East;
            m_visible = true;
        }

        public baseChartTitle(baseChartStyle c1Style, iChartRect ctrl, CompassEnum compass)
            : base(c1Style, ctrl)
        {
            m_compass = compass;
            m_visible = true;
        }

        /// <summary>
        /// Copies the base state, then the RTF string; the renderer is not copied, so the copy
        /// creates its own on first use.
        /// </summary>
        internal void fromOther(baseChartTitle other)
        {
            base.fromOther(other);
            _rtf = other._rtf;
        }

        private RtfRenderer _rr;
        /// <summary>
        /// Created on first access and kept until Dispose; GetContentSize and Draw both set its Rtf
        /// before using it, so it holds whichever text was measured or drawn last.
        /// </summary>
        private RtfRenderer RtfRenderer
        {
            get
            {
                if (_rr == null)
                {
                    _rr = new RtfRenderer();
                }
                return _rr;
            }
        }

        private string _rtf = "";

        /// <summary>
        /// Property to support "HTML in the Chart"
        /// </summary>
        internal string Rtf
        {
            get { return _rtf; }
            set
            {
                // Assigning the same text again raises no NotifyChanges.
                if (_rtf != value)
                {
                    _rtf = value;
                    NotifyChanges();
                }
            }
        }

        internal void AppendRtfText(string rtfstr, Color clr, System.Drawing.Font fnt)
        {
            // A temporary RichTextBox merges the new text into the existing RTF; the caret moves
            // to the end, so the selection formatting applies only to the appended text.
            RichTextBox rtb = new RichTextBox();
            rtb.Rtf = _rtf;
            rtb.SelectionStart = rtb.TextLength;
            // Transparent becomes black, and a partly transparent color is made opaque with its
            // RGB kept, e.g. ARGB(128,255,0,0) becomes ARGB(255,255,0,0).
            if (clr == Color.Transparent)
            {
                clr = Color.Black;
            }
            else if (clr.A != 255)
            {
                clr = Color.FromArgb(255, clr);
            }
            rtb.SelectionColor = clr;
            rtb.SelectionFont = fnt;
            rtb.AppendText(rtfstr);
            // Assigning through the property rather than the field, so a real change calls
            // NotifyChanges.
            Rtf = rtb.Rtf;
        }
        internal void AppendRtfText(string rtfstr, Color clr, System.Drawing.Font fnt, HorizontalAlignment align)
        {
            RichTextBox rtb = new RichTextBox();
            rtb.Rtf = _rtf;
            rtb.SelectionStart = rtb.TextLength;
            if (clr == Color.Transparent)
            {
                clr = Color.Black;
            }
            else if (clr.A != 255)
            {
                clr = Color.FromArgb(255, clr);
            }
            rtb.SelectionColor = clr;
            rtb.SelectionFont = fnt;

            // Alignment is set before AppendText, together with color and font, so the appended
            // text takes it.
            rtb.SelectionAlignment = align;
            rtb.AppendText(rtfstr);
            Rtf = rtb.Rtf;
        }
        private bool IsRtf
        {
            get
            {
                // Null or empty means plain-text mode; any other string switches measuring and
                // drawing to the RTF renderer.
                return (_rtf != null && _rtf.Length > 0);
            }
        }

        protected override Size GetContentSize(Graphics g, Size rsz, string txt)
        {
            if (IsRtf)
            {
                // A positive SizeDefault dimension is used as is; only non-positive dimensions are
                // computed.
                Size sz = this.SizeDefault;
                if (sz.Width <= 0)
                {
                    // North and South titles span the full available width; East and West get
                    // half, e.g. a width of 600 gives 300.
                    if (Compass == CompassEnum.North || Compass == CompassEnum.South)
                    {
                        sz.Width = rsz.Width;
                    }
                    else
                    {
                        sz.Width = rsz.Width / 2;
                    }
                }
                if (sz.Height <= 0)
                {
                    RtfRenderer.Rtf = _rtf;
                    // The height the base class reports for null text is added to the rendered RTF
                    // height.
                    SizeF titleOffsetSz = base.GetContentSize(g, rsz, null);
                    sz.Height = RtfRenderer.GetHeight(g, sz.Width) + (int)titleOffsetSz.Height;
                    // The height is capped at the full available height for East or West and at
                    // one third for North or South; e.g. with 450 available, a North title
                    // measured at 200 is clipped to 150.
                    int maxHeight = rsz.Height;
                    if (Compass == CompassEnum.North || Compass == CompassEnum.South)
                    {
                        maxHeight /= 3; //never more than one-third window
                    }
                    if (sz.Height > maxHeight)
                    {
                        sz.Height = maxHeight;
                    }
                }
                return sz;
            }
            else
            {
                return base.GetContentSize(g, rsz, txt);
            }
        }

        public override void Draw(Graphics g, Rectangle r)
        {
            if (IsRtf)
            {
                if (m_visible && m_ChartStyle != null)
                {
                    // Drawing happens only when the title's own rectangle overlaps the area being
                    // repainted.
                    Rectangle clipR = new Rectangle(m_location, m_size);
                    if (clipR.IntersectsWith(r))
                    {
                        // The style paints the background and border first; the RTF is then
                        // rendered into _innerRect over the style's back color, and CleanUp is
                        // called afterwards.
                        m_ChartStyle.Draw(g, clipR, null, null);
                        RtfRenderer.Rtf = _rtf;
                        RtfRenderer.BackColor = m_ChartStyle.BackColor;
                        Rectangle inr = _innerRect;
                        RtfRenderer.DrawThroughMetafile(g, inr.X, inr.Y, inr.Width, inr.Height);
                        RtfRenderer.CleanUp();
                    }
                }
            }
            else
            {
                base.Draw(g, r);
            }
        }
        /// <summary>
        /// Later calls do nothing, because _rr is set to null after the first.
        /// </summary>
        public void Dispose()
        {
            if (_rr != null)
            {
                _rr.Dispose();
                _rr = null;
            }
        }
    }
}

namespace C1.Win.DorviRoBase
{
    [TypeConverter(typeof(dorviRoTypeConverter))]
    public abstract class baseChartArea : baseChartRect
    {
        /// <summary>
        /// Sets the area's defaults: top vertical alignment, West compass and visible; the style
        /// calls are skipped when no style was given.
        /// </summary>
        internal baseChartArea(baseChartStyle c1Style, iChartRect ctrl)
            : base(c1Style, ctrl)
        {
            if (Style != null) Style.VerticalAlignment = AlignVertEnum.Top;
            m_compass = CompassEnum.West;
            m_visible = true;
            m_regionCode = 5;
            if (m_ChartStyle != null) m_ChartStyle.setAsDefaultStyle();
        }
        /// <summary>
        /// Adds a named style to the context of this area's style, based on that style;
        /// m_ChartStyle must be set.
        /// </summary>
        internal Style AddStyle(string sname)
        {
            return m_ChartStyle.utilStyle().GetContext().AddStyle(sname, m_ChartStyle.utilStyle());
        }
        /// <summary>
        /// A zero default stays zero. A negative width or height becomes the rectangle size minus
        /// the margin on both sides, and a negative left or top becomes the rectangle edge plus the
        /// margin; e.g. r=(10,20,400,300), m=8 and all defaults -1 give left 18, top 28, width 384,
        /// height 284.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never), BrowsableAttribute(false)]
        public override void AutoPosition(Graphics g, Rectangle r)
        {
            // The following values are used, if SizeDefault and/or 
            // LocationDefault are not positive.
            int width = SizeDefault.Width;
            int height = SizeDefault.Height;
            int left = LocationDefault.X;
            int top = LocationDefault.Y;

            // Scale LocationDefault and LocationSize by the
            // draw factor.
            if (left > 0) left = (int)(left * DrawFactor.Width);
            // Scaling truncates, e.g. a width of 201 with DrawFactor.Width 1.5 gives 301.
            if (width > 0) width = (int)(width * DrawFactor.Width);
            if (top > 0) top = (int)(top * DrawFactor.Height);
            if (height > 0) height = (int)(height * DrawFactor.Height);

            int m = _calculateRectMargin(r.Width, r.Height);
            if (width < 0 || height < 0)
            {
                if (width < 0) width = r.Width - (2 * m);
                if (height < 0) height = r.Height - (2 * m);
            }
            if (left < 0 || top < 0)
            {
                if (left < 0) left = r.Left + m;
                if (top < 0) top = r.Top + m;
            }
            m_location.X = left;
            m_location.Y = top;
            m_size.Width = width;
            m_size.Height = height;
        }
    }
}

namespace C1.Win.DorviRoBase
{

    /// <summary>
    /// Designer for the chart.
    /// </summary>
    public class baseChartDesigner : ControlDesigner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="baseChartDesigner"/> class.
        /// </summary>
        protected baseChartDesigner()
        {
        }

        /// <summary>
        /// Tries to raise the component changed event.
        /// </summary>
        protected void TryRaiseComponentChanged()
        {
            // Raises changing and then changed with no member named, so the host records the
            // component as modified; any exception from the host is swallowed.
            try
            {
                RaiseComponentChanging(null);
                RaiseComponentChanged(null, null, null);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Trys the raise component changing.
        /// </summary>
        /// <returns></returns>
        internal bool TryRaiseComponentChanging()
        {
            // Reports false instead of throwing when RaiseComponentChanging throws.
            bool ok = true;
            try
            {
                RaiseComponentChanging(null);
            }
            catch { ok = false; }
            return ok;
        }

        private void DrawBorder(Graphics graphics)
        {
            const float PERCENT = 0.5f;
            Color borderColor;
            Control control = Control;
            Rectangle r = control.ClientRectangle;
            // A light border is drawn on dark backgrounds and a dark border on light ones, with
            // brightness 0.5 as the split.
            if (control.BackColor.GetBrightness() < PERCENT)
            {
                borderColor = ControlPaint.Light(control.BackColor);
            }
            else
            {
                borderColor = ControlPaint.Dark(control.BackColor);
            }
            Pen p = new Pen(borderColor);
            p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            // Shrinking by one pixel keeps the right and bottom edges drawn by DrawRectangle
            // inside the client area.
            r.Width--;
            r.Height--;
            graphics.DrawRectangle(p, r);
            p.Dispose();
        }

        protected override void OnPaintAdornments(PaintEventArgs pe)
        {
            // The dashed border is drawn only when the chart's own border style is None; the cast
            // requires Component to be a baseChart.
            if (((baseChart)Component).Style.Border.BorderStyle == BorderStyleEnum.None)
            {
                DrawBorder(pe.Graphics);
            }
            base.OnPaintAdornments(pe);
        }

        /// <summary>
        /// Creates the action list.
        /// </summary>
        /// <returns></returns>
        protected virtual DesignerActionList CreateActionList()
        {
            return null;
        }

        DesignerActionListCollection _actionLists;
        /// <summary>
        /// Gets the action lists.
        /// </summary>
        /// <value>The action lists.</value>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // Built once and cached; it holds whatever CreateActionList returns, which is null
                // unless a subclass overrides it.
                if (_actionLists == null)
                {
                    _actionLists = new DesignerActionListCollection();
                    _actionLists.Add(this.CreateActionList());
                }
                return _actionLists;
            }
        }
        
        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="frm">The FRM.</param>
        /// <returns></returns>
        internal static DialogResult ShowDialog(object parent, Form frm)
        {
            // When the parent is a sited designer that offers IUIService, the dialog is shown
            // through that service; otherwise a plain modal ShowDialog is used.
            IDesigner des = parent as IDesigner;
            if (des != null && des.Component != null && des.Component.Site != null)
            {
                IUIService uiService = (IUIService)des.Component.Site.GetService(typeof(IUIService));
                if (uiService != null)
                {
                    return uiService.ShowDialog(frm);
                }
            }
            return frm.ShowDialog();
        }
    }
}
