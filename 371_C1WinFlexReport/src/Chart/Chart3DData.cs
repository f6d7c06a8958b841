using System.ComponentModel;
using C1.Win.Localization;
using C1.Win.BeldaTor.Serialization;


namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Defines the chart data for 3-dimensional charts.
    /// </summary>
    public class Chart3DData : ChartData
    {
        #region Members

        #region fields

        private static readonly PropsTable s_PropsTable = new PropsTable();
        /// <summary>
        /// This derives from the ChartData table so the base class properties are read and written
        /// along with the ones registered here.
        /// </summary>
        private class PropsTable : ChartData.PropsTable<Chart3DData> // base, not C1PropsTable<ChartData>
        {
            public PropsTable()
            {
                // The layout is written only when it differs from GridData.
                RegisterProp(c_Layout,
                    (w, o) => w.WriteEnum(c_Layout, o._layout, c_DefLayout),
                    (r, o) => o._layout = r.ReadEnum<Chart3DDataLayout>());

                // Each sub-object is written only when it is not default, and it is read into the
                // existing instance, so the PropertyChanged handlers set in Init stay attached.
                RegisterProp(c_GridData, 
                    (w, o) => { if (o.ShouldSerializeGridData()) w.WriteObject(c_GridData, o._gridData, false); }, 
                    (r, o) => r.ReadObject(o._gridData));

                RegisterProp(c_IrGridData, 
                    (w, o) => { if (o.ShouldSerializeIrGridData()) w.WriteObject(c_IrGridData, o._irGridData, false); }, 
                    (r, o) => r.ReadObject(o._irGridData));

                RegisterProp(c_UnboundData, 
                    (w, o) => { if (o.ShouldSerializeUnboundData()) w.WriteObject(c_UnboundData, o._unboundData, false); }, 
                    (r, o) => r.ReadObject(o._unboundData));
            }
        }

        // names of the corresponding properties (for C1PropsTable)

        private const string c_Layout = "Layout";
        private const string c_GridData = "GridData";
        private const string c_IrGridData = "IrGridData";
        private const string c_UnboundData = "UnboundData";

        // default values for the corresponding properties

        private const Chart3DDataLayout c_DefLayout = Chart3DDataLayout.GridData;

        // fields of the corresponding properties

        private Chart3DDataLayout _layout = Chart3DDataLayout.GridData;

        private Chart3DGridData _gridData;
        private Chart3DIrGridData _irGridData;
        private Chart3DUnboundData _unboundData;

        #endregion

        #region constructors
        /// <summary>
        /// Init runs after the base constructor, so the sub-objects do not exist while the base
        /// constructor runs.
        /// </summary>
        internal Chart3DData(ChartField chart, Chart3DGroup parent) : base(chart, parent) 
        {
            Init();
        }

        // initialize read-only properties and initialize/subscribe sub-objects:

        private void Init()
        {
            // sub-objects:

            _gridData = new Chart3DGridData();
            _irGridData = new Chart3DIrGridData();
            // Only the unbound data gets a reference to this object.
            _unboundData = new Chart3DUnboundData(this);

            // Changes inside a sub-object are reported under that sub-object's property name.
            _gridData.PropertyChanged += delegate { OnPropertyChanged(c_GridData); };
            _irGridData.PropertyChanged += delegate { OnPropertyChanged(c_IrGridData); };
            _unboundData.PropertyChanged += delegate { OnPropertyChanged(c_UnboundData); };
        }

        #endregion

        #region public

        #region properties

        /// <summary>
        /// The chart data layout type.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DData.Layout", "The chart data layout type.")]
        [DefaultValue(c_DefLayout)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DDataLayout Layout
        {
            get { return _layout; }
            set
            {
                // An unchanged layout raises no notification.
                if (_layout == value) return;
                _layout = value;
                OnPropertyChanged(c_Layout);
            }
        }

        /// <summary>
        /// Settings for regular grid data layout.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DData.GridData", "Settings for regular grid data layout.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DGridData GridData
        {
            get { return _gridData; }
        }

        private bool ShouldSerializeGridData()
        {
            return !_gridData.IsDefault;
        }

        /// <summary>
        /// Settings for irregular grid data layout.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DData.IrGridData", "Settings for irregular grid data layout.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DIrGridData IrGridData
        {
            get { return _irGridData; }
        }

        private bool ShouldSerializeIrGridData()
        {
            return !_irGridData.IsDefault;
        }

        /// <summary>
        /// The unbound data set.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DData.UnboundData", "The unbound data set.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DUnboundData UnboundData
        {
            get { return _unboundData; }
        }

        private bool ShouldSerializeUnboundData()
        {
            return !_unboundData.IsDefault;
        }

        #endregion

        #region internal

        /// <summary>
        /// Indicates whether the class instance contains default value of all properties.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                // This compares against the same GridData layout as c_DefLayout; if the default
                // changes, both must change.
                return base.IsDefault
                    && _layout == Chart3DDataLayout.GridData
                    && _gridData.IsDefault
                    && _irGridData.IsDefault
                    && _unboundData.IsDefault;
            }
        }

        #endregion

        #region overridden

        /// <summary>
        /// Initializes this instance with the values from another one. 
        /// </summary>
        /// <param name="source">The source object to intialize the values from.</param>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source); // call the inherited implementation first

            // if source is of different type, nothing more to do:

            Chart3DData src = source as Chart3DData;
            // A source of another type copies only the base part.
            if (src == null) return;

            // copy the property values:

            _layout = src._layout;
            // Sub-objects are copied into the existing instances, never replaced, so the getters
            // and their subscriptions stay valid.
            _gridData.AssignFrom(src._gridData);
            _irGridData.AssignFrom(src._irGridData);
            _unboundData.AssignFrom(src._unboundData);
        }

        /// <summary>
        /// Returns the C1PropsTable instance to read/write the class public properties.
        /// </summary>
        internal override C1.Win.BeldaTor.Serialization.IC1PropsTable GetPropsTable()
        {
            // The same static table serves every instance.
            return s_PropsTable; // this is full class description
        }

        #endregion

        #endregion


        #endregion
    }
}
