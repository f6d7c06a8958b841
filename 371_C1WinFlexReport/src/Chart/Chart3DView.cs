/*
 * Holds the viewing parameters of a 3D chart area: rotations, perspective, viewport scale and
 * shift, axis scales, colors, axis fonts and the ceiling and floor projections. Each setter stores
 * its value and raises a property-change notification named after the property, and changes inside
 * the nested fonts and projections are re-raised under this object's own names. The nine geometric
 * values can be read or written together as a Chart3DViewState snapshot, which View3D compares
 * against a fixed table to name one of the predefined views or report Custom. A static props table
 * defines how each persisted value is written and read back, and IsDefault and AssignFrom cover
 * the same set of values.
 */
using System.ComponentModel;
using System.Drawing;
using C1.Win.Localization;
using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.Serialization;
using C1.Win.DorviRo;


namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Provides view parameters to the  Chart3DArea.
    /// </summary>
    public class Chart3DView : ChartObject
    {
        #region Constants
        /// <summary>
        /// These names do two jobs: they are the property names passed to OnPropertyChanged, and
        /// they are the keys registered in the props table for serialization, so renaming one
        /// changes the persisted format. c_View3D is only used for notification.
        /// </summary>
        private const string c_AutoFit = "AutoFit";
        private const string c_AxisFont = "AxisFont";
        private const string c_AxisTitleFont = "AxisTitleFont";
        private const string c_BackColor = "BackColor";
        private const string c_Boxed = "Boxed";
        private const string c_Ceiling = "Ceiling";
        private const string c_Floor = "Floor";
        private const string c_ForeColor = "ForeColor";
        private const string c_Perspective = "Perspective";
        private const string c_RotationX = "RotationX";
        private const string c_RotationY = "RotationY";
        private const string c_RotationZ = "RotationZ";
        private const string c_TextRotation = "TextRotation";
        private const string c_View3D = "View3D";
        private const string c_ViewportHorizontalShift = "ViewportHorizontalShift";
        private const string c_ViewportScale = "ViewportScale";
        private const string c_ViewportVerticalShift = "ViewportVerticalShift";
        private const string c_XScale = "XScale";
        private const string c_YScale = "YScale";
        /// <summary>
        /// Default values shared by the field initializers, the DefaultValue attributes, the
        /// serialization writers and IsDefault. Changing one changes all four, including which
        /// stored values are omitted on write.
        /// </summary>
        private const bool   c_DefAutoFit = false;
        private const bool   c_DefBoxed = false;
        private const float  c_DefPerspective = 2.5f;
        private const int    c_DefRotationX = 45;
        private const int    c_DefRotationY = 0;
        private const int    c_DefRotationZ = 135;
        private const Chart3DTextRotation c_DefTextRotation = Chart3DTextRotation.Rot3D;
        private const float  c_DefViewportHorizontalShift = 0;
        private const float  c_DefViewportScale = 1;
        private const float  c_DefViewportVerticalShift = 0;
        private const float  c_DefXScale = 1;
        private const float  c_DefYScale = 1;
        #endregion


        /// <summary>
        /// A plain value holder for the nine geometric view parameters (three rotations,
        /// perspective, viewport scale, two viewport shifts, X and Y scale). It raises no
        /// notifications and does no validation; Chart3DView uses it to snapshot or bulk-assign its
        /// view.
        /// </summary>
        internal class Chart3DViewState
        {
            /// <summary>
            /// The position of each entry must match the numeric value of the Chart3DView3D member
            /// it stands for, because GetView casts the index to the enum and the View3D setter
            /// indexes this array with the enum value. Entries built with the four-argument
            /// constructor keep viewport scale 1, shifts 0 and X/Y scale 1.
            /// </summary>
            internal static Chart3DViewState[] PredefinedViews = new Chart3DViewState[] {
                        new Chart3DViewState(),//Default
                        new Chart3DViewState(0, 0, 180, 10000),//XY
                        new Chart3DViewState(180, 0, 180, 10000),//XY1
                        new Chart3DViewState(90, 0, 0, 10000),//XZ
                        new Chart3DViewState(90, 0, 180, 10000),//XZ1
                        new Chart3DViewState(90, 0, 90, 10000),//YZ
                        new Chart3DViewState(90, 0, 270, 10000),//YZ1
                        new Chart3DViewState(60, 0, 60, 1.5f)//Walls
                    };

            /// <summary>
            /// Initial values equal the outer class defaults, so a parameterless instance matches
            /// the Default entry at index 0; _rotY, _shiftX and _shiftY rely on the zero default of
            /// their types.
            /// </summary>
            private int _rotX = c_DefRotationX;
            private int _rotY;
            private int _rotZ = c_DefRotationZ;
            private float _perspective = c_DefPerspective;
            private float _scale = c_DefViewportScale;
            private float _shiftX;
            private float _shiftY;
            private float _scaleX = c_DefXScale;
            private float _scaleY = c_DefYScale;

            /// <summary>
            /// Produces the default view: rotations 45, 0, 135 and perspective 2.5 with unit scales
            /// and no shift.
            /// </summary>
            public Chart3DViewState()
            {
            }

            /// <summary>
            /// Sets every parameter; this is the form Chart3DView.ViewState uses to snapshot its
            /// current fields.
            /// </summary>
            public Chart3DViewState(int rotX, int rotY, int rotZ, float perspective,
                                    float viewScale, float viewHorShift , float viewVertShift,
                                    float scaleX, float scaleY)
            {
                _rotX = rotX;
                _rotY = rotY;
                _rotZ = rotZ;
                _perspective = perspective;
                _scale = viewScale;
                _shiftX = viewHorShift;
                _shiftY = viewVertShift;
                _scaleX = scaleX;
                _scaleY = scaleY;
            }

            /// <summary>
            /// Sets only rotations and perspective; the viewport and axis scales stay at their
            /// defaults. All predefined non-default views are built this way.
            /// </summary>
            public Chart3DViewState(int rotX, int rotY, int rotZ, float perspective)
            {
                _rotX = rotX;
                _rotY = rotY;
                _rotZ = rotZ;
                _perspective = perspective;
            }
            /// <summary>
            /// The properties below are plain get/set wrappers over the fields and accept any
            /// value.
            /// </summary>
            public int RotationX
            {
                get
                {
                    return _rotX;
                }
                set
                {
                    _rotX = value;
                }
            }
            public int RotationY
            {
                get
                {
                    return _rotY;
                }
                set
                {
                    _rotY = value;
                }
            }
            public int RotationZ
            {
                get
                {
                    return _rotZ;
                }
                set
                {
                    _rotZ = value;
                }
            }
            public float Perspective
            {
                get
                {
                    return _perspective;
                }
                set
                {
                    _perspective = value;
                }
            }
            public float ViewportScale
            {
                get
                {
                    return _scale;
                }
                
                set
                {
                    _scale = value;
                }
            }
            public float ViewportHorizontalShift
            {
                get
                {
                    return _shiftX;
                }
                set
                {
                    _shiftX = value;
                }
            }
            public float ViewportVerticalShift
            {
                get
                {
                    return _shiftY;
                }
                set
                {
                    _shiftY = value;
                }
            }

            public float XScale
            {
                get
                { 
                    return _scaleX;
                }
                set
                {
                    _scaleX = value;
                }
            }
            public float YScale
            {
                get
                {
                    return _scaleY;
                }
                set
                {
                    _scaleY = value;
                }
            }

            /// <summary>
            /// Exact equality on all nine values, using == on floats, so any tiny difference such
            /// as a perspective of 2.5001 counts as unequal. A null argument throws
            /// NullReferenceException.
            /// </summary>
            public bool EqualsTo(Chart3DViewState other)
            {
                return _rotX == other._rotX && _rotY == other._rotY && _rotZ == other.RotationZ &&
                        _perspective == other.Perspective && _scale == other._scale && 
                        _shiftX == other.ViewportHorizontalShift && _shiftY == other.ViewportVerticalShift &&
                        _scaleX == other.XScale && _scaleY == other.YScale;
            }

            /// <summary>
            /// Maps a parameter set to the predefined view it equals. Example: rotations 0, 0, 180
            /// with perspective 10000 and default scales and shifts returns index 1, the XY view;
            /// the same values with ViewportScale 2 match nothing and return Custom.
            /// </summary>
            public static Chart3DView3D GetView(Chart3DViewState viewParams)
            {
                // Linear scan in table order; the first match wins, so if two entries were ever
                // identical the lower index would be reported.
                for (int i = 0; i < PredefinedViews.Length; i++)
                {
                    if (viewParams.EqualsTo(PredefinedViews[i]))
                    {
                        // Relies on the table order matching the enum numbering.
                        return (Chart3DView3D)i;
                    }
                }
                // Reached when no entry matches, which includes any change to scale, shift or axis
                // scale away from the values the predefined entries carry.
                return Chart3DView3D.Custom;
            }
        }//end of class Chart3DViewState

        #region Fields
        /// <summary>
        /// Holds this view's colors and font; in Init it is given the area's style as its base
        /// style.
        /// </summary>
        private ChartStyle _style = new ChartStyle();
        private bool _autoFit = c_DefAutoFit;
        private bool _boxed = c_DefBoxed;
        /// <summary>
        /// The cast is a no-op because the constant is already float.
        /// </summary>
        private float _perspective = (float)c_DefPerspective;
        private int _rotationX = c_DefRotationX;
        private int _rotationY = c_DefRotationY;
        private int _rotationZ = c_DefRotationZ;
        private Chart3DTextRotation _textRotation = c_DefTextRotation;
        private float _viewportHorizontalShift = c_DefViewportHorizontalShift;
        private float _viewportScale = c_DefViewportScale;
        private float _viewportVerticalShift = c_DefViewportVerticalShift;
        private float _xScale = c_DefXScale;
        private float _yScale = c_DefYScale;
        /// <summary>
        /// Both holders are created once in Init and never replaced; the setters, reset methods,
        /// reader and AssignFrom all mutate these instances so that the change subscriptions made
        /// in Init stay attached.
        /// </summary>
        private FontHolder _axisFont;
        private FontHolder _axisTitleFont;

        /// <summary>
        /// Created once in Init and exposed read-only; callers change them in place, and those
        /// changes surface as Ceiling or Floor notifications.
        /// </summary>
        private Chart3DProjection _ceiling;
        private Chart3DProjection _floor;

        /// <summary>
        /// The owning area, used only during initialization to obtain the base style.
        /// </summary>
        private Chart3DArea _area;
         
        #endregion

        #region Ctor
        /// <summary>
        /// The area must be non-null because Init reads its Style immediately.
        /// </summary>
        internal Chart3DView(Chart3DArea area)
        {
            _area = area;
            Init();
        }
        #endregion

        #region Implementation
        /// <summary>
        /// Order matters: the base style has to be set before the fonts are built, since both fonts
        /// are cloned from _style.Font, and the child objects must exist before their
        /// PropertyChanged events are subscribed.
        /// </summary>
        private void Init()
        {
            // Dereferences _area, so a null area throws NullReferenceException here.
            ChartStyle baseStyle = _area.Style;            
            _style.SetBaseStyle(baseStyle);
            InitAxisFont();
            InitAxisTitleFont();
            // The projections start in their own default state, which is what
            // ShouldSerializeCeiling and ShouldSerializeFloor compare against through IsDefault.
            _ceiling = new Chart3DProjection();
            _floor = new Chart3DProjection();
            // Each handler ignores the sender and arguments and re-raises a notification under
            // this object's property name, so listeners on Chart3DView see nested edits as changes
            // to Ceiling, Floor, AxisFont or AxisTitleFont.
            _ceiling.PropertyChanged += new PropertyChangedEventHandler((s, e) => { OnPropertyChanged(c_Ceiling); });
            _floor.PropertyChanged += new PropertyChangedEventHandler((s, e) => { OnPropertyChanged(c_Floor); });
            _axisFont.PropertyChanged += new PropertyChangedEventHandler((s, e) => { OnPropertyChanged(c_AxisFont); });
            _axisTitleFont.PropertyChanged += new PropertyChangedEventHandler((s, e) => { OnPropertyChanged(c_AxisTitleFont); });
        }

        /// <summary>
        /// Builds the axis annotation font from the style font with its size set to 10.
        /// </summary>
        private void InitAxisFont()
        {
            // Cloning keeps later size changes from touching the style's own font holder.
            FontHolder axisFont = _style.Font.Clone();
            axisFont.Size = 10;
            // The clone is wrapped again in a new FontHolder with a null second argument; this
            // wrapper is the instance that the events and serialization work with.
            _axisFont = new FontHolder(axisFont, null);
        }
        /// <summary>
        /// Same as InitAxisFont but with size 12 for axis titles.
        /// </summary>
        private void InitAxisTitleFont()
        {
            FontHolder axisTitleFont = _style.Font.Clone();
            axisTitleFont.Size = 12;
            _axisTitleFont = new FontHolder(axisTitleFont, null);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Specifies whether the x/y ratio for 2D projection is calculated automatically. 
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DView.AutoFit", "Specifies whether the x/y ratio for 2D projection is calculated automatically.")]
        [DefaultValue(c_DefAutoFit)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool AutoFit
        {
            get
             {
                return _autoFit;
            }
            set
            {
                // The notification is raised only on an actual change; setting the current value
                // again does nothing.
                if (_autoFit != value)
                {
                    _autoFit = value;
                    OnPropertyChanged(c_AutoFit);
                }
            }
        }

        /// <summary>
        /// The axis annotation font, measured in hundredths of the unit cube size. All axes have the same axis font.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DView.AxisFont", "The axis annotation font, measured in hundredths of the unit cube size. All axes have the same axis font.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public FontHolder AxisFont
        {
            get
            {
                return _axisFont;
            }
            set
            {
                // Copies only the Font out of the given holder into the existing _axisFont, so the
                // instance and its event subscription are kept. A null value throws
                // NullReferenceException, and the notification is raised even when the font is
                // unchanged.
                _axisFont.Font = value.Font;
                OnPropertyChanged(c_AxisFont);
            }
        }

        /// <summary>
        /// Used both by the AxisFont writer in the props table and by IsDefault.
        /// </summary>
        internal bool ShouldSerializeAxisFont()
        {
            return _axisFont.ShouldSerialize();
        }

        /// <summary>
        /// Resets the existing holder in place and then notifies, mirroring the setter.
        /// </summary>
        void ResetAxisFont()
        {
            _axisFont.Reset();
            OnPropertyChanged(c_AxisFont);
        }

        /// <summary>
        /// The axis title font, measured in hundredths of the unit cube size. All axes have the same axis title font.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DView.AxisTitleFont", "The axis title font, measured in hundredths of the unit cube size. All axes have the same axis title font.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public FontHolder AxisTitleFont
        {
            get
            {
                return _axisTitleFont;
            }
            set
            {
                _axisTitleFont.Font = value.Font;
                OnPropertyChanged(c_AxisTitleFont);
            }
        }

        internal bool ShouldSerializeAxisTitleFont()
        {
            return _axisTitleFont.ShouldSerialize();
        }

        void ResetAxisTitleFont()
        {
            _axisTitleFont.Reset();
            OnPropertyChanged(c_AxisTitleFont);
        }

        /// <summary>
        /// The background color of plot cube.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DView.BackColor", "The background color of plot cube.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color BackColor
        {
            get
            {
                return _style.BackColor;
            }
            set
            {
                // Returns early only when the color is already set on this style and equals the
                // new value. When ShouldSerializeBackColor is false the assignment goes through
                // and raises a notification even if the value matches what the getter returns.
                if (_style.ShouldSerializeBackColor() && C1.Win.Interop.C1Colors.AreColorsEqual(_style.BackColor, value))
                {
                    return;
                }

                _style.BackColor = value;
                OnPropertyChanged(c_BackColor);
            }
        }

        /// <summary>
        /// Determines whether the BackColor property should be serialized at runtime.
        /// </summary>
        public bool ShouldSerializeBackColor()
        {
            // Drives the BackColor writer in the props table; when false, no BackColor entry is
            // written.
            return _style.ShouldSerializeBackColor();
        }

        /// <summary>
        /// Resets the BackColor property to its default value.
        /// </summary>
        public void ResetBackColor()
        {
            // Clears the color on the style and always raises a notification.
            _style.ResetBackColor();
            OnPropertyChanged(c_BackColor);
        }

        /// <summary>
        /// The foreground color of plot cube.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DView.ForeColor", "The foreground color of plot cube.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color ForeColor
        {
            get
            {
                return _style.ForeColor;
            }
            set
            {
                if (_style.ShouldSerializeForeColor() && C1.Win.Interop.C1Colors.AreColorsEqual(_style.ForeColor, value))
                {
                    return;
                }

                _style.ForeColor = value;
                OnPropertyChanged(c_ForeColor);
            }
        }

        /// <summary>
        /// Determines whether the ForeColor property should be serialized at runtime.
        /// </summary>
        public bool ShouldSerializeForeColor()
        {
            return _style.ShouldSerializeForeColor();
        }

        /// <summary>
        /// Resets the ForeColor property to its default value.
        /// </summary>
        public void ResetForeColor()
        {
            _style.ResetForeColor();
            OnPropertyChanged(c_ForeColor);
        }

        /// <summary>
        /// Specifies whether all plotting cube edges are rendered.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DView.Boxed", "Specifies whether all plotting cube edges are rendered.")]
        [DefaultValue(c_DefBoxed)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Boxed
        {
            get
            {
                return _boxed;
            }
            set
            {
                // As with the other scalar properties, a notification is raised only when the
                // value changes.
                if (_boxed != value)
                {
                    _boxed = value;
                    OnPropertyChanged(c_Boxed);
                }
            }
        }

        /// <summary>
        /// The Chart3DProject object for ceiling.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DView.Ceiling", "The Chart3DProject object for ceiling.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DProjection Ceiling
        {
            get
            {
                // Get-only: the projection object is replaced never, only edited, and its edits
                // reach listeners through the handler attached in Init.
                return _ceiling;
            }
        }
        private bool ShouldSerializeCeiling()
        {
            // The ceiling is written only when it differs from its default state.
            return !_ceiling.IsDefault;
        }

        /// <summary>
        /// The Chart3DProject object for floor.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DView.Floor", "The Chart3DProject object for floor.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DProjection Floor
        {
            get
            {
                return _floor;
            }
        }
        private bool ShouldSerializeFloor()
        {
            return !_floor.IsDefault;
        }

        /// <summary>
        /// The perspective of 3-D view. Must be a value greater than 1. Higher values reduce the perspective effect and approach a parallel projection.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DView.Perspective", "The perspective of 3-D view. Must be a value greater than 1. Higher values reduce the perspective effect and approach a parallel projection.")]
        [DefaultValue((float)c_DefPerspective)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public float Perspective
        {
            get
            {
                return _perspective;
            }
            set
            {
                // Stores the value as given; the comparison is an exact float compare, so any
                // different float counts as a change.
                if (_perspective != value)
                {
                    _perspective = value;
                    OnPropertyChanged(c_Perspective);
                }
            }
        }

        /// <summary>
        /// The rotation of the plot cube about the X-axis, in degrees.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DView.RotationX", "The rotation of the plot cube about the X-axis, in degrees.")]
        [DefaultValue(c_DefRotationX)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int RotationX
        {
            get
            {
                return _rotationX;
            }
            set
            {
                // Rotations are whole degrees stored as given, with no wrapping into a 0–360
                // range; 360 and 0 are kept as different values and would not match the same
                // predefined view.
                if (_rotationX != value)
                {
                    _rotationX = value;
                    OnPropertyChanged(c_RotationX);
                }
            }
        }

        /// <summary>
        /// The rotation of the plot cube about the Y-axis, in degrees.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DView.RotationY", "The rotation of the plot cube about the Y-axis, in degrees.")]
        [DefaultValue(c_DefRotationY)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int RotationY
        {
            get
            {
                return _rotationY;
            }
            set
            {
                // Only changes raise a notification.
                if (_rotationY != value)
                {
                    _rotationY = value;
                    OnPropertyChanged(c_RotationY);
                }
            }
        }

        /// <summary>
        /// The rotation of the plot cube about the Z-axis, in degrees.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DView.RotationZ", "The rotation of the plot cube about the Z-axis, in degrees.")]
        [DefaultValue(c_DefRotationZ)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int RotationZ
        {
            get
            {
                return _rotationZ;
            }
            set
            {
                // Only changes raise a notification.
                if (_rotationZ != value)
                {
                    _rotationZ = value;
                    OnPropertyChanged(c_RotationZ);
                }
            }
        }

        /// <summary>
        /// Text rotation for axis titles and axis annotations.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DView.TextRotation", "Text rotation for axis titles and axis annotations.")]
        [DefaultValue(c_DefTextRotation)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DTextRotation TextRotation
        {
            get
            {
                return _textRotation;
            }
            set
            {
                // Only changes raise a notification.
                if (_textRotation != value)
                {
                    _textRotation = value;
                    OnPropertyChanged(c_TextRotation);
                }
            }
        }

        /// <summary>
        /// The horizontal shift of chart viewport.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DView.ViewportHorizontalShift", "The horizontal shift of chart viewport.")]
        [DefaultValue(c_DefViewportHorizontalShift)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public float ViewportHorizontalShift
        {
            get
            {
                return _viewportHorizontalShift;
            }
            set
            {
                // Only changes raise a notification; a change here turns View3D into Custom
                // because no predefined entry has a nonzero shift.
                if (_viewportHorizontalShift != value)
                {
                    _viewportHorizontalShift = value;
                    OnPropertyChanged(c_ViewportHorizontalShift);
                }
            }
        }

        /// <summary>
        /// Specifies the degree of scaling (zooming) of chart viewport up or down from a full (maximal, non-clipped) view.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DView.ViewportScale", "Specifies the degree of scaling (zooming) of chart viewport up or down from a full (maximal, non-clipped) view.")]
        [DefaultValue(c_DefViewportScale)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public float ViewportScale
        {
            get
            {
                return _viewportScale;
            }
            set
            {
                // Only changes raise a notification; any value other than 1 makes View3D report
                // Custom.
                if (_viewportScale != value)
                {
                    _viewportScale = value;
                    OnPropertyChanged(c_ViewportScale);
                }
            }
        }

        /// <summary>
        /// The vertical shift of chart viewport.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DView.ViewportVerticalShift", "The vertical shift of chart viewport.")]
        [DefaultValue(c_DefViewportVerticalShift)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public float ViewportVerticalShift
        {
            get
            {
                return _viewportVerticalShift;
            }
            set
            {
                // Only changes raise a notification.
                if (_viewportVerticalShift != value)
                {
                    _viewportVerticalShift = value;
                    OnPropertyChanged(c_ViewportVerticalShift);
                }
            }
        }

        /// <summary>
        /// The amount of scaling in the X-axis direction, measured as relation to the height (Z-axis) of the cube.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DView.XScale", "The amount of scaling in the X-axis direction, measured as relation to the height (Z-axis) of the cube.")]
        [DefaultValue(c_DefXScale)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public float XScale
        {
            get
            {
                return _xScale;
            }
            set
            {
                // Only changes raise a notification; any value other than 1 makes View3D report
                // Custom.
                if (_xScale != value)
                {
                    _xScale = value;
                    OnPropertyChanged(c_XScale);
                }
            }
        }

        /// <summary>
        /// The amount of scaling in the Y-axis direction, measured as relation to the height (Z-axis) of the cube.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DView.YScale", "The amount of scaling in the Y-axis direction, measured as relation to the height (Z-axis) of the cube.")]
        [DefaultValue(c_DefYScale)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public float YScale
        {
            get
            {
                return _yScale;
            }
            set
            {
                // Only changes raise a notification.
                if (_yScale != value)
                {
                    _yScale = value;
                    OnPropertyChanged(c_YScale);
                }
            }
        }

        /// <summary>
        /// The predefined view.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart3DView.View3D", "The predefined view.")]
        [DefaultValue(Chart3DView3D.Default)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Chart3DView3D View3D
        {
            get
            {
                // Computed on every read from the current fields, so it has no storage of its own
                // and is not registered for serialization; the persisted rotations and scales
                // determine it on load.
                return Chart3DViewState.GetView(this.ViewState);
            }
            set
            {
                // Custom names no parameter set, so assigning it leaves the view unchanged and
                // raises nothing.
                if (value == Chart3DView3D.Custom)
                    return;

                // Comparing against the current computed view means re-selecting the active view
                // does nothing.
                if (View3D != value)
                {
                    // The enum value doubles as an index into PredefinedViews.
                    int idx = (int)value;
                    // An enum value past the end of the table leaves the fields untouched, though
                    // the notification below is still raised.
                    if(idx < Chart3DViewState.PredefinedViews.Length)
                        ViewState = Chart3DViewState.PredefinedViews[idx];
                    
                    // Only the View3D notification is raised; no separate RotationX, Perspective
                    // or scale notifications are sent for the fields copied by the ViewState
                    // setter.
                    OnPropertyChanged(c_View3D);
                }
            }
        }

        #endregion

        /// <summary>
        /// Bulk access to the nine geometric fields used by View3D.
        /// </summary>
        internal Chart3DViewState ViewState
        {
            get
            {
                // Each read returns a new instance, so changing the returned object does not
                // affect this view.
                return new Chart3DViewState(_rotationX, _rotationY, _rotationZ, _perspective,
                                        _viewportScale, _viewportHorizontalShift, _viewportVerticalShift,
                                        _xScale, _yScale);
            }
            // Copies the values out of the given state into the fields, so the shared
            // PredefinedViews entries are never held or modified. No notifications or equality
            // checks happen here; callers that need them must raise them.
            set
            {
                _rotationX = value.RotationX;
                _rotationY = value.RotationY;
                _rotationZ = value.RotationZ;
                _perspective = value.Perspective;
                _viewportScale = value.ViewportScale;
                _viewportHorizontalShift = value.ViewportHorizontalShift;
                _viewportVerticalShift = value.ViewportVerticalShift;
                _xScale = value.XScale;
                _yScale = value.YScale;
            }

        }

        #region Serialization
        /// <summary>
        /// One table shared by all instances, returned by GetPropsTable.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();

        /// <summary>
        /// Registers, for each persisted property, a writer and a reader keyed by the property
        /// name. Readers assign fields directly rather than going through the public setters, so
        /// loading raises no change notifications.
        /// </summary>
        class PropsTable : C1PropsTable<Chart3DView>
        {
            public PropsTable()
            {
                // Scalar writers receive the default value alongside the current one; the bool,
                // float, int and enum entries here all follow this pattern.
                base.RegisterProp(c_AutoFit,
                    (w, o) => w.WriteBool(c_AutoFit, o._autoFit, c_DefAutoFit),
                    (r, o) => o._autoFit = r.ReadBool());
                base.RegisterProp(c_Boxed,
                    (w, o) => w.WriteBool(c_Boxed, o._boxed, c_DefBoxed),
                    (r, o) => o._boxed = r.ReadBool());
                // Colors have no default constant; they are written only when the style reports
                // them as set, and read straight into the style.
                base.RegisterProp(c_BackColor,
                    (w, o) => { if (o.ShouldSerializeBackColor()) w.WriteColor(c_BackColor, o.BackColor); },
                    (r, o) => o._style.BackColor = r.ReadColor());
                base.RegisterProp(c_ForeColor,
                    (w, o) => { if (o.ShouldSerializeForeColor()) w.WriteColor(c_ForeColor, o.ForeColor); },
                    (r, o) => o._style.ForeColor = r.ReadColor());
                base.RegisterProp(c_Perspective, 
                    (w, o) => w.WriteFloat(c_Perspective, o._perspective, c_DefPerspective),
                    (r, o) => o._perspective = r.ReadFloat());
                base.RegisterProp(c_ViewportHorizontalShift,
                    (w, o) => w.WriteFloat(c_ViewportHorizontalShift, o._viewportHorizontalShift, c_DefViewportHorizontalShift),
                    (r, o) => o._viewportHorizontalShift = r.ReadFloat());
                base.RegisterProp(c_ViewportScale,
                    (w, o) => w.WriteFloat(c_ViewportScale, o._viewportScale, c_DefViewportScale),
                    (r, o) => o._viewportScale = r.ReadFloat());
                base.RegisterProp(c_ViewportVerticalShift,
                    (w, o) => w.WriteFloat(c_ViewportVerticalShift, o._viewportVerticalShift, c_DefViewportVerticalShift),
                    (r, o) => o._viewportVerticalShift = r.ReadFloat());
                base.RegisterProp(c_XScale,
                    (w, o) => w.WriteFloat(c_XScale, o._xScale, c_DefXScale),
                    (r, o) => o._xScale = r.ReadFloat());
                base.RegisterProp(c_YScale,
                    (w, o) => w.WriteFloat(c_YScale, o._yScale, c_DefYScale),
                    (r, o) => o._yScale = r.ReadFloat());
                base.RegisterProp(c_RotationX,
                    (w, o) => w.WriteInt(c_RotationX, o._rotationX, c_DefRotationX),
                    (r, o) => o._rotationX = r.ReadInt());
                base.RegisterProp(c_RotationY,
                    (w, o) => w.WriteInt(c_RotationY, o._rotationY, c_DefRotationY),
                    (r, o) => o._rotationY = r.ReadInt());
                base.RegisterProp(c_RotationZ,
                    (w, o) => w.WriteInt(c_RotationZ, o._rotationZ, c_DefRotationZ),
                    (r, o) => o._rotationZ = r.ReadInt());
                base.RegisterProp(c_TextRotation,
                    (w, o) => w.WriteEnum<Chart3DTextRotation>(c_TextRotation, o._textRotation, c_DefTextRotation),
                    (r, o) => o._textRotation = r.ReadEnum<Chart3DTextRotation>());
                // The projections are read into the existing instances rather than replaced, which
                // keeps the Init subscriptions attached; they are written only when not in their
                // default state.
                base.RegisterProp(c_Ceiling,
                    (w, o) => { if (o.ShouldSerializeCeiling()) w.WriteObject(c_Ceiling, o._ceiling, false, false); },
                    (r, o) => r.ReadObject(o._ceiling, null));
                base.RegisterProp(c_Floor,
                    (w, o) => { if (o.ShouldSerializeFloor()) w.WriteObject(c_Floor, o._floor, false, false); },
                    (r, o) => r.ReadObject(o._floor, null));
                // Fonts are likewise read into the existing holders and written only when
                // ShouldSerialize on the holder returns true.
                base.RegisterProp(c_AxisFont,
                    (w, o) => { if (o.ShouldSerializeAxisFont()) w.WriteFont(c_AxisFont, o._axisFont); },
                    (r, o) => r.ReadFont(o._axisFont));
                base.RegisterProp(c_AxisTitleFont,
                    (w, o) => { if (o.ShouldSerializeAxisTitleFont()) w.WriteFont(c_AxisTitleFont, o._axisTitleFont); },
                    (r, o) => r.ReadFont(o._axisTitleFont));
            }
        }
        #endregion

        #region ** IC1Cloneable interface
        /// <summary>
        /// Hands the shared static table to the serialization infrastructure.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// True only when the base object, the style and every value handled here are at their
        /// defaults.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                // Floats are compared exactly against the defaults, so a perspective of 2.5000002
                // already makes the view non-default. The font checks use the same ShouldSerialize
                // tests as the writers.
                return base.IsDefault && _style.IsDefault &&
                    _autoFit == c_DefAutoFit &&
                    _boxed == c_DefBoxed &&
                    _perspective == c_DefPerspective &&
                    _rotationX == c_DefRotationX &&
                    _rotationY == c_DefRotationY &&
                    _rotationZ == c_DefRotationZ &&
                    _textRotation == c_DefTextRotation &&
                    _viewportHorizontalShift == c_DefViewportHorizontalShift &&
                    _viewportScale == c_DefViewportScale &&
                    _viewportVerticalShift == c_DefViewportVerticalShift &&
                    _xScale == c_DefXScale &&
                    _yScale == c_DefYScale && 
                    !ShouldSerializeAxisFont() && !ShouldSerializeAxisTitleFont() 
                    && _ceiling.IsDefault && _floor.IsDefault;
            }
        }

        /// <summary>
        /// Assigns property values from the source Chart3DView instance.
        /// </summary>
        /// <param name="source">The source object.</param>
        public override void AssignFrom(ChartObject source)
        {
            // The base class values are copied first; the rest is copied only when the source is
            // also a Chart3DView.
            base.AssignFrom(source);

            // For any other ChartObject type the cast yields null and only the base values are
            // copied.
            Chart3DView d = source as Chart3DView;

            if (d != null)
            {
                // All assignments write fields directly, so no change notifications are raised by
                // this method.
                this._style.AssignFrom(d._style);
                this._autoFit = d._autoFit;
                this._boxed = d._boxed;
                this._perspective = d._perspective;
                this._rotationX = d._rotationX;
                this._rotationY = d._rotationY;
                this._rotationZ = d._rotationZ;
                this._textRotation = d._textRotation;
                this._viewportHorizontalShift = d._viewportHorizontalShift;
                this._viewportScale = d._viewportScale;
                this._viewportVerticalShift = d._viewportVerticalShift;
                this._xScale = d._xScale;
                this._yScale = d._yScale;
                // Fonts are copied into the existing holders rather than sharing the source's
                // instances, so the two views stay independent and this view's subscriptions
                // remain in place.
                this._axisFont.AssignFrom(d._axisFont);
                this._axisTitleFont.AssignFrom(d._axisTitleFont);
                // The projections are copied in place for the same reason as the fonts.
                this._ceiling.AssignFrom(d._ceiling);
                this._floor.AssignFrom(d._floor);
            }
        }


        #endregion

    }
}
