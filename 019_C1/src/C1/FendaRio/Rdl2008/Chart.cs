using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008
{
#if !PRINT_CORE // ChartLegendTitle, ChartLegend, ChartLegends: 155's ChartLegendTitle.cs and ChartLegend.cs build them
    [C1ClassSerialization(true)]
    public class ChartLegendTitle : IScriptHostOwner, IStyleOwner
    {
        #region Members
        private static readonly RdlString DefaultCaption = RdlString.Empty;
        private static readonly RdlEnum<ChartLine> DefaultTitleSeparator = new RdlEnum<ChartLine>(ChartLine.None);
        [XmlElement("Caption")]
        private RdlString _caption = DefaultCaption;
        [XmlElement("TitleSeparator")]
        [TypeConverter(typeof(RdlEnum<ChartLine>.TypeConverter))]
        private RdlEnum<ChartLine> _titleSeparator = DefaultTitleSeparator;
        [XmlElement("Style")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Style _style;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="C1.FendaRio.Rdl2008.ChartLegendTitle"/> class.
        /// </summary>
        public ChartLegendTitle()
        {
            // The Style is created with this title as owner so its default colours come from the
            // IStyleOwner members below.
            _style = new Style(this);
        }
        #endregion

        #region Internal Functions
        /// <summary>
        /// Reports whether the title differs from its defaults; the owning legend uses this to
        /// decide whether to write the ChartLegendTitle element at all.
        /// </summary>
        internal bool ShouldSerialize()
        {
            // Caption is compared by reference with the shared default, so a caption equal in
            // content but held in another instance still counts as changed.
            return _caption != DefaultCaption ||
                ShouldSerializeTitleSeparator() ||
                ShouldSerializeStyle();
        }

        /// <summary>
        /// Always true: once the title element is written, Caption is written with it, even when it
        /// holds the default.
        /// </summary>
        private bool ShouldSerializeCaption() { return true; }

        private bool ShouldSerializeTitleSeparator()
        {
            // The comparison is against the shared static default; the null-coalescing setter
            // restores that same instance, so resetting to null makes this false again.
            return _titleSeparator != DefaultTitleSeparator;
        }

        private bool ShouldSerializeStyle()
        {
            return _style.ShouldSerialize();
        }

        #endregion
        #region ** hostbase functions

        internal string EvaluateCaption(RenderContext context)
        {
            // The index passed to the resolver (0 here, 1 for the separator) identifies this
            // property's expression slot on the host, so each Evaluate method in this class must
            // keep a distinct, stable index.
            return ExpressionResolver.EvaluateString(this, _caption, context, _host, 0, DefaultCaption);
        }

        internal ChartLine EvaluateTitleSeparator(RenderContext context)
        {
            return ExpressionResolver.EvaluateEnum(this, _titleSeparator, context, _host, 1, DefaultTitleSeparator);
        }
        #endregion
        #region **IScriptHostOwner

		/// <summary>
		/// Set by the script engine through SetHost before any Evaluate method runs; the Evaluate
		/// methods pass it as is.
		/// </summary>
		private ChartLegendTitleHostBase _host;

		Type IScriptHostOwner.HostType
		{
			get { return typeof(ChartLegendTitleHostBase); }
		}

		void IScriptHostOwner.SetHost(ExpressionHostBase host)
		{
			// The cast throws InvalidCastException if the engine passes a host of another type
			// than HostType reports.
			_host = (ChartLegendTitleHostBase)host;
		}

		IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
		{
			// The Style is the only child that also receives an expression host.
			return new IScriptHostOwner[] { _style };
		}

		#endregion

		#region Public

		/// <summary>
		/// Copies all properties values from <paramref name="source"/> into this instance.
		/// </summary>
		/// <param name="source">Source object</param>
		public void AssignFrom(ChartLegendTitle source)
        {
            // RdlString and RdlEnum values are taken by reference, not cloned; the Style is copied
            // member by member into this title's own Style, so the Style owner stays this
            // instance.
            _caption = source._caption;
            _titleSeparator = source._titleSeparator;
            _style.AssignFrom(source._style);
        }

        /// <summary>
        /// Gets/Sets the Caption.
        /// </summary>
        public RdlString Caption
        {
            get { return _caption; }
            // Assigning null restores the shared default instead of storing null, so the field is
            // never null and Evaluate always has a value to resolve.
            set { _caption = value == null ? DefaultCaption : value; }
        }

        /// <summary>
        /// Gets/Sets the TitleSeparator.
        /// </summary>
        public RdlEnum<ChartLine> TitleSeparator
        {
            get { return _titleSeparator; }
            set { _titleSeparator = value == null ? DefaultTitleSeparator : value; }
        }

        /// <summary>
        /// Gets the Style.
        /// </summary>
        public Style Style
        {
            get { return _style; }
        }

        #endregion

        #region IStyleOwner

        RdlColor IStyleOwner.DefBorderColor
        {
            get { return RdlColor.Predefined.Black; }
        }

        /// <summary>
        /// Default text and border colours are black and both background colours transparent for a
        /// legend title.
        /// </summary>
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

    /// <summary>
    /// A named legend within a chart. Each setting keeps a shared default and is written out only
    /// when it differs from that default.
    /// </summary>
    [C1ClassSerialization(true)]
    public class ChartLegend : C1.FenleVel.NamedCollectionItem, IScriptHostOwner, IStyleOwner
    {
        #region Members
        private static readonly RdlBool DefaultHidden = RdlBool.False;
        private static readonly RdlEnum<ChartElementAutoPosition> DefaultPosition = new RdlEnum<ChartElementAutoPosition>(ChartElementAutoPosition.RightTop);
        private static readonly RdlEnum<ChartLegendLayout> DefaultLayout = new RdlEnum<ChartLegendLayout>(ChartLegendLayout.AutoTable);
        private static readonly RdlBool DefaultDockOutsideChartArea = RdlBool.False;
        private static readonly RdlBool DefaultAutoFitTextDisabled = RdlBool.False;
        private static readonly RdlSize DefaultMinFontSize = new RdlSize(ReportSizeType.Point, 7.0d);
        private static readonly RdlEnum<ChartLine> DefaultHeaderSeparator = new RdlEnum<ChartLine>(ChartLine.None);
        private static readonly RdlColor DefaultHeaderSeparatorColor = RdlColor.Predefined.Black;
        private static readonly RdlEnum<ChartLine> DefaultColumnSeparator = new RdlEnum<ChartLine>(ChartLine.None);
        private static readonly RdlColor DefaultColumnSeparatorColor = RdlColor.Predefined.Black;
        private static readonly RdlInt DefaultColumnSpacing = new RdlInt(50);
        private static readonly RdlBool DefaultInterlacedRows = RdlBool.False;
        /// <summary>
        /// The default colour is null rather than a predefined colour, so the null-coalescing
        /// setter below still leaves the field null and ShouldSerializeInterlacedRowsColor is false
        /// until a colour is assigned.
        /// </summary>
        private static readonly RdlColor DefaultInterlacedRowsColor = null;
        private static readonly RdlBool DefaultEquallySpacedItems = RdlBool.False;
        private static readonly RdlEnum<TriState> DefaultReversed = ReportDefaults.TriStateDefaults.Default;
        private static readonly RdlInt DefaultMaxAutoSize = new RdlInt(50);
        private static readonly RdlInt DefaultTextWrapThreshold = new RdlInt(25);
        [XmlElement("Hidden")]
        private RdlBool _hidden = DefaultHidden;
        [XmlElement("Style")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Style _style;
        [XmlElement("Position")]
        [TypeConverter(typeof(RdlEnum<ChartElementAutoPosition>.TypeConverter))]
        private RdlEnum<ChartElementAutoPosition> _position = DefaultPosition;
        [XmlElement("Layout")]
        [TypeConverter(typeof(RdlEnum<ChartLegendLayout>.TypeConverter))]
        private RdlEnum<ChartLegendLayout> _layout = DefaultLayout;
        [XmlElement("DockToChartArea")]
        private string _dockToChartArea;
        [XmlElement("DockOutsideChartArea")]
        private RdlBool _dockOutsideChartArea = DefaultDockOutsideChartArea;
        [XmlElement("ChartElementPosition")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartElementPosition _customPosition;
        [XmlElement("ChartLegendTitle")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartLegendTitle _title;
        [XmlElement("AutoFitTextDisabled")]
        private RdlBool _autoFitTextDisabled = DefaultAutoFitTextDisabled;
        [XmlElement("MinFontSize")]
        private RdlSize _minFontSize = DefaultMinFontSize;
        [XmlElement("HeaderSeparator")]
        [TypeConverter(typeof(RdlEnum<ChartLine>.TypeConverter))]
        private RdlEnum<ChartLine> _headerSeparator = DefaultHeaderSeparator;
        [XmlElement("HeaderSeparatorColor")]
        private RdlColor _headerSeparatorColor = DefaultHeaderSeparatorColor;
        [XmlElement("ColumnSeparator")]
        [TypeConverter(typeof(RdlEnum<ChartLine>.TypeConverter))]
        private RdlEnum<ChartLine> _columnSeparator = DefaultColumnSeparator;
        [XmlElement("ColumnSeparatorColor")]
        private RdlColor _columnSeparatorColor = DefaultColumnSeparatorColor;
        [XmlElement("ColumnSpacing")]
        private RdlInt _columnSpacing = DefaultColumnSpacing;
        [XmlElement("InterlacedRows")]
        private RdlBool _interlacedRows = DefaultInterlacedRows;
		[XmlElement("InterlacedRowsColor")]
        private RdlColor _interlacedRowsColor = DefaultInterlacedRowsColor;
        [XmlElement("EquallySpacedItems")]
        private RdlBool _equallySpacedItems = DefaultEquallySpacedItems;
        [XmlElement("Reversed")]
        [TypeConverter(typeof(RdlEnum<TriState>.TypeConverter))]
        private RdlEnum<TriState> _reversed = DefaultReversed;
        [XmlElement("MaxAutoSize")]
        private RdlInt _maxAutoSize = DefaultMaxAutoSize;
        [XmlElement("TextWrapThreshold")]
        private RdlInt _textWrapThreshold = DefaultTextWrapThreshold;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="C1.FendaRio.Rdl2008.ChartLegend"/> class.
        /// </summary>
        public ChartLegend()
        {
            // Both the Style and the Title always exist; only the custom position may be null.
            _style = new Style(this);
            _title = new ChartLegendTitle();
        }
        #endregion

        #region Internal Functions
        private bool ShouldSerializeHidden()
        {
            return _hidden != DefaultHidden;
        }

        private bool ShouldSerializeStyle()
        {
            return _style.ShouldSerialize();
        }

        private bool ShouldSerializePosition()
        {
            return _position != DefaultPosition;
        }

        private bool ShouldSerializeLayout()
        {
            return _layout != DefaultLayout;
        }

        private bool ShouldSerializeDockOutsideChartArea()
        {
            return _dockOutsideChartArea != DefaultDockOutsideChartArea;
        }

        /// <summary>
        /// A custom position is written whenever one is assigned, without comparing its contents
        /// with any default.
        /// </summary>
        private bool ShouldSerializeChartElementPosition()
        {
            return _customPosition != null;
        }

        /// <summary>
        /// The title element is written only when the title itself differs from its defaults.
        /// </summary>
        private bool ShouldSerializeChartLegendTitle()
        {
            return _title.ShouldSerialize();
        }

        private bool ShouldSerializeAutoFitTextDisabled()
        {
            return _autoFitTextDisabled != DefaultAutoFitTextDisabled;
        }

        private bool ShouldSerializeMinFontSize()
        {
            return _minFontSize != DefaultMinFontSize;
        }

        private bool ShouldSerializeHeaderSeparator()
        {
            return _headerSeparator != DefaultHeaderSeparator;
        }

        private bool ShouldSerializeHeaderSeparatorColor()
        {
            return _headerSeparatorColor != DefaultHeaderSeparatorColor;
        }

        private bool ShouldSerializeColumnSeparator()
        {
            return _columnSeparator != DefaultColumnSeparator;
        }

        private bool ShouldSerializeColumnSeparatorColor()
        {
            return _columnSeparatorColor != DefaultColumnSeparatorColor;
        }

        private bool ShouldSerializeColumnSpacing()
        {
            return _columnSpacing != DefaultColumnSpacing;
        }

        private bool ShouldSerializeInterlacedRows()
        {
            return _interlacedRows != DefaultInterlacedRows;
        }

        private bool ShouldSerializeInterlacedRowsColor()
        {
            return _interlacedRowsColor != DefaultInterlacedRowsColor;
        }

        private bool ShouldSerializeEquallySpacedItems()
        {
            return _equallySpacedItems != DefaultEquallySpacedItems;
        }

        private bool ShouldSerializeReversed()
        {
            return _reversed != DefaultReversed;
        }

        private bool ShouldSerializeMaxAutoSize()
        {
            return _maxAutoSize != DefaultMaxAutoSize;
        }

        private bool ShouldSerializeTextWrapThreshold()
        {
            return _textWrapThreshold != DefaultTextWrapThreshold;
        }

        #endregion
        #region ** hostbase functions

        /// <summary>
        /// Evaluate indices 0 through 16 are assigned one per expression property in declaration
        /// order; reusing or shifting an index would make a property read another property's
        /// compiled expression.
        /// </summary>
        internal bool EvaluateHidden(RenderContext context)
        {
            return ExpressionResolver.EvaluateBool(this, _hidden, context, _host, 0, DefaultHidden);
        }

        internal ChartElementAutoPosition EvaluatePosition(RenderContext context)
        {
            return ExpressionResolver.EvaluateEnum(this, _position, context, _host, 1, DefaultPosition);
        }

        internal ChartLegendLayout EvaluateLayout(RenderContext context)
        {
            return ExpressionResolver.EvaluateEnum(this, _layout, context, _host, 2, DefaultLayout);
        }

        internal bool EvaluateDockOutsideChartArea(RenderContext context)
        {
            return ExpressionResolver.EvaluateBool(this, _dockOutsideChartArea, context, _host, 3, DefaultDockOutsideChartArea);
        }

        internal bool EvaluateAutoFitTextDisabled(RenderContext context)
        {
            return ExpressionResolver.EvaluateBool(this, _autoFitTextDisabled, context, _host, 4, DefaultAutoFitTextDisabled);
        }

        internal ReportSize EvaluateMinFontSize(RenderContext context)
        {
            return ExpressionResolver.EvaluateSize(this, _minFontSize, context, _host, 5, DefaultMinFontSize);
        }

        internal ChartLine EvaluateHeaderSeparator(RenderContext context)
        {
            return ExpressionResolver.EvaluateEnum(this, _headerSeparator, context, _host, 6, DefaultHeaderSeparator);
        }

        internal System.Drawing.Color EvaluateHeaderSeparatorColor(RenderContext context)
        {
            return ExpressionResolver.EvaluateColor(this, _headerSeparatorColor, context, _host, 7, DefaultHeaderSeparatorColor);
        }

        internal ChartLine EvaluateColumnSeparator(RenderContext context)
        {
            return ExpressionResolver.EvaluateEnum(this, _columnSeparator, context, _host, 8, DefaultColumnSeparator);
        }

        internal System.Drawing.Color EvaluateColumnSeparatorColor(RenderContext context)
        {
            return ExpressionResolver.EvaluateColor(this, _columnSeparatorColor, context, _host, 9, DefaultColumnSeparatorColor);
        }

        internal int EvaluateColumnSpacing(RenderContext context)
        {
            return ExpressionResolver.EvaluateInt(this, _columnSpacing, context, _host, 10, DefaultColumnSpacing);
        }

        internal bool EvaluateInterlacedRows(RenderContext context)
        {
            return ExpressionResolver.EvaluateBool(this, _interlacedRows, context, _host, 11, DefaultInterlacedRows);
        }

        internal System.Drawing.Color EvaluateInterlacedRowsColor(RenderContext context)
        {
            return ExpressionResolver.EvaluateColor(this, _interlacedRowsColor, context, _host, 12, DefaultInterlacedRowsColor);
        }

        internal bool EvaluateEquallySpacedItems(RenderContext context)
        {
            return ExpressionResolver.EvaluateBool(this, _equallySpacedItems, context, _host, 13, DefaultEquallySpacedItems);
        }

        internal TriState EvaluateReversed(RenderContext context)
        {
            return ExpressionResolver.EvaluateEnum(this, _reversed, context, _host, 14, DefaultReversed);
        }

        internal int EvaluateMaxAutoSize(RenderContext context)
        {
            return ExpressionResolver.EvaluateInt(this, _maxAutoSize, context, _host, 15, DefaultMaxAutoSize);
        }

        internal int EvaluateTextWrapThreshold(RenderContext context)
        {
            return ExpressionResolver.EvaluateInt(this, _textWrapThreshold, context, _host, 16, DefaultTextWrapThreshold);
        }
        #endregion

        #region Public
        /// <summary>
        /// Copies all properties values from <paramref name="source"/> into this instance.
        /// </summary>
        /// <param name="source">Source object</param>
        public override void AssignFrom(C1.FenleVel.NamedCollectionItem source)
        {
            // A source of another item type is ignored and leaves this legend unchanged.
            ChartLegend src = source as ChartLegend;
            if (src != null)
            {
                _hidden = src._hidden;
                _style.AssignFrom(src._style);
                _position = src._position;
                _layout = src._layout;
                // DockToChartArea is a plain string of a chart area name; it is copied as given
                // and may be null.
                _dockToChartArea = src._dockToChartArea;
                _dockOutsideChartArea = src._dockOutsideChartArea;
                // CopyInto handles a null source and may replace or clear this legend's own
                // position through the ref.
                ChartElementPosition.CopyInto(src._customPosition, ref _customPosition);
                // The title is copied into the existing instance because the Title property has no
                // setter.
                _title.AssignFrom(src._title);
                _autoFitTextDisabled = src._autoFitTextDisabled;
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

        /// <summary>
        /// Gets/Sets the Hidden.
        /// </summary>
        public RdlBool Hidden
        {
            get { return _hidden; }
            set { _hidden = value == null ? DefaultHidden : value; }
        }

        /// <summary>
        /// Gets the Style.
        /// </summary>
        public Style Style
        {
            get { return _style; }
        }

        /// <summary>
        /// Gets/Sets the Position.
        /// </summary>
        public RdlEnum<ChartElementAutoPosition> Position
        {
            get { return _position; }
            set { _position = value == null ? DefaultPosition : value; }
        }

        /// <summary>
        /// Gets/Sets the Layout.
        /// </summary>
        public RdlEnum<ChartLegendLayout> Layout
        {
            get { return _layout; }
            set { _layout = value == null ? DefaultLayout : value; }
        }

        /// <summary>
        /// Gets/Sets the DockToChartArea.
        /// </summary>
        public string DockToChartArea
        {
            get { return _dockToChartArea; }
            // Unlike the Rdl-typed properties, null is stored as given here and means no docking
            // target.
            set { _dockToChartArea = value; }
        }

        /// <summary>
        /// Gets/Sets the DockOutsideChartArea.
        /// </summary>
        public RdlBool DockOutsideChartArea
        {
            get { return _dockOutsideChartArea; }
            set { _dockOutsideChartArea = value == null ? DefaultDockOutsideChartArea : value; }
        }

        /// <summary>
        /// Gets/Sets the CustomPosition.
        /// </summary>
        public ChartElementPosition CustomPosition
        {
            get { return _customPosition; }
            // Null is stored and removes the ChartElementPosition element from output.
            set { _customPosition = value; }
        }

        /// <summary>
        /// Gets the Title.
        /// </summary>
        public ChartLegendTitle Title
        {
            get { return _title; }
        }

        /// <summary>
        /// Gets/Sets the AutoFitTextDisabled.
        /// </summary>
        public RdlBool AutoFitTextDisabled
        {
            get { return _autoFitTextDisabled; }
            set { _autoFitTextDisabled = value == null ? DefaultAutoFitTextDisabled : value; }
        }

        /// <summary>
        /// Gets/Sets the MinFontSize.
        /// </summary>
        public RdlSize MinFontSize
        {
            get { return _minFontSize; }
            set { _minFontSize = value == null ? DefaultMinFontSize : value; }
        }

        /// <summary>
        /// Gets/Sets the HeaderSeparator.
        /// </summary>
        public RdlEnum<ChartLine> HeaderSeparator
        {
            get { return _headerSeparator; }
            set { _headerSeparator = value == null ? DefaultHeaderSeparator : value; }
        }

        /// <summary>
        /// Gets/Sets the HeaderSeparatorColor.
        /// </summary>
        public RdlColor HeaderSeparatorColor
        {
            get { return _headerSeparatorColor; }
            set { _headerSeparatorColor = value == null ? DefaultHeaderSeparatorColor : value; }
        }

        /// <summary>
        /// Gets/Sets the ColumnSeparator.
        /// </summary>
        public RdlEnum<ChartLine> ColumnSeparator
        {
            get { return _columnSeparator; }
            set { _columnSeparator = value == null ? DefaultColumnSeparator : value; }
        }

        /// <summary>
        /// Gets/Sets the ColumnSeparatorColor.
        /// </summary>
        public RdlColor ColumnSeparatorColor
        {
            get { return _columnSeparatorColor; }
            set { _columnSeparatorColor = value == null ? DefaultColumnSeparatorColor : value; }
        }

        /// <summary>
        /// Gets/Sets the ColumnSpacing.
        /// </summary>
        public RdlInt ColumnSpacing
        {
            get { return _columnSpacing; }
            set { _columnSpacing = value == null ? DefaultColumnSpacing : value; }
        }

        /// <summary>
        /// Gets/Sets the InterlacedRows.
        /// </summary>
        public RdlBool InterlacedRows
        {
            get { return _interlacedRows; }
            set { _interlacedRows = value == null ? DefaultInterlacedRows : value; }
        }

        /// <summary>
        /// Gets/Sets the InterlacedRowsColor.
        /// </summary>
        public RdlColor InterlacedRowsColor
        {
            get { return _interlacedRowsColor; }
            // Because the default is null, assigning null keeps the colour unset.
            set { _interlacedRowsColor = value == null ? DefaultInterlacedRowsColor : value; }
        }

        /// <summary>
        /// Gets/Sets the EquallySpacedItems.
        /// </summary>
        public RdlBool EquallySpacedItems
        {
            get { return _equallySpacedItems; }
            set { _equallySpacedItems = value == null ? DefaultEquallySpacedItems : value; }
        }

        /// <summary>
        /// Gets/Sets the Reversed.
        /// </summary>
        public RdlEnum<TriState> Reversed
        {
            get { return _reversed; }
            set { _reversed = value == null ? DefaultReversed : value; }
        }

        /// <summary>
        /// Gets/Sets the MaxAutoSize.
        /// </summary>
        public RdlInt MaxAutoSize
        {
            get { return _maxAutoSize; }
            set { _maxAutoSize = value == null ? DefaultMaxAutoSize : value; }
        }

        /// <summary>
        /// Gets/Sets the TextWrapThreshold.
        /// </summary>
        public RdlInt TextWrapThreshold
        {
            get { return _textWrapThreshold; }
            set { _textWrapThreshold = value == null ? DefaultTextWrapThreshold : value; }
        }
        #endregion

        #region **IScriptHostOwner

		private ChartLegendHostBase _host;

		Type IScriptHostOwner.HostType
		{
			get { return typeof(ChartLegendHostBase); }
		}

		void IScriptHostOwner.SetHost(ExpressionHostBase host)
		{
			// The cast fails with InvalidCastException for a host type other than
			// ChartLegendHostBase.
			_host = (ChartLegendHostBase)host;
		}

		IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
		{
			// _customPosition stays null unless set or copied in, so this array can carry a null
			// third entry.
			return new IScriptHostOwner[] { _style, _title, _customPosition };
		}

		#endregion

		#region IStyleOwner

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

    /// <summary>
    /// Collection of ChartLegend items owned by a chart.
    /// </summary>
    [C1ClassSerialization(true)]
    public class ChartLegends : C1.FenleVel.NamedCollection
    {
        #region Public

        public ChartLegends(C1.FenleVel.ICollectionOwner owner)
            : base(owner)
        {
        }

        #endregion

        #region Internal Functions
        internal bool ShouldSerialize()
        {
            // An empty collection writes no element at all.
            return Count > 0;
        }
        #endregion

        #region IScriptHostOwner

        /// <summary>
        /// Adds each legend in collection order; the legend's own children are reached through its
        /// GetChildren.
        /// </summary>
        internal void CollectHostOwners(List<IScriptHostOwner> owners)
        {
            // The foreach casts every item to ChartLegend; GetItemType restricts items to that
            // type.
            foreach (ChartLegend item in this)
            {
                owners.Add(item);
            }
        }

        #endregion

        #region Public
        /// <summary>
        /// Tells the base collection which item type to create and accept.
        /// </summary>
        protected internal override Type GetItemType()
        {
            return typeof(ChartLegend);
        }

        /// <summary>
        /// Gets/Sets item at specified index.
        /// </summary>
        public new ChartLegend this[int index]
        {
            get { return (ChartLegend)GetByIndex(index); }
            set { SetByIndex(index, value); }
        }
        #endregion
    }
#endif

    /// <summary>
    /// A named plot area of a chart with its own category and value axes, 3D settings, alignment
    /// and optional positions. It owns the two axis collections as their ICollectionOwner.
    /// </summary>
    [C1ClassSerialization(true)]
    public class ChartArea : C1.FenleVel.NamedCollectionItem, IStyleOwner, C1.FenleVel.ICollectionOwner, IScriptHostOwner
    {
        #region Members
        /// <summary>
        /// Defaults here are new instances rather than shared constants such as RdlBool.False, so
        /// the != comparisons below test against these exact instances.
        /// </summary>
        private static readonly RdlBool DefaultHidden = new RdlBool(false);
        private static readonly RdlEnum<ChartAlignOrientation> DefaultAlignOrientation = new RdlEnum<ChartAlignOrientation>(ChartAlignOrientation.None);
        private static readonly RdlBool DefaultEquallySizedAxesFont = new RdlBool(false);
        [XmlElement("Hidden")]
        private RdlBool _hidden = DefaultHidden;
        [XmlElement("ChartCategoryAxes")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartAxes _categoryAxes;
        [XmlElement("ChartValueAxes")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartAxes _valueAxes;
        [XmlElement("ChartThreeDProperties")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartThreeDProperties _threeDProperties;
        [XmlElement("Style")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Style _style;
        [XmlElement("AlignOrientation")]
        [TypeConverter(typeof(RdlEnum<ChartAlignOrientation>.TypeConverter))]
        private RdlEnum<ChartAlignOrientation> _alignOrientation = DefaultAlignOrientation;
        [XmlElement("ChartAlignType")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartAlignType _alignType;
        [XmlElement("AlignWithChartArea")]
        private string _alignWithChartArea;
        [XmlElement("ChartElementPosition")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartElementPosition _customPosition;
        [XmlElement("ChartInnerPlotPosition")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartElementPosition _innerPlotPosition;
        [XmlElement("EquallySizedAxesFont")]
        private RdlBool _equallySizedAxesFont = DefaultEquallySizedAxesFont;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="C1.FendaRio.Rdl2008.ChartArea"/> class.
        /// </summary>
        public ChartArea()
        {
            // This area is passed as collection owner for both axis collections; the
            // ICollectionOwner callbacks below are empty, so changes to the axes trigger nothing
            // here.
            _categoryAxes = new ChartAxes(this);
            _valueAxes = new ChartAxes(this);
            _threeDProperties = new ChartThreeDProperties();
            _style = new Style(this);
            // Axes, 3D settings, Style and AlignType always exist; only the two
            // ChartElementPosition fields start null.
            _alignType = new ChartAlignType();
        }
        #endregion

        #region Internal Functions
        private bool ShouldSerializeHidden()
        {
            return _hidden != DefaultHidden;
        }

        private bool ShouldSerializeChartCategoryAxes()
        {
            return _categoryAxes.ShouldSerialize();
        }

        private bool ShouldSerializeChartValueAxes()
        {
            return _valueAxes.ShouldSerialize();
        }

        private bool ShouldSerializeChartThreeDProperties()
        {
            return _threeDProperties.ShouldSerialize();
        }

        private bool ShouldSerializeStyle()
        {
            return _style.ShouldSerialize();
        }

        private bool ShouldSerializeAlignOrientation()
        {
            return _alignOrientation != DefaultAlignOrientation;
        }

        private bool ShouldSerializeChartAlignType()
        {
            return _alignType.ShouldSerialize();
        }

        /// <summary>
        /// Each position element is written whenever it is assigned, without comparing contents.
        /// </summary>
        private bool ShouldSerializeChartElementPosition()
        {
            return _customPosition != null;
        }

        private bool ShouldSerializeChartInnerPlotPosition()
        {
            return _innerPlotPosition != null;
        }

        private bool ShouldSerializeEquallySizedAxesFont()
        {
            return _equallySizedAxesFont != DefaultEquallySizedAxesFont;
        }

        #endregion
        #region ** hostbase functions

        /// <summary>
        /// Indices 0 to 2 are this class's expression slots on ChartAreaHostBase; each must stay
        /// unique within the class.
        /// </summary>
        internal bool GetHidden(IScriptContext context)
        {
            return RdlReportScriptEngine.GetBool(this, _hidden, context, _host, 0, DefaultHidden);
        }

        internal ChartAlignOrientation GetAlignOrientation(IScriptContext context)
        {
            return RdlReportScriptEngine.GetEnum(this, _alignOrientation, context, _host, 1, DefaultAlignOrientation);
        }

        internal bool GetEquallySizedAxesFont(IScriptContext context)
        {
            return RdlReportScriptEngine.GetBool(this, _equallySizedAxesFont, context, _host, 2, DefaultEquallySizedAxesFont);
        }
        #endregion
        #region Public
        /// <summary>
        /// Copies all properties values from <paramref name="source"/> into this instance.
        /// </summary>
        /// <param name="source">Source object</param>
        public override void AssignFrom(C1.FenleVel.NamedCollectionItem source)
        {
            // A source that is not a ChartArea is ignored.
            ChartArea src = source as ChartArea;
            if (src != null)
            {
                _hidden = src._hidden;
                // Axis collections, 3D settings, Style and AlignType are copied into the existing
                // objects since their properties have no setters.
                _categoryAxes.AssignFrom(src._categoryAxes);
                _valueAxes.AssignFrom(src._valueAxes);
                _threeDProperties.AssignFrom(src._threeDProperties);
                _style.AssignFrom(src._style);
                _alignOrientation = src._alignOrientation;
                _alignType.AssignFrom(src._alignType);
                _alignWithChartArea = src._alignWithChartArea;
                // CopyInto may create, replace or clear each position through the ref.
                ChartElementPosition.Assign(src._customPosition, ref _customPosition);
                ChartElementPosition.Assign(src._innerPlotPosition, ref _innerPlotPosition);
                _equallySizedAxesFont = src._equallySizedAxesFont;
            }
        }

        /// <summary>
        /// Gets/Sets the Hidden.
        /// </summary>
        public RdlBool Hidden
        {
            get { return _hidden; }
            set { _hidden = value == null ? DefaultHidden : value; }
        }

        /// <summary>
        /// Gets the CategoryAxes.
        /// </summary>
        public ChartAxes CategoryAxes
        {
            get { return _categoryAxes; }
        }

        /// <summary>
        /// Gets the ValueAxes.
        /// </summary>
        public ChartAxes ValueAxes
        {
            get { return _valueAxes; }
        }

        /// <summary>
        /// Gets the ThreeDProperties.
        /// </summary>
        public ChartThreeDProperties ThreeDProperties
        {
            get { return _threeDProperties; }
        }

        /// <summary>
        /// Gets the Style.
        /// </summary>
        public Style Style
        {
            get { return _style; }
        }

        /// <summary>
        ///  Gets the AlignmentOrientation
        /// </summary>
        public RdlEnum<ChartAlignOrientation> AlignOrientation
        {
            // Read-only, so orientation changes only through deserialization or AssignFrom.
            get { return _alignOrientation; }
        }

        /// <summary>
        /// Gets the AlignType.
        /// </summary>
        public ChartAlignType AlignType
        {
            get { return _alignType; }
        }

        /// <summary>
        /// Gets/Sets the AlignWithChartArea.
        /// </summary>
        public string AlignWithChartArea
        {
            get { return _alignWithChartArea; }
            set { _alignWithChartArea = value; }
        }

        /// <summary>
        /// Gets/Sets the CustomPosition.
        /// </summary>
		public ChartElementPosition CustomPosition
        {
            get { return _customPosition; }
            set { _customPosition = value; }
        }

        /// <summary>
        /// Gets/Sets the InnerPlotPosition.
        /// </summary>
		public ChartElementPosition InnerPlotPosition
        {
            get { return _innerPlotPosition; }
            set { _innerPlotPosition = value; }
        }

        /// <summary>
        /// Gets and sets the EquallySizedAxesFont boolean.
        /// </summary>
		public RdlBool EquallySizedAxesFont
        {
            get { return _equallySizedAxesFont; }
            // Unlike the other Rdl-typed setters, null is stored as given here rather than
            // replaced by the default.
            set { _equallySizedAxesFont = value; }
        }
        #endregion

        #region ** ICollectionOwner
		/// <summary>
		/// The owner callbacks intentionally react to no insert, remove, set or clear on the axis
		/// collections.
		/// </summary>
		void C1.FenleVel.ICollectionOwner.OnClear(object a)
		{
		}

		void C1.FenleVel.ICollectionOwner.OnClearComplete(object a)
		{
		}

		void C1.FenleVel.ICollectionOwner.OnInsert(object a, int b, object c)
		{
		}

		void C1.FenleVel.ICollectionOwner.OnInsertComplete(object a, int b, object c)
		{
		}

		void C1.FenleVel.ICollectionOwner.OnRemove(object a, int b, object c)
		{
		}

		void C1.FenleVel.ICollectionOwner.OnRemoveComplete(object a, int b, object c)
		{
		}

		void C1.FenleVel.ICollectionOwner.OnSet(object a, int b, object c, object d)
		{
		}

		void C1.FenleVel.ICollectionOwner.OnSetComplete(object a, int b, object c, object d)
		{
		}

		#endregion
		#region **IScriptHostOwner

		private ChartAreaHostBase _host;

		Type IScriptHostOwner.HostType
		{
			get { return typeof(ChartAreaHostBase); }
		}

		void IScriptHostOwner.SetHost(ExpressionHostBase host)
		{
			// The cast fails with InvalidCastException for a host of another type than
			// ChartAreaHostBase.
			_host = (ChartAreaHostBase)host;
		}

		IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
		{
			// Slot count is the five fixed children plus one per category axis and one per value
			// axis; with 2 category and 1 value axis the array holds 8 entries. The fixed five
			// come first, then category axes, then value axes, so a host walk sees them in that
			// order.
			var ret = new IScriptHostOwner[5 + _categoryAxes.Count + _valueAxes.Count];
			int index = 0;
			ret[index++] = _threeDProperties;
			ret[index++] = _style;
			ret[index++] = _alignType;
			// _customPosition and _innerPlotPosition are null until assigned, so the returned
			// array can hold null entries; callers walking children must tolerate them.
			ret[index++] = _customPosition;
			ret[index++] = _innerPlotPosition;
			for (int i = 0; i < _categoryAxes.Count; i++)
			{
				ret[index++] = _categoryAxes[i];
			}
			for (int i = 0; i < _valueAxes.Count; i++)
			{
				ret[index++] = _valueAxes[i];
			}
			return ret;
		}
		#endregion

		#region IStyleOwner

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
            // The background colours default to Empty here, whereas legends and legend titles
            // default to Transparent.
            get { return RdlColor.Predefined.Empty; }
        }

        RdlColor IStyleOwner.DefBackgroundGradientEndColor
        {
            get { return RdlColor.Predefined.Empty; }
        }

        #endregion
    }

    /// <summary>
    /// Collection of ChartArea items, reachable by index or by name.
    /// </summary>
    [C1ClassSerialization(true)]
    public class ChartAreas : C1.FenleVel.NamedCollection
    {
        #region Public

        public ChartAreas(C1.FenleVel.ICollectionOwner owner)
            : base(owner)
        {
        }

        #endregion

        #region Internal Functions
        internal bool ShouldSerialize()
        {
            // An empty collection writes no element.
            return Count > 0;
        }
        #endregion

        #region IScriptHostOwner

        /// <summary>
        /// Adds each area in collection order for expression host setup.
        /// </summary>
        internal void AddScriptHostOwners(List<IScriptHostOwner> owners)
        {
            foreach (ChartArea item in this)
            {
                owners.Add(item);
            }
        }

        #endregion

        #region Public
        protected internal override Type GetItemType()
        {
            return typeof(ChartArea);
        }

        /// <summary>
        /// Gets/Sets item at specified index.
        /// </summary>
        public new ChartArea this[int index]
        {
            get { return (ChartArea)GetByIndex(index); }
            set { SetByIndex(index, value); }
        }

        /// <summary>
        /// Gets item with specified name.
        /// </summary>
        public new ChartArea this[string name]
        {
            // Lookup is by item name; the result is cast to ChartArea and may be null when no area
            // has that name, depending on FindByName.
            get { return (ChartArea)FindByName(name); }
        }
        #endregion
    }
}
