/*
 * Holds the pieces of a 3D chart's data: row labels, column labels, the first data group and the
 * contour styles. The constructor creates all four child objects, and they are never replaced.
 * Changes inside any child are forwarded through OnPropertyChanged on this object. Copying and
 * reading fill the existing children in place. For saving, a shared static property table writes a
 * child only when its ShouldSerialize check says it is non-empty or non-default, and IsDefault
 * combines those same checks.
 */
using System.ComponentModel;
using C1.Win.VeldeRix;
using C1.Win.BeldaTor.Serialization;
using C1.Win.Localization;

namespace C1.Win.FlexReport.Chart
{
    ///<summary>
    /// Chart3DGroups class represents a collection of data on a 3D chart.
    ///</summary>
    public class Chart3DGroups : ChartObject
    {
        /// <summary>
        /// These names serve both as serialization keys in the property table and as
        /// property-change names.
        /// </summary>
        private const string c_ColumnLabels = "ColumnLabels";
        private const string c_RowLabels = "RowLabels";
        private const string c_Group0 = "Group0";
        private const string c_ContourStyles = "ContourStyles";

        /// <summary>
        /// Init creates these children once, and no code path reassigns them. The getters always
        /// return the same instances, and AssignFrom and deserialization fill them in place.
        /// </summary>
        private Chart3DDataLabelsCollection _columnLabels;
        private Chart3DDataLabelsCollection _rowLabels;
        private Chart3DGroup _group0;
        private Chart3DContourStyles _contourStyles;
        /// <summary>
        /// The owning chart field, given at construction and exposed only through the internal
        /// Chart property.
        /// </summary>
        private ChartField _chart;

        internal Chart3DGroups(ChartField chart)
        {
            _chart = chart;
            // Init must run here, because every getter, IsDefault and AssignFrom use the children
            // without null checks.
            Init();
        }

        private void Init()
        {
            // The contour styles and the group get this object as their owner. The two label
            // collections are created without one.
            _contourStyles = new Chart3DContourStyles(this);
            _group0 = new Chart3DGroup(this, c_Group0);
            _rowLabels = new Chart3DDataLabelsCollection();
            _columnLabels = new Chart3DDataLabelsCollection();

            // These subscriptions make any edit inside a child surface as a property change of
            // this object. Listeners attached to this object therefore hear about nested changes
            // without subscribing to each child.
            _contourStyles.PropertyChanged += (s, e) => OnPropertyChanged(c_ContourStyles);
            _group0.PropertyChanged += (s, e) => OnPropertyChanged(c_ContourStyles);
            _rowLabels.CollectionChanged += (s, e) => OnPropertyChanged(c_ContourStyles);
            _columnLabels.CollectionChanged += (s, e) => OnPropertyChanged(c_ContourStyles);
        }

        internal ChartField Chart
        {
            get { return _chart; }
        }
        ///<summary>
        /// Gets the collection of <see cref="Chart3DDataLabel"/> for rows in the chart.
        ///</summary>
        [C1Description(typeof(AttrStrings), "Chart3DGroups.RowLabels", "The collection of labels for rows (Y-axis) in the chart, used when the Y-axis has its AnnoMethod property set to DataLabels.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DDataLabelsCollection RowLabels
        {
            get { return _rowLabels; }
        }
        /// <summary>
        /// An empty row-label collection is not written. The property table and IsDefault both rely
        /// on this check.
        /// </summary>
        private bool ShouldSerializeRowLabels()
        {
            return _rowLabels.Count > 0;
        }
        ///<summary>
        /// Gets the collection of <see cref="Chart3DDataLabel"/> for columns in the chart.
        ///</summary>
        [C1Description(typeof(AttrStrings), "Chart3DGroups.ColumnLabels", "The collection of labels for columns (X-axis) in the chart, used when the X-axis has its AnnoMethod property set to DataLabels.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DDataLabelsCollection ColumnLabels
        {
            get { return _columnLabels; }
        }
        private bool ShouldSerializeColumnLabels()
        {
            return _columnLabels.Count > 0;
        }
        ///<summary>
        /// Gets the <see cref="Chart3DGroup"/> object for the first group of data in the chart.
        ///</summary>
        [C1Description(typeof(AttrStrings), "Chart3DGroups.Group0", "The first chart group.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DGroup Group0
        {
            get { return _group0; }
        }
        /// <summary>
        /// The group is written only when it differs from its defaults.
        /// </summary>
        private bool ShouldSerializeGroup0()
        {
            return !_group0.IsDefault;
        }
        ///<summary>
        /// Gets the <see cref="Chart3DContourStyles"/> collection.
        ///</summary>
        [C1Description(typeof(AttrStrings), "Chart3DGroups.ContourStyles", "The contour styles collection.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DContourStyles ContourStyles
        {
            get { return _contourStyles; }
        }
        private bool ShouldSerializeContourStyles()
        {
            return !_contourStyles.IsDefault;
        }

        internal override bool IsDefault
        {
            get
            {
                // This reuses the ShouldSerialize checks, so IsDefault and saving agree. For
                // example, adding a single row label makes ShouldSerializeRowLabels true, and
                // IsDefault becomes false.
                return base.IsDefault &&
                    !ShouldSerializeColumnLabels() &&
                    !ShouldSerializeRowLabels() &&
                    _group0.IsDefault &&
                    _contourStyles.IsDefault;
            }
        }

        ///<summary>
        /// Copies an object.
        ///</summary>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);

            // If the source is some other ChartObject, only the base part is copied.
            Chart3DGroups groups = source as Chart3DGroups;
            if (groups == null)
                return;

            // Contents are copied into the existing children instead of swapping references. This
            // keeps the event handlers wired in Init attached.
            _group0.AssignFrom(groups._group0);
            _rowLabels.AssignFrom(groups._rowLabels);
            _columnLabels.AssignFrom(groups._columnLabels);
            _contourStyles.AssignFrom(groups._contourStyles);
        }

        /// <summary>
        /// A single table is shared by all instances and built once, when the class is first used.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();

        class PropsTable : C1PropsTable<Chart3DGroups>
        {
            public PropsTable()
            {
                // Each registration pairs a writer that skips default or empty children with a
                // reader that fills the existing child. Reading never creates a new child, so the
                // Init subscriptions survive loading.
                RegisterProp(c_Group0,
                            (w, o) =>
                            {
                                if (o.ShouldSerializeGroup0())
                                    w.WriteObject(c_Group0, o._group0);
                            },
                            (r, o) => r.ReadObject(o._group0));
                RegisterProp(c_ContourStyles,
                            (w, o) =>
                            {
                                if (o.ShouldSerializeContourStyles())
                                    w.WriteObject(c_ContourStyles, o._contourStyles);
                            },
                            (r, o) => r.ReadObject(o._contourStyles));
                RegisterProp(c_RowLabels,
                            (w, o) =>
                            {
                                if (o.ShouldSerializeRowLabels())
                                    w.WriteCollection(c_RowLabels, o._rowLabels);
                            },
                            (r, o) => r.ReadCollection(o._rowLabels));
                RegisterProp(c_ColumnLabels,
                            (w, o) =>
                            {
                                if (o.ShouldSerializeColumnLabels())
                                    w.WriteCollection(c_ColumnLabels, o._columnLabels);
                            },
                            (r, o) => r.ReadCollection(o._columnLabels));
            }
        }
        /// <summary>
        /// Returns the shared static table rather than building one per instance.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
    }
}
