/*
 * Turns a chart into print-document content. GeneratePortion converts the available page area from
 * millimetres to pixels and creates a full-width area. SetStyleDefaults then gives that area the
 * chart font and block stacking, and calls AddContent, which renders the chart to a bitmap at a
 * size chosen by the scale mode and appends it as an image. The rendered size is reported back in
 * millimetres, and the whole chart is always emitted in one portion. The _preHeight,
 * _availableWidth, _curHeight and _curWidth fields carry values from GeneratePortion into
 * AddContent, so AddContent relies on GeneratePortion having set them first. The chart's
 * SizeChanged event is forwarded as both WidthChanged and HeightChanged.
 */
namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// PrintChart class adds a chart to print document.
	/// </summary>
	public class C1PrintChart : C1.C1PrintDocument.ControlPrinters.IC1ControlPrinter
	{
		internal baseChart chart;
		private int _preHeight;
		private int _availableWidth;
		private int _curHeight;
		private int _curWidth;
		private System.EventHandler widthChanged;
		private System.EventHandler heightChanged;
        /// <summary>
        /// Starts as Fit, which scales the chart by one common ratio so its aspect is kept within
        /// the available area.
        /// </summary>
        private ScaleMode m_paintMode = ScaleMode.Fit;
		public C1PrintChart(baseChart chart)
		{
			this.chart = chart;
			// Any chart resize therefore raises both WidthChanged and HeightChanged, because
			// chart_SizeChanged calls both raisers.
			this.chart.SizeChanged +=new System.EventHandler(chart_SizeChanged);
		}
		#region IC1ControlPrinter Members
		public void Initialize(C1.C1PrintDocument.ControlPrinters.ControlPrintInfoBase info)
		{
		}
		public void GeneratePortion(bool generateAll, double availableHeightMm, double availableWidthMm,out double generatedHeightMm, out double generatedWidthMm, out C1.C1PrintDocument.DocEngine.Src.IDrawel drawel, out bool finished)
		{
			// The rounded pixel height becomes the height limit that AddContent scales against;
			// the width on the next line plays the same role.
			_preHeight = (int)System.Math.Round(C1.C1PrintDocument.DocEngine.Src.LengthUnit.Convert((float)availableHeightMm, C1.C1PrintDocument.DocEngine.Src.LengthUnit.Units.mm, C1.C1PrintDocument.DocEngine.Src.LengthUnit.Units.Pixels));
			_availableWidth = (int)System.Math.Round(C1.C1PrintDocument.DocEngine.Src.LengthUnit.Convert((float)availableWidthMm, C1.C1PrintDocument.DocEngine.Src.LengthUnit.Units.mm, C1.C1PrintDocument.DocEngine.Src.LengthUnit.Units.Pixels));
			// Reset before building, because AddContent adds to _curHeight and the reported sizes
			// must cover only this call.
			_curHeight = 0;
			_curWidth = 0;
			C1.C1PrintDocument.DocEngine.Src.IDrawelArea dr = C1.C1PrintDocument.PrintAsmbProxy.NewDrawel(typeof(C1.C1PrintDocument.DocEngine.Src.IDrawelArea)) as C1.C1PrintDocument.DocEngine.Src.IDrawelArea;
			dr.Width = "100%parent";
			// This call builds the chart image through AddContent, so it must come after the pixel
			// limits are stored above.
			SetStyleDefaults(dr);
			drawel = dr;
			// The chart is never split across pages; generateAll is not consulted.
			finished = true;
			// These values come from the bitmap bounds that AddContent recorded, converted back
			// from pixels to millimetres.
			generatedHeightMm = C1.C1PrintDocument.DocEngine.Src.LengthUnit.Convert((float)_curHeight, C1.C1PrintDocument.DocEngine.Src.LengthUnit.Units.Pixels, C1.C1PrintDocument.DocEngine.Src.LengthUnit.Units.mm);
			generatedWidthMm = C1.C1PrintDocument.DocEngine.Src.LengthUnit.Convert((float)_curWidth, C1.C1PrintDocument.DocEngine.Src.LengthUnit.Units.Pixels, C1.C1PrintDocument.DocEngine.Src.LengthUnit.Units.mm);
		}
		public double WidthMm
		{
			get 
			{
				int iwidth = chart.Size.Width;
				return C1.C1PrintDocument.DocEngine.Src.LengthUnit.Convert(iwidth, C1.C1PrintDocument.DocEngine.Src.LengthUnit.Units.Pixels, C1.C1PrintDocument.DocEngine.Src.LengthUnit.Units.mm);
			}
		}
		public double HeightMm
		{
			get 
			{
				int iheight = chart.Size.Height;
				return C1.C1PrintDocument.DocEngine.Src.LengthUnit.Convert(iheight, C1.C1PrintDocument.DocEngine.Src.LengthUnit.Units.Pixels, C1.C1PrintDocument.DocEngine.Src.LengthUnit.Units.mm);
			}
		}
		/// <summary>
		/// Occurs when WidthMm property is changed.
		/// </summary>
		public event System.EventHandler WidthChanged { add { widthChanged += value; } remove { widthChanged -= value; } }
		/// <summary>
		/// Raises WitdhChanged event.
		/// </summary>
		protected virtual void OnWidthChanged()
		{
			// The event is raised only when a handler is attached.
			if(widthChanged != null)
				widthChanged(this, new System.EventArgs());
		}
		/// <summary>
		/// Occurs when HeightMm property is changed.
		/// </summary>
		public event System.EventHandler HeightChanged { add { heightChanged += value; } remove { heightChanged -= value; } }
		/// <summary>
		/// Raises HeightChanged event.
		/// </summary>
		protected virtual void OnHeightChanged()
		{
			if(heightChanged != null)
				heightChanged(this, new System.EventArgs());
		}
		#endregion
		#region Implementation
		private void chart_SizeChanged(object sender, System.EventArgs e)
		{
			OnWidthChanged();
			OnHeightChanged();
		}
		private void SetStyleDefaults(C1.C1PrintDocument.DocEngine.Src.IDrawelArea ida)
		{ 
			//Set chart style as a default for composite chart and all chart elements.
			ida.Font = chart.Font;
			// The stacking is given as a string that casts to Stacking: block flow, top to bottom.
			ida.Stack = (C1.C1PrintDocument.DocEngine.Src.Stacking)"block,ttb";
			AddContent(ida);
		}

		private void AddContent(C1.C1PrintDocument.DocEngine.Src.IDrawelArea ida)
		{
			float xratio = 1, yratio = 1;
			int maxheight = _preHeight;
			int maxwidth = _availableWidth;
			// The switch picks the target pixel size. Fit example: a chart of 800x600 with 400x600
			// available gives xratio 0.5 and yratio 1.0; both become 0.5, so the target is
			// 400x300.
			switch (m_paintMode)
			{ 
				case ScaleMode.Actual:
					{
						// If the chart fits, its own size is used; otherwise the ratios stay 1 and
						// the target remains the full available area.
						if (chart.Size.Width <= maxwidth && chart.Size.Height <= maxheight)
						{
							maxheight = chart.Size.Height;
							maxwidth = chart.Size.Width;
						}
					}
					break;
				case ScaleMode.Fit:
					{
						xratio = (maxwidth * 1f) / chart.Size.Width;
						yratio = (maxheight * 1f) / chart.Size.Height;
						if (xratio < yratio)
							yratio = xratio;
						else
							xratio = yratio;
					}
					break;
				case ScaleMode.FitHeight:
					{
						yratio = (maxheight * 1f) / chart.Size.Height;
						xratio = yratio;
					}
					break;
				// The ratios are independent here, so the image fills the area exactly and the
				// aspect can change.
				case ScaleMode.Stretch:
					{
						xratio = (maxwidth * 1f) / chart.Size.Width;
						yratio = (maxheight * 1f) / chart.Size.Height;
					}
					break;
				case ScaleMode.FitWidth:
					{
						xratio = (maxwidth * 1f) / chart.Size.Width;
						yratio = xratio;
					}
					break;
			}
			// The target is recomputed from the chart size only when a ratio differs from 1;
			// otherwise it keeps what the switch left.
			if (xratio != 1 || yratio != 1)
			{
				// The cast truncates, so 0.5 * 801 = 400.5 gives 400.
				maxwidth = (int)(xratio * chart.Size.Width);
				maxheight = (int)(yratio * chart.Size.Height);
			}
			System.Drawing.Size sz = new System.Drawing.Size(maxwidth, maxheight);
			System.Drawing.Bitmap bm = new System.Drawing.Bitmap(chart._getImage(sz));
			System.Drawing.GraphicsUnit gu = System.Drawing.GraphicsUnit.Pixel;
			// The bitmap's pixel bounds give the size actually rendered, which is what gets laid
			// out and reported.
			System.Drawing.RectangleF rect = bm.GetBounds(ref gu);
			C1.C1PrintDocument.DocEngine.Src.IDrawelImage dr = (C1.C1PrintDocument.DocEngine.Src.IDrawelImage)
				C1.C1PrintDocument.PrintAsmbProxy.NewDrawel(typeof(C1.C1PrintDocument.DocEngine.Src.IDrawelImage));
			dr.Image = bm;
			// The size strings are the number followed directly by the unit name.
			dr.Height = rect.Height.ToString() + C1.C1PrintDocument.DocEngine.Src.LengthUnit.Units.Pixels.ToString();
			dr.Width = rect.Width.ToString() + C1.C1PrintDocument.DocEngine.Src.LengthUnit.Units.Pixels.ToString();
			// Height accumulates across appended images, while width holds only the last image's
			// width.
			_curHeight += (int)rect.Height;
			_curWidth = (int)rect.Width;
            dr.ImageAlign = new C1.C1PrintDocument.DocEngine.Src.C1DImageAlign();
			// The image is fitted into its box and anchored at the top-left.
			dr.ImageAlign.Fit = true;
			dr.ImageAlign.AlignHorz = C1.C1PrintDocument.DocEngine.Src.Names.ImageAlignment.Left;
			dr.ImageAlign.AlignVert = C1.C1PrintDocument.DocEngine.Src.Names.ImageAlignment.Top;
			ida.AppendChild(dr);
		}
		#endregion
	}
}
