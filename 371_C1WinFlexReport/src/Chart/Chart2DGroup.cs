/*
 * Holds the settings of one group of 2D chart series. These include scalar options such as chart
 * type, stacking, 100% mode, 3D, visibility and outline, plus nine settings objects (data, pie,
 * bar, polar, radar, bubble, hilo, gantt, histogram) that Init creates once. Each scalar setter
 * ignores an equal value and otherwise stores it and raises OnPropertyChanged with its name. Init
 * re-raises each sub-object's changes under that sub-object's name. IsDefault, the ShouldSerialize
 * methods and the shared PropsTable decide what is persisted, and AssignFrom copies fields and
 * sub-objects directly without raising notifications.
 */
using System.Drawing;
using System.ComponentModel;
using C1.Win.BeldaTor.Serialization;
using C1.Win.Localization;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Allows you to stack chart data (see <see cref="Stacked"/>).
    /// </summary>
    public class Chart2DGroup : ChartObject
    {
        /// <summary>
        /// Set only by the constructor and exposed through the internal Name getter, which has no
        /// setter.
        /// </summary>
        private string _name;
        /// <summary>
        /// Owning collection, set by the constructor. Init reaches the chart through it, and the
        /// ChartType setter compares this group with its Group0.
        /// </summary>
        private Chart2DGroups _groups;

        /// <summary>
        /// Gets Chart2DGroups of current group.
        /// </summary>
        internal Chart2DGroups Groups
        {
            // No setter, so the owner stays fixed for the group's lifetime.
            get { return _groups; }
        }

        /// <summary>
        /// Identifier handed in by the creating collection; it cannot be changed after
        /// construction.
        /// </summary>
        internal string Name
        {
            get { return _name; }
        }

        #region Attributes

        #region ChartType

        /// <summary>
        /// Specifies the type of chart to display.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DGroup.ChartType", "The type of chart to display.")]
        [DefaultValue(Chart2DType.XYPlot)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart2DType ChartType
        {
            get { return _chartType; }
            set
            {
                // This early return keeps a repeated assignment of the same type from raising a
                // notification or re-running the axis adjustment below.
                if (_chartType == value)
                    return;
                _chartType = value;
                // The axis adjustment applies only to the first group of the owning collection;
                // for any other group the type is just stored and announced. The null test skips
                // the adjustment for a group that has no owner.
                if (_groups != null && this == _groups.Group0)
                {
                    // Polar and Radar are excluded, so switching the first group to either leaves
                    // the axes untouched. Any other type, for example Bar, makes AxisX, AxisY and
                    // AxisY2 each run AdjustCartesianCompass.
                    if (_chartType != Chart2DType.Polar && _chartType != Chart2DType.Radar)
                    {
                        // The area comes from the owning chart, so the three axes adjusted here
                        // belong to the chart and not to this group alone.
                        Chart2DArea area = _groups.Chart.ChartArea2D;
                        area.AxisX.AdjustCartesianCompass();
                        area.AxisY.AdjustCartesianCompass();
                        area.AxisY2.AdjustCartesianCompass();
                    }
                }
                // Raised after the axes have been adjusted, so handlers observe the new type and
                // the adjusted axes together.
                OnPropertyChanged(c_ChartType);
            }
        }

        /// <summary>
        /// The same string is the name passed to OnPropertyChanged and the name the PropsTable
        /// writer uses for this value, so changing it changes the persisted name as well.
        /// </summary>
        private const string c_ChartType = "ChartType";

        private const Chart2DType c_DefChartType = Chart2DType.XYPlot;

        /// <summary>
        /// No initialiser here, so a new group starts with the enum's zero value.
        /// </summary>
        private Chart2DType _chartType;

        #endregion

        #region WizardProps

        /// <summary>
        /// Reserved for internal use.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal ChartWizardProps WizardProps
        {
            // Plain get and set with no equality check and no change notification; the value may
            // be null.
            get { return _wizardProps; }
            set { _wizardProps = value; }
        }

        /// <summary>
        /// Found by the designer through its name. Wizard settings are persisted only when present
        /// and not at their defaults, so a null value is never serialized.
        /// </summary>
        private bool ShouldSerializeWizardProps()
        {
            return _wizardProps != null && !_wizardProps.IsDefault;
        }

        private const string c_WizardProps = "WizardProps";

        /// <summary>
        /// Null until assigned through WizardProps, since nothing in this class creates it.
        /// IsDefault does not look at it.
        /// </summary>
        private ChartWizardProps _wizardProps;

        #endregion

        #region AxisXType

        /// <summary>
        /// Gets or sets the data type for AxisX.
        /// Default is Auto.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DGroup.AxisXType", "The data type for AxisX.")]
        [DefaultValue(ChartAxisType.Auto)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartAxisType AxisXType
        {
            get { return _axisXType; }
            set
            {
                // Same pattern as the other scalar setters: an equal value returns before anything
                // is stored or announced.
                if (_axisXType == value)
                    return;
                _axisXType = value;
                OnPropertyChanged(c_AxisXType);
            }
        }

        private const string c_AxisXType = "AxisXType";

        private const ChartAxisType c_DefAxisXType = ChartAxisType.Auto;

        /// <summary>
        /// Starts at the enum's zero value; IsDefault and the writer treat Auto as the default.
        /// </summary>
        private ChartAxisType _axisXType;

        #endregion

        #region Is100Percent

        /// <summary>
        /// Gets or sets a value that specifies whether
        /// the stacked chart is 100% chart. Applies
        /// only to line, bar and area charts.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DGroup.Is100Percent", "Specifies whether the stacked chart is 100% chart. Applies only to line, bar and area charts.")]
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Is100Percent
        {
            get { return _is100Percent; }
            set
            {
                // Equal values return early, so toggling to the current state raises no
                // notification.
                if (_is100Percent == value)
                    return;
                _is100Percent = value;
                OnPropertyChanged(c_Is100Percent);
            }
        }

        private const string c_Is100Percent = "Is100Percent";

        private const bool c_DefIs100Percent = false;

        /// <summary>
        /// Left at the language default of false, which is the default that IsDefault and the
        /// PropsTable writer expect.
        /// </summary>
        private bool _is100Percent;

        #endregion

        #region LegendReversed

        /// <summary>
        /// Gets or sets a value that specifies whether the order in which the
        /// series entries of each Chart2DGroup appear in the legend is reversed.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DGroup.LegendReversed", "Specifies whether the order in which the series entries of each Chart2DGroup appear in the legend is reversed.")]
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool LegendReversed
        {
            get { return _legendReversed; }
            set
            {
                // Same early-return pattern as the other boolean settings.
                if (_legendReversed == value)
                    return;
                _legendReversed = value;
                OnPropertyChanged(c_LegendReversed);
            }
        }

        private const string c_LegendReversed = "LegendReversed";

        private const bool c_DefLegendReversed = false;

        /// <summary>
        /// Starts false, matching the DefaultValue attribute and the value IsDefault requires.
        /// </summary>
        private bool _legendReversed;

        #endregion

        #region OutlineColor

        /// <summary>
        /// Gets or sets the color used to draw figure outlines. 
        /// Set this to transparent to use the default 
        /// Chart2DPlotArea ForeColor.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DGroup.OutlineColor", "Color used to draw figure outlines. Set this to transparent to use the default Chart2DPlotArea ForeColor.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color OutlineColor
        {
            get { return _outlineColor; }
            set
            {
                // Equality is decided by C1Colors.AreColorsEqual rather than by Color's ==
                // operator. The setter, ShouldSerializeOutlineColor and IsDefault all rely on this
                // same comparison.
                if (C1.Win.Interop.C1Colors.AreColorsEqual(_outlineColor, value))
                    return;
                _outlineColor = value;
                OnPropertyChanged(c_OutlineColor);
            }
        }

        /// <summary>
        /// Static readonly rather than const because a Color struct cannot be a compile-time
        /// constant. For the same reason the property has no DefaultValue attribute and relies on
        /// the ShouldSerialize and Reset pair below.
        /// </summary>
        private static readonly Color c_DefOutlineColor = C1.Win.Interop.C1Colors.Transparent;
        
        /// <summary>
        /// Found by the designer through its name. It returns true whenever the color differs from
        /// the transparent default, and IsDefault reuses it for the outline test.
        /// </summary>
        private bool ShouldSerializeOutlineColor()
        {
            return !C1.Win.Interop.C1Colors.AreColorsEqual(_outlineColor, c_DefOutlineColor);
        }

        /// <summary>
        /// Goes through the property setter, so a reset raises the OutlineColor notification unless
        /// the color already equals the default.
        /// </summary>
        private void ResetOutlineColor()
        {
            OutlineColor = c_DefOutlineColor;
        }

        private const string c_OutlineColor = "OutlineColor";

        /// <summary>
        /// Initialised to the default so that a new group reports nothing to serialize for its
        /// outline.
        /// </summary>
        private Color _outlineColor = c_DefOutlineColor;

        #endregion

        #region ShowOutline

        /// <summary>
        /// Gets or sets a value that specifies whether figures drawn should be outlined
        /// in the Chart2DPlotArea ForeColor.  Such figures include Bars, Pies, Areas, etc.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DGroup.ShowOutline", "Specifies whether figures drawn should be outlined in the Chart2DPlotArea ForeColor. Such figures include Bars, Pies, Areas, etc.")]
        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool ShowOutline
        {
            get { return _showOutline; }
            set
            {
                // Equal values return early, so no notification fires when nothing changes.
                if (_showOutline == value)
                    return;
                _showOutline = value;
                OnPropertyChanged(c_ShowOutline);
            }
        }

        private const string c_ShowOutline = "ShowOutline";

        private const bool c_DefShowOutline = true;

        /// <summary>
        /// Explicitly true to match DefaultValue(true), because the language default for a bool
        /// would be false.
        /// </summary>
        private bool _showOutline = true;

        #endregion

        #region Stacked

        /// <summary>
        /// Gets or sets a value that specifies whether the
        /// chart should stack the data (for appropriate chart
        /// types).
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DGroup.Stacked", "Specifies whether the chart should stack the data (for appropriate chart types).")]
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Stacked
        {
            get { return _stacked; }
            set
            {
                // Same early-return pattern as the other boolean settings.
                if (_stacked == value)
                    return;
                _stacked = value;
                OnPropertyChanged(c_Stacked);
            }
        }

        private const string c_Stacked = "Stacked";

        private const bool c_DefStacked = false;

        /// <summary>
        /// Starts false, which IsDefault treats as the default.
        /// </summary>
        private bool _stacked;

        #endregion

        #region Use3D

        /// <summary>
        /// Gets or sets a value that specifies whether 
        /// 3D effects are used for charting the data in
        /// the Chart2DGroup.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DGroup.Use3D", "Specifies whether 3D effects are used for charting the data in the Chart2DGroup.")]
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Use3D
        {
            get { return _use3D; }
            set
            {
                // Equal values return early, so no notification fires when nothing changes.
                if (_use3D == value)
                    return;
                _use3D = value;
                OnPropertyChanged(c_Use3D);
            }
        }

        private const string c_Use3D = "Use3D";

        private const bool c_DefUse3D = false;

        /// <summary>
        /// Starts false, matching the DefaultValue attribute.
        /// </summary>
        private bool _use3D;

        #endregion

        #region Visible

        /// <summary>
        /// Gets or sets a value that specifies whether
        /// Chart2DGroup is visible.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DGroup.Visible", "Specifies whether Chart2DGroup is visible.")]
        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                // Equal values return early, so no notification fires when nothing changes.
                if (_visible == value)
                    return;
                _visible = value;
                OnPropertyChanged(c_Visible);
            }
        }

        private const string c_Visible = "Visible";

        private const bool c_DefVisible = true;

        /// <summary>
        /// Explicitly true, like _showOutline, so a newly constructed group is visible and still
        /// counts as default.
        /// </summary>
        private bool _visible = true;

        #endregion

        #endregion

        #region Sub-objects

        #region ChartData

        /// <summary>
        /// Gets the Chart2DData object containing the numerical
        /// series to be charted and display information for each
        /// series.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DGroup.ChartData", "The Chart2DData object containing the numerical series to be charted and display information for each series.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart2DData ChartData
        {
            // Getter only. The instance is created in Init, and later changes arrive through
            // AssignFrom or deserialization into that same object, so references that callers hold
            // stay valid.
            get { return _chartData; }
        }

        /// <summary>
        /// Found by the designer through its name, and also called by the ChartData writer in
        /// PropsTable.
        /// </summary>
        private bool ShouldSerializeChartData()
        {
            // Relies on Init having run, after which _chartData is never null.
            return !_chartData.IsDefault;
        }

        private const string c_ChartData = "ChartData";

        /// <summary>
        /// Created in Init with both the chart and this group; its changes are forwarded under the
        /// name ChartData.
        /// </summary>
        private Chart2DData _chartData;
        #endregion

        #region Pie

        /// <summary>
        /// Accesses charting Pie properties.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DGroup.Pie", "Properties specific to Pie charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartPie Pie
        {
            get { return _pie; }
        }

        /// <summary>
        /// Persists the pie settings only when they differ from their defaults. Both the designer
        /// and the Pie writer in PropsTable use this test.
        /// </summary>
        private bool ShouldSerializePie()
        {
            return !_pie.IsDefault;
        }

        private const string c_Pie = "Pie";

        /// <summary>
        /// Created in Init with this group as owner and never replaced afterwards.
        /// </summary>
        private ChartPie _pie;

        #endregion

        #region Bar

        /// <summary>
        /// Accesses charting Bar properties.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DGroup.Bar", "Properties specific to Bar charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartBar Bar
        {
            get { return _bar; }
        }

        /// <summary>
        /// Same test as for the other sub-objects: only non-default bar settings are written.
        /// </summary>
        private bool ShouldSerializeBar()
        {
            return !_bar.IsDefault;
        }

        private const string c_Bar = "Bar";

        private ChartBar _bar;
        #endregion

        #region Polar
        /// <summary>
        /// Accesses charting Polar properties.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DGroup.Polar", "Properties specific to Polar charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartPolar Polar
        {
            get { return _polar; }
        }

        /// <summary>
        /// Also called by the Polar writer, so a default polar object is neither shown as modified
        /// nor written out.
        /// </summary>
        private bool ShouldSerializePolar()
        {
            return !_polar.IsDefault;
        }

        private const string c_Polar = "Polar";
        private ChartPolar _polar;
        #endregion

        #region Radar

        /// <summary>
        /// Accesses charting Radar properties.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DGroup.Radar", "Properties specific to Radar charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartRadar Radar
        {
            get { return _radar; }
        }

        private bool ShouldSerializeRadar()
        {
            // The same non-default test, used for radar settings.
            return !_radar.IsDefault;
        }

        private const string c_Radar = "Radar";

        private ChartRadar _radar;
        #endregion

        #region Bubble

        /// <summary>
        /// Accesses charting Bubble properties.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DGroup.Bubble", "Properties properties specific to Bubble charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartBubble Bubble
        {
            get { return _bubble; }
        }

        private bool ShouldSerializeBubble()
        {
            // The same non-default test, used for bubble settings.
            return !_bubble.IsDefault;
        }

        private const string c_Bubble = "Bubble";

        private ChartBubble _bubble;
        #endregion

        #region Hilo

        /// <summary>
        /// Accesses charting Hilo properties.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DGroup.Hilo", "Properties specific to Hi-Lo chart types, including Hi-Lo, Hi-Lo-Open-Close and Candle charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartHilo Hilo
        {
            get { return _hilo; }
        }

        private bool ShouldSerializeHilo()
        {
            // The same non-default test, used for hilo settings.
            return !_hilo.IsDefault;
        }

        private const string c_Hilo = "Hilo";

        private ChartHilo _hilo;
        #endregion

        #region Gantt
        /// <summary>
        /// Accesses charting gantt properties.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DGroup.Gantt", "Properties specific to Gantt charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartGantt Gantt
        {
            get { return _gantt; }
        }

        private bool ShouldSerializeGantt()
        {
            // The same non-default test, used for gantt settings.
            return !_gantt.IsDefault;
        }

        private const string c_Gantt = "Gantt";

        private ChartGantt _gantt;
        #endregion

        #region Histogram

        /// <summary>
        /// Accesses charting histogram attributes.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DGroup.Histogram", "Properties specific to Histogram charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartHistogram Histogram
        {
            get { return _histogram; }
        }

        private bool ShouldSerializeHistogram()
        {
            // The same non-default test, used for histogram settings.
            return !_histogram.IsDefault;
        }

        private const string c_Histogram = "Histogram";

        /// <summary>
        /// Like the other sub-objects, created in Init with this group as owner and never
        /// reassigned.
        /// </summary>
        private ChartHistogram _histogram;

        #endregion

        #endregion

        #region Construction and initialization

        // invokes from Chart2DGroups
        internal Chart2DGroup(Chart2DGroups groups, string name)
        {
            // _groups must be set before Init runs, because Init reads _groups.Chart to build the
            // data object.
            _groups = groups;
            _name = name;

            // Init creates every sub-object, so none of them is null once the constructor returns.
            Init();
        }

        private void Init()
        {
            // Only the data object receives the chart; the per-type settings objects receive just
            // this group.
            _chartData = new Chart2DData(_groups.Chart, this);
            _pie = new ChartPie(this);
            _bar = new ChartBar(this);
            _polar = new ChartPolar(this);
            _radar = new ChartRadar(this);
            _bubble = new ChartBubble(this);
            _hilo = new ChartHilo(this);
            _gantt = new ChartGantt(this);
            _histogram = new ChartHistogram(this);

            // Each handler ignores the sender and the arguments and re-raises with the
            // sub-object's name. For example, a change inside Pie surfaces on the group as a
            // change of Pie.
            _chartData.PropertyChanged += (s, e) => OnPropertyChanged(c_ChartData);
            _pie.PropertyChanged += (s, e) => OnPropertyChanged(c_Pie);
            _bar.PropertyChanged += (s, e) => OnPropertyChanged(c_Bar);
            _polar.PropertyChanged += (s, e) => OnPropertyChanged(c_Polar);
            _radar.PropertyChanged += (s, e) => OnPropertyChanged(c_Radar);
            _bubble.PropertyChanged += (s, e) => OnPropertyChanged(c_Bubble);
            _hilo.PropertyChanged += (s, e) => OnPropertyChanged(c_Hilo);
            _gantt.PropertyChanged += (s, e) => OnPropertyChanged(c_Gantt);
            _histogram.PropertyChanged += (s, e) => OnPropertyChanged(c_Histogram);
        }

        #endregion

        #region ** serialization

        /// <summary>
        /// True only when the base part and every setting sit at their defaults. That means XYPlot
        /// and Auto, the four false flags, ShowOutline and Visible both true, a transparent
        /// outline, and all nine sub-objects at their defaults. WizardProps is not consulted.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                return
                    base.IsDefault &&
                    _chartType == Chart2DType.XYPlot &&
                    _axisXType == ChartAxisType.Auto &&
                    !_is100Percent &&
                    !_legendReversed &&
                    _showOutline &&
                    !_stacked &&
                    !_use3D &&
                    _visible &&
                    !ShouldSerializeOutlineColor() &&
                    _chartData.IsDefault &&
                    _pie.IsDefault &&
                    _bar.IsDefault &&
                    _polar.IsDefault &&
                    _radar.IsDefault &&
                    _bubble.IsDefault &&
                    _hilo.IsDefault &&
                    _gantt.IsDefault &&
                    _histogram.IsDefault;
            }
        }

        /// <summary>
        /// Copies exact properties values from the specified object.
        /// </summary>
        /// <param name="source">The object to copy from.</param>
        public override void AssignFrom(ChartObject source)
        {
            // The base part is copied even when the source is not a Chart2DGroup; in that case
            // nothing else changes.
            base.AssignFrom(source);

            Chart2DGroup o = source as Chart2DGroup;

            if (o == null)
            {
                return;
            }

            // Fields are written directly, bypassing the setters. No PropertyChanged is raised for
            // them, and the ChartType axis adjustment does not run.
            _chartType = o._chartType;
            _axisXType = o._axisXType;
            _is100Percent = o._is100Percent;
            _legendReversed = o._legendReversed;
            _showOutline = o._showOutline;
            _stacked = o._stacked;
            _use3D = o._use3D;
            _visible = o._visible;

            // Copied as stored, without the AreColorsEqual check the setter applies.
            _outlineColor = o._outlineColor;

            // Sub-objects copy into the existing instances instead of being replaced, which keeps
            // the forwarding handlers attached by Init.
            _chartData.AssignFrom(o._chartData);
            _pie.AssignFrom(o._pie);
            _bar.AssignFrom(o._bar);
            _polar.AssignFrom(o._polar);
            _radar.AssignFrom(o._radar);
            _bubble.AssignFrom(o._bubble);
            _hilo.AssignFrom(o._hilo);
            _gantt.AssignFrom(o._gantt);
            _histogram.AssignFrom(o._histogram);

            // Copied only when both sides already have wizard settings; a null on either side
            // leaves this group's value as it was.
            if (_wizardProps != null && o._wizardProps != null)
            {
                _wizardProps.AssignFrom(o._wizardProps);
            }
        }

        /// <summary>
        /// One table is shared by every group and built once when the class initialises;
        /// GetPropsTable hands it out.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        /// <summary>
        /// Each RegisterProp pairs a property name with a writer taking the writer and the group
        /// and a reader taking the reader and the group. Both work on fields, so reading restores
        /// values without raising notifications.
        /// </summary>
        private class PropsTable : C1PropsTable<Chart2DGroup>
        {
            public PropsTable()
            {
                #region ChartType
                // The third argument, XYPlot, is the same value IsDefault treats as the default
                // chart type.
                RegisterProp(c_ChartType,
                    (w, o) =>
                        w.WriteEnum<Chart2DType>(c_ChartType, o._chartType, Chart2DType.XYPlot),

                    (r, o) =>
                        o._chartType = r.ReadEnum<Chart2DType>()
                );
                #endregion

                #region AxisXType

                // Auto is passed here as the default, matching IsDefault.
                RegisterProp(c_AxisXType,
                    (w, o) =>
                        w.WriteEnum<ChartAxisType>(c_AxisXType, o._axisXType, ChartAxisType.Auto),

                    (r, o) =>
                        o._axisXType = r.ReadEnum<ChartAxisType>()
                );
                #endregion

                #region Is100Percent

                // The boolean entries pass the value each field holds on a new group: false here
                // and for LegendReversed, Stacked and Use3D, and true for ShowOutline and Visible.
                RegisterProp(c_Is100Percent,
                    (w, o) =>
                        w.WriteBool(c_Is100Percent, o._is100Percent, false),

                    (r, o) =>
                        o._is100Percent = r.ReadBool()
                );
                #endregion

                #region LegendReversed

                RegisterProp(c_LegendReversed,
                    (w, o) =>
                        w.WriteBool(c_LegendReversed, o._legendReversed, false),

                    (r, o) =>
                        o._legendReversed = r.ReadBool()
                );
                #endregion

                #region ShowOutline

                // True is passed as the default here, matching the field initialiser.
                RegisterProp(c_ShowOutline,
                    (w, o) =>
                        w.WriteBool(c_ShowOutline, o._showOutline, true),

                    (r, o) =>
                        o._showOutline = r.ReadBool()
                );
                #endregion

                #region Stacked

                RegisterProp(c_Stacked,
                    (w, o) =>
                        w.WriteBool(c_Stacked, o._stacked, false),

                    (r, o) =>
                        o._stacked = r.ReadBool()
                );
                #endregion

                #region Use3D

                RegisterProp(c_Use3D,
                    (w, o) =>
                        w.WriteBool(c_Use3D, o._use3D, false),

                    (r, o) =>
                        o._use3D = r.ReadBool()
                );
                #endregion

                #region Visible

                // True is passed as the default here, matching the _visible initialiser.
                RegisterProp(c_Visible,
                    (w, o) =>
                        w.WriteBool(c_Visible, o._visible, true),

                    (r, o) =>
                        o._visible = r.ReadBool()
                );
                #endregion

                #region OutlineColor

                // The default passed is the same transparent constant that
                // ShouldSerializeOutlineColor compares against.
                RegisterProp(c_OutlineColor,
                    (w, o) =>
                        w.WriteColor(c_OutlineColor, o._outlineColor, c_DefOutlineColor),

                    (r, o) =>
                        o._outlineColor = r.ReadColor()
                );
                #endregion

                #region ChartData
                // The write side emits the object only when ShouldSerializeChartData reports a
                // non-default state. The read side fills the instance Init created rather than
                // making a new one.
                RegisterProp(c_ChartData,
                    (w, o) =>
                        {
                            if (o.ShouldSerializeChartData())
                                w.WriteObject(c_ChartData, o._chartData, false, false);
                        },

                    (r, o) =>
                        r.ReadObject(o._chartData, null)
                );
                #endregion

                #region Pie

                // Same shape as ChartData: a default pie is skipped on write, and reading
                // populates the existing _pie.
                RegisterProp(c_Pie,
                    (w, o) =>
                        {
                            if (o.ShouldSerializePie())
                                w.WriteObject(c_Pie, o._pie, false, false);
                        },

                    (r, o) =>
                        r.ReadObject(o._pie, null)
                );
                #endregion

                #region Bar

                // Same conditional write and in-place read, applied to the bar settings.
                RegisterProp(c_Bar,
                    (w, o) =>
                        {
                            if (o.ShouldSerializeBar())
                                w.WriteObject(c_Bar, o._bar, false, false);
                        },

                    (r, o) =>
                        r.ReadObject(o._bar, null)
                );
                #endregion

                #region Polar

                // Same conditional write and in-place read, applied to the polar settings.
                RegisterProp(c_Polar,
                    (w, o) =>
                        {
                            if (o.ShouldSerializePolar())
                                w.WriteObject(c_Polar, o._polar, false, false);
                        },

                    (r, o) =>
                        r.ReadObject(o._polar, null)
                );
                #endregion

                #region Radar

                // Same conditional write and in-place read, applied to the radar settings.
                RegisterProp(c_Radar,
                    (w, o) =>
                        {
                            if (o.ShouldSerializeRadar())
                                w.WriteObject(c_Radar, o._radar, false, false);
                        },

                    (r, o) =>
                        r.ReadObject(o._radar, null)
                );
                #endregion

                #region Bubble

                // Same conditional write and in-place read, applied to the bubble settings.
                RegisterProp(c_Bubble,
                    (w, o) =>
                        {
                            if (o.ShouldSerializeBubble())
                                w.WriteObject(c_Bubble, o._bubble, false, false);
                        },

                    (r, o) =>
                        r.ReadObject(o._bubble, null)
                );
                #endregion

                #region Hilo

                // Same conditional write and in-place read, applied to the hilo settings.
                RegisterProp(c_Hilo,
                    (w, o) =>
                        {
                            if (o.ShouldSerializeHilo())
                                w.WriteObject(c_Hilo, o._hilo, false, false);
                        },

                    (r, o) =>
                        r.ReadObject(o._hilo, null)
                );
                #endregion

                #region Gantt

                // Same conditional write and in-place read, applied to the gantt settings.
                RegisterProp(c_Gantt,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeGantt())
                            w.WriteObject(c_Gantt, o._gantt, false, false);
                    },

                    (r, o) =>
                        r.ReadObject(o._gantt, null)
                );
                #endregion

                #region Histogram

                // Same conditional write and in-place read, applied to the histogram settings.
                RegisterProp(c_Histogram,
                    (w, o) =>
                        {
                            if (o.ShouldSerializeHistogram())
                                w.WriteObject(c_Histogram, o._histogram, false, false);
                        },

                    (r, o) =>
                        r.ReadObject(o._histogram, null)
                );
                #endregion
            }
        }

        /// <summary>
        /// Returns the static table, so every Chart2DGroup shares the same handlers, which receive
        /// the target group as their second argument.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion
    }
}
