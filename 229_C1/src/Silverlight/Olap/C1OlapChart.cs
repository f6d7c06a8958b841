/*
 * Draws the result table of an OLAP engine as a chart inside a templated control. OnApplyTemplate
 * resolves the four named template parts, then UpdateChart rebuilds the chart. Each rebuild makes
 * one data series per result column and one axis label per result row, skipping total rows and,
 * depending on ChartTotals, either total or non-total columns. Every option is a dependency
 * property whose change callback triggers a rebuild, except ShowTitle, and the DataSource panel's
 * Updated event also triggers one. UpdateChartScale runs after each rebuild and on resize to add
 * scrolling when category labels do not fit, while WriteXml and ReadXml persist the options.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

using C1.Silverlight.Data;
using C1.Olap;
using C1.Silverlight.FlexGrid;
using C1.Silverlight.Chart;

namespace C1.Silverlight.Olap
{
    /// <summary>
    /// The template must supply all four parts with these names and types; OnApplyTemplate looks
    /// them up through the name constants declared further down.
    /// </summary>
    [TemplatePart(Name = "Legend", Type = typeof(DorviRoLegend))]
    [TemplatePart(Name = "Root", Type = typeof(Grid))]
    [TemplatePart(Name = "Chart", Type = typeof(DorviRo))]
    [TemplatePart(Name = "Title", Type = typeof(TextBlock))]
    public class C1OlapChart : Control
    {
        /// <summary>
        /// Default for the MaxSeries property; it is also used in the property's DefaultValue
        /// attribute.
        /// </summary>
        private const int MAX_SERIES = 100;
        private const int MAX_POINTS = 100;
        /// <summary>
        /// Dash pattern applied to the value-axis major grid lines in UpdateChart; it holds the
        /// single entry 1.
        /// </summary>
        private DoubleCollection _solidLine;
        /// <summary>
        /// Explicit title text; while null, the engine's view title is shown instead.
        /// </summary>
        private string _chartTitle;

        public C1OlapChart()
        {
            DefaultStyleKey = typeof(C1OlapChart);
            SetCustomDefaultValues();
        }

        /// <summary>
        /// Called only from the constructor, so the SizeChanged handler is attached exactly once
        /// per instance.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            _solidLine = new DoubleCollection();
            _solidLine.Clear();
            _solidLine.Add(1D);
            // The resize handler both clips the root grid and rescales the category axis.
            this.SizeChanged += new SizeChangedEventHandler(C1OlapChart_SizeChanged);
        }

        /// <summary>
        /// Each lookup appends to errors rather than throwing, so a single message reports every
        /// missing or mistyped part.
        /// </summary>
        public override void OnApplyTemplate()
        {
            string errors = string.Empty;
            base.OnApplyTemplate();

            _elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref errors);
            _elementChart = GetTemplateChild<DorviRo>(ChartElementName, true, ref errors);
            _elementLegend = GetTemplateChild<DorviRoLegend>(LegendElementName, true, ref errors);
            _elementTitle = GetTemplateChild<TextBlock>(TitleElementName, true, ref errors);

            // Template parts are dereferenced without null checks later, so UpdateChart only runs
            // when all four were found.
            if (!string.IsNullOrEmpty(errors))
            {
                // In design mode, or with no template, a faulty template is ignored silently and
                // the chart stays empty.
                if (Template != null && !PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1OlapChart.\nDetails: {0}",
                        errors));
                }
            }
            else
            {
                OnAfterApplyTemplate();
            }
        }

        /// <summary>
        /// Runs only after all four parts resolved successfully, so every _element field is
        /// non-null from here on.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            // The root grid's resources must contain a DataTemplate keyed "_chartTooltip";
            // UpdateChart later switches between it and "_pieChartTooltip" depending on ChartType.
            _tooltipTemplate = _elementRoot.Resources["_chartTooltip"] as DataTemplate;
            _elementChart.Palette = Palette.Cool;

            // The legend reads its entries from the chart, so it needs this link before the first
            // UpdateChart adds series.
            _elementLegend.Chart = _elementChart;

            UpdateChart();
        }

        public DorviRo ChartControl
        {
            get { return _elementChart; }
        }

        /// <summary>
        /// Setting the title takes effect immediately once the template is applied, without a full
        /// rebuild.
        /// </summary>
        public string ChartTitle
        {
            get
            {
                return _chartTitle;
            }
            set
            {
                _chartTitle = value;
                if (_elementTitle != null)
                {
                    // When null is assigned, the fallback reads DataSource.OlapEngine, so
                    // DataSource must already be set at that point.
                    _elementTitle.Text = _chartTitle ?? DataSource.OlapEngine.GetViewTitle();
                }
            }
        }

		/// <summary>
		/// Rebuilds everything from the engine's current result: chart type, legend, series, axis
		/// labels, axis styling and title, all inside one BeginUpdate/EndUpdate pair. Each early
		/// return still calls EndUpdate and UpdateChartScale, so the update bracket stays balanced.
		/// </summary>
		public void UpdateChart()
        {
			// Before the template is applied there is nothing to draw; the property callbacks can
			// call this method at any time.
			if (_elementChart == null)
				return;
			_elementChart.BeginUpdate();
			// Old series are removed first, so a missing DataSource or an undefined view leaves an
			// empty chart, not stale data.
			_elementChart.Data.Children.Clear();

			// cannot update/define default settings
			if (this.DataSource == null)
			{
				// With no series left, UpdateChartScale returns at its first check.
				_elementChart.EndUpdate();
				this.UpdateChartScale();
				return;
			}

			// cannot update/define our settings - bail
			C1OlapEngine engine = this.DataSource.OlapEngine;
			// Rows of this table drive the category labels and columns drive the series; the
			// legend rule below also counts them.
			DataTable dt = engine.OlapTable;
			// Without a defined view there are no fields to chart, so the chart is left empty.
			if (!engine.IsViewDefined)
			{
				_elementChart.EndUpdate();
				this.UpdateChartScale();
				return;
			}

			// Title visibility is applied here as well as in OnShowTitleChanged, so it is correct
			// after each rebuild.
			_elementTitle.Visibility = ShowTitle 
				? System.Windows.Visibility.Visible 
				: System.Windows.Visibility.Collapsed;

			// ChartType
			switch (ChartType)
			{
				// Maps the control's ChartType plus Stacked to the chart's own type, e.g. Column
				// with Stacked true becomes ColumnStacked.
				case ChartType.Area:
					_elementChart.ChartType = Stacked 
						? Chart.ChartType.AreaStacked 
						: Chart.ChartType.Area;
					break;
				case ChartType.Bar:
					_elementChart.ChartType = Stacked 
						? Chart.ChartType.BarStacked 
						: Chart.ChartType.Bar;
					break;
				case ChartType.Column:
					_elementChart.ChartType = Stacked 
						? Chart.ChartType.ColumnStacked 
						: Chart.ChartType.Column;
					break;
				case ChartType.Line:
					_elementChart.ChartType = Stacked 
						? Chart.ChartType.LineStacked 
						: Chart.ChartType.Line;
					break;
				case ChartType.Scatter:
					_elementChart.ChartType = Stacked 
						? Chart.ChartType.XYPlot 
						: Chart.ChartType.XYPlot;
					break;
				case ChartType.Pie:
					_elementChart.ChartType = Stacked
						? Chart.ChartType.PieStacked
						: Chart.ChartType.Pie;
					break;
			}

			// The rows are read in the engine's default view order, and CreateSeries walks the
			// same list, so series values and labels line up index by index.
			IList<DataRowView> view = engine.OlapDefaultView.SourceCollection as IList<DataRowView>;
			// Total rows and columns are looked up by object identity in these dictionaries;
			// either may be null.
			Dictionary<DataRow, bool> totalRows = engine.GetTotalRows();
			// A null totalCols disables the totals-only mode, because showTotals requires it to be
			// non-null.
			Dictionary<DataColumn, bool> totalCols = engine.GetTotalColumns();

			// show totals
			bool showTotals = ChartTotals && engine.ShowTotalsColumns !=
				ShowTotals.None && totalCols != null;

			// show legend
			switch (ShowLegend)
			{
				// Pie charts color each row, so their legend is useful only with more than one
				// row; other types color each column, so they need more than one column.
				case ShowLegend.Automatic:
					if(ChartType == ChartType.Pie)
						_elementLegend.Visibility = (dt.Rows.Count > 1) ? Visibility.Visible : Visibility.Collapsed;
					else
						_elementLegend.Visibility = (dt.Columns.Count > 1) ? Visibility.Visible : Visibility.Collapsed;
					break;
				case ShowLegend.Always:
					_elementLegend.Visibility = Visibility.Visible;
					break;
				case ShowLegend.Never:
					_elementLegend.Visibility = Visibility.Collapsed;
					break;
			}

			// The template is chosen before any series is built because CreateSeries copies
			// _tooltipTemplate into each series.
			if (ChartType == ChartType.Pie)
				_tooltipTemplate = _elementRoot.Resources["_pieChartTooltip"] as DataTemplate;
			else
				_tooltipTemplate = _elementRoot.Resources["_chartTooltip"] as DataTemplate;
			
			// create chart series
			for (int i = 0; i < dt.Columns.Count
				&& _elementChart.Data.Children.Count < MaxSeries; i++)
			{
				// The loop also stops as soon as the chart holds MaxSeries series, so with the
				// default of 100 a table of 150 columns shows only its first 100 eligible ones.
				var col = dt.Columns[i];
				// Totals-only mode keeps just the total columns that have an OLAP key; the other
				// branch keeps every non-total column.
				if (showTotals) // only totals
				{
					// A column with no key is not charted in this mode, because its label would
					// come from that key.
					var key = engine.GetOlapKey(col);
					if (totalCols.ContainsKey(col) && key != null)
					{
						var ds = CreateSeries(view, col);
						_elementChart.Data.Children.Add(ds);
					}
				}
				else if (totalCols == null || !totalCols.ContainsKey(col)) // no totals
				{
					// Without a totals dictionary, every column is charted.
					var ds = CreateSeries(view, col);
					_elementChart.Data.Children.Add(ds);
				}
			}

			// clear axes
			_elementChart.View.Axes.Clear();
			// Only scroll bars this control created are removed; see the Tag set below.
			RemoveAxisScrollBars();

			// create labels for x axis
			if (GroupAnnotations && engine.RowFields.Count > 1)
			{
				// Grouped labels need at least two row fields, one axis per level; with a single
				// row field the flat labels are used.
				CreateGroupLabels();
			}
			else
			{
				// Flat labels: one ValueLabel per charted row, positioned at the same index that
				// row's value has inside each series.
				var xValues = new List<ValueLabel>();
				// skip counts rows passed over so far, so every label is placed at the row's index
				// among the kept rows.
				int skip = 0;
				for (int i = 0; 
					i < view.Count 
					&& (ScrollPoints || xValues.Count < MaxPoints); i++)
				{
					// Each row is first assumed skipped and un-skipped below once it gets a label;
					// e.g. rows 0 and 1 normal, row 2 a total, row 3 normal gives row 3 the value
					// 3 - 1 = 2.
					skip++;
					// Without ScrollPoints the loop stops after MaxPoints labels, matching the cap
					// CreateSeries applies to values.
					var dr = view[i];
					if (totalRows == null ||
						!totalRows.ContainsKey(dr.GetRow()))
					{
						var key = engine.GetOlapKey(dr.GetRow());
						if (key != null)
						{
							// The trailing space in the label is part of its text as shown on the
							// axis.
							skip--;
							xValues.Add(new ValueLabel
							{
								Value = i - skip,
								Label = GetCaption(key) + " "
							});
						}
					}
				}

				// Pie charts name their slices from the same label list.
				if (ChartType == ChartType.Pie)
					_elementChart.Data.ItemNames = xValues;

				// Both axes are shown again here because CreateGroupLabels may have hidden one of
				// them in an earlier rebuild.
				AxisX.Visible = AxisY.Visible = true;
				// AxisX is the category axis for every type; for Bar it maps to the chart's
				// vertical axis.
				AxisX.ItemsSource = xValues;
				AxisX.ItemsLabelBinding = new Binding("Label");
				AxisX.ItemsValueBinding = new Binding("Value");
				// Category grid lines are removed; only the value axis gets grid lines, below.
				AxisX.MajorGridStroke = null; // remove unnecessary grid lines now

				// limit number of points
				if (ScrollPoints && view.Count > MaxPoints)
				{
					// With ScrollPoints on, every row is charted and the axis is zoomed so about
					// MaxPoints of them are visible at once.
					var scrollBar = new AxisScrollBar();
					// The Tag marks this scroll bar as created here, so RemoveAxisScrollBars
					// removes it on the next rebuild and leaves others in place.
					scrollBar.Tag = typeof(AxisScrollBar); // doesn't count
					// Bar charts run categories vertically, so the scroll direction is flipped for
					// them.
					scrollBar.FlowDirection = (ChartType == ChartType.Bar)
								? FlowDirection.RightToLeft
								: FlowDirection.LeftToRight;
					AxisX.ScrollBar = scrollBar;
					// Visible fraction of the axis, e.g. MaxPoints 100 and 400 rows give a scale
					// of 0.25.
					AxisX.Scale = (double)MaxPoints / view.Count;
				}
			}

			// create labels for y axis
			var axis = AxisY;
			// A null ItemsSource lets the chart generate value labels automatically.
			axis.ItemsSource = null;
			 // null means automatic generation
			axis.MinorTickStroke = null; // remove unnecessary ticks
			axis.MajorGridStroke = null; // remove unnecessary grid lines

			// Value annotations use the display format of the first value field when it has one.
			string format = engine.ValueFields[0].Format;
			if (!String.IsNullOrEmpty(format))
			{
				axis.AnnoFormat = format;
			}

			// _gridBrush is partly transparent, so the grid lines stay faint behind the data.
			axis.MajorGridStroke = ShowGridLines
				? _gridBrush as Brush : null;
			// The dash pattern and the thickness are set whether or not grid lines are shown, so
			// they are ready when the option is turned on.
			axis.MajorGridStrokeDashes = _solidLine;
			axis.MajorGridStrokeThickness = .5;

			// Horizontal category labels are slanted to save width; Bar labels run vertically and
			// stay level.
			_elementChart.View.AxisX.AnnoAngle =
                (ChartType == ChartType.Bar) ? 0 : -45;
            // For Bar the chart's AxisY carries the categories; it is reversed and its position
            // value differs from the other types.
            _elementChart.View.AxisY.Reversed = (ChartType == ChartType.Bar);
			_elementChart.View.AxisY.Value = (ChartType == ChartType.Bar) ? 0 : 1;

			// show title
			_elementTitle.Text = _chartTitle ?? engine.GetViewTitle();

			// set chart style
			_elementChart.Palette = Palette;

            // Closes the BeginUpdate opened at the top; UpdateChartScale runs afterwards because
            // it reads the finished label list.
            _elementChart.EndUpdate();

			// With series present, this replaces the scroll bar and scale set above on the
			// category axis, unless the axis has no label list or the type is Pie.
			this.UpdateChartScale();
        }

        #region ** public interface

        // write the properties below to an XML file
        public void WriteXml(string path)
        {
            // FileMode.Create truncates any existing file at path.
            using (FileStream fs = new FileStream(path, FileMode.Create))
                using (XmlWriter xw = XmlWriter.Create(fs, C1OlapEngine.GetXmlWriterSettings()))
                    WriteXml(xw);
        }

        // write the properties below to an XmlWriter
        public void WriteXml(XmlWriter xw)
        {
            // Writes a single empty element whose attributes hold the options; ReadXml relies on
            // these attribute names.
            xw.WriteStartElement("C1OlapChart");
            xw.WriteAttributeString("ChartType", this.ChartType.ToString());
            // The palette is stored under the attribute name "ColorGeneration", and ReadXml reads
            // it back under that same name.
            xw.WriteAttributeString("ColorGeneration", this.Palette.ToString());
            xw.WriteAttributeString("ShowTitle", this.ShowTitle.ToString());
			xw.WriteAttributeString("ShowLegend", this.ShowLegend.ToString());
            xw.WriteAttributeString("ShowGridLines", this.ShowGridLines.ToString());
            xw.WriteAttributeString("Stacked", this.Stacked.ToString());
            xw.WriteAttributeString("ChartTotals", this.ChartTotals.ToString());
            xw.WriteEndElement();
        }

        // read the properties below from an XML file
        public void ReadXml(string path)
        {
            // Opens the file read-only and hands the reader to the overload below.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                XmlReader xr = XmlReader.Create(fs);
                ReadXml(xr);
            }
        }

        // read the properties below from an XmlReader
        public void ReadXml(XmlReader xr)
        {
            // Advances node by node until it finds the C1OlapChart element, reaches its end
            // element, or the reader runs out of nodes.
            bool loop = false;
            while (!loop)
            {
                // The reader may already be positioned on the element, so the current node is
                // checked before the first Read.
                if (xr.NodeType == XmlNodeType.Element)
                {
                    switch (xr.Name)
                    {
                        case "C1OlapChart":
                            // Each option is read with the same default its property registration
                            // uses, e.g. ChartType falls back to Bar and Stacked to true.
                            this.UpdateBinding(C1OlapChart.ChartTypeProperty, "ChartType", (ChartType)XmlHelper.GetEnumAttribute(xr, "ChartType", ChartType.Bar));
                            this.UpdateBinding(C1OlapChart.PaletteProperty, "Palette", (Palette)XmlHelper.GetEnumAttribute(xr, "ColorGeneration", Palette.Cool));
                            this.UpdateBinding(C1OlapChart.ShowTitleProperty, "ShowTitle", XmlHelper.GetBoolAttribute(xr, "ShowTitle", true));
                            this.UpdateBinding(C1OlapChart.ShowLegendProperty, "ShowLegend", (ShowLegend)XmlHelper.GetEnumAttribute(xr, "ShowLegend", ShowLegend.Automatic));
                            this.UpdateBinding(C1OlapChart.ShowGridLinesProperty, "ShowGridLines", XmlHelper.GetBoolAttribute(xr, "ShowGridLines", true));
                            this.UpdateBinding(C1OlapChart.StackedProperty, "Stacked", XmlHelper.GetBoolAttribute(xr, "Stacked", true));
                            this.UpdateBinding(C1OlapChart.ChartTotalsProperty, "ChartTotals", XmlHelper.GetBoolAttribute(xr, "ChartTotals", false));
                            // After the element is handled, the loop ends without another Read, so
                            // the reader is still positioned on the C1OlapChart element.
                            loop = true;
                            break;
                    }
                }
                // Reaching the matching end element without finding its start leaves every
                // property unchanged.
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "C1OlapChart")
                    break;
                // Read returning false means the input ended, which also ends the loop.
                loop = loop || !xr.Read();
            }
        }

        /// <summary>
        /// When the property is bound to a C1OlapPage, the value is written to the page's property
        /// of the same name through reflection, so it travels back through the binding. In every
        /// other case the resulting exception (no binding, a different data item, no such property)
        /// is caught, and the value is set directly on this control.
        /// </summary>
        private void UpdateBinding(DependencyProperty property, string parentPropertyName, object value)
        {
            try
            {
                // Returns null when the property is not bound; the next line then throws and the
                // catch block handles it.
                var binding = this.GetBindingExpression(property);
                var parent = binding.DataItem as C1OlapPage;
                typeof(C1OlapPage).GetProperty(parentPropertyName).SetValue(parent, value, null);
            }
            catch
            {
                // Reflection on this type needs a public property named exactly
                // parentPropertyName, e.g. "Palette".
                typeof(C1OlapChart).GetProperty(parentPropertyName).SetValue(this, value, null);
            }
        }
        #endregion ** public interface

        #region ** event handlers for applied options

        /// <summary>
        /// The root grid is clipped to the control's current size so chart content cannot draw
        /// outside it.
        /// </summary>
        void C1OlapChart_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            RectangleGeometry geometry = new RectangleGeometry();
            geometry.Rect = new Rect(0, 0, this.ActualWidth, this.ActualHeight);
            _elementRoot.Clip = geometry;
            // Only a change along the category axis affects label fit: height for Bar, width for
            // the other types.
            if (ChartType == ChartType.Bar
				? e.PreviousSize.Height != e.NewSize.Height
				: e.PreviousSize.Width != e.NewSize.Width)
            {
                UpdateChartScale();
            }
        }

        /// <summary>
        /// Raised by the DataSource panel; each engine update rebuilds the chart in full.
        /// </summary>
        void _pivot_Updated(object sender, EventArgs e)
        {
            this.UpdateChart();
        }

        /// <summary>
        /// Moves the Updated subscription from the old panel to the new one, so a replaced panel no
        /// longer drives this chart; the redraw itself happens through that event.
        /// </summary>
        private void OnDataSourceChanged(C1OlapPanel oldValue)
        {
            if (oldValue != null)
            {
                oldValue.Updated -= _pivot_Updated;
            }
            if (this.DataSource != null)
            {
                this.DataSource.Updated += _pivot_Updated;
            }
        }

        private void OnShowGridLinesChanged(bool oldValue)
        {
            this.UpdateChart();
        }
        private void OnShowLegendChanged(ShowLegend oldValue)
        {
            this.UpdateChart();
        }
        /// <summary>
        /// Only toggles visibility; no rebuild is needed, and before the template is applied
        /// nothing happens.
        /// </summary>
        private void OnShowTitleChanged(bool oldValue)
        {
			if (_elementTitle != null)
			{
				_elementTitle.Visibility = ShowTitle 
					? System.Windows.Visibility.Visible 
					: System.Windows.Visibility.Collapsed;
			}
        }
        private void OnStackedChanged(bool oldValue)
        {
            this.UpdateChart();
        }
        private void OnChartTypeChanged(ChartType oldValue)
        {
            this.UpdateChart();
        }
        private void OnMaxSeriesChanged(int oldValue)
        {
            this.UpdateChart();
        }
        private void OnMaxPointsChanged(int oldValue)
        {
            this.UpdateChart();
        }
        private void OnChartTotalsChanged(bool oldValue)
        {
            this.UpdateChart();
        }
        private void OnPaletteChanged(Palette oldValue)
        {
            this.UpdateChart();
        }
		private void OnGroupAnnotationsChanged(bool oldValue)
        {
            this.UpdateChart();
        }
		private void OnScrollPointsChanged(bool oldValue)
        {
            this.UpdateChart();
        }

        #endregion ** event handlers for applied options

        /// <summary>
        /// Category axis: the chart's AxisY for Bar, whose categories run vertically, and AxisX
        /// otherwise.
        /// </summary>
        private Axis AxisX
        {
            get
            {
                if (ChartType == ChartType.Bar)
                    return _elementChart.View.AxisY;
                else
                    return _elementChart.View.AxisX;
            }
        }
        /// <summary>
        /// Value axis: the opposite of AxisX, so code that styles values works for every chart
        /// type.
        /// </summary>
        private Axis AxisY
        {
            get
            {
                if (ChartType == ChartType.Bar)
                    return _elementChart.View.AxisX;
                else
                    return _elementChart.View.AxisY;
            }
        }

        // create a chart series from a view and column
        private DataSeries CreateSeries(IList<DataRowView> view, DataColumn col)
        {
            // Needs DataSource to be set; callers reach this only after UpdateChart has checked
            // it.
            var engine = this.DataSource.OlapEngine;
            DataSeries ds = new DataSeries();

            // The series label comes from the column's OLAP key, formatted by GetCaption.
            var key = engine.GetOlapKey(col);
            ds.Label = GetCaption(key);
            // Every point in this series uses the tooltip template that UpdateChart chose for the
            // current chart type.
            ds.PointTooltipTemplate = _tooltipTemplate;
            // The series Tag carries the first value field's format, or an empty string when there
            // are no value fields.
            ds.Tag = engine.ValueFields.Count > 0
                ? engine.ValueFields[0].Format // data format
                : String.Empty; // data format
            
            // Values are gathered in the same row order and with the same skipping of total rows
            // as the category labels, so point k matches label k.
            var values = new List<double>();
            var totalRows = engine.GetTotalRows();
            // Without ScrollPoints only the first MaxPoints values are kept, matching the label
            // loop in UpdateChart.
            for (int i = 0; 
				i < view.Count 
				&& (ScrollPoints || values.Count < MaxPoints); i++)
            {
                DataRow dr = view[i].GetRow();
                if (!totalRows.ContainsKey(dr))
                {
                    // Each cell goes through GetDouble, so empty cells become NaN and dates become
                    // numbers.
                    values.Add(GetDouble(dr[col]));
                }
            }
            // The chart reads its points from this list.
            ds.ValuesSource = values;

            return ds;
        }
        /// <summary>
        /// Builds the display text for an OLAP key from its number of segments.
        /// </summary>
        private string GetCaption(C1OlapKey key)
        {
            StringBuilder sb = new StringBuilder();
			// Examples: no segments gives the value field caption; one segment gives e.g. "East",
			// or "East; Sales" when there are several value fields; three segments give "2020; Q1;
			// East".
			switch (key.Values.Length)
			{
				// Without a value field this case returns an empty string.
				case 0: // special case: value field caption
					if (key.ValueField != null)
					{
						sb.Append(key.ValueField.Caption);
					}
					break;
				case 1: // single row/column field, format the value
					sb.Append(key.GetFormattedValue(0));
					// The value field caption is appended only when more than one value field
					// could otherwise share the same label.
					if (DataSource.OlapEngine.ValueFields.Count > 1 
						&& key.ValueField != null)
					{
						sb.AppendFormat("; {0}",
							key.ValueField.Caption); // add the value field caption
					}
					break;
				// Multi-level keys join each formatted segment with "; ".
				default: // multiple row/column field, don't format the value, and separate with ;
					for (int i = 0; i < key.Values.Length; i++)
					{
						if (i > 0)
							sb.Append("; ");
						sb.Append(key.GetFormattedValue(i));
					}
					break;
			}
            return sb.ToString();
        }
        /// <summary>
        /// Turns a table cell into a chart coordinate.
        /// </summary>
        private static double GetDouble(object value)
        {
            // Null and DBNull both become NaN. Doubles pass through unchanged, DateTime becomes
            // its OLE Automation date number, and anything else goes through Convert with the
            // invariant culture, which throws for values it cannot convert.
            if (value == null || value == DBNull.Value)
                return Double.NaN;
            else if (value is double)
                return (double)value;
            else if (value is DateTime)
                return ((DateTime)value).ToOADate();
            else
                return (double)Convert.ChangeType(value, TypeCode.Double, System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Clears only scroll bars whose Tag is typeof(AxisScrollBar), which UpdateChart sets on
        /// the scroll bars it creates; other scroll bars are left in place.
        /// </summary>
        private void RemoveAxisScrollBars()
        {
            foreach(var axis in _elementChart.View.Axes)
            {
                if (axis.ScrollBar is AxisScrollBar)
                {
                    var scrollBar = axis.ScrollBar as AxisScrollBar;
                    if (typeof(AxisScrollBar).Equals(scrollBar.Tag))
                        axis.ScrollBar = null;
                }
            }
        }
        /// <summary>
        /// Builds one extra axis per row field, so each level of the row hierarchy gets its own
        /// band of labels, e.g. years above quarters. A label is added at a level only where that
        /// level's value, or a higher one, changes from the previous row, and a " " separator label
        /// is placed half a step before it.
        /// </summary>
        private void CreateGroupLabels()
        {
            // clear range axes
            _elementChart.View.Axes.Clear();

            var engine = this.DataSource.OlapEngine;

            // The same row list and total-row dictionary as UpdateChart, so positions match the
            // series points.
            IList<DataRowView> view = engine.OlapDefaultView.SourceCollection as IList<DataRowView>;
            Dictionary<DataRow, bool> totalRows = engine.GetTotalRows();

            // annLabels[j] holds the labels for row-field level j; the lists are created lazily in
            // the inner loop.
            var annLabels = new List<List<ValueLabel>>(engine.RowFields.Count - 1);
            // prevKey is null for the first row, so GetMergeIndex returns -1 and every level
            // starts a label there.
            C1OlapKey prevKey = null;
            // skip counts total rows and rows without a key seen so far; positions are i - skip,
            // as in the flat labels.
            int skip = 0;

            // create labels and range axes
            for (int i = 0; i < view.Count; i++)
            {
                // Each row is visited even when it is skipped, because the final-row adjustment
                // below must still run on the last row.
                var dr = view[i];
                var key = engine.GetOlapKey(dr.GetRow());

                int rangeLength = 0;
                bool addRange = false;

                // Levels run from the outermost row field, j = 0, to the innermost one.
                for (int j = 0; j < engine.RowFields.Count; j++) // for each level
                {
                    // Ensures a label list exists for level j before anything indexes into it.
                    if (annLabels.Count <= j)
                    {
                        annLabels.Add(new List<ValueLabel>());
                    }

                    // Total rows and rows without a key add no labels but make the row count as
                    // skipped.
                    if (!(totalRows != null && totalRows.ContainsKey(dr.GetRow())) && key != null) // don't show total headers
                    {
                        // e.g. a previous key ("2020","Q1") and a current key ("2020","Q2") give
                        // 0, so levels 1 and deeper get new labels and level 0 does not.
                        var mergeIndex = GetMergeIndex(key, prevKey);
                        // A level shows a new label only when the rows first differ at this level
                        // or above it.
                        if (mergeIndex < j) // show at this level
                        {
                            // The single-space text marks a separator; axis_AnnoCreated draws a
                            // vertical line for these labels.
                            annLabels[j].Add(new ValueLabel
                            {
                                Value = i - skip - .5,
                                Label = " "
                            });

                            // The actual value label, at the row's position among charted rows.
                            annLabels[j].Add(new ValueLabel
                            {
                                Value = i - skip,
                                Label = key.GetFormattedValue(j)
                            });

                            // Labels are added in pairs, so this index points at the label just
                            // added and is odd whenever the list has more than one pair.
                            rangeLength = annLabels[j].Count - 1;
                            // Only outer levels are centered; the innermost level keeps one label
                            // per row.
                            if (rangeLength > 1 && rangeLength % 2 == 1 
								&& j < engine.RowFields.Count - 1)
                            {
                                // Moves the previous group's label to the middle of its span, e.g.
                                // a previous label at 0 with the new group at 3 becomes 0 + (3 - 0
                                // - 1) / 2 = 1, centered over rows 0 to 2.
                                annLabels[j][rangeLength - 2].Value +=
                                    ((annLabels[j][rangeLength].Value
                                        - annLabels[j][rangeLength - 2].Value)
                                    - 1) / 2.0;
                            }
                        }
                    }
                    else
                    {
                        // Marks the row as skipped; skip is increased only after all levels are
                        // processed, so every level uses the same position for this row.
                        addRange = true; // mark this as possible range
                    }

                    // The last group at each outer level has no later group to trigger its
                    // centering, so it is centered here.
                    if (i == view.Count - 1 && j < engine.RowFields.Count - 1) // last row and not bottommost level
                    {
                        rangeLength = annLabels[j].Count - 1;
                        // e.g. 6 rows, skip 0 and a last label at 3 give 3 + (6 - 0 - 3 - 2) / 2 =
                        // 3.5.
                        annLabels[j][rangeLength].Value +=
                            ((view.Count - skip) - annLabels[j][rangeLength].Value - 2.0)/2.0;
                        // adjust for "leftover" labels
                    }
                }

                // The next row is compared against this one.
                prevKey = key;
                if (addRange)
                {
                    skip++;
                }
            }

            // create axes
            for (int i = annLabels.Count - 1; i >= 0; i--)
            {
                // Axes are added from the innermost level outward; only the innermost one gets the
                // bottom-level styling.
                var axis = CreateGroupAxis(i == engine.RowFields.Count -1);
                axis.ItemsSource = annLabels[i];

                _elementChart.View.Axes.Add(axis);
            }

            // The standard category axis is hidden, since the group axes replace it, and only the
            // value axis stays visible.
            _elementChart.View.AxisY.Visible = (ChartType != ChartType.Bar);
            _elementChart.View.AxisX.Visible = (ChartType == ChartType.Bar);
        }

        // calculate where the "merge index" between two point it, by comparing the key segment values
        private int GetMergeIndex(C1OlapKey key1, C1OlapKey key2)
        {
            // Returns the index of the last leading segment the two keys share: -1 when the first
            // segment differs, when either key is null, or when the lengths differ.
            int index = -1;
            // Keys of different lengths are treated as sharing nothing.
            if (key1 != null && key2 != null && key1.Values.Length == key2.Values.Length)
            {
                for (int i = 0; i < key1.Values.Length; i++)
                {
                    // Segments are compared by their formatted text, so two values that format the
                    // same count as equal.
                    if (key1.GetFormattedValue(i) == key2.GetFormattedValue(i))
                        index = i;
                    else
                        return index;
                }
            }
            // Reached when every segment matched, giving the last index, e.g. 1 for two identical
            // two-segment keys.
            return index;
        }

        /// <summary>
        /// Builds one annotation axis for a single level of group labels.
        /// </summary>
        private C1.Silverlight.Chart.Axis CreateGroupAxis(bool bottomLevel)
        {
            C1.Silverlight.Chart.Axis axis = new C1.Silverlight.Chart.Axis();
            axis.MajorTickThickness = 0; // remove ticks
            axis.ItemsLabelBinding = new Binding("Label");
            axis.ItemsValueBinding = new Binding("Value");

            // The axis type is copied from the category axis, so the group labels run along the
            // same direction as the categories.
            axis.AxisType = AxisX.AxisType;
            // Matches the reversed category axis that UpdateChart sets for Bar.
            axis.Reversed = ChartType == ChartType.Bar;
            axis.Position = AxisPosition.Near;
            // Dependent axes are placed alongside the plot; the existing comment states the
            // intent.
            axis.IsDependent = true; // don't press outside view

            // The handler draws the separator lines for " " labels.
            axis.AnnoCreated += new AnnoCreatedEventHandler(axis_AnnoCreated);

            // Only the innermost level turns its labels vertical for non-Bar types; the outer
            // levels hide their axis line instead.
            if (bottomLevel)
            {
                if (ChartType != ChartType.Bar) // vertical annotation layout
                {
                    axis.AnnoAngle = -90d;
                }
            }
            else
            {
                axis.AxisLine = new Line { StrokeThickness = 0 };
            }

            return axis; ;
        }

        /// <summary>
        /// Draws a vertical line at the right edge of each single-space separator label, spanning
        /// the annotation canvas height, in the label's own color.
        /// </summary>
        void axis_AnnoCreated(object sender, AnnoCreatedEventArgs e)
        {
			var tb = e.Label as TextBlock;
			if (tb != null && tb.Text == " ")
			{
				// The line's x position is the label's left offset plus its rendered width.
				var left = Canvas.GetLeft(tb) + tb.ActualWidth;
				e.Canvas.Children.Add(new Line
				{
					Stroke = tb.Foreground,
					X1 = left,
					X2 = left,
					Y1 = 0,
					Y2 = e.Canvas.Height
				});
			}
        }

		/// <summary>
		/// Decides whether the category labels fit the available length and, when they do not,
		/// shows a scroll bar and zooms the axis.
		/// </summary>
		private void UpdateChartScale()
        {
			// Returns early when no series exist, which includes an empty chart or an undefined
			// view.
			if (_elementChart.Data.Children.Count == 0)
				return;

            Axis axis = null;
            double size = 0;
            double labelSize = 0;
			// Pie charts have no category axis to scale.
			if (ChartType == ChartType.Pie)
				return;

            // Bar categories run vertically, measured against the chart height at about 20 units
            // per label; the other types use the width at about 40 units per label.
            if (ChartType == ChartType.Bar)
            {
                axis = _elementChart.View.AxisY;
                size = _elementChart.ActualHeight;
                labelSize = 20; // height
            }
            else
            {
                axis = _elementChart.View.AxisX;
                size = _elementChart.ActualWidth;
                labelSize = 40; // width
            }

            // A null ItemsSource means grouped labels or automatic labels, neither of which is
            // rescaled here.
            if (axis.ItemsSource == null)
                return;

            // chartSize is the length all labels would need, e.g. 50 labels at 40 units each is
            // 2000.
            var list = axis.ItemsSource as IList;
            var chartSize = labelSize * list.Count;
            // With GroupAnnotations on, labels are never turned into a scrolling axis here.
            if (chartSize > size && !GroupAnnotations) // does not fit; use scroll bars instead
            {
                axis.ScrollBar = new AxisScrollBar();
                // e.g. a chart 800 units wide against the 2000 units the labels need gives a scale
                // of 0.4.
                axis.Scale = size / chartSize;
            }
            else
            {
                // When everything fits, both axes are reset to no scroll bar and full scale, which
                // also drops any scroll bar set earlier.
                _elementChart.View.AxisX.ScrollBar = _elementChart.View.AxisY.ScrollBar = null;
                _elementChart.View.AxisX.Scale = _elementChart.View.AxisY.Scale = 1;
            }
        }
        #region Template parts & fields & animations

        // Element name constants
        internal const string RootElementName = "Root";
        /// <summary>
        /// These names must match the x:Name values of the parts in the control template.
        /// </summary>
        internal const string ChartElementName = "Chart";
        internal const string LegendElementName = "Legend";
        internal const string TitleElementName = "Title";

        /// <summary>
        /// Filled in OnApplyTemplate and null until then; UpdateChart checks only _elementChart
        /// before using them.
        /// </summary>
        internal Grid _elementRoot;
        internal DorviRo _elementChart;
        internal DorviRoLegend _elementLegend;
        internal TextBlock _elementTitle;

        // Other private fields
        private Brush _gridBrush = new SolidColorBrush(Color.FromArgb(0x50, 0x28, 0x28, 0x28));
        /// <summary>
        /// Tooltip template copied into every new series; UpdateChart swaps it between the pie and
        /// non-pie templates.
        /// </summary>
        private DataTemplate _tooltipTemplate;

        /// <summary>
        /// Attempts to get template child and validates its type.
        /// Returns null if element is not found or has bad type.
        /// </summary>
        /// <typeparam name="T">Expected type of the template child.</typeparam>
        /// <param name="childName">Name of the template child.</param>
        /// <param name="required">Indicates whether the template child is required. If it is required and validation fails, error message is set.</param>
        /// <param name="errors">User-friendly error message.</param>
        /// <returns>Template child element.</returns>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            // Looks the part up by name; a missing part or one of the wrong type both yield null,
            // and the error is recorded in errors.
            DependencyObject element = this.GetTemplateChild(childName);

            // Add error message
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, element, required, ref errors);

            return element as T;
        }

        /// <summary>
        /// Attempts to get template child and validates its type.
        /// Returns null if element is not found or has bad type.
        /// </summary>
        /// <typeparam name="T">Expected type of the template child.</typeparam>
        /// <param name="root">Element where template child resource should be looked for.</param>
        /// <param name="resourceName">Name of the template child resource.</param>
        /// <param name="required">Indicates whether the template child is required. If it is required and validation fails, error message is set.</param>
        /// <param name="errors">User-friendly error message.</param>
        /// <returns>Template child element.</returns>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            // Resources are looked up only in the given element's own resource dictionary.
            object element = root.Resources[resourceName];

            // Add error message
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, element, required, ref errors);

            return element as T;
        }

        /// <summary>
        /// Attempts to get a template child storyboard and validates its type.
        /// Returns null if element is not found or has bad type.
        /// </summary>
        /// <param name="root">Element where template child resource should be looked for.</param>
        /// <param name="resourceName">Name of the template child resource.</param>
        /// <param name="required">Indicates whether the template child is required. If it is required and validation fails, error message is set.</param>
        /// <param name="errors">User-friendly error message.</param>
        /// <returns>Template child storyboard</returns>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            // A typed wrapper around the generic lookup for storyboard resources.
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion

        #region DataSource property

        /// <summary>
        /// The panel that supplies the OLAP engine; setting it moves the Updated subscription to
        /// the new panel.
        /// </summary>
        public C1OlapPanel DataSource
        {
            get { return (C1OlapPanel)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }
        /// <summary>
        /// No default value is given, so DataSource starts as null and UpdateChart draws nothing
        /// until it is set.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
                DependencyProperty.Register("DataSource", typeof(C1OlapPanel), typeof(C1OlapChart), new PropertyMetadata(new PropertyChangedCallback(OnDataSourcePropertyChanged)));
        /// <summary>
        /// Like every property callback below, this casts the sender to C1OlapChart and forwards
        /// the old value to an instance handler.
        /// </summary>
        private static void OnDataSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = d as C1OlapChart;
            var oldValue = (C1OlapPanel)e.OldValue;
            source.OnDataSourceChanged(oldValue);
        }
        #endregion DataSource property
        #region ChartType property

        /// <summary>
        /// Gets or sets a value that determines the type
        /// of the chart to be displayed.
        /// </summary>
        [DefaultValue(ChartType.Bar)]
        public ChartType ChartType
        {
            // Changing the type triggers a full rebuild and also swaps which chart axis AxisX and
            // AxisY map to.
            get { return (ChartType)GetValue(ChartTypeProperty); }
            set { SetValue(ChartTypeProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ChartType"/> dependency property.
        /// </summary>
        [DefaultValue(ChartType.Bar)]
        public static readonly DependencyProperty ChartTypeProperty =
            DependencyProperty.Register(
                "ChartType", 
                typeof(ChartType), 
                typeof(C1OlapChart),
                new PropertyMetadata(ChartType.Bar,
                    new PropertyChangedCallback(OnChartTypePropertyChanged)));
        /// <summary>
        /// Forwards to OnChartTypeChanged, which rebuilds the chart.
        /// </summary>
        private static void OnChartTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = d as C1OlapChart;
            var oldValue = (ChartType)e.OldValue;
            source.OnChartTypeChanged(oldValue);
        }
        #endregion ChartType property
        #region Stacked property

        /// <summary>
        /// Gets or sets a value indicating whether the chart
        /// shows stacked content.
        /// </summary>
        [DefaultValue(true)]
        public bool Stacked
        {
            get { return (bool)GetValue(StackedProperty); }
            set { SetValue(StackedProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Stacked"/> dependency property.
        /// </summary>
        [DefaultValue(true)]
        public static readonly DependencyProperty StackedProperty =
            DependencyProperty.Register(
                "Stacked", 
                typeof(bool), 
                typeof(C1OlapChart),
                new PropertyMetadata(true,
                    new PropertyChangedCallback(OnStackedPropertyChanged)));
        /// <summary>
        /// Forwards to OnStackedChanged, which rebuilds the chart.
        /// </summary>
        private static void OnStackedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = d as C1OlapChart;
            var oldValue = (bool)e.OldValue;
            source.OnStackedChanged(oldValue);
        }
        #endregion Stacked property
        #region ShowLegend property

        /// <summary>
        /// Gets or sets a value indicating whether the chart
        /// shows a legend.
        /// </summary>
        [DefaultValue(ShowLegend.Automatic)]
        public ShowLegend ShowLegend
        {
            get { return (ShowLegend)GetValue(ShowLegendProperty); }
            set { SetValue(ShowLegendProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ShowLegend"/> dependency property.
        /// </summary>
        [DefaultValue(ShowLegend.Automatic)]
        public static readonly DependencyProperty ShowLegendProperty =
            DependencyProperty.Register(
                "ShowLegend",
                typeof(ShowLegend),
                typeof(C1OlapChart),
                new PropertyMetadata(ShowLegend.Automatic,
                    new PropertyChangedCallback(OnShowLegendPropertyChanged)));
        /// <summary>
        /// Forwards to OnShowLegendChanged; legend visibility is recalculated during the rebuild.
        /// </summary>
        private static void OnShowLegendPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = d as C1OlapChart;
            var oldValue = (ShowLegend)e.OldValue;
            source.OnShowLegendChanged(oldValue);
        }

        #endregion ShowLegend property
        #region ShowTitle property

        /// <summary>
        /// Gets or sets a value indicating whether the chart
        /// shows the title.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowTitle
        {
            get { return (bool)GetValue(ShowTitleProperty); }
            set { SetValue(ShowTitleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ShowTitle"/> dependency property.
        /// </summary>
        [DefaultValue(true)]
        public static readonly DependencyProperty ShowTitleProperty =
            DependencyProperty.Register(
                "ShowTitle",
                typeof(bool),
                typeof(C1OlapChart),
                new PropertyMetadata(true,
                    new PropertyChangedCallback(OnShowTitlePropertyChanged)));
        /// <summary>
        /// Forwards to OnShowTitleChanged, which only toggles the title's visibility.
        /// </summary>
        private static void OnShowTitlePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = d as C1OlapChart;
            var oldValue = (bool)e.OldValue;
            source.OnShowTitleChanged(oldValue);
        }
        #endregion ShowTitle property

        #region ShowGridLines property

        /// <summary>
        /// Gets or sets a value indicating whether the chart
        /// shows gridlines along the primary axes.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowGridLines
        {
            get { return (bool)GetValue(ShowGridLinesProperty); }
            set { SetValue(ShowGridLinesProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ShowGridLines"/> dependency property.
        /// </summary>
        [DefaultValue(true)]
        public static readonly DependencyProperty ShowGridLinesProperty =
            DependencyProperty.Register(
                "ShowGridLines",
                typeof(bool),
                typeof(C1OlapChart),
                new PropertyMetadata(true,
                    new PropertyChangedCallback(OnShowGridLinesPropertyChanged)));
        /// <summary>
        /// Forwards to OnShowGridLinesChanged, which rebuilds the chart.
        /// </summary>
        private static void OnShowGridLinesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = d as C1OlapChart;
            var oldValue = (bool)e.OldValue;
            source.OnShowGridLinesChanged(oldValue);
        }
        #endregion ShowGridLines property

        #region Palette property

        /// <summary>
        /// Gets or sets a ColorGeneration that determines the colors that are
        /// applied to the plot area of the chart.
        /// </summary>
        [DefaultValue(Palette.Cool)]
        public Palette Palette
        {
            get { return (Palette)GetValue(PaletteProperty); }
            set { SetValue(PaletteProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Palette"/> dependency property.
        /// </summary>
        [DefaultValue(Palette.Cool)]
        public static readonly DependencyProperty PaletteProperty =
            DependencyProperty.Register(
                "Palette",
                typeof(Palette),
                typeof(C1OlapChart),
                new PropertyMetadata(Palette.Cool,
                    new PropertyChangedCallback(OnPalettePropertyChanged)));
        /// <summary>
        /// Forwards to OnPaletteChanged; UpdateChart copies this value to the chart, replacing the
        /// Cool palette set in OnAfterApplyTemplate.
        /// </summary>
        private static void OnPalettePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = d as C1OlapChart;
            var oldValue = (Palette)e.OldValue;
            source.OnPaletteChanged(oldValue);
        }
        #endregion Palette property

        #region MaxSeries property

        /// <summary>
        /// Gets or sets a value indicating the maximum number of data
        /// series to chart.
        /// </summary>
		[DefaultValue(MAX_SERIES)]
        public int MaxSeries
        {
            // Upper bound on the number of series UpdateChart adds; columns beyond it are not
            // drawn.
            get { return (int)GetValue(MaxSeriesProperty); }
            set { SetValue(MaxSeriesProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="MaxSeries"/> dependency property.
        /// </summary>
		[DefaultValue(MAX_SERIES)]
        public static readonly DependencyProperty MaxSeriesProperty =
            DependencyProperty.Register(
                "MaxSeries",
                typeof(int),
                typeof(C1OlapChart),
                new PropertyMetadata(MAX_SERIES,
                    new PropertyChangedCallback(OnMaxSeriesPropertyChanged)));
        /// <summary>
        /// Forwards to OnMaxSeriesChanged, which rebuilds the chart.
        /// </summary>
        private static void OnMaxSeriesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = d as C1OlapChart;
            var oldValue = (int)e.OldValue;
            source.OnMaxSeriesChanged(oldValue);
        }
        #endregion MaxSeries property

        #region MaxPoints property

        /// <summary>
        /// Gets or sets a value indicating the maximum number of data
        /// points to chart.
        /// </summary>
		[DefaultValue(MAX_POINTS)]
        public int MaxPoints
        {
            // Without ScrollPoints, this caps both the labels and the values per series; with
            // ScrollPoints, it sets how many points fit in one scroll view.
            get { return (int)GetValue(MaxPointsProperty); }
            set { SetValue(MaxPointsProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="MaxPoints"/> dependency property.
        /// </summary>
		[DefaultValue(MAX_POINTS)]
        public static readonly DependencyProperty MaxPointsProperty =
            DependencyProperty.Register(
                "MaxPoints",
                typeof(int),
                typeof(C1OlapChart),
                new PropertyMetadata(MAX_POINTS,
                    new PropertyChangedCallback(OnMaxPointsPropertyChanged)));
        /// <summary>
        /// Forwards to OnMaxPointsChanged, which rebuilds the chart.
        /// </summary>
        private static void OnMaxPointsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = d as C1OlapChart;
            var oldValue = (int)e.OldValue;
            source.OnMaxPointsChanged(oldValue);
        }
        #endregion MaxPoints property

        #region ChartTotals property

        /// <summary>
        /// Gets or sets a value indicating whether the chart should
        /// include only totals.
        /// </summary>
        [DefaultValue(false)]
        [Description("Gets or sets whether the chart should include only totals.")]
        public bool ChartTotals
        {
            // Has an effect only when the engine shows total columns and reports them.
            get { return (bool)GetValue(ChartTotalsProperty); }
            set { SetValue(ChartTotalsProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ChartTotals"/> dependency property.
        /// </summary>
        [Description("Gets or sets whether the chart should include only totals.")]
        [DefaultValue(false)]
        public static readonly DependencyProperty ChartTotalsProperty =
            DependencyProperty.Register(
                "ChartTotals",
                typeof(bool),
                typeof(C1OlapChart),
                new PropertyMetadata(false,
                    new PropertyChangedCallback(OnChartTotalsPropertyChanged)));
        /// <summary>
        /// Forwards to OnChartTotalsChanged, which rebuilds the chart.
        /// </summary>
        private static void OnChartTotalsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = d as C1OlapChart;
            var oldValue = (bool)e.OldValue;
            source.OnChartTotalsChanged(oldValue);
        }
        #endregion ChartTotals property
        
		#region GroupAnnotations property

        /// <summary>
        /// Gets or sets a value indicating whether the chart should
        /// group x-axis annotations.
        /// </summary>
        [DefaultValue(false)]
        public bool GroupAnnotations
        {
            // Takes effect only with more than one row field; it also stops UpdateChartScale from
            // adding a scroll bar.
            get { return (bool)GetValue(GroupAnnotationsProperty); }
            set { SetValue(GroupAnnotationsProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="GroupAnnotations"/> dependency property.
        /// </summary>
        [DefaultValue(false)]
        public static readonly DependencyProperty GroupAnnotationsProperty =
            DependencyProperty.Register(
                "GroupAnnotations",
                typeof(bool),
                typeof(C1OlapChart),
                new PropertyMetadata(false,
                    new PropertyChangedCallback(OnGroupAnnotationsPropertyChanged)));
        /// <summary>
        /// Forwards to OnGroupAnnotationsChanged, which rebuilds the chart.
        /// </summary>
        private static void OnGroupAnnotationsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = d as C1OlapChart;
            var oldValue = (bool)e.OldValue;
            source.OnGroupAnnotationsChanged(oldValue);
        }
        #endregion GroupAnnotations property

        #region ScrollPoints property

        /// <summary>
        /// Gets or sets a value indicating whether the chart should
        /// show scrollbars when there are too many points.
        /// </summary>
        [DefaultValue(false)]
        public bool ScrollPoints
        {
            // When true, every row is charted and the category axis scrolls instead of being cut
            // off at MaxPoints.
            get { return (bool)GetValue(ScrollPointsProperty); }
            set { SetValue(ScrollPointsProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ScrollPoints"/> dependency property.
        /// </summary>
        [DefaultValue(false)]
        public static readonly DependencyProperty ScrollPointsProperty =
            DependencyProperty.Register(
                "ScrollPoints",
                typeof(bool),
                typeof(C1OlapChart),
                new PropertyMetadata(false,
                    new PropertyChangedCallback(OnScrollPointsPropertyChanged)));
        /// <summary>
        /// Forwards to OnScrollPointsChanged, which rebuilds the chart.
        /// </summary>
        private static void OnScrollPointsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = d as C1OlapChart;
            var oldValue = (bool)e.OldValue;
            source.OnScrollPointsChanged(oldValue);
        }

        #endregion ScrollPoints property
    }
}
