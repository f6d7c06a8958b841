using System;
using System.ComponentModel;
using System.Diagnostics;
#if WINFORMS
using C1.Win.BeldaTor;
using Color = System.Drawing.Color;
using Colors = System.Drawing.Color;
using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.Serialization;
#else
using C1.Xaml.Document;
using Windows.UI;
using C1.Xaml.Document.Serialization;
using C1.Xaml.FlexReport.Rendering;
using C1.Xaml.FlexReport.Serialization;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Provides a field class capable of exporting shapes during the rendering process.
    /// </summary>
    public class ShapeField : FieldBase
    {
        private static readonly PropsTable s_PropsTable = new PropsTable();

        private static readonly Color c_DefShapeBackColor = C1Colors.Transparent;

        /// <summary>
        /// The default width is one pixel expressed in world units, so its numeric value depends on
        /// the unit conversion.
        /// </summary>
        private static readonly double c_DefLineWidth = Unit.Convert(1.0, UnitTypeEnum.Dip, BraneLia.MeasurementUnits);

        private static readonly Color c_DefLineColor = C1Colors.Black;

        private const DashStyle c_DefLineStyle = DashStyle.Solid;

        private ShapeBase _shape;

        private Line _line;

        private C1Brush _shapeBackground;

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeField"/> class.
        /// </summary>
        public ShapeField()
        {
            _line = new Line(c_DefLineWidth, c_DefLineColor, c_DefLineStyle);
            _line.PropertyChanged += LinePropertyChanged;

            _shapeBackground = new C1SolidBrush(c_DefShapeBackColor);
            _shapeBackground.PropertyChanged += ShapeBackgroundPropertyChanged;
        }

        private void LinePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The line and the fill feed the style key, so their changes must drop the cached
            // style. The shape is not part of the key, which is why ShapePropertyChanged only
            // raises the notification.
            ResetStyle();
            OnPropertyChanged();
        }

        private void ShapePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged();
        }
        
        private void ShapeBackgroundPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ResetStyle();
            OnPropertyChanged();
        }

        private bool ShouldSerializeShapeBackground()
        {
            if (_shapeBackground == null)
                return false;

            C1SolidBrush brush = _shapeBackground as C1SolidBrush;

            if (brush == null)
                return true;

            // A transparent solid brush is the default and is not written; any non-solid brush is
            // always written.
            return !C1Colors.AreColorsEqual(brush.Color, c_DefShapeBackColor);
        }

        private void ResetShapeBackground()
        {
            ShapeBackground = new C1SolidBrush(c_DefShapeBackColor);
        }

        private bool ShouldSerializeLine()
        {
            // The line is written only when at least one of style, width or colour differs from
            // the field default.
            return _line.Style != DashStyle.Solid
                || _line.Width != c_DefLineWidth 
                || !C1Colors.AreColorsEqual(_line.Color, c_DefLineColor);
        }

        private void ResetLine()
        {
            _line.Style = DashStyle.Solid;
            _line.Color = c_DefLineColor;
            _line.Width = c_DefLineWidth;
        }

        private bool ShouldSerializeShape()
        {
            return _shape != null;
        }

        private void ResetShape()
        {
            Shape = null;
        }

        #region Overrides

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Shapes have no content that would drive auto-sizing, so both directions default to None.
        /// </summary>
        internal override AutoSizeBehavior GetDefAutoHeight()
        {
            return AutoSizeBehavior.None;
        }
        
        internal override AutoSizeBehavior GetDefAutoWidth()
        {
            return AutoSizeBehavior.None;
        }

        private void InitStyle()
        {
            ShapeStyleKey styleKey = new ShapeStyleKey();
            BuildStyleKey(styleKey);
            
            styleKey.Line = Line;
            styleKey.ShapeBackground = ShapeBackground;
            m_StyleCache.BuildStyle(styleKey);
        }

        internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
        {
            ShapeBrick brick = new ShapeBrick(this);
            brick.RenderObject = new RenderShape();
            brick.RenderFragment = new RenderShapeFragment(brick.RenderObject);
            subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
            subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);
            brick.SplitHorzBehavior = SplitHorzBehavior;
            // Vertical splitting is always off, so a shape is never cut across pages vertically;
            // horizontal splitting follows the field setting.
            brick.SplitVertBehavior = SplitBehavior.Never;

            // The cached style is shared by all bricks of this field and is built only on first
            // use after a reset.
            if (m_StyleCache.Style == null)
                InitStyle();

            brick.RenderObject.Style.Parents = m_StyleCache.Style;
            brick.Bounds = m_RenderBounds;
            return brick;
        }

        internal override void InternalRefreshBrick(FieldBrickBase brick)
        {
            Debug.Assert(this == brick.Field);

            // The style is rebuilt only after ResetStyle cleared it, and only then must the
            // brick's style parent be repointed to the new style.
            if (m_StyleCache.Style == null)
            {
                InitStyle();
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }

            // Each refresh gives the brick its own copy of the shape, so later edits to Shape do
            // not reach bricks that were already rendered.
            if (Shape != null)
                ((ShapeBrick)brick).RenderObject.Shape = Shape.Clone();
        }

        /// <summary>
        /// Auto-sizing returns the current client size, so a shape never grows or shrinks the field
        /// by its content.
        /// </summary>
        internal override double GetContentAutoHeight(double width)
        {
            return GetClientHeight();
        }

        internal override double GetContentAutoWidth(double height)
        {
            return GetClientWidth();
        }

        internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
        {
            autoWidth = GetClientWidth();
            autoHeight = GetClientHeight();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the simple shape type. The default value <see cref="ShapeType.None"/> indicates that no simple shape is used and shape can be defined through the <see cref="Shape"/> property only.
        /// </summary>
        [DefaultValue(ShapeType.None)]
        public ShapeType ShapeType
        {
            get
            {
                if (_shape != null)
                    return _shape.ShapeType;

                return ShapeType.None;
            }
            set
            {
                // Setting the current type is a no-op, so a shape already in place, including its
                // settings, is not replaced by a fresh one.
                if (ShapeType == value)
                    return;

                Shape = ShapeBase.CreateShape(value);
            }
        }

        /// <summary>
        /// Gets or sets the shape.
        /// </summary>
        public ShapeBase Shape
        {
            get
            {
                return _shape;
            }
            set
            {
                // Assigning the same instance does nothing, so no duplicate subscription and no
                // extra change notification.
                if (_shape == value)
                    return;

                if (_shape != null)
                    _shape.PropertyChanged -= ShapePropertyChanged;

                _shape = value;

                if (_shape != null)
                    _shape.PropertyChanged += ShapePropertyChanged;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the shape line settings.
        /// </summary>
        public Line Line
        {
            get
            {
                return _line;
            }
            set
            {
                // Null is rejected so _line is never null, which lets the handlers be detached and
                // attached without null checks.
                if (value == null)
                    throw new ArgumentException();

                if (_line == value)
                    return;
                
                _line.PropertyChanged -= LinePropertyChanged;
                _line = value;
                _line.PropertyChanged += LinePropertyChanged;

                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the shape background color.
        /// </summary>
        public Color ShapeBackColor
        {
            get
            {
                C1SolidBrush brush = ShapeBackground as C1SolidBrush;

                if (brush != null)
                    return brush.Color;

                // With a non-solid brush there is no single colour, so the default colour is
                // reported instead.
                return c_DefShapeBackColor;
            }
            set
            {
                C1SolidBrush brush = ShapeBackground as C1SolidBrush;
                
                // A non-solid brush is replaced by a solid one; an existing solid brush is
                // recoloured in place and its own change event resets the style.
                if (brush == null)
                {
                    ShapeBackground = new C1SolidBrush(value);
                }
                else
                {
                    brush.Color = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the shape background brush.
        /// </summary>
        public C1Brush ShapeBackground
        {
            get
            {
                return _shapeBackground;
            }
            set
            {
                // Null is rejected so _shapeBackground is never null, which the serializer,
                // AssignFrom and the style key rely on.
                if (value == null)
                    throw new ArgumentException();

                if (_shapeBackground == value)
                    return;

                _shapeBackground.PropertyChanged -= ShapeBackgroundPropertyChanged;
                _shapeBackground = value;
                _shapeBackground.PropertyChanged += ShapeBackgroundPropertyChanged;

                ResetStyle();
                OnPropertyChanged();
            }
        }

        #endregion

        #region Assignment

        /// <summary>
        /// Assigns source <see cref="ReportObject"/> object to the current <see cref="ReportObject"/> object.
        /// </summary>
        /// <param name="source">The source <see cref="ReportObject"/> object that should be assigned to the current <see cref="ReportObject"/> object.</param>
        /// <param name="assignName">Indicates whether name of the <see cref="ReportObject"/> object determined by the source parameter should be assigned to the current <see cref="ReportObject"/> object.</param>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);

            ShapeField rhs = source as ShapeField;

            if (rhs == null)
                return;

            // Assign is given the handler so the subscription follows whichever shape instance
            // ends up in _shape.
            ShapeBase.Assign(ref _shape, rhs._shape, ShapePropertyChanged);
            // Copies values into the existing line, keeping this field's subscription rather than
            // sharing the source's Line object.
            _line.AssignFrom(rhs._line);
            // The brush is cloned so the two fields never share one brush. Going through the
            // setter moves the change subscription and resets the style.
            ShapeBackground = (C1Brush)rhs._shapeBackground.Clone();
        }

        #endregion

        // PropsTable.
        private class PropsTable : PropsTable<ShapeField>
        {
            private const string c_Shape = "Shape";

            private const string c_Line = "Line";

            private const string c_ShapeBackground = "ShapeBackground";

            public PropsTable()
            {
                RegisterProp(
                    c_Shape,
                    delegate(C1WriterBase w, ShapeField o)
                    {
                        if (o.ShouldSerializeShape())
                            w.WriteObject(c_Shape, o._shape, false, true);
                    },
                    delegate(C1ReaderBase r, ShapeField o)
                    {
                        o._shape = r.ReadObject(null, null) as ShapeBase;
                    }
                );
                RegisterProp(
                    c_Line,
                    delegate(C1WriterBase w, ShapeField o)
                    {
                        if (o.ShouldSerializeLine())
                            w.WriteObject(c_Line, new LineSerializer() { Line = o._line }, false, false);
                    },
                    delegate(C1ReaderBase r, ShapeField o)
                    {
                        // Reads into the existing _line instance, so the LinePropertyChanged
                        // subscription made in the constructor stays attached.
                        r.ReadObject(new LineSerializer() { Line = o._line }, null);
                    }
                );
                RegisterProp(
                    c_ShapeBackground,
                    delegate(C1WriterBase w, ShapeField o)
                    {
                        w.WriteBrush(c_ShapeBackground, o._shapeBackground, c_DefBackColor);
                    },
                    delegate(C1ReaderBase r, ShapeField o)
                    {
                        // The handler is passed in so the loaded brush can be subscribed in place
                        // of the old one without going through the ShapeBackground setter.
                        r.ReadBrush(ref o._shapeBackground, o.ShapeBackgroundPropertyChanged);
                    }
                );
            }
        }

        private class LineSerializer : TalleRenSerializer.LineSerializer
        {
            private static readonly LinePropsTable s_LinePropsTable = new LinePropsTable();

            internal override Line.PropsTable GetPropsTable()
            {
                return s_LinePropsTable;
            }

            public class LinePropsTable : Line.PropsTable
            {
                /// <summary>
                /// These defaults match the field's own defaults, so the serializer treats the same
                /// values as default that ShouldSerializeLine does.
                /// </summary>
                public override DashStyle GetDefStyle()
                {
                    return c_DefLineStyle;
                }

                public override double GetDefWidth()
                {
                    return c_DefLineWidth;
                }

                public override Color GetDefColor()
                {
                    return c_DefLineColor;
                }
            }
        }


        private class ShapeStyleKey : StyleKey
        {
            public Line Line;

            public C1Brush ShapeBackground;

            public override void BuildStyle(Style style)
            {
                base.BuildStyle(style);

                // The line and fill are cloned into the key so later edits to the field's own Line
                // or brush cannot change a style already cached under this key, or the key's
                // equality.
                Line = (Line)Line.Clone();
                ShapeBackground = (C1Brush)ShapeBackground.Clone();

                // A solid fill is stored as a colour; any other brush is stored as a fill brush.
                style.ShapeLine = Line;
                C1SolidBrush brush = ShapeBackground as C1SolidBrush;
                if (brush == null)
                    style.ShapeFillBrush = ShapeBackground;
                else
                    style.ShapeFillColor = brush.Color;
            }

            public override bool Equals(object obj)
            {            
                // Keys are equal only when the base style, the line and the fill all compare
                // equal, so any change to line or fill yields a separate cached style.
                ShapeStyleKey other = obj as ShapeStyleKey;

                return other != null
                    && base.Equals(obj)
                    && Line.Compare(other.Line)
                    && VisualPrimitive.Compare(ShapeBackground, other.ShapeBackground)
                    ;
            }

            public override int GetHashCode()
            {
                // The line and fill hashes are combined with the base hash so keys that differ
                // only in line or fill tend to hash apart.
                return base.GetHashCode()
                    ^ Line.GetHashCodeInt()
                    ^ ShapeBackground.GetHashCodeInt()
                    ;
            }
        }
    }
}
