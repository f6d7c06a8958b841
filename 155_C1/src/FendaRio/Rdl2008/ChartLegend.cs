/*
 * Defines one chart legend of an RDL 2008 report and the collection that holds the legends. The
 * legend keeps its settings as RDL value objects, each paired with a static default. A
 * ShouldSerialize method leaves a setting out of serialization while it still holds that default.
 * At render time the internal Get methods resolve each setting through RdlReportScriptEngine,
 * using the host given to the legend through IScriptHostOwner.SetHost. ChartLegends stores the
 * items, reports whether it holds any, and hands each legend to the code that collects script host
 * owners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

using C1.FendaRio.Rdl2008.Scripting;
using C1.FenleVel;
using C1.FenleVel.Serialization;

namespace C1.FendaRio.Rdl2008
{
	/// <summary>Class that stores configuration of a chart legend.</summary>
	[C1ClassSerialization(true)]
	public class ChartLegend : NamedCollectionItem, IScriptHostOwner, IStyleOwner
	{

		#region ** fields

		/// <summary>
		/// Each scriptable setting is a pair: a static default and a field that starts out as that
		/// same instance. The setter, the ShouldSerialize method and the Get method of a setting
		/// all fall back to that default, so a new setting needs all four parts.
		/// </summary>
		static readonly RdlBool c_DefHidden = RdlBool.False;
		[XmlElement("Hidden")]
		RdlBool _hidden = c_DefHidden;
		/// <summary>
		/// Style and title are created in the constructor and have no setters, so the same
		/// instances live as long as the legend. Their content is serialized in place.
		/// </summary>
		[XmlElement("Style")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		Style _style;
		/// <summary>
		/// The legend goes to the top right unless Position says otherwise.
		/// </summary>
		static readonly RdlEnum<ChartElementAutoPosition> c_DefPosition = new RdlEnum<ChartElementAutoPosition>(ChartElementAutoPosition.RightTop);
		[XmlElement("Position"), TypeConverter(typeof(RdlEnum<ChartElementAutoPosition>.TypeConverter))]
		RdlEnum<ChartElementAutoPosition> _position = c_DefPosition;
		static readonly RdlEnum<ChartLegendLayout> c_DefLayout = new RdlEnum<ChartLegendLayout>(ChartLegendLayout.AutoTable);
		[XmlElement("Layout"), TypeConverter(typeof(RdlEnum<ChartLegendLayout>.TypeConverter))]
		RdlEnum<ChartLegendLayout> _layout = c_DefLayout;
		/// <summary>
		/// A plain string with no default and no Get method, so it is never resolved through the
		/// script engine. It may be null.
		/// </summary>
		[XmlElement("DockToChartArea")]
		string _dockToChartArea;
		static readonly RdlBool c_DefDockOutsideChartArea = RdlBool.False;
		[XmlElement("DockOutsideChartArea")]
		RdlBool _dockOutsideChartArea = c_DefDockOutsideChartArea;
		/// <summary>
		/// Stays null until CustomPosition is set or AssignFrom copies one in.
		/// ShouldSerializeChartElementPosition writes it only when it is not null.
		/// </summary>
		[XmlElement("ChartElementPosition")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		ChartElementPosition _customPosition;
		[XmlElement("ChartLegendTitle")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		ChartLegendTitle _title;
		static readonly RdlBool c_DefAutoFitTextDisabled = RdlBool.False;
		[XmlElement("AutoFitTextDisabled")]
		RdlBool _autoFitTextDisabled = c_DefAutoFitTextDisabled;
		/// <summary>
		/// Default minimum font size for auto-fit text is 7 points.
		/// </summary>
		static readonly RdlSize c_DefMinFontSize = new RdlSize(ReportSizeType.Point, 7.0);
		[XmlElement("MinFontSize")]
		RdlSize _minFontSize = c_DefMinFontSize;
		static readonly RdlEnum<ChartLine> c_DefHeaderSeparator = new RdlEnum<ChartLine>(ChartLine.None);
		[XmlElement("HeaderSeparator"), TypeConverter(typeof(RdlEnum<ChartLine>.TypeConverter))]
		RdlEnum<ChartLine> _headerSeparator = c_DefHeaderSeparator;
		static readonly RdlColor c_DefHeaderSeparatorColor = RdlColor.Predefined.Black;
		[XmlElement("HeaderSeparatorColor")]
		RdlColor _headerSeparatorColor = c_DefHeaderSeparatorColor;
		static readonly RdlEnum<ChartLine> c_DefColumnSeparator = new RdlEnum<ChartLine>(ChartLine.None);
		[XmlElement("ColumnSeparator"), TypeConverter(typeof(RdlEnum<ChartLine>.TypeConverter))]
		RdlEnum<ChartLine> _columnSeparator = c_DefColumnSeparator;
		static readonly RdlColor c_DefColumnSeparatorColor = RdlColor.Predefined.Black;
		[XmlElement("ColumnSeparatorColor")]
		RdlColor _columnSeparatorColor = c_DefColumnSeparatorColor;
		/// <summary>
		/// ColumnSpacing, MaxAutoSize and TextWrapThreshold default to 50, 50 and 25 as plain
		/// integers. Their units come from the property summaries: pixels, then percentages of the
		/// chart.
		/// </summary>
		static readonly RdlInt c_DefColumnSpacing = new RdlInt(50);
		[XmlElement("ColumnSpacing")]
		RdlInt _columnSpacing = c_DefColumnSpacing;
		static readonly RdlBool c_DefInterlacedRows = RdlBool.False;
		[XmlElement("InterlacedRows")]
		RdlBool _interlacedRows = c_DefInterlacedRows;
		/// <summary>
		/// The only defaulted setting whose default is null. Its setter therefore accepts null as
		/// is, and ShouldSerializeInterlacedRowsColor is true only when a color has been set.
		/// </summary>
		static readonly RdlColor c_DefInterlacedRowsColor = null;
		[XmlElement("InterlacedRowsColor")]
		RdlColor _interlacedRowsColor = c_DefInterlacedRowsColor;
		static readonly RdlBool c_DefEquallySpacedItems = RdlBool.False;
		[XmlElement("EquallySpacedItems")]
		RdlBool _equallySpacedItems = c_DefEquallySpacedItems;
		/// <summary>
		/// Reversed is three-state, and its default Auto is converted implicitly from TriState to
		/// RdlEnum.
		/// </summary>
		static readonly RdlEnum<TriState> c_DefReversed = TriState.Auto;
		[XmlElement("Reversed"), TypeConverter(typeof(RdlEnum<TriState>.TypeConverter))]
		RdlEnum<TriState> _reversed = c_DefReversed;
		static readonly RdlInt c_DefMaxAutoSize = new RdlInt(50);
		[XmlElement("MaxAutoSize")]
		RdlInt _maxAutoSize = c_DefMaxAutoSize;
		static readonly RdlInt c_DefTextWrapThreshold = new RdlInt(25);
		[XmlElement("TextWrapThreshold")]
		RdlInt _textWrapThreshold = c_DefTextWrapThreshold;
		/// <summary>
		/// Set only through IScriptHostOwner.SetHost and passed to every Get method. AssignFrom
		/// does not copy it, so each legend needs its own SetHost call.
		/// </summary>
		ChartLegendHostBase _host;
		#endregion

		/// <summary>Constructs a new instance of <see cref="ChartLegend"/> class.</summary>
		public ChartLegend()
		{
			// Passing this gives the style its owner, so it can fall back on the IStyleOwner
			// defaults declared at the end of this class.
			_style = new Style(this);
			_title = new ChartLegendTitle();
		}

		#region ** script serialization

		/// <summary>
		/// Each ShouldSerializeX method tells the serializer whether to write the matching element.
		/// Settings with a default are written only when the field differs from that shared
		/// default. A setter given null stores the default instance itself, so after ColumnSpacing
		/// = null, ShouldSerializeColumnSpacing returns false.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeHidden()
		{
			return _hidden != c_DefHidden;
		}
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeStyle()
		{
			// Nested objects decide for themselves whether they carry anything worth writing.
			return _style.ShouldSerialize();
		}
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializePosition()
		{
			return _position != c_DefPosition;
		}
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeLayout()
		{
			return _layout != c_DefLayout;
		}
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeDockOutsideChartArea()
		{
			return _dockOutsideChartArea != c_DefDockOutsideChartArea;
		}
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeChartElementPosition()
		{
			return _customPosition != null;
		}
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeChartLegendTitle()
		{
			return _title.ShouldSerialize();
		}
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeAutoFitTextDisabled()
		{
			return _autoFitTextDisabled != c_DefAutoFitTextDisabled;
		}
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeMinFontSize()
		{
			return _minFontSize != c_DefMinFontSize;
		}
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeHeaderSeparator()
		{
			return _headerSeparator != c_DefHeaderSeparator;
		}
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeHeaderSeparatorColor()
		{
			return _headerSeparatorColor != c_DefHeaderSeparatorColor;
		}
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeColumnSeparator()
		{
			return _columnSeparator != c_DefColumnSeparator;
		}
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeColumnSeparatorColor()
		{
			return _columnSeparatorColor != c_DefColumnSeparatorColor;
		}
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeColumnSpacing()
		{
			return _columnSpacing != c_DefColumnSpacing;
		}
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeInterlacedRows()
		{
			return _interlacedRows != c_DefInterlacedRows;
		}
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeInterlacedRowsColor()
		{
			return _interlacedRowsColor != c_DefInterlacedRowsColor;
		}
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeEquallySpacedItems()
		{
			return _equallySpacedItems != c_DefEquallySpacedItems;
		}
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeReversed()
		{
			return _reversed != c_DefReversed;
		}
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeMaxAutoSize()
		{
			return _maxAutoSize != c_DefMaxAutoSize;
		}
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeTextWrapThreshold()
		{
			return _textWrapThreshold != c_DefTextWrapThreshold;
		}
		/// <summary>
		/// Each Get method passes this legend, the stored value, the context, the host, a slot
		/// index and the default to the engine. The indexes run from 0 to 16, one per scriptable
		/// setting, with no two the same. A new scriptable setting must take an unused index.
		/// </summary>
		internal bool GetHidden(IScriptContext context)
		{
			return RdlReportScriptEngine.GetBool(this, _hidden, context, _host, 0, c_DefHidden);
		}
		internal ChartElementAutoPosition GetPosition(IScriptContext context)
		{
			return RdlReportScriptEngine.GetEnum(this, _position, context, _host, 1, c_DefPosition);
		}
		internal ChartLegendLayout GetLayout(IScriptContext context)
		{
			return RdlReportScriptEngine.GetEnum(this, _layout, context, _host, 2, c_DefLayout);
		}
		internal bool GetDockOutsideChartArea(IScriptContext context)
		{
			return RdlReportScriptEngine.GetBool(this, _dockOutsideChartArea, context, _host, 3, c_DefDockOutsideChartArea);
		}
		internal bool GetAutoFitTextDisabled(IScriptContext context)
		{
			return RdlReportScriptEngine.GetBool(this, _autoFitTextDisabled, context, _host, 4, c_DefAutoFitTextDisabled);
		}
		/// <summary>
		/// MinFontSize is stored as an RdlSize but resolved to a ReportSize, with 7 points as the
		/// default.
		/// </summary>
		internal ReportSize GetMinFontSize(IScriptContext context)
		{
			return RdlReportScriptEngine.GetReportSize(this, _minFontSize, context, _host, 5, c_DefMinFontSize);
		}
		internal ChartLine GetHeaderSeparator(IScriptContext context)
		{
			return RdlReportScriptEngine.GetEnum(this, _headerSeparator, context, _host, 6, c_DefHeaderSeparator);
		}
		/// <summary>
		/// Colors resolve to System.Drawing.Color, with the RDL color default as the fallback.
		/// </summary>
		internal Color GetHeaderSeparatorColor(IScriptContext context)
		{
			return RdlReportScriptEngine.GetColor(this, _headerSeparatorColor, context, _host, 7, c_DefHeaderSeparatorColor);
		}
		internal ChartLine GetColumnSeparator(IScriptContext context)
		{
			return RdlReportScriptEngine.GetEnum(this, _columnSeparator, context, _host, 8, c_DefColumnSeparator);
		}
		internal Color GetColumnSeparatorColor(IScriptContext context)
		{
			return RdlReportScriptEngine.GetColor(this, _columnSeparatorColor, context, _host, 9, c_DefColumnSeparatorColor);
		}
		internal int GetColumnSpacing(IScriptContext context)
		{
			return RdlReportScriptEngine.GetInt(this, _columnSpacing, context, _host, 10, c_DefColumnSpacing);
		}
		internal bool GetInterlacedRows(IScriptContext context)
		{
			return RdlReportScriptEngine.GetBool(this, _interlacedRows, context, _host, 11, c_DefInterlacedRows);
		}
		/// <summary>
		/// Here the fallback passed in is null, because InterlacedRowsColor has no default color.
		/// </summary>
		internal Color GetInterlacedRowsColor(IScriptContext context)
		{
			return RdlReportScriptEngine.GetColor(this, _interlacedRowsColor, context, _host, 12, c_DefInterlacedRowsColor);
		}
		internal bool GetEquallySpacedItems(IScriptContext context)
		{
			return RdlReportScriptEngine.GetBool(this, _equallySpacedItems, context, _host, 13, c_DefEquallySpacedItems);
		}
		internal TriState GetReversed(IScriptContext context)
		{
			return RdlReportScriptEngine.GetEnum(this, _reversed, context, _host, 14, c_DefReversed);
		}
		internal int GetMaxAutoSize(IScriptContext context)
		{
			return RdlReportScriptEngine.GetInt(this, _maxAutoSize, context, _host, 15, c_DefMaxAutoSize);
		}
		internal int GetTextWrapThreshold(IScriptContext context)
		{
			return RdlReportScriptEngine.GetInt(this, _textWrapThreshold, context, _host, 16, c_DefTextWrapThreshold);
		}
		/// <summary>Copies the specified object properties values.</summary>
		/// <param name="source">The source object.</param>
		public override void AssignFrom(NamedCollectionItem source)
		{
			// A source that is not a ChartLegend is ignored with no error, and this legend keeps
			// all its values.
			var src = source as ChartLegend;
			if (src != null)
			{
				_hidden = src._hidden;
				// Style and title are copied into the existing instances rather than replaced, so
				// references to them held elsewhere stay valid.
				_style.AssignFrom(src._style);
				_position = src._position;
				_layout = src._layout;
				_dockToChartArea = src._dockToChartArea;
				_dockOutsideChartArea = src._dockOutsideChartArea;
				// The custom position goes through a helper that takes this field by ref, because
				// the field may be null on either side.
				ChartElementPosition.Assign(src._customPosition, ref _customPosition);
				_title.AssignFrom(src._title);
				_autoFitTextDisabled = src._autoFitTextDisabled;
				// The remaining RDL values are assigned directly, so both legends refer to the
				// same value objects.
				_minFontSize = src._minFontSize;
				_headerSeparator = src._headerSeparator;
				_headerSeparatorColor = src._headerSeparatorColor;
				_columnSeparator = src._columnSeparator;
				_columnSeparatorColor = src._columnSeparatorColor;
				_columnSpacing = src._columnSpacing;
				_interlacedRows = src._interlacedRows;
				_interlacedRowsColor = src._interlacedRowsColor;
				_equallySpacedItems = src._equallySpacedItems;
				_reversed = src._reversed;
				_maxAutoSize = src._maxAutoSize;
				_textWrapThreshold = src._textWrapThreshold;
			}
		}
		#endregion

		#region ** public properties

		/// <summary>Indicates whether legend is hidden.</summary>
		public RdlBool Hidden
		{
			get { return _hidden; }
			// Assigning null resets the setting to its default rather than storing null. This
			// keeps the field non-null, which the ShouldSerialize and Get methods rely on. Every
			// defaulted setter below follows the same rule.
			set { _hidden = value == null ? c_DefHidden : value; }
		}
		/// <summary>Style of the legend.</summary>
		public Style Style
		{
			get { return _style; }
		}
		/// <summary>Specifies legend position on the chart.</summary>
		public RdlEnum<ChartElementAutoPosition> Position
		{
			get { return _position; }
			set { _position = value == null ? c_DefPosition : value; }
		}
		/// <summary>Specifies legend layout type.</summary>
		public RdlEnum<ChartLegendLayout> Layout
		{
			get { return _layout; }
			set { _layout = value == null ? c_DefLayout : value; }
		}
		/// <summary>Specifies name of the one chart area to dock the legend if <see cref="DockOutsideChartArea"/> is false.</summary>
		public string DockToChartArea
		{
			get { return _dockToChartArea; }
			// Takes any string, null included, with no check that a chart area of that name
			// exists.
			set { _dockToChartArea = value; }
		}
		/// <summary>Indicates whether legend should be docked outside chart area(s).</summary>
		public RdlBool DockOutsideChartArea
		{
			get { return _dockOutsideChartArea; }
			set { _dockOutsideChartArea = value == null ? c_DefDockOutsideChartArea : value; }
		}
		/// <summary>Defines custom location and size of the legend.</summary>
		public ChartElementPosition CustomPosition
		{
			get { return _customPosition; }
			// Null is stored as given. It removes the custom position, so
			// ShouldSerializeChartElementPosition then returns false.
			set { _customPosition = value; }
		}
		/// <summary>Configures chart legend title.</summary>
		public ChartLegendTitle Title
		{
			get { return _title; }
		}
		/// <summary>Indicates whether to disable automatic resizing.</summary>
		public RdlBool AutoFitTextDisabled
		{
			get { return _autoFitTextDisabled; }
			set { _autoFitTextDisabled = value == null ? c_DefAutoFitTextDisabled : value; }
		}
		/// <summary>Specifies minimum font size when <see cref="AutoFitTextDisabled"/> is false.</summary>
		public RdlSize MinFontSize
		{
			get { return _minFontSize; }
			set { _minFontSize = value == null ? c_DefMinFontSize : value; }
		}
		/// <summary>Specifies the line style that will be drawn as the separator of the table's header cells and content cells.</summary>
		public RdlEnum<ChartLine> HeaderSeparator
		{
			get { return _headerSeparator; }
			set { _headerSeparator = value == null ? c_DefHeaderSeparator : value; }
		}
		/// <summary>The color of the line that is drawn as a separator between the table's header cells and content cells.</summary>
		public RdlColor HeaderSeparatorColor
		{
			get { return _headerSeparatorColor; }
			set { _headerSeparatorColor = value == null ? c_DefHeaderSeparatorColor : value; }
		}
		/// <summary>Specifies the line style that will be drawn between the table's cells in each row.</summary>
		public RdlEnum<ChartLine> ColumnSeparator
		{
			get { return _columnSeparator; }
			set { _columnSeparator = value == null ? c_DefColumnSeparator : value; }
		}
		/// <summary>The color of the line that is drawn between the table's cells in each row.</summary>
		public RdlColor ColumnSeparatorColor
		{
			get { return _columnSeparatorColor; }
			set { _columnSeparatorColor = value == null ? c_DefColumnSeparatorColor : value; }
		}
		/// <summary>Specifies the number of pixels of space between the columns of items in the chart legend.</summary>
		public RdlInt ColumnSpacing
		{
			get { return _columnSpacing; }
			set { _columnSpacing = value == null ? c_DefColumnSpacing : value; }
		}
		/// <summary>Specifies whether alternating rows in the legend will have different style attributes applied.</summary>
		public RdlBool InterlacedRows
		{
			get { return _interlacedRows; }
			set { _interlacedRows = value == null ? c_DefInterlacedRows : value; }
		}
		/// <summary>Specifies a color of interlaced rows.</summary>
		public RdlColor InterlacedRowsColor
		{
			get { return _interlacedRowsColor; }
			// Because the default is null, assigning null here really does store null, unlike the
			// other setters.
			set { _interlacedRowsColor = value == null ? c_DefInterlacedRowsColor : value; }
		}
		/// <summary>Indicates whether or not legend item cell sizes are vertically oriented Tall legend only.</summary>
		public RdlBool EquallySpacedItems
		{
			get { return _equallySpacedItems; }
			set { _equallySpacedItems = value == null ? c_DefEquallySpacedItems : value; }
		}
		/// <summary>Specifies whether legend values are in reverse order from the rest of the chart.</summary>
		public RdlEnum<TriState> Reversed
		{
			get { return _reversed; }
			set { _reversed = value == null ? c_DefReversed : value; }
		}
		/// <summary>Specifies the maximum size of the legend as a percentage of each dimension of the chart surface.</summary>
		public RdlInt MaxAutoSize
		{
			get { return _maxAutoSize; }
			set { _maxAutoSize = value == null ? c_DefMaxAutoSize : value; }
		}
		/// <summary>Specifies the percentage of the chart width or height that can be used by an item's text before the text is wrapped. Valid values are 0-100.</summary>
		public RdlInt TextWrapThreshold
		{
			get { return _textWrapThreshold; }
			// The setter does not enforce the 0 to 100 range given in the summary. Any integer
			// expression is stored as is.
			set { _textWrapThreshold = value == null ? c_DefTextWrapThreshold : value; }
		}
		#endregion

		#region ** interfaces

		/// <summary>
		/// The script layer can use this type to know which host class this legend expects. SetHost
		/// casts to it.
		/// </summary>
		Type IScriptHostOwner.HostType
		{
			get { return typeof(ChartLegendHostBase); }
		}
		void IScriptHostOwner.SetHost(ExpressionHostBase host)
		{
			// The cast throws InvalidCastException if the host given is not a ChartLegendHostBase.
			_host = (ChartLegendHostBase)host;
		}
		IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
		{
			// Returns the nested owners, so the same host setup reaches the legend's style, title
			// and custom position.
			return new IScriptHostOwner[] { _style, _title, _customPosition };
		}
		/// <summary>
		/// Style falls back on these defaults for a legend: black border and text, transparent
		/// background and gradient end.
		/// </summary>
		RdlColor IStyleOwner.DefBorderColor
		{
			get { return RdlColor.Predefined.Black; }
		}
		RdlColor IStyleOwner.DefColor
		{
			get { return RdlColor.Predefined.Black; }
		}
		RdlColor IStyleOwner.DefBackgroundColor
		{
			get { return RdlColor.Predefined.Transparent; }
		}
		RdlColor IStyleOwner.DefBackgroundGradientEndColor
		{
			get { return RdlColor.Predefined.Transparent; }
		}
		#endregion

	}

	/// <summary>The chart legends collection.</summary>
	[C1ClassSerialization(true)]
	public class ChartLegends : NamedCollection
	{
		/// <summary>Constructs a new instance of <see cref="ChartLegends"/> collection.</summary>
		/// <param name="owner">The owner.</param>
		public ChartLegends(ICollectionOwner owner):base(owner)
		{
		}
		/// <summary>
		/// The collection is written only when it holds at least one legend. An empty collection is
		/// left out.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return Count > 0;
		}
		/// <summary>
		/// Adds the legends in collection order to the list the caller builds. The caller can then
		/// reach each legend's children through GetChildren.
		/// </summary>
		internal void AddScriptHostOwners(List<IScriptHostOwner> owners)
		{
			// The typed foreach casts each item, so an item that is not a ChartLegend throws
			// InvalidCastException here.
			foreach (ChartLegend item in this)
				owners.Add(item);
		}
		/// <summary>Gets the type of items stored in this collection.</summary>
		/// <returns>Type of collection items.</returns>
		protected internal override Type GetItemType()
		{
			// Tells the base collection that its items are ChartLegend objects.
			return typeof(ChartLegend);
		}
		/// <summary>Retrieves chart legend by index.</summary>
		/// <param name="index">A zero-based index value that indicates the location of the legend.</param>
		/// <value>A <see cref="ChartLegend"/> object.</value>
		new public ChartLegend this[int index]
		{
			// Hides the base indexer to return a typed legend. The cast relies on the collection
			// holding only ChartLegend items.
			get { return (ChartLegend)GetByIndex(index); }
			// Storing at an index is left to the base collection's SetByIndex.
			set { SetByIndex(index, value); }
		}
	}
}
