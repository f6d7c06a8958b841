/*
 * Bundles the grid dataset and the point dataset of a 3D chart and relays each one's
 * PropertyChanged as a change of GridSet or PointSet. The owning Chart3DData's Layout decides
 * which dataset HasUnboundData consults. Copying and deserializing both fill the two existing
 * instances rather than replacing them, so the subscriptions made in Init stay attached. Each
 * nested set is written only when it is not default.
 */
namespace C1.Win.FlexReport.Chart
{
    using System.ComponentModel;
    using System.Drawing.Design;
    using C1.Win.VeldeRix;
    using C1.Win.Localization;
    using C1.Win.BeldaTor.Serialization;

    /// <summary>
    /// Represents the unbound datasets of a 3D chart.
    /// </summary>
    public class Chart3DUnboundData : ChartObject
    {
        #region Initialize

        private const string c_GridSet = "GridSet";
        private const string c_PointSet = "PointSet";

        private Chart3DDataSetGrid _gridSet;
        private Chart3DDataSetPoint _pointSet;

        /// <summary>
        /// Create an instance of Chart3DUnboundData.
        /// </summary>
        public Chart3DUnboundData(Chart3DData parent)
        {
            // Parent is assigned before Init, so it is already set when the grid set is
            // constructed with this instance.
            Parent = parent;

            Init();
        }

        void Init()
        {
            // The two sets are built once and never reassigned, because the properties are
            // getter-only and both AssignFrom and ReadObject fill them in place. The handlers
            // attached below therefore remain valid for the object's lifetime.
            _gridSet = new Chart3DDataSetGrid(this);
            _pointSet = new Chart3DDataSetPoint();

            // Any change inside a nested set surfaces here under the set's own name, whichever
            // inner property actually changed.
            _gridSet.PropertyChanged += (s, e) => OnPropertyChanged(c_GridSet);
            _pointSet.PropertyChanged += (s, e) => OnPropertyChanged(c_PointSet);
        }

        internal Chart3DData Parent
        {
            get;
            set;
        }
        #endregion

        #region Implements properties

        /// <summary>
        /// Gets an instance of <see cref="Chart3DDataSetGrid"/>.
        /// </summary>
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [C1Description(typeof(AttrStrings), "Chart3DUnboundData.GridSet", "The dataset for GridData or IrGridData layout.")]
        public Chart3DDataSetGrid GridSet
        {
            get { return _gridSet; }
        }

        private bool ShouldSerializeGridSet()
        {
            return !_gridSet.IsDefault;
        }

        /// <summary>
        /// Gets an instance of <see cref="Chart3DDataSetPoint"/>.
        /// </summary>
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [C1Description(typeof(AttrStrings), "Chart3DUnboundData.PointSet", "The dataset for PointData layout.")]
        public Chart3DDataSetPoint PointSet
        {
            get { return _pointSet; }
        }

        private bool ShouldSerializePointSet()
        {
            return !_pointSet.IsDefault;
        }

        /// <summary>
        /// Determines whether the object is default object.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                // All three parts must be default: the base state and both nested sets.
                return base.IsDefault && _gridSet.IsDefault && _pointSet.IsDefault;
            }
        }

        #endregion

        #region Implements methods

        /// <summary>
        /// Copies properties from an existing instance to this instance.
        /// </summary>
        /// <param name="source">An instance of <see cref="ChartObject"/>.</param>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);

            var data = source as Chart3DUnboundData;
            if (data == null)
            {
                return;
            }
            // The copy goes into the existing nested instances, which keeps their PropertyChanged
            // handlers wired to this object.
            _gridSet.AssignFrom(data._gridSet);
            _pointSet.AssignFrom(data._pointSet);
        }

        /// <summary>
        /// Parent must be non-null here. A PointData layout asks the point set, and every other
        /// layout value falls through to the grid set.
        /// </summary>
        internal bool HasUnboundData()
        {
            if (Parent.Layout == Chart3DDataLayout.PointData)
            {
                return _pointSet.HasUnboundData();
            }
            return _gridSet.HasUnboundData();
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion

        #region Hools for serialization

        private static readonly PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : C1PropsTable<Chart3DUnboundData>
        {
            public PropsTable()
            {
                // The grid set is written only when ShouldSerializeGridSet reports a non-default
                // state. When reading, the data goes into the existing _gridSet instance passed to
                // ReadObject.
                RegisterProp(
                    c_GridSet, 
                    (w, o) => {
                        if (o.ShouldSerializeGridSet())
                        {
                            w.WriteObject(c_GridSet, o._gridSet, false, false);
                        }
                    }, 
                    (r, o) => r.ReadObject(o._gridSet, null));
                // Mirrors the grid-set registration for the point set, which is also written only
                // when not default and read back into the existing instance.
                RegisterProp(
                    c_PointSet,
                    (w, o) => {
                        if (o.ShouldSerializePointSet())
                        {
                            w.WriteObject(c_PointSet, o._pointSet, false, false);
                        }
                    }, 
                    (r, o) => r.ReadObject(o._pointSet, null));
            }
        }

        #endregion
    }
}
