/*
 * Draws the table produced by an OLAP panel's engine as a chart: each data column becomes one
 * series, and each non-total row becomes one category on the X axis. The data source and every
 * display property setter funnel into UpdateChart. UpdateChart marks the chart dirty and calls
 * BuildChart only while the control is visible or when a rebuild is forced. A hidden chart
 * therefore rebuilds once when it becomes visible again. BuildChart clears and refills the series,
 * axis labels and header, then UpdateChartScale sizes the X-axis scroll bar from the label count.
 * WriteXml and ReadXml persist the display settings as attributes of a single element.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Xml;
using System.IO;
using C1.Win.Olap;
using C1.Win.Olap.Localization;

namespace C1.Win.Olap
{
	// Olap chart.
	[ToolboxBitmap(typeof(C1OlapChart), "C1OlapChart.png")]
	[DefaultProperty("DataSource")]
	[LicenseProvider()]
	[Designer("C1.Win.Olap.Design.C1OlapControlDesigner, C1.Win.Olap.4.Design, Version=4.0.20211.495")]
	public class C1OlapChart : C1.Win.DorviRo.DorviRo
    {
        /// <summary>
        /// Runs once per type, before the first instance is created, so the type description
        /// provider is registered before any designer inspects a C1OlapChart.
        /// </summary>
        static C1OlapChart()
        {
            //register type provider for the design time
            TypeDescriptor.AddProvider(new C1.Util.Design.DynamizentaToerProvider(typeof(C1OlapChart), TypeDescriptor.GetProvider(typeof(object))), typeof(object));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }
		#region ** fields

        C1OlapPanel _olapPanel;
		ChartType _chartType;
		ShowLegend _showLegend;
		bool _showTitle;
		bool _showGridlines;
		bool _stacked;
        bool _dirty;
        bool _totals;
        C1.Win.DorviRo.ColorGeneration _palette;
        const int MAX_SERIES = 20;
        const int MAX_POINTS = 300;
        int _maxSeries = MAX_SERIES;
        int _maxPoints = MAX_POINTS;
        string _chartTitle;
		#endregion

		#region ** ctor

		// Constructor.
		public C1OlapChart()
		{
            // License validation comes before any chart setup, so an unlicensed use fails before
            // the control is configured.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1OlapChart), this);
            // initialize chart
            ShowGridLines = true;
            // Each assignment goes through its property setter, which calls UpdateChart only when
            // the value differs from the field's current value. While no DataSource is set, such a
            // call only clears the series and applies the palette.
            ShowTitle = true;
            ChartType = ChartType.Bar;
			ShowLegend = ShowLegend.Automatic;
            Stacked = true;
            ColorGeneration = C1.Win.DorviRo.ColorGeneration.System;

            // enable chart tooltips
            ToolTip.Enabled = true;

            // no x-axis gridlines
            ChartArea.AxisX.GridMajor.Visible = false;

            // make it transparent
            BackColor = Color.Transparent;

			// size changed (redraw)
			SizeChanged += new EventHandler(Chart_SizeChanged);
		}

        /// <summary>
        /// Sets the chart title, overriding the default view title.
        /// </summary>
        public string ChartTitle
        {
            set
            {
                _chartTitle = value;
                // ChartTitle is set-only. A non-null title is shown as given; a null title falls
                // back to the view title when a DataSource exists. If both are null the header
                // text is left as it was, and BuildChart applies the same fallback on every
                // rebuild.
                if (Header != null && (_chartTitle != null || DataSource != null))
                {
                    Header.Text = _chartTitle ?? DataSource.OlapEngine.GetViewTitle();
                }
            }
        }
		#endregion

		#region ** public

		// Gets or sets the chart type from among bar, column, line, area.
        [C1Description("C1OlapChart.ChartType", "Gets or sets the chart type (Bar, Column, Line, Area, etc).")]
        [DefaultValue(ChartType.Bar)]
		public ChartType ChartType
		{
			get { return _chartType; }
			set 
			{ 
				// The equality guard avoids a full rebuild when the same value is assigned again;
				// the other property setters follow the same pattern.
				if (value != _chartType)
				{
					_chartType = value;
					UpdateChart();
				}
			}
		}
		// Gets or sets the stacked state.
        [C1Description("C1OlapChart.Stacked", "Gets or sets whether series should be stacked or placed side-by-side.")]
        [DefaultValue(true)]
        public bool Stacked
        {
            get { return _stacked; }
            set
            {
                if (value != _stacked)
                {
                    _stacked = value;
                    UpdateChart();
                }
            }
        }

        [C1Description("C1OlapChart.ShowLegend", "Gets or sets whether the chart includes a legend describing each series.")]
        [DefaultValue(ShowLegend.Automatic)]
        public ShowLegend ShowLegend
        {
            get { return _showLegend; }
            set
            {
                if (value != _showLegend)
                {
                    _showLegend = value;
                    UpdateChart();
                }
            }
        }
		// Gets or sets whether a title is shown above the chart.
        [C1Description("C1OlapChart.ShowTitle", "Gets or sets whether the chart contains a title above the data.")]
        [DefaultValue(true)]
		public bool ShowTitle
		{
			get { return _showTitle; }
			set
			{
				if (value != _showTitle)
				{
					_showTitle = value;
					UpdateChart();
				}
			}
		}
		// Gets or sets the ShowGridlines state.
        [C1Description("C1OlapChart.ShowGridLines", "Gets or sets whether the chart includes gridlines along the X axis.")]
        [DefaultValue(true)]
        public bool ShowGridLines
        {
            get { return _showGridlines; }
            set
            {
                if (value != _showGridlines)
                {
                    _showGridlines = value;
                    UpdateChart();
                }
            }
        }
        // gets or sets the chart palette
        [C1Description("C1OlapChart.ColorGeneration", "Gets or sets the color scheme used for the data series.")]
        [DefaultValue(C1.Win.DorviRo.ColorGeneration.System)]
        public C1.Win.DorviRo.ColorGeneration ColorGeneration
        {
            get { return _palette; }
            set
            {
                if (value != _palette)
                {
                    _palette = value;
					UpdateChart();
                }
            }
        }
        // hide this property
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string PropBag
        {
            get { return base.PropBag; }
        }

        // hide ToolTip from the designer and serialization
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new C1.Win.DorviRo.ChartToolTip ToolTip
        {
            get { return base.ToolTip; }
        }
        /// <summary>
        /// The default matches the constructor's assignment of Transparent, so the designer does
        /// not serialize an unchanged background.
        /// </summary>
        [DefaultValue(typeof(Color), "Transparent")]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }
		#endregion

        #region ** object model
        /// <summary>
        /// Gets or sets the <see cref="C1OlapPanel"/> object used as a data source for the chart.        
        /// </summary>
        [DefaultValue(null)]
        public C1OlapPanel DataSource
        {
            get { return _olapPanel; }
            set
            {
                // The handler is detached from the old panel before the new one is stored, so a
                // replaced panel can no longer trigger rebuilds of this chart. Unlike the other
                // setters, this always rebuilds, even when the same panel is assigned again.
                if (_olapPanel != null)
                {
                    _olapPanel.Updated -= new EventHandler(_pivot_Updated);
                }
                _olapPanel = value;
                if (_olapPanel != null)
                {
                    _olapPanel.Updated += new EventHandler(_pivot_Updated);
                }
                UpdateChart();
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of data series shown in the chart.
        /// </summary>
        [C1Description("C1OlapChart.MaxSeries", "Gets or sets the maximum number of data series shown in the chart.")]
        [DefaultValue(MAX_SERIES)]
        public int MaxSeries
        {
            // No range is enforced. With 0 or a negative value, the series loop in BuildChart adds
            // nothing, because SeriesList.Count < MaxSeries is false from the start.
            get { return _maxSeries; }
            set
            {
                if (value != _maxSeries)
                {
                    _maxSeries = value;
                    UpdateChart();
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of points shown in each series.
        /// </summary>
        [C1Description("C1OlapChart.MaxPoints", "Gets or sets the maximum number of points shown in each series.")]
        [DefaultValue(MAX_POINTS)]
        public int MaxPoints
        {
            // Caps both the X-axis category labels and the points in each series, so the two stay
            // the same length. A value of 0 leaves the chart with no categories and empty series.
            get { return _maxPoints; }
            set
            {
                if (value != _maxPoints)
                {
                    _maxPoints = value;
                    UpdateChart();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the chart should include only totals.
        /// </summary>
        [C1Description("C1OlapChart.ChartTotals", "Gets or sets whether the chart should include only totals.")]
        [DefaultValue(false)]
        public bool ChartTotals
        {
            // Only has an effect when the engine shows total columns. In that case BuildChart
            // charts only the total columns instead of the detail columns.
            get { return _totals; }
            set
            {
                if (value != _totals)
                {
                    _totals = value;
                    UpdateChart();
                }
            }
        }
        #endregion

		#region ** private
        /// <summary>
        /// Forces an immediate repaint if needed.
        /// </summary>
        public void Update()
        {
            // Passing true builds the chart even while it is hidden, so the chart is current
            // before the base repaint runs.
            UpdateChart(true);
            base.Update();
        }
        // disable chart update while chart is hidden.
		void _pivot_Updated(object sender, EventArgs e)
		{
            UpdateChart();
		}
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Catches up on changes that UpdateChart deferred while the control was hidden; if
            // nothing changed, no rebuild happens.
            if (Visible && _dirty)
            {
                UpdateChart();
            }
        }
        private void Chart_SizeChanged(object sender, EventArgs e)
        {
            // Only the scroll bar scale is recomputed on resize; the series and labels are not
            // rebuilt.
            UpdateChartScale();
        }

        // write/load chart definitions to/from XML (enables "Save View")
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
		public void WriteXml(System.Xml.XmlWriter xw)
		{
			xw.WriteStartElement("C1OlapChart");
			// Enum and bool values are written with ToString, for example ChartType="Bar" and
			// Stacked="True", in the form ReadXml reads back.
			xw.WriteAttributeString("ChartType", ChartType.ToString());
            xw.WriteAttributeString("ColorGeneration", ColorGeneration.ToString());
			xw.WriteAttributeString("ShowTitle", ShowTitle.ToString());
			xw.WriteAttributeString("ShowLegend", ShowLegend.ToString());
			xw.WriteAttributeString("ShowGridLines", ShowGridLines.ToString());
			xw.WriteAttributeString("Stacked", Stacked.ToString());
            xw.WriteAttributeString("ChartTotals", ChartTotals.ToString());
            xw.WriteEndElement();
		}
        public void ReadXml(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                XmlReader xr = XmlReader.Create(fs);
                ReadXml(xr);
            }
        }
        /// <summary>
        /// Scans forward from the reader's current node; the do-while checks that node before the
        /// first Read. Only the C1OlapChart element is acted on, and the scan ends at its end tag,
        /// after a self-closing tag, or at the end of input.
        /// </summary>
        public void ReadXml(XmlReader xr)
        {
            do
            {
                if (xr.NodeType == XmlNodeType.Element &&
                    xr.Name == "C1OlapChart")
                {
                    // Missing attributes fall back to the constructor's defaults. Each value is
                    // assigned through its property setter, so every setting that changes can
                    // trigger a separate rebuild.
                    ChartType = (ChartType)XmlHelper.GetEnumAttribute(xr, "ChartType", ChartType.Bar);
                    ColorGeneration = (C1.Win.DorviRo.ColorGeneration)XmlHelper.GetEnumAttribute(xr, "ColorGeneration", C1.Win.DorviRo.ColorGeneration.System);
                    ShowTitle = XmlHelper.GetBoolAttribute(xr, "ShowTitle", true);
                    ShowLegend = (ShowLegend)XmlHelper.GetEnumAttribute(xr, "ShowLegend", ShowLegend.Automatic);
                    ShowGridLines = XmlHelper.GetBoolAttribute(xr, "ShowGridLines", true);
                    Stacked = XmlHelper.GetBoolAttribute(xr, "Stacked", true);
                    ChartTotals = XmlHelper.GetBoolAttribute(xr, "ChartTotals", false);
                    // A self-closing element has no closing tag to stop at.
                    if (xr.IsEmptyElement)
                    {
                        break;
                    }
                }
                if (xr.NodeType == XmlNodeType.EndElement &&
                    xr.Name == "C1OlapChart")
                {
                    break;
                }
            }
            while (xr.Read() == true);
        }

        // update chart after pivot changes
        void UpdateChart()
        {
            UpdateChart(false);
        }
        void UpdateChart(bool forceUpdate)
        {
            // The flag is set before the visibility check, so a skipped build is remembered and
            // performed later in OnVisibleChanged.
            _dirty = true; // mark as dirty
            if (Visible || forceUpdate)
            {
                // Repaint is turned off during the rebuild so the many property changes in
                // BuildChart do not each redraw the chart.
                Repaint = false;
                BuildChart();
                Repaint = true;
            }
        }
        void BuildChart()
        {
            // The flag is cleared first, so even an early return below counts as a completed
            // build.
            _dirty = false; // no longer dirty

            // always clear the chart
            ChartGroups.Group0.ChartData.SeriesList.Clear();

            // reset
            base.ColorGeneration = C1.Win.DorviRo.ColorGeneration.Custom; // ensure assignments are honored
            // The palette is first set to Custom and then to the chosen value, so re-assigning an
            // unchanged palette still takes effect.
            base.ColorGeneration = _palette; // set palette

            // exit if chart not fully initialized
            if (_olapPanel == null || _olapPanel.OlapEngine.OlapTable == null) return;
            C1.Olap.C1OlapEngine engine = _olapPanel.OlapEngine;
            if (!engine.IsViewDefined) return;

            // chart shortcuts
            C1.Win.DorviRo.ChartData data = ChartGroups.Group0.ChartData;
            C1.Win.DorviRo.ChartGroup group0 = ChartGroups.Group0;
            C1.Win.DorviRo.Area area = ChartArea;

            // default chart properties
            group0.Stacked = Stacked;
            area.PlotArea.Boxed = true;
            group0.Use3D = false;

            // handle 3D settings.
            if (group0.Use3D)
            {
                C1.Win.DorviRo.View3D view3D = ChartArea.PlotArea.View3D;
                if (view3D.Depth == 0) view3D.Depth = 5;
                if (view3D.Elevation == 0) view3D.Elevation = 45;
                if (view3D.Rotation == 0) view3D.Rotation = 45;
            }

            // type-specific settings
            area.AxisX.Reversed = false;
            area.Inverted = false;
            area.AxisX.AnnotationRotation = -45;
            // Bar and Column both use the Bar chart type. Bar also inverts the area and reverses
            // the X axis, so categories run top to bottom with horizontal labels. Line and Scatter
            // share XYPlot and differ only in the line styling set in AddSeries.
            switch (ChartType)
            {
                case ChartType.Bar:
                    group0.ChartType = C1.Win.DorviRo.Chart2DTypeEnum.Bar;
                    area.Inverted = true;
                    area.AxisX.Reversed = true;
                    area.AxisX.AnnotationRotation = 0;
                    ToolTip.PlotElement = C1.Win.DorviRo.PlotElementEnum.Points;
                    break;
                case ChartType.Column:
                    group0.ChartType = C1.Win.DorviRo.Chart2DTypeEnum.Bar;
                    ToolTip.PlotElement = C1.Win.DorviRo.PlotElementEnum.Points;
                    break;
                case ChartType.Area:
                    group0.ChartType = C1.Win.DorviRo.Chart2DTypeEnum.Area;
                    ToolTip.PlotElement = C1.Win.DorviRo.PlotElementEnum.Series;
                    break;
                case ChartType.Line:
                case ChartType.Scatter:
                    group0.ChartType = C1.Win.DorviRo.Chart2DTypeEnum.XYPlot;
                    ToolTip.PlotElement = C1.Win.DorviRo.PlotElementEnum.Series;
                    break;
            }

            // series
            DataTable dt = engine.OlapTable;
            Dictionary<DataRow, bool> totalRows = engine.GetTotalRows();
            Dictionary<DataColumn, bool> totalColumns = engine.GetTotalColumns();
            // Counts the series only to decide the legend. For example, 6 columns with 2 of them
            // totals give 4 series; with ChartTotals active and 3 value fields, the count is 3.
            int seriesCount = dt.Columns.Count;
            if (totalColumns != null) seriesCount -= totalColumns.Count;
            bool chartTotals = _totals && engine.ShowTotalsColumns != C1.Olap.ShowTotals.None && totalColumns != null;
            if (chartTotals) seriesCount = engine.ValueFields.Count;

            // set legend visible state
            switch (ShowLegend)
            {
                case ShowLegend.Automatic:
                    // With Automatic, a single-series chart hides the legend, since the header
                    // already names the view.
                    Legend.Visible = seriesCount > 1;
                    break;
                case ShowLegend.Always:
                    Legend.Visible = true;
                    break;
                case ShowLegend.Never:
                    Legend.Visible = false;
                    break;
            }

            // display figures and totals
            for (int cnum = 0; cnum < dt.Columns.Count && data.SeriesList.Count < MaxSeries; cnum++)
            {
                DataColumn col = dt.Columns[cnum];
                if (chartTotals)
                {
                    if (totalColumns.ContainsKey(col))
                    {
                        AddSeries(col, totalRows);
                    }
                }
                else if (totalColumns == null || !totalColumns.ContainsKey(col))
                {
                    AddSeries(col, totalRows);
                }
            }

            // config x-axis
            C1.Win.DorviRo.Axis x = ChartArea.AxisX;
            x.AnnoMethod = C1.Win.DorviRo.AnnotationMethodEnum.ValueLabels;
            x.ValueLabels.Clear();
            x.TickMinor = C1.Win.DorviRo.TickMarksEnum.None;
            x.GridMajor.Thickness = 0;

            // build categories using view values
            IBindingList list = _olapPanel.OlapDefaultView;
            C1.Win.DorviRo.ValueLabelsCollection labels = x.ValueLabels;
            // Each label's value is labels.Count, so categories get X values 0, 1, 2 and so on.
            // These match the X values AddSeries gives to points, which are also numbered by
            // position after total rows are skipped.
            for (int rowIndex = 0; rowIndex < list.Count && labels.Count < MaxPoints; rowIndex++)
            {
                DataRowView drv = list[rowIndex] as DataRowView;
                if (totalRows == null || !totalRows.ContainsKey(drv.Row))
                {
                    C1.Olap.C1OlapKey key = engine.GetOlapKey(drv.Row);
                    if (key != null)
                    {
                        string categ = GetCaption(key);
                        labels.Add(labels.Count, categ);
                    }
                }
            }

            // configure y-axis
            C1.Win.DorviRo.Axis y = ChartArea.AxisY;
            y.TickMinor = C1.Win.DorviRo.TickMarksEnum.None;
            y.GridMajor.Thickness = 0;
            // Only the Y axis gridlines follow ShowGridLines; the constructor keeps X gridlines
            // hidden.
            y.GridMajor.Visible = _showGridlines;
            y.ValueLabels.Clear();
            string format = engine.ValueField.Format;
            // The engine's value field format is applied to the Y-axis labels only when it is
            // non-empty; otherwise the axis keeps its current format.
            if (!string.IsNullOrEmpty(format))
            {
                y.AnnoFormat = C1.Win.DorviRo.FormatEnum.UserDefined;
                y.AnnoFormatString = format;
            }

            // config chart title
            Header.Visible = _showTitle;
            Header.Text = _chartTitle ?? engine.GetViewTitle();
            // The header font is 1.3 times the control font, for example 12pt becomes 15.6pt.
            Header.Style.Font = new Font(Font.Name, Font.Size * 1.3f, Font.Style);

            // update scaling, scrolling, etc
            UpdateChartScale();
        }
        void AddSeries(DataColumn col, Dictionary<DataRow, bool> totalRows)
        {
            C1.Olap.C1OlapEngine engine = _olapPanel.OlapEngine;
            C1.Win.DorviRo.ChartData data = ChartGroups.Group0.ChartData;
            C1.Win.DorviRo.ChartDataSeries ds = data.SeriesList.AddNewSeries();
            // The column's OLAP key supplies both the series label and the value field whose
            // format is used in point tooltips.
            C1.Olap.C1OlapKey key = engine.GetOlapKey(col);
            C1.Olap.C1OlapField vf = key.ValueField;
            ds.Label = GetCaption(key);
            IBindingList list = engine.OlapDefaultView;
            for (int rowIndex = 0; rowIndex < list.Count && ds.PointData.Length < MaxPoints; rowIndex++)
            {
                DataRow row = (list[rowIndex] as DataRowView).Row;
                if (totalRows == null || !totalRows.ContainsKey(row))
                {
                    // The X value is the number of points already added, so skipped total rows
                    // leave no gaps in the X sequence. The Y value is converted by GetDouble.
                    PointF pt = new PointF(ds.PointData.Length, (float)GetDouble(row[col], data));
                    ds.PointData.Add(pt);
                }
            }
            if (ToolTip.PlotElement == C1.Win.DorviRo.PlotElementEnum.Points)
            {
                // The doubled braces become literal braces. A series labeled "East" with format
                // "n0" therefore gets the text "East", a line break, and {#YVAL:n0}, which appends
                // each point's Y value. Series-level tooltips get only the label.
                ds.TooltipText = string.Format("{0}\r\n{{#YVAL:{1}}}", ds.Label, vf != null ? vf.Format : string.Empty);
            }
            else
            {
                ds.TooltipText = ds.Label;
            }
            if (ChartType == ChartType.Scatter)
            {
                // For Scatter the connecting line is made transparent so it is not drawn; other
                // types get a 3-pixel line.
                ds.LineStyle.Color = Color.Transparent;
            }
            else
            {
                ds.LineStyle.Thickness = 3;
            }
        }
        string GetCaption(C1.Olap.C1OlapKey key)
        {
            C1.Olap.C1OlapEngine engine = _olapPanel.OlapEngine;
            StringBuilder sb = new StringBuilder();
            // Zero values gives the value field name. One value gives that value, followed by "; "
            // and the field name only when several value fields are charted. Several values are
            // joined with "; ", for example "2020; East".
            switch (key.Values.Length)
            {
                case 0:                    
                    if (key.ValueField != null) sb.Append(key.ValueField.Name);
                    break;
                case 1:
                    sb.Append(key.GetFormattedValue(0));
                    if (engine.ValueFields.Count > 1 && key.ValueField != null)
                    {
                        sb.AppendFormat("; {0}", key.ValueField.Name);
                    }
                    break;
                default:
                    for (int i = 0; i < key.Values.Length; i++)
                    {
                        if (i > 0) sb.Append("; ");
                        sb.Append(key.GetFormattedValue(i));
                    }
                    break;
            }
            return sb.ToString();
        }

        static double GetDouble(object value, C1.Win.DorviRo.ChartData cd)
        {
            if (value == null || value == DBNull.Value)
            {
                // Null and DBNull map to the chart data's Hole value rather than to zero.
                return cd.Hole;
            }
            if (value is Double)
            {
                return (Double)value;
            }
            if (value is DateTime)
            {
                // Dates become OLE Automation dates, which are day counts as doubles.
                return ((DateTime)value).ToOADate();
            }
            // Any other type goes through Convert.ChangeType, which throws when the value cannot
            // be converted to Double.
            return (Double)Convert.ChangeType(value, typeof(Double));
        }
        void UpdateChartScale()
        {
            // With no categories there is nothing to scroll, so the scroll bar is left unchanged.
            if (ChartArea.AxisX.ValueLabels.Count == 0) return;

            // compute chart size
            Graphics g = CreateGraphics();
            double size = 0;
            // Each label is assumed to need 40 pixels across, or 20 pixels of height when bars are
            // horizontal.
            SizeF labelSize = new SizeF(40, 20);
            int labelCount = ChartArea.AxisX.ValueLabels.Count;
            double labelsSize = 0;
            // Bar charts lay categories out vertically, so they compare label height against the
            // control height; every other type compares label width against the control width.
            if (ChartType == ChartType.Bar)
            {
                size = Height;
                labelsSize = labelSize.Height * labelCount;
            }
            else
            {
                size = Width;
                labelsSize = labelSize.Width * labelCount;
            }

            // see if we have room for all the labels
            if (labelsSize > size)
            {
                // The range from -0.5 to count-0.5 keeps half a category of margin at each end.
                // For example, 20 labels at 40 pixels need 800 pixels. In a 600-pixel-wide chart,
                // the scale becomes 0.75 and the visible scroll bar shows three quarters of the
                // categories at a time.
                ChartArea.AxisX.ScrollBar.Min = -0.5;
                ChartArea.AxisX.ScrollBar.Max = labelCount - 0.5;
                ChartArea.AxisX.ScrollBar.Scale = size / labelsSize;
                ChartArea.AxisX.ScrollBar.Visible = true;
            }
            else
            {
                // When all labels fit, the same range is kept with scale 1 and the scroll bar is
                // hidden.
                ChartArea.AxisX.ScrollBar.Min = -0.5;
                ChartArea.AxisX.ScrollBar.Max = labelCount - 0.5;
                ChartArea.AxisX.ScrollBar.Scale = 1;
                ChartArea.AxisX.ScrollBar.Visible = false;
            }
        }
		#endregion        
	}
}
