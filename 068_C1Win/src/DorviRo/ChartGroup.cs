/*
 * Holds one option object per chart type (Pie, Bar, Gantt, HiLoData, Bubble, Polar, Radar,
 * Histogram), each derived from c1SpecialData. Each reports through isChartType which
 * Chart2DTypeEnum values it serves, and through IsDefault whether every field still has its
 * initial value. Property setters write a backing field and then call NotifyChanges: some always,
 * some only when the value differs, and some only when ClampAndAssign returns true.
 * ChartGroupTypeConverter reads a chart group's ChartType so a property grid shows only the
 * matching option property. NormalCurve is created and owned by a Histogram and forwards its
 * change notifications to it.
 */
namespace C1.Win.DorviRo {
    using System;
    using System.Drawing;
    using System.Drawing.Design;
    using System.ComponentModel;
    using System.Xml.Serialization;

	using C1.Util.Localization;

    /// <summary>
    /// Contains special data values specific to Pie charts.
    /// </summary>
    [TypeConverter(typeof(Pie.TypeConverter))]
    public class Pie : c1SpecialData {
        /// <summary>
        /// TypeConverter for Pie class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TypeConverter : C1.Win.DorviRoBase.dorviRoToStringTypeConverter {
            /// <summary>
            /// Builds a context object for Pie from obj through CreateContextObject and hands that,
            /// not obj, to the base string parser; every nested converter in this file follows the
            /// same two steps with its own type.
            /// </summary>
            protected override object ObjFromString(object obj, string str) {
                object context = CreateContextObject(obj, typeof(Pie));
                return base.ObjFromString(context, str);
            }
        }
        // default values
        internal int startAngle = 0, otherOffset=0, doughnutRadius=0;
        public Pie() {
        }
        internal Pie(ChartGroup cg) : base(cg) { }
        /// <summary>
        /// Only Chart2DTypeEnum.Pie matches; every other chart type returns false.
        /// </summary>
        internal override bool isChartType(Chart2DTypeEnum ct) {
            return ct == Chart2DTypeEnum.Pie;
        }

        [Localized("Gets or sets the starting angle of the first Pie slice.  The angle is measured in degrees.")]
        [RefreshProperties( RefreshProperties.Repaint )]
        public int Start {
            get {
                return startAngle;
            }
            set {
                // The bounds passed are 0 and value % 360, so the upper bound depends on the
                // input: 400 gives 40, 90 gives 90, and 360 gives 0. NotifyChanges runs only when
                // ClampAndAssign returns true.
                if( ClampAndAssign( ref startAngle, value, 0, value % 360))
                    NotifyChanges();
            }
        }

        [RefreshProperties( RefreshProperties.Repaint )]
        [Localized("Gets or sets the offset value used to vary diameter of the pie within the charting area.")]
        public int OtherOffset {
            get {
                return otherOffset;
            }
            set {
                // Bounds passed are 0 and 100; as in the other ClampAndAssign setters, listeners
                // hear of the change only when it returns true.
                if( ClampAndAssign( ref otherOffset, value,0,100))
                    NotifyChanges();
            }
        }

        [RefreshProperties( RefreshProperties.Repaint )]
        [Localized("Gets or sets the inner radius used for doughnut charts.")]
        public int InnerRadius {
            get {
                return doughnutRadius;
            }
            set {
                // Bounds passed are 0 and 90.
                if( ClampAndAssign( ref doughnutRadius, value,0,90))
                    NotifyChanges();
            }
        }

