/*
 * Defines a report field that draws a chart as a picture. It holds the chart's data-source
 * settings and appearance flags, plus a set of chart sub-objects (titles, legend, labels, 2D and
 * 3D areas and groups, visual effects) that are created in the constructor and whose
 * PropertyChanged events it raises as its own. When a report is built, InternalBuildBrick renders
 * the chart through ChartRenderer into an image brick sized to the field, and shows a text brick
 * with the exception if rendering fails. A nested PropsTable reads and writes the settings by name
 * for report serialization, and AssignFrom copies them between fields. Import converts a legacy
 * XML CustomField node into these objects, and its steps must run in order because later ones read
 * the chart type and series that earlier ones create.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.Design;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
using C1.Win.Interop;
using C1.Win.Localization;
using Forms = System.Windows.Forms;
using System.Security.Permissions;
using C1.Win.FlexReport.Legacy;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Every chart sub-object is created once in Init and never replaced. AssignFrom and
	/// deserialization change those instances in place, so the change-notification handlers
	/// attached in Init stay in effect.
	/// </summary>
	[TypeConverter(typeof(ChartFieldTypeConverter))]
	public class ChartField : FieldBase
	{
		#region + Constants & Properties

		/// <summary>
		/// Color can't be a compile-time constant, so the default data color is a static readonly
		/// field. The field initializer, ShouldSerializeDataColor and ResetDataColor all share it.
		/// </summary>
		private static readonly Color _defDataColor = C1Colors.FromRgb(70, 130, 180); //.SteelBlue
		/// <summary>
		/// Default values used as field initializers and, for the enum and bool settings, passed to
		/// the PropsTable writers as their default argument.
		/// </summary>
		private const Chart.ChartImageType c_DefImageType = Chart.ChartImageType.Emf;
		private const string c_DefPalette = "";
		private const Chart.ChartVisualizationType c_DefVisualizationType = Chart.ChartVisualizationType.Chart2D;
		private const string c_DefDataSource = "";
		private const string c_DefFilterExpression = "";
		private const bool c_DefUseGrayscale = false;
		private const bool c_DefUseAntiAliasedGraphics = false;
		private const bool c_DefUseAntiAliasedText = false;
		private const Chart.ChartColorGeneration c_DefColorGeneration = Chart.ChartColorGeneration.Standard;

		//========================================

		private const string c_ImageType = "ImageType";
		/// <summary>
		/// Property names used as keys in the PropsTable. DataColor, Palette and ImageType are also
		/// the element names read from legacy XML during import.
		/// </summary>
		private const string c_DataColor = "DataColor";
		private const string c_Palette = "Palette";
		private const string c_DataSource = "DataSource";
		private const string c_FilterExpression = "FilterExpression";
		private const string c_VisualizationType = "VisualizationType";
		private const string c_UseGrayscale = "UseGrayscale";
		private const string c_UseAntiAliasedGraphics = "UseAntiAliasedGraphics";
		private const string c_UseAntiAliasedText = "UseAntiAliasedText";
		private const string c_ColorGeneration = "ColorGeneration";
		private const string c_DefaultStyle = "DefaultStyle";
		private const string c_Header = "Header";
		private const string c_Footer = "Footer";
		private const string c_Legend = "Legend";
		private const string c_ChartLabels = "ChartLabels";
		private const string c_ChartArea2D = "ChartArea2D";
		private const string c_ChartArea3D = "ChartArea3D";
		private const string c_ChartGroups2D = "ChartGroups2D";
		private const string c_ChartGroups3D = "ChartGroups3D";
		private const string c_VisualEffects = "VisualEffects";

		#endregion + Constants & Properties

		#region Data fields

		/// <summary>
		/// _imageType, _visualizationType and _colorGeneration have no initializer, so they start
		/// at their enum's zero value, while the string fields start empty.
		/// </summary>
		private Chart.ChartImageType _imageType;

		// Chart Data
		private string _dataSource = c_DefDataSource;
		private string _filterExpression = c_DefFilterExpression;
		private Chart.ChartVisualizationType _visualizationType;

		// Chart Appearance
		private bool _useGrayscale;
		private bool _useAntiAliasedGraphics;
		private bool _useAntiAliasedText;
		private ChartColorGeneration _colorGeneration;
		private Color _dataColor = _defDataColor;
		private string _palette = c_DefPalette;

		/// <summary>
		/// The sub-objects that make up the chart model. Init creates each one with this field as
		/// owner, and the public properties expose them through getters only.
		/// </summary>
		private Chart.ChartStyle _defaultStyle;

		private Chart.ChartTitle _header;
		private Chart.ChartTitle _footer;
		private Chart.ChartLegend _legend;
		private Chart.ChartLabels _chartLabels;

		private Chart.Chart2DArea _chartArea2D;
		private Chart.Chart3DArea _chartArea3D;

		private Chart.Chart2DGroups _chartGroups2D;
		private Chart.Chart3DGroups _chartGroups3D;

		private Chart.ChartVisualEffects _visualEffects;

		#endregion Data fields

		#region ** Constructor

		/// <summary>
		/// Init must run here, because every sub-object property getter and import method
		/// dereferences the objects it creates.
		/// </summary>
		public ChartField()
		{
			Init();
		}

		#endregion ** Constructor

		#region Import legacy

		/// <summary>
		/// The base import runs first. The chart settings then come from the CustomField child
		/// node, and a node without one leaves the chart at its constructed defaults.
		/// </summary>
		internal override void Import(XmlNodeWrapperBase node)
		{
			base.Import(node);

			var customFieldNode = node.SelectSingleNode("CustomField");
			ImportCustomField(customFieldNode);
		}

		void ImportCustomField(XmlNodeWrapperBase node)
		{
			if (node == null)
				return;

			// Order matters here. ImportChartType sets Group0.ChartType, which ImportChartLabels
			// and ImportLegend read. ImportChartData creates the series that ImportChartLabels,
			// ImportLegend and the histogram part of ImportChartGroup iterate over or count.
			ImportRecordSource(node);
			ImportChartType(node);
			ImportChartData(node);
			ImportChartAxes(node);
			ImportPlotArea(node);
			ImportChartGroup(node);
			ImportChartLabels(node);
			ImportLegend(node);
			ImportMisc(node);
		}

		/// <summary>
		/// A non-empty RecordSource gets its own data source. It is copied from the report's main
		/// one through AssignFrom, named after the field plus the DataSource suffix (a field Chart1
		/// gives Chart1DataSource), added to the report and selected for this chart. With no
		/// RecordSource, or no main data source, DataSource stays empty.
		/// </summary>
		void ImportRecordSource(XmlNodeWrapperBase node)
		{
			string recordSource = Legacy.Utils.ReadString(node, "RecordSource", string.Empty);
			if (string.IsNullOrEmpty(recordSource))
				return;

			// ParentReport is dereferenced without a check, so the field must already belong to a
			// report when it is imported.
			DataSource mainDataSource = this.ParentReport.DataSource;
			if (mainDataSource == null)
				return;

			DataSource source = new DataSource();
			source.AssignFrom(mainDataSource);
			source.Name = this.Name + c_DataSource;
			source.RecordSource = recordSource;
			ParentReport.DataSources.Add(source);

			this.DataSource = source.Name;
		}

		/// <summary>
		/// Maps the legacy numeric chart type onto the Chart2DType of the first group. Codes 1 to 9
		/// map as listed; any other code, including 0 when the element is missing, becomes a Bar
		/// with the area inverted and the X axis reversed.
		/// </summary>
		void ImportChartType(XmlNodeWrapperBase node)
		{
			int chartType = Legacy.Utils.ReadInt(node, "ChartType", 0);
			Chart.Chart2DType type;
			switch (chartType)
			{
				case 1:
					type = Chart.Chart2DType.Area;
					break;

				case 2:
					type = Chart.Chart2DType.XYPlot;
					break;

				case 3:
					type = Chart.Chart2DType.Pie;
					break;

				case 4:
					// no mapping: build scatter chart in legacy
					// map to C5 Scatter
					type = Chart.Chart2DType.XYPlot;
					break;

				case 5:
					type = Chart.Chart2DType.Bar;
					break;

				case 6:
					type = Chart.Chart2DType.Step;
					break;

				case 7:
					type = Chart.Chart2DType.Histogram;
					break;

				case 8:
					type = Chart.Chart2DType.Radar;
					break;

				case 9:
					type = Chart.Chart2DType.Polar;
					break;

				default:
					// map to C5 bar
					type = Chart.Chart2DType.Bar;
					// These two settings are made only in this fallback, and the later axis import
					// doesn't touch Inverted or Reversed.
					_chartArea2D.Inverted = true;
					_chartArea2D.AxisX.Reversed = true;
					break;
			}

			_chartGroups2D.Group0.ChartType = type;
		}

		void ImportChartData(XmlNodeWrapperBase node)
		{
			// The chart type is read again here instead of taken from Group0.ChartType. The legacy
			// codes therefore decide pie labels (3) and hidden series lines (2), while code 4 also
			// maps to XYPlot but keeps its lines.
			int chartType = Legacy.Utils.ReadInt(node, "ChartType", 0);
			string valueX = Legacy.Utils.ReadString(node, "DataX", string.Empty);
			string valueYs = Legacy.Utils.ReadString(node, "DataY", string.Empty);
			int aggregate = Legacy.Utils.ReadInt(node, "Aggregate", 0);
			Color defColor = C1Colors.FromRgb(70, 130, 180); //.SteelBlue
			Color dataColor = Legacy.Utils.ReadColor(node, c_DataColor, defColor);
			string palette = Legacy.Utils.ReadString(node, c_Palette, string.Empty);
			string valueYLabels = Legacy.Utils.ReadString(node, "DataYLabels", string.Empty);
			int seriesOffset = Legacy.Utils.ReadInt(node, "SeriesOffset", 0);

			bool usePercent = chartType == 3;
			bool noMarker = chartType == 2;

			this.DataColor = dataColor;
			this.Palette = palette;
			// A non-empty palette switches color generation to Palette; an empty one selects
			// Standard.
			this.ColorGeneration = string.IsNullOrEmpty(palette) ?
				 ChartColorGeneration.Standard : ChartColorGeneration.Palette;

			// Group0's ChartData is expected to be a Chart2DData here, since the result is used
			// without a null check.
			Chart2DData chartData = _chartGroups2D.Group0.ChartData as Chart2DData;

			// DataX, when present, becomes the only category group expression.
			if (!string.IsNullOrEmpty(valueX))
				chartData.CategoryGroups.AddNewGroup(valueX);

			// Aggregate 0 means no aggregation: each record becomes its own point, and the Y
			// expressions below are used unchanged.
			if (aggregate == 0)
				chartData.IsForEachRecord = true;

			char[] delimit = { ';' };
			// DataY and DataYLabels are semicolon-separated lists paired by position, and an empty
			// DataY yields no series. Example: DataY "Sales;Cost" with DataYLabels "Revenue" gives
			// two series, labelled Revenue and Cost.
			string[] ys = string.IsNullOrEmpty(valueYs) ? new string[0] : valueYs.Split(delimit);
			string[] yLabels = string.IsNullOrEmpty(valueYLabels) ? new string[0] : valueYLabels.Split(delimit);

			for (int i = 0; i < ys.Length; ++i)
			{
				string expr = ys[i];
				ChartDataSeries series = chartData.SeriesValues.AddNewSeries();
				// For pie charts every series label is a single space, so the series names show as
				// blank.
				string label = usePercent ? " " : (i < yLabels.Length ? yLabels[i] : expr);
				series.Label = label;

				// Every series gets the same SeriesOffset read from the node.
				series.Offset = seriesOffset;
				if (noMarker)
					series.LineStyle.Pattern = Chart.ChartLinePattern.None;

				// Each series gets exactly one data value, which holds the Y expression or its
				// aggregate.
				var dataValue = series.DataValues.AddNewValue();

				if (aggregate == 0)
				{
					dataValue.ValueExpression = expr;
				}
				else
				{
					// With aggregation the expression is wrapped in the function name; for
					// example, Aggregate 3 on "Cost" gives "Avg(Cost)".
					string aggregateKind = GetAggregateName(aggregate);
					dataValue.ValueExpression = String.Format("{0}({1})", aggregateKind, expr);
				}
			}
		}

		/// <summary>
		/// Must run after ImportChartData, because the label settings are applied only to the
		/// series that exist at that point.
		/// </summary>
		void ImportChartLabels(XmlNodeWrapperBase node)
		{
			int labelCompass = Legacy.Utils.ReadInt(node, "LabelCompass", 0);
			int labelAutoArrangeMethod = Legacy.Utils.ReadInt(node, "LabelAutoArrangeMethod", 0);
			int labelAutoArrangeOptions = Legacy.Utils.ReadInt(node, "LabelAutoArrangeOptions", 0);
			bool labelConnected = Legacy.Utils.ReadBool(node, "LabelConnected", false);
			int labelOffsetTwip = Legacy.Utils.ReadInt(node, "LabelOffset", 20); // TWIP
			bool showPercentages = Legacy.Utils.ReadBool(node, "ShowPercentages", true);
			bool radialLabels = Legacy.Utils.ReadBool(node, "RadialLabels", false);

			// chart labels
			ChartAutoLabelArrangement autoArrange = _chartLabels.AutoArrangement;
			// The legacy integers are cast directly to the arrangement enums, so the legacy
			// numbering is taken as matching theirs.
			autoArrange.Method = (ChartAutoLabelArrangementMethod)labelAutoArrangeMethod;
			autoArrange.Options = (ChartAutoLabelArrangementOptions)labelAutoArrangeOptions;

			// series
			Chart2DGroup group = _chartGroups2D.Group0;
			// LabelCompass 0 hides the labels. For pies they are shown only when RadialLabels is
			// also set.
			bool visible = (labelCompass != 0);
			if (group.ChartType == Chart.Chart2DType.Pie)
			{
				visible &= radialLabels;

				// default background white
				var style = _chartLabels.DefaultLabelStyle;
				style.BackColor = Interop.C1Colors.White;
				style.Opaque = true;
			}

			foreach (var series in group.ChartData.SeriesValues)
			{
				var label = series.DataLabel;
				label.Visible = visible;
				if (labelCompass != 0)
					label.Compass = (Chart.ChartLabelCompass)(labelCompass - 1);
				// The stored offset is multiplied by 15, so the default 20 becomes 300.
				label.Offset = labelOffsetTwip * 15;  // TWIP
				label.Connected = labelConnected;

				// Pie labels use the {#TEXT} template, with " ({%YVAL})" appended when
				// ShowPercentages is true (its default). Other chart types use {#YVAL}.
				if (group.ChartType == Chart.Chart2DType.Pie)
					label.Text = "{#TEXT}" + (showPercentages ? " ({%YVAL})" : "");
				else
					label.Text = "{#YVAL}";
			}
		}

		/// <summary>
		/// Both axes go through the same helper, with -1 as the value meaning a bound is missing.
		/// Only the Y axis major grid is driven by the GridLines flag.
		/// </summary>
		void ImportChartAxes(XmlNodeWrapperBase node)
		{
			string formaX = Legacy.Utils.ReadString(node, "FormatX", string.Empty);
			string formatY = Legacy.Utils.ReadString(node, "FormatY", string.Empty);
			bool yGridLines = Legacy.Utils.ReadBool(node, "GridLines", false);

			double xMax = Legacy.Utils.ReadDouble(node, "XMax", -1.0);
			double xMin = Legacy.Utils.ReadDouble(node, "XMin", -1.0);
			double yMax = Legacy.Utils.ReadDouble(node, "YMax", -1.0);
			double yMin = Legacy.Utils.ReadDouble(node, "YMin", -1.0);

			Chart2DAxis axisX = _chartArea2D.AxisX;
			Chart2DAxis axisY = _chartArea2D.AxisY;

			ImportChartAxis(axisX, formaX, xMax, xMin);
			ImportChartAxis(axisY, formatY, yMax, yMin);

			axisY.GridMajor.Visible = yGridLines;
		}

		/// <summary>
		/// An empty format leaves the annotation format unchanged, and a non-empty one switches to
		/// manual numeric format with that string. A bound other than -1 turns off automatic
		/// scaling for that end only. For example, XMax 100 with XMin missing fixes Max at 100
		/// while Min stays automatic; a stored bound of exactly -1 leaves that end automatic.
		/// </summary>
		void ImportChartAxis(Chart2DAxis axis, string format, double max, double min)
		{
			if (!string.IsNullOrEmpty(format))
			{
				axis.AnnoFormat = ChartFormat.NumericManual;
				axis.AnnoFormatString = format;
			}

			if (max != -1.0)
			{
				axis.AutoMax = false;
				axis.Max = max;
			}

			if (min != -1.0)
			{
				axis.AutoMin = false;
				axis.Min = min;
			}
		}

		/// <summary>
		/// Use3D is set on the group, while the view settings always go to the 2D plot area,
		/// whether or not 3D is on. The defaults are depth 10, elevation 45 and rotation 45, and
		/// shading is cast directly to ChartShading.
		/// </summary>
		void ImportPlotArea(XmlNodeWrapperBase node)
		{
			bool boxed = Legacy.Utils.ReadBool(node, "Boxed", false);

			bool use3D = Legacy.Utils.ReadBool(node, "Use3D", false);
			int depth = Legacy.Utils.ReadInt(node, "View3dDepth", 10);
			int elevation = Legacy.Utils.ReadInt(node, "View3dElevation", 45);
			int rotation = Legacy.Utils.ReadInt(node, "View3dRotation", 45);
			int tmpshading = Legacy.Utils.ReadInt(node, "View3dShading", 0);

			_chartGroups2D.Group0.Use3D = use3D;

			Chart2DPlotArea plotArea = _chartArea2D.PlotArea;
			plotArea.Boxed = boxed;

			Chart2DView3D view3D = plotArea.View3D;
			view3D.Depth = depth;
			view3D.Elevation = elevation;
			view3D.Rotation = rotation;
			view3D.Shading = (ChartShading)tmpshading;
		}

		/// <summary>
		/// ShowLegend 1 or 2 decides visibility outright. Any other value, including the default 0,
		/// derives it from the chart: a pie hides the legend when radial labels are used, and other
		/// types show it only for two or more series. This needs the type from ImportChartType and
		/// the series from ImportChartData.
		/// </summary>
		private void ImportLegend(XmlNodeWrapperBase node)
		{
			int showLegend = Legacy.Utils.ReadInt(node, "ShowLegend", 0);
			switch (showLegend)
			{
				case 1: // value 1 is to show the legend
					_legend.Visible = true;
					return;

				case 2: // value 2 is to hide the legend
					_legend.Visible = false;
					return;
			}

			Chart2DGroup group = _chartGroups2D.Group0; 
			if (group.ChartType == Chart.Chart2DType.Pie)
			{
				// viz type is pie
				// hide legend if radialLabels is not set
				bool radialLabels = Legacy.Utils.ReadBool(node, "RadialLabels", false);
				_legend.Visible = !radialLabels;
			}
			else
			{
				// default, hide legend if series count if <= 1
				_legend.Visible = group.ChartData.SeriesValues.Count > 1;
			}
		}

		/// <summary>
		/// Outline settings go on Group0, with ShowOutline defaulting to true. Pie settings are
		/// read from this same node every time, while radar, polar and histogram settings come from
		/// optional child nodes that are skipped when absent.
		/// </summary>
		private void ImportChartGroup(XmlNodeWrapperBase node)
		{
			bool showOutline = Legacy.Utils.ReadBool(node, "ShowOutline", true);
			Color outlineColor = Legacy.Utils.ReadColor(node, "OutlineColor", Color.Transparent);

			Chart2DGroup chartGroup = _chartGroups2D.Group0;
			chartGroup.ShowOutline = showOutline;
			chartGroup.OutlineColor = outlineColor;

			// pie
			ImportChartPie(node);

			// radar
			var radarNode = node.SelectSingleNode("Radar");
			ImportChartRadar(radarNode);

			// circle
			var polarNode = node.SelectSingleNode("Polar");
			ImportChartPolar(polarNode);

			// histogram
			var histogram = node.SelectSingleNode("Histogram");
			ImportChartHistogram(histogram);
		}

		/// <summary>
		/// Pie options are applied whatever the chart type. LegendLayout is set to Percentage only
		/// when ShowPercentages is true, so false leaves the layout as it was.
		/// </summary>
		void ImportChartPie(XmlNodeWrapperBase node)
		{
			bool clockwise = Legacy.Utils.ReadBool(node, "PieClockwise", false);
			int innerRadius = Legacy.Utils.ReadInt(node, "PieInnerRadius", 0);
			int angle = Legacy.Utils.ReadInt(node, "PieStartAngle", 0);
			bool showPercentages = Legacy.Utils.ReadBool(node, "ShowPercentages", true);

			ChartPie pie = _chartGroups2D.Group0.Pie;
			pie.Clockwise = clockwise;
			pie.InnerRadius = innerRadius;
			pie.Start = angle;
			if (showPercentages)
				pie.LegendLayout = ChartPieLegendLayout.Percentage;
		}

		/// <summary>
		/// Angles are in degrees unless Degrees is false, and the start angle defaults to 0. The
		/// polar import below follows the same rule and adds PiRatioAnnotations, which defaults to
		/// true.
		/// </summary>
		void ImportChartRadar(XmlNodeWrapperBase node)
		{
			if (node == null)
				return;

			bool degrees = Legacy.Utils.ReadBool(node, "Degrees", true);
			bool filled = Legacy.Utils.ReadBool(node, "Filled", false);
			bool flatGridLines = Legacy.Utils.ReadBool(node, "FlatGridLines", false);
			double startAngle = Legacy.Utils.ReadDouble(node, "Start", 0.0);

			ChartRadar radar = _chartGroups2D.Group0.Radar;
			radar.Degrees = degrees;
			radar.Filled = filled;
			radar.FlatGridLines = flatGridLines;
			radar.Start = startAngle;
		}

		void ImportChartPolar(XmlNodeWrapperBase node)
		{
			if (node == null)
				return;

			bool degrees = Legacy.Utils.ReadBool(node, "Degrees", true);
			double startAngle = Legacy.Utils.ReadDouble(node, "Start", 0.0);
			bool piRatioAnnotation = Legacy.Utils.ReadBool(node, "PiRatioAnnotations", true);

			ChartPolar polar = _chartGroups2D.Group0.Polar;
			polar.Degrees = degrees;
			polar.PiRatioAnnotation = piRatioAnnotation;
			polar.Start = startAngle;
		}

		/// <summary>
		/// Per-series interval settings are copied from the same node before the group-level
		/// normalization. NormalizationInterval defaults to -1 and is assigned as read, and a
		/// NormalDisplay child, if present, fills the group's normal curve.
		/// </summary>
		void ImportChartHistogram(XmlNodeWrapperBase node)
		{
			if (node == null)
				return;

			ImportChartSeriesHistogram(node);

			double normalizationInterval = Legacy.Utils.ReadDouble(node, "NormalizationInterval", -1.0);
			bool normalized = Legacy.Utils.ReadBool(node, "Normalized", false);

			ChartHistogram histogram = _chartGroups2D.Group0.Histogram;
			histogram.Normalized = normalized;
			histogram.NormalizationInterval = normalizationInterval;

			var normalDisplayNode = node.SelectSingleNode("NormalDisplay");
			ImportNormalCurve(normalDisplayNode, histogram.NormalDisplay);
		}

		/// <summary>
		/// Applies one set of interval settings to every existing series. The defaults are
		/// automatic interval creation and 7 intervals starting at 0 with width 1.
		/// </summary>
		void ImportChartSeriesHistogram(XmlNodeWrapperBase node)
		{
			if (node == null)
				return;

			ChartHistogramDisplayType displayType = Legacy.Utils.ReadEnum<ChartHistogramDisplayType>(node, "DisplayType", ChartHistogramDisplayType.Histogram);
			ChartHistogramIntervalMethod intervalCreationMethod = Legacy.Utils.ReadEnum<ChartHistogramIntervalMethod>(node, "IntervalCreationMethodEnum", ChartHistogramIntervalMethod.Automatic);
			int intervalNumber = Legacy.Utils.ReadInt(node, "IntervalNumber", 7);
			double intervalStart = Legacy.Utils.ReadDouble(node, "IntervalStart", 0.0);
			double intervalWidth = Legacy.Utils.ReadDouble(node, "IntervalWidth", 1.0);

			foreach (var series in _chartGroups2D.Group0.ChartData.SeriesValues)
			{
				ChartSeriesHistogram histogram = series.Histogram;
				histogram.DisplayType = displayType;
				histogram.IntervalCreationMethod = intervalCreationMethod;
				histogram.IntervalNumber = intervalNumber;
				histogram.IntervalStart = intervalStart;
				histogram.IntervalWidth = intervalWidth;
			}
		}

		/// <summary>
		/// Visible and ForegroundDisplay default to false and anti-aliasing to true. Fill and line
		/// styles come from optional FillStyle and LineStyle children.
		/// </summary>
		void ImportNormalCurve(XmlNodeWrapperBase node, ChartNormalCurve normalCurve)
		{
			if (node == null)
				return;

			bool antiAliasGraphics = Legacy.Utils.ReadBool(node, "UseAntiAlias", true);
			bool visible = Legacy.Utils.ReadBool(node, "Visible", false);
			bool foregroundDisplay = Legacy.Utils.ReadBool(node, "ForegroundDisplay", false);

			normalCurve.Visible = visible;
			normalCurve.ForegroundDisplay = foregroundDisplay;
			normalCurve.UseAntiAlias = antiAliasGraphics;

			var fillStyleNode = node.SelectSingleNode("FillStyle");
			ImportFillStyle(fillStyleNode, normalCurve.FillStyle);

			var lineStyleNode = node.SelectSingleNode("LineStyle");
			ImportLineStyle(lineStyleNode, normalCurve.LineStyle);
		}

		/// <summary>
		/// Color1 and Color2 are read as packed ARGB integers through ReadColorByArgb, while
		/// OutlineColor uses the legacy color reader. Alpha is cast to byte, so it is meant to lie
		/// between 0 and 255; the default 255 is fully opaque.
		/// </summary>
		void ImportFillStyle(XmlNodeWrapperBase node, ChartFillStyle fillStyle)
		{
			if (node == null)
				return;

			int alpha = Legacy.Utils.ReadInt(node, "Alpha", 255);
			Color color1 = ReadColorByArgb(node, "Color1", Color.Transparent);
			Color color2 = ReadColorByArgb(node, "Color2", Color.White);

			ChartFillType fillType = Legacy.Utils.ReadEnum<ChartFillType>(node, "FillType", ChartFillType.SolidColor);
			ChartGradientStyle gradientStyle = Legacy.Utils.ReadEnum<ChartGradientStyle>(node, "GradientStyle", ChartGradientStyle.Horizontal);
			ChartHatchStyle hatchStyle = Legacy.Utils.ReadEnum<ChartHatchStyle>(node, "HatchStyle", ChartHatchStyle.Horizontal);
			Color outlineColor = Legacy.Utils.ReadColor(node, "OutlineColor", Color.Transparent);
			int outlineThickness = Legacy.Utils.ReadInt(node, "OutlineThickness", 1); // TWIP

			fillStyle.Alpha = (byte)alpha;
			fillStyle.Color1 = color1;
			fillStyle.Color2 = color2;
			fillStyle.FillType = fillType;
			fillStyle.GradientStyle = gradientStyle;
			fillStyle.HatchStyle = hatchStyle;
			fillStyle.OutlineColor = outlineColor;
			// Thickness is multiplied by 15, as in the other legacy conversions, so the default 1
			// becomes 15.
			fillStyle.OutlineThickness = outlineThickness * 15;
			// The image element is read through ReadPictureHolder against the parent report, with
			// null passed as the default.
			fillStyle.Image = Legacy.Utils.ReadPictureHolder(node, "Image", this.ParentReport, null);
		}

		void ImportLineStyle(XmlNodeWrapperBase node, ChartLineStyle lineStyle)
		{
			if (node == null)
				return;

			// Uses the same conversions as the fill style: the color comes from a packed ARGB
			// integer, thickness is multiplied by 15 (1 becomes 15), and the miter limit defaults
			// to 10.
			Color color = ReadColorByArgb(node, "Color", Color.Transparent);
			ChartLinePattern linePattern = Legacy.Utils.ReadEnum<ChartLinePattern>(node, "Pattern", ChartLinePattern.Solid);
			int thickness = Legacy.Utils.ReadInt(node, "Thickness", 1);
			ChartLineJoin lineJoin = Legacy.Utils.ReadEnum<ChartLineJoin>(node, "LineJoin", ChartLineJoin.Miter);
			float miterLimit = Legacy.Utils.ReadFloat(node, "MiterLimit", 10.0f);

			lineStyle.Pattern = linePattern;
			lineStyle.Color = color;
			lineStyle.Thickness = thickness * 15;
			lineStyle.LineJoin = lineJoin;
			lineStyle.MiterLimit = miterLimit;
		}

		void ImportMisc(XmlNodeWrapperBase node)
		{
			// The image type is cast directly from its stored integer, which is 0 when the element
			// is missing.
			int imageType = Legacy.Utils.ReadInt(node, c_ImageType, 0);
			_imageType = (Chart.ChartImageType)imageType;
		}

		#endregion Import legacy

		#region Helpers

		/// <summary>
		/// Turns the legacy aggregate code into the function name wrapped around each Y expression.
		/// Codes 1 to 9 map to names, and anything else returns an empty string.
		/// </summary>
		string GetAggregateName(int customAggregate)
		{
			switch (customAggregate)
			{
				case 1:  // with custom 0 treated as Count(*)
					return "Sum";
				case 2:
					return "Count";
				case 3:
					return "Avg";
				case 4:
					return "Min";
				case 5:
					return "Max";
				case 6:
					return "Var";
				case 7:
					return "VarP";
				case 8:
					return "StDev";
				case 9:
					return "StDevP";
				default:
					return "";
			}
		}

		/// <summary>
		/// The color is one integer holding alpha, red, green and blue from the high byte to the
		/// low, split by shifting and masking. Masking with 0xFF keeps each byte right even when a
		/// high alpha makes the integer negative. The default's own ToArgb value is used when the
		/// element is missing, so the default comes back unchanged. Example: 0xFF4682B4 gives A
		/// 255, R 70, G 130, B 180.
		/// </summary>
		Color ReadColorByArgb(XmlNodeWrapperBase node, string name, System.Drawing.Color defColor)
		{
			int color = Legacy.Utils.ReadInt(node, name, defColor.ToArgb());
			byte A = (byte)((color >> 24) & 0xFF); // Alpha
			byte R = (byte)((color >> 16) & 0xFF); // Red
			byte G = (byte)((color >> 8) & 0xFF);  // Green
			byte B = (byte)((color >> 0) & 0xFF);  // Blue
			return C1Colors.FromArgb(A, R, G, B);
		}

		/// <summary>
		/// Decodes the base64 inner text of the named child into a PictureHolder, passing the path
		/// from BraneLia.GetActualBasePath. A missing node, or any exception while decoding or
		/// loading, gives null.
		/// </summary>
		PictureHolder ReadImage(XmlNodeWrapperBase node, string name)
		{
			var node1 = node.SelectSingleNode(name);
			if (node1 == null)
				return null;

			try
			{
				string inner = node1.GetInnerText();
				byte[] data = Convert.FromBase64String(inner);
				var holder = PictureHolder.FromObject(data, BraneLia.GetActualBasePath(ParentReport));
				return holder;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// All chart drawing is delegated to ChartRenderer, which receives this field and the
		/// requested size.
		/// </summary>
		System.Drawing.Image CreateChartImage(double width, double height)
		{
			return Chart.ChartRenderer.RenderAsImage(this, width, height);
		}

		#endregion Helpers

		#region Override

		/// <summary>
		/// Style key that sets StretchImage alignment, so the chart image is scaled to the brick's
		/// bounds.
		/// </summary>
		class ChartStyleKey : StyleKey
		{
			public override void BuildStyle(C1.Win.BeldaTor.Style style)
			{
				base.BuildStyle(style);
				style.ImageAlign = C1.Win.BeldaTor.ImageAlign.StretchImage;
			}
		}

		/// <summary>
		/// Builds the field's style from a ChartStyleKey into m_StyleCache. Callers invoke it only
		/// when the cached style is still null, so the style is built on first use.
		/// </summary>
		void InitStyle()
		{
			ChartStyleKey styleKey = new ChartStyleKey();
			BuildStyleKey(styleKey);
			m_StyleCache.BuildStyle(styleKey);
		}


		/// <summary>
		/// Order matters: Bounds must be set before ClientWidth and ClientHeight are read, because
		/// the chart is rendered at the brick's client size. Split and page-break behavior are
		/// copied from the field, and any rendering exception propagates to InternalBuildBrick.
		/// </summary>
		FieldBrickBase BuildImageBrick()
		{
			var imageBrick = new Rendering.ImageBrick(this);
			imageBrick.RenderObject = new RenderImage();
			imageBrick.RenderFragment = new RenderImageFragment(imageBrick.RenderObject);

			imageBrick.SplitHorzBehavior = this.SplitHorzBehavior;
			imageBrick.SplitVertBehavior = this.SplitVertBehavior;
			imageBrick.ForcePageBreak = this.ForcePageBreak;

			if (this.m_StyleCache.Style == null)
				this.InitStyle();
			imageBrick.RenderObject.Style.Parents = this.m_StyleCache.Style;
			imageBrick.Bounds = this.m_RenderBounds;

			// The rendered image is wrapped in a C1Image, and the using block disposes it when the
			// block ends.
			using (System.Drawing.Image img = CreateChartImage(imageBrick.ClientWidth, imageBrick.ClientHeight))
			{
				imageBrick.RenderObject.Image = new C1Image(img);
			}

			return imageBrick;
		}

		/// <summary>
		/// Builds a text brick showing the exception message, a blank line and the stack trace,
		/// with the same style parent and bounds a chart brick would get.
		/// </summary>
		FieldBrickBase BuildErrorMessageBrick(Exception ex)
		{
			TextBrick simpleBrick = new TextBrick(this);

			simpleBrick.RenderObject = new RenderValue();
			simpleBrick.RenderFragment = new RenderValueFragment((RenderValue)simpleBrick.RenderObject);

			simpleBrick.SplitHorzBehavior = this.SplitHorzBehavior;
			simpleBrick.SplitVertBehavior = this.SplitVertBehavior;

			if (this.m_StyleCache.Style == null)
				this.InitStyle();
			simpleBrick.RenderObject.Style.Parents = this.m_StyleCache.Style;
			((RenderValue)simpleBrick.RenderObject).SetValue(null, String.Format("{0}\r\n\r\n{1}", ex.Message, ex.StackTrace), string.Empty);
			simpleBrick.Bounds = this.m_RenderBounds;

			return simpleBrick;
		}

		/// <summary>
		/// Any exception while building the chart brick is written to debug output and replaced by
		/// an error-text brick, so a failing chart still yields a brick. Either way, the brick's
		/// render object and fragment are appended to the subsection.
		/// </summary>
		internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
		{
			FieldBrickBase brick;

			try
			{
				brick = BuildImageBrick();
			}
			catch (System.Exception ex)
			{
				Debug.WriteLine(ex);
				brick = BuildErrorMessageBrick(ex);
			}

			subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
			subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);
			return brick;
		}

		/// <summary>
		/// Reattaches the style only when it had to be rebuilt; otherwise the brick keeps the
		/// parent style it was built with.
		/// </summary>
		internal override void InternalRefreshBrick(FieldBrickBase brick)
		{
			if (this.m_StyleCache.Style == null)
			{
				this.InitStyle();
				brick.RenderObject.Style.Parents = this.m_StyleCache.Style;
			}
		}

		/// <summary>
		/// BeforeRender, AfterRender and ResetState add nothing to the base behavior.
		/// </summary>
		internal override void BeforeRender()
		{
			base.BeforeRender();
		}

		internal override void AfterRender()
		{
			base.AfterRender();
		}

		internal override void ResetState()
		{
			base.ResetState();
		}

		/// <summary>
		/// The width argument is ignored, so the result doesn't depend on the chart's content.
		/// </summary>
		internal override double GetContentAutoHeight(double width)
		{
			// NOTES: always use ClientBounds 

			return GetClientHeight();
		}

		internal override double GetContentAutoWidth(double height)
		{
			// NOTES: always use ClientBounds 

			return GetClientWidth();
		}

		internal override void GetContentAutoSize(out double width, out double height)
		{
			// NOTES: always use ClientBounds 
			width = GetClientWidth();
			height = GetClientHeight();
		}

		#endregion Override

		#region Init 

		/// <summary>
		/// Creates every chart sub-object with this field as owner and gives the header a north and
		/// the footer a south default compass. Each sub-object's PropertyChanged is forwarded to
		/// this field's OnPropertyChanged, so a change anywhere in the chart model raises the
		/// field's notification.
		/// </summary>
		void Init()
		{
			_defaultStyle = new Chart.ChartStyle();
			_header = new Chart.ChartTitle(this);
			_header.SetDefaultCompass(Chart.ChartCompass.North);

			_footer = new Chart.ChartTitle(this);
			_footer.SetDefaultCompass(Chart.ChartCompass.South);

			_legend = new Chart.ChartLegend(this);
			_chartLabels = new Chart.ChartLabels(this);

			_chartArea2D = new Chart.Chart2DArea(this);
			_chartArea3D = new Chart.Chart3DArea(this);

			_chartGroups2D = new Chart.Chart2DGroups(this);
			_chartGroups3D = new Chart.Chart3DGroups(this);

			_visualEffects = new Chart.ChartVisualEffects(this);

			_defaultStyle.PropertyChanged += (s, e) => { this.OnPropertyChanged(); };
			_header.PropertyChanged += (s, e) => { this.OnPropertyChanged(); };
			_footer.PropertyChanged += (s, e) => { this.OnPropertyChanged(); };

			_legend.PropertyChanged += (s, e) => { this.OnPropertyChanged(); };
			_chartLabels.PropertyChanged += (s, e) => { this.OnPropertyChanged(); };

			_chartArea2D.PropertyChanged += (s, e) => { this.OnPropertyChanged(); };
			_chartArea3D.PropertyChanged += (s, e) => { this.OnPropertyChanged(); };

			_chartGroups2D.PropertyChanged += (s, e) => { this.OnPropertyChanged(); };
			_chartGroups3D.PropertyChanged += (s, e) => { this.OnPropertyChanged(); };

			_visualEffects.PropertyChanged += (s, e) => { this.OnPropertyChanged(); };
		}

		#endregion Init

		#region ** Serializable properties

		#region + Data properties

		[C1Category(typeof(AttrStrings), "Data")]
		[C1Description(typeof(AttrStrings), "ChartField.DataSource", "The chart's data source. The default is to use the report's main data source.")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public string DataSource
		{
			get { return _dataSource; }
			set
			{
				// Each scalar setter compares first and calls OnPropertyChanged only when the
				// value actually changes; a repeated assignment is a no-op.
				if (_dataSource == value)
					return;
				_dataSource = value;
				OnPropertyChanged();
			}
		}

		[C1Category(typeof(AttrStrings), "Data")]
		[C1Description(typeof(AttrStrings), "ChartField.FilterExpression", "The data source filter expression (only available when a non-default data source is used).")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public string FilterExpression
		{
			get { return _filterExpression; }
			set
			{
				if (_filterExpression == value)
					return;
				_filterExpression = value;
				OnPropertyChanged();
			}
		}

		[C1Category(typeof(AttrStrings), "Data")]
		[C1Description(typeof(AttrStrings), "ChartField.ImageType", "The type of image generated by the chart.")]
		[DefaultValue(Chart.ChartImageType.Emf)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart.ChartImageType ImageType
		{
			get { return _imageType; }
			set
			{
				if (_imageType == value)
					return;
				_imageType = value;
				OnPropertyChanged();
			}
		}

		#endregion + Data properties

		#region + Appearance properties

		[C1Category(typeof(AttrStrings), "Appearance")]
		[C1Description(typeof(AttrStrings), "ChartField.DataColor", "The color for the chart bars, lines, symbols, or pie slices.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Color DataColor
		{
			get { return _dataColor; }
			set
			{
				// Colors are compared with C1Colors.AreColorsEqual rather than ==, the same test
				// ShouldSerializeDataColor uses against the default.
				if (C1Colors.AreColorsEqual(_dataColor, value))
					return;
				_dataColor = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// ShouldSerialize and Reset methods follow the ComponentModel naming pattern, since
		/// DataColor has no DefaultValue attribute; the PropsTable writer calls
		/// ShouldSerializeDataColor too. Reset goes through the setter, so it raises a change
		/// notification when the color differs.
		/// </summary>
		bool ShouldSerializeDataColor() { return (!C1Colors.AreColorsEqual(_dataColor, _defDataColor)); }
		void ResetDataColor() { DataColor = _defDataColor; }

		[C1Category(typeof(AttrStrings), "Appearance")]
		[C1Description(typeof(AttrStrings), "ChartField.Palette", "The collection of colors to be used for each series (or pie slices).")]
		[DefaultValue(Chart.ChartImageType.Emf)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public string Palette
		{
			get { return _palette; }
			set
			{
				if (_palette == value)
					return;
				_palette = value;
				OnPropertyChanged();
			}
		}

		[C1Category(typeof(AttrStrings), "Data")]
		[C1Description(typeof(AttrStrings), "ChartField.VisualizationType", "The chart visualization type (2D or 3D).")]
		[DefaultValue(Chart.ChartVisualizationType.Chart2D)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[MergableProperty(false)]
		public Chart.ChartVisualizationType VisualizationType
		{
			get { return _visualizationType; }
			set
			{
				if (_visualizationType == value)
					return;
				_visualizationType = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(false)]
		[C1Category(typeof(AttrStrings), "Appearance")]
		[C1Description(typeof(AttrStrings), "ChartField.UseGrayscale", "Specifies whether to render the chart in grayscale instead of in color.")]
		public bool UseGrayscale
		{
			get { return (_useGrayscale); }
			set
			{
				if (_useGrayscale == value)
					return;
				_useGrayscale = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(Chart.ChartColorGeneration.Standard)]
		[C1Category(typeof(AttrStrings), "Appearance")]
		[C1Description(typeof(AttrStrings), "ChartField.ColorGeneration", "The theme for automatic color generation.")]
		[Editor(typeof(ChartColorGenerationEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Chart.ChartColorGeneration ColorGeneration
		{
			get { return _colorGeneration; }
			set
			{
				if (_colorGeneration == value)
					return;
				_colorGeneration = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(false)]
		[C1Category(typeof(AttrStrings), "Appearance")]
		[C1Description(typeof(AttrStrings), "ChartField.UseAntiAliasedGraphics", "Indicates whether to use anti-aliasing while rendering chart graphics (only).")]
		public bool UseAntiAliasedGraphics
		{
			get { return (_useAntiAliasedGraphics); }
			set
			{
				if (_useAntiAliasedGraphics == value)
					return;
				_useAntiAliasedGraphics = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(false)]
		[C1Category(typeof(AttrStrings), "Appearance")]
		[C1Description(typeof(AttrStrings), "ChartField.UseAntiAliasedText", "Indicates whether to use anti-aliasing while rendering chart text (only).")]
		public bool UseAntiAliasedText
		{
			get { return (_useAntiAliasedText); }
			set
			{
				if (_useAntiAliasedText == value)
					return;
				_useAntiAliasedText = value;
				OnPropertyChanged();
			}
		}

		#endregion + Appearance properties

		#region + Data structure

		[C1Category(typeof(AttrStrings), "Styles")]
		[C1Description(typeof(AttrStrings), "ChartField.DefaultStyle", "The chart style.")]
		public Chart.ChartStyle DefaultStyle
		{
			get { return _defaultStyle; }
		}
		/// <summary>
		/// Style resets clear properties in place instead of replacing the instance, which keeps
		/// the PropertyChanged subscription made in Init.
		/// </summary>
		bool ShouldSerializeDefaultStyle() { return (!_defaultStyle.IsDefault); }
		void ResetDefaultStyle() { _defaultStyle.ResetProperties(); }


		/// <summary>
		/// LegendStyle, FooterStyle, HeaderStyle and DefaultLabelStyle expose styles owned by other
		/// sub-objects. They are hidden from designer serialization and are persisted through
		/// Legend, Footer, Header and ChartLabels instead.
		/// </summary>
		[C1Category(typeof(AttrStrings), "Styles")]
		[C1Description(typeof(AttrStrings), "ChartField.LegendStyle", "The legend style.")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart.ChartStyle LegendStyle
		{
			get { return _legend.Style; }
		}
		bool ShouldSerializeLegendStyle() { return (!_legend.Style.IsDefault); }
		void ResetLegendStyle() { _legend.Style.ResetProperties(); }


		[C1Category(typeof(AttrStrings), "Styles")]
		[C1Description(typeof(AttrStrings), "ChartField.FooterStyle", "The footer style.")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart.ChartStyle FooterStyle
		{
			get { return _footer.Style; }
		}
		bool ShouldSerializeFooterStyle() { return (!_footer.Style.IsDefault); }
		void ResetFooterStyle() { _footer.Style.ResetProperties(); }


		[C1Category(typeof(AttrStrings), "Styles")]
		[C1Description(typeof(AttrStrings), "ChartField.HeaderStyle", "The header style.")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart.ChartStyle HeaderStyle
		{
			get { return _header.Style; }
		}
		bool ShouldSerializeHeaderStyle() { return (!_header.Style.IsDefault); }
		void ResetHeaderStyle() { _header.Style.ResetProperties(); }


		[C1Category(typeof(AttrStrings), "Styles")]
		[C1Description(typeof(AttrStrings), "ChartField.DefaultLabelStyle", "The default label style.")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart.ChartStyle DefaultLabelStyle
		{
			get { return _chartLabels.DefaultLabelStyle; }
		}
		bool ShouldSerializeDefaultLabelStyle() { return (!_chartLabels.DefaultLabelStyle.IsDefault); }
		void ResetDefaultLabelStyle() { _chartLabels.DefaultLabelStyle.ResetProperties(); }


		[C1Category(typeof(AttrStrings), "Titles")]
		[C1Description(typeof(AttrStrings), "ChartField.Header", "The chart header.")]
		public Chart.ChartTitle Header
		{
			get { return (_header); }
		}
		/// <summary>
		/// Header, Footer, Legend and ChartLabels are written only when they differ from their
		/// defaults, by both the designer and the PropsTable writers.
		/// </summary>
		bool ShouldSerializeHeader()
		{
			return (!_header.IsDefault);
		}

		[C1Category(typeof(AttrStrings), "Titles")]
		[C1Description(typeof(AttrStrings), "ChartField.Footer", "The chart footer.")]
		public Chart.ChartTitle Footer
		{
			get { return (_footer); }
		}
		bool ShouldSerializeFooter()
		{
			return (!_footer.IsDefault);
		}

		[C1Category(typeof(AttrStrings), "Titles")]
		[C1Description(typeof(AttrStrings), "ChartField.Legend", "The chart legend.")]
		public Chart.ChartLegend Legend
		{
			get { return (_legend); }
		}
		bool ShouldSerializeLegend()
		{
			return (!_legend.IsDefault);
		}

		[C1Category(typeof(AttrStrings), "Data")]
		[C1Description(typeof(AttrStrings), "ChartField.ChartLabels", "The chart labels.")]
		[MergableProperty(false)]
		public Chart.ChartLabels ChartLabels
		{
			get { return _chartLabels; }
		}
		bool ShouldSerializeChartLabels()
		{
			return (!_chartLabels.IsDefault);
		}

		#endregion + Data structure

		#region 2D

		/// <summary>
		/// The 2D and 3D areas and groups always exist side by side, and DisplayName gives each
		/// pair the same designer name.
		/// </summary>
		[C1Category(typeof(AttrStrings), "Data")]
		[C1Description(typeof(AttrStrings), "ChartField.ChartArea2D", "The chart area of a 2D chart.")]
		[MergableProperty(false)]
		[DisplayName("ChartArea")]
		public Chart.Chart2DArea ChartArea2D
		{
			get { return _chartArea2D; }
		}
		bool ShouldSerializeChartArea2D()
		{
			return (!_chartArea2D.IsDefault);
		}

		[C1Category(typeof(AttrStrings), "Data")]
		[C1Description(typeof(AttrStrings), "ChartField.ChartGroups2D", "The chart groups of a 2D chart.")]
		[MergableProperty(false)]
		[DisplayName("ChartGroups")]
		public Chart.Chart2DGroups ChartGroups2D
		{
			get { return _chartGroups2D; }
		}
		bool ShouldSerializeChartGroups2D()
		{
			return (!_chartGroups2D.IsDefault);
		}

		[C1Category(typeof(AttrStrings), "Styles")]
		[C1Description(typeof(AttrStrings), "ChartField.VisualEffects", "The chart visual effects.")]
		[MergableProperty(false)]
		public Chart.ChartVisualEffects VisualEffects
		{
			get { return (_visualEffects); }
		}
		bool ShouldSerializeVisualEffects()
		{
			return (!_visualEffects.IsDefault);
		}

		#endregion 2D

		#region 3D

		[C1Category(typeof(AttrStrings), "Data")]
		[C1Description(typeof(AttrStrings), "ChartField.ChartArea3D", "The chart area or a 3D chart.")]
		[MergableProperty(false)]
		[DisplayName("ChartArea")]
		public Chart.Chart3DArea ChartArea3D
		{
			get { return _chartArea3D; }
		}
		bool ShouldSerializeChartArea3D()
		{
			return (!_chartArea3D.IsDefault);
		}

		[C1Category(typeof(AttrStrings), "Data")]
		[C1Description(typeof(AttrStrings), "ChartField.ChartGroups3D", "The chart groups of a 3D chart.")]
		[MergableProperty(false)]
		[DisplayName("ChartGroups")]
		public Chart.Chart3DGroups ChartGroups3D
		{
			get { return _chartGroups3D; }
		}
		bool ShouldSerializeChartGroups3D()
		{
			return (!_chartGroups3D.IsDefault);
		}

		#endregion 3D

		#endregion ** Serializable properties

		/// <summary>
		/// Scalar settings are copied straight into fields, bypassing the setters, so no per-field
		/// notifications are raised. Sub-objects copy into the existing instances through their own
		/// AssignFrom, which keeps the subscriptions made in Init. A source that isn't a ChartField
		/// gets only the base copy.
		/// </summary>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			base.AssignFrom(source, assignName);

			var src = source as ChartField;
			if (src == null)
				return;

			this._imageType = src._imageType;

			// Chart Data
			this._dataColor = src._dataColor;
			this._palette = src._palette;

			this._dataSource = src._dataSource;
			this._filterExpression = src._filterExpression;
			this._visualizationType = src._visualizationType;

			// Chart Appearance
			this._useGrayscale = src._useGrayscale;
			this._useAntiAliasedGraphics = src._useAntiAliasedGraphics;
			this._useAntiAliasedText = src._useAntiAliasedText;
			this._colorGeneration = src._colorGeneration;

			this._defaultStyle.AssignFrom(src._defaultStyle);

			this._header.AssignFrom(src._header);
			this._footer.AssignFrom(src._footer);
			this._legend.AssignFrom(src._legend);
			this._chartLabels.AssignFrom(src._chartLabels);

			this._chartGroups2D.AssignFrom(src._chartGroups2D);
			this._chartGroups3D.AssignFrom(src._chartGroups3D);

			this._chartArea2D.AssignFrom(src._chartArea2D);
			this._chartArea3D.AssignFrom(src._chartArea3D);

			this._visualEffects.AssignFrom(src._visualEffects);
		}

		#region Serialization

		/// <summary>
		/// Pairs each stored name with a writer and a reader. Strings are written only when
		/// non-empty and sub-objects only when their ShouldSerialize check passes; readers fill the
		/// existing sub-objects through ReadObject.
		/// </summary>
		class PropsTable : PropsTable<ChartField>
		{
			public PropsTable()
			{
				RegisterProp(c_ImageType,
					(w, o) => w.WriteEnum(c_ImageType, o._imageType, c_DefImageType), //.Emf
					(r, o) => o._imageType = r.ReadEnum<Chart.ChartImageType>());

				// TxDataField

				RegisterProp(c_DataSource,
					(w, o) => w.WriteIfNotNullOrEmpty(c_DataSource, o._dataSource),
					(r, o) => o._dataSource = r.ReadString());

				RegisterProp(c_FilterExpression,
					(w, o) => w.WriteIfNotNullOrEmpty(c_FilterExpression, o._filterExpression),
					(r, o) => o._filterExpression = r.ReadString());

				RegisterProp(c_VisualizationType,
					(w, o) => w.WriteEnum(c_VisualizationType, o._visualizationType, c_DefVisualizationType), //.Chart2D
					(r, o) => o._visualizationType = r.ReadEnum<Chart.ChartVisualizationType>());

				// TxAppearance

				RegisterProp(c_ColorGeneration,
					(w, o) => w.WriteEnum(c_ColorGeneration, o._colorGeneration, c_DefColorGeneration), //.Standard
					(r, o) => o._colorGeneration = r.ReadEnum<Chart.ChartColorGeneration>());

				// DataColor is written only when it differs from the default, using the same check
				// the designer uses.
				RegisterProp(c_DataColor,
					(w, o) =>
					{
						if (o.ShouldSerializeDataColor())
							w.WriteColor(c_DataColor, o._dataColor);
					},
					(r, o) => o._dataColor = r.ReadColor());

				RegisterProp(c_Palette,
					(w, o) => w.WriteIfNotNullOrEmpty(c_Palette, o._palette),
					(r, o) => o._palette = r.ReadString());

				RegisterProp(c_UseGrayscale,
					(w, o) => w.WriteBool(c_UseGrayscale, o._useGrayscale, c_DefUseGrayscale),
					(r, o) => o._useGrayscale = r.ReadBool());

				RegisterProp(c_UseAntiAliasedGraphics,
					(w, o) => w.WriteBool(c_UseAntiAliasedGraphics, o._useAntiAliasedGraphics, c_DefUseAntiAliasedGraphics),
					(r, o) => o._useAntiAliasedGraphics = r.ReadBool());

				RegisterProp(c_UseAntiAliasedText,
					(w, o) => w.WriteBool(c_UseAntiAliasedText, o._useAntiAliasedText, c_DefUseAntiAliasedText),
					(r, o) => o._useAntiAliasedText = r.ReadBool());

				// TxStyle

				RegisterProp(c_DefaultStyle,
					(w, o) => { if (o.ShouldSerializeDefaultStyle()) w.WriteObject(c_DefaultStyle, o._defaultStyle); },
					(r, o) => r.ReadObject(o._defaultStyle));

				// TxTitle

				RegisterProp(c_Header,
					(w, o) => { if (o.ShouldSerializeHeader()) w.WriteObject(c_Header, o._header); },
					(r, o) => r.ReadObject(o._header));

				RegisterProp(c_Footer,
					(w, o) => { if (o.ShouldSerializeFooter()) w.WriteObject(c_Footer, o._footer); },
					(r, o) => r.ReadObject(o._footer));

				RegisterProp(c_Legend,
					(w, o) => { if (o.ShouldSerializeLegend()) w.WriteObject(c_Legend, o._legend); },
					(r, o) => r.ReadObject(o._legend));

				// TxSeries

				RegisterProp(c_ChartLabels,
					(w, o) => { if (o.ShouldSerializeChartLabels()) w.WriteObject(c_ChartLabels, o._chartLabels); },
					(r, o) => r.ReadObject(o._chartLabels));

				// Chart groups

				RegisterProp(c_ChartGroups2D,
					(w, o) => { if (o.ShouldSerializeChartGroups2D()) w.WriteObject(c_ChartGroups2D, o._chartGroups2D); },
					(r, o) => r.ReadObject(o._chartGroups2D));

				RegisterProp(c_ChartGroups3D,
					(w, o) => { if (o.ShouldSerializeChartGroups3D()) w.WriteObject(c_ChartGroups3D, o._chartGroups3D); },
					(r, o) => r.ReadObject(o._chartGroups3D));


				// Chart area

				RegisterProp(c_ChartArea2D,
					(w, o) => { w.WriteObject(c_ChartArea2D, o._chartArea2D); },
					(r, o) => r.ReadObject(o._chartArea2D));

				// The 3D area is written only when it differs from its default, while the 2D area
				// registered just above is written on every save.
				RegisterProp(c_ChartArea3D,
					(w, o) => { if (o.ShouldSerializeChartArea3D()) w.WriteObject(c_ChartArea3D, o._chartArea3D); },
					(r, o) => r.ReadObject(o._chartArea3D));

				// VisualEffect

				RegisterProp(c_VisualEffects,
					(w, o) => { if (o.ShouldSerializeVisualEffects()) w.WriteObject(c_VisualEffects, o._visualEffects); },
					(r, o) => r.ReadObject(o._visualEffects));
			}
		}

		/// <summary>
		/// A single static table serves every ChartField, since its delegates receive the instance
		/// as a parameter.
		/// </summary>
		static readonly PropsTable s_PropsTable = new PropsTable();

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#endregion Serialization
	} // end of ChartField
} // end of namespace
