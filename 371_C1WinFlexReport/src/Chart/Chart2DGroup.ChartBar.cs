/*
 * Holds the settings of the bar and polar chart types for a 2D chart group. ChartBar and
 * ChartPolar each store plain fields behind public properties. Each setter raises
 * OnPropertyChanged only when the value really changes. IsDefault, AssignFrom and a static
 * per-class props table read and write those same fields. The props table maps each property name
 * to a writer and a reader, and one table instance is shared by every object of its class.
 */
#region ** Imports

using System;

using System.ComponentModel;

using System.Drawing;
using System.Drawing.Design;

using C1.Win.BeldaTor.Serialization;
using C1.Win.Localization;

#endregion ** Imports

namespace C1.Win.FlexReport.Chart {

    /// <summary>
    /// Represents a bar chart.
    /// </summary>
    public class ChartBar : ChartObject {

        #region ** fields

        // member data
        private ChartBarAppearance _appearance = ChartBarAppearance.Default;
        /// <summary>
        /// Each field starts from its matching c_Def constant, so a newly built ChartBar already
        /// satisfies the field checks in IsDefault and writes nothing extra beyond what the base
        /// adds.
        /// </summary>
        private Color _barLineColor = c_DefBarLineColor;
        private bool _barLines = c_DefBarLines;
        private double _barLineThickness = c_DefBarLineThickness;
        private int _clusterOverlap = c_DefClusterOverlap;
        private int _clusterWidth = c_DefClusterWidth;
        private bool _mixedStacking = c_DefMixedStacking;
        private bool _multiRow = c_DefMultiRow;

        /// <summary>
        /// Back-reference to the owning group, fixed at construction and exposed only through the
        /// internal Group property; nothing in this class replaces it.
        /// </summary>
        private Chart2DGroup _group;

        // property names
        private const string c_Appearance = "Appearance";
        private const string c_BarLineColor = "BarLineColor";
        private const string c_BarLines = "BarLines";
        private const string c_BarLineThickness = "BarLineThickness";
        private const string c_ClusterOverlap = "ClusterOverlap";
        private const string c_ClusterWidth = "ClusterWidth";
        private const string c_MixedStacking = "MixedStacking";
        private const string c_MultiRow = "MultiRow";

        // default values
        private const ChartBarAppearance c_DefAppearance = ChartBarAppearance.Default;
        /// <summary>
        /// Color cannot be a C# const or an attribute argument, so this default is static readonly.
        /// That is why BarLineColor has no DefaultValue attribute and relies on the
        /// ShouldSerializeBarLineColor and ResetBarLineColor pair instead.
        /// </summary>
        private static readonly Color c_DefBarLineColor = C1.Win.Interop.C1Colors.Transparent;
        private const bool c_DefBarLines = false;
        /// <summary>
        /// The value is in twips, as the BarLineThickness summary states. 15 twips is 15/1440 =
        /// 1/96 inch, one pixel at 96 DPI.
        /// </summary>
        private const double c_DefBarLineThickness = 15;
        private const int c_DefClusterOverlap = 0;
        /// <summary>
        /// ClusterWidth is a percentage, so the default of 50 means a cluster occupies half of the
        /// space available to it.
        /// </summary>
        private const int c_DefClusterWidth = 50;
        private const bool c_DefMixedStacking = false;
        private const bool c_DefMultiRow = false;


        #endregion ** fields

        #region ** initialization

        /// <summary>
        /// Creates a new instance of a ChartBar.
        /// </summary>
        internal ChartBar(Chart2DGroup group) {
            // The constructor is internal, so only this assembly creates ChartBar objects and
            // binds each one to a group at that point.
            _group = group;
        }
        #endregion ** initialization

        #region ** object model

        internal Chart2DGroup Group {
            get { return _group; }
        }