        /// <summary>
        /// True only when all three fields still equal their initial value of 0.
        /// </summary>
        internal override bool IsDefault {
            get {
                return ( startAngle==0 && otherOffset==0 && doughnutRadius == 0 );
            }
        }
    }
    /// <summary>
    /// Contains special data values specific to bar charts.
    /// </summary>
    [TypeConverter(typeof(Bar.TypeConverter))]
    public class Bar : c1SpecialData {
        /// <summary>
        /// TypeConverter for Bar class.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public class TypeConverter : C1.Win.DorviRoBase.dorviRoToStringTypeConverter {
            protected override object ObjFromString(object obj, string str) {
                object context = CreateContextObject( obj, typeof(Bar));
                return base.ObjFromString(context, str);
            }
        }
        // defaults
        internal int clusterWidth=50;
        internal int clusterOverlap = 0;
        private bool m_multiRow = false;
        internal BarAppearanceEnum appearance = BarAppearanceEnum.Default;
        internal Bar(){}
        internal Bar( ChartGroup cg ) : base(cg) {}

        internal override bool isChartType(Chart2DTypeEnum ct) {
            return ct==Chart2DTypeEnum.Bar;
        }
        [DefaultValue(0)]
        [RefreshProperties( RefreshProperties.Repaint )]
        [Localized("Gets or sets the percentage that bar elements in the same cluster overlap")]
        public int ClusterOverlap {
            get {
                return clusterOverlap;
            }
            set {
                // Overlap may be negative: the bounds passed are -100 and 100, unlike
                // ClusterWidth's 0 and 100.
                if (ClampAndAssign(ref clusterOverlap, value, -100, 100))
                    NotifyChanges();
            }
        }
        [RefreshProperties( RefreshProperties.Repaint )]
        [DefaultValue(50)]
        [Localized("Gets or sets the percentage that each bar cluster occupies.  The percentage applies to the closest clusters")]
        public int ClusterWidth {
            get {
                return clusterWidth;
            }
            set {
                if (ClampAndAssign(ref clusterWidth, value, 0, 100))
                    NotifyChanges();
            }
        }

        /// <summary>
        /// Compares width, overlap and appearance against 50, 0 and BarAppearanceEnum.Default, the
        /// initial values of those fields.
        /// </summary>
        internal override bool IsDefault {
            get{
                return ( clusterWidth == 50 && clusterOverlap == 0 && appearance==BarAppearanceEnum.Default );
            }
        }

        [Localized("Gets or sets the appearance of bar chart.")]
        [DefaultValue(BarAppearanceEnum.Default)]
        public BarAppearanceEnum Appearance {
            get{
                return appearance;
            }
            set{
                // Comparing first means that assigning the current value raises no change
                // notification.
                if( appearance != value ) {
                    appearance = value;
                    NotifyChanges();
                }
            }
        }


        [Localized("Gets or sets whether the 3D bar chart is plotted using multiple rows.")]
        [DefaultValue(false)]
        public bool MultiRow {
            get{
                return m_multiRow;
            }
            set{
                // Same compare-then-notify pattern as Appearance, so setting the current value
                // does nothing.
                if( m_multiRow != value ) {
                    m_multiRow = value;
                    NotifyChanges();
                }
            }
        }
    }
    /// <summary>
    /// Contains special data values specific to gantt charts.
    /// </summary>
    [TypeConverter(typeof(Gantt.TypeConverter))]
    public class Gantt : c1SpecialData {
        /// <summary>
        /// TypeConverter for Gantt Class
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TypeConverter : C1.Win.DorviRoBase.dorviRoToStringTypeConverter {
            protected override object ObjFromString(object obj, string str) {
                object context = CreateContextObject(obj, typeof(Gantt));
                return base.ObjFromString(context, str);
            }
        }
        // defaults
        private int m_width=50;
        private AxisLabelsSourceEnum m_labelsSource=AxisLabelsSourceEnum.SeriesLabels;
        private bool m_showSymbols=false;

        internal Gantt() { }
        internal Gantt( ChartGroup cg ) : base(cg) { }
        internal override bool isChartType(Chart2DTypeEnum ct) {
            return ct == Chart2DTypeEnum.Gantt;
        }
        [RefreshProperties( RefreshProperties.Repaint )]
        [Localized("Gets or sets the percentage that each bar occupies.")]
        [DefaultValue(50)]
        public int Width {
            get {
                return m_width;
            }
            set {
                // Bounds passed are 0 and 100; notification follows only when ClampAndAssign
                // returns true.
                if ( ClampAndAssign(ref m_width, value,0,100))
                    NotifyChanges();
            }
        }

        [DefaultValue(AxisLabelsSourceEnum.SeriesLabels)]
        [RefreshProperties( RefreshProperties.Repaint )]
        [Localized("Gets or sets the source of x-axis labels for a Gantt chart.")]
        public AxisLabelsSourceEnum AxisLabelsSource {
            get{
                return m_labelsSource;
            }
            set{
                // Only a different value is stored and announced; reassigning the same source is
                // ignored.
                if( value != m_labelsSource ) {
                    m_labelsSource=value;
                    NotifyChanges();
                }
            }
        }

        [RefreshProperties( RefreshProperties.Repaint )]
        [DefaultValue(false)]
        [Localized("Gets or sets whether the symbols are shown in a Gantt chart.")]
        public bool	ShowSymbols
        {
            get { return m_showSymbols; }
            set { 
                if( value != m_showSymbols ) {
                    m_showSymbols = value;
                    NotifyChanges();
                }
            }
        }

        internal override bool IsDefault {
            get{
                // True only when width is 50, the label source is SeriesLabels and symbols are
                // off.
                return( m_width==50 && m_labelsSource==AxisLabelsSourceEnum.SeriesLabels && !m_showSymbols );
            }
        }
    }
    /// <summary>
    /// Contains special data values specific to HiLo Open-Close and Candlestick charts.
    /// </summary>
    [TypeConverter(typeof(HiLoData.TypeConverter))]
    public class HiLoData : c1SpecialData {
        /// <summary>
        /// TypeConverter for HiLoData class.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public class TypeConverter : C1.Win.DorviRoBase.dorviRoToStringTypeConverter {
            protected override object ObjFromString(object obj, string str) {
                object context = CreateContextObject(obj, typeof(HiLoData));
                return base.ObjFromString(context, str);
            }
        }
        /// <summary>
        /// The initial values are exactly what IsDefault tests: ShowOpen, ShowClose,
        /// FillTransparent and FillFalling start true, and FullWidth starts false.
        /// </summary>
        private bool m_showOpen = true;
        private bool m_showClose = true;
        private bool m_fullWidth = false;
        private bool m_openTransparent = true;
        private bool m_fallingFilled = true;
        internal HiLoData(){}
        internal HiLoData( ChartGroup cg ) : base( cg ) {}
        /// <summary>
        /// Serves two chart types, HiLoOpenClose and Candle, matching ChartGroupTypeConverter,
        /// which maps both to the HiLoData property name.
        /// </summary>
        internal override bool isChartType(Chart2DTypeEnum ct) {
            return ct == Chart2DTypeEnum.HiLoOpenClose || ct == Chart2DTypeEnum.Candle;
        }

        [RefreshProperties( RefreshProperties.Repaint )]
        [Localized("Gets or sets whether the opening value is shown in a Hi-Lo-Open-Close chart")]
        public bool ShowOpen {
            get {
                return m_showOpen;
            }
            set {
                // Unlike the Bar and Gantt setters, the HiLoData setters assign and notify every
                // time, even when the value is unchanged.
                m_showOpen = value;
                NotifyChanges();
            }
        }
        
        [RefreshProperties( RefreshProperties.Repaint )]
        [Localized("Gets or sets whether the closing value is shown in a Hi-Lo-Open-Close chart")]
        public bool ShowClose {
            get {
                return m_showClose;
            }
            set {
                m_showClose = value;
                NotifyChanges();
            }
        }

        [Localized("Gets or sets whether the opening and closing values of a Hi-Lo-Open-Close chart are represented by a horizontal line on both sides of the Hi-Lo bar")]
        [RefreshProperties( RefreshProperties.Repaint )]
        public bool FullWidth {
            get {
                return m_fullWidth;
            }
            set {
                m_fullWidth = value;
                NotifyChanges();
            }
        }


        [RefreshProperties( RefreshProperties.Repaint )]
        [Localized("Gets or sets whether open candles are transparent (true) or filled with the series symbol color (false).")]
        public bool FillTransparent {
            get {
                // FillTransparent is backed by m_openTransparent, and FillFalling below by
                // m_fallingFilled.
                return m_openTransparent;
            }
            set {
                m_openTransparent = value;
                NotifyChanges();
            }
        }

        [RefreshProperties( RefreshProperties.Repaint )]
        [Localized("Gets or sets whether filled candles represent falling values (true) or rising values (false)")]
        public bool FillFalling {
            get {
                return m_fallingFilled;
            }
            set {
                m_fallingFilled = value;
                NotifyChanges();
            }
        }

        internal override bool IsDefault {
            get {
                // Default means both open and close shown, no full-width ticks, transparent open
                // candles and filled falling candles.
                return( m_showOpen && m_showClose && !m_fullWidth && m_openTransparent && m_fallingFilled );
            }
        }
    }
    /// <summary>
    /// Contains special data values specific to Bubble charts.
    /// </summary>
    [TypeConverter(typeof(Bubble.TypeConverter))]
    public class Bubble : c1SpecialData {
        /// <summary>
        /// TypeConverter for Bubble class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TypeConverter : C1.Win.DorviRoBase.dorviRoToStringTypeConverter {
            protected override object ObjFromString(object obj, string str) {
                object context = CreateContextObject(obj, typeof(Bubble));
                return base.ObjFromString(context, str);
            }
        }
        /// <summary>
        /// Static, so one upper limit is shared by every Bubble; both MinimumSize and MaximumSize
        /// are held within 0 to 10000.
        /// </summary>
        private static float _maxBubbleSize = 10000;
        // default values
        private BubbleMethodEnum m_bubbleMethod = BubbleMethodEnum.Diameter;
        /// <summary>
        /// Diameter encoding with sizes 5 and 20 are the values IsDefault compares against.
        /// </summary>
        private float m_minBubbleSize = 5;
        private float m_maxBubbleSize = 20;

        internal Bubble() { }

        internal Bubble(ChartGroup cg)
            : base(cg) {
        }

        internal override bool isChartType(Chart2DTypeEnum ct) {
            return ct == Chart2DTypeEnum.Bubble;
        }

        /// <summary>
        /// Computed on each read from the current fields: with the defaults it is 20 - 5 = 15. Each
        /// size setter limits only its own field, so MinimumSize 30 with MaximumSize 20 gives -10.
        /// </summary>
        internal float _bubSizeDiff {
            get {
                return m_maxBubbleSize - m_minBubbleSize;
            }
        }

        [RefreshProperties( RefreshProperties.Repaint )]
        [Localized("Gets or sets the method used for calculating bubble size in a bubble chart.")]
        public BubbleMethodEnum EncodingMethod {
            get {
                return m_bubbleMethod;
            }
            set {
                // Assigns and notifies every time, with no check against the current method.
                m_bubbleMethod = value;
                NotifyChanges();
            }
        }

        [Localized("Gets or sets the minimum bubble size in a bubble chart")]
        [RefreshProperties( RefreshProperties.Repaint )]
        public float MinimumSize {
            get {
                return m_minBubbleSize;
            }
            set {
                // The value is stored first and then corrected in place: -3 becomes 0 and 12000
                // becomes 10000. NotifyChanges runs in every case, even when nothing changed.
                m_minBubbleSize = value;
                if (m_minBubbleSize < 0) {
                    m_minBubbleSize = 0;
                }
                else if (m_minBubbleSize > _maxBubbleSize) {
                    m_minBubbleSize = _maxBubbleSize;
                }
                NotifyChanges();
            }
        }
        [Localized("Gets or sets the maximum bubble size in a bubble chart")]
        [RefreshProperties( RefreshProperties.Repaint )]
        public float MaximumSize {
            get {
                return m_maxBubbleSize;
            }
            set {
                // Same limiting as MinimumSize, to 0 through 10000, with no comparison against
                // MinimumSize.
                m_maxBubbleSize = value;
                if (m_maxBubbleSize < 0) {
                    m_maxBubbleSize = 0;
                }
                else if (m_maxBubbleSize > _maxBubbleSize) {
                    m_maxBubbleSize = _maxBubbleSize;
                }

                NotifyChanges();
            }
        }

        internal override bool IsDefault {
            get {
                // Exact float comparison: any size other than precisely 5 or 20 counts as
                // non-default.
                return( m_bubbleMethod==BubbleMethodEnum.Diameter && m_minBubbleSize==5 && m_maxBubbleSize==20 );
            }
        }
    }

    /// <summary>
    /// Contains special data values specific to Polar and Radar charts.
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Never )]
    public class Circular : c1SpecialData {
        /// <summary>
        /// Circular carries no TypeConverter attribute of its own; its Polar and Radar subclasses
        /// each declare one.
        /// </summary>
        internal Circular( ) {}
        internal Circular( ChartGroup cg ) : base( cg ) {}
        internal override bool isChartType(Chart2DTypeEnum ct) {
            // Accepts both Polar and Radar; each subclass overrides this to accept only its own
            // type.
            return ct == Chart2DTypeEnum.Polar || ct == Chart2DTypeEnum.Radar;
        }
        /// <summary>
        /// One full turn in the current unit: 360 in degree mode, 2π (about 6.283) in radian mode.
        /// The Start setter uses it as the modulus.
        /// </summary>
        internal virtual double _circularMax {
            get {
                return ( m_isDegrees ) ? 360 : 2*Math.PI;
            }
        }
        internal virtual double _circularMin{
            get{
                return 0;
            }
        }
        /// <summary>
        /// _DegreesPerRadian holds π/180 and _RadiansPerDegree holds 180/π, so multiplying by the
        /// first turns degrees into radians and by the second turns radians into degrees; every
        /// conversion below relies on this.
        /// </summary>
        const double _DegreesPerRadian=Math.PI/180.0;
        const double _RadiansPerDegree=180.0/Math.PI;
        /// <summary>
        /// Selects the unit of m_start: degrees when true, radians when false. The Degrees setter
        /// rescales m_start whenever this flips, so the stored angle keeps its meaning.
        /// </summary>
        bool m_isDegrees=true;
        double m_start=0;
        /// <summary>
        /// Always yields degrees: in radian mode π/2 becomes 90, and in degree mode the value is
        /// returned unchanged.
        /// </summary>
        internal double ToDegreesIfRadians(double theta ) {
            if(!m_isDegrees)
                theta *= _RadiansPerDegree;
            return theta;
        }
        // converts d to r if in Degrees mode, else returns directly
        internal double ToRadiansIfDegrees(double theta) {
            // Example: in degree mode 90 becomes about 1.5708; in radian mode the value passes
            // through as is.
            if( m_isDegrees )
                theta *= _DegreesPerRadian;
            return theta;
        }
        /// <summary>
        /// Turns a degree value into the current storage unit: it is unchanged in degree mode, and
        /// 180 becomes π in radian mode.
        /// </summary>
        internal double FromDegreesInput( double theta ) {
            if(m_isDegrees)
                return theta;
            return DegreesToRadians(theta);
        }
        /// <summary>
        /// Turns a radian value into the current storage unit: π becomes 180 in degree mode, and
        /// the value is unchanged in radian mode.
        /// </summary>
        internal double FromRadiansInput( double theta ) {
            if( m_isDegrees )
                return RadiansToDegrees(theta);
            return theta;
        }
        /// <summary>
        /// These two helpers convert unconditionally, whatever m_isDegrees holds.
        /// </summary>
        internal double DegreesToRadians( double theta ) {
            return theta*_DegreesPerRadian;
        }
        internal double RadiansToDegrees( double theta ) {
            return theta*_RadiansPerDegree;
        }

        /// <summary>
        /// Gets the starting angle of the Radar or Polar chart in degrees. 
        /// </summary>
        /// <returns>The starting angle in degrees.</returns>
        public double GetStartDegrees() {
            return ToDegreesIfRadians(m_start);
        }
        /// <summary>
        /// Sets the starting angle used for Radar or Polar charts in degrees.
        /// </summary>
        /// <param name="value">The starting angle value in degrees.</param>
        public void SetStartDegrees(double value) {
            // Writes m_start directly rather than through the Start property, storing it in
            // whatever unit m_isDegrees currently selects.
            m_start = FromDegreesInput(value);
        }
        /// <summary>
        /// Gets the starting angle of the Radar or Polar chart in radians. 
        /// </summary>
        /// <returns>The starting angle in radians.</returns>
        public double GetStartRadians() {
            return ToRadiansIfDegrees(m_start);
        }
        /// <summary>
        /// Sets the starting angle used for Radar or Polar charts in radians.
        /// </summary>
        /// <param name="value">The starting angle value in radians.</param>
        public void SetStartRadians(double value) {
            // Like SetStartDegrees, this assigns the field directly after converting to the
            // current unit.
            m_start = FromRadiansInput(value);
        }

        [RefreshProperties( RefreshProperties.Repaint )]
        [Localized("Gets or sets the starting angle of Polar and Radar charts.  The angle is measured in degrees if the Degrees property is true, radians otherwise")]
        public double Start {
            get {
                return m_start;
            }
            set {
                // Passes 0 and value modulo _circularMax as the bounds, in the current unit: in
                // degree mode 450 gives 90, and in radian mode 7 gives about 0.717 (7 - 2π).
                if( ClampAndAssign(ref m_start, value,0, value % _circularMax))
                    NotifyChanges();
            } 
        }

        [Localized("Gets or sets whether the X data values and Start value reflect angles in degrees (true) or radians (false) for Polar charts and Radar")]
        [RefreshProperties( RefreshProperties.Repaint )]
        public bool Degrees {
            get {
                return m_isDegrees;
            }
            set {
                if( value != m_isDegrees ) {
                    // The old mode is tested before m_isDegrees changes, so the conversion runs in
                    // the right direction. Example: a start of 180 degrees becomes π when
                    // switching to radians, and switching back gives 180 again.
                    if( m_isDegrees )
                        m_start*=_DegreesPerRadian;
                    else
                        m_start*=_RadiansPerDegree;
                    m_isDegrees=value;
                    NotifyChanges();
                }
            }
        }

        /// <summary>
        /// Default means degree mode with a start of 0; Polar and Radar combine this with their own
        /// flag.
        /// </summary>
        internal override bool IsDefault {
            get{
                return( m_isDegrees && m_start==0);
            }
        }
    }

    /// <summary>
    /// Contains special data values specific to polar charts.
    /// </summary>
    [TypeConverter(typeof(Polar.TypeConverter))]
    public class Polar : Circular {
        /// <summary>
        /// TypeConverter for Polar class.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public class TypeConverter : C1.Win.DorviRoBase.dorviRoToStringTypeConverter {
            protected override object ObjFromString(object obj, string str) {
                object context = CreateContextObject(obj, typeof(Polar));
                return base.ObjFromString(context, str);
            }
        }
        /// <summary>
        /// Starts true, and Polar.IsDefault requires it to remain true.
        /// </summary>
        private bool m_piRatio = true;

        internal Polar() {}
		internal Polar( ChartGroup cg ) : base(cg) {}
        /// <summary>
        /// Narrows Circular's Polar-or-Radar test to Polar only.
        /// </summary>
        internal override bool isChartType(Chart2DTypeEnum ct) {
            return ct == Chart2DTypeEnum.Polar;
        }
        [RefreshProperties( RefreshProperties.Repaint )]
        [Localized("Gets or sets whether polar charts measured in radians should be annotated with Pi rations.")]
        public bool PiRatioAnnotations {
            get{
                return m_piRatio;
            }
            set{
                // Assigns and notifies on every set, even when unchanged.
                m_piRatio = value;
                NotifyChanges();
            }
        }

        internal override bool IsDefault {
            get {
                // Combines the inherited degree and start checks with the Pi-ratio flag still
                // being true.
                return base.IsDefault && m_piRatio;
            }
        }
    }
    /// <summary>
    /// Contains special data values specific to Radar charts.
    /// </summary>
    [TypeConverter(typeof(Radar.TypeConverter))]
    public class Radar : Circular {
        /// <summary>
        /// TypeConverter for Radar class.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public class TypeConverter : C1.Win.DorviRoBase.dorviRoToStringTypeConverter {
            protected override object ObjFromString(object obj, string str) {
                object context = CreateContextObject(obj, typeof(Radar));
                return base.ObjFromString(context, str);
            }
        }
        private bool m_filled= false;
        internal Radar(){}
        internal Radar( ChartGroup cg ) : base(cg) {}
        internal override bool isChartType(Chart2DTypeEnum ct) {
            // Narrows Circular's test to Radar only.
            return ct == Chart2DTypeEnum.Radar;
        }
        [RefreshProperties( RefreshProperties.Repaint )]
        [Localized("Gets or sets whether Radar charts should be filled.")]
        public bool Filled {
            get{
                return m_filled;
            }
            set{
                // Assigns and notifies on every set, even when unchanged.
                m_filled = value;
                NotifyChanges();
            }
        }
        internal override bool IsDefault {
            get {
                // Default requires the inherited checks to pass and the radar to be unfilled.
                return base.IsDefault && (!m_filled);
            }
        }
    }

    #region private data
    /// <summary>
    /// Property-grid converter for ChartGroup that hides the per-type option properties that do not
    /// match the group's chart type.
    /// </summary>
    class ChartGroupTypeConverter : C1.Win.DorviRoBase.dorviRoTypeConverter {
        /// <summary>
        /// Linear, case-sensitive ordinal search; true means the name belongs to one of the
        /// per-type option properties filtered below.
        /// </summary>
        bool AnyAreApplicable( string name ) {
            foreach( string n in ApplicablePropertyNames ) {
                if( n.Equals(name) )
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Property names treated as per-chart-type options. A descriptor whose name is not listed
        /// always passes the filter in GetProperties.
        /// </summary>
        static string[] ApplicablePropertyNames={
                                           "Bar",
                                           "Bubble",
                                           "HiLoData",
                                           "Pie",
                                           "Polar",
                                           "Radar",
                                           "Gantt",
                                           "Histogram"};
        /// <summary>
        /// Maps a chart type to the one option property to keep. Candle and HiLoOpenClose share
        /// HiLoData. Any other type returns a name that matches none of the listed ones, so all
        /// eight are hidden.
        /// </summary>
        private string PropertyNameFor( Chart2DTypeEnum ct ) {
            switch( ct ) {
                case Chart2DTypeEnum.Bar:
                    return "Bar";
                case Chart2DTypeEnum.Gantt:
                    return "Gantt";
                case Chart2DTypeEnum.Bubble:
                    return "Bubble";
                case Chart2DTypeEnum.Candle:
                    return "HiLoData";
                case Chart2DTypeEnum.HiLoOpenClose:
                    return "HiLoData";
                case Chart2DTypeEnum.Histogram:
                    return "Histogram";
                case Chart2DTypeEnum.Pie:
                    return "Pie";
                case Chart2DTypeEnum.Polar:
                    return "Polar";
                case Chart2DTypeEnum.Radar:
                    return "Radar";
                default:
                    return string.Empty;
            }
        }
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) {
            // Filtering applies only when context and attributes are non-null, a
            // BrowsableAttribute with Browsable true is present, and value is a ChartGroup; in
            // every other case the base result is returned unchanged.
            if( context!=null && attributes!=null) {
                // query for browsable
                bool browsable=false;
                foreach( Attribute a in attributes ) {
                    if( a is BrowsableAttribute ) {
                        BrowsableAttribute ba=(BrowsableAttribute)a;
                        if( ba.Browsable ) {
                            browsable=true;
                            break;
                        }
                    }
                }
                if( browsable) {
                    ChartGroup cg = null;
                    if( value is ChartGroup ) {
                        cg = (ChartGroup)value;
                        if( cg!=null) {
                            string applicableTypeName = PropertyNameFor( cg.ChartType );
                            PropertyDescriptorCollection dest = new PropertyDescriptorCollection(null);
                            // Starts from the ordinary descriptor set for value and attributes,
                            // and copies into dest only the descriptors that pass the tests below.
                            PropertyDescriptorCollection source = TypeDescriptor.GetProperties(value,attributes);
                            foreach( PropertyDescriptor pd in source ) {
                                // Is100Percent is kept only when the group's _isStacked is true,
                                // whatever its chart type.
                                if( pd.Name=="Is100Percent" ) {
                                    if( cg._isStacked) 
                                        dest.Add(pd);
                                } else if(pd.Name.Equals(applicableTypeName) || !AnyAreApplicable(pd.Name)) {
                                    dest.Add(pd);
                                }
                            }
                            return dest;
                        }
                    }
                }

            }
            return base.GetProperties(context, value, attributes);
        }
        /// <summary>
        /// Reports that the converted object exposes sub-properties, so the grid calls
        /// GetProperties above to list them.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context) {
            return true;
        }
    }

    #endregion
    /// <summary>
    /// Contains special data values specific to normal curve used in histogram charts.
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Always )]
    [Browsable(true)]
    [TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
    public class NormalCurve : iNotifyChanges {
        /// <summary>
        /// Sets the line to solid black and the fill Color1 to Transparent. These are the color,
        /// pattern and Color1 values the ShouldSerialize methods compare against, so a fresh curve
        /// serializes neither style on those grounds.
        /// </summary>
        private void DefaultStyles() {
            lineStyle = new ChartLineStyle(this);
            lineStyle.lineColor = Color.Black;
            lineStyle.linePattern = LinePatternEnum.Solid;
            fillStyle = new FillStyle(this);
            fillStyle.Color1 = Color.Transparent;
        }

        /// <summary>
        /// The owner that NotifyChanges forwards to. It is null after the private constructor until
        /// the NormalDisplay setter assigns it, and in that state changes go nowhere.
        /// </summary>
        internal Histogram histogram = null;
        internal bool visible = false;
        internal ChartLineStyle lineStyle = null;
        internal FillStyle fillStyle = null;
        internal bool foregroundDisplay = false;
        internal bool useAntiAlias = true;
        /// <summary>
        /// Leaves histogram null, so notifications from this instance are dropped until an owner is
        /// assigned.
        /// </summary>
        private NormalCurve() {
            DefaultStyles();
        }
        internal NormalCurve(Histogram hg ) {
            histogram = hg;
            DefaultStyles();
        }

        /// <summary>
        /// True only when neither style would be serialized and the three flags keep their
        /// defaults: foreground off, anti-aliasing on, not visible. Histogram.IsDefault relies on
        /// this.
        /// </summary>
        internal bool HasDefaultValues() {
            return (!ShouldSerializeLineStyle() &&
                !ShouldSerializeFillStyle() &&
                !foregroundDisplay &&
                useAntiAlias &&
                !visible);
        }
        
        /// <summary>
        /// Determines whether the Normal Curve should be displayed on top of the chart data.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(false)]
        [Localized("Gets or sets whether the Normal (Gaussian) curve is displayed on top of the chart data display.")]
        public bool ForegroundDisplay {
            get{
                return foregroundDisplay;
            }
            set{
                // Assigns and notifies on every set; the notification reaches the owning Histogram
                // through NotifyChanges.
                foregroundDisplay =value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets of sets the ChartLineStyle object for the Normal curve.
        /// </summary>
        [Localized("Gets of sets the ChartLineStyle object for the Normal curve.")]
        public ChartLineStyle LineStyle {
            get {
                return lineStyle;
            }
            set {
                lineStyle = value;
                // value must be non-null, since a null value throws NullReferenceException here
                // before any notification. The style is then bound to report its changes to this
                // curve.
                lineStyle.SetChangeListener(this);
                NotifyChanges();
            }
        }

        /// <summary>
        /// Determines whether the LineStyle property should be serialized.
        /// </summary>
        /// <returns>Returns true if the LineStyle property has been set, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLineStyle() {
            // Non-default when the color differs from Black, the thickness from 1, or the pattern
            // from Solid; lineStyle is read with no null check.
            return lineStyle.lineColor != Color.Black || lineStyle.lineThickness != 1 || lineStyle.linePattern!=LinePatternEnum.Solid;
        }
        /// <summary>
        /// Gets or sets the appearance of the area below the normal curve using a FillStyle object.
        /// </summary>
        public FillStyle FillStyle {
            get {
                return fillStyle;
            }
            set {
                fillStyle = value;
                // Points the new style's changeNotifier at this curve; a null value throws here,
                // as in LineStyle.
                fillStyle.changeNotifier = this;
                NotifyChanges();
            }
        }
    
        /// <summary>
        /// Determines whether the <seealso cref="FillStyle"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the FillStyle property has been set, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFillStyle() {
            // A null fillStyle means nothing to serialize. Otherwise any non-default setting other
            // than Color1, or a Color1 other than Transparent, makes it serializable.
            return fillStyle != null && (!fillStyle.IsDefaultExcludingColor1 || fillStyle.Color1!=Color.Transparent);
        }
        /// <summary>
        /// Determines whether the Normal curve is to be drawn anti-aliased.
        /// </summary>
        [DefaultValue(true)]
        [Localized("Gets or sets whether the Normal curve is drawn using anti-aliasing.")]
        [XmlAttribute]
        public bool UseAntiAlias {
            get{
                return useAntiAlias;
            }
            set{
                useAntiAlias = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Determines whether the Normal curve is to be displayed.
        /// </summary>
        [Localized("Gets or sets whether the Normal curve is drawn.")]
        [XmlAttribute]
        [DefaultValue(false)]
        public bool Visible {
            get {
                return visible;
            }
            set {
                visible = value;
                NotifyChanges();
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void NotifyChanges() {
            // Passes the change up to the owning Histogram's NotifyChanges; with no owner the
            // change is dropped.
            if(histogram!=null)
                histogram.NotifyChanges();
        }
    }

    /// <summary>
    /// Defines special data used by the <see cref="DorviRo.Chart2DTypeEnum.Histogram"/> ChartType.
    /// </summary>

    [TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
    public class Histogram : c1SpecialData {
        /// <summary>
        /// Both constructors create a curve that points back at this Histogram, so normalCurve is
        /// non-null after construction, which IsDefault depends on.
        /// </summary>
        private void DefaultStyles() {
            normalCurve = new NormalCurve(this);
        }

        private bool m_normalized = false;
        /// <summary>
        /// -1 marks the interval as unset; the DefaultValue(-1d) attribute and IsDefault test this
        /// same value.
        /// </summary>
        private double m_normalizationInterval = -1;
        internal NormalCurve normalCurve = null;
        internal Histogram() {
            DefaultStyles();
        }

        internal Histogram( ChartGroup cg ) : base(cg) {
            DefaultStyles();
        }

        internal override bool isChartType(Chart2DTypeEnum ct) {
            return ct == Chart2DTypeEnum.Histogram;
        }

        internal override bool IsDefault {
            get {
                // Dereferences normalCurve, so it assumes a curve is present. Default means not
                // normalized, an interval of -1, and a curve whose own HasDefaultValues is true.
                return( !m_normalized && m_normalizationInterval==-1 && normalCurve.HasDefaultValues() );
            }
        }

        /// <summary>
        /// Specifies whether each histogram series interval is normalized.
        /// </summary>
        [RefreshProperties( RefreshProperties.All )]
        [XmlAttribute]
        [Localized("Gets or sets whether each histogram series interval is normalized.")]
        [DefaultValue(false)]
        public bool Normalized {
            get {
                return m_normalized;
            }
            set {
                m_normalized=value;
                // On every assignment, including unchanged values, the owning group's series data
                // is reset when m_group is set, and then NotifyChanges runs.
                if(m_group!=null)
                    m_group.ResetSeriesData();

                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the normalization interval width.
        /// </summary>
        [Localized("Gets or sets the normalization interval width.")]
        [RefreshProperties( RefreshProperties.Repaint )]
        [XmlAttribute]
        [DefaultValue(-1d)]
        public double NormalizationInterval {
            get {
                return m_normalizationInterval;
            }
            set {
                m_normalizationInterval = value;
                // The interval is always stored, but the series reset and notification happen only
                // while Normalized is true; a change made while it is false raises no
                // notification.
                if(this.m_normalized) {
                    if(m_group!=null)
                        m_group.ResetSeriesData();
                    NotifyChanges();
                }
            }
        }
        /// <summary>
        /// Gets the object containing the normal display of a Gaussian normal curve.
        /// </summary>
        [RefreshProperties( RefreshProperties.Repaint )]
        [Localized("Gets an object describing a Gaussian normal curve display.")]
        public NormalCurve NormalDisplay {
            get{
                return normalCurve;
            }
            set{
                normalCurve = value;
                // Rebinds the assigned curve's owner to this Histogram so its notifications arrive
                // here; a null value throws NullReferenceException on this line.
                normalCurve.histogram = this;

                NotifyChanges();
            }
        }
    }

}
