using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DorviRo;

namespace C1.Win.Chart
{
	/// <summary>
	/// Represents the base class for <see cref="FlexChart{T}"/> and <see cref="FlexPie{T}"/>.
	/// </summary>
	/// <remarks>
	/// This abstract class contains equivalent members of the <see cref="FlexChart{T}"/> and <see cref="FlexPie{T}"/> classes. 
	/// This class makes typing a little easier when you need to write methods that are independent from the concrete data type of the chart.
	/// </remarks>
	public abstract class FlexChartBase : Control, IChartBase, IStyleProvider, IPalette, IBrushConverter
	{
		/// <summary>
		/// Maximum hit-test distance for a point to get a tooltip; only distances of 0 or 1 pass
		/// the strict check in OnMouseMove.
		/// </summary>
		protected const int HitTestThreshold = 2;
		/// <summary>
		/// Nesting depth of BeginUpdate calls; Redraw does nothing while it is above zero.
		/// </summary>
		private int _updating = 0;
		private Legend _legend;
		private Palette _palette;
		private ChartTitle _header;
		private ChartTitle _footer;
		private ChartToolTip _tooltip;
		private ChartSelectionMode _selectionMode;
		private PaletteHelper _paletteHelper = new PaletteHelper();
		private _Style _style = new _Style();
		private ChartStyle _selectionStyle = new ChartStyle { Stroke = Brushes.Red };
		private ChartStyle _plotStyle = new ChartStyle();
		/// <summary>
		/// -1 means no point is selected.
		/// </summary>
		private int _selectedIndex = -1;
		private ChartSmoothingMode _smoothingMode;
		private IList<Brush> _customPalette;
		/// <summary>
		/// Mouse position where the tooltip was last shown; Point.Empty after it was hidden.
		/// </summary>
		private Point _ttPoint = Point.Empty;

