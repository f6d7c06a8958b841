/*
 * Holds the settings of a 2D chart's plot area: two flags of its own, a 3D view object, a
 * collection of alarm zones, and a ChartStyle whose base style is the owning area's style. The
 * color and fill properties read and write that style. Each setter and Reset method raises
 * OnPropertyChanged under the property's name constant, and changes inside the view or the zone
 * collection are forwarded under their own names. A static PropsTable maps each name to a writer
 * and a reader. IsDefault and AssignFrom cover the same fields and the same style.
 */
#pragma warning disable 1591

using System.ComponentModel;
using System.Drawing;
using C1.Win.Localization;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Represents plot area of 2D chart.
    /// </summary>
    public class Chart2DPlotArea : ChartRect
    {
        #region fields

        /// <summary>
        /// Each name is used twice: as the property name passed to OnPropertyChanged, and as the
        /// key that PropsTable registers and writes.
        /// </summary>
        const string c_BackColor = "BackColor";
        const string c_BackColor2 = "BackColor2";
        const string c_Boxed = "Boxed";
        const string c_ForeColor = "ForeColor";
        const string c_GradientStyle = "GradientStyle";
        const string c_HatchStyle = "HatchStyle";
        const string c_Opaque = "Opaque";
        const string c_UseAntiAlias = "UseAntiAlias";
        const string c_View3D = "View3D";
        const string c_AlarmZones = "AlarmZones";

        /// <summary>
        /// These defaults feed both the DefaultValue attributes and the default argument given to
        /// WriteBool.
        /// </summary>
        const bool c_DefBoxed = false;
        const bool c_DefUseAntiAlias = false;

        /// <summary>
        /// Boxed and UseAntiAlias live in fields here, not in _style, so IsDefault and AssignFrom
        /// have to handle them separately from the style.
        /// </summary>
        bool _boxed;
        bool _useAntiAlias;
        Chart2DView3D _view3D;
        ChartAlarmZonesCollection _alarmZones;
        /// <summary>
        /// Backs the BackColor, BackColor2, ForeColor, GradientStyle, HatchStyle and Opaque
        /// properties. It is created once in Init and is never replaced.
        /// </summary>
        ChartStyle _style;
        Chart2DArea _area;

        #endregion

        #region object model

        /// <summary>
        /// The area must not be null, because Init reads _area.Style straight away.
        /// </summary>
        internal Chart2DPlotArea(Chart2DArea area)
        {
            _area = area;

            // Init must run after _area is assigned, since it links the new style to the area's
            // style.
            Init();
        }

        void Init()
        {
            _style = new ChartStyle();
            // Links the area's style as the base of this plot area's style.
            _style.SetBaseStyle(_area.Style);

            _view3D = new Chart2DView3D();
            _alarmZones = new ChartAlarmZonesCollection(this);

            // The handlers ignore their event arguments. Any change inside the view or the zone
            // collection is reported as a change of the whole View3D or AlarmZones property.
            _view3D.PropertyChanged += (s, e) => OnPropertyChanged(c_View3D);
            _alarmZones.CollectionChanged += (s, e) => OnPropertyChanged(c_AlarmZones);
        }

        /// <summary>
        /// Hands internal callers the same style object this class reads and writes, so changes
        /// made through it skip OnPropertyChanged.
        /// </summary>
        internal ChartStyle InternalStyle
        {
            get
            {
                return _style;
            }
        }

        /// <summary>
        /// Gets a collection of <see cref="Chart.ChartAlarmZone"/>.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DPlotArea.AlarmZones", "The collection of ChartAlarmZone.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public ChartAlarmZonesCollection AlarmZones
        {
            get 
            { 
                return _alarmZones; 
            }
        }

        /// <summary>
        /// Only a non-empty zone collection counts as set. The PropsTable writer and IsDefault both
        /// rely on this rule.
        /// </summary>
        bool ShouldSerializeAlarmZones()
        {
            return _alarmZones.Count > 0;
        }

        /// <summary>
        /// Specifies whether the plot area has a line around it.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DPlotArea.Boxed", "Specifies whether the plot area has a line around it.")]
        [DefaultValue(c_DefBoxed)]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public bool Boxed
        {
            get
            {
                return _boxed;
            }
            set 
            {
                // Assigning the current value returns early, so no change notice is raised.
                if (_boxed == value) return;

                _boxed = value;
                OnPropertyChanged(c_Boxed);
            }
        }

        /// <summary>
        /// Indicates whether to use antialiasing while rendering chart data.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DPlotArea.UseAntiAlias", "Indicates whether to use anti-aliasing while rendering chart data.")]
        [DefaultValue(c_DefUseAntiAlias)]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public bool UseAntiAlias 
        {
            get 
            {
                return _useAntiAlias;
            }
            set
            {
                if (_useAntiAlias == value) return;

                _useAntiAlias = value;
                OnPropertyChanged(c_UseAntiAlias);
            }
        }

        /// <summary>
        /// Gets the <see cref="Chart.Chart2DView3D"/> object of the plot area. 
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DPlotArea.View3D", "The Chart2DView3D object of the plot area.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public Chart2DView3D View3D 
        {
            get 
            {
                return _view3D;
            }
        }

        bool ShouldSerializeView3D()
        {
            return !_view3D.IsDefault;
        }

        /// <summary>
        /// Gets or sets the background color of the plot area.
        /// </summary>
        /// <remarks>
        /// If the value is not set then backgorund color of the chart is used for filling.
        /// </remarks>
        [C1Description(typeof(AttrStrings), "Chart2DPlotArea.BackColor", "The background color of the plot area.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public Color BackColor
        {
            get
            {
                return _style.BackColor;
            }
            set 
            {
                // The early return needs both conditions: the style must already hold its own
                // BackColor, and that color must be equal to the new one. If the style reports no
                // own value, the assignment always goes ahead and notifies, even when the getter
                // already returns an equal color.
                if (_style.ShouldSerializeBackColor() &&
                    Interop.C1Colors.AreColorsEqual(_style.BackColor, value))
                    return;

                _style.BackColor = value;
                OnPropertyChanged(c_BackColor);
            }
        }
        ///<exclude/>
        public bool ShouldSerializeBackColor()
        {
            return _style.ShouldSerializeBackColor();
        }
        ///<exclude/>
        public void ResetBackColor()
        {
            // Notifies unconditionally, even if no value had been set before the reset.
            _style.ResetBackColor();
            OnPropertyChanged(c_BackColor);
        }

        /// <summary>
        /// Gets or sets the second background color for gradient or hatch style.
        /// </summary>
        /// <remarks>
        /// If the value is not set and style is <b>LinearGradient</b> or <b>HatchUpwardDiagonal</b>,
        /// black color is used.
        /// </remarks>
        [C1Description(typeof(AttrStrings), "Chart2DPlotArea.BackColor2", "The second background color for gradient or hatch style.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public Color BackColor2
        {
            get
            {
                return _style.BackColor2;
            }
            set
            {
                // Uses the same two-part check as BackColor, applied to BackColor2.
                if (_style.ShouldSerializeBackColor2() &&
                    Interop.C1Colors.AreColorsEqual(_style.BackColor2, value))
                    return;

                _style.BackColor2 = value;
                OnPropertyChanged(c_BackColor2);
            }
        }
        ///<exclude/>
        public bool ShouldSerializeBackColor2()
        {
            return _style.ShouldSerializeBackColor2();
        }
        ///<exclude/>
        public void ResetBackColor2()
        {
            _style.ResetBackColor2();
            OnPropertyChanged(c_BackColor2);
        }

        /// <summary>
        /// Gets or sets the foreground color of the plot area.
        /// </summary>
        /// <remarks>
        /// If the value is not set then foreground color of the chart is used.
        /// </remarks>
        [C1Description(typeof(AttrStrings), "Chart2DPlotArea.ForeColor", "The foreground color of the plot area.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public Color ForeColor
        {
            get
            {
                return _style.ForeColor;
            }
            set 
            {
                // Uses the same two-part check as BackColor, applied to ForeColor.
                if (_style.ShouldSerializeForeColor() &&
                    Interop.C1Colors.AreColorsEqual(_style.ForeColor, value))
                    return;

                _style.ForeColor = value;
                OnPropertyChanged(c_ForeColor);
            }
        }
        ///<exclude/>
        public bool ShouldSerializeForeColor()
        {
            return _style.ShouldSerializeForeColor();
        }
        ///<exclude/>
        public void ResetForeColor()
        {
            _style.ResetForeColor();
            OnPropertyChanged(c_ForeColor);
        }


        /// <summary>
        /// Gets or sets the type of gradient background filling.
        /// </summary>
        /// <seealso cref="HatchStyle"/>
        [C1Description(typeof(AttrStrings), "Chart2DPlotArea.GradientStyle", "The type of gradient background filling.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public ChartGradientStyle GradientStyle
        {
            get
            {
                return _style.GradientStyle;
            }
            set 
            {
                // For enums, equality is a plain ==, but the early return still needs the style to
                // report its own value first.
                if (_style.ShouldSerializeGradientStyle() &&
                    _style.GradientStyle == value)
                    return;

                _style.GradientStyle = value;
                OnPropertyChanged(c_GradientStyle);
            }
        }
        ///<exclude/>
        public bool ShouldSerializeGradientStyle()
        {
            return _style.ShouldSerializeGradientStyle();   
        }
        ///<exclude/>
        public void ResetGradientStyle()
        {
            _style.ResetGradientStyle();
            OnPropertyChanged(c_GradientStyle);
        }

        /// <summary>
        /// Gets or sets the type of hatch background filling.
        /// </summary>
        /// <seealso cref="GradientStyle"/>
        [C1Description(typeof(AttrStrings), "Chart2DPlotArea.HatchStyle", "The type of hatch background filling.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public ChartHatchStyle HatchStyle
        {
            get
            {
                return _style.HatchStyle;
            }
            set
            {
                // Follows the GradientStyle pattern: the value is stored and notified unless the
                // style already holds this exact HatchStyle.
                if (_style.ShouldSerializeHatchStyle() &&
                    _style.HatchStyle == value)
                    return;

                _style.HatchStyle = value;
                OnPropertyChanged(c_HatchStyle);
            }
        }
        ///<exclude/>
        public bool ShouldSerializeHatchStyle()
        {
            return _style.ShouldSerializeHatchStyle();
        }
        ///<exclude/>
        public void ResetHatchStyle()
        {
            _style.ResetHatchStyle();
            OnPropertyChanged(c_HatchStyle);
        }

        /// <summary>
        /// Specifies whether the plot area background is opaque.
        /// </summary>
        [C1Description(typeof(AttrStrings), "Chart2DPlotArea.Opaque", "Specifies whether the plot area background is opaque.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public bool Opaque
        {
            get
            {
                return _style.Opaque;
            }
            set
            {
                // Follows the same pattern: the value is stored and notified unless the style
                // already holds this exact Opaque setting.
                if (_style.ShouldSerializeOpaque() &&
                    _style.Opaque == value)
                    return;

                _style.Opaque = value;
                OnPropertyChanged(c_Opaque);
            }
        }
        ///<exclude/>
        public bool ShouldSerializeOpaque()
        {
            return _style.ShouldSerializeOpaque();   
        }
        ///<exclude/>
        public void ResetOpaque()
        {
            _style.ResetOpaque();
            OnPropertyChanged(c_Opaque);
        }

        #endregion

        #region ** C1PropsTable

        /// <summary>
        /// One table is built when the type is initialized and shared by all instances. It holds
        /// lambdas that act on whichever instance they receive.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();

        #region PropsTable

        class PropsTable : PropsTable<Chart2DPlotArea>
        {
            /// <summary>
            /// Each RegisterProp pairs a name with a writer (w, o) and a reader (r, o), where o is
            /// the plot area being saved or loaded.
            /// </summary>
            public PropsTable()
            {
                // read/write value same as default
                RegisterProp(c_Boxed,
                    (w, o) => w.WriteBool(c_Boxed, o._boxed, c_DefBoxed),
                    (r, o) => o._boxed = r.ReadBool());
                // Handled the same way as Boxed: the field is written along with its default, and
                // the reader sets the field directly, bypassing the setter.
                RegisterProp(c_UseAntiAlias,
                    (w, o) => w.WriteBool(c_UseAntiAlias, o._useAntiAlias, c_DefUseAntiAlias),
                    (r, o) => o._useAntiAlias = r.ReadBool());
                // Written only when the view is not default. The reader fills the existing _view3D
                // in place instead of replacing it, so the PropertyChanged handler attached in
                // Init stays connected.
                RegisterProp(c_View3D,
                    (w, o) => { if (o.ShouldSerializeView3D()) w.WriteObject(c_View3D, o._view3D); },
                    (r, o) => r.ReadObject(o._view3D));
                // The style-backed entries write only when ShouldSerialize reports an own value.
                // Their readers assign _style directly, so this class raises no OnPropertyChanged
                // while loading.
                RegisterProp(c_Opaque,
                    (w, o) => { if (o.ShouldSerializeOpaque()) w.WriteBool(c_Opaque, o.Opaque); },
                    (r, o) => o._style.Opaque = r.ReadBool());
                // If the BackColor key is absent from the stored data, this reader is presumably
                // not called, and the style keeps whatever it held before.
                RegisterProp(c_BackColor,
                    (w, o) => { if (o.ShouldSerializeBackColor()) w.WriteColor(c_BackColor, o.BackColor); },
                    (r, o) => o._style.BackColor = r.ReadColor());
                RegisterProp(c_BackColor2,
                    (w, o) => { if (o.ShouldSerializeBackColor2()) w.WriteColor(c_BackColor2, o.BackColor2); },
                    (r, o) => o._style.BackColor2 = r.ReadColor());
                RegisterProp(c_ForeColor,
                    (w, o) => { if (o.ShouldSerializeForeColor()) w.WriteColor(c_ForeColor, o.ForeColor); },
                    (r, o) => o._style.ForeColor = r.ReadColor());
                // Enums go through WriteEnum and the generic ReadEnum, with the target enum type
                // named explicitly.
                RegisterProp(c_GradientStyle,
                    (w, o) => { if (o.ShouldSerializeGradientStyle()) w.WriteEnum(c_GradientStyle, o.GradientStyle); },
                    (r, o) => o._style.GradientStyle = r.ReadEnum<ChartGradientStyle>());
                RegisterProp(c_HatchStyle,
                    (w, o) => { if (o.ShouldSerializeHatchStyle()) w.WriteEnum(c_HatchStyle, o.HatchStyle); },
                    (r, o) => o._style.HatchStyle = r.ReadEnum<ChartHatchStyle>());
                // Empty collections are never written. The reader fills the existing _alarmZones,
                // which keeps the CollectionChanged subscription from Init in place.
                RegisterProp(c_AlarmZones,
                    (w, o) => { if (o.ShouldSerializeAlarmZones()) w.WriteCollection(c_AlarmZones, o._alarmZones); },
                    (r, o) => r.ReadCollection(o._alarmZones));
            }
        }

        #endregion

        /// <summary>
        /// Every instance returns the same shared table.
        /// </summary>
        internal override Win.BeldaTor.Serialization.IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
        #endregion

        #region ** misc
        /// <summary>
        /// True only when every part is at its default. For example, a single alarm zone, Boxed set
        /// to true, or a non-default view is each enough to make this false.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                return
                    base.IsDefault &&
                    !ShouldSerializeAlarmZones() &&
                    !_boxed &&
                    !_useAntiAlias &&
                    _view3D.IsDefault &&
                    _style.IsDefault;
            }
        }
        ///<exclude/>
        public override void AssignFrom(ChartObject source)
        {
            // The base part is always copied. If source is some other ChartObject type, copying
            // stops after that.
            base.AssignFrom(source);

            var src = source as Chart2DPlotArea;

            if (src == null)
                return;

            // The children are copied in place rather than by reassigning references, so the event
            // subscriptions made in Init survive.
            _alarmZones.AssignFrom(src._alarmZones);
            // The flags are copied straight into the fields, so this method raises no Boxed or
            // UseAntiAlias change notices itself.
            _boxed = src._boxed;
            _useAntiAlias = src._useAntiAlias;
            _view3D.AssignFrom(src._view3D);
            _style.AssignFrom(src._style);
        }
        #endregion
    }

}
