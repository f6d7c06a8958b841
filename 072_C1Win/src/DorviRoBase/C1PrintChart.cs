using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using C1.Win.DorviRoBase;
using C1.C1PrintDocument;
using C1.C1PrintDocument.DocEngine.Src;
using C1.C1PrintDocument.ControlPrinters;


namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Control adapter for DorviRo control (printing)
	/// </summary>
	public class C1PrintChart : IC1ControlPrinter
	{
		internal baseChart chart = null;
		
		public C1PrintChart(baseChart chart)
		{
			this.chart = chart;
			// Size changes on the chart raise both WidthChanged and HeightChanged so the document
			// can lay out again.
			this.chart.SizeChanged += new EventHandler(chart_SizeChanged);
		}


		public void Initialize(ControlPrintInfoBase info)
		{

		}


		/// <summary>
		/// Gets the minimal width of the control measured in millimeters
		/// </summary>
		public double WidthMm
		{
			get
			{
				int cx = chart.Size.Width;
				// The control size in screen pixels, given in millimetres as its minimal printed
				// size.
				return LengthUnit.Convert(cx, LengthUnit.Units.Pixel, LengthUnit.Units.mm);
			}
		}


		/// <summary>
		/// Gets the minimal height of the control measured in millimeters
		/// </summary>
		public double HeightMm
		{
			get
			{
				int cy = chart.Size.Height;
				return LengthUnit.Convert(cy, LengthUnit.Units.Pixel,  LengthUnit.Units.mm);
			}
		}

		public event EventHandler WidthChanged;
		protected virtual void OnWidthChanged()
		{
			if (WidthChanged != null)
				WidthChanged(this, new EventArgs());
		}


		public event EventHandler HeightChanged;
		protected virtual void OnHeightChanged()
		{
			if (HeightChanged != null)
				HeightChanged(this, new EventArgs());
		}

		private void chart_SizeChanged(object sender, EventArgs e)
		{
			OnWidthChanged();
			OnHeightChanged();
		}

		/// <summary>
		/// Generates the whole chart as a single image in one portion.
		/// </summary>
		public void GeneratePortion(
			bool generateAll, 
			double availableHeightMm, double availableWidthMm,
			out double generatedHeightMm, out double generatedWidthMm,
			out IDrawel drawel, out bool finished)
		{
			// Available space goes from millimetres to pixels; GenerateImage scales the chart into
			// it.
			m_availableHeight = (int)Math.Round(LengthUnit.Convert(
				(float)availableHeightMm, LengthUnit.Units.mm, LengthUnit.Units.Pixel));
			m_availableWidth = (int)Math.Round(LengthUnit.Convert(
				(float)availableWidthMm, LengthUnit.Units.mm, LengthUnit.Units.Pixel));
			m_generatedHeight = 0;
			m_generatedWidth = 0;

			// The drawel comes back through "as", so a null here fails on the next line.
			IDrawelArea area = PrintAsmbProxy.NewDrawel(typeof(IDrawelArea)) as IDrawelArea;
			area.Width = "100%parent";

			GenerateChart(area);

			drawel = area;

			// this call will generate the whole control into image.
			finished = true;

			// Set output vars
			// 
			generatedHeightMm = LengthUnit.Convert(
				(float)m_generatedHeight, LengthUnit.Units.Pixel, LengthUnit.Units.mm);

			generatedWidthMm = LengthUnit.Convert(
				(float)m_generatedWidth, LengthUnit.Units.Pixel, LengthUnit.Units.mm);
		}



		private void GenerateChart(IDrawelArea area)
		{
			area.Font = chart.Font;
			area.Stack = "block,ttb";
			GenerateImage(area);
		}

		private int m_availableHeight = 0;
		private int m_availableWidth = 0;
		private int m_generatedHeight = 0;
		private int m_generatedWidth = 0;


		/// <summary>
		/// Picks the scaling rule in GenerateImage; LayerB fits the chart into the space while
		/// keeping its aspect ratio.
		/// </summary>
		private ChartLayer m_printSizeType = ChartLayer.LayerB;


		private void GenerateImage(IDrawelArea area)
		{
			// X and Y ratios for image scaling.
			//
			float ratioY = 1;
			float ratioX = 1;

			// Init these variables by current size
			//
			int cx = m_availableWidth;
			int cy = m_availableHeight;

			// Using current print size type recalculate width and height.
			//
			switch (m_printSizeType)
			{
				case ChartLayer.LayerA:
					{
						// LayerA keeps the chart at its own size when it fits; if not, the image
						// fills the whole available area.
						if (chart.Size.Width <= cx && chart.Size.Height <= cy)
						{
							cy = chart.Size.Height;
							cx = chart.Size.Width;
						}
						break;
					}
				case ChartLayer.LayerB:
					{
						// Calculate ratio for Width and Height
						//
						ratioX = (cx * 1.0F) / chart.Size.Width;
						// E.g. a 400x300 chart in 200x200 gives 0.5 and 0.667; the smaller one
						// gives 200x150.
						ratioY = (cy * 1.0F) / chart.Size.Height;

						// Use minimal ratio for rsult
						//
						if (ratioX < ratioY)
							ratioY = ratioX;
						else
							ratioX = ratioY;

						break;
					}
				// LayerC matches the available height and LayerE the available width, so the other
				// side may be larger than the space.
				case ChartLayer.LayerC:
					{
						ratioY = (cy * 1.0F) / chart.Size.Height;
						ratioX = ratioY;
						break;
					}
				case ChartLayer.LayerE:
					{
						ratioX = (cx * 1.0F) / chart.Size.Width;
						ratioY = ratioX;
						break;
					}
				case ChartLayer.LayerD:
					{
						// LayerD stretches each axis on its own, so the aspect ratio may change.
						ratioX = (cx * 1.0F) / chart.Size.Width;
						ratioY = (cy * 1.0F) / chart.Size.Height;
						break;
					}
				default:
					{
						break;
					}
			}

			// Recalculate width and height only if somethind was changed
			//
			if (ratioX != 1 || ratioY != 1)
			{
				cx = (int)(ratioX * chart.Size.Width);
				cy = (int)(ratioY * chart.Size.Height);
			}

			// Generating image
			//
			Size imgSz = new Size(cx, cy);
			// A copy of the rendered image is made; the rendered image is not disposed here. It is
			// drawn straight into a bitmap: a metafile (RenderImage) stays empty where GDI+ records
			// none (libgdiplus), and the copy is a bitmap either way.
			Bitmap bmp = new Bitmap(chart.RenderImageFormat(System.Drawing.Imaging.ImageFormat.Png, imgSz));

			// Adding image drawel to the area
			//
			System.Drawing.GraphicsUnit unit = System.Drawing.GraphicsUnit.Pixel;
			System.Drawing.RectangleF rect = bmp.GetBounds(ref unit);
			IDrawelImage image = PrintAsmbProxy.NewDrawel(typeof(IDrawelImage)) as IDrawelImage;
			image.Image = bmp;
			image.Height = rect.Height.ToString() + LengthUnit.Units.Pixel;
			image.Width = rect.Width.ToString() + LengthUnit.Units.Pixel;

			// Height adds up while width is overwritten; with one image per portion both match the
			// image size.
			m_generatedHeight += (int)rect.Height;
			m_generatedWidth = (int)rect.Width;

			// Fit scales the image to its cell; it sits at the near edge horizontally and centred
			// vertically.
			image.ImageAlign = new C1.C1PrintDocument.Util.C1DImageAlign();
			image.ImageAlign.Fit = true;
			image.ImageAlign.AlignHorz = C1.C1PrintDocument.DocEngine.Src.Names.ImageAlignment.left;
			image.ImageAlign.AlignVert = C1.C1PrintDocument.DocEngine.Src.Names.ImageAlignment.center;

			area.AppendChild(image);
		}
	}
}
