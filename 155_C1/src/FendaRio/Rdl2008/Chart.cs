/*
 * Defines a chart report item and, at render time, turns it into a
 * System.Windows.Forms.DataVisualization.Charting chart. The Chart class owns the definition
 * parts: series and category hierarchies, chart data, areas, legends, titles, palette, border skin
 * and custom colors. It decides which of them are serialized and hands their expression hosts to
 * the scripting layer. For data and structure building it walks the series hierarchy and then the
 * category hierarchy under one parent node, and a member without a group adds no level of its own.
 * Rendering runs ChartRenderer.Build, which fills the library chart in this order: palette and
 * chart style, border skin, areas, titles, legends, and then series data. Series data takes two
 * passes: the first creates a library series per leaf series instance and ChartSeries, and the
 * second walks the categories and adds one point to each of those series for every leaf category
 * instance.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml.Serialization;
using SmartAssembly.Attributes;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;

namespace C1.FendaRio.Rdl2008
{
  /// <summary>
  /// Chart data region. The constructor creates every sub-object and the properties only expose
  /// them. Within this class they are never replaced afterwards, since AssignFrom copies into them
  /// instead of swapping them.
  /// </summary>
  [C1ClassSerialization(true)]
  public class Chart : DataRegion
  {
    /// <summary>
    /// Series grouping hierarchy. Data and structure building walk it before the category
    /// hierarchy, and the renderer creates one library series for each leaf instance of it and each
    /// ChartSeries.
    /// </summary>
    [XmlElement("ChartSeriesHierarchy")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)]
    private ChartHierarchy _seriesHierarchy;

    /// <summary>
    /// Category grouping hierarchy. Each leaf instance becomes one point in every series, and the
    /// position of its leaf member definition chooses the ChartDataPoint template that styles the
    /// point.
    /// </summary>
    [XmlElement("ChartCategoryHierarchy")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)]
    private ChartHierarchy _categoriesHierarchy;

    /// <summary>
    /// Holds the ChartSeries list. Each ChartSeries gives the chart type, area, axes, legend and a
    /// DataPoints list that the renderer reads by index.
    /// </summary>
    [XmlElement("ChartData")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)]
    private ChartData _chartData;

    [XmlElement("ChartAreas")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)]
    private ChartAreas _areas;

    [XmlElement("ChartLegends")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)]
    private ChartLegends _legends;

    [XmlElement("ChartTitles")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)]
    private ChartTitles _titles;

    /// <summary>
    /// Starts as the shared default instance. The setter puts that same instance back when given
    /// null, and ShouldSerializePalette compares against it.
    /// </summary>
    [XmlElement("Palette")]
    [TypeConverter(typeof(RdlEnum<ChartPalette>.TypeConverter))]
    private RdlEnum<ChartPalette> _palette = c_DefPalette;
    /// <summary>
    /// Shared default for every chart. GetPalette also casts it to ChartPalette and passes it to
    /// the script engine as the default value.
    /// </summary>
    private static readonly RdlEnum<ChartPalette> c_DefPalette = new RdlEnum<ChartPalette>(ChartPalette.Default);

    [XmlElement("PaletteHatchBehavior")]
    [TypeConverter(typeof(RdlEnum<ChartPaletteHatchBehavior>.TypeConverter))]
    private RdlEnum<ChartPaletteHatchBehavior> _paletteHatchBehavior = c_DefPaletteHatchBehavior;
    private static readonly RdlEnum<ChartPaletteHatchBehavior> c_DefPaletteHatchBehavior = new RdlEnum<ChartPaletteHatchBehavior>(ChartPaletteHatchBehavior.Default);

    [XmlElement("DynamicHeight")]
    private RdlSize _dynamicHeight;

    [XmlElement("DynamicWidth")]
    private RdlSize _dynamicWidth;

    [XmlElement("ChartBorderSkin")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)]
    private ChartBorderSkin _borderSkin;

    [XmlElement("ChartNoDataMessage")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)]
    private ChartNoDataMessage _noDataMessage;

    /// <summary>
    /// Palette colors in definition order. ChartRenderer.Build turns them into PaletteCustomColors
    /// one for one.
    /// </summary>
    [XmlElement("ChartCustomPaletteColors")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)]
    [C1CollectionSerialization("ChartCustomPaletteColor", typeof(ChartCustomPaletteColor))]
    private ChartCustomPaletteColors _customPaletteColors;

    #region Object Model

    /// <summary>
    /// Hierarchies, areas, legends, titles and custom colors receive this chart as their owner.
    /// Chart data, border skin and the no-data message are created without one.
    /// </summary>
    public Chart()
    {
      _seriesHierarchy = new ChartHierarchy(this);
      _categoriesHierarchy = new ChartHierarchy(this);
      _chartData = new ChartData();
      _areas = new ChartAreas(this);
      _legends = new ChartLegends(this);
      _titles = new ChartTitles(this);
      _borderSkin = new ChartBorderSkin();
      _noDataMessage = new ChartNoDataMessage();
      _customPaletteColors = new ChartCustomPaletteColors(this);
    }

    /// <summary>
    /// Each ShouldSerialize method is named after the XML element of one field, following the
    /// ShouldSerialize{Name} pattern. These delegate to the sub-object's own ShouldSerialize, so an
    /// object reporting nothing worth writing leaves its element out.
    /// </summary>
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeChartSeriesHierarchy()
    {
      return _seriesHierarchy.ShouldSerialize();
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeChartCategoryHierarchy()
    {
      return _categoriesHierarchy.ShouldSerialize();
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeChartData()
    {
      return _chartData.ShouldSerialize();
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeChartAreas()
    {
      return _areas.ShouldSerialize();
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeChartLegends()
    {
      return _legends.ShouldSerialize();
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeChartTitles()
    {
      return _titles.ShouldSerialize();
    }

    /// <summary>
    /// Writes Palette only when it differs from the shared default. Because the setter maps null to
    /// that default, a palette set to null is not written.
    /// </summary>
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializePalette()
    {
      return _palette != c_DefPalette;
    }

    /// <summary>
    /// Same rule as ShouldSerializePalette, applied to the hatch behavior and its own shared
    /// default.
    /// </summary>
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializePaletteHatchBehavior()
    {
      return _paletteHatchBehavior != c_DefPaletteHatchBehavior;
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeChartBorderSkin()
    {
      return _borderSkin.ShouldSerialize();
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeChartNoDataMessage()
    {
      return _noDataMessage.ShouldSerialize();
    }

    public ChartHierarchy SeriesHierarchy
    {
      get
      {
        return _seriesHierarchy;
      }
    }

    public ChartHierarchy CategoryHierarchy
    {
      get
      {
        return _categoriesHierarchy;
      }
    }

    public ChartData ChartData
    {
      get
      {
        return _chartData;
      }
    }

    public ChartAreas Areas
    {
      get
      {
        return _areas;
      }
    }

    public ChartLegends Legends
    {
      get
      {
        return _legends;
      }
    }

    public ChartTitles Titles
    {
      get
      {
        return _titles;
      }
    }

    public RdlEnum<ChartPalette> Palette
    {
      get
      {
        return _palette;
      }
      set
      {
        // Null falls back to the shared default instance, so _palette is never null after
        // construction or assignment through this setter.
        _palette = value != null ? value : c_DefPalette;
      }
    }

    public RdlEnum<ChartPaletteHatchBehavior> PaletteHatchBehavior
    {
      get
      {
        return _paletteHatchBehavior;
      }
      set
      {
        // Null falls back to the shared default, the same way as Palette.
        _paletteHatchBehavior = value != null ? value : c_DefPaletteHatchBehavior;
      }
    }

    public RdlSize DynamicHeight
    {
      get
      {
        return _dynamicHeight;
      }
      set
      {
        _dynamicHeight = value;
      }
    }

    public RdlSize DynamicWidth
    {
      get
      {
        return _dynamicWidth;
      }
      set
      {
        _dynamicWidth = value;
      }
    }

    public ChartBorderSkin BorderSkin
    {
      get
      {
        return _borderSkin;
      }
    }

    public ChartNoDataMessage NoDataMessage
    {
      get
      {
        return _noDataMessage;
      }
    }

    public ChartCustomPaletteColors CustomPaletteColors
    {
      get
      {
        return _customPaletteColors;
      }
    }
    #endregion

    #region Scripting

    /// <summary>
    /// Expression host set by the scripting layer through ScriptHostOwnerSetHost. GetPalette passes
    /// it to the script engine, so palette evaluation expects the host to be assigned first.
    /// </summary>
    private Scripting.ChartHostBase _host;

    /// <summary>
    /// Tells the scripting layer which host type to create for this chart. ScriptHostOwnerSetHost
    /// casts the received host to this type, so a host of another type would throw
    /// InvalidCastException there.
    /// </summary>
    protected override Type ScriptContextHostType
    {
      get
      {
        return typeof(Scripting.ChartHostBase);
      }
    }

    protected override void ScriptHostOwnerSetHost(ExpressionHostBase host)
    {
      _host = (Scripting.ChartHostBase)host;
    }

    /// <summary>
    /// Collects every child that owns an expression host: the base class's children first, then
    /// each sub-object in a fixed order. The border skin and the no-data message are added as
    /// owners themselves, while the hierarchies and collections add their own members.
    /// </summary>
    protected override void ScriptHostOwnerGetChildren(List<IScriptHostOwner> children)
    {
      base.ScriptHostOwnerGetChildren(children);
      _seriesHierarchy.AddScriptHostOwners(children);
      _categoriesHierarchy.AddScriptHostOwners(children);
      _chartData.AddScriptHostOwners(children);
      _areas.AddScriptHostOwners(children);
      _legends.AddScriptHostOwners(children);
      _titles.AddScriptHostOwners(children);
      children.Add(_borderSkin);
      children.Add(_noDataMessage);
      _customPaletteColors.AddScriptHostOwners(children);
    }
    #endregion

    #region Implementation

    /// <summary>
    /// Evaluates the Palette value for the given context through the script engine, using this
    /// chart's host and the default palette as the fallback argument. ChartRenderer.Build maps the
    /// result to a library palette.
    /// </summary>
    internal ChartPalette GetPalette(IScriptContext context)
    {
      return RdlReportScriptEngine.GetEnum<ChartPalette>(this, _palette, context, _host, 0, (ChartPalette)c_DefPalette);
    }

    internal override void EnumerateChildren(EnumerateReportItemDelegate method, object callbackData)
    {
      base.EnumerateChildren(method, callbackData);
    }

    internal override void RemoveChildrenFromReport(FendaRioReport report)
    {
      base.RemoveChildrenFromReport(report);
    }

    internal override void AddChildrenToReport(FendaRioReport report)
    {
      base.AddChildrenToReport(report);
    }

    #region Build Data

    /// <summary>
    /// Recursively creates data holders for a member list under parentDataNode and returns false as
    /// soon as any step fails. A member without a defined group gets no holder: its child members
    /// are processed against the same parent node, so it is skipped over as a level. A grouped
    /// member gets one holder, and its children are built again under every node of that holder.
    /// </summary>
    private bool BuildDataProcessMembers(ChartMembers chartMembers, DataRuntime dataRuntime, DataNode parentDataNode)
    {
      foreach (ChartMember chartMember in chartMembers)
      {
        if (chartMember.Group.Defined == false)
        {
          // Ungrouped member: its children attach directly to the current parent, and a failure
          // deeper down ends the whole walk.
          if (BuildDataProcessMembers(chartMember.Members, dataRuntime, parentDataNode) == false)
          {
            return false;
          }

          continue;
        }

        // Creates this grouped member's holder under the parent, with its group and sort
        // expressions. Null means failure, and it aborts the build through the chain of false
        // returns.
        DataHolder dataHolder = dataRuntime.AddDataHolder(parentDataNode, chartMember, chartMember.Group, chartMember.SortExpressions);

        if (dataHolder == null)
        {
          return false;
        }

        // Each node of the holder is one group instance, and nested members are built beneath
        // every instance. Example: a group with 3 instances and a grouped child member gives 3
        // nodes, and the child gets its own holder under each of the 3.
        for (int index = 0; index < dataHolder.Nodes.Count; ++index)
        {
          if (BuildDataProcessMembers(chartMember.Members, dataRuntime, dataHolder.Nodes[index]) == false)
          {
            return false;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Builds the series hierarchy first and the category hierarchy second, both under the same
    /// parent node. Category holders are therefore siblings of the series holders, not nested in
    /// them. The renderer relies on this when it looks up series holders under the chart's own data
    /// node while a category instance is current.
    /// </summary>
    internal override bool InternalBuildData(DataNode parentDataNode)
    {
      DataRuntime dataRuntime = DataRuntime;

      if (BuildDataProcessMembers(_seriesHierarchy.Members, dataRuntime, parentDataNode) == false)
      {
        return false;
      }

      if (BuildDataProcessMembers(_categoriesHierarchy.Members, dataRuntime, parentDataNode) == false)
      {
        return false;
      }

      return true;
    }
    #endregion

    #region Build Structure

    /// <summary>
    /// Builds one StructureNode per grouped member definition, not per instance. An ungrouped
    /// member adds no node, and its children attach to the current node instead.
    /// </summary>
    private bool BuildStructureProcessMembers(ChartMembers chartMembers, StructureNode node)
    {
      foreach (ChartMember chartMember in chartMembers)
      {
        StructureNode childNode;

        if (chartMember.Group.Defined == false)
        {
          childNode = node;
        }
        else
        {
          childNode = new StructureNode(chartMember);
          node.Children.Add(childNode);
        }

        if (BuildStructureProcessMembers(chartMember.Members, childNode) == false)
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Same order as InternalBuildData: series structure first, then categories, both attached to
    /// the same parent.
    /// </summary>
    internal override bool InternalBuildStructure(StructureNode parent)
    {
      if (BuildStructureProcessMembers(_seriesHierarchy.Members, parent) == false)
      {
        return false;
      }

      if (BuildStructureProcessMembers(_categoriesHierarchy.Members, parent) == false)
      {
        return false;
      }

      return true;
    }
    #endregion

    /// <summary>
    /// Returns true unconditionally; the chart performs no visibility pass of its own.
    /// </summary>
    internal override bool InternalUpdateDataRegionDataVisibility()
    {
      return true;
    }

    #region Render

    /// <summary>
    /// Converts this Chart definition into one library chart for the current body context.
    /// Construction captures the context's current data node and structure node, which the series
    /// lookups later use as their root. Build must run before Result is read, and Dispose releases
    /// the library chart and every image created for it.
    /// </summary>
    class ChartRenderer : IDisposable
    {
      private Chart _chart;
      /// <summary>
      /// Created in Build. ImagesTable registers named images on it, so every GetImage call must
      /// happen after Build has created it, which is the case for all calls in this class.
      /// </summary>
      private System.Windows.Forms.DataVisualization.Charting.Chart _result;
      private BodyContext _bodyContext;
      private ImagesTable _images;

      #region Constructor

      public ChartRenderer(Chart chart)
      {
        _chart = chart;
        _bodyContext = chart.BodyContext;

        // Snapshot of context slot 1 taken at construction. The category walk later changes the
        // context, but these fields keep the chart-level nodes, unlike the DataNode1 property,
        // which reads the context live.
        _dataNode = BodyContext.DataNode1;
        _node = BodyContext.Node1;

        // One image table per renderer. Images it creates stay alive until this renderer is
        // disposed.
        _images = new ImagesTable(this);
      }

      ~ChartRenderer()
      {
        Dispose();
      }

      #endregion

      #region Static

      /// <summary>
      /// Replaces a sentinel value with another one. BuildAxis uses it so a label interval of 0
      /// becomes double.NaN: 0 gives NaN, and 5 gives 5.
      /// </summary>
      private static double GetInterval(double value, double defValue, double valueOfDefValue)
      {
        if (value == defValue)
        {
          return valueOfDefValue;
        }

        return value;
      }

      /// <summary>
      /// Auto uses the series' automatic marker style. None also uses it on a Scatter series, so a
      /// scatter series gets no None marker from this method. Any other type goes through the
      /// marker table.
      /// </summary>
      private static MarkerStyle GetMarkerStyle(ChartMarkerType markerType, SeriesRec seriesRec)
      {
        if (markerType == ChartMarkerType.Auto)
        {
          return seriesRec.AutoMarkerStyle;
        }

        if (markerType == ChartMarkerType.None && seriesRec.Type == ChartSeriesType.Scatter)
        {
          return seriesRec.AutoMarkerStyle;
        }

        return s_MarkerStyle[markerType];
      }

      /// <summary>
      /// Converts a report size to whole pixels at the horizontal screen DPI, for library
      /// properties such as widths and offsets.
      /// </summary>
      private static int ToPixels(ReportSize value)
      {
        return value.ToPixels(GraphicsUtils.ScreenDpiX);
      }

      /// <summary>
      /// A Default border style resolves to the caller's fallback instead of the table's NotSet.
      /// Example: an axis line with Default style becomes Solid, while a series border uses its
      /// per-type default from SDR.Border.
      /// </summary>
      private static ChartDashStyle GetChartDashStyle(BorderStyle borderStyle, ChartDashStyle defaultValue)
      {
        if (borderStyle == BorderStyle.Default)
        {
          return defaultValue;
        }

        return s_ChartDashStyle[borderStyle];
      }

      /// <summary>
      /// Default uses the caller's fallback: strip lines and axes pass Auto, while grid lines, tick
      /// marks and label intervals pass NotSet. Any other value goes through
      /// s_DateTimeIntervalType.
      /// </summary>
      private static DateTimeIntervalType GetIntervalType(ChartAxisIntervalType intervalType, DateTimeIntervalType defaultValue)
      {
        if (intervalType == ChartAxisIntervalType.Default)
        {
          return defaultValue;
        }

        return s_DateTimeIntervalType[intervalType];
      }

      /// <summary>
      /// With Auto, major grid lines are on and minor ones are off. A value outside the three
      /// states gives false.
      /// </summary>
      private static bool IsGridLinesEnabled(TriState state, bool major)
      {
        switch (state)
        {
          case TriState.Auto: return major;
          case TriState.False: return false;
          case TriState.True: return true;
        }

        return false;
      }

      /// <summary>
      /// Same rule as IsGridLinesEnabled: with Auto only major tick marks are on.
      /// </summary>
      private static bool IsTickMarksEnabled(TriState state, bool major)
      {
        switch (state)
        {
          case TriState.Auto: return major;
          case TriState.False: return false;
          case TriState.True: return true;
        }

        return false;
      }

      #endregion

      #region Common methods

      /// <summary>
      /// Returns the name under which the image was registered on the library chart, or an empty
      /// string when there is no image. Style code assigns this name to BackImage or MarkerImage
      /// properties.
      /// </summary>
      private string GetImage(BackgroundImageRec bir)
      {
        return _images.GetImage(bir);
      }

      #endregion

      #region Strip Line

      /// <summary>
      /// Converts one strip line: fill and gradient, background image, border, intervals and text.
      /// Every enum lookup goes through a DecodeTable and throws KeyNotFoundException for a value
      /// the table does not list.
      /// </summary>
      private StripLine BuildStripLine(ChartStripLine stripLine)
      {
        StripLine result = new StripLine()
        {
          BackColor = stripLine.Style.GetBackgroundColor(BodyContext),
          BackSecondaryColor = stripLine.Style.GetBackgroundGradientEndColor(BodyContext),
          BackGradientStyle = s_GradientStyle[stripLine.Style.GetBackgroundGradientType(BodyContext)],
          BackHatchStyle = s_ChartHatchStyle[stripLine.Style.GetBackgroundHatchType(BodyContext)]
        };

        // The image name, alignment, transparent color and wrap mode all come from one
        // BackgroundImageRec. An element without an image still gets the mapped alignment and wrap
        // values, with an empty image name.
        BackgroundImageRec bir = stripLine.Style.GetBackgroundImage(BodyContext);
        result.BackImage = GetImage(bir);
        result.BackImageAlignment = s_ChartImageAlignmentStyle[bir.Position];
        result.BackImageTransparentColor = bir.TransparentColor;
        result.BackImageWrapMode = s_ChartImageWrapMode[bir.RepeatType];

        BorderRec br = stripLine.Style.GetBorder(BodyContext);
        result.BorderColor = br.Color;
        // Direct table lookup: a Default border style becomes NotSet here, unlike
        // GetChartDashStyle, which substitutes a fallback.
        result.BorderDashStyle = s_ChartDashStyle[br.Style];
        result.BorderWidth = ToPixels(br.Width);

        result.TextOrientation = s_TextOrientation[stripLine.GetTextOrientation(BodyContext)];
        result.Interval = stripLine.GetInterval(BodyContext);
        // Strip-line intervals, offsets and widths treat a Default interval type as Auto.
        result.IntervalType = GetIntervalType(stripLine.GetIntervalType(BodyContext), DateTimeIntervalType.Auto);
        result.IntervalOffset = stripLine.GetIntervalOffset(BodyContext);
        result.IntervalOffsetType = GetIntervalType(stripLine.GetIntervalOffsetType(BodyContext), DateTimeIntervalType.Auto);
        result.StripWidth = stripLine.GetStripWidth(BodyContext);
        result.StripWidthType = GetIntervalType(stripLine.GetStripWidthType(BodyContext), DateTimeIntervalType.Auto);

        result.Font = Utils.CreateFont(stripLine.Style.GetFont(BodyContext));
        result.ForeColor = stripLine.Style.GetColor(BodyContext);
        result.Text = stripLine.GetTitle(BodyContext);
        result.TextAlignment = s_StringAlignment[stripLine.Style.GetTextAlign(BodyContext)];
        result.TextLineAlignment = s_StringAlignmentVert[stripLine.Style.GetVerticalAlign(BodyContext)];

        return result;
      }

      /// <summary>
      /// Appends converted strip lines to the axis collection in definition order.
      /// </summary>
      private void BuildStripLines(ChartStripLines stripLines, StripLinesCollection csls)
      {
        foreach (ChartStripLine stripLine in stripLines)
        {
          StripLine c = BuildStripLine(stripLine);

          if (c != null)
          {
            csls.Add(c);
          }
        }
      }

      #endregion

      #region Axis

      /// <summary>
      /// Fills one grid, major or minor. The major flag matters only when Enabled evaluates to
      /// Auto.
      /// </summary>
      private void BuildGridLines(ChartGridLines gridLines, Grid grid, bool major)
      {
        // With Auto, major grid lines are shown and minor ones hidden, per IsGridLinesEnabled.
        grid.Enabled = IsGridLinesEnabled(gridLines.GetEnabled(BodyContext), major);
        grid.Interval = gridLines.GetInterval(BodyContext);
        grid.IntervalType = GetIntervalType(gridLines.GetIntervalType(BodyContext), DateTimeIntervalType.NotSet);
        grid.IntervalOffset = gridLines.GetInterval(BodyContext);
        grid.IntervalOffsetType = GetIntervalType(gridLines.GetIntervalOffsetType(BodyContext), DateTimeIntervalType.NotSet);

        // Line color, dash and width come from the border of the grid-lines style, and a Default
        // dash becomes Solid.
        BorderRec br = gridLines.Style.GetBorder(BodyContext);
        grid.LineColor = br.Color;
        grid.LineDashStyle = GetChartDashStyle(br.Style, ChartDashStyle.Solid);
        grid.LineWidth = ToPixels(br.Width);
      }

      /// <summary>
      /// Fills one tick mark set the same way as BuildGridLines, plus length and placement.
      /// </summary>
      private void BuildTickMarks(ChartTickMarks tickMarks, TickMark ctm, bool major)
      {
        ctm.Enabled = IsTickMarksEnabled(tickMarks.GetEnabled(BodyContext), major);
        ctm.Interval = tickMarks.GetInterval(BodyContext);
        ctm.IntervalType = GetIntervalType(tickMarks.GetIntervalType(BodyContext), DateTimeIntervalType.NotSet);
        ctm.IntervalOffset = tickMarks.GetInterval(BodyContext);
        ctm.IntervalOffsetType = GetIntervalType(tickMarks.GetIntervalOffsetType(BodyContext), DateTimeIntervalType.NotSet);

        BorderRec br = tickMarks.Style.GetBorder(BodyContext);
        ctm.LineColor = br.Color;
        ctm.LineDashStyle = GetChartDashStyle(br.Style, ChartDashStyle.Solid);
        ctm.LineWidth = ToPixels(br.Width);

        // The length is passed as a float, and the tick type maps to the library's placement:
        // Cross, Inside, None and Outside become AcrossAxis, InsideArea, None and OutsideArea.
        ctm.Size = (float)tickMarks.GetLength(BodyContext);
        ctm.TickMarkStyle = s_TickMarkStyle[tickMarks.GetType(BodyContext)];
      }

      /// <summary>
      /// Copies scale-break settings onto the axis.
      /// </summary>
      void BuildScaleBreak(ChartAxisScaleBreak scaleBreak, AxisScaleBreakStyle casbs)
      {
        casbs.Enabled = scaleBreak.GetEnabled(BodyContext);
        casbs.BreakLineStyle = s_BreakLineStyle[scaleBreak.GetBreakLineType(BodyContext)];
        casbs.CollapsibleSpaceThreshold = scaleBreak.GetCollapsibleSpaceThreshold(BodyContext);

        BorderRec br = scaleBreak.Style.GetBorder(BodyContext);
        casbs.LineColor = br.Color;
        // A Default border style becomes NotSet here, because it is a direct table lookup.
        casbs.LineDashStyle = s_ChartDashStyle[br.Style];
        casbs.LineWidth = ToPixels(br.Width);

        casbs.MaxNumberOfBreaks = scaleBreak.GetMaxNumberOfBreaks(BodyContext);
        casbs.Spacing = scaleBreak.GetSpacing(BodyContext);
        // IncludeZero is tri-state, so Auto, False and True map to the library's Auto, No and Yes.
        casbs.StartFromZero = s_StartFromZero[scaleBreak.GetIncludeZero(BodyContext)];
      }

      /// <summary>
      /// Copies one axis definition onto a library Axis: line, title, arrows, interlacing, strip
      /// lines, grids and ticks, intervals, label auto-fit, label style, visibility and scale. The
      /// caller decides which of the four library axes receives it.
      /// </summary>
      private void BuildAxis(ChartAxis chartAxis, Axis ccax)
      {
        ccax.LabelStyle.Font = Utils.CreateFont(chartAxis.Style.GetFont(BodyContext));

        BorderRec br = chartAxis.Style.GetBorder(BodyContext);
        ccax.LineColor = br.Color;
        ccax.LineWidth = ToPixels(br.Width);
        ccax.LineDashStyle = GetChartDashStyle(br.Style, ChartDashStyle.Solid);
        ccax.Title = chartAxis.Title.GetCaption(BodyContext);
        ccax.TitleAlignment = s_StringAlignment[chartAxis.Title.Style.GetTextAlign(BodyContext)];
        ccax.TitleFont = Utils.CreateFont(chartAxis.Style.GetFont(BodyContext));
        ccax.TitleForeColor = chartAxis.Style.GetColor(BodyContext);
        ccax.TextOrientation = s_TextOrientation[chartAxis.Title.GetTextOrientation(BodyContext)];

        ccax.ArrowStyle = s_AxisArrowStyle[chartAxis.GetArrows(BodyContext)];
        ccax.InterlacedColor = chartAxis.GetInterlacedColor(BodyContext);
        ccax.IsInterlaced = chartAxis.GetInterlaced(BodyContext);
        // The report flag says marks stay at the plot edge, and the library flag says marks sit
        // next to the axis, so the value is inverted.
        ccax.IsMarksNextToAxis = !chartAxis.GetMarksAlwaysAtPlotEdge(BodyContext);

        BuildStripLines(chartAxis.StripLines, ccax.StripLines);

        // The major grid and tick marks pass true and the minor ones pass false. Under Auto this
        // shows only the major ones.
        BuildGridLines(chartAxis.MajorGridLines, ccax.MajorGrid, true);
        BuildGridLines(chartAxis.MinorGridLines, ccax.MinorGrid, false);

        BuildTickMarks(chartAxis.MajorTickMarks, ccax.MajorTickMark, true);
        BuildTickMarks(chartAxis.MinorTickMarks, ccax.MinorTickMark, false);

        ccax.Interval = chartAxis.GetInterval(BodyContext);
        ccax.IntervalType = GetIntervalType(chartAxis.GetIntervalType(BodyContext), DateTimeIntervalType.Auto);
        ccax.IntervalOffset = chartAxis.GetIntervalOffset(BodyContext);
        ccax.IntervalOffsetType = GetIntervalType(chartAxis.GetIntervalOffsetType(BodyContext), DateTimeIntervalType.Auto);
        // VariableAutoInterval selects the library's variable-count automatic interval; otherwise
        // a fixed count is used.
        ccax.IntervalAutoMode = chartAxis.GetVariableAutoInterval(BodyContext) ? IntervalAutoMode.VariableCount : IntervalAutoMode.FixedCount;
        ccax.IsLabelAutoFit = !chartAxis.GetLabelsAutoFitDisabled(BodyContext);
        // The library takes whole-number font sizes for auto-fit, so the report sizes are
        // converted to points and rounded.
        ccax.LabelAutoFitMaxFontSize = C1.FenleVel.Utils.Round(chartAxis.GetMaxFontSize(BodyContext).ToPoints());
        ccax.LabelAutoFitMinFontSize = C1.FenleVel.Utils.Round(chartAxis.GetMinFontSize(BodyContext).ToPoints());

        // Starts with no auto-fit styles and, when auto-fit is not disabled, adds one flag for
        // each behavior that is not prevented, plus the allowed rotation step. Example:
        // PreventFontGrow true, the other prevents false and rotation Rotate45 give DecreaseFont,
        // StaggeredLabels, WordWrap and LabelsAngleStep45. With auto-fit disabled, the result
        // stays None.
        LabelAutoFitStyles laf = LabelAutoFitStyles.None;

        if (!chartAxis.GetLabelsAutoFitDisabled(BodyContext))
        {
          if (!chartAxis.GetPreventFontGrow(BodyContext))
          {
            laf |= LabelAutoFitStyles.IncreaseFont;
          }
          if (!chartAxis.GetPreventFontShrink(BodyContext))
          {
            laf |= LabelAutoFitStyles.DecreaseFont;
          }
          if (!chartAxis.GetPreventLabelOffset(BodyContext))
          {
            laf |= LabelAutoFitStyles.StaggeredLabels;
          }
          if (!chartAxis.GetPreventWordWrap(BodyContext))
          {
            laf |= LabelAutoFitStyles.WordWrap;
          }
          laf |= s_LabelAutoFitStyles[chartAxis.GetAllowLabelRotation(BodyContext)];
        }
        ccax.LabelAutoFitStyle = laf;

        ccax.LabelStyle.Angle = C1.FenleVel.Utils.Round(chartAxis.GetAngle(BodyContext));
        ccax.LabelStyle.Enabled = !chartAxis.GetHideLabels(BodyContext);
        ccax.LabelStyle.Font = Utils.CreateFont(chartAxis.Style.GetFont(BodyContext));
        ccax.LabelStyle.ForeColor = chartAxis.Style.GetColor(BodyContext);
        ccax.LabelStyle.Format = chartAxis.Style.GetFormat(BodyContext);
        // A label interval or offset of 0 in the report is handed to the library as double.NaN,
        // not 0. A Default label interval type becomes NotSet.
        ccax.LabelStyle.Interval = GetInterval(chartAxis.GetLabelInterval(BodyContext), 0, double.NaN);
        ccax.LabelStyle.IntervalType = GetIntervalType(chartAxis.GetLabelIntervalType(BodyContext), DateTimeIntervalType.NotSet);
        ccax.LabelStyle.IntervalOffset = GetInterval(chartAxis.GetLabelIntervalOffset(BodyContext), 0, double.NaN);
        ccax.LabelStyle.IntervalOffsetType = GetIntervalType(chartAxis.GetLabelIntervalOffsetType(BodyContext), DateTimeIntervalType.NotSet);
        ccax.LabelStyle.IsEndLabelVisible = !chartAxis.GetHideEndLabels(BodyContext);
        ccax.LabelStyle.IsStaggered = chartAxis.GetOffsetLabels(BodyContext);

        // Visibility is tri-state and maps to AxisEnabled Auto, False or True.
        ccax.Enabled = s_AxisEnabled[chartAxis.GetVisible(BodyContext)];
        ccax.Crossing = chartAxis.GetCrossAt(BodyContext);
        ccax.IsLogarithmic = chartAxis.GetLogScale(BodyContext);
        // Margin is tri-state, and only an explicit False hides the margin; Auto and True both
        // show it.
        ccax.IsMarginVisible = chartAxis.GetMargin(BodyContext) != TriState.False;
        ccax.IsReversed = chartAxis.GetReverse(BodyContext);
        ccax.IsStartedFromZero = chartAxis.GetIncludeZero(BodyContext);
        ccax.LogarithmBase = chartAxis.GetLogBase(BodyContext);
        ccax.Maximum = chartAxis.GetMaximum(BodyContext);
        ccax.Minimum = chartAxis.GetMinimum(BodyContext);
        BuildScaleBreak(chartAxis.ScaleBreak, ccax.ScaleBreakStyle);

        ccax.TextOrientation = s_TextOrientation[chartAxis.Title.GetTextOrientation(BodyContext)];
        ccax.Title = chartAxis.Title.GetCaption(BodyContext);
        ccax.TitleAlignment = s_StringAlignment[chartAxis.Title.Style.GetTextAlign(BodyContext)];
        ccax.TitleFont = Utils.CreateFont(chartAxis.Title.Style.GetFont(BodyContext));
        ccax.TitleForeColor = chartAxis.Title.Style.GetColor(BodyContext);
      }
      #endregion

      #region Chart Area

      /// <summary>
      /// Copies the 3D view settings of an area.
      /// </summary>
      private void BuildThreeDProperties(ChartThreeDProperties threeDProperties, ChartArea3DStyle cca3ds)
      {
        cca3ds.Enable3D = threeDProperties.GetEnabled(BodyContext);
        cca3ds.Inclination = threeDProperties.GetInclination(BodyContext);
        cca3ds.IsClustered = threeDProperties.GetClustered(BodyContext);
        // Right-angle axes are used for every projection mode except Perspective.
        cca3ds.IsRightAngleAxes = !(threeDProperties.GetProjectionMode(BodyContext) == ChartTreeDProjectionMode.Perspective);
        cca3ds.LightStyle = s_LightStyle[threeDProperties.GetShading(BodyContext)];
        cca3ds.Perspective = threeDProperties.GetPerspective(BodyContext);
        cca3ds.PointDepth = threeDProperties.GetDepthRatio(BodyContext);
        cca3ds.PointGapDepth = threeDProperties.GetGapDepth(BodyContext);
        cca3ds.Rotation = threeDProperties.GetRotation(BodyContext);
        cca3ds.WallWidth = threeDProperties.GetWallThickness(BodyContext);
      }

      /// <summary>
      /// A null position means automatic placement. Otherwise the four coordinates are copied as
      /// floats, in whatever units the definition holds.
      /// </summary>
      private void BuildElementPosition(ChartElementPosition chartElementPosition, ElementPosition cep)
      {
        if (chartElementPosition == null)
        {
          cep.Auto = true;
          return;
        }

        cep.X = (float)chartElementPosition.GetLeft(BodyContext);
        cep.Y = (float)chartElementPosition.GetTop(BodyContext);
        cep.Width = (float)chartElementPosition.GetWidth(BodyContext);
        cep.Height = (float)chartElementPosition.GetHeight(BodyContext);
      }

      /// <summary>
      /// Converts one chart area: name, 3D style, alignment with other areas, visibility, fill,
      /// border, positions, shadow and its axes.
      /// </summary>
      private System.Windows.Forms.DataVisualization.Charting.ChartArea BuildChartArea(ChartArea chartArea)
      {
        System.Windows.Forms.DataVisualization.Charting.ChartArea cca = new System.Windows.Forms.DataVisualization.Charting.ChartArea(chartArea.Name);
        cca.Name = chartArea.Name;

        BuildThreeDProperties(chartArea.ThreeDProperties, cca.Area3DStyle);

        cca.AlignmentOrientation = s_AreaAlignmentOrientations[chartArea.GetAlignOrientation(BodyContext)];

        // Builds the alignment flags from four booleans. Example: AxesView and Position true, the
        // others false, give AxesView and Position.
        AreaAlignmentStyles aas = AreaAlignmentStyles.None;

        if (chartArea.AlignType.GetAxesView(BodyContext))
        {
          aas |= AreaAlignmentStyles.AxesView;
        }

        if (chartArea.AlignType.GetCursor(BodyContext))
        {
          aas |= AreaAlignmentStyles.Cursor;
        }

        if (chartArea.AlignType.GetInnerPlotPosition(BodyContext))
        {
          aas |= AreaAlignmentStyles.PlotPosition;
        }

        if (chartArea.AlignType.GetPosition(BodyContext))
        {
          aas |= AreaAlignmentStyles.Position;
        }

        cca.AlignmentStyle = aas;
        // Alignment refers to another area by name, so that area must also exist in the library
        // chart for the alignment to apply.
        cca.AlignWithChartArea = chartArea.AlignWithChartArea;
        cca.Visible = !chartArea.GetHidden(BodyContext);
        cca.BackColor = chartArea.Style.GetBackgroundColor(BodyContext);
        cca.BackGradientStyle = s_GradientStyle[chartArea.Style.GetBackgroundGradientType(BodyContext)];
        cca.BackHatchStyle = s_ChartHatchStyle[chartArea.Style.GetBackgroundHatchType(BodyContext)];

        BackgroundImageRec bir = chartArea.Style.GetBackgroundImage(BodyContext);
        cca.BackImage = GetImage(bir);
        cca.BackImageAlignment = s_ChartImageAlignmentStyle[bir.Position];
        cca.BackImageTransparentColor = bir.TransparentColor;
        cca.BackImageWrapMode = s_ChartImageWrapMode[bir.RepeatType];

        cca.BackSecondaryColor = chartArea.Style.GetBackgroundGradientEndColor(BodyContext);

        BorderRec br = chartArea.Style.GetBorder(BodyContext);
        cca.BorderColor = br.Color;
        cca.BorderDashStyle = s_ChartDashStyle[br.Style];
        cca.BorderWidth = ToPixels(br.Width);

        // The inner plot and the outer position each fall back to automatic placement when the
        // definition has none.
        BuildElementPosition(chartArea.InnerPlotPosition, cca.InnerPlotPosition);
        cca.IsSameFontSizeForAllAxes = chartArea.GetEquallySizedAxesFont(BodyContext);
        BuildElementPosition(chartArea.CustomPosition, cca.Position);

        cca.ShadowColor = chartArea.Style.GetShadowColor(BodyContext);
        cca.ShadowOffset = ToPixels(chartArea.Style.GetShadowOffset(BodyContext));

        // Only axes that the definition declares are built; the others keep the library defaults.
        // Primary and secondary category axes go to AxisX and AxisX2, value axes to AxisY and
        // AxisY2.
        if (chartArea.CategoryAxes.HasPrimaryAxis)
        {
          BuildAxis(chartArea.CategoryAxes.PrimaryAxis, cca.AxisX);
        }

        if (chartArea.CategoryAxes.HasSecondaryAxis)
        {
          BuildAxis(chartArea.CategoryAxes.SecondaryAxis, cca.AxisX2);
        }

        if (chartArea.ValueAxes.HasPrimaryAxis)
        {
          BuildAxis(chartArea.ValueAxes.PrimaryAxis, cca.AxisY);
        }

        if (chartArea.ValueAxes.HasSecondaryAxis)
        {
          BuildAxis(chartArea.ValueAxes.SecondaryAxis, cca.AxisY2);
        }

        return cca;
      }

      /// <summary>
      /// Converts the areas in definition order. Series later name their area, so an area that is
      /// missing here leads BuildSeries to warn and fail.
      /// </summary>
      private void BuildChartAreas(ChartAreas chartAreas, ChartAreaCollection ccas)
      {
        foreach (ChartArea chartArea in chartAreas)
        {
          System.Windows.Forms.DataVisualization.Charting.ChartArea cca = BuildChartArea(chartArea);

          if (cca != null)
          {
            ccas.Add(cca);
          }
        }
      }
      #endregion

      #region Chart Title

      /// <summary>
      /// Converts one chart title: text, visibility, fill, image, border, font, position, shadow,
      /// text effect, docking and tooltip.
      /// </summary>
      private Title BuildChartTitle(ChartTitle chartTitle)
      {
        Title result = new Title();
        result.Name = chartTitle.Name;
        result.Text = chartTitle.GetCaption(BodyContext);
        result.Visible = !chartTitle.GetHidden(BodyContext);
        result.BackColor = chartTitle.Style.GetBackgroundColor(BodyContext);
        result.BackGradientStyle = s_GradientStyle[chartTitle.Style.GetBackgroundGradientType(BodyContext)];
        result.BackHatchStyle = s_ChartHatchStyle[chartTitle.Style.GetBackgroundHatchType(BodyContext)];

        BackgroundImageRec bir = chartTitle.Style.GetBackgroundImage(BodyContext);
        result.BackImage = GetImage(bir);
        result.BackImageAlignment = s_ChartImageAlignmentStyle[bir.Position];
        result.BackImageTransparentColor = bir.TransparentColor;
        result.BackImageWrapMode = s_ChartImageWrapMode[bir.RepeatType];

        result.BackSecondaryColor = chartTitle.Style.GetBackgroundGradientEndColor(BodyContext);

        BorderRec br = chartTitle.Style.GetBorder(BodyContext);
        result.BorderColor = br.Color;
        result.BorderDashStyle = s_ChartDashStyle[br.Style];
        result.BorderWidth = ToPixels(br.Width);

        result.Font = Utils.CreateFont(chartTitle.Style.GetFont(BodyContext));
        result.ForeColor = chartTitle.Style.GetColor(BodyContext);

        BuildElementPosition(chartTitle.CustomPosition, result.Position);

        result.ShadowColor = chartTitle.Style.GetShadowColor(BodyContext);
        result.ShadowOffset = ToPixels(chartTitle.Style.GetShadowOffset(BodyContext));
        result.TextOrientation = s_TextOrientation[chartTitle.GetTextOrientation(BodyContext)];
        result.TextStyle = s_TextStyle[chartTitle.Style.GetTextEffect(BodyContext)];
        // A null area name becomes an empty string, so the library property never receives null.
        result.DockedToChartArea = chartTitle.DockToChartArea == null ? string.Empty : chartTitle.DockToChartArea;

        // One auto-position value decides both the alignment and the docking edge through
        // s_AutoPosition. Example: LeftTop gives TopLeft alignment docked on the left.
        ChartElementAutoPosition autoPosition = chartTitle.GetPosition(BodyContext);
        result.Alignment = s_AutoPosition[autoPosition].Alignment;
        result.Docking = s_AutoPosition[autoPosition].Docking;
        result.DockingOffset = chartTitle.GetDockOffset(BodyContext);
        result.IsDockedInsideChartArea = !chartTitle.GetDockOutsideChartArea(BodyContext);
        // A null tooltip becomes an empty string.
        result.ToolTip = C1.FenleVel.Utils.EmptyIfNull(chartTitle.GetToolTip(BodyContext));

        return result;
      }

      private void BuildChartTitles(ChartTitles chartTitles, TitleCollection cctc)
      {
        foreach (ChartTitle chartTitle in chartTitles)
        {
          Title title = BuildChartTitle(chartTitle);

          if (title != null)
          {
            cctc.Add(title);
          }
        }
      }
      #endregion

      #region Series

      /// <summary>
      /// Styles the series' empty-point appearance from the EmptyPoints definition: fill, image,
      /// border, data label and marker.
      /// </summary>
      private void BuildEmptyPoints(ChartEmptyPoints emptyPoints, DataPointCustomProperties cdpcp)
      {
        cdpcp.AxisLabel = emptyPoints.GetAxisLabel(BodyContext);
        cdpcp.BackGradientStyle = s_GradientStyle[emptyPoints.Style.GetBackgroundGradientType(BodyContext)];
        cdpcp.BackHatchStyle = s_ChartHatchStyle[emptyPoints.Style.GetBackgroundHatchType(BodyContext)];

        BackgroundImageRec br = emptyPoints.Style.GetBackgroundImage(BodyContext);
        cdpcp.BackImage = GetImage(br);
        cdpcp.BackImageAlignment = s_ChartImageAlignmentStyle[br.Position];
        cdpcp.BackImageTransparentColor = br.TransparentColor;
        cdpcp.BackImageWrapMode = s_ChartImageWrapMode[br.RepeatType];

        cdpcp.BackSecondaryColor = emptyPoints.Style.GetBackgroundGradientEndColor(BodyContext);

        BorderRec bder = emptyPoints.Style.GetBorder(BodyContext);
        cdpcp.BorderColor = bder.Color;
        cdpcp.BorderDashStyle = s_ChartDashStyle[bder.Style];
        cdpcp.BorderWidth = ToPixels(bder.Width);
        cdpcp.Color = emptyPoints.Style.GetColor(BodyContext);
        cdpcp.Font = Utils.CreateFont(emptyPoints.Style.GetFont(BodyContext));
        cdpcp.IsValueShownAsLabel = emptyPoints.DataLabel.GetUseValueAsLabel(BodyContext);
        cdpcp.LabelFormat = emptyPoints.DataLabel.Style.GetFormat(BodyContext);
        // LabelFormat is set first because GetLabel receives it to format the label text.
        cdpcp.Label = emptyPoints.DataLabel.GetLabel(BodyContext, cdpcp.LabelFormat);
        cdpcp.LabelAngle = emptyPoints.DataLabel.GetRotation(BodyContext);
        cdpcp.LabelBackColor = emptyPoints.DataLabel.Style.GetBackgroundColor(BodyContext);

        bder = emptyPoints.DataLabel.Style.GetBorder(BodyContext);
        cdpcp.LabelBorderColor = bder.Color;
        cdpcp.LabelBorderDashStyle = s_ChartDashStyle[bder.Style];
        cdpcp.LabelBorderWidth = ToPixels(bder.Width);

        cdpcp.LabelForeColor = emptyPoints.DataLabel.Style.GetColor(BodyContext);
        cdpcp.LabelToolTip = emptyPoints.DataLabel.GetToolTip(BodyContext);

        bder = emptyPoints.Marker.Style.GetBorder(BodyContext);
        cdpcp.MarkerBorderColor = bder.Color;
        cdpcp.MarkerBorderWidth = ToPixels(bder.Width);

        br = emptyPoints.Marker.Style.GetBackgroundImage(BodyContext);
        cdpcp.MarkerImage = GetImage(br);
        cdpcp.MarkerImageTransparentColor = br.TransparentColor;
        cdpcp.MarkerSize = ToPixels(emptyPoints.Marker.GetSize(BodyContext));
        // Marker type goes straight through the table, so Auto is not resolved to the series'
        // automatic marker here, unlike GetMarkerStyle.
        cdpcp.MarkerStyle = s_MarkerStyle[emptyPoints.Marker.GetType(BodyContext)];
      }

      private void BuildSmartLabelStyle(ChartSmartLabel smartLabel, SmartLabelStyle csls)
      {
        csls.Enabled = !smartLabel.GetDisabled(BodyContext);
        csls.AllowOutsidePlotArea = s_LabelOutsidePlotAreaStyle[smartLabel.GetAllowOutSidePlotArea(BodyContext)];
        csls.CalloutBackColor = smartLabel.GetCalloutBackColor(BodyContext);
        csls.CalloutLineAnchorCapStyle = s_LineAnchorCapStyle[smartLabel.GetCalloutLineAnchor(BodyContext)];
        csls.CalloutLineColor = smartLabel.GetCalloutLineColor(BodyContext);
        csls.CalloutLineDashStyle = s_ChartDashStyle[smartLabel.GetCalloutLineStyle(BodyContext)];
        csls.CalloutLineWidth = ToPixels(smartLabel.GetCalloutLineWidth(BodyContext));
        csls.CalloutStyle = s_LabelCalloutStyle[smartLabel.GetCalloutStyle(BodyContext)];
        csls.IsMarkerOverlappingAllowed = smartLabel.GetMarkerOverlapping(BodyContext);
        csls.IsOverlappedHidden = !smartLabel.GetShowOverlapped(BodyContext);
        csls.MaxMovingDistance = ToPixels(smartLabel.GetMaxMovingDistance(BodyContext));
        csls.MinMovingDistance = ToPixels(smartLabel.GetMinMovingDistance(BodyContext));

        LabelAlignmentStyles las = LabelAlignmentStyles.Top | LabelAlignmentStyles.Bottom | LabelAlignmentStyles.Right |
                                    LabelAlignmentStyles.Left | LabelAlignmentStyles.TopLeft | LabelAlignmentStyles.TopRight |
                                    LabelAlignmentStyles.BottomLeft | LabelAlignmentStyles.BottomRight | LabelAlignmentStyles.Center;

        if (smartLabel.NoMoveDirections.GetDown(BodyContext))
        {
          las &= ~LabelAlignmentStyles.Bottom;
        }
        if (smartLabel.NoMoveDirections.GetDownLeft(BodyContext))
        {
          las &= ~LabelAlignmentStyles.BottomLeft;
        }
        if (smartLabel.NoMoveDirections.GetDownRight(BodyContext))
        {
          las &= ~LabelAlignmentStyles.BottomRight;
        }
        if (smartLabel.NoMoveDirections.GetLeft(BodyContext))
        {
          las &= ~LabelAlignmentStyles.Left;
        }
        if (smartLabel.NoMoveDirections.GetRight(BodyContext))
        {
          las &= ~LabelAlignmentStyles.Right;
        }
        if (smartLabel.NoMoveDirections.GetUp(BodyContext))
        {
          las &= ~LabelAlignmentStyles.Top;
        }
        if (smartLabel.NoMoveDirections.GetUpLeft(BodyContext))
        {
          las &= ~LabelAlignmentStyles.TopLeft;
        }
        if (smartLabel.NoMoveDirections.GetUpRight(BodyContext))
        {
          las &= ~LabelAlignmentStyles.TopRight;
        }
      }

      /// <summary>
      /// Resolves an axis name to Primary or Secondary. It returns false when the name is not among
      /// the area's axes, or when it is neither "primary" nor "secondary" in any letter case.
      /// Example: "Secondary" gives AxisType.Secondary. The out value is Primary whenever the
      /// method returns false.
      /// </summary>
      private bool GetAxisType(ChartAxes axes, string axisName, out AxisType axisType)
      {
        axisType = AxisType.Primary;

        if (axes.FindByName(axisName) == null)
        {
          return false;
        }

        switch (axisName.ToLower())
        {
          case "primary":
            axisType = AxisType.Primary;
            break;

          case "secondary":
            axisType = AxisType.Secondary;
            break;

          default:
            return false;
        }

        return true;
      }

      /// <summary>
      /// Maps a report series type and subtype to a library chart type. It returns false for any
      /// pair not listed, leaving Bar in the out value. Exploded pie and doughnut subtypes map to
      /// plain Pie and Doughnut; explosion is set per point in ProcessSingleSeries from the stored
      /// subtype.
      /// </summary>
      private bool GetChartType(ChartSeriesType type, ChartSeriesSubtype subtype, out SeriesChartType chartType)
      {
        chartType = SeriesChartType.Bar;

        switch (type)
        {
          case ChartSeriesType.Area:
            switch (subtype)
            {
              case ChartSeriesSubtype.Plain:
                chartType = SeriesChartType.Area;
                return true;

              case ChartSeriesSubtype.Stacked:
                chartType = SeriesChartType.StackedArea;
                return true;

              case ChartSeriesSubtype.PercentStacked:
                chartType = SeriesChartType.StackedArea100;
                return true;

              case ChartSeriesSubtype.Smooth:
                chartType = SeriesChartType.SplineArea;
                return true;
            }
            break;

          case ChartSeriesType.Bar:
            switch (subtype)
            {
              case ChartSeriesSubtype.Plain:
                chartType = SeriesChartType.Bar;
                return true;

              case ChartSeriesSubtype.Stacked:
                chartType = SeriesChartType.StackedBar;
                return true;

              case ChartSeriesSubtype.PercentStacked:
                chartType = SeriesChartType.StackedBar100;
                return true;
            }
            break;

          case ChartSeriesType.Column:
            switch (subtype)
            {
              case ChartSeriesSubtype.Plain:
                chartType = SeriesChartType.Column;
                return true;

              case ChartSeriesSubtype.Stacked:
                chartType = SeriesChartType.StackedColumn;
                return true;

              case ChartSeriesSubtype.PercentStacked:
                chartType = SeriesChartType.StackedColumn100;
                return true;
            }
            break;

          case ChartSeriesType.Line:
            switch (subtype)
            {
              case ChartSeriesSubtype.Plain:
                chartType = SeriesChartType.Line;
                return true;

              case ChartSeriesSubtype.Smooth:
                chartType = SeriesChartType.Spline;
                return true;

              case ChartSeriesSubtype.Stepped:
                chartType = SeriesChartType.StepLine;
                return true;
            }
            break;

          case ChartSeriesType.Polar:
            switch (subtype)
            {
              case ChartSeriesSubtype.Plain:
                chartType = SeriesChartType.Polar;
                return true;

              case ChartSeriesSubtype.Radar:
                chartType = SeriesChartType.Radar;
                return true;
            }
            break;

          case ChartSeriesType.Range:
            switch (subtype)
            {
              case ChartSeriesSubtype.Plain:
                chartType = SeriesChartType.Range;
                return true;

              case ChartSeriesSubtype.Smooth:
                chartType = SeriesChartType.SplineRange;
                return true;

              case ChartSeriesSubtype.Candlestick:
                chartType = SeriesChartType.Candlestick;
                return true;

              case ChartSeriesSubtype.Stock:
                chartType = SeriesChartType.Stock;
                return true;

              case ChartSeriesSubtype.Bar:
                chartType = SeriesChartType.RangeBar;
                return true;

              case ChartSeriesSubtype.Column:
                chartType = SeriesChartType.RangeColumn;
                return true;

              case ChartSeriesSubtype.BoxPlot:
                chartType = SeriesChartType.BoxPlot;
                return true;

              case ChartSeriesSubtype.ErrorBar:
                chartType = SeriesChartType.ErrorBar;
                return true;
            }
            break;

          case ChartSeriesType.Scatter:
            switch (subtype)
            {
              case ChartSeriesSubtype.Plain:
                chartType = SeriesChartType.Point;
                return true;

              case ChartSeriesSubtype.Bubble:
                chartType = SeriesChartType.Bubble;
                return true;
            }
            break;

          case ChartSeriesType.Shape:
            switch (subtype)
            {
              case ChartSeriesSubtype.Plain:
                chartType = SeriesChartType.Pie;
                return true;

              case ChartSeriesSubtype.ExplodedPie:
                chartType = SeriesChartType.Pie;
                return true;

              case ChartSeriesSubtype.Doughnut:
                chartType = SeriesChartType.Doughnut;
                return true;

              case ChartSeriesSubtype.ExplodedDoughnut:
                chartType = SeriesChartType.Doughnut;
                return true;

              case ChartSeriesSubtype.Funnel:
                chartType = SeriesChartType.Funnel;
                return true;

              case ChartSeriesSubtype.Pyramid:
                chartType = SeriesChartType.Pyramid;
                return true;
            }
            break;
        }

        return false;
      }

      /// <summary>
      /// Alignment and docking pair for one title auto-position, used as the value type of
      /// s_AutoPosition.
      /// </summary>
      struct ChartElementAutoPositionRec
      {
        public ContentAlignment Alignment;
        public Docking Docking;

        public ChartElementAutoPositionRec(ContentAlignment alignment, Docking docking)
        {
          Alignment = alignment;
          Docking = docking;
        }
      }

      /// <summary>
      /// Legend style and table style pair for one legend layout, used by s_LegendLayout.
      /// </summary>
      struct ChartLegendLayoutRec
      {
        public LegendStyle Style;
        public LegendTableStyle TableStyle;

        public ChartLegendLayoutRec(LegendStyle style, LegendTableStyle tableStyle)
        {
          this.Style = style;
          TableStyle = tableStyle;
        }
      }

      /// <summary>
      /// Alignment along the docked edge plus the edge itself, for legend auto-positions in
      /// s_LegendAutoPosition.
      /// </summary>
      struct ChartLegendAutoPositionRec
      {
        public StringAlignment Alignment;
        public Docking Docking;

        public ChartLegendAutoPositionRec(StringAlignment alignment, Docking docking)
        {
          Alignment = alignment;
          Docking = docking;
        }
      }

      /// <summary>
      /// Per-chart-type defaults held in s_SeriesDefaults. Border is the dash style used when a
      /// series or point border style is Default. AxisLabelsNotUsed, true for Pie and Doughnut,
      /// stops axis labels being set on points whose label is hidden.
      /// </summary>
      struct SDR
      {
        public ChartDashStyle Border;
        public bool AxisLabelsNotUsed;
        public static readonly SDR Default1 = new SDR(ChartDashStyle.NotSet, false);
        public static readonly SDR Default2 = new SDR(ChartDashStyle.Solid, false);

        public SDR(ChartDashStyle border, bool axisLabelsNotUsed)
        {
          Border = border;
          AxisLabelsNotUsed = axisLabelsNotUsed;
        }
      }

      /// <summary>
      /// Configures a freshly created library series from a ChartSeries: type, defaults, custom
      /// properties, visibility, fill and border taken from the first data point definition, area,
      /// axes, empty points, legend, tooltip and marker. Any failure adds a report warning and
      /// returns false. That false travels up through AddSeries and BuildChartData, so Build fails
      /// and the chart renders as empty.
      /// </summary>
      private bool BuildSeries(SeriesRec series, ChartSeries chartSeries, ChartMember seriesChartMember)
      {
        Series ccs = series.Series;

        // The area name is assigned before the area lookup below, so a null or empty name is
        // passed through unchanged.
        ccs.ChartArea = chartSeries.ChartAreaName;

        SeriesChartType chartType;
        ChartSeriesType type = chartSeries.GetType(_bodyContext);
        ChartSeriesSubtype subtype = chartSeries.GetSubtype(_bodyContext);

        if (GetChartType(type, subtype, out chartType))
        {
          ccs.ChartType = chartType;
        }
        else
        {
          // An unsupported type and subtype pair is reported as a warning with both values, and
          // the series is not added.
          _chart.Report.AddWarning(_chart, C1.FenleVel.Localization.Strings.FendaRioReportStrings.ChartRenderer.UnknownChartType, type, subtype);
          return false;
        }

        // s_SeriesDefaults lists every type GetChartType can produce, so this lookup succeeds. It
        // has to come before the border dash below, which uses SDR.Border as its Default fallback.
        series.SDR = s_SeriesDefaults[chartType];

        // Type and subtype are kept for the per-point pass: custom properties, explosion and the
        // scatter marker rule depend on them.
        series.Type = type;
        series.Subtype = subtype;
        chartSeries.CustomProperties.SetSeriesProps(ccs, BodyContext, type, subtype);
        ccs.Enabled = !chartSeries.GetHidden(BodyContext);

        // Series-wide fill, border and color come from the first data point definition, so
        // DataPoints needs at least one entry at this point.
        ChartDataPoint cdp = chartSeries.DataPoints[0];

        ccs.BackGradientStyle = s_GradientStyle[cdp.Style.GetBackgroundGradientType(BodyContext)];
        ccs.BackHatchStyle = s_ChartHatchStyle[cdp.Style.GetBackgroundHatchType(BodyContext)];

        BackgroundImageRec bir = cdp.Style.GetBackgroundImage(BodyContext);
        ccs.BackImage = GetImage(bir);
        ccs.BackImageAlignment = s_ChartImageAlignmentStyle[bir.Position];
        ccs.BackImageTransparentColor = bir.TransparentColor;
        ccs.BackImageWrapMode = s_ChartImageWrapMode[bir.RepeatType];

        ccs.BackSecondaryColor = cdp.Style.GetBackgroundGradientEndColor(BodyContext);

        BorderRec br = cdp.Style.GetBorder(BodyContext);
        ccs.BorderColor = br.Color;
        ccs.BorderDashStyle = GetChartDashStyle(br.Style, series.SDR.Border);
        ccs.BorderWidth = ToPixels(br.Width);

        ccs.Color = cdp.Style.GetColor(BodyContext);

        ccs.ShadowColor = chartSeries.Style.GetShadowColor(BodyContext);
        ccs.ShadowOffset = ToPixels(chartSeries.Style.GetShadowOffset(BodyContext));

        ChartArea chartArea;

        // A series without an area name belongs to the first defined area. A named area that
        // cannot be found produces a warning and failure.
        if (string.IsNullOrEmpty(chartSeries.ChartAreaName))
        {
          chartArea = _chart.Areas[0];
        }
        else
        {
          chartArea = _chart.Areas[chartSeries.ChartAreaName];

          if (chartArea == null)
          {
            _chart.Report.AddWarning(_chart, C1.FenleVel.Localization.Strings.FendaRioReportStrings.ChartRenderer.SeriesAreaNotFound, 
              chartSeries.Name, chartSeries.ChartAreaName);
            return false;
          }
        }

        AxisType axisType;

        // The category axis name becomes the X axis type and the value axis name becomes the Y
        // axis type. Each is checked against the chosen area's axes through GetAxisType.
        if (GetAxisType(chartArea.CategoryAxes, chartSeries.CategoryAxisName, out axisType))
        {
          ccs.XAxisType = axisType;
        }
        else
        {
          _chart.Report.AddWarning(_chart, C1.FenleVel.Localization.Strings.FendaRioReportStrings.ChartRenderer.UnknownAxis, 
            chartSeries.CategoryAxisName, chartSeries.ChartAreaName);
          return false;
        }

        if (GetAxisType(chartArea.ValueAxes, chartSeries.ValueAxisName, out axisType))
        {
          ccs.YAxisType = axisType;
        }
        else
        {
          _chart.Report.AddWarning(_chart, C1.FenleVel.Localization.Strings.FendaRioReportStrings.ChartRenderer.UnknownAxis,
            chartSeries.ValueAxisName, chartSeries.ChartAreaName);
          return false;
        }

        BuildEmptyPoints(chartSeries.EmptyPoints, ccs.EmptyPointStyle);
        ccs.IsVisibleInLegend = !chartSeries.ItemInLegend.GetHidden(BodyContext);
        ccs.Legend = chartSeries.LegendName;

        // The legend text falls back to the label of the series member this series was created
        // for. A null result becomes an empty string.
        string legendText = chartSeries.ItemInLegend.GetLegendText(BodyContext);

        if (string.IsNullOrEmpty(legendText))
        {
          legendText = seriesChartMember.GetLabel(BodyContext);
        }

        ccs.LegendText = C1.FenleVel.Utils.EmptyIfNull(legendText);
        ccs.LegendToolTip = chartSeries.ItemInLegend.GetToolTip(BodyContext);
        ccs.ToolTip = cdp.GetToolTip(BodyContext);
        br = cdp.Marker.Style.GetBorder(BodyContext);
        ccs.MarkerBorderColor = br.Color;
        ccs.MarkerBorderWidth = ToPixels(br.Width);
        ccs.MarkerColor = chartSeries.Marker.Style.GetColor(BodyContext);

        bir = cdp.Style.GetBackgroundImage(BodyContext);
        ccs.MarkerImage = GetImage(bir);
        ccs.MarkerImageTransparentColor = bir.TransparentColor;

        ccs.MarkerSize = ToPixels(cdp.Marker.GetSize(BodyContext));
        // Auto markers resolve to this series' own automatic style, so series that share a
        // definition still get distinct markers.
        ccs.MarkerStyle = GetMarkerStyle(cdp.Marker.GetType(BodyContext), series);

        return true;
      }

      /// <summary>
      /// Per-instance record for one library series: the Series object, its automatic marker style,
      /// and the type defaults, type and subtype filled in by BuildSeries.
      /// </summary>
      class SeriesRec
      {
        private Series _series;
        private MarkerStyle _autoMarkerStyle;
        private SDR _sdr;
        private ChartSeriesType _type;
        private ChartSeriesSubtype _subtype;

        public SeriesRec(Series series, MarkerStyle autoMarkerStyle)
        {
          _series = series;
          _autoMarkerStyle = autoMarkerStyle;
        }

        public Series Series
        {
          get
          {
            return _series;
          }
        }

        public MarkerStyle AutoMarkerStyle
        {
          get
          {
            return _autoMarkerStyle;
          }
        }

        public SDR SDR
        {
          get
          {
            return _sdr;
          }
          set
          {
            _sdr = value;
          }
        }

        public ChartSeriesType Type
        {
          get
          {
            return _type;
          }
          set
          {
            _type = value;
          }
        }

        public ChartSeriesSubtype Subtype
        {
          get
          {
            return _subtype;
          }
          set
          {
            _subtype = value;
          }
        }
      }

      /// <summary>
      /// Maps a ChartSeries, then a leaf series member, then an instance key to a SeriesRec. The
      /// key is the group instance index, or -1 for a member without a holder. Example: one grouped
      /// leaf member with 3 instances and 2 ChartSeries gives 6 records, keys 0 to 2 under each
      /// ChartSeries. It also hands out the automatic marker styles.
      /// </summary>
      class SeriesData
      {
        private MarkerStyle _lastAutoMarkerStyle;
        private Dictionary<ChartSeries, Dictionary<ChartMember, Dictionary<int, SeriesRec>>> _data = new Dictionary<ChartSeries, Dictionary<ChartMember, Dictionary<int, SeriesRec>>>();

        /// <summary>
        /// Steps through MarkerStyle values in enum order. The first call gives Square (None plus
        /// one), and after Star10 it wraps back to Square, so None is never handed out. The counter
        /// is shared by all series of one renderer.
        /// </summary>
        public MarkerStyle GetNextAutoMarkerType()
        {
          MarkerStyle result;

          if (_lastAutoMarkerStyle == MarkerStyle.Star10)
          {
            result = MarkerStyle.Square;
          }
          else
          {
            result = (MarkerStyle)(_lastAutoMarkerStyle + 1);
          }

          _lastAutoMarkerStyle = result;

          return result;
        }

        /// <summary>
        /// Returns the record for the three keys, or null when any level is missing, for example a
        /// series never created because the first pass did not reach that instance.
        /// </summary>
        public SeriesRec GetSeries(ChartSeries chartSeries, ChartMember seriesChartMember, int seriesDataKey)
        {
          Dictionary<ChartMember, Dictionary<int, SeriesRec>> d1;

          if (_data.TryGetValue(chartSeries, out d1) == false)
          {
            return null;
          }

          Dictionary<int, SeriesRec> d2;

          if (d1.TryGetValue(seriesChartMember, out d2) == false)
          {
            return null;
          }

          SeriesRec result;

          if (d2.TryGetValue(seriesDataKey, out result) == false)
          {
            return null;
          }

          return result;
        }

        /// <summary>
        /// Creates the intermediate dictionaries on demand and adds a new record with a new library
        /// Series and the next automatic marker. Adding the same three keys twice makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        public SeriesRec AddSeries(ChartSeries chartSeries, ChartMember seriesChartMember, int seriesDataKey)
        {
          Dictionary<ChartMember, Dictionary<int, SeriesRec>> d1;

          if (_data.TryGetValue(chartSeries, out d1) == false)
          {
            d1 = new Dictionary<ChartMember, Dictionary<int, SeriesRec>>();
            _data.Add(chartSeries, d1);
          }

          Dictionary<int, SeriesRec> d2;

          if (d1.TryGetValue(seriesChartMember, out d2) == false)
          {
            d2 = new Dictionary<int, SeriesRec>();
            d1.Add(seriesChartMember, d2);
          }

          SeriesRec result = new SeriesRec(new Series(), GetNextAutoMarkerType());
          d2.Add(seriesDataKey, result);

          return result;
        }
      }

      private SeriesData _series = new SeriesData();

      /// <summary>
      /// Creates and registers the record, configures it, and only on success adds the series to
      /// the library chart. On failure it returns null and the series is not added to the chart,
      /// though the record stays in the map.
      /// </summary>
      private SeriesRec AddSeries(ChartSeries chartSeries, ChartMember seriesChartMember, int seriesDataKey)
      {
        SeriesRec result = _series.AddSeries(chartSeries, seriesChartMember, seriesDataKey);

        if (BuildSeries(result, chartSeries, seriesChartMember) == false)
        {
          return null;
        }

        _result.Series.Add(result.Series);

        return result;
      }

      private SeriesRec GetSeries(ChartSeries chartSeries, ChartMember seriesChartMember, int seriesDataKey)
      {
        return _series.GetSeries(chartSeries, seriesChartMember, seriesDataKey);
      }

      /// <summary>
      /// Uses the data point's axis label, falling back to the category member's label. Thanks to
      /// EmptyIfNull, both null and empty fall back.
      /// </summary>
      private void SetAxisLabel(ChartMember category, ChartDataPoint cdp, System.Windows.Forms.DataVisualization.Charting.DataPoint ccdp)
      {
        string label = C1.FenleVel.Utils.EmptyIfNull(cdp.GetAxisLabel(BodyContext));

        if (string.IsNullOrEmpty(label))
        {
          label = category.GetLabel(BodyContext);
        }

        ccdp.AxisLabel = label;
      }

      /// <summary>
      /// Second pass for one series member and the current category. A member with children hands
      /// them to ProcessSeries under the same data node. A leaf member adds one point, for the
      /// current category, to each library series created for it under seriesKey. It returns false
      /// when a series record cannot be found.
      /// </summary>
      private bool ProcessSingleSeries(ChartMember category, ChartMember chartMember, DataNode parentDataNode, int seriesKey)
      {
        if (chartMember.Members.Count > 0)
        {
          // Notes: Members and Values elements are not allowed in the same ChartMember instance
          return ProcessSeries(category, chartMember.Members, parentDataNode);
        }

        for (int index = 0; index < _chart.ChartData.Series.Count; ++index)
        {
          ChartSeries chartSeries = _chart.ChartData.Series[index];
          // _dataPointIndex is the position of the current leaf category definition (see
          // ProcessCategories), so DataPoints[k] is the template for the k-th leaf category member
          // of every series.
          ChartDataPoint dataPoint = chartSeries.DataPoints[_dataPointIndex];
          // seriesKey must equal the key used for the same instance in BuildSingleSeriesData: -1
          // for no holder, otherwise the instance index. Both passes walk the same holders from
          // the same root node, which keeps the keys aligned.
          SeriesRec series = GetSeries(chartSeries, chartMember, seriesKey);

          if (series == null)
          {
            return false;
          }

          Series ccs = series.Series;

          System.Windows.Forms.DataVisualization.Charting.DataPoint ccdp = new System.Windows.Forms.DataVisualization.Charting.DataPoint();

          ccdp.BackGradientStyle = s_GradientStyle[dataPoint.Style.GetBackgroundGradientType(BodyContext)];
          ccdp.BackHatchStyle = s_ChartHatchStyle[dataPoint.Style.GetBackgroundHatchType(BodyContext)];

          BackgroundImageRec bir = dataPoint.Style.GetBackgroundImage(BodyContext);
          ccdp.BackImage = GetImage(bir);
          ccdp.BackImageAlignment = s_ChartImageAlignmentStyle[bir.Position];
          ccdp.BackImageTransparentColor = bir.TransparentColor;
          ccdp.BackImageWrapMode = s_ChartImageWrapMode[bir.RepeatType];

          ccdp.BackSecondaryColor = dataPoint.Style.GetBackgroundGradientEndColor(BodyContext);

          BorderRec br = dataPoint.Style.GetBorder(BodyContext);
          ccdp.BorderColor = br.Color;
          // Border dash falls back to the series type default, the same way as the series border
          // in BuildSeries.
          ccdp.BorderDashStyle = GetChartDashStyle(br.Style, series.SDR.Border);
          ccdp.BorderWidth = ToPixels(br.Width);

          ccdp.Color = dataPoint.Style.GetColor(BodyContext);
          ccdp.Font = Utils.CreateFont(dataPoint.Style.GetFont(BodyContext));

          // Custom properties get the stored type and subtype so they can apply properties that
          // fit the chart type.
          dataPoint.CustomProperties.SetSeriesProps(ccdp, BodyContext, series.Type, series.Subtype);

          // Exploded pie and doughnut subtypes share the plain chart types, so explosion is turned
          // on per point through the Exploded custom property.
          if (series.Subtype == ChartSeriesSubtype.ExplodedDoughnut || series.Subtype == ChartSeriesSubtype.ExplodedPie)
          {
            ccdp["Exploded"] = true.ToString();
          }

          ccdp.IsVisibleInLegend = !dataPoint.ItemInLegend.GetHidden(BodyContext);

          // The legend text falls back to the category member's label, so each point can appear in
          // the legend under its category.
          string legendText = dataPoint.ItemInLegend.GetLegendText(BodyContext);

          if (string.IsNullOrEmpty(legendText))
          {
            legendText = category.GetLabel(BodyContext);
          }

          ccdp.LegendText = C1.FenleVel.Utils.EmptyIfNull(legendText);

          // A visible label sets the axis label and either shows the value or sets formatted label
          // text. The text is set only when the value is not used as the label, because otherwise
          // the library shows the value itself.
          if (dataPoint.Label.GetVisible(BodyContext))
          {
            SetAxisLabel(category, dataPoint, ccdp);
            ccdp.IsValueShownAsLabel = dataPoint.Label.GetUseValueAsLabel(BodyContext);
            ccdp.LabelFormat = dataPoint.Label.Style.GetFormat(BodyContext);

            if (ccdp.IsValueShownAsLabel == false)
            {
              ccdp.Label = dataPoint.Label.GetLabel(BodyContext, ccdp.LabelFormat);
            }

            ccdp.LabelAngle = dataPoint.Label.GetRotation(BodyContext);
            ccdp.LabelBackColor = dataPoint.Label.Style.GetBackgroundColor(BodyContext);

            br = dataPoint.Label.Style.GetBorder(BodyContext);
            ccdp.LabelBorderColor = br.Color;
            ccdp.LabelBorderDashStyle = s_ChartDashStyle[br.Style];
            ccdp.LabelBorderWidth = ToPixels(br.Width);
            ccdp.LabelForeColor = dataPoint.Label.Style.GetColor(BodyContext);
            ccdp.LabelToolTip = dataPoint.Label.GetToolTip(BodyContext);
          }
          else
          {
            // A hidden label still sets the axis label, unless the chart type's defaults say axis
            // labels are not used (Pie and Doughnut). The point label is cleared.
            if (series.SDR.AxisLabelsNotUsed == false)
            {
              SetAxisLabel(category, dataPoint, ccdp);
            }
            ccdp.IsValueShownAsLabel = false;
            ccdp.Label = string.Empty;
          }

          br = dataPoint.Marker.Style.GetBorder(BodyContext);
          ccdp.MarkerBorderColor = br.Color;
          ccdp.MarkerBorderWidth = ToPixels(br.Width);

          bir = dataPoint.Marker.Style.GetBackgroundImage(BodyContext);
          ccdp.MarkerColor = dataPoint.Style.GetColor(BodyContext);
          ccdp.MarkerImage = GetImage(bir);
          ccdp.MarkerImageTransparentColor = bir.TransparentColor;
          ccdp.MarkerSize = ToPixels(dataPoint.Marker.GetSize(BodyContext));
          // The point marker resolves Auto and the scatter None case against this series'
          // automatic style.
          ccdp.MarkerStyle = GetMarkerStyle(dataPoint.Marker.GetType(BodyContext), series);
          ccdp.ToolTip = dataPoint.GetToolTip(BodyContext);

          // The X value is set only when the definition has one; otherwise the library's default X
          // is kept.
          if (dataPoint.Values.X != null)
          {
            ccdp.XValue = dataPoint.Values.GetX(BodyContext);
          }

          // Y values are appended in a fixed order (Y, Size, Start, End, Low, High, Mean, Median),
          // skipping those not defined. Example: a candlestick defining High, Low, Start and End
          // gives [Start, End, Low, High]. The library chart type decides how it reads these
          // positions.
          List<double> values = new List<double>();

          if (dataPoint.Values.Y != null)
          {
            values.Add(dataPoint.Values.GetY(BodyContext));
          }
          if (dataPoint.Values.Size != null)
          {
            values.Add(dataPoint.Values.GetSize(BodyContext));
          }
          if (dataPoint.Values.Start != null)
          {
            values.Add(dataPoint.Values.GetStart(BodyContext));
          }
          if (dataPoint.Values.End != null)
          {
            values.Add(dataPoint.Values.GetEnd(BodyContext));
          }
          if (dataPoint.Values.Low != null)
          {
            values.Add(dataPoint.Values.GetLow(BodyContext));
          }
          if (dataPoint.Values.High != null)
          {
            values.Add(dataPoint.Values.GetHigh(BodyContext));
          }
          if (dataPoint.Values.Mean != null)
          {
            values.Add(dataPoint.Values.GetMean(BodyContext));
          }
          if (dataPoint.Values.Median != null)
          {
            values.Add(dataPoint.Values.GetMedian(BodyContext));
          }

          ccdp.YValues = values.ToArray();

          ccs.Points.Add(ccdp);
        }

        return true;
      }

      /// <summary>
      /// Walks series members for the current category. A member without a holder under
      /// parentDataNode is processed once with key -1. A member with a holder is processed once per
      /// instance node, with that instance placed in context slot 2 so expressions see both the
      /// category and the series instance. The context is saved before the loop and restored after
      /// it.
      /// </summary>
      private bool ProcessSeries(ChartMember category, ChartMembers chartMembers, DataNode parentDataNode)
      {
        foreach (ChartMember chartMember in chartMembers)
        {
          DataHolder dataHolder = parentDataNode.Holders.FindByLinkedObject(chartMember);

          if (dataHolder == null)
          {
            if (ProcessSingleSeries(category, chartMember, parentDataNode, -1) == false)
            {
              return false;
            }
          }
          else
          {
            BodyContext.SaveState();

            for (int index = 0; index < dataHolder.Nodes.Count; ++index)
            {
              // If slot 2 already belongs to this member, only its data node is swapped. Otherwise
              // the member, the node and the chart's structure node are set together.
              if (BodyContext.LinkedObject2 != chartMember)
              {
                BodyContext.SetNode2(chartMember, dataHolder.Nodes[index], _node);
              }
              else
              {
                BodyContext.SetDataNode2(dataHolder.Nodes[index]);
              }

              if (ProcessSingleSeries(category, chartMember, dataHolder.Nodes[index], index) == false)
              {
                return false;
              }
            }

            BodyContext.RestoreState();
          }
        }

        return true;
      }

      /// <summary>
      /// For a leaf category, processes every series member from the chart's root data node, where
      /// the series holders live as siblings of the category holders.
      /// </summary>
      private bool ProcessCategory(ChartMember chartMember, bool lastParentInstance)
      {
        if (chartMember.Members.Count > 0)
        {
          // A category member with children passes the last-instance flag down unchanged.
          return ProcessCategories(chartMember.Members, lastParentInstance);
        }

        return ProcessSeries(chartMember, _chart.SeriesHierarchy.Members, _dataNode);
      }

      /// <summary>
      /// Walks category members, placing each instance in context slot 1 before descending. Holders
      /// are looked up under the current slot 1 node, so nested categories are found under their
      /// parent instance. lastParentInstance is true only along the path of last instances; it
      /// controls when _dataPointIndex advances.
      /// </summary>
      private bool ProcessCategories(ChartMembers chartMembers, bool lastParentInstance)
      {
        foreach (ChartMember chartMember in chartMembers)
        {
          DataHolder dataHolder = DataNode1.Holders.FindByLinkedObject(chartMember);

          if (dataHolder == null)
          {
            if (ProcessCategory(chartMember, lastParentInstance) == false)
            {
              return false;
            }
          }
          else
          {
            BodyContext.SaveState();

            for (int index = 0; index < dataHolder.Nodes.Count; ++index)
            {
              // If slot 1 already belongs to this member, only its data node is swapped; otherwise
              // member and node are set together.
              if (BodyContext.LinkedObject1 != chartMember)
              {
                BodyContext.SetNode1(chartMember, dataHolder.Nodes[index]);
              }
              else
              {
                BodyContext.SetDataNode1(dataHolder.Nodes[index]);
              }

              // Only the last instance of this member keeps the flag true, and only if the
              // caller's flag was true. Example: an outer group with 3 instances passes false,
              // false, true to its children.
              if (ProcessCategory(chartMember, lastParentInstance && index == (dataHolder.Nodes.Count - 1)) == false)
              {
                return false;
              }
            }

            BodyContext.RestoreState();
          }

          // Advances the data point template index once per leaf category definition, after its
          // last instance on the last ancestor path. Example: leaf A with 5 instances followed by
          // static leaf B makes all of A's points use index 0 and B's use index 1.
          if (lastParentInstance && chartMember.Members.Count <= 0)
          {
            ++_dataPointIndex;
          }
        }

        return true;
      }

      /// <summary>
      /// First pass for one series member. A member with children hands them to BuildSeriesData. A
      /// leaf member creates and configures one library series for every ChartSeries under
      /// seriesDataKey, and stops at the first failure.
      /// </summary>
      private bool BuildSingleSeriesData(ChartMember chartMember, DataNode parentDataNode, int seriesDataKey)
      {
        if (chartMember.Members.Count > 0)
        {
          // Notes: Members and Values elements are not allowed in the same ChartMember instance
          return BuildSeriesData(chartMember.Members, parentDataNode);
        }

        for (int index = 0; index < _chart.ChartData.Series.Count; ++index)
        {
          if (AddSeries(_chart.ChartData.Series[index], chartMember, seriesDataKey) == null)
          {
            return false;
          }
        }

        return true;
      }

      /// <summary>
      /// First pass over series members. This mirrors ProcessSeries, so both passes derive the same
      /// keys: -1 when no holder exists, otherwise the instance index. No category is current in
      /// this pass, and the series instance goes into context slot 1; ProcessSeries uses slot 2
      /// because slot 1 then holds the category.
      /// </summary>
      private bool BuildSeriesData(ChartMembers chartMembers, DataNode parentDataNode)
      {
        foreach (ChartMember chartMember in chartMembers)
        {
          DataHolder dataHolder = parentDataNode.Holders.FindByLinkedObject(chartMember);

          if (dataHolder == null)
          {
            if (BuildSingleSeriesData(chartMember, parentDataNode, -1) == false)
            {
              return false;
            }
          }
          else
          {
            BodyContext.SaveState();

            for (int index = 0; index < dataHolder.Nodes.Count; ++index)
            {
              if (BodyContext.LinkedObject1 != chartMember)
              {
                BodyContext.SetNode1(chartMember, dataHolder.Nodes[index]);
              }
              else
              {
                BodyContext.SetDataNode1(dataHolder.Nodes[index]);
              }

              if (BuildSingleSeriesData(chartMember, dataHolder.Nodes[index], index) == false)
              {
                return false;
              }
            }

            BodyContext.RestoreState();
          }
        }

        return true;
      }

      /// <summary>
      /// Position of the current leaf category definition, used to pick DataPoints entries.
      /// BuildChartData resets it, and only ProcessCategories advances it.
      /// </summary>
      private int _dataPointIndex;
      private DataNode _dataNode;
      private StructureNode _node;

      /// <summary>
      /// Creates all series first, so every record exists before the category walk looks them up.
      /// Then it resets the data point index and walks the categories with the last-instance flag
      /// set.
      /// </summary>
      private bool BuildChartData()
      {
        if (BuildSeriesData(_chart.SeriesHierarchy.Members, _dataNode) == false)
        {
          return false;
        }

        _dataPointIndex = 0;

        return ProcessCategories(_chart.CategoryHierarchy.Members, true);
      }


      #endregion

      #region Legend

      /// <summary>
      /// Converts one legend: layout, fonts, fill, image, border, interlacing, item order,
      /// position, separators, docking, size limit and title.
      /// </summary>
      private Legend BuildChartLegend(ChartLegend chartLegend)
      {
        Legend result = new Legend();
        result.Name = chartLegend.Name;
        result.Enabled = !chartLegend.GetHidden(BodyContext);

        ChartLegendLayout cll = chartLegend.GetLayout(BodyContext);
        // One layout value sets both the legend style and the table style. Example: TallTable
        // gives a Table style with Tall table layout, and Row gives a Row style with Auto table
        // layout.
        result.LegendStyle = s_LegendLayout[cll].Style;
        result.TableStyle = s_LegendLayout[cll].TableStyle;

        result.AutoFitMinFontSize = C1.FenleVel.Utils.Round(chartLegend.GetMinFontSize(BodyContext).ToPoints());
        result.BackColor = chartLegend.Style.GetBackgroundColor(BodyContext);
        result.BackSecondaryColor = chartLegend.Style.GetBackgroundGradientEndColor(BodyContext);
        result.BackGradientStyle = s_GradientStyle[chartLegend.Style.GetBackgroundGradientType(BodyContext)];
        result.BackHatchStyle = s_ChartHatchStyle[chartLegend.Style.GetBackgroundHatchType(BodyContext)];

        BackgroundImageRec bir = chartLegend.Style.GetBackgroundImage(BodyContext);
        result.BackImage = GetImage(bir);
        result.BackImageAlignment = s_ChartImageAlignmentStyle[bir.Position];
        result.BackImageTransparentColor = bir.TransparentColor;
        result.BackImageWrapMode = s_ChartImageWrapMode[bir.RepeatType];

        BorderRec br = chartLegend.Style.GetBorder(BodyContext);
        result.BorderColor = br.Color;
        result.BorderDashStyle = s_ChartDashStyle[br.Style];
        result.BorderWidth = ToPixels(br.Width);

        result.Font = Utils.CreateFont(chartLegend.Style.GetFont(BodyContext));
        result.ForeColor = chartLegend.Style.GetColor(BodyContext);
        result.InterlacedRows = chartLegend.GetInterlacedRows(BodyContext);
        result.InterlacedRowsColor = chartLegend.GetInterlacedRowsColor(BodyContext);
        result.IsEquallySpacedItems = chartLegend.GetEquallySpacedItems(BodyContext);
        result.IsTextAutoFit = !chartLegend.GetAutoFitTextDisabled(BodyContext);
        // Reversed is tri-state: Auto keeps the library's automatic order, False keeps series
        // order and True reverses it.
        result.LegendItemOrder = s_LegendItemOrder[chartLegend.GetReversed(BodyContext)];
        BuildElementPosition(chartLegend.CustomPosition, result.Position);
        result.ShadowColor = chartLegend.Style.GetShadowColor(BodyContext);
        result.ShadowOffset = ToPixels(chartLegend.Style.GetShadowOffset(BodyContext));
        result.TextWrapThreshold = chartLegend.GetTextWrapThreshold(BodyContext);
        result.HeaderSeparator = s_LegendSeparator[chartLegend.GetHeaderSeparator(BodyContext)];
        result.HeaderSeparatorColor = chartLegend.GetHeaderSeparatorColor(BodyContext);
        result.ItemColumnSeparator = s_LegendSeparator[chartLegend.GetColumnSeparator(BodyContext)];
        result.ItemColumnSeparatorColor = chartLegend.GetColumnSeparatorColor(BodyContext);
        result.ItemColumnSpacing = chartLegend.GetColumnSpacing(BodyContext);
        // A null area name becomes an empty string, so the library never receives null.
        result.DockedToChartArea = chartLegend.DockToChartArea == null ? string.Empty : chartLegend.DockToChartArea;

        ChartElementAutoPosition eap = chartLegend.GetPosition(BodyContext);
        // For legends the alignment runs along the docked edge. Example: LeftBottom gives Far
        // alignment docked on the left.
        result.Alignment = s_LegendAutoPosition[eap].Alignment;
        result.Docking = s_LegendAutoPosition[eap].Docking;

        result.IsDockedInsideChartArea = !chartLegend.GetDockOutsideChartArea(BodyContext);
        result.MaximumAutoSize = (float)chartLegend.GetMaxAutoSize(BodyContext);

        result.Title = chartLegend.Title.GetCaption(BodyContext);
        result.TitleSeparator = s_LegendSeparator[chartLegend.Title.GetTitleSeparator(BodyContext)];
        result.TitleAlignment = s_StringAlignment[chartLegend.Title.Style.GetTextAlign(BodyContext)];
        result.TitleBackColor = chartLegend.Title.Style.GetBackgroundColor(BodyContext);
        result.TitleFont = Utils.CreateFont(chartLegend.Title.Style.GetFont(BodyContext));
        result.TitleForeColor = chartLegend.Title.Style.GetColor(BodyContext);

        // The title separator takes its color from the legend title's border color.
        br = chartLegend.Title.Style.GetBorder(BodyContext);
        result.TitleSeparatorColor = br.Color;

        return result;
      }

      private void BuildChartLegends(ChartLegends chartLegends, LegendCollection cclc)
      {
        foreach (ChartLegend chartLegend in chartLegends)
        {
          Legend legend = BuildChartLegend(chartLegend);

          if (legend != null)
          {
            cclc.Add(legend);
          }
        }
      }
      #endregion

      #region Border Skin

      /// <summary>
      /// Copies the border skin type, fill, image and border onto the library chart's border skin.
      /// </summary>
      private void BuildBorderSkin(ChartBorderSkin borderSkin, System.Windows.Forms.DataVisualization.Charting.BorderSkin cbs)
      {
        cbs.SkinStyle = s_BorderSkin[borderSkin.GetBorderSkinType(BodyContext)];
        cbs.BackColor = borderSkin.Style.GetBackgroundColor(BodyContext);
        cbs.BackSecondaryColor = borderSkin.Style.GetBackgroundGradientEndColor(BodyContext);
        cbs.BackGradientStyle = s_GradientStyle[borderSkin.Style.GetBackgroundGradientType(BodyContext)];
        cbs.BackHatchStyle = s_ChartHatchStyle[borderSkin.Style.GetBackgroundHatchType(BodyContext)];

        BackgroundImageRec br = borderSkin.Style.GetBackgroundImage(BodyContext);
        cbs.BackImage = GetImage(br);
        cbs.BackImageAlignment = s_ChartImageAlignmentStyle[br.Position];
        cbs.BackImageTransparentColor = br.TransparentColor;
        cbs.BackImageWrapMode = s_ChartImageWrapMode[br.RepeatType];

        BorderRec bder = borderSkin.Style.GetBorder(BodyContext);
        cbs.BorderColor = bder.Color;
        cbs.BorderDashStyle = s_ChartDashStyle[bder.Style];
        cbs.BorderWidth = ToPixels(bder.Width);
      }
      #endregion

      #region Constructor & Destructor

      /// <summary>
      /// Releases the library chart and the images and clears the fields. The null checks make a
      /// second call do nothing.
      /// </summary>
      public void Dispose()
      {
        _series = null;

        if (_result != null)
        {
          _result.Dispose();
          _result = null;
        }

        if (_images != null)
        {
          _images.Dispose();
          _images = null;
        }
      }
      #endregion

      /// <summary>
      /// Creates the library chart and fills it: palette and custom colors, chart background and
      /// border, border skin, areas, titles, legends, and finally series data. Areas and legends
      /// are built before the series, which refer to them by name. It returns false only when the
      /// data build fails.
      /// </summary>
      public bool Build()
      {
        // Created before anything else because GetImage registers images on it.
        _result = new System.Windows.Forms.DataVisualization.Charting.Chart();

        _result.Palette = s_Palette[_chart.GetPalette(BodyContext)];
        List<Color> cccs = new List<Color>();

        // A custom color that cannot be evaluated is stored as Color.Empty instead of being
        // skipped, so the list keeps one entry per definition and later colors keep their
        // positions.
        foreach (ChartCustomPaletteColor cpc in _chart.CustomPaletteColors)
        {
          Color c;

          if (cpc.GetColor(BodyContext, out c) == false)
          {
            cccs.Add(Color.Empty);
          }
          else
          {
            cccs.Add(c);
          }
        }

        _result.PaletteCustomColors = cccs.ToArray();

        _result.BackColor = _chart.Style.GetBackgroundColor(BodyContext);
        _result.BackSecondaryColor = _chart.Style.GetBackgroundGradientEndColor(BodyContext);
        _result.BackGradientStyle = s_GradientStyle[_chart.Style.GetBackgroundGradientType(BodyContext)];
        _result.BackHatchStyle = s_ChartHatchStyle[_chart.Style.GetBackgroundHatchType(BodyContext)];

        BackgroundImageRec bir = _chart.Style.GetBackgroundImage(BodyContext);
        _result.BackImage = GetImage(bir);
        _result.BackImageAlignment = s_ChartImageAlignmentStyle[bir.Position];
        _result.BackImageTransparentColor = bir.TransparentColor;
        _result.BackImageWrapMode = s_ChartImageWrapMode[bir.RepeatType];

        BorderRec br = _chart.Style.GetBorder(BodyContext);
        _result.BorderColor = br.Color;
        // A Default border style on the chart itself means NotSet, not Solid.
        _result.BorderDashStyle = GetChartDashStyle(br.Style, ChartDashStyle.NotSet);
        _result.BorderWidth = ToPixels(br.Width);

        BuildBorderSkin(_chart.BorderSkin, _result.BorderSkin);
        BuildChartAreas(_chart.Areas, _result.ChartAreas);
        BuildChartTitles(_chart.Titles, _result.Titles);
        BuildChartLegends(_chart.Legends, _result.Legends);

        if (BuildChartData() == false)
        {
          return false;
        }

        return true;
      }

      public Chart Chart
      {
        get
        {
          return _chart;
        }
      }

      public System.Windows.Forms.DataVisualization.Charting.Chart Result
      {
        get
        {
          return _result;
        }
      }

      public BodyContext BodyContext
      {
        get
        {
          return _bodyContext;
        }
      }

      /// <summary>
      /// Reads the context's slot 1 on each call, so it follows the category and series walks,
      /// unlike the _dataNode snapshot taken at construction.
      /// </summary>
      public DataNode DataNode1
      {
        get
        {
          return BodyContext.DataNode1;
        }
      }

      public DataNode DataNode2
      {
        get
        {
          return BodyContext.DataNode2;
        }
      }

      private static readonly DecodeTable<TriState, AxisEnabled> s_AxisEnabled = 
        new DecodeTable<TriState, AxisEnabled>(
          TriState.Auto, AxisEnabled.Auto,
          TriState.False, AxisEnabled.False,
          TriState.True, AxisEnabled.True);

      /// <summary>
      /// Border style to dash style. Default and None both become NotSet, and Double is drawn as
      /// Solid.
      /// </summary>
      private static readonly DecodeTable<BorderStyle, ChartDashStyle> s_ChartDashStyle =
        new DecodeTable<BorderStyle, ChartDashStyle>(
          BorderStyle.DashDot, ChartDashStyle.DashDot,
          BorderStyle.DashDotDot, ChartDashStyle.DashDotDot,
          BorderStyle.Dashed, ChartDashStyle.Dash,
          BorderStyle.Default, ChartDashStyle.NotSet,
          BorderStyle.Dotted, ChartDashStyle.Dot,
          BorderStyle.Double, ChartDashStyle.Solid,
          BorderStyle.None, ChartDashStyle.NotSet,
          BorderStyle.Solid, ChartDashStyle.Solid);

      /// <summary>
      /// Horizontal alignment: Default becomes Center, and General and Left become Near.
      /// </summary>
      private static readonly DecodeTable<TextAlign, StringAlignment> s_StringAlignment =
        new DecodeTable<TextAlign, StringAlignment>(
          TextAlign.Center, StringAlignment.Center,
          TextAlign.Default, StringAlignment.Center,
          TextAlign.General, StringAlignment.Near,
          TextAlign.Left, StringAlignment.Near,
          TextAlign.Right, StringAlignment.Far);

      private static readonly DecodeTable<ChartTextOrientation, TextOrientation> s_TextOrientation =
        new DecodeTable<ChartTextOrientation, TextOrientation>(
          ChartTextOrientation.Auto, TextOrientation.Auto,
          ChartTextOrientation.Horizontal, TextOrientation.Horizontal,
          ChartTextOrientation.Rotated270, TextOrientation.Rotated270,
          ChartTextOrientation.Rotated90, TextOrientation.Rotated90,
          ChartTextOrientation.Stacked, TextOrientation.Stacked);

      private static readonly DecodeTable<ChartAxisArrows, AxisArrowStyle> s_AxisArrowStyle =
        new DecodeTable<ChartAxisArrows, AxisArrowStyle>(
          ChartAxisArrows.Lines, AxisArrowStyle.Lines,
          ChartAxisArrows.None, AxisArrowStyle.None,
          ChartAxisArrows.SharpTriangle, AxisArrowStyle.SharpTriangle,
          ChartAxisArrows.Triangle, AxisArrowStyle.Triangle);

      /// <summary>
      /// Default and None both give no gradient.
      /// </summary>
      private static readonly DecodeTable<BackgroundGradient, GradientStyle> s_GradientStyle =
        new DecodeTable<BackgroundGradient, GradientStyle>(
          BackgroundGradient.Center, GradientStyle.Center,
          BackgroundGradient.Default, GradientStyle.None,
          BackgroundGradient.DiagonalLeft, GradientStyle.DiagonalLeft,
          BackgroundGradient.DiagonalRight, GradientStyle.DiagonalRight,
          BackgroundGradient.HorizontalCenter, GradientStyle.HorizontalCenter,
          BackgroundGradient.LeftRight, GradientStyle.LeftRight,
          BackgroundGradient.None, GradientStyle.None,
          BackgroundGradient.TopBottom, GradientStyle.TopBottom,
          BackgroundGradient.VerticalCenter, GradientStyle.VerticalCenter);

      private static readonly DecodeTable<BackgroundHatchType, ChartHatchStyle> s_ChartHatchStyle =
        new DecodeTable<BackgroundHatchType, ChartHatchStyle>(
          BackgroundHatchType.BackwardDiagonal, ChartHatchStyle.BackwardDiagonal,
          BackgroundHatchType.Cross, ChartHatchStyle.Cross,
          BackgroundHatchType.DarkDownwardDiagonal, ChartHatchStyle.DarkDownwardDiagonal,
          BackgroundHatchType.DarkHorizontal, ChartHatchStyle.DarkHorizontal,
          BackgroundHatchType.DarkUpwardDiagonal, ChartHatchStyle.DarkUpwardDiagonal,
          BackgroundHatchType.DarkVertical, ChartHatchStyle.DarkVertical,
          BackgroundHatchType.DashedDownwardDiagonal, ChartHatchStyle.DashedDownwardDiagonal,
          BackgroundHatchType.DashedHorizontal, ChartHatchStyle.DashedHorizontal,
          BackgroundHatchType.DashedUpwardDiagonal, ChartHatchStyle.DashedUpwardDiagonal,
          BackgroundHatchType.DashedVertical, ChartHatchStyle.DashedVertical,
          BackgroundHatchType.Default, ChartHatchStyle.None,
          BackgroundHatchType.DiagonalBrick, ChartHatchStyle.DiagonalBrick,
          BackgroundHatchType.DiagonalCross, ChartHatchStyle.DiagonalCross,
          BackgroundHatchType.Divot, ChartHatchStyle.Divot,
          BackgroundHatchType.DottedDiamond, ChartHatchStyle.DottedDiamond,
          BackgroundHatchType.DottedGrid, ChartHatchStyle.DottedGrid,
          BackgroundHatchType.ForwardDiagonal, ChartHatchStyle.ForwardDiagonal,
          BackgroundHatchType.Horizontal, ChartHatchStyle.Horizontal,
          BackgroundHatchType.HorizontalBrick, ChartHatchStyle.HorizontalBrick,
          BackgroundHatchType.LargeCheckerBoard, ChartHatchStyle.LargeCheckerBoard,
          BackgroundHatchType.LargeConfetti, ChartHatchStyle.LargeConfetti,
          BackgroundHatchType.LargeGrid, ChartHatchStyle.LargeGrid,
          BackgroundHatchType.LightDownwardDiagonal, ChartHatchStyle.LightDownwardDiagonal,
          BackgroundHatchType.LightHorizontal, ChartHatchStyle.LightHorizontal,
          BackgroundHatchType.LightUpwardDiagonal, ChartHatchStyle.LightUpwardDiagonal,
          BackgroundHatchType.LightVertical, ChartHatchStyle.LightVertical,
          BackgroundHatchType.NarrowHorizontal, ChartHatchStyle.NarrowHorizontal,
          BackgroundHatchType.NarrowVertical, ChartHatchStyle.NarrowVertical,
          BackgroundHatchType.None, ChartHatchStyle.None,
          BackgroundHatchType.OutlinedDiamond, ChartHatchStyle.OutlinedDiamond,
          BackgroundHatchType.Percent05, ChartHatchStyle.Percent05,
          BackgroundHatchType.Percent10, ChartHatchStyle.Percent10,
          BackgroundHatchType.Percent20, ChartHatchStyle.Percent20,
          BackgroundHatchType.Percent25, ChartHatchStyle.Percent25,
          BackgroundHatchType.Percent30, ChartHatchStyle.Percent30,
          BackgroundHatchType.Percent40, ChartHatchStyle.Percent40,
          BackgroundHatchType.Percent50, ChartHatchStyle.Percent50,
          BackgroundHatchType.Percent60, ChartHatchStyle.Percent60,
          BackgroundHatchType.Percent70, ChartHatchStyle.Percent70,
          BackgroundHatchType.Percent75, ChartHatchStyle.Percent75,
          BackgroundHatchType.Percent80, ChartHatchStyle.Percent80,
          BackgroundHatchType.Percent90, ChartHatchStyle.Percent90,
          BackgroundHatchType.Plaid, ChartHatchStyle.Plaid,
          BackgroundHatchType.Shingle, ChartHatchStyle.Shingle,
          BackgroundHatchType.SmallCheckerBoard, ChartHatchStyle.SmallCheckerBoard,
          BackgroundHatchType.SmallConfetti, ChartHatchStyle.SmallConfetti,
          BackgroundHatchType.SmallGrid, ChartHatchStyle.SmallGrid,
          BackgroundHatchType.SolidDiamond, ChartHatchStyle.SolidDiamond,
          BackgroundHatchType.Sphere, ChartHatchStyle.Sphere,
          BackgroundHatchType.Trellis, ChartHatchStyle.Trellis,
          BackgroundHatchType.Vertical, ChartHatchStyle.Vertical,
          BackgroundHatchType.Wave, ChartHatchStyle.Wave,
          BackgroundHatchType.Weave, ChartHatchStyle.Weave,
          BackgroundHatchType.WideDownwardDiagonal, ChartHatchStyle.WideDownwardDiagonal,
          BackgroundHatchType.WideUpwardDiagonal, ChartHatchStyle.WideUpwardDiagonal,
          BackgroundHatchType.ZigZag, ChartHatchStyle.ZigZag);

      /// <summary>
      /// A Default image position centers the image.
      /// </summary>
      private static readonly DecodeTable<BackgroundImagePosition, ChartImageAlignmentStyle> s_ChartImageAlignmentStyle =
        new DecodeTable<BackgroundImagePosition, ChartImageAlignmentStyle>(
          BackgroundImagePosition.Bottom, ChartImageAlignmentStyle.Bottom,
          BackgroundImagePosition.BottomLeft, ChartImageAlignmentStyle.BottomLeft,
          BackgroundImagePosition.BottomRight, ChartImageAlignmentStyle.BottomRight,
          BackgroundImagePosition.Center, ChartImageAlignmentStyle.Center,
          BackgroundImagePosition.Default, ChartImageAlignmentStyle.Center,
          BackgroundImagePosition.Left, ChartImageAlignmentStyle.Left,
          BackgroundImagePosition.Right, ChartImageAlignmentStyle.Right,
          BackgroundImagePosition.Top, ChartImageAlignmentStyle.Top,
          BackgroundImagePosition.TopLeft, ChartImageAlignmentStyle.TopLeft,
          BackgroundImagePosition.TopRight, ChartImageAlignmentStyle.TopRight);

      /// <summary>
      /// Clip draws the image unscaled, while Default and Fit scale it. Repeat tiles it, and
      /// RepeatX and RepeatY use the library's flipped tile modes.
      /// </summary>
      private static readonly DecodeTable<BackgroundRepeatType, ChartImageWrapMode> s_ChartImageWrapMode =
        new DecodeTable<BackgroundRepeatType, ChartImageWrapMode>(
          BackgroundRepeatType.Clip, ChartImageWrapMode.Unscaled,
          BackgroundRepeatType.Default, ChartImageWrapMode.Scaled,
          BackgroundRepeatType.Fit, ChartImageWrapMode.Scaled,
          BackgroundRepeatType.Repeat, ChartImageWrapMode.Tile,
          BackgroundRepeatType.RepeatX, ChartImageWrapMode.TileFlipX,
          BackgroundRepeatType.RepeatY, ChartImageWrapMode.TileFlipY);

      /// <summary>
      /// Default appears here as Auto, but GetIntervalType handles Default before this table, so
      /// that entry only matters for direct lookups.
      /// </summary>
      private static readonly DecodeTable<ChartAxisIntervalType, DateTimeIntervalType> s_DateTimeIntervalType =
        new DecodeTable<ChartAxisIntervalType, DateTimeIntervalType>(
          ChartAxisIntervalType.Auto, DateTimeIntervalType.Auto,
          ChartAxisIntervalType.Days, DateTimeIntervalType.Days,
          ChartAxisIntervalType.Default, DateTimeIntervalType.Auto,
          ChartAxisIntervalType.Hours, DateTimeIntervalType.Hours,
          ChartAxisIntervalType.Milliseconds, DateTimeIntervalType.Milliseconds,
          ChartAxisIntervalType.Minutes, DateTimeIntervalType.Minutes,
          ChartAxisIntervalType.Months, DateTimeIntervalType.Months,
          ChartAxisIntervalType.Number, DateTimeIntervalType.Number,
          ChartAxisIntervalType.Seconds, DateTimeIntervalType.Seconds,
          ChartAxisIntervalType.Weeks, DateTimeIntervalType.Weeks,
          ChartAxisIntervalType.Years, DateTimeIntervalType.Years);

      /// <summary>
      /// Vertical alignment: Default and Top become Near, and Bottom becomes Far.
      /// </summary>
      private static readonly DecodeTable<VerticalAlign, StringAlignment> s_StringAlignmentVert =
        new DecodeTable<VerticalAlign, StringAlignment>(
          VerticalAlign.Bottom, StringAlignment.Far,
          VerticalAlign.Default, StringAlignment.Near,
          VerticalAlign.Middle, StringAlignment.Center,
          VerticalAlign.Top, StringAlignment.Near);

      private static readonly DecodeTable<ChartTickMarksType, TickMarkStyle> s_TickMarkStyle =
        new DecodeTable<ChartTickMarksType, TickMarkStyle>(
          ChartTickMarksType.Cross, TickMarkStyle.AcrossAxis,
          ChartTickMarksType.Inside, TickMarkStyle.InsideArea,
          ChartTickMarksType.None, TickMarkStyle.None,
          ChartTickMarksType.Outside, TickMarkStyle.OutsideArea);

      private static readonly DecodeTable<ChartAllowLabelRotation, LabelAutoFitStyles> s_LabelAutoFitStyles =
        new DecodeTable<ChartAllowLabelRotation, LabelAutoFitStyles>(
          ChartAllowLabelRotation.None, LabelAutoFitStyles.None,
          ChartAllowLabelRotation.Rotate30, LabelAutoFitStyles.LabelsAngleStep30,
          ChartAllowLabelRotation.Rotate45, LabelAutoFitStyles.LabelsAngleStep45,
          ChartAllowLabelRotation.Rotate90, LabelAutoFitStyles.LabelsAngleStep90);

      private static readonly DecodeTable<TriState, StartFromZero> s_StartFromZero =
        new DecodeTable<TriState, StartFromZero>(
          TriState.Auto, StartFromZero.Auto,
          TriState.False, StartFromZero.No,
          TriState.True, StartFromZero.Yes);

      private static readonly DecodeTable<ChartTreeDShading, LightStyle> s_LightStyle =
        new DecodeTable<ChartTreeDShading, LightStyle>(
          ChartTreeDShading.None, LightStyle.None,
          ChartTreeDShading.Real, LightStyle.Realistic,
          ChartTreeDShading.Simple, LightStyle.Simplistic);

      private static readonly DecodeTable<ChartAlignOrientation, AreaAlignmentOrientations> s_AreaAlignmentOrientations =
        new DecodeTable<ChartAlignOrientation, AreaAlignmentOrientations>(
          ChartAlignOrientation.All, AreaAlignmentOrientations.All,
          ChartAlignOrientation.Horizontal, AreaAlignmentOrientations.Horizontal,
          ChartAlignOrientation.Vertical, AreaAlignmentOrientations.Vertical,
          ChartAlignOrientation.None, AreaAlignmentOrientations.None);

      private static readonly DecodeTable<ChartBreakLineType, BreakLineStyle> s_BreakLineStyle =
        new DecodeTable<ChartBreakLineType, BreakLineStyle>(
          ChartBreakLineType.None, BreakLineStyle.None,
          ChartBreakLineType.Ragged, BreakLineStyle.Ragged,
          ChartBreakLineType.Straight, BreakLineStyle.Straight,
          ChartBreakLineType.Wave, BreakLineStyle.Wave);

      /// <summary>
      /// None uses the library's default text style.
      /// </summary>
      private static readonly DecodeTable<TextEffect, TextStyle> s_TextStyle =
        new DecodeTable<TextEffect, TextStyle>(
          TextEffect.Default, TextStyle.Default,
          TextEffect.Embed, TextStyle.Embed,
          TextEffect.Emboss, TextStyle.Emboss,
          TextEffect.Frame, TextStyle.Frame,
          TextEffect.None, TextStyle.Default,
          TextEffect.Shadow, TextStyle.Shadow);

      /// <summary>
      /// Title auto-positions: the docking edge comes from the first word of the position, and the
      /// alignment from the corner or center it names.
      /// </summary>
      private static readonly DecodeTable<ChartElementAutoPosition, ChartRenderer.ChartElementAutoPositionRec> s_AutoPosition =
        new DecodeTable<ChartElementAutoPosition, ChartRenderer.ChartElementAutoPositionRec>(
          ChartElementAutoPosition.BottomCenter, new ChartRenderer.ChartElementAutoPositionRec(ContentAlignment.BottomCenter, Docking.Bottom),
          ChartElementAutoPosition.BottomLeft, new ChartRenderer.ChartElementAutoPositionRec(ContentAlignment.BottomLeft, Docking.Bottom),
          ChartElementAutoPosition.BottomRight, new ChartRenderer.ChartElementAutoPositionRec(ContentAlignment.BottomRight, Docking.Bottom),
          ChartElementAutoPosition.LeftBottom, new ChartRenderer.ChartElementAutoPositionRec(ContentAlignment.BottomLeft, Docking.Left),
          ChartElementAutoPosition.LeftCenter, new ChartRenderer.ChartElementAutoPositionRec(ContentAlignment.MiddleLeft, Docking.Left),
          ChartElementAutoPosition.LeftTop, new ChartRenderer.ChartElementAutoPositionRec(ContentAlignment.TopLeft, Docking.Left),
          ChartElementAutoPosition.RightBottom, new ChartRenderer.ChartElementAutoPositionRec(ContentAlignment.BottomRight, Docking.Right),
          ChartElementAutoPosition.RightCenter, new ChartRenderer.ChartElementAutoPositionRec(ContentAlignment.MiddleRight, Docking.Right),
          ChartElementAutoPosition.RightTop, new ChartRenderer.ChartElementAutoPositionRec(ContentAlignment.TopRight, Docking.Right),
          ChartElementAutoPosition.TopCenter, new ChartRenderer.ChartElementAutoPositionRec(ContentAlignment.MiddleCenter, Docking.Top),
          ChartElementAutoPosition.TopLeft, new ChartRenderer.ChartElementAutoPositionRec(ContentAlignment.TopLeft, Docking.Top),
          ChartElementAutoPosition.TopRight, new ChartRenderer.ChartElementAutoPositionRec(ContentAlignment.TopRight, Docking.Top));

      /// <summary>
      /// Auto is not listed, so callers resolve Auto through GetMarkerStyle before using this
      /// table. BuildEmptyPoints looks the type up directly.
      /// </summary>
      private static readonly DecodeTable<ChartMarkerType, MarkerStyle> s_MarkerStyle =
        new DecodeTable<ChartMarkerType, MarkerStyle>(
          ChartMarkerType.Circle, MarkerStyle.Circle,
          ChartMarkerType.Cross, MarkerStyle.Cross,
          ChartMarkerType.Diamond, MarkerStyle.Diamond,
          ChartMarkerType.None, MarkerStyle.None,
          ChartMarkerType.Square, MarkerStyle.Square,
          ChartMarkerType.Star10, MarkerStyle.Star10,
          ChartMarkerType.Star4, MarkerStyle.Star4,
          ChartMarkerType.Star5, MarkerStyle.Star5,
          ChartMarkerType.Star6, MarkerStyle.Star6,
          ChartMarkerType.Triangle, MarkerStyle.Triangle);

      private static readonly DecodeTable<ChartLabelOutsidePlotAreaStyle, LabelOutsidePlotAreaStyle> s_LabelOutsidePlotAreaStyle =
        new DecodeTable<ChartLabelOutsidePlotAreaStyle, LabelOutsidePlotAreaStyle>(
          ChartLabelOutsidePlotAreaStyle.False, LabelOutsidePlotAreaStyle.No,
          ChartLabelOutsidePlotAreaStyle.Partial, LabelOutsidePlotAreaStyle.Partial,
          ChartLabelOutsidePlotAreaStyle.True, LabelOutsidePlotAreaStyle.Yes);

      private static readonly DecodeTable<ChartLineAnchor, LineAnchorCapStyle> s_LineAnchorCapStyle =
        new DecodeTable<ChartLineAnchor, LineAnchorCapStyle>(
          ChartLineAnchor.Arrow, LineAnchorCapStyle.Arrow,
          ChartLineAnchor.Diamond, LineAnchorCapStyle.Diamond,
          ChartLineAnchor.None, LineAnchorCapStyle.None,
          ChartLineAnchor.Round, LineAnchorCapStyle.Round,
          ChartLineAnchor.Square, LineAnchorCapStyle.Square);

      private static readonly DecodeTable<ChartCalloutStyle, LabelCalloutStyle> s_LabelCalloutStyle =
        new DecodeTable<ChartCalloutStyle, LabelCalloutStyle>(
          ChartCalloutStyle.Box, LabelCalloutStyle.Box,
          ChartCalloutStyle.None, LabelCalloutStyle.None,
          ChartCalloutStyle.Underline, LabelCalloutStyle.Underlined);

      private static readonly DecodeTable<ChartLegendLayout, ChartRenderer.ChartLegendLayoutRec> s_LegendLayout =
        new DecodeTable<ChartLegendLayout, ChartRenderer.ChartLegendLayoutRec>(
          ChartLegendLayout.AutoTable, new ChartRenderer.ChartLegendLayoutRec(LegendStyle.Table, LegendTableStyle.Auto),
          ChartLegendLayout.Column, new ChartRenderer.ChartLegendLayoutRec(LegendStyle.Column, LegendTableStyle.Auto),
          ChartLegendLayout.Row, new ChartRenderer.ChartLegendLayoutRec(LegendStyle.Row, LegendTableStyle.Auto),
          ChartLegendLayout.TallTable, new ChartRenderer.ChartLegendLayoutRec(LegendStyle.Table, LegendTableStyle.Tall),
          ChartLegendLayout.WideTable, new ChartRenderer.ChartLegendLayoutRec(LegendStyle.Table, LegendTableStyle.Wide));

      /// <summary>
      /// Tri-state reversal flag to legend item order.
      /// </summary>
      private static readonly DecodeTable<TriState, LegendItemOrder> s_LegendItemOrder =
        new DecodeTable<TriState, LegendItemOrder>(
          TriState.Auto, LegendItemOrder.Auto,
          TriState.False, LegendItemOrder.SameAsSeriesOrder,
          TriState.True, LegendItemOrder.ReversedSeriesOrder);

      private static readonly DecodeTable<ChartLine, LegendSeparatorStyle> s_LegendSeparator =
        new DecodeTable<ChartLine, LegendSeparatorStyle>(
          ChartLine.DashLine, LegendSeparatorStyle.DashLine,
          ChartLine.DotLine, LegendSeparatorStyle.DotLine,
          ChartLine.DoubleLine, LegendSeparatorStyle.DoubleLine,
          ChartLine.GradientLine, LegendSeparatorStyle.GradientLine,
          ChartLine.Line, LegendSeparatorStyle.Line,
          ChartLine.None, LegendSeparatorStyle.None,
          ChartLine.ThickGradientLine, LegendSeparatorStyle.ThickGradientLine,
          ChartLine.ThickLine, LegendSeparatorStyle.ThickLine);

      private static readonly DecodeTable<ChartElementAutoPosition, ChartRenderer.ChartLegendAutoPositionRec> s_LegendAutoPosition =
        new DecodeTable<ChartElementAutoPosition, ChartRenderer.ChartLegendAutoPositionRec>(
          ChartElementAutoPosition.BottomCenter, new ChartRenderer.ChartLegendAutoPositionRec(StringAlignment.Center, Docking.Bottom),
          ChartElementAutoPosition.BottomLeft, new ChartRenderer.ChartLegendAutoPositionRec(StringAlignment.Near, Docking.Bottom),
          ChartElementAutoPosition.BottomRight, new ChartRenderer.ChartLegendAutoPositionRec(StringAlignment.Far, Docking.Bottom),
          ChartElementAutoPosition.LeftBottom, new ChartRenderer.ChartLegendAutoPositionRec(StringAlignment.Far, Docking.Left),
          ChartElementAutoPosition.LeftCenter, new ChartRenderer.ChartLegendAutoPositionRec(StringAlignment.Center, Docking.Left),
          ChartElementAutoPosition.LeftTop, new ChartRenderer.ChartLegendAutoPositionRec(StringAlignment.Near, Docking.Left),
          ChartElementAutoPosition.RightBottom, new ChartRenderer.ChartLegendAutoPositionRec(StringAlignment.Far, Docking.Right),
          ChartElementAutoPosition.RightCenter, new ChartRenderer.ChartLegendAutoPositionRec(StringAlignment.Center, Docking.Right),
          ChartElementAutoPosition.RightTop, new ChartRenderer.ChartLegendAutoPositionRec(StringAlignment.Near, Docking.Right),
          ChartElementAutoPosition.TopCenter, new ChartRenderer.ChartLegendAutoPositionRec(StringAlignment.Center, Docking.Top),
          ChartElementAutoPosition.TopLeft, new ChartRenderer.ChartLegendAutoPositionRec(StringAlignment.Near, Docking.Top),
          ChartElementAutoPosition.TopRight, new ChartRenderer.ChartLegendAutoPositionRec(StringAlignment.Far, Docking.Top));

      /// <summary>
      /// Custom maps to no library palette, so PaletteCustomColors supplies the colors. Default
      /// gives Berry.
      /// </summary>
      private static readonly DecodeTable<ChartPalette, ChartColorPalette> s_Palette =
        new DecodeTable<ChartPalette, ChartColorPalette>(
          ChartPalette.Berry, ChartColorPalette.Berry,
          ChartPalette.BrightPastel, ChartColorPalette.BrightPastel,
          ChartPalette.Chocolate, ChartColorPalette.Chocolate,
          ChartPalette.Custom, ChartColorPalette.None,
          ChartPalette.Default, ChartColorPalette.Berry,
          ChartPalette.EarthTones, ChartColorPalette.EarthTones,
          ChartPalette.Excel, ChartColorPalette.Excel,
          ChartPalette.Fire, ChartColorPalette.Fire,
          ChartPalette.GrayScale, ChartColorPalette.Grayscale,
          ChartPalette.Light, ChartColorPalette.Light,
          ChartPalette.Pastel, ChartColorPalette.Pastel,
          ChartPalette.SeaGreen, ChartColorPalette.SeaGreen,
          ChartPalette.SemiTransparent, ChartColorPalette.SemiTransparent);

      private static readonly DecodeTable<ChartBorderSkinType, BorderSkinStyle> s_BorderSkin =
        new DecodeTable<ChartBorderSkinType, BorderSkinStyle>(
          ChartBorderSkinType.Emboss, BorderSkinStyle.Emboss,
          ChartBorderSkinType.FrameThin1, BorderSkinStyle.FrameThin1,
          ChartBorderSkinType.FrameThin2, BorderSkinStyle.FrameThin2,
          ChartBorderSkinType.FrameThin3, BorderSkinStyle.FrameThin3,
          ChartBorderSkinType.FrameThin4, BorderSkinStyle.FrameThin4,
          ChartBorderSkinType.FrameThin5, BorderSkinStyle.FrameThin5,
          ChartBorderSkinType.FrameThin6, BorderSkinStyle.FrameThin6,
          ChartBorderSkinType.FrameTitle1, BorderSkinStyle.FrameTitle1,
          ChartBorderSkinType.FrameTitle2, BorderSkinStyle.FrameTitle2,
          ChartBorderSkinType.FrameTitle3, BorderSkinStyle.FrameTitle3,
          ChartBorderSkinType.FrameTitle4, BorderSkinStyle.FrameTitle4,
          ChartBorderSkinType.FrameTitle5, BorderSkinStyle.FrameTitle5,
          ChartBorderSkinType.FrameTitle6, BorderSkinStyle.FrameTitle6,
          ChartBorderSkinType.FrameTitle7, BorderSkinStyle.FrameTitle7,
          ChartBorderSkinType.FrameTitle8, BorderSkinStyle.FrameTitle8,
          ChartBorderSkinType.None, BorderSkinStyle.None,
          ChartBorderSkinType.Raised, BorderSkinStyle.Raised,
          ChartBorderSkinType.Sunken, BorderSkinStyle.Sunken);

      /// <summary>
      /// Type defaults per library chart type. Line, spline, step line and fast line use a Solid
      /// border default, and pie and doughnut skip axis labels on points with hidden labels.
      /// </summary>
      private static readonly DecodeTable<SeriesChartType, ChartRenderer.SDR> s_SeriesDefaults =
        new DecodeTable<SeriesChartType, ChartRenderer.SDR>(
          SeriesChartType.Area, ChartRenderer.SDR.Default1,
          SeriesChartType.Bar, ChartRenderer.SDR.Default1,
          SeriesChartType.BoxPlot, ChartRenderer.SDR.Default1,
          SeriesChartType.Bubble, ChartRenderer.SDR.Default1,
          SeriesChartType.Candlestick, ChartRenderer.SDR.Default1,
          SeriesChartType.Column, ChartRenderer.SDR.Default1,
          SeriesChartType.Doughnut, new ChartRenderer.SDR(ChartDashStyle.NotSet, true),
          SeriesChartType.ErrorBar, ChartRenderer.SDR.Default1,
          SeriesChartType.FastLine, new ChartRenderer.SDR(ChartDashStyle.Solid, false),
          SeriesChartType.FastPoint, ChartRenderer.SDR.Default1,
          SeriesChartType.Funnel, ChartRenderer.SDR.Default1,
          SeriesChartType.Kagi, ChartRenderer.SDR.Default1,
          SeriesChartType.Line, new ChartRenderer.SDR(ChartDashStyle.Solid, false),
          SeriesChartType.Pie, new ChartRenderer.SDR(ChartDashStyle.NotSet, true),
          SeriesChartType.Point, ChartRenderer.SDR.Default1,
          SeriesChartType.PointAndFigure, ChartRenderer.SDR.Default1,
          SeriesChartType.Polar, ChartRenderer.SDR.Default1,
          SeriesChartType.Pyramid, ChartRenderer.SDR.Default1,
          SeriesChartType.Radar, ChartRenderer.SDR.Default1,
          SeriesChartType.Range, ChartRenderer.SDR.Default1,
          SeriesChartType.RangeBar, ChartRenderer.SDR.Default1,
          SeriesChartType.RangeColumn, ChartRenderer.SDR.Default1,
          SeriesChartType.Renko, ChartRenderer.SDR.Default1,
          SeriesChartType.Spline, new ChartRenderer.SDR(ChartDashStyle.Solid, false),
          SeriesChartType.SplineArea, ChartRenderer.SDR.Default1,
          SeriesChartType.SplineRange, ChartRenderer.SDR.Default1,
          SeriesChartType.StackedArea, ChartRenderer.SDR.Default1,
          SeriesChartType.StackedArea100, ChartRenderer.SDR.Default1,
          SeriesChartType.StackedBar, ChartRenderer.SDR.Default1,
          SeriesChartType.StackedBar100, ChartRenderer.SDR.Default1,
          SeriesChartType.StackedColumn, ChartRenderer.SDR.Default1,
          SeriesChartType.StackedColumn100, ChartRenderer.SDR.Default1,
          SeriesChartType.StepLine, new ChartRenderer.SDR(ChartDashStyle.Solid, false),
          SeriesChartType.Stock, ChartRenderer.SDR.Default1,
          SeriesChartType.ThreeLineBreak, new ChartRenderer.SDR(ChartDashStyle.Solid, false));

      /// <summary>
      /// Creates images for style properties, registers each one on the renderer's library chart
      /// under a generated name, and keeps them so Dispose can release them.
      /// </summary>
      class ImagesTable : IDisposable
      {
        public ImagesTable(ChartRenderer owner)
        {
          _owner = owner;
        }

        ~ImagesTable()
        {
          Dispose();
        }

        public void Dispose()
        {
          if (_images != null)
          {
            foreach (var image in _images)
            {
              image.Dispose();
            }
            _images = null;
          }
        }

        /// <summary>
        /// Returns an empty string when the record has neither data nor a reference, or when image
        /// creation yields null. Embedded data is used in preference to a reference. Each
        /// successful call registers a new image, even for a source seen before, under the next
        /// counter value as a decimal string: the first is "1", the second "2".
        /// </summary>
        public string GetImage(BackgroundImageRec bir)
        {
          if (bir.ImageData == null && bir.ImageReference == null)
          {
            return string.Empty;
          }

          System.Drawing.Image image;

          if (bir.ImageData == null)
          {
            image = Utils.CreateImage(bir.ImageReference);
          }
          else
          {
            image = Utils.CreateImage(bir.ImageData);
          }

          if (image == null)
          {
            return string.Empty;
          }

          _images.Add(image);
          ++_index;
          _owner.Result.Images.Add(new System.Windows.Forms.DataVisualization.Charting.NamedImage(_index.ToString(), image));

          return _index.ToString();
        }

        private ChartRenderer _owner;
        private int _index;
        private List<System.Drawing.Image> _images = new List<System.Drawing.Image>();
      }
    }

    /// <summary>
    /// Read-only lookup from one enum to another, built from alternating key and value arguments.
    /// Reading a key that was not listed throws KeyNotFoundException, so each table must list every
    /// value its callers can pass.
    /// </summary>
    class DecodeTable<T1, T2>
    {
      public T2 this[T1 index]
      {
        get
        {
          return _data[index];
        }
      }

      /// <summary>
      /// Rejects null, empty or odd-length argument lists with ArgumentException. Each pair is cast
      /// to the table's types, so a wrong type throws InvalidCastException, and a repeated key
      /// makes Dictionary.Add throw.
      /// </summary>
      public DecodeTable(params object[] data)
      {
        if (data == null || data.Length == 0 || data.Length % 2 != 0)
        {
          throw new ArgumentException();
        }

        _data = new Dictionary<T1, T2>();
        for (int index = 0; index < data.Length; index += 2)
        {
          _data.Add((T1)data[index], (T2)data[index + 1]);
        }
      }

      private Dictionary<T1, T2> _data = new Dictionary<T1, T2>();
    }
    #endregion

    /// <summary>
    /// Builds the library chart through a ChartRenderer, which is disposed when the using block
    /// ends. A failed build renders nothing. Otherwise the chart is wrapped in a render object that
    /// may split horizontally and vertically when it is too large.
    /// </summary>
    internal override RenderResult InternalRenderDataRegion(IProgressNotify progressNotify)
    {
      using (ChartRenderer cr = new ChartRenderer(this))
      {
        if (cr.Build() == false)
        {
          return RenderResult.Empty;
        }

        RenderRdlChart result = new RenderRdlChart(Doc, cr.Result);
        result.SplitHorzBehavior = SplitBehaviorEnum.SplitIfLarge;
        result.SplitVertBehavior = SplitBehaviorEnum.SplitIfLarge;

        return new RenderResult(result, SizingFlags.None, TablixBehavior.Default, FLRBehavior.Default);
      }
    }
    #endregion

    #region Format Conversion

    /// <summary>
    /// Maps the three EMF variants to the library's EMF output formats.
    /// </summary>
    private static readonly DecodeTable<System.Drawing.Imaging.EmfType, ChartImageFormat> s_ChartImageFormat =
      new DecodeTable<System.Drawing.Imaging.EmfType, ChartImageFormat>(
        EmfType.EmfOnly, ChartImageFormat.Emf,
        EmfType.EmfPlusDual, ChartImageFormat.EmfDual,
        EmfType.EmfPlusOnly, ChartImageFormat.EmfPlus);

    internal static ChartImageFormat EmfTypeToChartImageFormat(EmfType emfType)
    {
      return s_ChartImageFormat[emfType];
    }
    #endregion

    /// <summary>
    /// Copies another chart's definition into this one. Hierarchies, data, areas, legends, titles,
    /// border skin, no-data message and custom colors copy through their own AssignFrom. Palette,
    /// hatch behavior and dynamic sizes are assigned directly from the source fields.
    /// </summary>
    public void AssignFrom(Chart source)
    {
      _seriesHierarchy.AssignFrom(source._seriesHierarchy);
      _categoriesHierarchy.AssignFrom(source._categoriesHierarchy);
      _chartData.AssignFrom(source._chartData);
      _areas.AssignFrom(source._areas);
      _legends.AssignFrom(source._legends);
      _titles.AssignFrom(source._titles);
      _palette = source._palette;
      _paletteHatchBehavior = source._paletteHatchBehavior;
      _dynamicHeight = source._dynamicHeight;
      _dynamicWidth = source._dynamicWidth;
      _borderSkin.AssignFrom(source._borderSkin);
      _noDataMessage.AssignFrom(source._noDataMessage);
      _customPaletteColors.AssignFrom(source._customPaletteColors);
    }
  }
}
