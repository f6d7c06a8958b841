/*
 * Holds the origin and the row and column spacing of a regular grid dataset as four doubles. Each
 * setter stores a new value and reports it through OnPropertyChanged under the same name string
 * that keys the property in the serialization table. IsDefault compares the fields with the
 * default constants. AssignFrom copies the fields directly. A single static props table supplies a
 * write and a read delegate per property, and each delegate takes the instance as an argument.
 */
namespace C1.Win.FlexReport.Chart
{
    using System.ComponentModel;
    using System.Drawing.Design;
    using C1.Win.DorviRo;
    using C1.Win.Localization;
    using C1.Win.BeldaTor.Serialization;

    /// <summary>
    /// Represents the dataset for <see cref="C1.Win.VeldeRix.Chart3DGrid"/> and <see cref="C1.Win.VeldeRix.Chart3DIrGrid"/>.
    /// </summary>
    public class Chart3DGridData : ChartObject
    {
        #region Initialize

        #region Properties' name

        /// <summary>
        /// Each name is both the argument to OnPropertyChanged and the key and element name in
        /// PropsTable, so renaming one changes both the notification and the serialized name.
        /// </summary>
        private const string c_RowOrigin = "RowOrigin";
        private const string c_ColumnOrigin = "ColumnOrigin";
        private const string c_RowDelta = "RowDelta";
        private const string c_ColumnDelta = "ColumnDelta";

        #endregion

        #region Properties' default value

        /// <summary>
        /// These constants feed the DefaultValue attributes, the IsDefault check and the default
        /// passed to WriteDouble, so they must match the field initializers below.
        /// </summary>
        private const double c_DefRowOrigin = 0;
        private const double c_DefColumnOrigin = 0;
        private const double c_DefRowDelta = 1;
        private const double c_DefColumnDelta = 1;

        #endregion

        #region Properties' value variable

        /// <summary>
        /// The initializers equal the c_Def constants, so a freshly built instance has default
        /// values in all four fields.
        /// </summary>
        private double _rowOrigin = 0;
        private double _columnOrigin = 0;
        private double _rowDelta = 1;
        private double _columnDelta = 1;

        #endregion

        #endregion

        #region Implements properties

        /// <summary>
        /// Gets or sets the Y-coordinate of the grid origin.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DGridData.RowOrigin", "The Y-coordinate of the grid origin.")]
        [DefaultValue(c_DefRowOrigin)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double RowOrigin
        {
            get { return _rowOrigin; }
            set
            {
                // This is an exact double comparison: assigning the current value returns without
                // notifying, so setting 0 on a new instance raises nothing, while NaN never equals
                // itself and always notifies.
                if (_rowOrigin == value)
                {
                    return;
                }
                _rowOrigin = value;
                OnPropertyChanged(c_RowOrigin);
            }
        }

        /// <summary>
        /// Gets or sets the X-coordinate of the grid origin.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DGridData.ColumnOrigin", "The X-coordinate of the grid origin.")]
        [DefaultValue(c_DefColumnOrigin)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double ColumnOrigin
        {
            get { return _columnOrigin; }
            set
            {
                if (_columnOrigin == value)
                {
                    return;
                }
                _columnOrigin = value;
                OnPropertyChanged(c_ColumnOrigin);
            }
        }

        /// <summary>
        /// Gets or sets the amount of space between a data value and its neighboring row in grid dataset.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DGridData.RowDelta", "The amount of space between a data value and its neighboring row in grid dataset.")]
        [DefaultValue(c_DefRowDelta)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double RowDelta
        {
            get { return _rowDelta; }
            set
            {
                if (_rowDelta == value)
                {
                    return;
                }
                _rowDelta = value;
                OnPropertyChanged(c_RowDelta);
            }
        }

        /// <summary>
        /// Gets or sets the amount of space between a data value and its neighboring column in grid dataset.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DGridData.ColumnDelta", "The amount of space between a data value and its neighboring column in grid dataset.")]
        [DefaultValue(c_DefColumnDelta)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double ColumnDelta
        {
            get { return _columnDelta; }
            set
            {
                if (_columnDelta == value)
                {
                    return;
                }
                _columnDelta = value;
                OnPropertyChanged(c_ColumnDelta);
            }
        }

        /// <summary>
        /// Determines whether the object is default object.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                // Defaults are matched exactly, so a RowDelta of 1.0 keeps the object default, but
                // 1.0000001 does not.
                return base.IsDefault && _rowOrigin == c_DefRowOrigin && _columnOrigin == c_DefColumnOrigin
                    && _rowDelta == c_DefRowDelta && _columnDelta == c_DefColumnDelta;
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
            // The base state is copied first, so a source that is some other ChartObject type
            // still gets its base part copied before the type test returns.
            base.AssignFrom(source);

            var data = source as Chart3DGridData;
            if (data == null)
            {
                return;
            }
            // These are direct field writes, so they skip the setters' equality checks and their
            // OnPropertyChanged calls.
            _rowOrigin = data._rowOrigin;
            _columnOrigin = data._columnOrigin;
            _rowDelta = data._rowDelta;
            _columnDelta = data._columnDelta;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion

        #region Hools for serialization

        /// <summary>
        /// One table is shared by every instance; its delegates receive the target object as a
        /// parameter and keep no per-instance state.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : C1PropsTable<Chart3DGridData>
        {
            public PropsTable()
            {
                // The writer hands WriteDouble both the value and its default, while the reader
                // assigns the field directly, without the setter's change check or notification.
                RegisterProp(c_RowOrigin, (w, o) => w.WriteDouble(c_RowOrigin, o._rowOrigin, c_DefRowOrigin), (r, o) => o._rowOrigin = r.ReadDouble());
                RegisterProp(c_ColumnOrigin, (w, o) => w.WriteDouble(c_ColumnOrigin, o._columnOrigin, c_DefColumnOrigin), (r, o) => o._columnOrigin = r.ReadDouble());
                RegisterProp(c_RowDelta, (w, o) => w.WriteDouble(c_RowDelta, o._rowDelta, c_DefRowDelta), (r, o) => o._rowDelta = r.ReadDouble());
                RegisterProp(c_ColumnDelta, (w, o) => w.WriteDouble(c_ColumnDelta, o._columnDelta, c_DefColumnDelta), (r, o) => o._columnDelta = r.ReadDouble());
            }
        }

        #endregion
    }
}
