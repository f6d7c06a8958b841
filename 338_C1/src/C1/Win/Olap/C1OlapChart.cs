/*
 * Plots the current view of an OLAP panel as a Windows Forms chart built on the DorviRo base
 * control. Assigning DataSource subscribes to the panel's Updated event. That event and every
 * property setter call UpdateCharts, which rebuilds at once when the control is visible or the
 * call is forced; otherwise it leaves the forceUpdate flag set so that OnVisibleChanged rebuilds
 * later. UpdateData turns each qualifying column of the engine's OlapTable into a series through
 * AddSeries, and each visible row into an X-axis label through GetValueLabel, with GetValue
 * converting cells to doubles. ResizeScrollBar then sizes the category scroll bar, and it runs
 * again whenever the control is resized. WriteXml and ReadXml persist the display settings as
 * attributes of a single C1OlapChart element.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Xml;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Collections.Generic;
using C1.Win.Olap.Design;
using C1.Win.DorviRo;
using C1.Win.BrateTra;
using System.Windows.Forms;
using C1.Olap;
using C1.Win.Olap.Localization;

namespace C1.Win.Olap
{
    [Designer(typeof(C1OlapControlDesigner))]
    [DefaultProperty("DataSource")]
    [ToolboxBitmap(typeof(C1OlapChart), "C1OlapChart.png")]
    [LicenseProvider()]
    public class C1OlapChart : DorviRo
    {
        #region fields

        /// <summary>
        /// Caps applied while building: at most this many series are created, and each series and
        /// the category axis get at most DefaultMaxPoints points or labels.
        /// </summary>
        private const int DefaultMaxSeries = 20;
        private const int DefaultMaxPoints = 300;

        private C1OlapPanel dataSourceOlap;
        private ChartType chartType;
        private ShowLegend legendStyle;
        private bool drawTitle;
        private bool drawGridLines;
        private bool stacked;
        /// <summary>
        /// True while a rebuild is pending; UpdateCharts sets it and UpdateData clears it, so a
        /// rebuild skipped while hidden runs when the control becomes visible.
        /// </summary>
        private bool forceUpdate;
        private bool chartTotals;
        private ColorGeneration colorGeneration;
        private int maxSeries = DefaultMaxSeries;
        private int maxPoints = DefaultMaxPoints;
        /// <summary>
        /// Null means the header shows the engine's view title instead of a fixed text.
        /// </summary>
        private string chartTitle;

        #endregion

        #region public

        /// <summary>
        /// Each setter below runs only when the value differs from the current field, and each
        /// change triggers UpdateCharts; with no DataSource yet, a rebuild just clears the series
        /// and returns.
        /// </summary>
        public C1OlapChart()
            : base()
        {
            // Throws a LicenseException when no valid license is found, so nothing below runs
            // without one.
            LicenseManager.Validate(typeof(C1OlapChart), this);

            this.ShowGridLines = true;
            this.ShowTitle = true;
            this.ChartType = ChartType.Bar;
            this.ShowLegend = ShowLegend.Automatic;
            this.Stacked = true;
            this.ColorGeneration = ColorGeneration.Office2007;
            this.ToolTip.Enabled = true;

            // Vertical gridlines on the category axis stay off; ShowGridLines only controls the
            // Y-axis major gridlines in UpdateData.
            this.ChartArea.AxisX.GridMajor.Visible = false;

            base.BackColor = Color.Transparent;
            // Resizing changes the space available for category labels, so the scroll bar extent
            // is recomputed on every size change.
            base.SizeChanged += new EventHandler(C1OlapChart_SizeChanged);
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowAboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
		}

        public string ChartTitle
        {
            // Updates the header text at once, without a full rebuild; UpdateData applies the same
            // null rule the next time it runs.
            set
            {
                chartTitle = value;
                if (Header != null)
                {
                    // A null title means the view title from the engine is used, or an empty title
                    // if no DataSource has been assigned yet.
                    Header.Text = chartTitle != null ? chartTitle : (DataSource != null ? DataSource.OlapEngine.GetViewTitle() : string.Empty);
                }
            }
        }
        #region object model

        [DefaultValue(ChartType.Bar)]
        [C1Description("C1OlapChart.ChartType", "Gets or sets the chart type (Bar, Column, Line, Area, etc).")]
        public ChartType ChartType
        {
            get { return chartType; }
            set
            {
                if (value != chartType)
                {
                    chartType = value;
                    this.UpdateCharts();
                }
            }
        }

        [DefaultValue(true)]
        [C1Description("C1OlapChart.Stacked", "Gets or sets whether series should be stacked or placed side-by-side.")]
        public bool Stacked
        {
            get { return stacked; }
            set
            {
                if (value != stacked)
                {
                    stacked = value;
                    this.UpdateCharts();
                }
            }
        }

        [DefaultValue(ShowLegend.Automatic)]
        [C1Description("C1OlapChart.ShowLegend", "Gets or sets whether the chart includes a legend describing each series.")]
        public ShowLegend ShowLegend
        {
            get { return legendStyle; }
            set
            {
                if (value != legendStyle)
                {
                    legendStyle = value;
                    this.UpdateCharts();
                }
            }
        }

        [DefaultValue(true)]
        [C1Description("C1OlapChart.ShowTitle", "Gets or sets whether the chart contains a title above the data.")]
        public bool ShowTitle
        {
            get { return drawTitle; }
            set
            {
                if (value != drawTitle)
                {
                    drawTitle = value;
                    this.UpdateCharts();
                }
            }
        }

        [DefaultValue(true)]
        [C1Description("C1OlapChart.ShowGridLines", "Gets or sets whether the chart includes gridlines along the X axis.")]
        public bool ShowGridLines
        {
            get { return drawGridLines; }
            set
            {
                if (value != drawGridLines)
                {
                    drawGridLines = value;
                    this.UpdateCharts();
                }
            }
        }

        /// <summary>
        /// Hides the base property; the value is kept in this class and pushed to the base control
        /// during UpdateData.
        /// </summary>
        [DefaultValue(ColorGeneration.Office2007)]
        [C1Description("C1OlapChart.ColorGeneration", "Gets or sets the color scheme used for the data series.")]
        public new ColorGeneration ColorGeneration
        {
            get { return colorGeneration; }
            set
            {
                if (value != colorGeneration)
                {
                    colorGeneration = value;
                    this.UpdateCharts();
                }
            }
        }

        /// <summary>
        /// Kept out of the property grid and out of designer serialization, so the base control's
        /// property bag is not saved with the form.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override string PropBag
        {
            get { return base.PropBag; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ChartToolTip ToolTip
        {
            get { return base.ToolTip; }
        }

        [DefaultValue(typeof(Color), "Transparent")]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set 
            { 
                base.BackColor = value;
            }
        }

        #endregion

		#region update logic

		[DefaultValue(null)]
		public C1OlapPanel DataSource
		{
			get { return dataSourceOlap; }

			// Unsubscribes from the old panel before subscribing to the new one, so only the
			// current panel drives redraws; assigning the same panel again leaves a single
			// subscription. A rebuild always follows, even when the value is unchanged.
			set
			{
				if (dataSourceOlap != null)
					dataSourceOlap.Updated -= new EventHandler(OnDataSourceUpdated);
				dataSourceOlap = value;
				if (dataSourceOlap != null)
					dataSourceOlap.Updated += new EventHandler(OnDataSourceUpdated);
				this.UpdateCharts();
			}
		}

        [C1Description("C1OlapChart.MaxSeries", "Gets or sets the maximum number of data series shown in the chart.")]
        [DefaultValue(20)]
		public int MaxSeries
		{
			get { return maxSeries; }
			set
			{
				if (value != maxSeries)
				{
					maxSeries = value;
					this.UpdateCharts();
				}
			}
		}

        [DefaultValue(300)]
        [C1Description("C1OlapChart.MaxPoints", "Gets or sets the maximum number of points shown in each series.")]
		public int MaxPoints
		{
			get { return maxPoints; }
			set
			{
				if (value != maxPoints)
				{
					maxPoints = value;
					this.UpdateCharts();
				}
			}
		}

        [DefaultValue(false)]
        [C1Description("C1OlapChart.ChartTotals", "Gets or sets whether the chart should include only totals.")]
		public bool ChartTotals
		{
			get { return chartTotals; }
			set
			{
				if (value != chartTotals)
				{
					chartTotals = value;
					this.UpdateCharts();
				}
			}
		}

        /// <summary>
        /// Passes true so the chart is rebuilt even while hidden, then lets the base control
        /// process pending paints.
        /// </summary>
        public void Update()
		{
			this.UpdateCharts(true);
			base.Update();
		}

		private void OnDataSourceUpdated(object sender, EventArgs e)
		{
			this.UpdateCharts();
		}

		/// <summary>
		/// Runs the deferred rebuild only when the control becomes visible and an earlier update
		/// was skipped.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (base.Visible && forceUpdate)
			{
				this.UpdateCharts();
			}
		}

		private void C1OlapChart_SizeChanged(object sender, EventArgs e)
		{
			this.ResizeScrollBar();
		}

		#endregion
        #endregion

        #region serialization

        /// <summary>
        /// FileMode.Create truncates any existing file at the path.
        /// </summary>
        public void WriteXml(string path)
		{
            // write XML file
            using (FileStream fsXml = new FileStream(path, FileMode.Create))
            {
                using (XmlWriter xw = XmlWriter.Create(fsXml, C1OlapEngine.GetXmlWriterSettings()))
                {
                    this.WriteXml(xw);
                }
            }
		}

		/// <summary>
		/// Writes only these seven settings; MaxSeries, MaxPoints, ChartTitle and DataSource are
		/// not stored. Enums are written by name and booleans as "True" or "False", which ReadXml
		/// reads back.
		/// </summary>
		public void WriteXml(XmlWriter xw)
		{
			xw.WriteStartElement("C1OlapChart");
            xw.WriteAttributeString("ChartType", this.ChartType.ToString());
            xw.WriteAttributeString("ColorGeneration", this.ColorGeneration.ToString());
            xw.WriteAttributeString("ShowTitle", this.ShowTitle.ToString());
            xw.WriteAttributeString("ShowLegend", this.ShowLegend.ToString());
            xw.WriteAttributeString("ShowGridLines", this.ShowGridLines.ToString());
            xw.WriteAttributeString("Stacked", this.Stacked.ToString());
            xw.WriteAttributeString("ChartTotals", this.ChartTotals.ToString());
			xw.WriteEndElement();
		}

		public void ReadXml(string path)
		{
			using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
			{
				XmlReader xr = XmlReader.Create(fs);
                this.ReadXml(xr);
			}
        }

        /// <summary>
        /// Scans forward from the reader's current position until it reaches the C1OlapChart
        /// element. Missing attributes fall back to the same defaults the constructor uses. Each
        /// assignment goes through its property setter, so every changed setting triggers its own
        /// rebuild.
        /// </summary>
        public void ReadXml(XmlReader xr)
		{
			bool done = false;
			while (!done)
			{
				if (xr.NodeType == XmlNodeType.Element) 
				{
					string name = xr.Name;
					if (name == "C1OlapChart")
					{
                        this.ChartType = (ChartType)XmlAttributeReader.ReadEnumAttribute(xr, "ChartType", ChartType.Bar);
                        this.ColorGeneration = (ColorGeneration)XmlAttributeReader.ReadEnumAttribute(xr, "ColorGeneration", ColorGeneration.Office2007);
                        this.ShowTitle = XmlAttributeReader.ReadBoolAttribute(xr, "ShowTitle", true);
                        this.ShowLegend = (ShowLegend)XmlAttributeReader.ReadEnumAttribute(xr, "ShowLegend", ShowLegend.Automatic);
                        this.ShowGridLines = XmlAttributeReader.ReadBoolAttribute(xr, "ShowGridLines", true);
                        this.Stacked = XmlAttributeReader.ReadBoolAttribute(xr, "Stacked", true);
                        this.ChartTotals = XmlAttributeReader.ReadBoolAttribute(xr, "ChartTotals", false);
                        // Attributes are read while the reader is still on the element; a
                        // self-closing element has no content to skip, so reading ends here.
                        if (xr.IsEmptyElement)
                        {
                            return;
                        }
					}
				}

				// Stops at the closing tag of C1OlapChart, or at the end of the input. A
				// self-closing element gives no EndElement, so reading stops on the element itself.
				if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "C1OlapChart")
				{
					done = true;
				}
				else
				{
					done = !xr.Read();
				}
			}
        }

        #endregion

        #region implementation

        private void UpdateCharts()
        {
            UpdateCharts(false);
        }

        /// <summary>
        /// The parameter shadows the field: the field is always set to true here, marking a pending
        /// rebuild that UpdateData clears. Repaint is turned off while series and axes are changed
        /// and back on afterward.
        /// </summary>
        private void UpdateCharts(bool forceUpdate)
		{
            this.forceUpdate = true;
            if (this.Visible || forceUpdate)
            {
                this.Repaint = false;
                UpdateData();
                this.Repaint = true;
            }
        }

        /// <summary>
        /// Clears the field first, so an update raised while rebuilding does not leave a rebuild
        /// pending.
        /// </summary>
        private void UpdateData()
        {
            // prevent endless loop
            this.forceUpdate = false;

            // init
            this.ChartGroups.Group0.ChartData.SeriesList.Clear();
            base.ColorGeneration = (ColorGeneration)(-1); // workaround: DorviRo does not restore series colors when ColorGeneration doesn't effectively change
            base.ColorGeneration = colorGeneration;
            if (this.DataSource == null || this.DataSource.OlapEngine.OlapTable == null)
                return;

            // get engine and view
            C1OlapEngine eng = this.DataSource.OlapEngine;
            if (!eng.IsViewDefined)
                return;

            // get associated objects
            ChartData cd = this.ChartGroups.Group0.ChartData;
            ChartGroup cg = this.ChartGroups.Group0;
            Area ca = this.ChartArea;

			// basic settings
            cg.Stacked = this.Stacked;
            ca.PlotArea.Boxed = true	;
            cg.Use3D = false;

            // default 3D settings
            if (cg.Use3D)
            {
                View3D v3 = this.ChartArea.PlotArea.View3D;
                if (v3.Depth == 0) v3.Depth = 5;
                if (v3.Elevation == 0) v3.Elevation = 45;
                if (v3.Rotation == 0) v3.Rotation = 45;
            }

            // style
            ca.AxisX.Reversed = false;
            ca.Inverted = false;
            ca.AxisX.AnnotationRotation = -45;
            // Bar and Column both use the base Bar type. Bar also inverts the plot area, reverses
            // the category axis and keeps labels horizontal. Line and Scatter both map to XYPlot,
            // and Scatter is told apart later in AddSeries. Types not listed keep the previous
            // base chart type.
            switch (this.ChartType)
            {
                case ChartType.Bar:
                    cg.ChartType = Chart2DTypeEnum.Bar;
                    ca.Inverted = true;
                    ca.AxisX.Reversed = true;
                    ca.AxisX.AnnotationRotation = 0;
                    this.ToolTip.PlotElement = PlotElementEnum.Bar;
                    break;
                case ChartType.Column:
                    cg.ChartType = Chart2DTypeEnum.Bar;
                    this.ToolTip.PlotElement = PlotElementEnum.Bar;
                    break;
                case ChartType.Area:
                    cg.ChartType = Chart2DTypeEnum.Area;
                    this.ToolTip.PlotElement = PlotElementEnum.Line;
                    break;
                case ChartType.Line:
                case ChartType.Scatter:
                    cg.ChartType = Chart2DTypeEnum.XYPlot;
                    this.ToolTip.PlotElement = PlotElementEnum.Line;
                    break;
            }

            // get data table, detail rows the user doesn't want to see
            DataTable data = eng.OlapTable;
            Dictionary<DataRow, bool> details = eng.GetDetailRows();
            Dictionary<DataColumn, bool> totals = eng.GetTotalColumns();

            // used to workout legend/etc
            int numSeries = data.Columns.Count;
            if (totals != null) numSeries -= totals.Count;

            // chart series, one for each column
            bool useTotals = this.ChartTotals && eng.ShowTotalsColumns != ColumnTotals.None && totals != null;
            if (useTotals)
            {
                numSeries = eng.ValueFields.Count;
            }

            // legend
            switch (this.ShowLegend)
            {
                case ShowLegend.Automatic:
                    this.Legend.Visible = numSeries > 1;
                    break;
                case ShowLegend.Always:
                    this.Legend.Visible = true;
                    break;
                case ShowLegend.Never:
                    this.Legend.Visible = false;
                    break;
            }

            // create series from columns
            for (int col = 0; col < data.Columns.Count && cd.SeriesList.Count < this.MaxSeries; col++)
            {
                DataColumn column = data.Columns[col];

                if (useTotals)
                {
                    if (totals.ContainsKey(column))
                        AddSeries(column, details);
                }
                else
                {
                    if (totals == null || !totals.ContainsKey(column))
                        AddSeries(column, details);
                }
            }

            // category axis
            Axis ax = this.ChartArea.AxisX;
            // Category labels are keyed by position 0, 1, 2 and so on, matching the X values
            // AddSeries gives each point.
            ax.AnnoMethod = AnnotationMethodEnum.ValueLabels; // string annotations
            ax.ValueLabels.Clear();
            ax.TickMinor = TickMarksEnum.None;
            ax.GridMajor.Thickness = 0;

            // add value labels for each row
            IBindingList rows = this.DataSource.OlapDefaultView;
            ValueLabelsCollection vlc = ax.ValueLabels;
            // Detail rows and rows without an OLAP key are skipped, and no more than MaxPoints
            // labels are added.
            for (int r = 0; r < rows.Count && vlc.Count < this.MaxPoints; r++)
            {
                DataRowView drv = rows[r] as DataRowView;
                if (details == null || !details.ContainsKey(drv.Row))
                {
                    C1OlapKey key = eng.GetOlapKey(drv.Row);
                    if (key != null)
                    {
                        string label = GetValueLabel(key);
                        vlc.Add(vlc.Count, label);
                    }
                }
            }

            // value axis
            Axis ay = this.ChartArea.AxisY;
            ay.TickMinor = TickMarksEnum.None;
            ay.GridMajor.Thickness = 0;
            ay.GridMajor.Visible = this.ShowGridLines;
            ay.ValueLabels.Clear();

            // A format is applied only when the value field has one; otherwise the axis keeps
            // whatever annotation format it already had.
            string fmt = eng.ValueField.Format;
            if (!string.IsNullOrEmpty(fmt))
            {
                ay.AnnoFormat = FormatEnum.UserDefinedSingle;
                ay.AnnoFormatString = fmt;
            }

            // title
            this.Header.Visible = this.drawTitle;
            this.Header.Text = this.chartTitle != null ? this.chartTitle : eng.GetViewTitle();
            // The title is 1.3 times the control font, so a 9 pt font gives an 11.7 pt header.
            this.Header.Style.Font = new Font(this.Font.Name, this.Font.Size * 1.3f, this.Font.Style);

            // show or hide the scroll bar
            this.ResizeScrollBar();
        }

        /// <summary>
        /// Adds one series for a table column, labelled from the column's OLAP key, with a point
        /// for each non-detail row in view order. Each point's X is its index, so points line up
        /// with the category labels, and series stop at MaxPoints points.
        /// </summary>
        private void AddSeries(DataColumn column, Dictionary<DataRow, bool> details)
		{
			C1OlapEngine eng = this.DataSource.OlapEngine;
            ChartData cd = this.ChartGroups.Group0.ChartData;
            ChartDataSeries series = cd.SeriesList.AddNewSeries();

            // associate series to field definition
            C1OlapKey key = eng.GetOlapKey(column);
            C1OlapField vf = key.ValueField;

            // calculate label
            series.Label = GetValueLabel(key);

            // add data
            IBindingList rows = eng.OlapDefaultView;
            for (int r = 0; r < rows.Count && series.PointData.Length < this.MaxPoints; r++)
            {
                DataRow dr = (rows[r] as DataRowView).Row;
                if (details == null || !details.ContainsKey(dr))
                {
                    // Null and DBNull cells become the chart data's hole value, which leaves a gap
                    // in the series instead of a zero.
                    PointF pt = new PointF(series.PointData.Length, (float)GetValue(dr[column], cd));
                    series.PointData.Add(pt);
                }
            }

            // tooltips
            if (this.ToolTip.PlotElement == PlotElementEnum.Bar)
            {
                // The doubled braces give a literal "{#YVAL:fmt}", which DorviRo replaces with the
                // point's Y value. For example, the label "East" with format "n2" gives
                // "East\r\n{#YVAL:n2}".
                series.TooltipText = string.Format("{0}\r\n{{#YVAL:{1}}}", series.Label, vf != null ? vf.Format : string.Empty);
            }
            else
            {
                series.TooltipText = series.Label;
            }

            // scatter: hide lines
            if (this.ChartType == ChartType.Scatter)
            {
                series.LineStyle.Color = Color.Transparent;
            }
            else
            {
                series.LineStyle.Thickness = 3;
            }
        }

        /// <summary>
        /// Builds a display label from an OLAP key. With no values it is the value field's name.
        /// With one value it is that formatted value, followed by "; " and the field name when
        /// several value fields exist, for example "East; Sales". With more values they are joined
        /// by "; ", for example "East; Q1".
        /// </summary>
        private string GetValueLabel(C1OlapKey key)
        {
            C1OlapEngine eng = this.DataSource.OlapEngine;
            StringBuilder sb = new StringBuilder();
            int len = key.Values.Length;
            switch(len)
            {
                case 0:
                    if(key.ValueField != null)
                    {
                        sb.Append(key.ValueField.Name);
                    }
                    break;
                case 1:
                    sb.Append(key.GetFormattedValue(0));
                    if (eng.ValueFields.Count > 1 && key.ValueField != null)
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

        /// <summary>
        /// Doubles pass through unchanged, DateTime becomes its OLE Automation date number, and
        /// other types go through Convert.ChangeType, which throws when the value can't be
        /// converted; for example, an int 5 gives 5.0.
        /// </summary>
        private static double GetValue(object value, ChartData cd)
        {
            if (value == null || value == DBNull.Value)
            {
                return cd.Hole;
            }
            if (value is double)
            {
                return (double)value;
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToOADate();
            }
            return (double)Convert.ChangeType(value, typeof(double));
        }

        /// <summary>
        /// Assumes a fixed label size of 40 by 20 pixels. Bar charts lay labels along the height,
        /// using 20 per label; other types lay them along the width, using 40 per label.
        /// </summary>
        private void ResizeScrollBar()
        {
            // nothing to do if not drawing annotations
            if (this.ChartArea.AxisX.ValueLabels.Count == 0)
                return;

            // calculate room required for annotations
            double width = 0;
            using (Graphics g = this.CreateGraphics())
            {
                SizeF sz = new SizeF(40, 20);
                
                // calculate scroll bar extent, add room for 1 line if rotated
                int count = this.ChartArea.AxisX.ValueLabels.Count;
                double d = 0;
                switch (this.ChartType)
                {
                    case ChartType.Bar:
                        width = this.Height;
                        d = sz.Height * count;
                        break;
                    default:
                        width = this.Width;
                        d = sz.Width * count;
                        break;
                }
            
                // show the scroll bar if using more space than there is available
                if (d > width)
                {
                    this.ChartArea.AxisX.ScrollBar.Min = -0.5;
                    this.ChartArea.AxisX.ScrollBar.Max = count - 0.5;
                    this.ChartArea.AxisX.ScrollBar.Scale = width / d;
                    this.ChartArea.AxisX.ScrollBar.Visible = true;
                }
                else
                {
                    this.ChartArea.AxisX.ScrollBar.Min = -0.5;
                    this.ChartArea.AxisX.ScrollBar.Max = count - 0.5;
                    this.ChartArea.AxisX.ScrollBar.Scale = 1;
                    this.ChartArea.AxisX.ScrollBar.Visible = false;
                }
            }
        }
        #endregion
    }
}
