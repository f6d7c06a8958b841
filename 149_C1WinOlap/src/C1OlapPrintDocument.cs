using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Security;
using System.Drawing.Imaging;
using System.Xml;
using System.IO;
using C1.Win.BrateTra;
using C1.Win.Olap.Localization;
using C1.Util.Licensing;
using System.Windows.Forms;
using System.Globalization;

namespace C1.Win.Olap
{
    /// <summary>
    /// Provides a convenient way to print C1OlapPage data by extending <see cref="PrintDocument"/>.
    /// </summary>
    [ToolboxBitmap(typeof(C1OlapPrintDocument), "C1OlapPrintDocument.png")]
    [Designer("C1.Win.Olap.Design.C1OlapPrintDocumentDesigner, C1.Win.Olap.4.Design, Version=4.0.20211.495")]
    public class C1OlapPrintDocument : PrintDocument
    {
        /// <summary>
        /// Registers a dynamic type description provider for this class at design time.
        /// </summary>
        static C1OlapPrintDocument()
        {
            TypeDescriptor.AddProvider(new C1.Util.Design.DynamizentaToerProvider(
                typeof(C1OlapPrintDocument), TypeDescriptor.GetProvider(typeof(object))), typeof(object));
        }

        #region Licensing

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowAboutBox()
        {
            ProviderInfo.ShowAboutBox(this);
        }
        #endregion Licensing

        C1OlapGrid _grid;
        C1OlapChart _chart;
        C1.Win.BrateTra.BrateTra _rawDataGrid;
        string _header, _footer;
        Font _headerFont, _footerFont;
        bool _headerSeparator, _footerSeparator;
        int _currentPage;
        bool _chartFillsPage;
        bool _chartRendered;
        bool _showGrid, _showChart, _showRawData;
        PrintDocumentGridRenderer _gridPrinter, _rawDataPrinter;
        PrintGridFlags _gridFlags = PrintGridFlags.FitToPageWidth;
        PrintGridFlags _rawDataFlags = PrintGridFlags.FitToPageWidth;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1OlapPrintDocument"/> class.
        /// </summary>
        public C1OlapPrintDocument()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1OlapPrintDocument"/> class and connects it to the specified
        /// <see cref="C1OlapPage"/> control.
        /// </summary>
        /// <param name="page">The <see cref="C1OlapPage"/> that contains the data to print.</param>
        public C1OlapPrintDocument(C1OlapPage page)
        {
            DocumentName = Properties.Resources.DefaultDocumentName;

            HeaderText = Properties.Resources.DefaultHeader;
            // One Font instance is shared by both the header and the footer.
            HeaderFont = FooterFont = new Font("Arial", 9);
            HeaderSeparator = true;

            FooterText = string.Empty;

            ShowGrid = true;
            ShowChart = true;
            ChartFillsPage = true;

            // Without a page, the grid, chart and raw data stay null until they are assigned. In
            // that case only the header and footer print, on a single page.
            if (page != null)
            {
                OlapGrid = page.OlapGrid;
                OlapChart = page.OlapChart;
                RawDataGrid = page.RawDataGrid;
            }
        }

        #region grid/chart

        /// <summary>
        /// Gets or sets a <see cref="C1OlapGrid"/> to draw.
        /// </summary>
        [C1Description("C1OlapPrintDocument.OlapGrid", "Gets or sets the C1OlapGrid used to create the report.")]
        [DefaultValue(null)]
        public C1OlapGrid OlapGrid
        {
            get { return _grid; }
            set { _grid = value; }
        }

        /// <summary>
        /// Gets or sets whether <see cref="OlapGrid"/> should be generated in the report.
        /// </summary>
        [C1Description("C1OlapPrintDocument.ShowGrid", "Gets or sets whether the Olap data is included in the report.")]
        [DefaultValue(true)]
        public bool ShowGrid
        {
            get { return _showGrid; }
            set { _showGrid = value; }
        }

        /// <summary>
        /// Gets or sets options used to print the grid.
        /// </summary>
        [C1Description("C1OlapPrintDocument.GridOptions", "Gets or sets options used to render the Olap data in the report.")]
        [DefaultValue(PrintGridFlags.FitToPageWidth)]
        public PrintGridFlags GridOptions
        {
            get { return _gridFlags; }
            set { _gridFlags = value; }
        }

