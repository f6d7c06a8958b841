/*
 * Provides the shared base for chart controls. It holds the legend, header, footer, tooltip,
 * selection and plot styles, palette and selection state. The chart-specific renderer that derived
 * classes assign to Renderer reads these back while drawing, through the IChartBase,
 * IStyleProvider, IPalette, IBrushConverter and IMetricProvider members. Property setters funnel
 * into Redraw, which invalidates the control only while the BeginUpdate/EndUpdate counter is zero.
 * The same Renderer also serves DrawChart and the SaveImage overloads, which target a Graphics, a
 * bitmap or an SVG engine. Mouse handlers use the abstract HitTest to place tooltips, and the
 * theme members apply theme font and colours without persisting them as user settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DorviRo;
using C1.Util;
using C1.Util.Licensing;
using System.IO;
using System.Reflection;
using System.ComponentModel.Design;
using System.Drawing.Imaging;
using C1.Win.Chart.Localization;
using C1.Win.C1Themes.Shared;

namespace C1.Win.Chart
{
    /// <summary>
    /// Base class for chart controls derives.
    /// </summary>
    public abstract class FlexChartBase : Control, IChartBase, IStyleProvider, IPalette, IBrushConverter, IMetricProvider, IC1ThemeControl
    {
        //************************************************
        // Fields
        private PaletteHelper _paletteHelper = new PaletteHelper();
        /// <summary>
        /// Shared instance that GetStyle(null) refills with the current font and colours on every
        /// call, so callers get the same object back each time.
        /// </summary>
        private _Style _style = new _Style();
        private ChartTitle _header, _footer;
        private ChartToolTip _tooltip;
        /// <summary>
        /// The selection style starts with a red stroke; any later change to it triggers Redraw
        /// through the handler hooked up in the constructor.
        /// </summary>
        private ChartStyle _selectionStyle = new ChartStyle { Stroke = Brushes.Red };
        private ChartStyle _plotStyle = new ChartStyle();
        private ChartSelectionMode _selectionMode;
        /// <summary>
        /// -1 means nothing is selected; the setter does no range check against the data.
        /// </summary>
        private int _selectedIndex = -1;
        /// <summary>
        /// Mouse position at which the tooltip was last shown. Point.Empty means no tooltip is
        /// currently shown by OnMouseMove.
        /// </summary>
        private Point _ttPoint = Point.Empty;
        /// <summary>
        /// Looked up once per type, so each ShouldSerialize override can defer to the base Control
        /// logic without repeating the reflection lookup; a null result makes the override report
        /// true.
        /// </summary>
        private static MethodInfo s_shouldSerializeFont = typeof(Control).GetMethod("ShouldSerializeFont", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
        private static MethodInfo s_shouldSerializeBackColor = typeof(Control).GetMethod("ShouldSerializeBackColor", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
        private static MethodInfo s_shouldSerializeForeColor = typeof(Control).GetMethod("ShouldSerializeForeColor", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
        private Legend _legend;
        private Palette _palette;
        private IList<Brush> _customPalette;
        private ChartSmoothingMode _smoothingMode;
        /// <summary>
        /// Named numeric values stored and read through IMetricProvider; setting an existing name
        /// overwrites it.
        /// </summary>
        private Dictionary<string, double> _metrics = new Dictionary<string, double>();
        /// <summary>
        /// The theme colours and font last applied by ThemeChanged, kept so the ShouldSerialize
        /// overrides can tell theme values from values the user set. They are Empty or null while
        /// no theme is loaded.
        /// </summary>
        private Color _themeBackColor = Color.Empty;
        private Color _themeForeColor = Color.Empty;
        private Font _themeFont;
        /// <summary>
        /// Hit test threshold value
        /// </summary>
        protected const int HitTestThreshold = 2;
        /// <summary>
        /// Used to dontrol updating state of anything reachable from FlexChart.
        /// </summary>
        protected int updating;
        /// <summary>
        /// Last mouse position seen by OnMouseMove, used by OnMouseLeave to test whether the
        /// pointer left over the tooltip itself.
        /// </summary>
        private Point _mpos;

        /// <summary>
        /// The palette helper is loaded with the standard palette before any Palette assignment, so
        /// IPalette.GetColor has colours from the start. Changes to the selection and plot styles
        /// are wired to Redraw, and user-painted, double-buffered drawing is enabled so OnPaint
        /// output does not flicker.
        /// </summary>
        internal FlexChartBase()
        {
            _legend = new Legend(this);
            _paletteHelper.Update(Palette.Standard);
            _header = new ChartTitle(this);
            _footer = new ChartTitle(this);
            _tooltip = new ChartToolTip(this);

            _selectionStyle.PropertyChanged += (s, e) => { this.Redraw(); };
            _plotStyle.PropertyChanged += (s, e) => { this.Redraw(); };
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Gets the chart legend.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("FlexChartBase.Legend", "Gets the chart legend.")]
        public Legend Legend
        {
            get { return _legend; }
        }

        /// <summary>
        /// Gets or sets the chart palette.
        /// </summary>
        [DefaultValue(Palette.Standard)]
        [C1Description("FlexChartBase.Palette", "Gets or sets the chart palette.")]
        public Palette Palette
        {
            get { return _palette; }
            set
            {
                // Assigning the current value again does nothing, so no redundant helper update or
                // repaint happens.
                if (_palette != value)
                {
                    _palette = value;
                    _paletteHelper.Update(_palette);
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets the chart header.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("FlexChartBase.Header", "Gets the chart header.")]
        public ChartTitle Header
        {
            get { return _header; }
        }

        /// <summary>
        /// Gets the chart footer.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("FlexChartBase.Footer", "Gets the chart footer.")]
        public ChartTitle Footer
        {
            get { return _footer; }
        }

        /// <summary>
        /// Gets the chart tooltip.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("FlexChartBase.ToolTip", "Gets the chart tooltip.")]
        public ChartToolTip ToolTip
        {
            get { return _tooltip; }
        }

        /// <summary>
        /// Gets or sets the chart selection mode.
        /// </summary>
        [DefaultValue(ChartSelectionMode.None)]
        [C1Description("FlexChartBase.SelectionMode", "Gets or sets the chart selection mode.")]
        public ChartSelectionMode SelectionMode
        {
            get { return _selectionMode; }
            set
            {
                if (_selectionMode != value)
                {
                    _selectionMode = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of chart selected element.
        /// </summary>
        [DefaultValue(-1)]
        [C1Description("FlexChartBase.SelectedIndex", "Gets or sets the index of chart selected element.")]
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // SelectionChanged is raised before the repaint is requested, so handlers see the
                // new index while the old selection is still on screen.
                if (_selectedIndex != value)
                {
                    _selectedIndex = value;
                    OnSelectionChanged(EventArgs.Empty);
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets the style of selected element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("FlexChartBase.SelectionStyle", "Gets the style of selected element.")]
        public ChartStyle SelectionStyle
        {
            get { return _selectionStyle; }
        }

        /// <summary>
        /// Gets the style of plot area(area inside axes).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("FlexChartBase.PlotStyle", "Gets the style of plot area(area inside axes).")]
        public ChartStyle PlotStyle
        {
            get { return _plotStyle; }
        }

        /// <summary>
        /// Gets or sets the custom palette.
        /// </summary>
        [DefaultValue(null)]
        [C1Description("FlexChartBase.CustomPalette", "Gets or sets the custom palette.")]
        public IList<Brush> CustomPalette
        {
            get
            {
                return _customPalette;
            }
            set
            {
                // Compared by reference: adding or replacing brushes inside the same list does not
                // trigger a repaint.
                if (_customPalette != value)
                {
                    _customPalette = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets chart smoothing mode.
        /// </summary>
        [DefaultValue(ChartSmoothingMode.Auto)]
        [C1Description("FlexChartBase.SmoothingMode", "Gets or sets chart smoothing mode.")]
        public ChartSmoothingMode SmoothingMode
        {
            get { return _smoothingMode; }
            set
            {
                if (_smoothingMode != value)
                {
                    _smoothingMode = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Increases updating number by one preventing redrawing on any FlexChart property change.
        /// </summary>
        public void BeginUpdate()
        {
            // Calls nest. Each BeginUpdate needs a matching EndUpdate before Redraw invalidates
            // again.
            updating++;
        }

        /// <summary>
        /// Decreases updating number by one allowing redrawing on any FlexChart property change when it reaches 0 and cause chart redrawing.
        /// </summary>
        public void EndUpdate()
        {
            // The counter never goes below zero. Redraw is always called but only invalidates at
            // zero: after two BeginUpdate calls, the first EndUpdate leaves 1 and does not
            // repaint, and the second leaves 0 and repaints.
            if (updating > 0)
                updating--;
            Redraw();
        }

        /// <summary>
        /// Fires before chart starts rendering.
        /// </summary>
        [C1Description("FlexChartBase.Rendering", "Fires before chart starts rendering.")]
        public event EventHandler<RenderEventArgs> Rendering;

        /// <summary>
        /// Fires after chart finishes rendering.
        /// </summary>
        [C1Description("FlexChartBase.Rendered", "Fires after chart finishes rendering.")]
        public event EventHandler<RenderEventArgs> Rendered;

        /// <summary>
        /// Fires after selected element was changed.
        /// </summary>
        [C1Description("FlexChartBase.SelectionChanged", "Fires after selected element was changed.")]
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Draws the <see cref="FlexChart"/> on the specified <see cref="Graphics"/> object.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object on which to draw the <see cref="FlexChart"/>.</param>
        /// <param name="sz">The size(in pixels) of the chart.</param>
        public void DrawChart(Graphics g, Size sz)
        {
            // Draws at the origin of g.
            DrawChart(g, new Point(), sz);
        }

        /// <summary>
        /// Draws the <see cref="FlexChart"/> on the specified <see cref="Graphics"/> object.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object on which to draw the <see cref="FlexChart"/>.</param>
        /// <param name="pt">The position(in pixels) of the chart.</param>
        /// <param name="sz">The size(in pixels) of the chart.</param>
        public virtual void DrawChart(Graphics g, Point pt, Size sz)
        {
            // The background is filled first so the area is covered even when no Renderer is
            // assigned, in which case only this fill is drawn.
            using (SolidBrush brush = new SolidBrush(BackColor))
                g.FillRectangle(brush, pt.X, pt.Y, sz.Width, sz.Height);

            using (GraphicsRenderEngine ge = new GraphicsRenderEngine())
            {
                ge.SetGraphics(g);

                if (Renderer != null)
                    Renderer.RenderChart(this, ge, pt.X, pt.Y, sz.Width, sz.Height);
            }
        }

        /// <summary>
        /// Saves the <see cref="FlexChart"/> as an image in the specified format.
        /// </summary>
        /// <param name="stream">The output stream for the image file.</param>
        /// <param name="fmt">The <see cref="Chart.ImageFormat"/> of the image.</param>
        /// <param name="w">The width(in pixels) of the image.</param>
        /// <param name="h">The height(in pixels) of the image.</param>
        public void SaveImage(Stream stream, ImageFormat fmt,int w, int h)
        {
            // Without a renderer nothing is written to the stream.
            if (Renderer == null)
                return;

            switch (fmt)
            {
                case ImageFormat.Svg:
                    // For SVG the background is a rectangle in the document itself, sized to the
                    // requested w by h.
                    using (var svg = new SvgRenderEngine(w, h))
                    {
                        using (var brush = new SolidBrush(BackColor))
                        {
                            svg.SetFill(brush);
                            svg.DrawRect(0, 0, w, h);
                            // The fill is cleared before the brush is disposed at the end of this
                            // using block.
                            svg.SetFill(null);
                        }

                        if (BackgroundImage != null)
                            svg.DrawImage(BackgroundImage, w, h, BackgroundImageLayout);

                        Renderer.RenderChart(this, svg, 0, 0, w, h);

                        // Flush pushes the SVG text into stream. The writer is not disposed, since
                        // disposing a StreamWriter also closes the stream it wraps.
                        var writer = new StreamWriter(stream);
                        writer.Write(svg.ToString());
                        writer.Flush();
                    }
                    break;
                default:
                {
                    // Raster path: the chart is drawn into a w by h bitmap and then encoded.
                    var bmp = new Bitmap(w, h);
                    using (var g = Graphics.FromImage(bmp))
                    {
                        // GetBackColor is used here instead of BackColor, so a transparent chart
                        // takes the first non-transparent colour found up its parent chain.
                        using (var brush = new SolidBrush(GetBackColor(this)))
                            g.FillRectangle(brush, (int)0, (int)0, (int)w, (int)h);                        
                        
                        var ge = new GraphicsRenderEngine();
                        ge.SetGraphics(g);

                        if (BackgroundImage != null)
                            ge.DrawImage(BackgroundImage, w, h, BackgroundImageLayout);

                        Renderer.RenderChart(this, ge, 0, 0, w, h);
                    }

                    // Only Png and Jpg are encoded; for any other format value the bitmap is drawn
                    // but nothing is written to stream.
                    if (fmt == ImageFormat.Png)
                        bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    else if (fmt == ImageFormat.Jpg)
                        bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
                    break;
            }
        }
        
        /// <summary>
        /// Renders the <see cref="FlexChart"/> and stores the image in windows clipboard.
        /// </summary>
        /// <param name="w">The width(in pixels) of the image.</param>
        /// <param name="h">The height(in pixels) of the image.</param>
        public void SaveImage(int w, int h)
        {
            using (var stream = new MemoryStream())
            {
                // The original colour is kept so it can be restored once the PNG has been
                // produced.
                var clr = BackColor;
                // A transparent or empty background is replaced by one that contrasts with
                // ForeColor, using a weighted brightness of 0 to 255. A white foreground gives
                // (255*299+255*587+255*114)/1000 = 255, which is at least 128, so the background
                // becomes black. A dark foreground gives white.
                if (clr.IsEmpty || clr == Color.Transparent)
                    BackColor = (ForeColor.R * 299 + ForeColor.G * 587 + ForeColor.B * 114) / 1000 >= 128 ? Color.Black : Color.White;

                // SaveImage leaves the stream open, so it is read back below.
                this.SaveImage(stream, ImageFormat.Png, w, h);

                // Restoring BackColor undoes the temporary change made for the image; assigning it
                // goes through the Control property setter again.
                BackColor = clr;

                // The stream is rewound, since writing left its position at the end.
                stream.Position = 0;
                // The image is decoded back from the PNG bytes so that what goes to the clipboard
                // matches the encoded output.
                using (var img = Image.FromStream(stream))
                {
                    Clipboard.SetImage(img);
                }
            }
        }

        /// <summary>
        /// Renders the <see cref="FlexChart"/> and stores the image in windows clipboard.
        /// </summary>
        public void SaveImage()
        {
            // Uses the control's current size as the image size.
            this.SaveImage(Width, Height);
        }

        #region Public methods. Called only from inherited classes

        /// <summary>
        /// Performs the hit testing.
        /// </summary>
        /// <param name="pt">The pixel-based coordinates</param>
        public abstract HitTestInfo HitTest(Point pt);
        #endregion

        #region IChartBase Members
        ILegend IChartBase.Legend
        {
            get { return _legend; }
        }

        string IChartBase.Header
        {
            // The interface exposes the titles as plain strings, mapped onto the Content of the
            // ChartTitle objects.
            get { return this.Header.Content; }
            set { this.Header.Content = value; }
        }

        string IChartBase.Footer
        {
            get { return this.Footer.Content; }
            set { this.Footer.Content = value; }
        }

        ChartSelectionMode IChartBase.SelectionMode
        {
            get { return _selectionMode; }
        }

        int IChartBase.SelectedIndex
        {
            get { return _selectedIndex; }
        }

        _Margin IChartBase.GetMargin()
        {
            // Copies the Control.Margin padding into the renderer's own margin type, field by
            // field.
            return new _Margin { Left = Margin.Left, Top = Margin.Top, Right = Margin.Right, Bottom = Margin.Bottom };
        }

        /// <summary>
        /// Loads special style defined by name. Gets theme style if no name specified.
        /// </summary>
        /// <param name="name">style name.</param>
        /// <returns>Chart style for given name.</returns>
        protected virtual _Style GetStyle(string name)
        {
            // A null name asks for the base style: the control's font plus BackColor as fill and
            // ForeColor as stroke, both as ARGB integers. An empty string does not match here and
            // falls through to the final null.
            if (name == null)
            {
                _style.Font = Font;
                _style.Fill = BackColor.ToArgb();
                _style.Stroke = ForeColor.ToArgb();
                return _style;
            }

            // A new _Style is built on each call from the current selection settings.
            if (name == "Selected")
            {
                return new _Style
                {
                    Fill = SelectionStyle.Fill,
                    Stroke = SelectionStyle.Stroke,
                    StrokeThickness = SelectionStyle.StrokeWidth
                };
            }
            if (name == "Header")
            {
                var style = Header.Style.ToStyle();
                // Alignment is encoded as 0 for Left, 1 for Center and 2 for anything else.
                // IStyleProvider.SetStyle decodes the same numbers back.
                style.HAlign = Header.HorizontalAlignment == HorizontalAlignment.Left ? 0 : (Header.HorizontalAlignment == HorizontalAlignment.Center ? 1 : 2);
                return style;
            }
            if (name == "Footer")
            {
                var style = Footer.Style.ToStyle();
                style.HAlign = Footer.HorizontalAlignment == HorizontalAlignment.Left ? 0 : (Footer.HorizontalAlignment == HorizontalAlignment.Center ? 1 : 2);
                return style;
            }
            if (name == "HeaderBorder")
            {
                // A null result tells the renderer that the title has no border.
                if (Header.Border)
                    return Header.BorderStyle.ToStyle();
                return null;
            }
            if (name == "FooterBorder")
            {
                if (Footer.Border)
                    return Footer.BorderStyle.ToStyle();
                return null;
            }
            if (name == "Plot")
            {
                return PlotStyle.ToStyle();
            }
            // Unknown names yield null.
            return null;
        }

        _Style IStyleProvider.GetStyle(string name)
        {
            return GetStyle(name);
        }

        object IPalette.GetColor(int i)
        {
            // A non-empty custom list is used cyclically: with 5 brushes, index 7 maps to 7 % 5 =
            // 2. A null or empty custom list falls back to the palette helper.
            if (Palette == Palette.Custom)
            {
                if (_customPalette != null && _customPalette.Count > 0)
                    return _customPalette[i % _customPalette.Count];
            }

            return _paletteHelper.GetColor(i);
        }

        void IChartBase.OnRendering(IRenderEngine engine, double w, double h)
        {
            // Handlers receive the render engine in use, so they can draw before the chart
            // content.
            if (Rendering != null)
                Rendering(this, new RenderEventArgs(engine));
        }

        void IChartBase.OnRendered(IRenderEngine engine, double w, double h)
        {
            // Raised after the renderer finishes, so drawing done by handlers appears on top of
            // the chart.
            if (Rendered != null)
                Rendered(this, new RenderEventArgs(engine));
        }
        #endregion

        #region Internal members. Used only inherited classes

        internal virtual LegendRenderer CreateLegendRenderer(ILegend legend)
        {
            // Derived classes override this to supply their own legend renderer.
            return new LegendRenderer(this, legend);
        }

        /// <summary>
        /// The object provides methods for common chart rendering operations.
        /// </summary>
        internal ChartRendererBase Renderer
        {
            // Assigned by derived classes. While it is null, DrawChart paints only the background
            // and SaveImage writes nothing.
            get;
            set;
        }
        #endregion

        void IStyleProvider.SetStyle(_Style style, string name)
        {
            // Inverse of GetStyle. A null or empty name sets BackColor and ForeColor from the
            // style's fill and stroke ARGB values; the font in the style is not applied here.
            if (string.IsNullOrEmpty(name))
            {
                BackColor = Color.FromArgb((int)style.Fill);
                ForeColor = Color.FromArgb((int)style.Stroke);
            }
            else if (name == "Header")
            {
                Header.Style.FromStyle(style);
                // HAlign 0 becomes Left, 1 becomes Center, and any other value becomes Right.
                Header.HorizontalAlignment = style.HAlign == 0 ? HorizontalAlignment.Left : (style.HAlign == 1 ? HorizontalAlignment.Center : HorizontalAlignment.Right);
            }
            else if (name == "Footer")
            {
                Footer.Style.FromStyle(style);
                Footer.HorizontalAlignment = style.HAlign == 0 ? HorizontalAlignment.Left : (style.HAlign == 1 ? HorizontalAlignment.Center : HorizontalAlignment.Right);
            }
            else if (name == "HeaderBorder")
            {
                // A null style turns the border off; the border style is then reset from a fresh
                // _Style, so FromStyle never receives null.
                Header.Border = style != null;
                Header.BorderStyle.FromStyle(style == null ? new _Style() : style);
            }
            else if (name == "FooterBorder")
            {
                Footer.Border = style != null;
                Footer.BorderStyle.FromStyle(style == null ? new _Style() : style);
            }
            else if (name == "Plot")
            {
                PlotStyle.FromStyle(style);
            }
            else if (name == "Selected")
            {
                SelectionStyle.FromStyle(style);
            }
        }

        /// <inheritdoc/>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal virtual void ShowAboutBox()
        {
            // Delegates to the licensing provider's about box for this control.
            ProviderInfo.ShowAboutBox(this);
        }

        #region Protected members, virtual, raise events
        /// <summary>
        /// Returns true if tooltip may be shown.
        /// </summary>
        protected virtual bool CanShowTooltip
        {
            get
            {
                // Derived classes may override to add conditions; OnMouseMove asks this before
                // each hit test.
                return ToolTip.Active;
            }
        }

        internal virtual void Redraw()
        {
            // While BeginUpdate calls are outstanding, changes only accumulate; the single repaint
            // comes from EndUpdate.
            if (updating == 0)
                Invalidate();
        }

        /// <summary>
        /// Raises the <see cref="SelectionChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected void OnSelectionChanged(EventArgs e)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, e);
        }
        #endregion

        #region Control overrides

        /// <summary>
        /// The size of sfhe control by default.
        /// </summary>
        protected override Size DefaultSize
        {
            get
            {
                // Size used when the control is created without an explicit size.
                return new Size(400, 300);
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.MouseMove"/> event.
        /// </summary>
        /// <param name="e">A<see cref="MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Recorded before the tooltip checks so OnMouseLeave has the latest position even when
            // no tooltip is shown.
            _mpos = e.Location;

            // Nothing happens unless a tooltip template is set and the tooltip may be shown; a
            // null template also keeps GetContent from being called with null.
            if (ToolTip.Content != null && CanShowTooltip)
            {
                Point mpos = new Point(e.X, e.Y);
                HitTestInfo hti = HitTest(mpos);
                // The tooltip applies only when the pointer is within HitTestThreshold (2) of a
                // real data point; a negative PointIndex means no point was hit.
                if (hti != null && hti.Distance < HitTestThreshold && hti.PointIndex >= 0)
                {
                    string content = GetContent(hti, ToolTip.Content);

                    // Re-showing is skipped when the mouse has not moved since the tooltip was
                    // placed.
                    if (_ttPoint != mpos)
                    {
                        if (!_ttPoint.IsEmpty)
                        {
                            var prevHti = HitTest(_ttPoint);
                            // Small moves over the same point and series keep the existing
                            // tooltip: the squared distance must reach 64 (8 pixels). Moving from
                            // (100,100) to (105,105) gives 25+25 = 50 and returns; moving to
                            // (106,106) gives 72 and re-displays.
                            if (prevHti != null && prevHti.PointIndex == hti.PointIndex && prevHti.Series == hti.Series
                                && ((_ttPoint.X - mpos.X) * (_ttPoint.X - mpos.X) + (_ttPoint.Y - mpos.Y) * (_ttPoint.Y - mpos.Y)) < 64)
                                return;
                        }

                        int h = 0, w = 0;
                        // Size is measured only for the non-balloon tooltip, which is positioned
                        // by hand. For the balloon, w and h stay 0 and the computed x and y go
                        // unused.
                        if (!ToolTip.IsBalloon)
                        {
                            Size sz = TextRenderer.MeasureText(content, System.Drawing.SystemFonts.DefaultFont);

                            // 9 pixels are added to the text height for padding; a title adds 12
                            // pixels plus its own height, and the width becomes the wider of the
                            // two texts.
                            h = sz.Height + 9;
                            w = sz.Width;
                            if (!string.IsNullOrEmpty(ToolTip.ToolTipTitle))
                            {
                                Size sz2 = TextRenderer.MeasureText(ToolTip.ToolTipTitle, System.Drawing.SystemFonts.DefaultFont);
                                h += 12 + sz2.Height;
                                w = System.Math.Max(sz2.Width, w);
                            }
                        }

                        // Placed just right of the cursor unless it would reach the right edge.
                        // With Width 400, e.X 350 and w 80: 351+80 = 431 ≥ 400, so x becomes
                        // 350-1-80 = 269, to the left of the cursor.
                        int x = e.X + 1;
                        if (x + w >= Width)
                            x = e.X - 1 - w;

                        // Placed above the cursor, or 9 pixels below it when there is no room
                        // above.
                        int y = e.Y - h;
                        if (y <= 0)
                            y = e.Y + 9;

                        if (ToolTip.IsBalloon)
                            ToolTip.SetToolTip(this, content);
                        else
                            ToolTip.Display(content, x, y);

                        // Remembered so the distance check above can suppress flicker on the next
                        // move.
                        _ttPoint = mpos;
                    }
                }
                else if (_ttPoint != Point.Empty)
                {
                    if (ToolTip.IsBalloon)
                        ToolTip.SetToolTip(this, null);
                    ToolTip.Hide();
                    _ttPoint = Point.Empty;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.MouseLeave"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (_ttPoint != Point.Empty)
            {
                // Leaving the control onto the tooltip itself keeps the tooltip open, judged by
                // the last recorded mouse position.
                if (ToolTip.Rect.Contains(_mpos) && Visible)
                    return;
                ToolTip.Hide();
                _ttPoint = Point.Empty;
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.MouseWheel"/> event.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // The wheel is forwarded to the legend only when the pointer is over the legend's
            // area.
            if (_legend.Rect.Contains(e.X, e.Y))
                Legend.OnMouseWheel(e);
        }
        #endregion

        /// <summary>
        /// Hides tooltip
        /// </summary>
        protected void HideTooltip()
        {
            ToolTip.Hide();
            // Clearing the stored point lets the next hover show the tooltip again without the
            // distance check.
            _ttPoint = Point.Empty;
        }

        /// <summary>
        /// Replaces the keywords in string.
        /// </summary>
        protected virtual string GetContent(HitTestInfo hti, string template)
        {
            // An empty template defaults to showing the y value; a null template would throw on
            // Equals, and OnMouseMove only calls this with a non-null template.
            if (template.Equals(String.Empty))
                template = "{y}";
            // Placeholders in the template are replaced with values taken from the hit-test
            // result.
            var kw = new Keywords(hti);
            return kw.Replace(template);
        }
        #region IBrushConverter Members

        string IBrushConverter.Convert(object brush)
        {
            // Both integer colours and solid brushes are written as uppercase hex of their ARGB
            // value, padded to at least four digits. Other brush types yield null.
            if (brush is int)
            {
                return String.Format("{0:X4}", ((int)brush));
            }
            else if (brush is SolidBrush)
            {
                return String.Format("{0:X4}", ((SolidBrush)brush).Color.ToArgb());
            }
            else
                return null;
        }

        object IBrushConverter.ConvertBack(string s)
        {
            throw new System.NotImplementedException();
        }

        #endregion
        /// <summary>
        /// Walks up the parent chain while the colour is Color.Transparent. If the top of the chain
        /// is reached and is still transparent, Transparent is returned.
        /// </summary>
        private Color GetBackColor(Control ctrl)
        {
            Color c = ctrl.BackColor;
            while (c == Color.Transparent)
            {
                ctrl = ctrl.Parent;
                if (ctrl == null)
                    break;
                c = ctrl.BackColor;
            }
            return c;
        }

        #region IMetricProvider
        double IMetricProvider.GetMetric(string name)
        {
            // TryGetValue overwrites value with 0 when name is absent, so an unknown metric comes
            // back as 0, not NaN.
            double value = double.NaN;
            _metrics.TryGetValue(name, out value);
            return value;
        }

        void IMetricProvider.SetMetric(string name, double value)
        {
            _metrics[name] = value;
        }
        #endregion

        /// <inheritdoc/>
        public override Font Font
        {
            get { return base.Font; }
            set { base.Font = value; }
        }
        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal virtual bool ShouldSerializeFont()
        {
            // A font equal to the current theme font is not persisted, so theme values never
            // become design-time settings. Otherwise the base Control rule decides.
            if (object.Equals(Font, _themeFont))
                return false;

            return s_shouldSerializeFont == null || (bool)s_shouldSerializeFont.Invoke(this, null);
        }

        /// <inheritdoc/>
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }
        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal virtual bool ShouldSerializeBackColor()
        {
            // As with the font, a colour equal to the theme colour is treated as not user-set.
            if (object.Equals(BackColor, _themeBackColor))
                return false;

            return s_shouldSerializeBackColor == null || (bool)s_shouldSerializeBackColor.Invoke(this, null);
        }

        /// <inheritdoc/>
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }
        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal virtual bool ShouldSerializeForeColor()
        {
            // Same rule for the foreground colour.
            if (object.Equals(ForeColor, _themeForeColor))
                return false;

            return s_shouldSerializeForeColor == null || (bool)s_shouldSerializeForeColor.Invoke(this, null);
        }

        /// <inheritdoc/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ThemeChanged(object theme)
        {
            // A non-null theme supplies the container font and colours; missing entries come back
            // as null or Color.Empty.
            if (theme != null)
            {
                var proxy = new C1ThemeProxy(theme);
                var themeFont = proxy.GetFont("WinForms\\Containers\\Font", null);
                var themeBackColor = proxy.GetColor("WinForms\\Containers\\BackColor", Color.Empty);
                var themeForeColor = proxy.GetColor("WinForms\\Containers\\ForeColor", Color.Empty);
                // Only values the user has not set are replaced. The check runs before the stored
                // theme values are updated, so it compares against the previous theme: a font
                // still equal to the old theme font is swapped for the new one.
                if (!ShouldSerializeFont())
                {
                    if (themeFont != null)
                        Font = themeFont;
                    else
                        ResetFont();
                }
                if (!ShouldSerializeBackColor())
                {
                    if (!themeBackColor.IsEmpty)
                        BackColor = themeBackColor;
                    else
                        ResetBackColor();
                }
                if (!ShouldSerializeForeColor())
                {
                    if (!themeForeColor.IsEmpty)
                        ForeColor = themeForeColor;
                    else
                        ResetForeColor();
                }

                // Stored only after the properties are updated, so later ShouldSerialize calls
                // treat the new theme values as not user-set.
                _themeFont = themeFont;
                _themeBackColor = themeBackColor;
                _themeForeColor = themeForeColor;

                // Child controls that understand themes get the theme object itself; any other
                // child has the theme applied to its whole control tree by the proxy.
                foreach (Control control in Controls)
                {
                    var c1Control = control as IC1ThemeControl;
                    if (c1Control != null)
                        c1Control.ThemeChanged(theme);
                    else
                        proxy.ApplyThemeToControlTree(control);
                }
            }
            else
            {
                // Unloading a theme resets only the properties that were not set by the user, then
                // clears the stored theme values.
                if (!ShouldSerializeFont())
                    ResetFont();
                if (!ShouldSerializeBackColor())
                    ResetBackColor();
                if (!ShouldSerializeForeColor())
                    ResetForeColor();

                _themeFont = null;
                _themeBackColor = Color.Empty;
                _themeForeColor = Color.Empty;

                foreach (Control control in Controls)
                    ResetTheme(control);
            }
        }

        // Resets the themed appearance of a child control. Called when theme is unloaded.
        private void ResetTheme(Control control)
        {
            // Themed children reset themselves through ThemeChanged(null). Any other child has its
            // font and colours reset to their ambient defaults.
            if (control == null)
                return;

            var c1Control = control as IC1ThemeControl;
            if (c1Control != null)
            {
                c1Control.ThemeChanged(null);
                return;
            }

            control.ResetFont();
            control.ResetForeColor();
            control.ResetBackColor();
        }
    }
}