        /// <summary>
        /// Gets or sets the appearance of a bar chart.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartBar.Appearance", "The appearance of a bar chart.")]
        [DefaultValue(c_DefAppearance)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartBarAppearance Appearance {
            get { return _appearance; }
            set {
                // Returning early on an equal value stops a redundant OnPropertyChanged, so
                // setting a property to its current value never triggers a refresh.
                if (_appearance == value) {
                    return;
                }
                _appearance = value;
                OnPropertyChanged(c_Appearance);
            }
        }

        /// <summary>
        /// Color used to rendering BarLines indicated by the BarLines property (only applies to stacked bar and column charts).
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartBar.BarLineColor", "Color used to rendering BarLines indicated by the BarLines property (only applies to stacked bar and column charts).")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color BarLineColor {
            get { return _barLineColor; }
            set {
                // Colors are compared through AreColorsEqual rather than ==, and
                // ShouldSerializeBarLineColor and IsDefault use the same helper, so all three
                // agree on what counts as unchanged.
                if (C1.Win.Interop.C1Colors.AreColorsEqual(_barLineColor, value)) {
                    return;
                }
                _barLineColor = value;
                OnPropertyChanged(c_BarLineColor);
            }
        }
        /// <summary>
        /// This follows the ShouldSerialize naming pattern that designers and the PropertyGrid look
        /// for when a property has no DefaultValue attribute. It returns true only when the color
        /// differs from the default under AreColorsEqual.
        /// </summary>
        private bool ShouldSerializeBarLineColor() {
            return !C1.Win.Interop.C1Colors.AreColorsEqual(_barLineColor, c_DefBarLineColor);
        }
        /// <summary>
        /// Reset goes through the property setter rather than the field, so a real change still
        /// raises OnPropertyChanged.
        /// </summary>
        private void ResetBarLineColor() {
            BarLineColor = c_DefBarLineColor;
        }

