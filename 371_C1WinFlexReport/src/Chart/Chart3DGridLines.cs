using System.ComponentModel;
using C1.Win.Localization;
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Defines grid lines for the 3-dimensional charts.
    /// </summary>
    public class Chart3DGridLines : ChartObject
    {
        #region Members

        #region fields

        /// <summary>
        /// One table is shared by every instance; the delegates receive the object to read or
        /// write.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : C1PropsTable<Chart3DGridLines>
        {
            public PropsTable()
            {
                // Each plane flag is written only when it differs from its default of false.
                RegisterProp(c_IsOnXYPlane,
                    (w, o) => w.WriteBool(c_IsOnXYPlane, o._isOnXYPlane, c_DefIsOnXYPlane),
                    (r, o) => o._isOnXYPlane = r.ReadBool());
                RegisterProp(c_IsOnXZPlane,
                    (w, o) => w.WriteBool(c_IsOnXZPlane, o._isOnXZPlane, c_DefIsOnXZPlane),
                    (r, o) => o._isOnXZPlane = r.ReadBool());
                RegisterProp(c_IsOnYZPlane,
                    (w, o) => w.WriteBool(c_IsOnYZPlane, o._isOnYZPlane, c_DefIsOnYZPlane),
                    (r, o) => o._isOnYZPlane = r.ReadBool());

                // The style is written only when it is not default, and it is read into the
                // existing instance, because Style has no setter and the field must keep its
                // change subscription.
                RegisterProp(c_Style, 
                    (w, o) => { if (o.ShouldSerializeStyle()) w.WriteObject(c_Style, o._style, false); }, 
                    (r, o) => r.ReadObject(o._style));
            }
        }

        // names of the corresponding properties (for C1PropsTable)

        private const string c_IsOnXYPlane = "IsOnXYPlane";
        private const string c_IsOnXZPlane = "IsOnXZPlane";
        private const string c_IsOnYZPlane = "IsOnYZPlane";
        private const string c_Style = "Style";

        // default values for the corresponding properties

        private const bool c_DefIsOnXYPlane = false;
        private const bool c_DefIsOnXZPlane = false;
        private const bool c_DefIsOnYZPlane = false;

        // fields of the corresponding properties

        private bool _isOnXYPlane, _isOnXZPlane, _isOnYZPlane;
        private ChartLineStyle _style;

        #endregion

        #region constructors
        /// <summary>
        /// Init must run here so the style exists before any property, IsDefault or reading touches
        /// it.
        /// </summary>
        internal Chart3DGridLines() // just to make it explicit!
        { 
            Init(); 
        }

        // initialize read-only properties and initialize/subscribe sub-objects:

        private void Init()
        {
            // sub-objects:

            _style = new ChartLineStyle();
            // A change inside the style is reported as a change of Style, so the parent sees edits
            // to the sub-object.
            _style.PropertyChanged += delegate { OnPropertyChanged(c_Style); };
        }

        #endregion

        #region public

        #region properties

        /// <summary>
        /// Specifies whether grid lines are to appear on the XY-plane.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DGridLines.IsOnXYPlane", "Specifies whether grid lines are to appear on the XY-plane.")]
        [DefaultValue(c_DefIsOnXYPlane)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool IsOnXYPlane
        {
            get { return _isOnXYPlane; }
            set
            {
                // An unchanged value raises no notification.
                if (_isOnXYPlane == value) return;
                _isOnXYPlane = value;
                OnPropertyChanged(c_IsOnXYPlane);
            }
        }

        /// <summary>
        /// Specifies whether grid lines are to appear on the XZ-plane.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DGridLines.IsOnXZPlane", "Specifies whether grid lines are to appear on the XZ-plane.")]
        [DefaultValue(c_DefIsOnXZPlane)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool IsOnXZPlane
        {
            get { return _isOnXZPlane; }
            set
            {
                if (_isOnXZPlane == value) return;
                _isOnXZPlane = value;
                OnPropertyChanged(c_IsOnXZPlane);
            }
        }

        /// <summary>
        /// Specifies whether grid lines are to appear on the YZ-plane.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DGridLines.IsOnYZPlane", "Specifies whether grid lines are to appear on the YZ-plane.")]
        [DefaultValue(c_DefIsOnYZPlane)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool IsOnYZPlane
        {
            get { return _isOnYZPlane; }
            set
            {
                if (_isOnYZPlane == value) return;
                _isOnYZPlane = value;
                OnPropertyChanged(c_IsOnYZPlane);
            }
        }

        /// <summary>
        /// The line style used to draw the grid.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DGridLines.Style", "The line style used to draw the grid.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartLineStyle Style
        {
            // The style object is created once and never replaced; callers change it in place.
            get { return _style; }
        }

        private bool ShouldSerializeStyle()
        {
            return !_style.IsDefault;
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
                // The object is default only when all three plane flags are false and the style is
                // default too; a new setting must be added here.
                return base.IsDefault
                    && !_isOnXYPlane
                    && !_isOnYZPlane
                    && !_isOnXZPlane
                    && _style.IsDefault;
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

            Chart3DGridLines src = source as Chart3DGridLines;
            // A source of another type copies only the base part.
            if (src == null) return;

            // copy the property values:

            _isOnXYPlane = src._isOnXYPlane;
            _isOnXZPlane = src._isOnXZPlane;
            _isOnYZPlane = src._isOnYZPlane;

            // The style is copied into the existing instance instead of sharing the source's, so
            // the two objects stay independent and the subscription made in Init stays in place.
            _style.AssignFrom(src._style);           // sub-object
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