		internal FlexChartBase()
		{
			_legend = new Legend(this);
			
			// Primes the helper with the standard colours so GetColor works before Palette is ever
			// assigned.
			_paletteHelper.Update(DorviRo.Palette.Standard);

			_header = new ChartTitle(this);
			_footer = new ChartTitle(this);
			_tooltip = new ChartToolTip(this);
			_selectionStyle.PropertyChanged += (s, e) => { Redraw(); };
			_plotStyle.PropertyChanged += (s, e) => { Redraw(); };

			// These three flags make the control paint everything itself in WM_PAINT into a back
			// buffer, skipping background erase and avoiding flicker.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		}

		/// <summary>
		/// Gets an object used to configure legend.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Legend Legend
		{
			get { return _legend; }
		}

		/// <summary>
		/// Gets or sets the color map to use for the series colors.
		/// </summary>
		[DefaultValue(DorviRo.Palette.Standard)]
		public Palette Palette
		{
			get { return _palette; }
			set
			{
				if (_palette != value)
				{
					_palette = value;
					_paletteHelper.Update(_palette);
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets an object used to configure the chart header.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ChartTitle Header
		{
			get { return _header; }
		}

		/// <summary>
		/// Gets an object used to configure the chart footer.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ChartTitle Footer
		{
			get { return _footer; }
		}

		/// <summary>
		/// Gets object used to configure chart tooltips. 
		/// </summary>
		/// <remarks>Set <see cref="C1.Win.Chart.ChartToolTip.Content"/> 
		/// to non null value to enable the tooltips.</remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ChartToolTip ToolTip
		{
			get { return _tooltip; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether series can be selected on the chart.
		/// </summary>
		[DefaultValue(ChartSelectionMode.None)]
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
		/// Gets or sets the currently selected data point.
		/// </summary>
		[DefaultValue(-1)]
		public int SelectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				if (_selectedIndex != value)
				{
					_selectedIndex = value;
					// Handlers run before the redraw and already see the new index.
					OnSelectionChanged(EventArgs.Empty);
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets an object used to configure the appearance of the selected element.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ChartStyle SelectionStyle
		{
			get { return _selectionStyle; }
		}

		/// <summary>
		/// Gets an object used to configure the appearance of the plot area style. 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ChartStyle PlotStyle
		{
			get { return _plotStyle; }
		}

		/// <summary>
		/// Gets or sets the list of predefined series colors when <see cref="Palette"/> property is set to <see cref="F:Palette.Custom"/>.
		/// </summary>
		[DefaultValue(null)]
		public IList<Brush> CustomPalette
		{
			get { return _customPalette; }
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
		/// Gets or sets whether chart markers are rendered antialiased or not.
		/// </summary>
		[DefaultValue(ChartSmoothingMode.Auto)]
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
		/// Defers drawing the chart until the <see cref="EndUpdate"/> method is called.
		/// </summary>
		public void BeginUpdate()
		{
			// Calls nest; each BeginUpdate needs a matching EndUpdate before redraws resume.
			_updating++;
		}

		/// <summary>
		/// Resumes painting the chart after painting is suspended by the <see cref="BeginUpdate"/> method.
		/// </summary>
		public void EndUpdate()
		{
			// Extra EndUpdate calls never push the counter below zero.
			if (_updating > 0)
			{
				_updating--;
			}

			// Repaints once when the outermost update ends, and also on an unmatched EndUpdate.
			if (_updating == 0)
			{
				Invalidate();
			}
		}

		/// <summary>
		/// Occurs before the <see cref="FlexChartBase"/> element information is rendered.
		/// </summary>
		public event EventHandler<RenderEventArgs> Rendering;

		/// <summary>
		/// Occurs after the <see cref="FlexChartBase"/> element information is rendered.
		/// </summary>
		public event EventHandler<RenderEventArgs> Rendered;

		/// <summary>
		/// Occurs when a series is selected on the chart.
		/// </summary>
		public event EventHandler SelectionChanged;

		#region IChartBase

		ILegend IChartBase.Legend
		{
			get { return _legend; }
		}

		string IChartBase.Header
		{
			get { return Header.Content; }
			set { Header.Content = value; }
		}

		string IChartBase.Footer
		{
			get { return Footer.Content; }
			set { Footer.Content = value; }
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
			return new _Margin
			{
				Left = Margin.Left,
				Top = Margin.Top,
				Right = Margin.Right,
				Bottom = Margin.Bottom
			};
		}

		/// <summary>
		/// Gets an <see cref="_Style"/> object for the chart element.
		/// </summary>
		/// <param name="name">Name of the style to retrieve.</param>
		/// <returns>The <see cref="_Style"/> object for the chart element.</returns>
		protected virtual _Style GetStyle(string name)
		{
			// The same _Style instance is returned on every call and refreshed from Font,
			// BackColor and ForeColor each time, so callers share it.
			if (name == null)
			{
				// chart style:
				_style.Font = Font;
				_style.Fill = BackColor.ToArgb();
				_style.Stroke = ForeColor.ToArgb();
				return _style;
			}
			else if (name == "Selected")
			{
				return new _Style
				{
					Fill = SelectionStyle.Fill,
					Stroke = SelectionStyle.Stroke,
					StrokeThickness = SelectionStyle.StrokeWidth
				};
			}
			else if (name == "Header")
			{
				var style = Header.Style.ToStyle();
				// Left maps to 0 and Center to 1; any other alignment maps to 2. SetStyle applies
				// the inverse mapping.
				style.HAlign = Header.HorizontalAlignment == HorizontalAlignment.Left ? 0 : Header.HorizontalAlignment == HorizontalAlignment.Center ? 1 : 2;
				return style;
			}
			else if (name == "Footer")
			{
				var style = Footer.Style.ToStyle();
				style.HAlign = Footer.HorizontalAlignment == HorizontalAlignment.Left ? 0 : Footer.HorizontalAlignment == HorizontalAlignment.Center ? 1 : 2;
				return style;
			}
			else if (name == "HeaderBorder")
			{
				// With the border off this falls through to null, the same result as an unknown
				// name.
				if (Header.Border)
				{
					return Header.BorderStyle.ToStyle();
				}
			}
			else if (name == "FooterBorder")
			{
				if (Footer.Border)
				{
					return Footer.BorderStyle.ToStyle();
				}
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

		object IPalette.GetColor(int i)
		{
			// The custom list is used only when Palette is Custom and the list has entries.
			// Indexes wrap: with 3 brushes, series 4 gets brush 1.
			if (Palette == DorviRo.Palette.Custom && _customPalette != null && _customPalette.Count > 0)
			{
				return _customPalette[i % _customPalette.Count];
			}
			else
			{
				return _paletteHelper.GetColor(i);
			}
		}

		void IChartBase.OnRendering(IRenderEngine engine, double w, double h)
		{
			// The handler is copied to a local first, so a concurrent unsubscribe cannot null it
			// between the check and the call.
			var e = Rendering;
			if (e != null)
			{
				e(this, new RenderEventArgs(engine));
			}
		}

		void IChartBase.OnRendered(IRenderEngine engine, double w, double h)
		{
			var e = Rendered;
			if (e != null)
			{
				e(this, new RenderEventArgs(engine));
			}
		}
		#endregion

		// the renderer of the last layout, whose header and footer rectangles the titles report
		internal virtual ChartRendererBase Renderer
		{
			get { return null; }
		}

		internal virtual LegendRenderer CreateLegendRenderer(ILegend legend)
		{
			return new LegendRenderer(this, legend);
		}

		void IStyleProvider.SetStyle(_Style style, string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				// A null or empty name sets the control colours from ARGB integers.
				BackColor = Color.FromArgb((int)style.Fill);
				ForeColor = Color.FromArgb((int)style.Stroke);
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
				// A null style turns the border off and resets its style to empty values.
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

		internal virtual void ShowAboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
		}

		/// <summary>
		/// Redraw requests are dropped during BeginUpdate/EndUpdate; EndUpdate repaints once at the
		/// end.
		/// </summary>
		internal void Redraw()
		{
			if (_updating == 0)
			{
				Invalidate();
			}
		}

		/// <summary>
		/// Raises the <see cref="SelectionChanged"/> event.
		/// </summary>
		protected void OnSelectionChanged(EventArgs e)
		{
			var ev = SelectionChanged;
			if (ev != null)
			{
				ev(this, e);
			}
		}

		/// <summary>
		/// Return the required size of the control.
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				// Initial size, 400 by 300 pixels, when the control is created without an explicit
				// size.
				return new Size(400, 300);
			}
		}

		/// <summary>
		/// Processes mouse movements to raise events for the mouse-enter and mouse-leave mouse events.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// tooltip
			if (!string.IsNullOrEmpty(ToolTip.Content))
			{
				var pt = new Point(e.X, e.Y);
				var hti = HitTest(pt);

				// Only an actual data point within the threshold shows a tooltip; anything else
				// hides it.
				if (hti != null && hti.Distance < HitTestThreshold && hti.PointIndex >= 0)
				{
					var text = GetContent(hti, ToolTip.Content);

					// Re-showing only when the mouse has moved avoids repeated Show calls for the
					// same position.
					if (_ttPoint != pt)
					{
						int height = 0, width = 0;
						if (!ToolTip.IsBalloon)
						{
							// Balloon tooltips position themselves, so size is measured only for
							// the plain style. Text 15 px tall with a 13 px title gives 15+9+12+13
							// = 49.
							var size = TextRenderer.MeasureText(text, SystemFonts.DefaultFont);
							height = size.Height + 9;
							width = size.Width;
							if (!string.IsNullOrEmpty(ToolTip.ToolTipTitle))
							{
								var titleSize = TextRenderer.MeasureText(ToolTip.ToolTipTitle, SystemFonts.DefaultFont);
								height += 12 + titleSize.Height;
								width = Math.Max(titleSize.Width, width);
							}
						}

						// Keeps the tip inside the right edge: with Width 400, x 350 and width 80,
						// x becomes 320.
						int x = e.X + 1;
						if (x + width >= Width)
						{
							x -= x + width - Width;
						}
						// Places the tip above the cursor, clamped to the top edge.
						int y = Math.Max(0, e.Y - height);

						if (ToolTip.IsBalloon)
						{
							ToolTip.SetToolTip(this, text);
						}
						else
						{
							ToolTip.Show(text, this, x, y);
						}
						_ttPoint = pt;
					}
				}
				else
				{
					// Resetting the last position makes the next hit show the tooltip again, even
					// at the same point.
					ToolTip.Hide(this);
					_ttPoint = Point.Empty;
				}
			}
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
		}

		/// <summary>
		/// Performs hit testing.
		/// </summary>
		/// <param name="pt">The point in question</param>
		/// <returns>The <see cref="HitTestInfo"/> object</returns>
		public abstract HitTestInfo HitTest(Point pt);

		/// <summary>
		/// Returns the text content from the specified <see cref="HitTestInfo"/>.
		/// </summary>
		/// <param name="hti">The HitTestInfo</param>
		/// <param name="template">A string containing valid placeholder names.</param>
		/// <returns>Text content according to the template.</returns>
		protected virtual string GetContent(HitTestInfo hti, string template)
		{
			// Fills the template's placeholders from the hit point's data.
			var k = new Keywords(hti);
			return k.Replace(template);
		}
		#region IBrushConverter
		string IBrushConverter.Convert(object brush)
		{
			if (brush is int)
			{
				// Formats as at least four hex digits; an ARGB value such as opaque red gives
				// "FFFF0000".
				return string.Format("{0:X4}", (int)brush);
			}
			else if (brush is SolidBrush)
			{
				return string.Format("{0:X4}", ((SolidBrush)brush).Color.ToArgb());
			}
			return null;
		}

		object IBrushConverter.ConvertBack(string s)
		{
			throw new NotImplementedException();
		}
		#endregion
	}
}