        /// <summary>
        /// Specifies whether 2D stacked bar and column charts render lines
        /// from common series rectangles from one point to the next.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartBar.BarLines", "Specifies whether 2D stacked bar and column charts render lines from common series rectangles from one point to the next.")]
        [DefaultValue(c_DefBarLines)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool BarLines {
            get { return _barLines; }
            set {
                if (_barLines == value) {
                    return;
                }
                _barLines = value;
                OnPropertyChanged(c_BarLines);
            }
        }

        /// <summary>
        /// Thickness of bar lines indicated by the <see cref="ChartBar.BarLines" /> property, in twips.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartBar.BarLineThickness", "Thickness of bar lines indicated by the BarLines property, in twips.")]
        [DefaultValue(c_DefBarLineThickness)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")]
        public double BarLineThickness {
            get { return _barLineThickness; }
            set {
                // This is an exact double comparison. Assigning 15 again raises no event, but a
                // value that differs only by rounding does count as a change.
                if (_barLineThickness == value) {
                    return;
                }
                _barLineThickness = value;
                OnPropertyChanged(c_BarLineThickness);
            }
        }

        /// <summary>
        /// The percentage by which bar elements in the same cluster overlap.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartBar.ClusterOverlap", "The percentage by which bar elements in the same cluster overlap.")]
        [DefaultValue(c_DefClusterOverlap)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int ClusterOverlap {
            get { return _clusterOverlap; }
            set {
                // The value is stored as given, and no range is enforced here for this percentage
                // or for ClusterWidth. Any int, including negative values or values over 100,
                // reaches the field and the props table.
                if (_clusterOverlap == value) {
                    return;
                }
                _clusterOverlap = value;
                OnPropertyChanged(c_ClusterOverlap);
            }
        }

        /// <summary>
        /// The percentage that each bar cluster occupies.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartBar.ClusterWidth", "The percentage that each bar cluster occupies.")]
        [DefaultValue(c_DefClusterWidth)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int ClusterWidth {
            get { return _clusterWidth; }
            set {
                if (_clusterWidth == value) {
                    return;
                }
                _clusterWidth = value;
                OnPropertyChanged(c_ClusterWidth);
            }
        }

        /// <summary>
        /// Specifies whether bar charts with mixed positive and negative values display
        /// both stacks at each point. Always True for 3D bars.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartBar.MixedStacking", "Specifies whether bar charts with mixed positive and negative values display both stacks at each point. Always True for 3D bars.")]
        [DefaultValue(c_DefMixedStacking)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool MixedStacking {
            get { return _mixedStacking; }
            set {
                if (_mixedStacking == value) {
                    return;
                }
                _mixedStacking = value;
                OnPropertyChanged(c_MixedStacking);
            }
        }

        /// <summary>
        /// Specifies whether the 3D bar chart is plotted using multiple rows.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartBar.MultiRow", "Specifies whether the 3D bar chart is plotted using multiple rows.")]
        [DefaultValue(c_DefMultiRow)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool MultiRow {
            get { return _multiRow; }
            set {
                if (_multiRow == value) {
                    return;
                }
                _multiRow = value;
                OnPropertyChanged(c_MultiRow);
            }
        }

        #endregion ** object model

        #region ** ObjectModel

        /// <summary>
        /// Returns True if all the ChartBar's properties have their default values.
        /// </summary>
        internal override bool IsDefault {
            get {
                // Each field check mirrors a setter's default. The color check reuses
                // ShouldSerializeBarLineColor, so a color equal to the default under
                // AreColorsEqual still counts as default even if == would see a difference.
                return base.IsDefault &&
                    _appearance == c_DefAppearance &&
                    !ShouldSerializeBarLineColor() &&
                    _barLines == c_DefBarLines &&
                    _barLineThickness == c_DefBarLineThickness &&
                    _clusterOverlap == c_DefClusterOverlap &&
                    _clusterWidth == c_DefClusterWidth &&
                    _mixedStacking == c_DefMixedStacking &&
                    _multiRow == c_DefMultiRow;
            }
        }

        /// <summary>
        /// Assigns the properties of the ChartBar to the specified ChartBar.
        /// </summary>
        /// <param name="source">ChartBar to be assigned the properties of the current ChartBar.</param>
        public override void AssignFrom(ChartObject source) {
            base.AssignFrom(source);
            // When source is some other ChartObject, the cast gives null. In that case only the
            // base properties are copied, and this object's bar settings stay as they were.
            ChartBar src = source as ChartBar;
            if (src == null) {
                return;
            }
            // Fields are assigned directly rather than through the properties, so copying raises
            // no OnPropertyChanged for these bar settings. Callers that need a refresh must
            // trigger it themselves.
            _appearance = src._appearance;
            _barLineColor = src._barLineColor;
            _barLines = src._barLines;
            _barLineThickness = src._barLineThickness;
            _clusterOverlap = src._clusterOverlap;
            _clusterWidth = src._clusterWidth;
            _mixedStacking = src._mixedStacking;
            _multiRow = src._multiRow;
        }

        #endregion ** ObjectModel

        #region ** Serialization

        /// <summary>
        /// Every ChartBar returns the same static table, so serialization behavior is per class and
        /// carries no per-instance state.
        /// </summary>
        internal override IC1PropsTable GetPropsTable() {
            return s_PropsTable;
        }

        /// <summary>
        /// Created once when the class initializes. Its constructor registers all eight bar
        /// properties, so the table is complete before any instance is serialized.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        private class PropsTable : C1PropsTable<ChartBar> {
            public PropsTable() {
                // Each registration pairs a name with a writer and a reader. The writer receives
                // the field value together with its default. The reader assigns the field
                // directly, so loading raises no OnPropertyChanged. The name constants used here
                // are the same strings passed to OnPropertyChanged, so one key identifies a
                // property in both places.
                RegisterProp(c_Appearance, (w, o) => w.WriteEnum(c_Appearance, o._appearance, c_DefAppearance),
                                           (r, o) => o._appearance = r.ReadEnum<ChartBarAppearance>());
                RegisterProp(c_BarLineColor, (w, o) => w.WriteColor(c_BarLineColor, o._barLineColor, c_DefBarLineColor),
                                             (r, o) => o._barLineColor = r.ReadColor());
                RegisterProp(c_BarLines, (w, o) => w.WriteBool(c_BarLines, o._barLines, c_DefBarLines),
                                         (r, o) => o._barLines = r.ReadBool());
                // The order in which properties are registered here does not follow the field
                // order. Any change to the props table should keep every name and its reader and
                // writer paired, whatever the order.
                RegisterProp(c_MixedStacking, (w, o) => w.WriteBool(c_MixedStacking, o._mixedStacking, c_DefMixedStacking),
                                              (r, o) => o._mixedStacking = r.ReadBool());
                RegisterProp(c_MultiRow, (w, o) => w.WriteBool(c_MultiRow, o._multiRow, c_DefMultiRow),
                                         (r, o) => o._multiRow = r.ReadBool());
                RegisterProp(c_BarLineThickness, (w, o) => w.WriteDouble(c_BarLineThickness, o._barLineThickness, c_DefBarLineThickness),
                                                 (r, o) => o._barLineThickness = r.ReadDouble());
                RegisterProp(c_ClusterOverlap, (w, o) => w.WriteInt(c_ClusterOverlap, o._clusterOverlap, c_DefClusterOverlap),
                                               (r, o) => o._clusterOverlap = r.ReadInt());
                RegisterProp(c_ClusterWidth, (w, o) => w.WriteInt(c_ClusterWidth, o._clusterWidth, c_DefClusterWidth),
                                             (r, o) => o._clusterWidth = r.ReadInt());
            }
        }

        #endregion ** Serialization
    }

    /// <summary>
    /// Represents a polar chart.
    /// </summary>
    public class ChartPolar : ChartObject {
        #region ** fields

        /// <summary>
        /// Same back-reference pattern as ChartBar: the group is given to the internal constructor
        /// and read through the internal Group property.
        /// </summary>
        private Chart2DGroup _group;

        // member data
        private bool _degrees = c_DefDegrees;
        private double _start = c_DefStart;
        /// <summary>
        /// Initialized from c_DefPiRotioAnnotation, the default constant declared below under that
        /// spelling. The property, the IsDefault check and the props table all refer to it by that
        /// name.
        /// </summary>
        private bool _piRatioAnnotation = c_DefPiRotioAnnotation;

        // property names
        private const string c_Degrees = "Degrees";
        private const string c_Start = "Start";
        private const string c_PiRatioAnnotation = "PiRatioAnnotation";

        // default values
        private const bool c_DefDegrees = true;
        /// <summary>
        /// A start angle of 0 is the same in degrees and in radians, so the default needs no
        /// conversion whichever unit Degrees selects.
        /// </summary>
        private const double c_DefStart = 0.0;
        private const bool c_DefPiRotioAnnotation = true;

        #endregion ** fields

        #region ** initialization

        /// <summary>
        /// Creates a new instance of a ChartPolar.
        /// </summary>
        internal ChartPolar(Chart2DGroup group) {
            // Like ChartBar, a ChartPolar can only be created inside this assembly and always has
            // its owning group set.
            _group = group;
        }
        #endregion ** initialization

        #region ** object model

        internal Chart2DGroup Group {
            get { return _group; }
        }

        /// <summary>
        /// Specifies whether the starting angle is specified in degrees or radians.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartPolar.Degrees", "Specifies whether the Start value is specified in degrees or radians.")]
        [DefaultValue(c_DefDegrees)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Degrees {
            get { return _degrees; }
            set {
                // Toggling Degrees does not rescale Start. The same number is simply read in the
                // new unit, so 90 means 90 degrees with Degrees true but 90 radians with it false.
                if (_degrees == value) {
                    return;
                }
                _degrees = value;
                OnPropertyChanged(c_Degrees);
            }
        }

        /// <summary>
        /// The starting angle, measured counter-clockwise from the 12 o'clock position.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartPolar.Start", "The starting angle, measured counter-clockwise from the 12 o'clock position.")]
        [DefaultValue(c_DefStart)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double Start {
            get { return _start; }
            set {
                // Start is stored as given, in whichever unit Degrees selects. This class does no
                // wrapping or normalizing, so values such as 450 or -30 stay exactly as set.
                if (_start == value) {
                    return;
                }
                _start = value;
                OnPropertyChanged(c_Start);
            }
        }

        /// <summary>
        /// Specifies whether polar charts measured in radians should
        /// be annotated with Pi ratios.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartPolar.PiRatioAnnotation", "Specifies whether polar charts measured in radians should be annotated with Pi ratios.")]
        [DefaultValue(c_DefPiRotioAnnotation)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool PiRatioAnnotation {
            // This value is stored even when Degrees is true. Its summary limits its meaning to
            // radian charts, but the class itself does not tie the two settings together.
            get { return _piRatioAnnotation; }
            set {
                if (_piRatioAnnotation == value) {
                    return;
                }
                _piRatioAnnotation = value;
                OnPropertyChanged(c_PiRatioAnnotation);
            }
        }

        #endregion ** object model

        #region ** ObjectModel

        /// <summary>
        /// Returns True if all the ChartPolar's properties have their default values.
        /// </summary>
        internal override bool IsDefault {
            get {
                // The three checks compare against the same constants that initialize the fields,
                // so a new instance with a default base is default.
                return base.IsDefault &&
                    _degrees == c_DefDegrees &&
                    _start == c_DefStart &&
                    _piRatioAnnotation == c_DefPiRotioAnnotation;
            }
        }

        /// <summary>
        /// Assigns the properties of the specified ChartPolar to the current ChartPolar.
        /// </summary>
        /// <param name="source">ChartPolar whose properties are assigned to the current ChartPolar.</param>
        public override void AssignFrom(ChartObject source) {
            base.AssignFrom(source);
            // A source that is not a ChartPolar leaves the polar settings untouched after the base
            // copy, matching how ChartBar handles a mismatched type.
            ChartPolar src = source as ChartPolar;
            if (src == null) {
                return;
            }
            // Direct field copies, as in ChartBar, so no change notifications are raised for these
            // three settings.
            _degrees = src._degrees;
            _start = src._start;
            _piRatioAnnotation = src._piRatioAnnotation;
        }

        #endregion ** ObjectModel

        #region ** Serialization

        /// <summary>
        /// Returns the class-wide table. The serializer reads and writes the three polar settings
        /// through it rather than through the public properties.
        /// </summary>
        internal override IC1PropsTable GetPropsTable() {
            return s_PropsTable;
        }

        /// <summary>
        /// One static table instance serves every ChartPolar, built once when the class
        /// initializes.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        private class PropsTable : C1PropsTable<ChartPolar> {
            public PropsTable() {
                // Each registration writes the field along with its default and reads it straight
                // back into the field. The name strings match those given to OnPropertyChanged, so
                // a stored setting and a change event share one key.
                RegisterProp(c_Degrees, (w, o) => w.WriteBool(c_Degrees, o._degrees, c_DefDegrees),
                                             (r, o) => o._degrees = r.ReadBool());
                // Start is written as a double with no unit attached. On reading, its meaning
                // depends on the Degrees value stored alongside it.
                RegisterProp(c_Start, (w, o) => w.WriteDouble(c_Start, o._start, c_DefStart),
                                         (r, o) => o._start = r.ReadDouble());
                RegisterProp(c_PiRatioAnnotation, (w, o) => w.WriteBool(c_PiRatioAnnotation, o._piRatioAnnotation, c_DefPiRotioAnnotation),
                                             (r, o) => o._piRatioAnnotation = r.ReadBool());
            }
        }

        #endregion ** Serialization
    }
}
