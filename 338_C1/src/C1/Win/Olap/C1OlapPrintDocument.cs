using System;
using System.Drawing;
using System.Drawing.Printing;
using C1.Win.BrateTra;
using C1.Win.Olap.Localization;
using System.Xml;
using System.Globalization;
using System.IO;
using C1.Win.Olap.Design;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.Olap
{
	/// <summary>
	/// You can use the <see cref="C1OlapPrintDocument"/> class to print Olap views, grids or charts. 
	/// </summary>
	/// <remarks>
	/// <para>The <see cref="C1OlapPrintDocument"/> prints the grid, the chart and the raw data of an Olap view.</para>
	/// </remarks>
	[ToolboxBitmap(typeof(C1.Win.Olap.C1OlapPrintDocument), "C1OlapPrintDocument.png")]
	[Designer(typeof(C1OlapPrintDocumentDesigner))]
	public class C1OlapPrintDocument : PrintDocument
	{
		#region Fields (17)
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowAboutBox() { C1.Util.Licensing.ProviderInfo.ShowAboutBox(this); }


        private C1OlapGrid   _olapGrid;
		private C1OlapChart  _olapChart;
		private C1.Win.BrateTra.BrateTra   _rawDataGrid;

		private string		 _headerText;
		private string       _footerText;
		private Font		 _headerFont;
		private Font		 _footerFont;
		private bool		 _headerSeparator;
		private bool		 _footerSeparator;
		private int			 _page;
		private bool		 _chartFillsPage;
		private bool		 _chartShown;
		private bool		 _gridShown;
		private bool		 _rawDataShown;
		private bool		 _getGridNext;
		private GridPager _gridHelper;
		private GridPager _rawDataHelper;

		#endregion Fields
		public C1OlapPrintDocument() : this(null) { }
		private PrintGridFlags _gridFlags = PrintGridFlags.FitToPageWidth;
		private PrintGridFlags _rawDataFlags = PrintGridFlags.FitToPageWidth;
		/// <summary>
		/// Creates a new instance of the <see cref="C1OlapPrintDocument"/> with a specified OlapPage.
		/// </summary>
		/// <param name="page">The C1OlapPage.</param>
		public C1OlapPrintDocument(C1OlapPage page)
		{
			DocumentName = Properties.Resources.DefaultDocumentName;
			HeaderText = Properties.Resources.DefaultHeader;
			HeaderFont = FooterFont = new Font("Arial", 9);
			HeaderSeparator = true;
			FooterText = String.Empty;
			ShowGrid = true;
			ShowChart = true;
			ChartFillsPage = true;
			if (page != null)
			{
				OlapGrid = page.OlapGrid;
				OlapChart = page.OlapChart;
				RawDataGrid = page.RawDataGrid;
			}
		} // C1OlapPrintDocument
		/// <summary>
		/// Gets or sets the C1OlapGrid used to create the report.
		/// </summary>
		[C1Description("C1OlapPrintDocument.OlapGrid", "Gets or sets the C1OlapGrid used to create the report.")]
		[DefaultValue(null)]
		public C1OlapGrid OlapGrid 
		{
			get { return _olapGrid; }
			set { _olapGrid = value; }
		} // OlapGrid
		/// <summary>
		/// Gets or sets whether the Olap data is included in the report.
		/// </summary>
		[C1Description("C1OlapPrintDocument.ShowGrid", "Gets or sets whether the Olap data is included in the report.")]
		[DefaultValue(true)]
		public bool ShowGrid
		{
			get { return _gridShown; }
			set { _gridShown = value; }
		} // ShowGrid
		/// <summary>
		/// Gets or sets options used to render the Olap data in the report.
		/// </summary>
		/// <remarks>
		/// You can combine more values using the OR operator |.
		/// </remarks>
		[C1Description("C1OlapPrintDocument.GridOptions", "Gets or sets options used to render the Olap data in the report.")]
		[DefaultValue(PrintGridFlags.FitToPageWidth)]
		public PrintGridFlags GridOptions
		{
			get { return _gridFlags; }
			set { _gridFlags = value; }
		} // GridOptions
		/// <summary>
		/// Gets or sets the chart that is included in the report.
		/// </summary>
		[C1Description("C1OlapPrintDocument.OlapChart", "Gets or sets the chart that is included in the report.")]
		[DefaultValue(null)]
		public C1OlapChart OlapChart
		{
			get { return _olapChart; }
			set { _olapChart = value; }
		} // OlapChart
		/// <summary>
		/// Gets or sets whether the chart fills the page or keeps its aspect ratio.
		/// </summary>
		[C1Description("C1OlapPrintDocument.ChartFillsPage", "Gets or sets whether the chart fills the page or keeps its aspect ratio.")]
		[DefaultValue(true)]
		public bool ChartFillsPage
		{
			get { return _chartFillsPage; }
			set { _chartFillsPage = value; }
		} // ChartFillsPage
		/// <summary>
		/// Gets or sets whether the chart is included in the report.
		/// </summary>
		[C1Description("C1OlapPrintDocument.ShowChart", "Gets or sets whether the chart is included in the report.")]
		[DefaultValue(true)]
		public bool ShowChart
		{
			get { return _chartShown; }
			set { _chartShown = value; }
		}
		/// <summary>
		/// Gets or sets the grid that contains the raw data for the report. 
		/// </summary>
		[C1Description("C1OlapPrintDocument.RawDataGrid", "Gets or sets the grid that contains the raw data for the report.")]
		[DefaultValue(null)]
		public C1.Win.BrateTra.BrateTra RawDataGrid
		{
			get { return _rawDataGrid; }
			set { _rawDataGrid = value; }
		} // RawDataGrid
		/// <summary>
		/// Gets or sets options used to render the raw data in the report.
		/// </summary>
		/// <remarks>
		/// You can combine more values using the OR operator |.
		/// </remarks>
		[C1Description("C1OlapPrintDocument.RawDataOptions", "Gets or sets options used to render the raw data in the report.")]
		[DefaultValue(PrintGridFlags.FitToPageWidth)]
		public PrintGridFlags RawDataOptions
		{
			get { return _rawDataFlags; }
			set { _rawDataFlags = value; }
		} // RawDataOptions
		/// <summary>
		/// Gets or sets whether the raw data should be included in the report.
		/// </summary>
		[C1Description("C1OlapPrintDocument.ShowRawData", "Gets or sets whether the raw data should be included in the report.")]
		[DefaultValue(false)]
		public bool ShowRawData
		{
			get { return _rawDataShown; }
			set { _rawDataShown = value; }
		} // ShowRawData
		/// <summary>
		/// Gets the OlapEngine for the report.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public C1.Olap.C1OlapEngine OlapEngine
		{
			get 
			{
				if (OlapGrid != null && OlapGrid.DataSource != null)
					return OlapGrid.DataSource.OlapEngine;
				else if (OlapChart != null && OlapChart.DataSource != null)
					return OlapChart.DataSource.OlapEngine;
				else return null;
			}
		}
		/// <summary>
		/// Gets or sets the string used as a report header.
		/// </summary>
		[C1Description("C1OlapPrintDocument.HeaderText", "Gets or sets the string used as a report header.")]
		[DefaultValue("&[ViewTitle]\t&[Date]\tPage &[Page]")]
		public string HeaderText
		{
			get { return _headerText; }
			set { _headerText = value; }
		} // HeaderText
		/// <summary>
		/// Gets or sets whether a separator is drawn below the header.
		/// </summary>
		[C1Description("C1OlapPrintDocument.HeaderSeparator", "Gets or sets whether a separator is drawn below the header.")]
		[DefaultValue(true)]
		public bool HeaderSeparator
		{
			get { return _headerSeparator; }
			set { _headerSeparator = value; }
		}
		/// <summary>
		/// Gets or sets the font used to render the report header.
		/// </summary>
		[C1Description("C1OlapPrintDocument.HeaderFont", "Gets or sets the font used to render the report header.")]
		[DefaultValue(typeof(Font), "Arial, 9")]
		public Font HeaderFont
		{
			get { return _headerFont; }
			set { _headerFont = value; }
		} // HeaderFont
		/// <summary>
		/// Gets or sets the string used as a report footer.
		/// </summary>
		[C1Description("C1OlapPrintDocument.FooterText", "Gets or sets the string used as a report footer.")]
		[DefaultValue("")]
		public string FooterText
		{
			get { return _footerText; }
			set { _footerText = value; }
		} // FooterText
		/// <summary>
		/// Gets or sets whether a separator is drawn above the footer.
		/// </summary>
		[C1Description("C1OlapPrintDocument.FooterSeparator", "Gets or sets whether a separator is drawn above the footer.")]
		[DefaultValue(false)]
		public bool FooterSeparator
		{
			get { return _footerSeparator; }
			set { _footerSeparator = value; }
		} // FooterSeparator
		/// <summary>
		/// Gets or sets the font used to render the report footer.
		/// </summary>
		[C1Description("C1OlapPrintDocument.FooterFont", "Gets or sets the font used to render the report footer.")]
		[DefaultValue(typeof(Font), "Arial, 9")]
		public Font FooterFont
		{
			get { return _footerFont; }
			set { _footerFont = value; }
		} // FooterFont
		/// <summary>
		/// Gets the current page number.
		/// </summary>
		/// <returns>Returns the current page number.</returns>
		public int GetCurrentPage()
		{
			return _page;
		} // GetCurrentPage
		/// <summary>
		/// Gets the current view title.
		/// </summary>
		/// <returns>Returns the current view title.</returns>
		public string GetViewTitle()
		{
			if (this.OlapEngine == null)
				return string.Empty;
			else
				return OlapEngine.GetViewTitle(Properties.Resources.TitleBy, Properties.Resources.TitleAnd);
		}
		/// <summary>
		/// Shows the appropriate user interface (UI) for the <see cref="C1OlapPrintDocument"/>. 
		/// </summary>
		/// <returns>One of the <see cref="DialogResult"/> values.</returns>
		public DialogResult ShowOptions()
		{
			using (PrintDocumentOptions dlg = new PrintDocumentOptions())
			{
				dlg.Document = this;
				return dlg.ShowDialog();
			}
		}
		/// <summary>
		/// Writes all <see cref="C1OlapPrintDocument"/> properties into a stream.
		/// </summary>
		/// <param name="xw">The stream where properties will be written to.</param>
		public void WriteXml(XmlWriter xw)
		{
			xw.WriteStartElement("C1OlapPrintDocument");
			WriteStringSettings(xw, "Header", HeaderText, HeaderFont, HeaderSeparator);
			WriteStringSettings(xw, "Footer", FooterText, FooterFont, FooterSeparator);
			xw.WriteStartElement("Grid");
			xw.WriteAttributeString("ShowGrid", ShowGrid.ToString());
			xw.WriteAttributeString("GridOptions", ((int)GridOptions).ToString());
			xw.WriteEndElement();
			xw.WriteStartElement("Chart");
			xw.WriteAttributeString("ShowChart", ShowChart.ToString());
			xw.WriteAttributeString("ChartFillsPage", ChartFillsPage.ToString());
			xw.WriteEndElement();
			xw.WriteStartElement("RawData");
			xw.WriteAttributeString("ShowRawData", ShowRawData.ToString());
			xw.WriteAttributeString("RawDataOptions", ((int)RawDataOptions).ToString());
			xw.WriteEndElement();

			PageSettings ps = this.DefaultPageSettings;
			Margins m = ps.Margins;
			xw.WriteStartElement("PageSettings");
			xw.WriteAttributeString("Landscape", ps.Landscape.ToString());
			// The margins are written with the invariant culture so the comma-separated list reads
			// back the same way under any locale, e.g. "100,100,100,100".
			xw.WriteAttributeString("Margins", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", m.Left, m.Right, m.Top, m.Bottom));
			xw.WriteEndElement();

			xw.WriteEndElement();
		}
		/// <summary>
		/// Writes the text, separator and font settings of the header or the footer.
		/// </summary>
		/// <param name="xw">The stream where the settings are written to.</param>
		/// <param name="prefix">The element name.</param>
		/// <param name="text">The header or footer text.</param>
		/// <param name="f">The header or footer font.</param>
		/// <param name="useSeparator">Whether a separator is drawn.</param>
		private void WriteStringSettings(XmlWriter xw, string prefix, string text, Font f, bool useSeparator)
		{
			xw.WriteStartElement(prefix);
			// A null text is written as an empty attribute, so ReadXml gives back an empty string,
			// not null.
			xw.WriteAttributeString("Text", string.IsNullOrEmpty(text) ? string.Empty : text);
			xw.WriteAttributeString("Separator", useSeparator.ToString());
			if (f != null)
			{
				xw.WriteAttributeString("FontName", f.Name);
				xw.WriteAttributeString("FontSize", f.Size.ToString(CultureInfo.InvariantCulture));
				xw.WriteAttributeString("FontStyle", f.Style.ToString());
			}
			xw.WriteEndElement();
		}
		/// <summary>
		/// Writes the Xml document.
		/// </summary>
		/// <param name="path">The path.</param>
		public void WriteXml(string path)
		{
			using (FileStream fs = new FileStream(path, FileMode.Create))
			using (XmlWriter xw = XmlWriter.Create(fs, C1.Olap.C1OlapEngine.GetXmlWriterSettings()))
			WriteXml(xw);
		}
		/// <summary>
		/// Reads from a specified stream of Document properties.
		/// </summary>
		/// <param name="xr">The stream.</param>
		public void ReadXml(XmlReader xr)
		{
			// The loop reads until the reader is exhausted or the closing C1OlapPrintDocument
			// element is met, so the same reader can sit inside a larger document. The first pass
			// looks at the current node before any Read, so a reader already placed on an element
			// is handled.
			for (bool loop = false; !loop; loop = !xr.Read())
			{
				if (xr.NodeType == XmlNodeType.Element)
				{
					string elem = xr.Name;
					switch (elem)
					{
						case "Header":
							HeaderText = XmlAttributeReader.ReadStringAttribute(xr, "Text", string.Empty);
							HeaderSeparator = XmlAttributeReader.ReadBoolAttribute(xr, "Separator", false);
							// The font is read under the "Font" name, while WriteStringSettings
							// writes FontName, FontSize and FontStyle as separate attributes.
							HeaderFont = XmlAttributeReader.ReadFontAttribute(xr, "Font");
							break;
						case "Footer":
							FooterText = XmlAttributeReader.ReadStringAttribute(xr, "Text", string.Empty);
							FooterSeparator = XmlAttributeReader.ReadBoolAttribute(xr, "Separator", false);
							FooterFont = XmlAttributeReader.ReadFontAttribute(xr, "Font");
							break;
						case "Grid":
							ShowGrid = XmlAttributeReader.ReadBoolAttribute(xr, "ShowGrid", true);
							GridOptions = (PrintGridFlags)XmlAttributeReader.ReadIntAttribute(xr, "GridOptions", (int)PrintGridFlags.FitToPageWidth);
							break;
						case "Chart":
							ShowChart = XmlAttributeReader.ReadBoolAttribute(xr, "ShowChart", true);
							ChartFillsPage = XmlAttributeReader.ReadBoolAttribute(xr, "ChartFillsPage", true);
							break;
						case "RawData":
							ShowRawData = XmlAttributeReader.ReadBoolAttribute(xr, "ShowRawData", false);
							RawDataOptions = (PrintGridFlags)XmlAttributeReader.ReadIntAttribute(xr, "RawDataOptions", (int)PrintGridFlags.FitToPageWidth);
							break;
						case "PageSettings":
							PageSettings ps = this.DefaultPageSettings;
							ps.Landscape = XmlAttributeReader.ReadBoolAttribute(xr, "Landscape", false);
							try
							{
								// A missing or malformed Margins attribute, or one with fewer than
								// four parts, throws inside this block and is swallowed, leaving
								// the current margins as they were. The order is Left, Right, Top,
								// Bottom, matching WriteXml.
								string[] tokens = XmlAttributeReader.ReadStringAttribute(xr, "Margins", (string)null).Split(',');
								ps.Margins = new Margins(int.Parse(tokens[0]), int.Parse(tokens[1]), int.Parse(tokens[2]), int.Parse(tokens[3]));
							}
							catch { }
							break;
					}
				}
				if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "C1OlapPrintDocument")
					break;
			}
		}
		/// <summary>
		/// Reads an Xml document from a specified path.
		/// </summary>
		/// <param name="path">The path.</param>
		public void ReadXml(string path)
		{
			using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
			{
				XmlReader xr = XmlReader.Create(fileStream);
				ReadXml(xr);
			}
		}
		#region Private Methods (4)

		/// <summary>
		/// This resets all pagination state so the same document can be printed or previewed more
		/// than once. The pagers are created afresh and compute their layout on their first page.
		/// </summary>
		protected override void OnBeginPrint(PrintEventArgs e)
		{
			_page = 0;
			_gridHelper = _rawDataHelper = null;
			_getGridNext = false;
			if (OlapGrid != null && ShowGrid)
			{
				_gridHelper = new GridPager(OlapGrid);
				_gridHelper.SetOptions(GridOptions);
			}
			if (RawDataGrid != null && ShowRawData)
			{
				_rawDataHelper = new GridPager(RawDataGrid);
				_rawDataHelper.SetOptions(RawDataOptions);
			}
			base.OnBeginPrint(e);
		} // OnBeginPrint

		/// <summary>
		/// Each call prints exactly one page. The pivot grid pages come first, then the chart on a
		/// page of its own, then the raw data pages. The header and footer are drawn on every page
		/// before the body.
		/// </summary>
		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			_page++;
			DrawHeader(e);
			DrawFooter(e);
			if (ShowGrid && (_gridHelper != null) && (_gridHelper.GetPageIndex() < _gridHelper.GetPageCount()))
				_gridHelper.PrintPage(e);
			else if (ShowChart && (OlapChart != null) && !_getGridNext)
			{
				Rectangle r = (ChartFillsPage) ? e.MarginBounds : CalcBounds(e, OlapChart.Size);
				OlapChart.Update();
				OlapChart.Draw(e.Graphics, r);
				// This is set even when the chart was drawn, so the chart is printed only once per
				// print job.
				_getGridNext = true;
			}
			else if (ShowRawData && (_rawDataHelper != null) && (_rawDataHelper.GetPageIndex() < _rawDataHelper.GetPageCount()))
				_rawDataHelper.PrintPage(e);
			// This must use the same conditions as the branches above. If a branch is left out
			// here, printing stops early; if one is added here with no matching branch, printing
			// never ends.
			e.HasMorePages =
				(ShowGrid && (_gridHelper != null) && (_gridHelper.GetPageIndex() < _gridHelper.GetPageCount())) ||
				(ShowChart && (OlapChart != null) && !_getGridNext) ||
				(ShowRawData && (_rawDataHelper != null) && (_rawDataHelper.GetPageIndex() < _rawDataHelper.GetPageCount()));

			base.OnPrintPage(e);
		} // OnPrintPage
		/// <summary>
		/// Calculates the boundaries of the chart that keep its aspect ratio within the page margins.
		/// </summary>
		/// <param name="e">The resolution and page settings.</param>
		/// <param name="sz">The size of the chart.</param>
		/// <returns>Returns the chart boundaries.</returns>
		Rectangle CalcBounds(PrintPageEventArgs e, Size sz)
		{
			Rectangle r = e.MarginBounds;
			// Example: an 800x400 chart within 600x800 margin bounds has an aspect ratio of 2.
			// Since 0.75 < 2, the height becomes 300, giving 600x300. A chart with zero height
			// gives an infinite ratio here.
			float ar = (float)sz.Width / sz.Height;
			if ((float)r.Width / r.Height < ar)
				r.Height = (int)(r.Width / ar);
			else
				r.Width = (int)(r.Height * ar);
			return r;
		}
		/// <summary>
		/// Implements header drawing logic using a specified resolution and page size.
		/// </summary>
		/// <param name="e">The resolution and page settings.</param>
		private void DrawHeader(PrintPageEventArgs e)
		{
			Rectangle rc = e.MarginBounds;
			rc.Y = 0; rc.Height = e.PageSettings.Margins.Top;
			int height = DrawString(e, rc, HeaderFont, HeaderText);
			if (HeaderSeparator)
			{
				// The text is vertically centred in the top margin band, so the line is drawn 2
				// units below the bottom of the text. Example: a band of 100 with text 14 high
				// gives a line at y = 43 + 14 + 2 = 59.
				rc.Y += (rc.Height - height) / 2 + height + 2;
				e.Graphics.DrawLine(Pens.Black, rc.Left, rc.Y, rc.Right, rc.Y);
			}
		} // DrawHeader
		/// <summary>
		/// Implements footer drawing logic using a specified resolution and page size.
		/// </summary>
		/// <param name="e">The resolution and page settings.</param>
		private void DrawFooter(PrintPageEventArgs e)
		{
			Rectangle rc = e.MarginBounds;
			// The footer band runs from the bottom of the margin bounds down through the bottom
			// margin.
			rc.Y = rc.Bottom; rc.Height = e.PageSettings.Margins.Bottom;
			int height = DrawString(e, rc, FooterFont, FooterText);
			if (FooterSeparator)
			{
				// The line sits 2 units above the top of the centred text. Example: a band of 100
				// with text 14 high gives an offset of 41.
				rc.Y += (rc.Height - height) / 2 - 2;
				e.Graphics.DrawLine(Pens.Black, rc.Left, rc.Y, rc.Right, rc.Y);
			}
		} // DrawFooter
		/// <summary>
		/// Draws the specified string using a specified rectangle, resolution, page size and header font.
		/// </summary>
		/// <param name="e">The resolution and page settings.</param>
		/// <param name="rc">The rectangle within which the header row is drawn.</param>
		/// <param name="font">The font used to draw the header.</param>
		/// <param name="text">The string to draw.</param>
		/// <returns>Returns the report header string height.</returns>
		private int DrawString(PrintPageEventArgs e, Rectangle rc, Font font, string text)
		{
			int height = 0;
			if (!string.IsNullOrEmpty(text))
			{
				text = text.Replace("&[Page]", GetCurrentPage().ToString());
				text = text.Replace("&[Date]", DateTime.Today.ToShortDateString());
				text = text.Replace("&[Time]", DateTime.Now.ToShortTimeString());
				text = text.Replace("&[DocName]", DocumentName);
				text = text.Replace("&[ViewTitle]", GetViewTitle());
				text = text.Replace("&[UserName]", Environment.UserName);
				// The item-count placeholders are replaced only when an engine exists; otherwise
				// they stay in the text as written.
				if (OlapEngine != null)
				{
					text = text.Replace("&[ItemCount]", OlapEngine.ItemCount.ToString());
					text = text.Replace("&[FilteredItemCount]", OlapEngine.FilteredItemCount.ToString());
				}
				// Tab-separated parts are aligned near, centre and far. Any parts beyond the third
				// are ignored.
				string[] strings = text.Split('\t');
				Graphics g = e.Graphics;
				StringFormat fmt = new StringFormat(StringFormat.GenericTypographic);
				fmt.LineAlignment = StringAlignment.Center;
				if (!string.IsNullOrEmpty(strings[0]))
				{
					fmt.Alignment = StringAlignment.Near;
					g.DrawString(strings[0], font, Brushes.Black, rc, fmt);
					height = Math.Max(height, (int)g.MeasureString(strings[0], font, rc.Width).Height);
				}
				if (strings.Length > 1 && !string.IsNullOrEmpty(strings[1]))
				{
					fmt.Alignment = StringAlignment.Center;
					g.DrawString(strings[1], font, Brushes.Black, rc, fmt);
					height = Math.Max(height, (int)g.MeasureString(strings[1], font, rc.Width).Height);
				}
				if (strings.Length > 2 && !string.IsNullOrEmpty(strings[2]))
				{
					fmt.Alignment = StringAlignment.Far;
					g.DrawString(strings[2], font, Brushes.Black, rc, fmt);
					height = Math.Max(height, (int)g.MeasureString(strings[2], font, rc.Width).Height);
				}
			}
			return height;
		}
		#endregion Private Methods
	}
}
