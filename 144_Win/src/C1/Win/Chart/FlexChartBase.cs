using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Drawing.Imaging;

using DorviRo;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart
{
	/// <summary>
	/// Provides data for the LegendItemFormat event.
	/// </summary>
	public class LegendItemFormatEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LegendItemFormatEventArgs"/> class with a specified
		/// data item.
		/// </summary>
		/// <param name="item">The item to display in the legend.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public LegendItemFormatEventArgs(object item)
		{
			Item = item;
		}

		/// <summary>
		/// Gets or sets the text value for the item.
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// Gets an object reference to the item for which a text string is required.
		/// </summary>
		public object Item { get; }
	}

	/// <summary>
	/// Represents the base class for the C1.Win.Chart.FlexChart control
	/// and C1.Win.Chart.FlexPie control.
	/// </summary>
	public abstract class FlexChartBase : Control, IChartBase, IStyleProvider, IPalette, IBrushConverter, IMetricProvider, IFontConverter, C1.Win.C1Themes.Shared.IC1ThemeControl
	{
		#region Static
		/// <summary>
		/// Looked up once by reflection because the base Control serialization checks are not
		/// public; if lookup fails the field is null and the overrides fall back to returning true.
		/// </summary>
		private static readonly MethodInfo _ShouldSerializeFont = typeof(Control).GetMethod(
			"ShouldSerializeFont", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		private static readonly MethodInfo _ShouldSerializeBackColorMethod = typeof(Control).GetMethod(
			"ShouldSerializeBackColor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		private static readonly MethodInfo _ShouldSerializeForeColorMethod = typeof(Control).GetMethod(
			"ShouldSerializeForeColor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        #endregion

		#region fields
		/// <summary>
		/// Maximum hit-test distance, in pixels, for a data point to count as under the mouse when
		/// showing a tooltip.
		/// </summary>
		protected const int HitTestThreshold = 2;
		/// <summary>
		/// Nesting depth of BeginUpdate calls; Redraw only invalidates while this is zero.
		/// </summary>
		protected int updating;

		Legend _legend;
        PaletteHelper _paletteHelper = new PaletteHelper();
        DorviRo.Palette _palette;
		ChartTitle _title;
		ChartTitle _footer;
        ChartToolTip _toolTip = null;
		DorviRo.ChartSelectionMode _selectionMode;
        ChartSmoothingMode _smoothingMode = ChartSmoothingMode.Auto;
        IList<Brush> _customPalette;
		_Style _style = new _Style();
		ChartStyle _selectionStyle = new ChartStyle { Stroke = Brushes.Red };
		ChartStyle _plotStyle = new ChartStyle();
        private Palette m_defPalette = default(Palette);
        private ChartRendererBase m_renderer;
		/// <summary>
		/// -1 means no element is selected.
		/// </summary>
		int _selectedIndex = -1;
		/// <summary>
		/// Mouse position at which the current tooltip was shown; Point.Empty means no tooltip is
		/// showing.
		/// </summary>
		Point _pointNearTooltipAnchor = Point.Empty;
		private Dictionary<string, double> _metrics = new Dictionary<string, double>();
		private Point _lastMousePos = Point.Empty;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="FlexChartBase"/> class.
		/// </summary>
		internal FlexChartBase()
		{
			_legend = new Legend(this);
			_paletteHelper.Update(DorviRo.Palette.Standard);
			_title = new ChartTitle(this);
			_footer = new ChartTitle(this);
			_toolTip = new ChartToolTip(this);
			_selectionStyle.PropertyChanged += (s, e) => Redraw();
			_plotStyle.PropertyChanged += (s, e) => Redraw();

			// UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer lets the chart paint
			// itself without flicker; SupportsTransparentBackColor allows a Transparent BackColor.
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}

		/// <summary>
		/// Gets the hit test information for the specified point.
		/// </summary>
		/// <param name="pt">The point in control coordinates.</param>
		/// <returns>The hit test information.</returns>
		public abstract HitTestInfo HitTest(Point pt);

		/// <summary>
		/// Gets the chart legend.
		/// </summary>
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
		[C1Description("FlexChartBase.Legend", "Gets the chart legend.")]
		public Legend Legend
		{
			get
			{
				return _legend;
			}
		}

		/// <summary>
		/// Gets or sets the chart palette.
		/// </summary>
		[C1Description("FlexChartBase.Palette", "Gets or sets the chart palette.")]
        public DorviRo.Palette Palette
        {
			get
			{
				return _palette;
			}
			set
			{
				// Setting the same palette again is ignored, so no redraw happens.
				if (_palette != value)
				{
					_palette = value;
					_paletteHelper.Update(_palette);
					Redraw();
				}
			}
		}

        internal Palette DefaultPalette
        {
            get { return m_defPalette; }
            set { m_defPalette = value; }
        }


        /// <summary>
        /// Returns a value indicating whether the specified Palette property should be persisted.
        /// </summary>
        /// <returns>true if the custom value of the property is different from the default;
        /// otherwise false.</returns>
        protected internal bool ShouldSerializePalette()
        {
            // Palette is persisted only when it differs from the default set by the derived
            // control.
            return !object.Equals(this.Palette, m_defPalette);
        }

        /// <summary>
        /// Resets the Palette property to its default value.
        /// </summary>
        protected internal void ResetPalette()
        {
            this.Palette = m_defPalette;
        }

		/// <summary>
		/// Gets the chart header.
		/// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        [C1Description("FlexChartBase.Header", "Gets the chart header.")]
		public ChartTitle Header
		{
			get
			{
				return _title;
			}
		}

		/// <summary>
		/// Gets the chart footer.
		/// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        [C1Description("FlexChartBase.Footer", "Gets the chart footer.")]
		public ChartTitle Footer
		{
			get
			{
				return _footer;
			}
		}

		/// <summary>
		/// Gets the chart tooltip.
		/// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        [C1Description("FlexChartBase.ToolTip", "Gets the chart tooltip.")]
        public ChartToolTip ToolTip
		{
			get
			{
				return _toolTip;
			}
		}

		/// <summary>
		/// Gets or sets the chart selection mode.
		/// </summary>
		[DefaultValue(DorviRo.ChartSelectionMode.None)]
		[C1Description("FlexChartBase.SelectionMode", "Gets or sets the chart selection mode.")]
		public DorviRo.ChartSelectionMode SelectionMode
		{
			get
			{
				return _selectionMode;
			}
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
			get
			{
				return _selectedIndex;
			}
			set
			{
				if (_selectedIndex != value)
				{
					_selectedIndex = value;
					// SelectionChanged fires before the redraw is requested and only when the
					// index actually changes.
					OnSelectionChanged(EventArgs.Empty);
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets the style of selected element.
		/// </summary>
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
		[C1Description("FlexChartBase.SelectionStyle", "Gets the style of selected element.")]
		public ChartStyle SelectionStyle
		{
			get
			{
				return _selectionStyle;
			}
		}

		/// <summary>
		/// Gets the style of plot area(area inside axes).
		/// </summary>
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
		[C1Description("FlexChartBase.PlotStyle", "Gets the style of plot area(area inside axes).")]
		public ChartStyle PlotStyle
		{
			get
			{
				return _plotStyle;
			}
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
			get
            {
                return _smoothingMode;
            }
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
		/// Suspends drawing of the chart.
		/// </summary>
		/// <remarks>
		/// <para>Call this method to suspend chart update events
		/// before you make a lot of changes to it. For example, 
		/// adding multiple data series defined in XML to the chart
		/// may generate a few updates. You can suppress those
		/// updates by calling the <b>BeginUpdate</b>
		/// method:</para>
		/// <para><code>chart.BeginUpdate();</code></para>
		/// <para><code>chart.ChartArea.XAxis.TextLen = 15;</code></para>
		/// <para><code>...</code></para>
		/// <para><code>chart.EndUpdate();</code></para>
		/// <para>You may use the <b>FlexChartBase.IsUpdating</b> property to check whether updates are
		/// suspended or not.</para>
		/// <para>Do not forget to call the <b>EndUpdate</b> method when you
		/// are done updating the chart.</para>
		/// </remarks>
        public void BeginUpdate()
        {
            // Calls nest: each BeginUpdate needs a matching EndUpdate before drawing resumes.
            updating++;
        }

		/// <summary>
		/// Resumes drawing of the chart.
		/// </summary>
		/// <remarks>
		/// <para>Use the <b>EndUpdate</b> method to resume chart updates that
		/// have been suspended by calling the <b>BeginUpdate</b> method.</para>
		/// </remarks>
        public void EndUpdate()
        {
            // The counter never goes below zero, so an extra EndUpdate is harmless.
            if (updating > 0)
            {
                updating--;
            }
			// Redraw is requested on every call, but it only invalidates once the counter reaches
			// zero.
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
		/// Draws chart to specified <see cref="Graphics"/> object.
		/// </summary>
		/// <param name="g">The graphics.</param>
		/// <param name="sz">The size.</param>
		public void DrawChart(Graphics g, Size sz)
		{
			DrawChart(g, new Point(), sz);
		}

		/// <summary>
		/// Draws chart to specified <see cref="Graphics"/> object.
		/// </summary>
		/// <param name="g">The graphics.</param>
		/// <param name="pt">The point.</param>
		/// <param name="sz">The size.</param>
		virtual public void DrawChart(Graphics g, Point pt, Size sz)
		{
			// Background is filled first so transparent parts of the rendered chart show BackColor
			// instead of what was on the surface.
			using (SolidBrush bkBrush = new SolidBrush(BackColor))
				g.FillRectangle(bkBrush, pt.X, pt.Y, sz.Width, sz.Height);
			using (GdiRenderEngine eng = new GdiRenderEngine())
			{
				eng.Initialize(g, true);
				if (Renderer != null)
					Renderer.RenderChart(this, eng, pt.X, pt.Y, sz.Width, sz.Height);
			}
		}

		/// <summary>
		/// Saves the chart to the specified stream in the specified format.
		/// </summary>
		/// <param name="stream">The stream where the image will be saved.</param>
		/// <param name="fmt">The format.</param>
		/// <param name="w">The w.</param>
		/// <param name="h">The h.</param>
		public void SaveImage(Stream stream, ImageFormat fmt, int w, int h)
		{
			if (Renderer == null)
				return;

			// SVG is built as text by its own engine; every other format is rendered to a bitmap
			// through GDI.
			if (fmt == ImageFormat.Svg)
			{
				using (SvgRenderEngine svg = new SvgRenderEngine(w, h))
				{
					using (SolidBrush bkBrush = new SolidBrush(BackColor))
					{
						svg.SetFill(bkBrush);
						svg.DrawRect(0, 0, w, h);
						svg.SetFill(null);
					}
					if (this.BackgroundImage != null)
					{
						ChartImageHelper.DrawImage(svg, this.BackgroundImage, w, h, this.BackgroundImageLayout);
					}
					Renderer.RenderChart(this, svg, 0, 0, w, h);

					// The writer is flushed but not disposed, so the caller's stream stays open.
					StreamWriter wr = new StreamWriter(stream);
					wr.Write(svg.ToString());
					wr.Flush();
				}
			}
			else
			{
				//write png
				System.Drawing.Bitmap b = new Bitmap(w, h);

				using (Graphics g = Graphics.FromImage(b))
				{
					//first draw background color
					using (SolidBrush bkBrush = new SolidBrush(this.FindBackColorRecursively(this)))
					{
						g.FillRectangle(bkBrush, 0, 0, w, h);
					}
					GdiRenderEngine eng = new GdiRenderEngine();
					eng.Initialize(g, true);
					if (this.BackgroundImage != null)
						ChartImageHelper.DrawImage(eng, this.BackgroundImage, w, h, this.BackgroundImageLayout);
					Renderer.RenderChart(this, eng, 0, 0, w, h);
				}
				// Formats other than PNG and JPEG produce no output after rendering.
				if (fmt == ImageFormat.Png)
				{
					b.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
				}
				else if (fmt == ImageFormat.Jpg)
				{
					b.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
				}
			}
		}

		/// <summary>
		/// Saves the chart to the clipboard as an image of the specified size.
		/// </summary>
		/// <param name="w">The w.</param>
		/// <param name="h">The h.</param>
		public void SaveImage(int w, int h)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				Color old = this.BackColor;
				//need the solid background
				if (this.BackColor.IsEmpty || this.BackColor == Color.Transparent)
				{
					// Perceived luminance on a 0-255 scale; for example ForeColor (200, 200, 200)
					// gives 200, so the background becomes black.
					int clrVal = (int)((this.ForeColor.R * 299 + this.ForeColor.G * 587 + this.ForeColor.B * 114) / 1000);
					this.BackColor = (clrVal >= 128) ? Color.Black : Color.White;
				}
				SaveImage(ms, ImageFormat.Png, w, h);
				ms.Position = 0;
				// The temporary BackColor is restored before copying to the clipboard, though
				// setting it may trigger a redraw.
				this.BackColor = old;
				using (Image img = Image.FromStream(ms))
				{
					Clipboard.SetImage(img);
				}
			}
		}

		/// <summary>
		/// Saves the chart to the clipboard as an image of the control's size.
		/// </summary>
		public void SaveImage()
		{
			SaveImage(this.Width, this.Height);
		}

        #region IChartBase implementation(properties)

        /// <summary>
        /// Gets chart legend associated with the data.
        /// </summary>
        ILegend IChartBase.Legend
        {
            get
            {
                return _legend;
            }
        }

        /// <summary>
        /// Gets or sets chart header string.
        /// </summary>
        string IChartBase.Header
        {
            get
            {
                return Header.Content;
            }
            set
            {
                Header.Content = value;
            }
        }

        /// <summary>
        /// Gets or sets chart footer string.
        /// </summary>
        string IChartBase.Footer
        {
            get
            {
                return Footer.Content;
            }
            set
            {
                Footer.Content = value;
            }
        }

        /// <summary>
        /// Gets chart selection mode.
        /// </summary>
        ChartSelectionMode IChartBase.SelectionMode
        {
            get
            {
                return SelectionMode;
            }
        }

        /// <summary>
        /// Gets chart selected index.
        /// </summary>
        int IChartBase.SelectedIndex
        {
            get
            {
                return SelectedIndex;
            }
        }
		#endregion

		#region IChartBase implementation(methods)

		_Margin IChartBase.GetMargin()
		{
			// Copies the control's Windows Forms Margin into the chart core's margin type.
			return new _Margin() { Left = Margin.Left, Top =  Margin.Top, Right = Margin.Right, Bottom = Margin.Bottom };
		}

		/// <summary>
		/// Gets the style.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		protected virtual _Style GetStyle(string name)
		{
			// A null name means the control's own base style, rebuilt from Font, BackColor and
			// ForeColor on each call into one shared instance.
			if (name == null)
			{
				_style.Font = Font;
				_style.Fill = BackColor.ToArgb();
				_style.Stroke = ForeColor.ToArgb();
				return _style;
			}
			else if (name == "Selected")
			{
				return SelectionStyle.ToStyle();
			}
			else if (name == "Header")
			{
				var ret = Header.Style.ToStyle();
                // Alignment is encoded as 0 = left, 1 = center, 2 = right; SetStyle decodes the
                // same values.
                ret.HAlign = Header.HorizontalAlignment == HorizontalAlignment.Left ? 0 :
                    Header.HorizontalAlignment == HorizontalAlignment.Center ? 1 : 2;
                return ret;
			}
			else if (name == "Footer")
			{
                var ret = Footer.Style.ToStyle();
                ret.HAlign = Footer.HorizontalAlignment == HorizontalAlignment.Left ? 0 :
                    Footer.HorizontalAlignment == HorizontalAlignment.Center ? 1 : 2;
                return ret;
			}
			else if (name == "HeaderBorder")
			{
				// Null tells the renderer to draw no border.
				if (!Header.Border)
					return null;
				return Header.BorderStyle.ToStyle();
			}
			else if (name == "FooterBorder")
			{
				if (!Footer.Border)
					return null;
				return Footer.BorderStyle.ToStyle();
			}
			else if (name == "Plot")
			{
				return PlotStyle.ToStyle();
			}
			return null;
		}

		_Style IStyleProvider.GetStyle(string name)
		{
			return GetStyle(name);
		}

		object IPalette.GetColor(int colorIndex)
		{
			// The custom list is used only when Palette is Custom and the list is non-empty;
			// indices wrap, so with 3 brushes index 4 gives brush 1.
			if (Palette == DorviRo.Palette.Custom && _customPalette != null
				&& _customPalette.Count > 0)
				return _customPalette[colorIndex % _customPalette.Count];
			return _paletteHelper.GetColor(colorIndex);
		}

		void IChartBase.OnRendering(IRenderEngine engine, double width, double height)
		{
            // If any handler is connected
            EventHandler<RenderEventArgs> handler = this.Rendering;
            if (handler != null)
			{
                handler.Invoke(this, new RenderEventArgs(engine));
			}
		}

		void IChartBase.OnRendered(IRenderEngine engine, double width, double height)
		{
            // If any handler is connected
            EventHandler<RenderEventArgs> handler = this.Rendered;
            if (handler != null)
			{
                handler.Invoke(this, new RenderEventArgs(engine));
            }
		}

		/// <summary>
		/// Creates the legend renderer.
		/// </summary>
		/// <param name="legend">The legend.</param>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual LegendRenderer CreateLegendRenderer(ILegend legend)
		{
			return new LegendRenderer(this, legend);
		}
		#endregion

		#region internal painting stuff
		internal ChartRendererBase Renderer
		{
			get
			{
				return m_renderer;
			}
            set
            {
                m_renderer = value;
            }
		}

		#endregion

		#region IStyleProvider Members

		void IStyleProvider.SetStyle(_Style style, string name)
		{
			// Null or empty name sets the control's own colours and font; a non-Font value leaves
			// Font unchanged.
			if (string.IsNullOrEmpty(name))
			{
				BackColor = Color.FromArgb((int)style.Fill);
				ForeColor = Color.FromArgb((int)style.Stroke);
				if (style.Font is Font)
				{
					Font = (Font)style.Font;
				}
			}
			else if (name == "Header")
			{
				Header.Style.FromStyle(style);
				Header.HorizontalAlignment = style.HAlign == 0 ? HorizontalAlignment.Left : style.HAlign == 1 ? HorizontalAlignment.Center : HorizontalAlignment.Right;
			}
			else if (name == "Footer")
			{
				Footer.Style.FromStyle(style);
				Footer.HorizontalAlignment = style.HAlign == 0 ? HorizontalAlignment.Left : style.HAlign == 1 ? HorizontalAlignment.Center : HorizontalAlignment.Right;
			}
			else if (name == "HeaderBorder")
			{
				// A null style turns the border off and resets its style to defaults.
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
		#endregion

		#region old stuff
		/// <summary>
		/// Shows the about box.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ShowAboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
		}

		/// <summary>
		/// Gets a value indicating whether this instance can show tooltip.
		/// </summary>
		protected virtual bool CanShowTooltip
		{
			get
			{
				return ToolTip.Active;
			}
		}

		/// <summary>
		/// Redraws if not updating.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Redraw()
		{
			// During BeginUpdate/EndUpdate the invalidation is skipped; EndUpdate calls Redraw
			// again at the end.
			if (updating == 0)
				this.Invalidate();
		}

		/// <summary>
		/// Called when selection is changed.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected void OnSelectionChanged(EventArgs e)
		{
			// If any handler is connected
			if (this.SelectionChanged != null)
			{
				// Fire event for any registered control
				this.SelectionChanged(this, e);
			}
		}

		/// <summary>
		/// Gets default size of the <see cref="FlexChartBase"/>.
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				return new Size(400, 300);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:MouseMove"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			_lastMousePos = e.Location;
			if (ToolTip.Content != null && CanShowTooltip)
			{
				Point pt = new Point(e.X, e.Y);
				HitTestInfo hitTestInfo = HitTest(pt);
				if (hitTestInfo != null)
				{
					// A tooltip appears for a data point within the threshold or for any axis hit.
					if (hitTestInfo.Distance < HitTestThreshold && hitTestInfo.PointIndex >= 0
						|| hitTestInfo.Axis != null)
					{
						string content = GetContent(hitTestInfo, ToolTip.Content);
						// An axis hit with no content hides any tooltip instead of showing an
						// empty one.
						if (hitTestInfo.Axis != null && content == null)
						{
							HideTooltip();
							return;
						}

						if (_pointNearTooltipAnchor != pt)
						{
							if (!_pointNearTooltipAnchor.IsEmpty)
							{
								HitTestInfo hitInfo = HitTest(_pointNearTooltipAnchor);
								// Small moves, under 8 pixels (squared distance below 64), over
								// the same point of the same series keep the current tooltip
								// without repositioning it.
								if (hitInfo != null && hitInfo.PointIndex == hitTestInfo.PointIndex
									&& object.ReferenceEquals(hitInfo.Series, hitTestInfo.Series)
									&& ((_pointNearTooltipAnchor.X - pt.X) * (_pointNearTooltipAnchor.X - pt.X) + (_pointNearTooltipAnchor.Y - pt.Y) * (_pointNearTooltipAnchor.Y - pt.Y) < 64))
									return;
							}

							int dy = 0, dx = 0;
							Size sz = Size.Empty;
							if (!ToolTip.IsBalloon)
							{
								sz = System.Windows.Forms.TextRenderer.MeasureText(content, SystemFonts.DefaultFont);
								// Height is padded with a 9-pixel gap so the tooltip sits above
								// the cursor.
								dy = sz.Height + 9;
								dx = sz.Width;
								if (!string.IsNullOrEmpty(ToolTip.ToolTipTitle))
								{
									Size szTitle = System.Windows.Forms.TextRenderer.MeasureText(ToolTip.ToolTipTitle, SystemFonts.DefaultFont);

									// A title adds its height plus 12 pixels, and the width is the
									// wider of title and body.
									dy += 12 + szTitle.Height;
									dx = Math.Max(szTitle.Width, dx);
								}
							}


							int x = e.X + 1;
							// Flip to the left of the cursor if the tooltip would overflow the
							// right edge.
							if (x + dx >= Width)
								x = e.X - 1 - dx;

							int y = e.Y - dy;
							// Drop below the cursor if there is no room above.
							if (y <= 0)
								y = e.Y + 9;

							if (ToolTip.IsBalloon)
							{
								ToolTip.SetToolTip(this, content);
							}
							else
							{
								ToolTip.ShowTooltip(content, x, y);
							}
							_pointNearTooltipAnchor = pt;
						}
						return;
					}
				}

				if (_pointNearTooltipAnchor != Point.Empty)
				{
					if (ToolTip.IsBalloon)
					{
						ToolTip.SetToolTip(this, null);
					}
					ToolTip.HideTooltip();
					_pointNearTooltipAnchor = Point.Empty;
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="E:MouseLeave"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (_pointNearTooltipAnchor != Point.Empty)
			{
				// The tooltip stays when the pointer left the control into the tooltip itself,
				// unless the control is hidden.
				if (!ToolTip.Rect.Contains(_lastMousePos) || !this.Visible) //if tooltip pct does not contain cur mouse pos, close tooltip
				{
					ToolTip.HideTooltip();
					_pointNearTooltipAnchor = Point.Empty;
				}
			}
		}
		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.MouseWheel"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);

			// Wheel events are forwarded to the legend only when the pointer is over it, so the
			// legend can scroll.
			if (Legend.Rect.Contains(e.X, e.Y))
			{
				Legend.OnMouseWheel(e);
			}
		}

		/// <summary>
		/// Hides the tooltip.
		/// </summary>
		protected void HideTooltip()
		{
			ToolTip.HideTooltip();
			_pointNearTooltipAnchor = Point.Empty;
		}

		/// <summary>
		/// Gets the content.
		/// </summary>
		/// <param name="hti">The hti.</param>
		/// <param name="template">The template.</param>
		/// <returns></returns>
		protected virtual string GetContent(HitTestInfo hti, string template)
		{
			// An empty template defaults to the point's y value; a null template throws here.
			if (template.Equals(string.Empty))
			{
                template = "{y}";
			}
			return new Keywords(hti).Replace(template);
		}

		#endregion

		#region IBrushConverter Members

		string IBrushConverter.Convert(object value)
		{
			if(value is int)
			{
				// X4 is a minimum width; an ARGB int prints as up to eight hex digits.
				return string.Format("{0:X4}", (int)value);
			}
			else if(value is SolidBrush)
			{
				return string.Format("{0:X4}", ((SolidBrush)value).Color.ToArgb());
			}
			return null;
		}

		object IBrushConverter.ConvertBack(string str)
		{
			throw new NotSupportedException();
		}
		#endregion

		#region helper methods

		private Color FindBackColorRecursively(Control iteratee)
		{
			Color c = iteratee.BackColor;
			// Walks up parents while the colour is Transparent; if no ancestor is opaque,
			// Transparent is returned.
			while (c == Color.Transparent)
			{
				iteratee = iteratee.Parent;
				if (iteratee == null) break;
				else c = iteratee.BackColor;
			}
			return c;
		}
		#endregion

		#region IMetricProvider
		double IMetricProvider.GetMetric(string name)
        {
            double res = double.NaN;
            // TryGetValue sets res to 0 when the name is missing, so an unknown metric reads as 0,
            // not NaN.
            _metrics.TryGetValue(name, out res);
            return res;
        }

        void IMetricProvider.SetMetric(string name, double value)
        {
           _metrics[name] = value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void OnLegendItemFormat(LegendItemFormatEventArgs args)
        {
            LegendItemFormat?.Invoke(this, args);
        }

        #region IFontConverter
        //[Tuple(string Name, double Size, int)
        ValueTuple<string, double, int> IFontConverter.Convert(object value)
        {
            var font = value as Font;
            // A non-Font value yields a null name and zero size.
            return font == null ? (null, 0, 0) : (font.Name, font.SizeInPoints, 0);
        }

        object IFontConverter.ConvertBack(string name, double size, int skrech)
        {
            // A null or empty name returns null instead of creating a font.
            return string.IsNullOrEmpty(name) ? null : new Font(name, (float)size);
        }
        #endregion

        /// <summary>
        /// Indicates if there LegendItemFormat event handler is assigned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool HasLegendItemFormat
        {
            get 
            { 
                return LegendItemFormat != null; 
            }
        }

        /// <summary>
        /// Fires when legend item is going to render.
        /// </summary>
        public event EventHandler<LegendItemFormatEventArgs> LegendItemFormat;

 
#endregion

        #region Properties

        internal Font defaultFont = null;

        /// <summary>
        /// Gets or sets the font of the chart.
        /// </summary>
        public override Font Font
        {
            get { return base.Font; }
            set { base.Font = value; }
        }

        /// <summary>
        /// Returns a value that indicates whether the Font property should be persisted.
        /// </summary>
        /// <returns>true if the custom value of the Font property is different from the default;
        /// otherwise false.</returns>
        protected internal bool ShouldSerializeFont()
        {
            // A value equal to the derived control's default is never persisted; otherwise the
            // base Control rule decides.
            if (object.Equals(this.Font, this.defaultFont))
            {
                return false;
            }
            if (_ShouldSerializeFont != null)
            {
                return (bool)_ShouldSerializeFont.Invoke(this, null);
            }
            return true;
        }

        internal Color defaultBackColor = Color.Empty;
        /// <summary>
        /// Gets or sets the BackColor of the control.
        /// </summary>
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        /// <summary>
        /// Returns a value that indicates whether the BackColor property should be persisted.
        /// </summary>
        /// <returns>true if the custom value of the BackColor property is different from the default;
        /// otherwise false.</returns>
        protected internal bool ShouldSerializeBackColor()
        {
            if (object.Equals(this.BackColor, this.defaultBackColor))
            {
                return false;
            }
            if (_ShouldSerializeBackColorMethod != null)
            {
                return (bool)_ShouldSerializeBackColorMethod.Invoke(this, null);
            }
            return true;
        }

        internal Color defaultForeColor = Color.Empty;
        /// <summary>
        /// Gets or sets the ForeColor of the control.
        /// </summary>
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        /// <summary>
        /// Returns a value that indicates whether the ForeColor property should be persisted.
        /// </summary>
        /// <returns>true if the custom value of the ForeColor property is different from the default;
        /// otherwise false.</returns>
        protected internal bool ShouldSerializeForeColor()
        {
            if (object.Equals(this.ForeColor, this.defaultForeColor))
            {
                return false;
            }
            if (_ShouldSerializeForeColorMethod != null)
            {
                return (bool)_ShouldSerializeForeColorMethod.Invoke(this, null);
            }
            return true;
        }
        #endregion

        #region Themes support
        /// <summary>
        /// Handles theme change event.
        /// </summary>
        /// <param name="theme"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ThemeChanged(object theme)
        {
			ApplyTheme<FlexChartStyleLoader>(theme);
		}

		internal virtual void ApplyTheme<T>(object theme) where T : FlexChartStyleLoader, new()
		{
			// The theme is stored before applying; a null theme resets chart styles and child
			// controls to defaults.
			ThemeState = theme;
			T applier = new T();
			if (theme != null)
			{
				ThemeApplier ts = new ThemeApplier(theme);
				applier.LoadFlexChartStyle(ts, this);
				foreach (Control ctl in this.Controls)
				{
					ts.ApplyThemeToObject(ctl);
				}
			}
			else
			{
				applier.ResetFlexChartStyles(this);
				foreach (Control ctl in this.Controls)
				{
					// Themeable children reset themselves; other children have font and colours
					// reset to inherit from the chart.
					var themeable = ctl as C1.Win.C1Themes.Shared.IC1ThemeControl;
					if (themeable != null)
						themeable.ThemeChanged(null);
					else
					{
						if (ctl != null) { ctl.ResetFont(); }
						if (ctl != null) { ctl.ResetForeColor(); }
						if (ctl != null) { ctl.ResetBackColor(); }
					}
				}
			}
		}

        #region IC1ThemeControl 
        internal object ThemeState { get; set; }
        #endregion
        #endregion ThemeSupport
    }
}
