using C1.Win.Localization;
using C1.Win.BeldaTor.Serialization;
using System.ComponentModel;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Defines the which contours or zones to include into the 3-dimensional chart projections.
    /// </summary>
    public class Chart3DProjection : ChartObject
    {
        #region Members

        #region fields

        /// <summary>
        /// One table is shared by every instance, because the read and write delegates take the
        /// object as an argument rather than capturing it.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : C1PropsTable<Chart3DProjection>
        {
            public PropsTable()
            {
                // The writer passes the default so a false value need not be written; a reader
                // that finds no entry leaves the field as it is.
                RegisterProp(c_IsContoured,
                    (w, o) => w.WriteBool(c_IsContoured, o._isContoured, c_DefIsContoured),
                    (r, o) => o._isContoured = r.ReadBool());
                RegisterProp(c_IsZoned,
                    (w, o) => w.WriteBool(c_IsZoned, o._isZoned, c_DefIsZoned),
                    (r, o) => o._isZoned = r.ReadBool());
            }
        }

        // names of the corresponding properties (for C1PropsTable)

        private const string c_IsContoured = "IsContoured";
        private const string c_IsZoned = "IsZoned";

        // default values for the corresponding properties

        private const bool c_DefIsContoured = false;
        private const bool c_DefIsZoned = false;

        // fields of the corresponding properties

        private bool _isContoured;
        private bool _isZoned;

        #endregion

        #region public

        #region properties

        /// <summary>
        /// Specifies whether projected contours are to be drawn.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DProjection.IsContoured", "Specifies whether projected contours are to be drawn.")]
        [DefaultValue(c_DefIsContoured)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool IsContoured
        {
            get { return _isContoured; }
            set
            {
                // Setting the same value raises no change notification, so listeners only ever see
                // real changes.
                if (_isContoured == value) return;
                _isContoured = value;
                OnPropertyChanged(c_IsContoured);
            }
        }

        /// <summary>
        /// Specifies whether the projected zones are to be drawn.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DProjection.IsZoned", "Specifies whether the projected zones are to be drawn.")]
        [DefaultValue(c_DefIsZoned)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool IsZoned
        {
            get { return _isZoned; }
            set
            {
                if (_isZoned == value) return;
                _isZoned = value;
                OnPropertyChanged(c_IsZoned);
            }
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
                // Both flags must stay false for the object to count as default; a new flag has to
                // be added here as well as to the table and AssignFrom.
                return base.IsDefault
                    && !_isContoured
                    && !_isZoned;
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
            // The base part is copied even when the source is another ChartObject type.
            base.AssignFrom(source); // call the inherited implementation first

            // if source is of different type, nothing more to do:

            Chart3DProjection src = source as Chart3DProjection;
            // A source of another type copies only the base part and keeps this object's flags.
            if (src == null) return;

            // copy the property values:

            _isContoured = src._isContoured;
            // Fields are set directly, so copying raises no PropertyChanged for these flags.
            _isZoned = src._isZoned;
        }

        /// <summary>
        /// Returns the C1PropsTable instance to read/write the class public properties.
        /// </summary>
        internal override C1.Win.BeldaTor.Serialization.IC1PropsTable GetPropsTable()
        {
            // The same static table serves every instance, so registering a property affects all
            // of them.
            return s_PropsTable; // this is full class description
        }

        #endregion

        #endregion


        #endregion
    }
}
