/*
 * Defines the style objects for chart lines and data point symbols, each holding a few drawing
 * settings with change notification and default tracking. Every public setter compares the new
 * value with the stored one and calls OnPropertyChanged only when it differs. IsDefault and the
 * ShouldSerialize methods measure the settings against their defaults. AssignFrom copies the
 * fields straight across after the base copy. Each class owns one static props table whose writer
 * delegates drop default values and whose reader delegates assign fields directly, so loading
 * raises no change notifications.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;

using C1.Win.BeldaTor.Serialization;
using C1.Win.Localization;

namespace C1.Win.FlexReport.Chart
{
    #region ChartLineStyle
    /// <summary>
    /// Contains information about the look of a line.
    /// </summary>
    public class ChartLineStyle : ChartObject
    {
        /// <summary>
        /// _color is the current value and _defColor the baseline that ShouldSerializeColor,
        /// ResetColor and IsDefault compare against; both start transparent until SetDefColor runs.
        /// </summary>
        Color _color = Interop.C1Colors.Transparent;
        Color _defColor = Interop.C1Colors.Transparent;
        /// <summary>
        /// _pattern and _defPattern both start at the enum's default value until SetDefPattern
        /// gives them a per-instance baseline.
        /// </summary>
        ChartLinePattern _pattern;
        double _thickness = c_DefThickness;
        Single _miterLimit = c_DefMiterLimit;
        ChartLineJoin _lineJoin;
        ChartLinePattern _defPattern;

        #region Ctor
        /// <summary>
        /// Initializes a new instance of the ChartLineStyle object.
        /// </summary>
        public ChartLineStyle() : base() { }
        #endregion

        #region Internals
        /// <summary>
        /// Sets the current color and the baseline together, so ShouldSerializeColor returns false
        /// afterwards. It raises no change notification and overwrites any color set earlier.
        /// </summary>
        internal void SetDefColor(Color color)
        {
            _color = _defColor = color;
        }

        /// <summary>
        /// Like SetDefColor, this moves the current pattern and its baseline together, so the
        /// pattern counts as unchanged and no notification is raised.
        /// </summary>
        internal void SetDefPattern(ChartLinePattern pattern)
        {
            _pattern = _defPattern = pattern;
        }
        #endregion

        #region Properties
        private const string c_Color = "Color";
        /// <summary> 
        /// Gets or sets the line color.
        /// </summary> 
        [
        C1Description(typeof(AttrStrings), "ChartLineStyle.Color", "The line color."),
        NotifyParentProperty(true),
        RefreshProperties(RefreshProperties.All),
        ]
        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                // Colors are compared through AreColorsEqual rather than ==, and an equal value
                // returns early so listeners are not told of a change that did not happen.
                if (Interop.C1Colors.AreColorsEqual(_color, value))
                    return;
                _color = value;
                OnPropertyChanged(c_Color);
            }
        }

        /// <summary>
        /// The comparison is against this instance's baseline, not a fixed constant. After
        /// SetDefColor(Red), a Color of Red gives false and a Color of Blue gives true.
        /// </summary>
        internal bool ShouldSerializeColor()
        {
            return Interop.C1Colors.AreColorsEqual(_color, _defColor) == false;
        }

        /// <summary>
        /// The field is written directly and OnPropertyChanged is called unconditionally, so the
        /// notification fires even when the color already equals the baseline, unlike the setter.
        /// </summary>
        internal void ResetColor()
        {
            _color = _defColor;
            OnPropertyChanged(c_Color);
        }

        private const string c_Pattern = "Pattern";
        /// <summary> 
        /// Gets or sets the line style.
        /// </summary> 
        [
        C1Description(typeof(AttrStrings), "ChartLineStyle.Pattern", "The line pattern."),
        NotifyParentProperty(true),
        RefreshProperties(RefreshProperties.All)
        ]
        public ChartLinePattern Pattern
        {
            get
            {
                return _pattern;
            }
            set
            {
                if (_pattern == value)
                    return;
                _pattern = value;
                OnPropertyChanged(c_Pattern);
            }
        }

        /// <summary>
        /// Like ShouldSerializeColor, this compares against the per-instance baseline set by
        /// SetDefPattern.
        /// </summary>
        internal bool ShouldSerializePattern()
        {
            return _pattern != _defPattern;
        }

        /// <summary>
        /// Goes through the Pattern setter, so a notification is raised only when the pattern
        /// actually differs from the baseline.
        /// </summary>
        private void ResetPattern()
        {
            Pattern = _defPattern;
        }

        private const string c_Thickness = "Thickness";
        /// <summary>
        /// 15 twips is 1/96 inch at 1440 twips per inch. The same constant feeds the field
        /// initializer, the DefaultValue attribute, IsDefault and the writer, so all four stay in
        /// step.
        /// </summary>
        private const double c_DefThickness = 15d;
        /// <summary> 
        /// Gets or sets the line thickness, in twips.
        /// </summary> 
        [
        C1Description(typeof(AttrStrings), "ChartLineStyle.Thickness", "The line thickness, in twips."),
        DefaultValue(c_DefThickness),
        NotifyParentProperty(true),
        RefreshProperties(RefreshProperties.All),
        TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")
        ]
        public double Thickness
        {
            get
            {
                return _thickness;
            }
            set
            {
                // Exact double comparison: only a bit-identical value skips the notification.
                if (_thickness == value)
                    return;
                _thickness = value;
                OnPropertyChanged(c_Thickness);
            }
        }

        private const string c_LineJoin = "LineJoin";
        /// <summary>
        /// The DefaultValue attribute repeats ChartLineJoin.Miter literally instead of using this
        /// constant, so the two must be changed together. IsDefault and the writer rely on the
        /// constant.
        /// </summary>
        private const ChartLineJoin c_DefLineJoin = ChartLineJoin.Miter;
        /// <summary> 
        /// Gets or sets the line join style.
        /// </summary> 
        [
        C1Description(typeof(AttrStrings), "ChartLineStyle.LineJoin", "The line join style."),
        DefaultValue(ChartLineJoin.Miter),
        NotifyParentProperty(true),
        RefreshProperties(RefreshProperties.All)
        ]
        public ChartLineJoin LineJoin
        {
            get
            {
                return _lineJoin;
            }
            set
            {
                if (_lineJoin == value)
                    return;
                _lineJoin = value;
                OnPropertyChanged(c_LineJoin);
            }
        }

        private const string c_MiterLimit = "MiterLimit";
        /// <summary>
        /// Shared by the field initializer, the DefaultValue attribute, IsDefault and the writer,
        /// so one edit changes the default everywhere.
        /// </summary>
        private const Single c_DefMiterLimit = 10f;
        /// <summary> 
        /// Gets or sets the miter limit of line joins.
        /// </summary> 
        [
        C1Description(typeof(AttrStrings), "ChartLineStyle.MiterLimit", "The miter limit of line joins."),
        DefaultValue(c_DefMiterLimit),
        NotifyParentProperty(true),
        RefreshProperties(RefreshProperties.All)
        ]
        public Single MiterLimit
        {
            get
            {
                return _miterLimit;
            }
            set
            {
                if (_miterLimit == value)
                    return;
                _miterLimit = value;
                OnPropertyChanged(c_MiterLimit);
            }
        }
        #endregion

        #region IsDefault
        /// <summary>
        /// Color and pattern are judged against the per-instance baselines, and the other settings
        /// against the constants. Equality is exact, so a thickness of 15.0000001 makes the style
        /// non-default.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                return base.IsDefault
                    && ShouldSerializeColor() == false
                    && _pattern == _defPattern
                    && _thickness == c_DefThickness
                    && _lineJoin == c_DefLineJoin
                    && _miterLimit == c_DefMiterLimit;
            }
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Copies all elements of the style.
        /// </summary>
        /// <param name="source">Source</param>
        public override void AssignFrom(ChartObject source)
        {
            // The base state is copied first. If the source is not a ChartLineStyle, only that
            // base state changes and the line fields keep their values.
            base.AssignFrom(source);
            var src = source as ChartLineStyle;
            if (src == null)
                return;
            // Fields are assigned directly, so no OnPropertyChanged is raised. _defColor and
            // _defPattern are not copied. Example: if the source is red with a red baseline and
            // the target's baseline is blue, the target's ShouldSerializeColor returns true after
            // the copy.
            _color = src._color;
            _pattern = src._pattern;
            _thickness = src._thickness;
            _lineJoin = src._lineJoin;
            _miterLimit = src._miterLimit;
        }

        /// <summary>
        /// Generic over T so that tables for types derived from ChartLineStyle can build on these
        /// same registrations. Each RegisterProp pairs a property name with a writer (w, o) and a
        /// reader (r, o).
        /// </summary>
        internal class PropsTable<T> : C1.Win.BeldaTor.Serialization.C1PropsTable<T>
            where T : ChartLineStyle
        {
            public PropsTable()
            {
                RegisterProp(c_Color, (w, o) =>
                {
                    // Color and pattern have per-instance baselines, so skipping the default is
                    // decided here through ShouldSerialize rather than by passing a default to the
                    // writer.
                    if (o.ShouldSerializeColor())
                        w.WriteColor(c_Color, o._color);
                }, (r, o) =>
                {
                    // Readers assign the field directly, bypassing the setter, so loading raises
                    // no change notifications.
                    o._color = r.ReadColor();
                }
                );

                RegisterProp(c_Pattern, (w, o) =>
                {
                    if (o.ShouldSerializePattern())
                        w.WriteEnum(c_Pattern, o._pattern);
                }, (r, o) =>
                {
                    o._pattern = r.ReadEnum<ChartLinePattern>();
                }
                );

                RegisterProp(c_Thickness, (w, o) =>
                {
                    // The constant default is passed as the third argument. How the writer treats
                    // a value equal to it is left to the writer.
                    w.WriteDouble(c_Thickness, o._thickness, c_DefThickness);
                }, (r, o) =>
                {
                    o._thickness = r.ReadDouble();
                }
                );

                RegisterProp(c_LineJoin, (w, o) =>
                {
                    w.WriteEnum(c_LineJoin, o._lineJoin, c_DefLineJoin);
                }, (r, o) =>
                {
                    // Read as ChartLineJoin, matching the enum written by the writer above.
                    o._lineJoin = r.ReadEnum<ChartLineJoin>();
                }
                );

                RegisterProp(c_MiterLimit, (w, o) =>
                {
                    w.WriteFloat(c_MiterLimit, o._miterLimit, c_DefMiterLimit);
                }, (r, o) =>
                {
                    o._miterLimit = r.ReadFloat();
                }
                );
            }
        }
        /// <summary>
        /// One table is shared by every instance and built once when the type initializes.
        /// </summary>
        private static readonly PropsTable<ChartLineStyle> s_PropsTable = new PropsTable<ChartLineStyle>();

        /// <summary>
        /// Returns the shared table, so each ChartLineStyle serializes through the same registered
        /// delegates.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
        #endregion
    }
    #endregion

    #region ChartSymbolStyle
    /// <summary>
    /// Contains information about the look of a data point symbol.
    /// </summary>
    public class ChartSymbolStyle : ChartObject
    {
        /// <summary>
        /// Unlike ChartLineStyle, the defaults here are fixed static values, with no per-instance
        /// baselines. The colors are static readonly because Color cannot be a const.
        /// </summary>
        private static readonly Color c_DefColor = Interop.C1Colors.Transparent;
        private static readonly Color c_DefOutlineColor = Interop.C1Colors.Transparent;
        private const Double c_DefOutlineWidth = 15d;
        private const ChartSymbolShape c_DefShape = ChartSymbolShape.Box;
        /// <summary>
        /// 75 twips is 5/96 inch, and the 15-twip outline is 1/96 inch. Both defaults are shared by
        /// the initializers, the attributes, IsDefault and the writers.
        /// </summary>
        private const Double c_DefSize = 75d;
        Color _color = c_DefColor;
        Color _outlineColor = c_DefOutlineColor;
        double _outlineWidth = c_DefOutlineWidth;
        ChartSymbolShape _shape = c_DefShape;
        double _size = c_DefSize;

        #region Ctor
        /// <summary>
        /// Initializes a new instance of the ChartSymbolStyle object.
        /// </summary>
        public ChartSymbolStyle() : base() { }
        #endregion

        #region Properties
        private const string c_Color = "Color";
        /// <summary> 
        /// Gets or sets the color of the data point symbol.
        /// </summary> 
        [
        C1Description(typeof(AttrStrings), "ChartSymbolStyle.Color", "The color of the data point symbol."),
        NotifyParentProperty(true),
        RefreshProperties(RefreshProperties.All)
        ]
        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                // AreColorsEqual decides equality. An equal color returns early without a
                // notification.
                if (Interop.C1Colors.AreColorsEqual(_color, value))
                    return;
                _color = value;
                OnPropertyChanged(c_Color);
            }
        }

        /// <summary>
        /// Returns true for any color that AreColorsEqual finds different from the fixed
        /// transparent default.
        /// </summary>
        internal bool ShouldSerializeColor()
        {
            return Interop.C1Colors.AreColorsEqual(_color, c_DefColor) == false;
        }

        /// <summary>
        /// Goes through the setter, so a notification fires only when the color was not already the
        /// default.
        /// </summary>
        internal void ResetColor()
        {
            Color = c_DefColor;
        }

        private const string c_OutlineColor = "OutlineColor";
        /// <summary> 
        /// Gets or sets the outline color of the data point symbol.
        /// </summary> 
        [
        C1Description(typeof(AttrStrings), "ChartSymbolStyle.OutlineColor", "The outline color of the data point symbol."),
        NotifyParentProperty(true),
        RefreshProperties(RefreshProperties.All)
        ]
        public Color OutlineColor
        {
            get
            {
                return _outlineColor;
            }
            set
            {
                if (Interop.C1Colors.AreColorsEqual(_outlineColor, value))
                    return;
                _outlineColor = value;
                OnPropertyChanged(c_OutlineColor);
            }
        }

        /// <summary>
        /// Compares against the fixed outline default, and also drives the color check in
        /// IsDefault.
        /// </summary>
        internal bool ShouldSerializeOutlineColor()
        {
            return Interop.C1Colors.AreColorsEqual(_outlineColor, c_DefOutlineColor) == false;
        }

        /// <summary>
        /// Uses the OutlineColor setter, so resetting an outline color that is already at the
        /// default raises nothing.
        /// </summary>
        internal void ResetOutlineColor()
        {
            OutlineColor = c_DefOutlineColor;
        }

        private const string c_OutlineWidth = "OutlineWidth";
        /// <summary> 
        /// Gets or sets the outline width of the data piont symbol, in twips.
        /// </summary> 
        [
        C1Description(typeof(AttrStrings), "ChartSymbolStyle.OutlineWidth", "The outline width of the data piont symbol, in twips."),
        DefaultValue(c_DefOutlineWidth),
        NotifyParentProperty(true),
        RefreshProperties(RefreshProperties.All),
        TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")
        ]
        public double OutlineWidth
        {
            get
            {
                return _outlineWidth;
            }
            set
            {
                // Exact double comparison, as in ChartLineStyle.Thickness.
                if (_outlineWidth == value)
                    return;
                _outlineWidth = value;
                OnPropertyChanged(c_OutlineWidth);
            }
        }

        private const string c_Shape = "Shape";
        /// <summary> 
        /// Gets or sets the shape of the data point symbol.
        /// </summary> 
        [
        C1Description(typeof(AttrStrings), "ChartSymbolStyle.Shape", "The shape of the data point symbol."),
        DefaultValue(ChartSymbolShape.Box),
        NotifyParentProperty(true),
        RefreshProperties(RefreshProperties.All)
        ]
        public ChartSymbolShape Shape
        {
            get
            {
                return _shape;
            }
            set
            {
                // Enum values compare by value. Setting the same shape raises no notification.
                if (_shape == value)
                    return;
                _shape = value;
                OnPropertyChanged(c_Shape);
            }
        }

        private const string c_Size = "Size";
        /// <summary> 
        /// Gets or sets the size of the data point symbol, in twips.
        /// </summary> 
        [
        C1Description(typeof(AttrStrings), "ChartSymbolStyle.Size", "The size of the data point symbol, in twips."),
        DefaultValue(c_DefSize),
        NotifyParentProperty(true),
        RefreshProperties(RefreshProperties.All),
        TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")
        ]
        public double Size
        {
            get
            {
                return _size;
            }
            set
            {
                // Exact comparison: 75.0 and 75.0000001 count as different sizes.
                if (_size == value)
                    return;
                _size = value;
                OnPropertyChanged(c_Size);
            }
        }
        #endregion

        #region IsDefault
        /// <summary>
        /// True only when the base is default and all five symbol settings equal their fixed
        /// defaults. The colors go through AreColorsEqual and the numbers through exact equality.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                return base.IsDefault
                    && ShouldSerializeColor() == false
                    && ShouldSerializeOutlineColor() == false
                    && _outlineWidth == c_DefOutlineWidth
                    && _shape == c_DefShape
                    && _size == c_DefSize;
            }
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Copies all elements of the style.
        /// </summary>
        /// <param name="source">Source</param>
        public override void AssignFrom(ChartObject source)
        {
            // If the source is some other ChartObject type, only the base state is copied.
            base.AssignFrom(source);
            ChartSymbolStyle src = source as ChartSymbolStyle;
            if (src == null)
                return;
            // Fields are assigned directly, so copying raises no change notifications, even when
            // values differ.
            _color = src._color;
            _outlineColor = src._outlineColor;
            _outlineWidth = src._outlineWidth;
            _shape = src._shape;
            _size = src._size;
        }

        /// <summary>
        /// Private and bound to ChartSymbolStyle alone, unlike the generic table in ChartLineStyle,
        /// so derived types cannot reuse it.
        /// </summary>
        private class PropsTable : C1.Win.BeldaTor.Serialization.C1PropsTable<ChartSymbolStyle>
        {
            public PropsTable()
            {
                RegisterProp(c_Color, (w, o) =>
                {
                    // The color write is guarded by ShouldSerializeColor, while shape and the
                    // numeric settings hand their default to the writer instead.
                    if (o.ShouldSerializeColor())
                        w.WriteColor(c_Color, o._color);
                }, (r, o) =>
                {
                    // Assigns the field directly, skipping the setter and its notification.
                    o._color = r.ReadColor();
                }
                );

                RegisterProp(c_OutlineColor, (w, o) =>
                {
                    if (o.ShouldSerializeOutlineColor())
                        w.WriteColor(c_OutlineColor, o._outlineColor);
                }, (r, o) =>
                {
                    o._outlineColor = r.ReadColor();
                }
                );

                RegisterProp(c_Shape, (w, o) =>
                {
                    w.WriteEnum(c_Shape, o._shape, c_DefShape);
                }, (r, o) =>
                {
                    o._shape = r.ReadEnum<ChartSymbolShape>();
                }
                );

                RegisterProp(c_OutlineWidth, (w, o) =>
                {
                    w.WriteDouble(c_OutlineWidth, o._outlineWidth, c_DefOutlineWidth);
                }, (r, o) =>
                {
                    o._outlineWidth = r.ReadDouble();
                }
                );

                RegisterProp(c_Size, (w, o) =>
                {
                    w.WriteDouble(c_Size, o._size, c_DefSize);
                }, (r, o) =>
                {
                    o._size = r.ReadDouble();
                }
                );
            }
        }
        /// <summary>
        /// Shared by all ChartSymbolStyle instances through GetPropsTable.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
        #endregion
    }
    #endregion
}
