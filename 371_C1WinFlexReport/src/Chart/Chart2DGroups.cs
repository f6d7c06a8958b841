/*
 * Holds the two plotting groups of a chart field and a flag that reverses their drawing order. The
 * owning ChartField is stored at construction and both child groups are created once, in Init.
 * Changes inside either child are re-raised on this object under that child's property name.
 * IsDefault, AssignFrom and the static props table let the collection be compared against
 * defaults, copied, and written or read without replacing the child instances.
 */
using System.ComponentModel;
using C1.Win.BeldaTor.Serialization;
using C1.Win.Localization;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// A collection usually consisting of two <see cref="Chart2DGroup"/> objects,
    /// typically defining a foreground (<see cref="Chart2DGroups.Group0"/>) and a background (<see cref="Chart2DGroups.Group1"/>) scale,
    /// sharing their plotting area.
    /// </summary>
    public class Chart2DGroups : ChartObject
    {
        #region internals

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="chart">Parent <see cref="ChartField"/>.</param>
        internal Chart2DGroups(ChartField chart)
        {
            // The parent is stored before Init runs, so it is already set when the child groups
            // are built with this object as their owner.
            _chart = chart;
            Init();
        }

        // initialize internal data
        private void Init()
        {
            _group0 = new Chart2DGroup(this, c_Group1);
            // Only the first group is given a ChartWizardProps instance; the second group has none
            // set here.
            _group0.WizardProps = new ChartWizardProps(_group0);
            _group1 = new Chart2DGroup(this, "Group2");
            // Each child's change is re-raised on this object as a change of Group0 or Group1, so
            // a listener here sees which group changed, but not which property inside it.
            _group0.PropertyChanged += (s, e) =>
            {
                OnPropertyChanged(c_Group0);
            };
            _group1.PropertyChanged += (s, e) =>
            {
                OnPropertyChanged(c_Group1);
            };
        }

        internal ChartField Chart
        {
            get
            {
                return _chart;
            }
        }
        #endregion

        #region constants
        private const string c_ReversedDraw = "ReversedDraw";
        private const string c_Group0 = "Group0";
        private const string c_Group1 = "Group1";

        const bool c_DefReversedDraw = false;
        #endregion

        #region data
        bool _reversedDraw = false;
        Chart2DGroup _group0, _group1;
        ChartField _chart;
        #endregion

        #region public API (data properties and methods)

        /// <summary>
        /// Specifies whether the order in which the <see cref="Chart2DGroups"/> are normally drawn is reversed.
        /// Normal order is <see cref="Group1"/>, <see cref="Group0"/>.
        /// If this is true, the order is <see cref="Group0"/>, <see cref="Group1"/>.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DGroups.ReversedDraw", "Specifies whether the order in which the Chart2DGroups are normally drawn is reversed. Normal order is Group1, Group0. If this is true, the order is Group0, Group1.")]
        [DefaultValue(false)]
        [NotifyParentPropertyAttribute(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool ReversedDraw
        {
            get { return _reversedDraw; }
            set
            {
                // Assigning the current value raises no notification; for example, setting false
                // while the flag is already false does nothing.
                if (_reversedDraw != value)
                {
                    _reversedDraw = value;
                    OnPropertyChanged(c_ReversedDraw);
                }
            }
        }

        /// <summary>
        /// The foreground <see cref="Chart2DGroup"/>.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DGroups.Group0", "The foreground Chart2DGroup.")]
        [NotifyParentPropertyAttribute(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart2DGroup Group0
        {
            get { return _group0; }
        }

        /// <summary>
        /// A private ShouldSerialize method is found by name through System.ComponentModel
        /// reflection, and the props table below also calls it to decide whether to write the
        /// group.
        /// </summary>
        private bool ShouldSerializeGroup0()
        {
            return !_group0.IsDefault;
        }

        /// <summary>
        /// The background <see cref="Chart2DGroup"/>.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DGroups.Group1", "The background Chart2DGroup.")]
        [NotifyParentPropertyAttribute(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart2DGroup Group1
        {
            get { return _group1; }
        }

        private bool ShouldSerializeGroup1()
        {
            return !_group1.IsDefault;
        }

        #endregion

        #region implementation

        #region ChartObject

        /// <summary>
        /// The collection counts as default only when the base state, the flag and both groups are
        /// all default; one changed group makes the whole collection non-default.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                return base.IsDefault &&
                    !_reversedDraw &&
                    _group0.IsDefault && _group1.IsDefault;
            }
        }

        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);

            // A source of another type contributes only the base state, and the flag and groups
            // keep their values.
            Chart2DGroups cg = source as Chart2DGroups;
            if (cg == null)
                return;

            _reversedDraw = cg._reversedDraw;
            // The groups are copied into the existing instances instead of replacing the
            // references, so the PropertyChanged handlers attached in Init stay attached.
            _group0.AssignFrom(cg._group0);
            _group1.AssignFrom(cg._group1);
        }

        // Overrides ChartObject.GetPropsTable.
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion

        /// <summary>
        /// A single static table, built once, is shared by every instance; each lambda receives the
        /// target object as its second argument.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : C1PropsTable<Chart2DGroups>
        {
            public PropsTable()
            {
                // The current flag is written together with the constant default of false.
                RegisterProp(c_ReversedDraw, 
                    (w, o) => { w.WriteBool(c_ReversedDraw, o._reversedDraw, c_DefReversedDraw); }, 
                    (r, o) => { o._reversedDraw = r.ReadBool(); }
                );
                RegisterProp(c_Group0,
                    (w, o) => 
                    { 
                        // A group still at its defaults is not written at all, so reading a stream
                        // without that entry leaves the group as Init built it.
                        if (o.ShouldSerializeGroup0())
                            w.WriteObject(c_Group0, o._group0, false, false); 
                    }, 
                    (r, o) => { r.ReadObject(o._group0, null); }
                );
                RegisterProp(c_Group1,
                    (w, o) => 
                    { 
                        if (o.ShouldSerializeGroup1())
                            w.WriteObject(c_Group1, o._group1, false, false); 
                    }, 
                    (r, o) => { r.ReadObject(o._group1, null); }
                );
            }
        }

        #endregion        
    }
}