        /// <summary>
        /// Gets or sets a <see cref="C1OlapChart"/> to draw.
        /// </summary>
        [C1Description("C1OlapPrintDocument.OlapChart", "Gets or sets the chart that is included in the report.")]
        [DefaultValue(null)]
        public C1OlapChart OlapChart
        {
            get { return _chart; }
            set { _chart = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the chart should occupy the entire page or keep aspect ratio.
        /// </summary>
        [C1Description("C1OlapPrintDocument.ChartFillsPage", "Gets or sets whether the chart fills the page or keeps its aspect ratio.")]
        [DefaultValue(true)]
        public bool ChartFillsPage
        {
            get { return _chartFillsPage; }
            set { _chartFillsPage = value; }
        }

        /// <summary>
        /// Gets or sets whether <see cref="OlapChart"/> should be printed when printing the document.
        /// </summary>
        [C1Description("C1OlapPrintDocument.ShowChart", "Gets or sets whether the chart is included in the report.")]
        [DefaultValue(true)]
        public bool ShowChart
        {
            get { return _showChart; }
            set { _showChart = value; }
        }

        /// <summary>
        /// Gets a grid that contains the raw data for the report.
        /// </summary>
        [C1Description("C1OlapPrintDocument.RawDataGrid", "Gets or sets the grid that contains the raw data for the report.")]
        [DefaultValue(null)]
        public C1.Win.BrateTra.BrateTra RawDataGrid
        {
            get { return _rawDataGrid; }
            set { _rawDataGrid = value; }
        }

        /// <summary>
        /// Gets or sets options used to print the raw data.
        /// </summary>
        [C1Description("C1OlapPrintDocument.RawDataOptions", "Gets or sets options used to render the raw data in the report.")]
        [DefaultValue(PrintGridFlags.FitToPageWidth)]
        public PrintGridFlags RawDataOptions
        {
            get { return _rawDataFlags; }
            set { _rawDataFlags = value; }
        }

        /// <summary>
        /// Gets or sets whether <see cref="RawDataGrid"/> should be printed when printing the document.
        /// </summary>
        [C1Description("C1OlapPrintDocument.ShowRawData", "Gets or sets whether the raw data should be included in the report.")]
        [DefaultValue(false)]
        public bool ShowRawData
        {
            get { return _showRawData; }
            set { _showRawData = value; }
        }

        /// <summary>
        /// Gets the C1OlapEngine used to create the view.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1.Olap.C1OlapEngine OlapEngine
        {
            // The grid's data source takes precedence. The chart's is used only when the grid has
            // none.
            get
            {
                if (OlapGrid != null && OlapGrid.DataSource != null)
                    return OlapGrid.DataSource.OlapEngine;
                if (OlapChart != null && OlapChart.DataSource != null)
                    return OlapChart.DataSource.OlapEngine;
                return null;
            }
        }

        #endregion

        #region header/footer

        /// <summary>
        /// Gets or sets a <see cref="String"/> defining the content of the header.
        /// </summary>
        /// <remarks>
        /// Any "&amp;[X]" substrings are replaced by the corresponding values (e.g. 
        /// DateTime.Now.ToShortDateString instead of "&amp;[Date]").<para/>
        /// "&amp;[Page]" - the current page number, starting at 1;<br/>
        /// "&amp;[Date]" - the current date in short format;<br/>
        /// "&amp;[Time]" - the current time in short format;<br/>
        /// "&amp;[DocName]" - gets the DocumentName string;<br/>
        /// "&amp;[ViewTitle]" - the current view title;<br/>
        /// "&amp;[UserName]" - the operating system user name;<br/>
        /// "&amp;[ItemCount]" - total number of items in the data source;<br/>
        /// "&amp;[FilteredItemCount]" - number of items in the current view.<br/>
        /// <para>The text may contain Tab characters, which define the three alignments:<br/>
        /// Left - HeaderText.Split('\t')[0]<br/>
        /// Center - HeaderText.Split('\t')[1]<br/>
        /// Right - HeaderText.Split('\t')[2]</para>
        /// </remarks>
        [C1Description("C1OlapPrintDocument.HeaderText", "Gets or sets the string used as a report header.")]
        [DefaultValue("&[ViewTitle]\t&[Date]\tPage &[Page]")]
        public string HeaderText
        {
            get { return _header; }
            set { _header = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a separator should be drawn at the bottom
        /// of the header.
        /// </summary>
        [C1Description("C1OlapPrintDocument.HeaderSeparator", "Gets or sets whether a separator is drawn below the header.")]
        [DefaultValue(true)]
        public bool HeaderSeparator
        {
            get { return _headerSeparator; }
            set { _headerSeparator = value; }
        }

        /// <summary>
        /// Gets or sets a <see cref="Font"/> object to define the appearance of the header text.
        /// </summary>
        [C1Description("C1OlapPrintDocument.HeaderFont", "Gets or sets the font used to render the report header.")]
        [DefaultValue(typeof(Font), "Arial, 9")]
        public Font HeaderFont
        {
            get { return _headerFont; }
            set { _headerFont = value; }
        }

        /// <summary>
        /// Gets or sets a <see cref="String"/> defining the content of the footer.
        /// A null or empty <see cref="String"/> prevents the footer from printing.
        /// </summary>
        /// <remarks>See the remarks for <see cref="HeaderText"/> for an explanation of the text format,
        /// including '\t' and "&amp;[X]" substrings.</remarks>
        [C1Description("C1OlapPrintDocument.FooterText", "Gets or sets the string used as a report footer.")]
        [DefaultValue("")]
        public string FooterText
        {
            get { return _footer; }
            set { _footer = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a separator should be drawn above the footer.
        /// </summary>
        [C1Description("C1OlapPrintDocument.FooterSeparator", "Gets or sets whether a separator is drawn above the footer.")]
        [DefaultValue(false)]
        public bool FooterSeparator
        {
            get { return _footerSeparator; }
            set { _footerSeparator = value; }
        }

        /// <summary>
        /// Gets or sets a <see cref="Font"/> object to define the appearance of the footer text.
        /// </summary>
        [C1Description("C1OlapPrintDocument.FooterFont", "Gets or sets the font used to render the report footer.")]
        [DefaultValue(typeof(Font), "Arial, 9")]
        public Font FooterFont
        {
            get { return _footerFont; }
            set { _footerFont = value; }
        }

        /// <summary>
        /// Gets the index of the current page being printed.
        /// </summary>
        /// <returns>The current page, starting from zero.</returns>
        public int GetCurrentPage()
        {
            return _currentPage;
        }

        /// <summary>
        /// Returns the View's title.
        /// </summary>
        /// <returns>The title for the current view.</returns>
        public string GetViewTitle()
        {
            // Without an engine the title is empty, so &[ViewTitle] prints nothing.
            if (OlapEngine == null)
                return string.Empty;
            return OlapEngine.GetViewTitle(Properties.Resources.TitleBy, Properties.Resources.TitleAnd);
        }

        /// <summary>
        /// Exposes <see cref="PrintDocumentOptions"/> dialog to configure the report
        /// at runtime.
        /// </summary>
        /// <returns>the DialogResult value.</returns>
        public DialogResult ShowOptions()
        {
            // The options dialog edits this document directly through its Document property. The
            // dialog is disposed when it closes.
            using (PrintDocumentOptions options = new PrintDocumentOptions())
            {
                options.Document = this;
                return options.ShowDialog();
            }
        }
        #endregion

        /// <summary>
        /// Saves the C1OlapPrintDocument to an XmlWriter.
        /// </summary>
        public void WriteXml(XmlWriter xw)
        {
            xw.WriteStartElement("C1OlapPrintDocument");

            SaveHeaderFooter(xw, "Header", HeaderText, HeaderFont, HeaderSeparator);
            SaveHeaderFooter(xw, "Footer", FooterText, FooterFont, FooterSeparator);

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

            PageSettings ps = DefaultPageSettings;
            Margins m = ps.Margins;
            CultureInfo ci = CultureInfo.InvariantCulture;

            xw.WriteStartElement("PageSettings");
            xw.WriteAttributeString("Landscape", ps.Landscape.ToString());
            // Margins are written with the invariant culture as "left,right,top,bottom", the order
            // ReadXml expects when it rebuilds the Margins object.
            xw.WriteAttributeString("Margins",
                string.Format(ci, "{0},{1},{2},{3}", m.Left, m.Right, m.Top, m.Bottom));
            xw.WriteEndElement();
            xw.WriteEndElement();
        }
        void SaveHeaderFooter(XmlWriter xw, string element, string text, Font font, bool separator)
        {
            xw.WriteStartElement(element);
            // A null text is saved as an empty attribute, so the attribute is always present.
            xw.WriteAttributeString("Text", string.IsNullOrEmpty(text) ? string.Empty : text);
            xw.WriteAttributeString("Separator", separator.ToString());
            if (font != null)
            {
                xw.WriteAttributeString("FontName", font.Name);
                // The invariant culture keeps the decimal separator stable across machine locales.
                xw.WriteAttributeString("FontSize", font.Size.ToString(CultureInfo.InvariantCulture));
                xw.WriteAttributeString("FontStyle", font.Style.ToString());
            }
            xw.WriteEndElement();
        }


        /// <summary>
        /// Saves the C1OlapPrintDocument to a file.
        /// </summary>
        public void WriteXml(string path)
        {
            // FileMode.Create overwrites any existing file at the path.
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                using (XmlWriter xw = XmlWriter.Create(fs, C1.Olap.C1OlapEngine.GetXmlWriterSettings()))
                {
                    WriteXml(xw);
                }
            }
        }

        /// <summary>
        /// Loads the C1OlapPrintDocument from an XmlReader.
        /// </summary>
        public void ReadXml(XmlReader xr)
        {
            bool eof = false;
            while (!eof)
            {
                if (xr.NodeType == XmlNodeType.Element)
                {
                    switch (xr.Name)
                    {
                        case "Header":
                            HeaderText = XmlHelper.GetStringAttribute(xr, "Text", string.Empty);
                            HeaderSeparator = XmlHelper.GetBoolAttribute(xr, "Separator", false);
                            HeaderFont = XmlHelper.GetFontAttribute(xr, "Font");
                            break;
                        case "Footer":
                            FooterText = XmlHelper.GetStringAttribute(xr, "Text", string.Empty);
                            FooterSeparator = XmlHelper.GetBoolAttribute(xr, "Separator", false);
                            FooterFont = XmlHelper.GetFontAttribute(xr, "Font");
                            break;
                        case "Grid":
                            ShowGrid = XmlHelper.GetBoolAttribute(xr, "ShowGrid", true);
                            GridOptions = (PrintGridFlags)XmlHelper.GetIntAttribute(xr, "GridOptions", (int)PrintGridFlags.FitToPageWidth);
                            break;
                        case "Chart":
                            ShowChart = XmlHelper.GetBoolAttribute(xr, "ShowChart", true);
                            ChartFillsPage = XmlHelper.GetBoolAttribute(xr, "ChartFillsPage", true);
                            break;
                        case "RawData":
                            ShowRawData = XmlHelper.GetBoolAttribute(xr, "ShowRawData", false);
                            RawDataOptions = (PrintGridFlags)XmlHelper.GetIntAttribute(xr, "RawDataOptions", (int)PrintGridFlags.FitToPageWidth);
                            break;
                        case "PageSettings":
                            // This changes DefaultPageSettings in place, so later print runs use
                            // the loaded orientation and margins.
                            PageSettings ps = DefaultPageSettings;
                            ps.Landscape = XmlHelper.GetBoolAttribute(xr, "Landscape", false);
                            // If the Margins attribute is missing, has fewer than four parts or is
                            // not numeric, the existing margins are kept.
                            try
                            {
                                string[] m = XmlHelper.GetStringAttribute(xr, "Margins", null).Split(',');
                                ps.Margins = new Margins(int.Parse(m[0]), int.Parse(m[1]), int.Parse(m[2]), int.Parse(m[3]));
                            }
                            catch { }
                            break;
                    }
                }
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "C1OlapPrintDocument")
                    break;
                eof = !xr.Read();
            }
        }

        /// <summary>
        /// Loads the C1OlapPrintDocument from a file.
        /// </summary>
        public void ReadXml(string path)
        {
            // The file must exist. FileMode.Open throws otherwise.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                XmlReader xr = XmlReader.Create(fs);
                ReadXml(xr);
            }
        }


        #region printing overrides

        /// <summary>
        /// Resets the page state for each print run, so one document can be printed or previewed
        /// repeatedly. Grid renderers are created only for grids that are both assigned and
        /// enabled.
        /// </summary>
        protected override void OnBeginPrint(PrintEventArgs e)
        {
            _currentPage = 0;
            _gridPrinter = null;
            _rawDataPrinter = null;
            _chartRendered = false;

            if (OlapGrid != null && ShowGrid)
            {
                _gridPrinter = new PrintDocumentGridRenderer(OlapGrid);
                _gridPrinter.Options = _gridFlags;
            }
            if (RawDataGrid != null && ShowRawData)
            {
                _rawDataPrinter = new PrintDocumentGridRenderer(RawDataGrid);
                _rawDataPrinter.Options = _rawDataFlags;
            }
            base.OnBeginPrint(e);
        }

        /// <summary>
        /// Each call prints exactly one page, in a fixed order: every grid page first, then the
        /// chart on a page of its own, then every raw-data page. The header and footer go on every
        /// page, before the body.
        /// </summary>
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            // start
            _currentPage++;

            // render header and footer
            RenderHeader(e);
            RenderFooter(e);

            // render grid, chart or raw data
            if (ShowGrid && _gridPrinter != null && _gridPrinter.CurrentPage < _gridPrinter.PageCount)
            {
                // render the grid
                _gridPrinter.PrintPage(e);
            }
            else if (ShowChart && OlapChart != null && !_chartRendered)
            {
                // render the chart
                Rectangle rc = _chartFillsPage ? e.MarginBounds : GetImageRectangle(e, OlapChart.Size);
                // The chart is refreshed before drawing so that it reflects the current view
                // rather than its last painted state.
                OlapChart.Update();
                OlapChart.Draw(e.Graphics, rc);
                _chartRendered = true;
            }
            else if (ShowRawData && _rawDataPrinter != null && _rawDataPrinter.CurrentPage < _rawDataPrinter.PageCount)
            {
                _rawDataPrinter.PrintPage(e);
            }

            // are there more pages to print?
            e.HasMorePages = (ShowGrid && _gridPrinter != null && _gridPrinter.CurrentPage < _gridPrinter.PageCount) ||
                (ShowChart && OlapChart != null && !_chartRendered) ||
                (ShowRawData && _rawDataPrinter != null && _rawDataPrinter.CurrentPage < _rawDataPrinter.PageCount);

            // print page
            base.OnPrintPage(e);
        }
        /// <summary>
        /// Fits the image into the margin area while keeping its aspect ratio, anchored at the
        /// top-left corner. For example, a 400x200 image in a 600x800 area has a ratio of 2. The
        /// area ratio of 0.75 is smaller, so the result is 600 wide by 300 high.
        /// </summary>
        Rectangle GetImageRectangle(PrintPageEventArgs e, Size imageSize)
        {
            Rectangle rc = e.MarginBounds;
            float ratio = (float)imageSize.Width / imageSize.Height;
            if ((float)rc.Width / rc.Height < ratio)
            {
                rc.Height = (int)(rc.Width / ratio);
            }
            else
            {
                rc.Width = (int)(rc.Height * ratio);
            }
            return rc;
        }
        void RenderHeader(PrintPageEventArgs e)
        {
            // The header occupies the top margin band across the margin width, with the text
            // vertically centred in it. The separator sits 2 units below the text. For example, a
            // margin of 100 with text 20 high puts the line at y = 40 + 20 + 2 = 62.
            Rectangle rc = e.MarginBounds;
            rc.Y = 0;
            rc.Height = e.PageSettings.Margins.Top;
            int h = RenderHeaderFooter(e, rc, HeaderFont, HeaderText);
            if (HeaderSeparator)
            {
                rc.Y += (rc.Height - h) / 2 + h + 2;
                e.Graphics.DrawLine(Pens.Black, rc.Left, rc.Y, rc.Right, rc.Y);
            }
        }
        /// <summary>
        /// The footer occupies the bottom margin band. Its separator sits 2 units above the
        /// vertically centred text.
        /// </summary>
        void RenderFooter(PrintPageEventArgs e)
        {
            Rectangle rc = e.MarginBounds;
            rc.Y = rc.Bottom;
            rc.Height = e.PageSettings.Margins.Bottom;
            int h = RenderHeaderFooter(e, rc, FooterFont, FooterText);
            if (FooterSeparator)
            {
                rc.Y += (rc.Height - h) / 2 - 2;
                e.Graphics.DrawLine(Pens.Black, rc.Left, rc.Y, rc.Right, rc.Y);
            }
        }
        /// <summary>
        /// Returns the tallest height drawn among the parts, or 0 for null or empty content, so
        /// callers can place the separator. Tokens are replaced on each page, so &amp;[Page] and
        /// &amp;[Time] reflect the moment that page is printed.
        /// </summary>
        int RenderHeaderFooter(PrintPageEventArgs e, Rectangle rc, Font font, string content)
        {
            int height = 0;
            if (!string.IsNullOrEmpty(content))
            {
                // replace substrings
                content = content.Replace("&[Page]", GetCurrentPage().ToString());
                content = content.Replace("&[Date]", DateTime.Today.ToShortDateString());
                content = content.Replace("&[Time]", DateTime.Now.ToShortTimeString());
                content = content.Replace("&[DocName]", DocumentName);
                content = content.Replace("&[ViewTitle]", GetViewTitle());
                content = content.Replace("&[UserName]", Environment.UserName);

                // C1OlapEngine properties
                if (OlapEngine != null)
                {
                    content = content.Replace("&[ItemCount]", OlapEngine.ItemCount.ToString());
                    content = content.Replace("&[FilteredItemCount]", OlapEngine.FilteredItemCount.ToString());
                }

                // split into 3 parts and render
                string[] parts = content.Split('\t');
                Graphics g = e.Graphics;
                StringFormat sf = new StringFormat(StringFormat.GenericTypographic);
                sf.LineAlignment = StringAlignment.Center;

                if (!string.IsNullOrEmpty(parts[0]))
                {
                    sf.Alignment = StringAlignment.Near;
                    g.DrawString(parts[0], font, Brushes.Black, rc, sf);
                    height = Math.Max(height, (int)g.MeasureString(parts[0], font, rc.Width).Height);
                }
                if (parts.Length > 1 && !string.IsNullOrEmpty(parts[1]))
                {
                    sf.Alignment = StringAlignment.Center;
                    g.DrawString(parts[1], font, Brushes.Black, rc, sf);
                    height = Math.Max(height, (int)g.MeasureString(parts[1], font, rc.Width).Height);
                }
                if (parts.Length > 2 && !string.IsNullOrEmpty(parts[2]))
                {
                    sf.Alignment = StringAlignment.Far;
                    g.DrawString(parts[2], font, Brushes.Black, rc, sf);
                    height = Math.Max(height, (int)g.MeasureString(parts[2], font, rc.Width).Height);
                }
            }
            return height;
        }
        #endregion
    }

    /// <summary>
    /// Splits a BrateTra into page-sized cell ranges and draws each one as a metafile image. One
    /// instance serves a single print run per Reset or construction.
    /// </summary>
    class PrintDocumentGridRenderer
    {
        // ** fields
        C1.Win.BrateTra.BrateTra _flex;
        PrintGridFlags _options;
        List<int> _rowBreaks = new List<int>();
        List<int> _colBreaks = new List<int>();
        int _currentPage, _firstY;
        double _zoom;

        // ** object model
        public PrintDocumentGridRenderer(C1.Win.BrateTra.BrateTra flex)
        {
            _flex = flex;
        }
        public PrintGridFlags Options
        {
            get { return _options; }
            set { _options = value; }
        }
        public int CurrentPage
        {
            get { return _currentPage; }
        }
        public int PageCount
        {
            // This is never less than 1, so an empty grid still takes up one page and the page
            // loop always terminates.
            get { return Math.Max(1, _rowBreaks.Count * _colBreaks.Count); }
        }
        /// <summary>
        /// This is a y offset in page units where the first page of rows starts. Zero means the top
        /// margin.
        /// </summary>
        public int FirstPageY
        {
            get { return _firstY; }
            set { _firstY = value; }
        }

        // ** printing
        public void Reset()
        {
            _currentPage = _firstY = 0;
            _rowBreaks.Clear();
            _colBreaks.Clear();
        }
        /// <summary>
        /// The first call performs the setup, so zoom and page breaks use the real page bounds of
        /// this print run. This gives OnBeginPrint handlers a chance to change Options first.
        /// </summary>
        public void PrintPage(PrintPageEventArgs e)
        {
            // delay setup to give client preparation code(<see cref="OnBeginPrint()"/>) a chance to adjust the options
            if (_currentPage == 0)
            {
                Setup(e);
            }

            // draw page
            Image pg = GetCurrentPageImage(e);
            if (pg != null)
            {
                Rectangle rc = GetRenderRectangle(e, pg);
                e.Graphics.DrawImage(pg, rc);
            }
            _currentPage++;
        }

        // ** implementation
        void Setup(PrintPageEventArgs e)
        {
            GetZoom(e);
            GetPageBreaks(e);
        }
        /// <summary>
        /// _zoom is the factor by which grid pixels shrink on paper. It is always 1 or larger, and
        /// is 1 when no fitting is needed. For example, a grid 1200 wide on a page 800 wide with
        /// FitToPageWidth gives 1.5.
        /// </summary>
        void GetZoom(PrintPageEventArgs e)
        {
            Rectangle rc = e.MarginBounds;
            // When FirstPageY is set, the printable height shrinks to the space below that offset.
            if (_firstY > 0)
            {
                rc.Height = rc.Bottom - _firstY;
            }

            // assume no zooming
            _zoom = 1.0;

            // calculate total width of columns and rows
            int cc = _flex.Cols.Count;
            int rc_p = _flex.Rows.Count;
            // An empty grid keeps a zoom of 1 and skips the measurements, which would otherwise
            // index column or row -1.
            if (cc == 0 || rc_p == 0)
            {
                return;
            }

            // zoom to fit
            if ((_options & PrintGridFlags.FitToPage) != 0)
            {
                double vw = _flex.Cols[cc - 1].Right;
                double vh = _flex.Rows[rc_p - 1].Bottom;
                double z = Math.Max((double)vw / rc.Width, (double)vh / rc.Height);
                if (z > 1)
                {
                    _zoom = z;
                    return;
                }
            }

            // zoom to cols wdith
            else if ((_options & PrintGridFlags.FitToPageWidth) != 0)
            {
                double vw = _flex.Cols[cc - 1].Right;
                if (vw > rc.Width)
                {
                    _zoom = vw / rc.Width;
                }
            }
        }
        /// <summary>
        /// Fills _rowBreaks and _colBreaks with the index of the last row or column on each page.
        /// Measurements are in zoomed grid pixels, compared against the zoomed page size. Fixed and
        /// frozen rows and columns repeat on every page, so each page's running size starts from
        /// their extent (xo/yo).
        /// </summary>
        void GetPageBreaks(PrintPageEventArgs e)
        {
            // get first row/column
            var cols = _flex.Cols;
            if (cols.Count == 0) return;
            int c0 = cols.Fixed + cols.Frozen;
            int xo = c0 == 0 ? 0 : cols[c0 - 1].Right;

            // get first row/column
            var rows = _flex.Rows;
            if (rows.Count == 0) return;
            int r0 = rows.Fixed + rows.Frozen;
            int yo = r0 == 0 ? 0 : rows[r0 - 1].Bottom;

            // get breaking options
            bool allowRowBreaks = (_options & PrintGridFlags.FitToPage) == 0;
            bool allowColBreaks = (_options & (PrintGridFlags.FitToPageWidth | PrintGridFlags.FitToPage)) == 0;

            // get page break area
            Rectangle rcPage = GetZoomedPageSize(e);

            // stretch to start 
            _rowBreaks.Clear();
            int y = yo;
            int iLastRow = r0; // last row seen
            for (int r = r0; allowRowBreaks && r < rows.Count; r++)
            {
                // get page size
                int ph = rcPage.Height;
                // Only the first page of rows loses the space above FirstPageY. That offset is
                // scaled by the zoom into grid pixels.
                if (_rowBreaks.Count == 0 && _firstY > 0)
                {
                    ph = rcPage.Bottom - (int)(_firstY * _zoom);
                }

                // check break row
                if (r > iLastRow && y + rows[r].HeightDisplay > ph)
                {
                    _rowBreaks.Add(r - 1);
                    iLastRow = r;
                    y = yo;
                }

                // grow and add to page
                y += rows[r].HeightDisplay;
            }
            // The closing break is added only if a visible row remains after the last break. This
            // avoids a trailing page that holds only hidden rows.
            for (int r = iLastRow; r < rows.Count; r++)
            {
                if (rows[r].HeightDisplay > 0)
                {
                    _rowBreaks.Add(rows.Count - 1);
                    break;
                }
            }
            // When breaking is disabled, or every row is hidden, the whole grid becomes one row
            // band.
            if (_rowBreaks.Count == 0)
            {
                _rowBreaks.Add(rows.Count - 1);
            }

            // stretch to right 
            _colBreaks.Clear();
            int x = xo;
            int iLastCol = c0; // last col seen
            // Column breaks follow the same rules as row breaks, without the FirstPageY
            // adjustment.
            for (int c = c0; allowColBreaks && c < cols.Count; c++)
            {
                if (c > iLastCol && x + cols[c].WidthDisplay > rcPage.Width)
                {
                    _colBreaks.Add(c - 1);
                    iLastCol = c;
                    x = xo;
                }
                x += cols[c].WidthDisplay;
            }
            for (int c = iLastCol; c < cols.Count; c++)
            {
                if (cols[c].WidthDisplay > 0)
                {
                    _colBreaks.Add(cols.Count - 1);
                    break;
                }
            }
            if (_colBreaks.Count == 0)
            {
                _colBreaks.Add(cols.Count - 1);
            }
        }
        /// <summary>
        /// The image is drawn at the margin origin. Dividing by the zoom maps grid pixels to page
        /// units, for example 1200/1.5 = 800. If the result still overflows the margins, it is
        /// scaled down uniformly by the smaller ratio.
        /// </summary>
        Rectangle GetRenderRectangle(PrintPageEventArgs e, Image img)
        {
            Rectangle rc = e.MarginBounds;
            rc.Width = (int)(img.Width / _zoom);
            rc.Height = (int)(img.Height / _zoom);

            float ratio = Math.Min((float)e.MarginBounds.Width / rc.Width, (float)e.MarginBounds.Height / rc.Height);
            if (ratio < 1)
            {
                rc.Width = (int)(rc.Width * ratio);
                rc.Height = (int)(rc.Height * ratio);
            }

            // if we are starting a row of pages, set firstY
            if ((_currentPage % _rowBreaks.Count) == 0 && _firstY > 0)
            {
                rc.Y = _firstY;
            }

            // done
            return rc;
        }
        Rectangle GetZoomedPageSize(PrintPageEventArgs e)
        {
            Rectangle rc = e.MarginBounds;
            rc.Width = (int)(rc.Width * _zoom);
            rc.Height = (int)(rc.Height * _zoom);
            return rc;
        }
        /// <summary>
        /// Pages are numbered column band first: page = columnBand * rowBandCount + rowBand. So all
        /// rows of the leftmost columns print before moving right. Each band starts just after the
        /// previous break, and the first band starts after the fixed and frozen cells.
        /// </summary>
        Image GetCurrentPageImage(PrintPageEventArgs e)
        {
            // seek current page
            int page = _currentPage;
            CellRange rg = _flex.GetCellRange(0, 0);
            rg.c2 = _flex.Cols.Fixed + _flex.Cols.Frozen - 1;
            for (int c = 0; c < _colBreaks.Count; c++)
            {
                rg.c1 = rg.c2 + 1;
                rg.c2 = _colBreaks[c];

                // do rows
                rg.r2 = _flex.Rows.Fixed + _flex.Rows.Frozen - 1;
                for (int r = 0; r < _rowBreaks.Count; r++)
                {
                    // get range to print
                    rg.r1 = rg.r2 + 1;
                    rg.r2 = _rowBreaks[r];

                    // is this the right page?
                    if (page-- == 0)
                    {
                        // fix range
                        rg.r1 = Math.Min(rg.r1, _flex.Rows.Count - 1);
                        rg.c1 = Math.Min(rg.c1, _flex.Cols.Count - 1);

                        // check if we need to resize columns to fit page
                        // (works only for single-page-wide reports!!)
                        if ((_options & PrintGridFlags.ExtendLastCol) != 0)
                        {
                            // get page size
                            Rectangle rcPage = GetZoomedPageSize(e);

                            // calculate width of columns without the last column, 
                            // plus margins from beginning or last row header
                            int wLast = _flex.Cols[rg.c2].Width;
                            int wPage = rcPage.Width;
                            wPage -= _flex.Cols[rg.c2].Left - _flex.Cols[rg.c1].Left;
                            if (_flex.Cols.Fixed > 0)
                            {
                                wPage -= _flex.Cols[_flex.Cols.Fixed].Left;
                            }

                            // stretch last column so page width will be the same for all
                            Image img = null;
                            try
                            {
                                // BeginUpdate/EndUpdate bracket the temporary width change so the
                                // grid does not repaint the stretched layout.
                                _flex.BeginUpdate();
                                _flex.Cols[rg.c2].Width = wPage;
                                img = CreateImage(rg);
                            }
                            finally
                            {
                                _flex.Cols[rg.c2].Width = wLast;
                                _flex.EndUpdate();
                            }
                            return img;
                        }

                        // return image of the page range
                        return CreateImage(rg);
                    }
                }
            }

            // no page, ('CurrentPage' out of range)
            return null;
        }
        /// <summary>
        /// Highlighting is turned off for the snapshot unless ShowHighlight is set, and the
        /// previous setting is restored afterwards.
        /// </summary>
        Image CreateImage(CellRange rg)
        {
            HighLightEnum hl = _flex.HighLight;
            if ((_options & PrintGridFlags.ShowHighlight) == 0)
            {
                _flex.HighLight = HighLightEnum.Never;
            }
            Image img = _flex.CreateImage(rg, EmfType.EmfPlusDual);
            _flex.HighLight = hl;
            return img;
        }
    }
}
