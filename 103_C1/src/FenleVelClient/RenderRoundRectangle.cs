using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Xml.Serialization;
using C1.FenleVelClient.NativeSerialization;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
    /// <summary>
    /// Contains the properties that define the appearance of the <see cref="RenderRoundRectangle"/>
    /// render element.
    /// </summary>
    [DoNotObfuscate, Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class RoundRectangleProps : RectangleProps
    {
        #region Native Serialization
        /// <summary>
        /// The new keyword hides the base constant. Rounded-rectangle ids start at 2001, separate
        /// from the ArcProps range at 3001.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal new const int c_pidFirst = 2001;
        /// <summary>
        /// The id is shared with c_pidFirst. Changing it would stop documents already saved from
        /// loading their corner ellipse width.
        /// </summary>
        private const int c_pidEllipseWidth = 2001;
        /// <summary>
        /// This id must stay distinct from the others in the class, or the switch in
        /// NS_DeserializeProp would send two properties to one field.
        /// </summary>
        private const int c_pidEllipseHeight = 2002;
        /// <summary>
        /// No method shown here writes or reads this id.
        /// </summary>
        private const int c_pidResolvedEllipseWidth = 2003;
        /// <summary>
        /// No method shown here writes or reads this id.
        /// </summary>
        private const int c_pidResolvedEllipseHeight = 2004;

        /// <summary>
        /// Base properties are written first and the two corner sizes after them.
        /// </summary>
        internal override void NS_Serialize(C1WriterBase writer)
        {
            // Without this call, the size, line and fill of the rectangle would be missing from
            // the saved output.
            base.NS_Serialize(writer);
            // Unit
            writer.WriteStructProp(
                c_pidEllipseWidth, _ellipseWidth, s_DefEllipseWidth);
            // The default is passed with the value, so the writer can compare the height against
            // the percentage default.
            writer.WriteStructProp(
                c_pidEllipseHeight, _ellipseHeight, s_DefEllipseHeight);
        }

        /// <summary>
        /// Only the two ellipse ids are handled here; every other id falls through to the base.
        /// </summary>
        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            // Matching is on PropId, so the order of properties in the stream does not matter.
            switch (reader.PropId)
            {
                case c_pidEllipseWidth:
                    // Values are read straight into the field without going through CheckCoord. A
                    // stored value is accepted without the check the setter applies.
                    reader.ReadStruct(ref _ellipseWidth);
                    break;

                case c_pidEllipseHeight:
                    // As with the width, the setter's CheckCoord validation is bypassed when a
                    // value is loaded.
                    reader.ReadStruct(ref _ellipseHeight);
                    break;

                default:
                    // Unknown ids, including the inherited rectangle properties, are left to the
                    // base class.
                    base.NS_DeserializeProp(reader);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// The XML name is fixed by the attribute, so renaming the field leaves the saved XML
        /// unchanged.
        /// </summary>
        [XmlAttribute("EllipseWidth")]
        private Unit _ellipseWidth;
        /// <summary>
        /// The XML name is fixed by the attribute, so renaming the field leaves the saved XML
        /// unchanged.
        /// </summary>
        [XmlAttribute("EllipseHeight")]
        private Unit _ellipseHeight;

        /// <summary>
        /// The default is given relative to the rectangle's width rather than as a fixed length, so
        /// the corner rounding keeps its proportion to the rectangle.
        /// </summary>
        internal static readonly Unit s_DefEllipseWidth = (Unit)"5%width";
        /// <summary>
        /// The height default is relative to the height, not the width, so a wide, flat rectangle
        /// gets corners that are wide but shallow.
        /// </summary>
        internal static readonly Unit s_DefEllipseHeight = (Unit)"5%height";

        /// <summary>
        /// Initializes a new instance of the <see cref="RoundRectangleProps"/> class.
        /// </summary>
        public RoundRectangleProps()
        {
            // The field is set from the same static value that ShouldSerialize and the serializer
            // compare against, so a new instance counts as unchanged.
            _ellipseWidth = s_DefEllipseWidth;
            // The field initializer for a value type would otherwise leave a zero-size corner.
            // This assignment gives each new instance the percentage default instead.
            _ellipseHeight = s_DefEllipseHeight;
        }

        /// <summary>
        /// Determines whether the <see cref="EllipseWidth"/> property should be serialized.
        /// </summary>
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        protected bool ShouldSerializeEllipseWidth()
        {
            return !_ellipseWidth.Equals(s_DefEllipseWidth);
        }

        /// <summary>
        /// Determines whether the <see cref="EllipseHeight"/> property should be serialized.
        /// </summary>
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        protected bool ShouldSerializeEllipseHeight()
        {
            // Returns false while the height still equals the default, so an unchanged value is
            // left out of the saved output.
            return !_ellipseHeight.Equals(s_DefEllipseHeight);
        }

        /// <summary>
        /// Assigns values from source.
        /// </summary>
        /// <param name="source">The source <see cref="ShapeProps"/>.</param>
        public override void AssignFrom(ShapeProps source)
        {
            // The base rectangle properties are copied first, so a plain RectangleProps source
            // still transfers size and line.
            base.AssignFrom(source);
            // A source of another props type is allowed; the corner sizes are then left as they
            // are.
            RoundRectangleProps s = source as RoundRectangleProps;
            if (s != null)
            {
                // Fields are copied directly and CheckCoord is skipped. Whatever the source holds
                // is taken as it is.
                _ellipseWidth = s._ellipseWidth;
                // Unit is a value type here, so this assignment gives the target its own copy of
                // the height.
                _ellipseHeight = s._ellipseHeight;
            }
        }
        
        #region Public properties
        /// <summary>
        /// The width of the ellipse, in <see cref="Unit"/>.
        /// </summary>
        public Unit EllipseWidth
        {
            // The stored Unit is returned as it is; any percentage has not yet been resolved
            // against the rectangle's size.
            get
            {
                return _ellipseWidth;
            }
            // The value is checked before it is stored. If CheckCoord throws, the old width is
            // kept.
            set
            {
                // Only the length types that RectangleProps allows are accepted here, so the
                // corner width follows the same rules as a rectangle dimension.
                CheckCoord(value.AsUnit, RectangleProps.s_PossibleLengthTypes);
                // The value is stored only after it has passed the check.
                _ellipseWidth = value;
            }
        }

        /// <summary>
        /// The height of the ellipse, in <see cref="Unit"/>.
        /// </summary>
        public Unit EllipseHeight
        {
            // The stored Unit is returned as it is, percentage included.
            get
            {
                return _ellipseHeight;
            }
            // The value is checked before it is stored. If CheckCoord throws, the old height is
            // kept.
            set
            {
                // The height goes through the same length-type check as the width.
                CheckCoord(value.AsUnit, RectangleProps.s_PossibleLengthTypes);
                // The value is stored only after it has passed the check.
                _ellipseHeight = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// Contains data on the shape and appearance of a "rounded rectangle" shape. Derived from <see cref="RenderRectangle"/>.
    /// </summary>
    [DoNotObfuscate, Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class RenderRoundRectangle : RenderRectangle
    {
        #region Name clashes
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class with default parameters.
        /// </summary>
        public RenderRoundRectangle()
            : this((C1PrintDocument)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class with the specified size.
        /// </summary>
        /// <param name="width">The width of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="height">The height of the rounded rectangle, <see cref="Unit"/>.</param>
        public RenderRoundRectangle(Unit width,
                                      Unit height)
            : this((C1PrintDocument)null, width, height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class with the specified size
        /// and line properties.
        /// </summary>
        /// <param name="width">The width of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="height">The height of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="shapeLine">The line properties.</param>
        public RenderRoundRectangle(Unit width,
                                      Unit height,
                                      LineDef shapeLine)
            : this((C1PrintDocument)null, width, height, shapeLine)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class with the specified size,
        /// line properties, and color of filling.
        /// </summary>
        /// <param name="width">The width of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="height">The height of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="shapeLine">The line properties.</param>
        /// <param name="shapeFillColor">The color of filling. Use null if no fill is necessary.</param>
        public RenderRoundRectangle(Unit width,
                                      Unit height,
                                      LineDef shapeLine,
                                      Color shapeFillColor)
            : this((C1PrintDocument)null, width, height, shapeLine, shapeFillColor)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class with the specified size,
        /// line properties, and brush for filling.
        /// </summary>
        /// <param name="width">The width of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="height">The height of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="shapeLine">The line properties.</param>
        /// <param name="shapeFillBrush">The brush that is used for filling. Use null if no fill is necessary.</param>
        public RenderRoundRectangle(Unit width,
                                      Unit height,
                                      LineDef shapeLine,
                                      Brush shapeFillBrush)
            : this((C1PrintDocument)null, width, height, shapeLine, shapeFillBrush)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class with the specified size.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="height">The height of the rounded rectangle, <see cref="Unit"/>.</param>
        public RenderRoundRectangle(Unit x,
                                      Unit y,
                                      Unit width,
                                      Unit height)
            : this((C1PrintDocument)null, x, y, width, height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class with the specified size
        /// and line properties.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="height">The height of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="shapeLine">The line properties.</param>
        public RenderRoundRectangle(Unit x,
                                      Unit y,
                                      Unit width,
                                      Unit height,
                                      LineDef shapeLine)
            : this((C1PrintDocument)null, x, y, width, height, shapeLine)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class with the specified size,
        /// line properties, and color of filling.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="height">The height of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="shapeLine">The line properties.</param>
        /// <param name="shapeFillColor">The color of filling. Use null if no fill is necessary.</param>
        public RenderRoundRectangle(Unit x,
                                      Unit y,
                                      Unit width,
                                      Unit height,
                                      LineDef shapeLine,
                                      Color shapeFillColor)
            : this((C1PrintDocument)null, x, y, width, height, shapeLine, shapeFillColor)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class with the specified size,
        /// line properties, and brush for filling.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="height">The height of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="shapeLine">The line properties.</param>
        /// <param name="shapeFillBrush">The brush that is used for filling. Use null if no fill is necessary.</param>
        public RenderRoundRectangle(Unit x,
                                      Unit y,
                                      Unit width,
                                      Unit height,
                                      LineDef shapeLine,
                                      Brush shapeFillBrush)
            : this((C1PrintDocument)null, x, y, width, height, shapeLine, shapeFillBrush)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class with the specified size,
        /// line properties, color of filling, and ellipse size.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="height">The height of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="ellipseWidth">The width of the ellipse, in <see cref="Unit"/>.</param>
        /// <param name="ellipseHeight">The height of the ellipse, in <see cref="Unit"/>.</param>
        /// <param name="shapeLine">The line properties.</param>
        /// <param name="shapeFillColor">The color of filling. Use null if no fill is necessary.</param>
        public RenderRoundRectangle(Unit x,
                                      Unit y,
                                      Unit width,
                                      Unit height,
                                      Unit ellipseWidth,
                                      Unit ellipseHeight,
                                      LineDef shapeLine,
                                      Color shapeFillColor)
            : this((C1PrintDocument)null, x, y, width, height, ellipseWidth, ellipseHeight, shapeLine, shapeFillColor)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class with the specified size,
        /// line properties, and brush for filling.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="height">The height of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="ellipseWidth">The width of the ellipse, in <see cref="Unit"/>.</param>
        /// <param name="ellipseHeight">The height of the ellipse, in <see cref="Unit"/>.</param>
        /// <param name="shapeLine">The line properties.</param>
        /// <param name="shapeFillBrush">The brush that is used for filling. Use null if no fill is necessary.</param>
        public RenderRoundRectangle(Unit x,
                                      Unit y,
                                      Unit width,
                                      Unit height,
                                      Unit ellipseWidth,
                                      Unit ellipseHeight,
                                      LineDef shapeLine,
                                      Brush shapeFillBrush)
            : this((C1PrintDocument)null, x, y, width, height, ellipseWidth, ellipseHeight, shapeLine, shapeFillBrush)
        {
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class with default parameters.
        /// </summary>
        /// <param name="document">The owner of this render object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document)
            : base(document)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class with the specified size.
        /// </summary>
        /// <param name="width">The width of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="height">The height of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="document">The owner of this render object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document,
                                      Unit width,
                                      Unit height)
            : base(document, width, height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class with the specified size
        /// and line properties.
        /// </summary>
        /// <param name="width">The width of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="height">The height of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="shapeLine">The line properties.</param>
        /// <param name="document">The owner of this render object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document,
                                      Unit width,
                                      Unit height,
                                      LineDef shapeLine)
            : base(document, width, height, shapeLine)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class with the specified size,
        /// line properties, and color of filling.
        /// </summary>
        /// <param name="width">The width of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="height">The height of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="shapeLine">The line properties.</param>
        /// <param name="shapeFillColor">The color of filling. Use null if no fill is necessary.</param>
        /// <param name="document">The owner of this render object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document,
                                      Unit width,
                                      Unit height,
                                      LineDef shapeLine,
                                      Color shapeFillColor)
            : base(document, width, height, shapeLine, shapeFillColor)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class with the specified size,
        /// line properties, and brush for filling.
        /// </summary>
        /// <param name="width">The width of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="height">The height of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="shapeLine">The line properties.</param>
        /// <param name="shapeFillBrush">The brush that is used for filling. Use null if no fill is necessary.</param>
        /// <param name="document">The owner of this render object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document,
                                      Unit width,
                                      Unit height,
                                      LineDef shapeLine,
                                      Brush shapeFillBrush)
            : base(document, width, height, shapeLine, shapeFillBrush)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class with the specified size.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="height">The height of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="document">The owner of this render object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document,
                                      Unit x,
                                      Unit y,
                                      Unit width,
                                      Unit height)
            : base(document, x, y, width, height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class with the specified size
        /// and line properties.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="height">The height of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="shapeLine">The line properties.</param>
        /// <param name="document">The owner of this render object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document,
                                      Unit x,
                                      Unit y,
                                      Unit width,
                                      Unit height,
                                      LineDef shapeLine)
            : base(document, x, y, width, height, shapeLine)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class with the specified size,
        /// line properties, and color of filling.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="height">The height of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="shapeLine">The line properties.</param>
        /// <param name="shapeFillColor">The color of filling. Use null if no fill is necessary.</param>
        /// <param name="document">The owner of this render object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document,
                                      Unit x,
                                      Unit y,
                                      Unit width,
                                      Unit height,
                                      LineDef shapeLine,
                                      Color shapeFillColor)
            : base(document, x, y, width, height, shapeLine, shapeFillColor)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class with the specified size,
        /// line properties, and brush for filling.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="height">The height of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="shapeLine">The line properties.</param>
        /// <param name="shapeFillBrush">The brush that is used for filling. Use null if no fill is necessary.</param>
        /// <param name="document">The owner of this render object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document,
                                      Unit x,
                                      Unit y,
                                      Unit width,
                                      Unit height,
                                      LineDef shapeLine,
                                      Brush shapeFillBrush)
            : base(document, x, y, width, height, shapeLine, shapeFillBrush)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class with the specified size,
        /// line properties, color of filling, and ellipse size.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="height">The height of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="ellipseWidth">The width of the ellipse, in <see cref="Unit"/>.</param>
        /// <param name="ellipseHeight">The height of the ellipse, in <see cref="Unit"/>.</param>
        /// <param name="shapeLine">The line properties.</param>
        /// <param name="shapeFillColor">The color of filling. Use null if no fill is necessary.</param>
        /// <param name="document">The owner of this render object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document,
                                      Unit x,
                                      Unit y,
                                      Unit width,
                                      Unit height,
                                      Unit ellipseWidth,
                                      Unit ellipseHeight,
                                      LineDef shapeLine,
                                      Color shapeFillColor)
            : this(document, x, y, width, height, shapeLine, shapeFillColor)
        {
            // These assignments go through the property setters, so CheckCoord validates both
            // values. They also replace the percentage defaults set when the props were created.
            RoundRectangle.EllipseWidth = ellipseWidth;
            // A height that fails the check throws after the width has already been set, so the
            // object is left partly configured.
            RoundRectangle.EllipseHeight = ellipseHeight;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class with the specified size,
        /// line properties, and brush for filling.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="height">The height of the rounded rectangle, <see cref="Unit"/>.</param>
        /// <param name="ellipseWidth">The width of the ellipse, in <see cref="Unit"/>.</param>
        /// <param name="ellipseHeight">The height of the ellipse, in <see cref="Unit"/>.</param>
        /// <param name="shapeLine">The line properties.</param>
        /// <param name="shapeFillBrush">The brush that is used for filling. Use null if no fill is necessary.</param>
        /// <param name="document">The owner of this render object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document,
                                      Unit x,
                                      Unit y,
                                      Unit width,
                                      Unit height,
                                      Unit ellipseWidth,
                                      Unit ellipseHeight,
                                      LineDef shapeLine,
                                      Brush shapeFillBrush)
            : base(document, x, y, width, height, shapeLine, shapeFillBrush)
        {
            // Going through the setters applies CheckCoord to both values and replaces the default
            // corner sizes.
            RoundRectangle.EllipseWidth = ellipseWidth;
            // If the height is rejected, the width assigned just before it stays in place.
            RoundRectangle.EllipseHeight = ellipseHeight;
        }

        /// <summary>
        /// Creates a new render object of the same type as this, but does not assign its properties.
        /// </summary>
        /// <returns>A newly created render object.</returns>
        protected override RenderObject CreateSame()
        {
            // Only an empty rectangle owned by the same document is made here; the corner sizes
            // are copied separately.
            return new RenderRoundRectangle(Document);
        }

        /// <summary>
        /// Creates additional properties for rectangle.
        /// </summary>
        /// <returns>A newly created object.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override ShapeProps CreateProps()
        {
            // The cast in RoundRectangle depends on this method returning RoundRectangleProps.
            return new RoundRectangleProps();
        }
        
        #region Public properties
        /// <summary>
        /// The properties of the "rounded rectangle", <see cref="RoundRectangleProps"/>.
        /// </summary>
        public RoundRectangleProps RoundRectangle
        {
            // This is a cast. It throws InvalidCastException if the props were not created by this
            // class's CreateProps.
            get { return (RoundRectangleProps)Shape; }
        }
        #endregion
    }
}
