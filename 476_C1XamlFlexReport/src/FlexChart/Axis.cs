using System;
using System.ComponentModel;
using DorviRo;
#if WINFORMS
using C1.Win.BeldaTor.Serialization;
using C1.Win.BeldaTor;
// the document chart's axis (CopyTo)
using DocumentChart = C1.Win.BeldaTor.FlexChart;
#else
using C1.Xaml.Document.Serialization;
using C1.Xaml.FlexChart;
using C1.Xaml.Document;
using Utils = C1.Xaml.Document.Utils;
using DocumentChart = C1.Xaml.Document.FlexChart;
#endif

#if WINFORMS
namespace C1.Win.FlexReport.FlexChart
#else
namespace C1.Xaml.FlexReport.FlexChart
#endif
{
    /// <summary>
    /// Represents an axis of a chart field.
    /// </summary>
    public class Axis : ChartObject, IStyleOwner
    {
        #region Default values

        /// <summary>
        /// NaN means the value is not set. The NaN defaults apply to origin, range, units and log
        /// base. These constants feed only the DefaultValue attributes; the serializer and Reset
        /// repeat the same values literally, so a change here must be made there too.
        /// </summary>
        private const double c_DefOrigin = Double.NaN;
        private const double c_DefMin = Double.NaN;
        private const double c_DefMax = Double.NaN;
        private const double c_DefMajorUnit = Double.NaN;
        private const double c_DefMinorUnit = Double.NaN;
        private const double c_DefLogBase = Double.NaN;
        private const double c_DefLabelAngle = 0;
        private const bool c_DefReversed = false;
        private const bool c_DefLabels = true;
        private const bool c_DefMinorGrid = false;
        private const AxisLabelAlignment c_DefLabelAlignment = AxisLabelAlignment.Center;
        private const TickMark c_DefMinorTickMarks = TickMark.None;
        private const OverlappingLabels c_DefOverlappingLabels = OverlappingLabels.Auto;

        #endregion

        #region Data members

        private double _origin = Double.NaN;
        private double _min = Double.NaN;
        private double _max = Double.NaN;
        private double _majorUnit = Double.NaN;
        private double _minorUnit = Double.NaN;
        private double _logBase = Double.NaN;
        private double _labelAngle;
        private bool _reversed;
        private bool _axisLine;
        private bool _labels = true;
        private bool _majorGrid;
        private bool _minorGrid;
        private string _format;
        private string _title;
        private AxisLabelAlignment _labelAlignment;
        private TickMark _majorTickMarks;
        private TickMark _minorTickMarks;
        private Position _position;
        private OverlappingLabels _overlappingLabels;
        private ChartStyle _style;
        private ChartStyle _majorGridStyle;
        private ChartStyle _minorGridStyle;
        private ChartStyle _titleStyle;
        /// <summary>
        /// One table instance serves every Axis. Its delegates receive the target axis as a
        /// parameter and keep no per-instance state.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        #endregion

        #region Ctors

        /// <summary>
        /// The virtual GetDef methods are called here, before any derived constructor body runs. An
        /// override must therefore return a constant and must not read fields that a derived class
        /// sets in its own constructor.
        /// </summary>
        internal Axis(FlexChartField owner)
        {
            Owner = owner;
            _axisLine = GetDefAxisLine();
            _majorTickMarks = GetDefMajorTickMarks();
            _position = GetDefPosition();
            _majorGrid = GetDefMajorGrid();
            // Each of the four styles is its own instance built from the owner's font. Editing
            // one, such as the title style, never changes the axis, major grid or minor grid
            // style. With a null owner (a clone from CreateSame) they get no parent font.
            var font = owner == null ? null : owner.Font;
            _style = new ChartStyle(this, font);
            _majorGridStyle = new ChartStyle(this, font);
            _minorGridStyle = new ChartStyle(this, font);
            _titleStyle = new ChartStyle(this, font);
        }

        #endregion

        #region Serialization-related methods

        #region Default values

        #region Defaults

        /// <summary>
        /// Null and empty both count as the default. An axis whose title was set to an empty string
        /// is treated as unchanged and will load back with a null title.
        /// </summary>
        internal bool ShouldSerializeFormat() { return !String.IsNullOrEmpty(_format); }
        internal void ResetFormat() { _format = null; }

        internal bool ShouldSerializeTitle() { return !String.IsNullOrEmpty(_title); }
        internal void ResetTitle() { _title = null; }

        /// <summary>
        /// The style decides for itself whether it holds non-default data. This axis only forwards
        /// the question and the reset.
        /// </summary>
        internal bool ShouldSerializeStyle() { return _style.ShouldSerialize(); }
        internal void ResetStyle() { _style.Reset(); }

        internal bool ShouldSerializeTitleStyle() { return _titleStyle.ShouldSerialize(); }
        internal void ResetTitleStyle() { _titleStyle.Reset(); }

        internal bool ShouldSerializeMajorGridStyle() { return _majorGridStyle.ShouldSerialize(); }
        internal void ResetMajorGridStyle() { _majorGridStyle.Reset(); }

        internal bool ShouldSerializeMinorGridStyle() { return _minorGridStyle.ShouldSerialize(); }
        internal void ResetMinorGridStyle() { _minorGridStyle.Reset(); }

        #endregion
        #region Virtualized defaults

        /// <summary>
        /// These defaults come from virtual methods rather than constants. A derived axis type can
        /// start with a different position, major grid, major tick marks or axis line, and still
        /// write and reset against its own default.
        /// </summary>
        internal bool ShouldSerializePosition() { return _position != GetDefPosition(); }
        internal void ResetPosition() { _position = GetDefPosition(); }

        internal bool ShouldSerializeMajorGrid() { return _majorGrid != GetDefMajorGrid(); }
        internal void ResetMajorGrid() { _majorGrid = GetDefMajorGrid(); }

        internal bool ShouldSerializeMajorTickMarks() { return _majorTickMarks != GetDefMajorTickMarks(); }
        internal void ResetMajorTickMarks() { _majorTickMarks = GetDefMajorTickMarks(); }

        internal bool ShouldSerializeAxisLine() { return _axisLine != GetDefAxisLine(); }
        internal void ResetAxisLine() { _axisLine = GetDefAxisLine(); }
        #endregion

        /// <summary>
        /// Returns whether the object should be serialized in XAML or not.
        /// </summary>
        /// <returns>True if one or more object's properties are not default, false otherwise.</returns>
        internal bool ShouldSerialize()
        {
            // The double fields use a helper comparison because `==` never matches NaN, the unset
            // marker. A NaN field compared with `==` would always count as changed and always be
            // written. The field list here, the field list in Reset and the defaults in the props
            // table describe one set of defaults. Adding, removing or changing a default in one
            // place without the others makes a saved layout either carry redundant values or lose
            // real ones.
            return
              !Utils.AreDoublesSame(_origin, Double.NaN) ||
              !Utils.AreDoublesSame(_min, Double.NaN) ||
              !Utils.AreDoublesSame(_max, Double.NaN) ||
              !Utils.AreDoublesSame(_majorUnit, Double.NaN) ||
              !Utils.AreDoublesSame(_minorUnit, Double.NaN) ||
              !Utils.AreDoublesSame(_logBase, Double.NaN) ||
              !Utils.AreDoublesSame(_labelAngle, 0) ||
              _reversed ||
              ShouldSerializeAxisLine() ||
              !_labels ||
              ShouldSerializeMajorGrid() ||
              _minorGrid ||
              !String.IsNullOrEmpty(_format) ||
              !String.IsNullOrEmpty(_title) ||
              _labelAlignment != AxisLabelAlignment.Center ||
              ShouldSerializeMajorTickMarks() ||
              _minorTickMarks != TickMark.None ||
              ShouldSerializePosition() ||
              _overlappingLabels != OverlappingLabels.Auto ||
              _style.ShouldSerialize() ||
              _majorGridStyle.ShouldSerialize() ||
              _minorGridStyle.ShouldSerialize() ||
              _titleStyle.ShouldSerialize()
              ;
        }

        /// <summary>
        /// Resets all properties of the object to their default values.
        /// </summary>
        internal void Reset()
        {
            // Every field returns to the value its serialization check treats as default. After
            // Reset, ShouldSerialize returns false for as long as the styles also report default.
            _origin = Double.NaN;
            _min = Double.NaN;
            _max = Double.NaN;
            _majorUnit = Double.NaN;
            _minorUnit = Double.NaN;
            _logBase = Double.NaN;
            _labelAngle = 0;
            _reversed = false;
            // These four fields reset through their own methods so that they take the overridable
            // default rather than a fixed value.
            ResetAxisLine();
            _labels = true;
            ResetMajorGrid();
            _minorGrid = false;
            _format = null;
            _title = null;
            _labelAlignment = AxisLabelAlignment.Center;
            ResetMajorTickMarks();
            _minorTickMarks = TickMark.None;
            ResetPosition();
            _overlappingLabels = OverlappingLabels.Auto;
            // The style objects are reset in place, not replaced, so outside references to them
            // keep working.
            _style.Reset();
            _majorGridStyle.Reset();
            _minorGridStyle.Reset();
            _titleStyle.Reset();
        }

        #endregion

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #region Virtualized defaults

        /// <summary>
        /// Whatever an override returns here is what the constructor assigns, what Reset restores,
        /// and what ShouldSerializeAxisLine compares against. All three stay consistent only while
        /// the method returns the same value on every call.
        /// </summary>
        internal virtual bool GetDefAxisLine()
        {
            return true;
        }
        internal virtual TickMark GetDefMajorTickMarks()
        {
            return TickMark.None;
        }
        internal virtual Position GetDefPosition()
        {
            return Position.Auto;
        }
        internal virtual bool GetDefMajorGrid()
        {
            return false;
        }

        #endregion

        /// <summary>
        /// Copies this object properties to specified object.
        /// </summary>
        /// <param name="dst">The object to copy properties to.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CopyTo(DocumentChart.Axis dst)
        {
            // Every value is copied, including NaN and other defaults. The drawing chart sees
            // "unset" exactly where the report axis has it, rather than keeping whatever it had
            // before.
            dst.Origin = _origin;
            dst.Min = _min;
            dst.Max = _max;
            dst.MajorUnit = _majorUnit;
            dst.MinorUnit = _minorUnit;
            dst.LogBase = _logBase;
            dst.LabelAngle = _labelAngle;
            dst.Reversed = _reversed;
            dst.AxisLine = _axisLine;
            dst.Labels = _labels;
            dst.MajorGrid = _majorGrid;
            dst.MinorGrid = _minorGrid;
            dst.Format = _format;
            dst.Title = _title;
            dst.LabelAlignment = _labelAlignment;
            dst.MajorTickMarks = _majorTickMarks;
            dst.MinorTickMarks = _minorTickMarks;
            dst.Position = _position;
            dst.OverlappingLabels = _overlappingLabels;
            // The destination's own style objects are filled in place. The destination keeps
            // ownership of its styles and this axis keeps its own. Later edits to either side do
            // not reach the other.
            _style.CopyTo(dst.Style);
            _majorGridStyle.CopyTo(dst.MajorGridStyle);
            _minorGridStyle.CopyTo(dst.MinorGridStyle);
            _titleStyle.CopyTo(dst.TitleStyle);
        }

        #region ICloneable and AssigneFrom implementations

        /// <summary>
        /// Creates new instance of the same type and initializes it with data copied from the existing one.
        /// </summary>
        /// <returns>A new instance.</returns>
        public override object CreateSame()
        {
            return new Axis(null);
        }

        /// <summary>
        /// Gets the <see cref="FlexChartFieldBase"/> that owns this axis.
        /// </summary>
        public override FlexChartFieldBase Field
        {
            get
            {
                // The owner is stored as given at construction and cast on each read. The cast
                // yields null when the axis was built without an owner.
                return (FlexChartFieldBase)Owner;
            }
        }

        /// <summary>
        /// Initializes this object properties with the copy of specified object properties values.
        /// </summary>
        /// <param name="source">The source object to copy values from.</param>
        public override void AssignFrom(object source)
        {
            Axis src = source as Axis;
            // A source that is null or not an Axis leaves this object unchanged, with no
            // exception.
            if (src == null)
                return;

            _origin = src._origin;
            _min = src._min;
            _max = src._max;
            _majorUnit = src._majorUnit;
            _minorUnit = src._minorUnit;
            _logBase = src._logBase;
            _labelAngle = src._labelAngle;
            _reversed = src._reversed;
            _axisLine = src._axisLine;
            _labels = src._labels;
            _majorGrid = src._majorGrid;
            _minorGrid = src._minorGrid;
            _format = src._format;
            _title = src._title;
            _labelAlignment = src._labelAlignment;
            _majorTickMarks = src._majorTickMarks;
            _minorTickMarks = src._minorTickMarks;
            _position = src._position;
            _overlappingLabels = src._overlappingLabels;
            // Styles are copied into this axis's existing instances instead of taking the source's
            // references. The two axes never end up sharing a style object, and anything already
            // holding TitleStyle or the other getters keeps seeing the live style.
            _style.AssignFrom(src._style);
            _majorGridStyle.AssignFrom(src._majorGridStyle);
            _minorGridStyle.AssignFrom(src._minorGridStyle);
            _titleStyle.AssignFrom(src._titleStyle);
        }
        #endregion

        #region PropsSerializer

        /// <summary>
        /// The property name constants are the element names stored in saved layouts. Renaming one
        /// stops older layouts from loading that setting.
        /// </summary>
        private class PropsTable : C1PropsTable<Axis>
        {
            private const string c_Origin = "Origin";
            private const string c_Min = "Min";
            private const string c_Max = "Max";
            private const string c_MajorUnit = "MajorUnit";
            private const string c_MinorUnit = "MinorUnit";
            private const string c_LogBase = "LogBase";
            private const string c_LabelAngle = "LabelAngle";
            private const string c_Reversed = "Reversed";
            private const string c_AxisLine = "AxisLine";
            private const string c_Labels = "Labels";
            private const string c_MajorGrid = "MajorGrid";
            private const string c_MinorGrid = "MinorGrid";
            private const string c_Format = "Format";
            private const string c_Title = "Title";
            private const string c_LabelAlignment = "LabelAlignment";
            private const string c_MajorTickMarks = "MajorTickMarks";
            private const string c_MinorTickMarks = "MinorTickMarks";
            private const string c_Position = "Position";
            private const string c_OverlappingLabels = "OverlappingLabels";
            private const string c_Style = "Style";
            private const string c_MajorGridStyle = "MajorGridStyle";
            private const string c_MinorGridStyle = "MinorGridStyle";
            private const string c_TitleStyle = "TitleStyle";

            public PropsTable()
            {
                // Each double is written only when it differs from NaN, and is read back as
                // stored. A layout that omits a property leaves the field at whatever value it
                // held before the read, which is the default for a freshly built axis.
                RegisterProp(c_Origin,
                    new WriteDelegate((w, o) => { w.WriteDouble(c_Origin, o._origin, double.NaN); }),
                    new ReadDelegate((r, o) => { o._origin = r.ReadDouble(); }));
                RegisterProp(c_Min,
                    new WriteDelegate((w, o) => { w.WriteDouble(c_Min, o._min, double.NaN); }),
                    new ReadDelegate((r, o) => { o._min = r.ReadDouble(); }));
                RegisterProp(c_Max,
                    new WriteDelegate((w, o) => { w.WriteDouble(c_Max, o._max, double.NaN); }),
                    new ReadDelegate((r, o) => { o._max = r.ReadDouble(); }));
                RegisterProp(c_MajorUnit,
                    new WriteDelegate((w, o) => { w.WriteDouble(c_MajorUnit, o._majorUnit, double.NaN); }),
                    new ReadDelegate((r, o) => { o._majorUnit = r.ReadDouble(); }));
                RegisterProp(c_MinorUnit,
                    new WriteDelegate((w, o) => { w.WriteDouble(c_MinorUnit, o._minorUnit, double.NaN); }),
                    new ReadDelegate((r, o) => { o._minorUnit = r.ReadDouble(); }));
                RegisterProp(c_LogBase,
                    new WriteDelegate((w, o) => { w.WriteDouble(c_LogBase, o._logBase, double.NaN); }),
                    new ReadDelegate((r, o) => { o._logBase = r.ReadDouble(); }));
                // The label angle defaults to 0 degrees, not NaN. Here, in ShouldSerialize and in
                // Reset, the comparison uses 0.
                RegisterProp(c_LabelAngle,
                    new WriteDelegate((w, o) => { w.WriteDouble(c_LabelAngle, o._labelAngle, 0); }),
                    new ReadDelegate((r, o) => { o._labelAngle = r.ReadDouble(); }));
                RegisterProp(c_Reversed,
                    new WriteDelegate((w, o) => { w.WriteBool(c_Reversed, o._reversed, false); }),
                    new ReadDelegate((r, o) => { o._reversed = r.ReadBool(); }));
                // This property has no default argument in the write call, because its default
                // comes from the overridable GetDefAxisLine. A derived axis with a different
                // default then omits only its own default. If a fixed value were passed instead,
                // the base default would be compared for every subclass.
                RegisterProp(c_AxisLine,
                    new WriteDelegate((w, o) => { if (o.ShouldSerializeAxisLine()) { w.WriteBool(c_AxisLine, o._axisLine); } }),
                    new ReadDelegate((r, o) => { o._axisLine = r.ReadBool(); }));
                RegisterProp(c_Labels,
                    new WriteDelegate((w, o) => { w.WriteBool(c_Labels, o._labels, true); }),
                    new ReadDelegate((r, o) => { o._labels = r.ReadBool(); }));
                RegisterProp(c_MajorGrid,
                    new WriteDelegate((w, o) => { if (o.ShouldSerializeMajorGrid()) { w.WriteBool(c_MajorGrid, o._majorGrid); } }),
                    new ReadDelegate((r, o) => { o._majorGrid = r.ReadBool(); }));
                RegisterProp(c_MinorGrid,
                    new WriteDelegate((w, o) => { w.WriteBool(c_MinorGrid, o._minorGrid, false); }),
                    new ReadDelegate((r, o) => { o._minorGrid = r.ReadBool(); }));
                // Null and empty text are both treated as "no format" and are not written. After a
                // load, a missing Format element leaves the field null, the same state Reset
                // produces.
                RegisterProp(c_Format,
                    new WriteDelegate((w, o) => { w.WriteIfNotNullOrEmpty(c_Format, o._format); }),
                    new ReadDelegate((r, o) => { o._format = r.ReadString(); }));
                RegisterProp(c_Title,
                    new WriteDelegate((w, o) => { w.WriteIfNotNullOrEmpty(c_Title, o._title); }),
                    new ReadDelegate((r, o) => { o._title = r.ReadString(); }));
                RegisterProp(c_LabelAlignment,
                    new WriteDelegate((w, o) => { w.WriteEnum(c_LabelAlignment, o._labelAlignment, AxisLabelAlignment.Center); }),
                    new ReadDelegate((r, o) => { o._labelAlignment = r.ReadEnum<AxisLabelAlignment>(); }));
                RegisterProp(c_MajorTickMarks,
                    new WriteDelegate((w, o) => { if (o.ShouldSerializeMajorTickMarks()) { w.WriteEnum(c_MajorTickMarks, o._majorTickMarks); } }),
                    new ReadDelegate((r, o) => { o._majorTickMarks = r.ReadEnum<TickMark>(); }));
                RegisterProp(c_MinorTickMarks,
                    new WriteDelegate((w, o) => { w.WriteEnum(c_MinorTickMarks, o._minorTickMarks, TickMark.None); }),
                    new ReadDelegate((r, o) => { o._minorTickMarks = r.ReadEnum<TickMark>(); }));
                RegisterProp(c_Position,
                    new WriteDelegate((w, o) => { if (o.ShouldSerializePosition()) { w.WriteEnum(c_Position, o._position); } }),
                    new ReadDelegate((r, o) => { o._position = r.ReadEnum<Position>(); }));
                RegisterProp(c_OverlappingLabels,
                    new WriteDelegate((w, o) => { w.WriteEnum(c_OverlappingLabels, o._overlappingLabels, OverlappingLabels.Auto); }),
                    new ReadDelegate((r, o) => { o._overlappingLabels = r.ReadEnum<OverlappingLabels>(); }));
                // The read side fills the style that already exists on this axis instead of
                // creating one. References handed out by the style getters stay valid across a
                // load. The write side emits the element only when the style differs from its
                // defaults.
                RegisterProp(c_Style,
                    new WriteDelegate((w, o) => { if (o._style.ShouldSerialize()) { w.WriteObject(c_Style, o._style); } }),
                    new ReadDelegate((r, o) => { r.ReadObject(o._style); }));
                RegisterProp(c_MajorGridStyle,
                    new WriteDelegate((w, o) => { if (o._majorGridStyle.ShouldSerialize()) { w.WriteObject(c_MajorGridStyle, o._majorGridStyle); } }),
                    new ReadDelegate((r, o) => { r.ReadObject(o._majorGridStyle); }));
                RegisterProp(c_MinorGridStyle,
                    new WriteDelegate((w, o) => { if (o._minorGridStyle.ShouldSerialize()) { w.WriteObject(c_MinorGridStyle, o._minorGridStyle); } }),
                    new ReadDelegate((r, o) => { r.ReadObject(o._minorGridStyle); }));
                RegisterProp(c_TitleStyle,
                    new WriteDelegate((w, o) => { if (o._titleStyle.ShouldSerialize()) { w.WriteObject(c_TitleStyle, o._titleStyle); } }),
                    new ReadDelegate((r, o) => { r.ReadObject(o._titleStyle); }));
            }
        }

        #endregion

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets position of the axis.
        /// </summary>
        public Position Position
        {
            get { return _position; }
            set
            {
                // Assigning the current value raises no change notification. Only real changes
                // reach listeners.
                if (_position == value)
                    return;
                _position = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value determining where the axis crosses the other axis.
        /// </summary>
        [DefaultValue(c_DefOrigin)]
        public double Origin
        {
            get { return _origin; }
            set
            {
                if (_origin == value)
                    return;
                _origin = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value determining whether to reverse the order of
        /// the values shown on the axis.
        /// </summary>
        [DefaultValue(c_DefReversed)]
        public bool Reversed
        {
            get { return _reversed; }
            set
            {
                if (_reversed == value)
                    return;
                _reversed = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the tick labels should be
        /// displayed.
        /// </summary>
        [DefaultValue(c_DefLabels)]
        public bool Labels
        {
            get { return _labels; }
            set
            {
                if (_labels == value)
                    return;
                _labels = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the angle (in degrees) of the axis labels.
        /// </summary>
        [DefaultValue(c_DefLabelAngle)]
        public double LabelAngle
        {
            get { return _labelAngle; }
            set
            {
                // An equal angle is ignored. Angles are kept as given, with no wrapping into a
                // range, so 360 and 0 are different values here.
                if (_labelAngle == value)
                    return;
                _labelAngle = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the format to be used to display the axis labels.
        /// </summary>
        /// <remarks>
        /// For information about how to create the format strings, see the 
        /// <see cref="System.String.Format" /> and <see cref="System.DateTime.ToString" /> 
        /// methods.
        /// </remarks>
        public string Format
        {
            get { return _format; }
            set
            {
                // String comparison here is by value, so assigning an equal string raises no
                // notification.
                if (_format == value)
                    return;
                _format = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the title of the axis.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                if (_title == value)
                    return;
                _title = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the style of the axis title.
        /// </summary>
        public ChartStyle TitleStyle
        {
            // Only a getter is offered. Callers change the title style by editing this instance,
            // which also keeps the serializer and CopyTo working on the same object.
            get { return _titleStyle; }
        }

        /// <summary>
        /// Gets or sets a value indicating where to draw the axis major tick marks.
        /// </summary>
        public TickMark MajorTickMarks
        {
            get { return _majorTickMarks; }
            set
            {
                if (_majorTickMarks == value)
                    return;
                _majorTickMarks = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets whether the major grid lines are displayed on the axis.
        /// </summary>
        public bool MajorGrid
        {
            get { return _majorGrid; }
            set
            {
                if (_majorGrid == value)
                    return;
                _majorGrid = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the style of the major grid lines.
        /// </summary>
        public ChartStyle MajorGridStyle
        {
            get { return _majorGridStyle; }
        }

        /// <summary>
        /// Gets or sets the value that determines where the axis major
        /// unit marks should appear.
        /// </summary>
        [DefaultValue(c_DefMajorUnit)]
        public double MajorUnit
        {
            get { return _majorUnit; }
            set
            {
                if (_majorUnit == value)
                    return;
                _majorUnit = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating where to draw the axis minor tick marks.
        /// </summary>
        [DefaultValue(TickMark.None)]
        public TickMark MinorTickMarks
        {
            get { return _minorTickMarks; }
            set
            {
                if (_minorTickMarks == value)
                    return;
                _minorTickMarks = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets whether the minor grid lines are displayed on the axis.
        /// </summary>
        [DefaultValue(c_DefMinorGrid)]
        public bool MinorGrid
        {
            get { return _minorGrid; }
            set
            {
                if (_minorGrid == value)
                    return;
                _minorGrid = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the style of the minor grid lines.
        /// </summary>
        public ChartStyle MinorGridStyle
        {
            get { return _minorGridStyle; }
        }

        /// <summary>
        /// Gets or sets the value that determines where the axis minor
        /// unit marks should appear.
        /// </summary>
        [DefaultValue(c_DefMinorUnit)]
        public double MinorUnit
        {
            get { return _minorUnit; }
            set
            {
                if (_minorUnit == value)
                    return;
                _minorUnit = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets the logarithmic base.
        /// </summary>
        [DefaultValue(c_DefLogBase)]
        public double LogBase
        {
            get { return _logBase; }
            set
            {
                // Any double is stored as given. NaN is the value that leaves the log base unset
                // and out of saved layouts.
                if (_logBase == value)
                    return;
                _logBase = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the axis line will be drawn.
        /// </summary>
        public bool AxisLine
        {
            get { return _axisLine; }
            set
            {
                if (_axisLine == value)
                    return;
                _axisLine = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the alignment of the axis labels.
        /// </summary>
        [DefaultValue(c_DefLabelAlignment)]
        public AxisLabelAlignment LabelAlignment
        {
            get { return _labelAlignment; }
            set
            {
                if (_labelAlignment == value)
                    return;
                _labelAlignment = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the minimum value of the axis.
        /// </summary>
        [DefaultValue(c_DefMin)]
        public double Min
        {
            get { return _min; }
            set
            {
                // Min and Max are set independently and are not checked against each other. A Min
                // greater than Max is stored and copied to the chart unchanged.
                if (_min == value)
                    return;
                _min = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the maximum value of the axis.
        /// </summary>
        [DefaultValue(c_DefMax)]
        public double Max
        {
            get { return _max; }
            set
            {
                if (_max == value)
                    return;
                _max = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the style of the axis.
        /// </summary>
        public ChartStyle Style
        {
            get { return _style; }
        }

        /// <summary>
        /// Gets or sets a value determining how to display the overlapping labels on the axes.
        /// </summary>
        [DefaultValue(c_DefOverlappingLabels)]
        public OverlappingLabels OverlappingLabels
        {
            get { return _overlappingLabels; }
            set
            {
                if (_overlappingLabels == value)
                    return;
                _overlappingLabels = value;
                OnPropertyChanged();
            }
        }

        #endregion
    }
}
