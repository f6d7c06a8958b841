using C1.FenleVelClient.Scripting;
using C1.FenleVelClient.Serialization;
using C1.FenleVelClient.NativeSerialization;
using SmartAssembly.Attributes;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

namespace C1.FenleVelClient
{
    /// <summary>
    /// The shape properties of <see cref="RenderRoundRectangle"/>
    /// </summary>
    [DoNotObfuscate]
    internal class RoundRectangleProps : RectangleProps
    {
        /// <summary>
        /// The XML attribute names are part of the saved format. Renaming them stops saved
        /// documents from loading these values.
        /// </summary>
        [XmlAttribute("EllipseWidth")]
        private Unit _ellipseWidth;

        [XmlAttribute("EllipseHeight")]
        private Unit _ellipseHeight;

        /// <summary>
        /// The starting pidAdd of the <see cref="RoundRectangleProps"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int c_pidFirst = 2001;
        /// <summary>
        /// The width of ellipse used to round corners.
        /// </summary>
        private const int c_pidEllipseWidth = c_pidFirst;
        /// <summary>
        /// The height of ellipse used to round corners.
        /// </summary>
        private const int c_pidEllipseHeight = c_pidEllipseWidth + 1;

        /// <summary>
        /// The defaults are relative: 5% of the shape's own width and 5% of its height. On a 200 by
        /// 100 shape that gives a 10 by 5 corner ellipse. The ShouldSerialize methods and
        /// NS_Serialize compare against these values.
        /// </summary>
        internal static readonly Unit s_DefEllipseWidth = (Unit)"5%width";
        internal static readonly Unit s_DefEllipseHeight = (Unit)"5%height";

        /// <summary>
        /// Initialize the new instance of <see cref="RoundRectangleProps"/>
        /// </summary>
        public RoundRectangleProps()
        {
            // The fields are assigned directly, so the CheckCoord test in the property setters is
            // skipped. The defaults must already be valid length types.
            _ellipseWidth = s_DefEllipseWidth;
            _ellipseHeight = s_DefEllipseHeight;
        }

        /// <summary>
        /// Base properties are written first, then this class's ids, 2001 and 2002. Those ids sit
        /// in their own range above the base ids, so they must never be renumbered or reused. Each
        /// value is passed with its default so the writer can tell when it equals the default.
        /// </summary>
        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            writer.WriteStructProp(c_pidEllipseWidth, _ellipseWidth, s_DefEllipseWidth);
            writer.WriteStructProp(c_pidEllipseHeight, _ellipseHeight, s_DefEllipseHeight);
        }

        /// <summary>
        /// Ids this class does not own go to the base class. Reading goes straight into the fields
        /// and does not pass the CheckCoord test in the setters.
        /// </summary>
        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case c_pidEllipseWidth: reader.ReadStruct(ref _ellipseWidth); break;
                case c_pidEllipseHeight: reader.ReadStruct(ref _ellipseHeight); break;
                default: base.NS_DeserializeProp(reader); break;
            }
        }

        /// <summary>
        /// This function is called from serializer to see if the EllipseWidth should be serialized.
        /// </summary>
        /// <returns>True if the XML attribute of EllipseWidth should be serialized</returns>
        [DoNotObfuscate]
        protected bool ShouldSerializeEllipseWidth()
        {
            // A corner width still at the default is left out of the XML. A loaded document then
            // gets the default back from the constructor.
            return !_ellipseWidth.Equals(s_DefEllipseWidth);
        }

        /// <summary>
        /// This function is called from serializer to see if the EllipseHeight should be serialized.
        /// </summary>
        /// <returns>True if the XML attribute of EllipseHeight should be serialized</returns>
        [DoNotObfuscate]
        protected bool ShouldSerializeEllipseHeight()
        {
            // Same rule as the width: an unchanged corner height is not written and is restored by
            // the constructor on load.
            return !_ellipseHeight.Equals(s_DefEllipseHeight);
        }

        /// <summary>
        /// Copies the values of another <see cref="ShapeProps"/> instance.
        /// </summary>
        /// <param name="source">The source object.</param>
        public override void AssignFrom(ShapeProps source)
        {
            // The base part is copied for any ShapeProps. The corner sizes are copied only when
            // the source is also a RoundRectangleProps.
            base.AssignFrom(source);
            RoundRectangleProps srcr = source as RoundRectangleProps;

            // When the source is a plain rectangle or another shape, the current corner sizes are
            // kept rather than reset to the defaults.
            if (srcr != null)
            {
                _ellipseWidth = srcr._ellipseWidth;
                _ellipseHeight = srcr._ellipseHeight;
            }
        }

        /// <summary>
        /// Gets or sets the width of ellipse used to round corners.
        /// </summary>
        public Unit EllipseWidth
        {
            get
            {
                return _ellipseWidth;
            }
            set
            {
                // Only units of the allowed length types pass. Other unit kinds are rejected
                // before the field changes, so a failed set leaves the old value.
                CheckCoord(value.AsUnit, s_PossibleLengthTypes);
                _ellipseWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of ellipse used to round corners.
        /// </summary>
        public Unit EllipseHeight
        {
            get
            {
                return _ellipseHeight;
            }
            set
            {
                // Checked the same way as EllipseWidth. A rejected value leaves the previous
                // height in place.
                CheckCoord(value.AsUnit, s_PossibleLengthTypes);
                _ellipseHeight = value;
            }
        }

    }

    /// <summary>
    /// Represents the round rectangle.
    /// The <see cref="RenderRoundRectangle"/> specifies the width and the height of ellipse used
    /// to round corners.
    /// </summary>
    [DoNotObfuscate]
    internal class RenderRoundRectangle : RenderRectangle
    {
        #region ** ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class.
        /// </summary>
        public RenderRoundRectangle() : this(null) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class.
        /// </summary>
        /// <param name="width">The width of round rectangle.</param>
        /// <param name="height">The height of round rectangle.</param>
        public RenderRoundRectangle(Unit width, Unit height) : this(null, width, height) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class.
        /// </summary>
        /// <param name="width">The width of round rectangle.</param>
        /// <param name="height">The height of round rectangle.</param>
        /// <param name="shapeLine">The line of round rectangle.</param>
        public RenderRoundRectangle(Unit width, Unit height, LineDef shapeLine) : this(null, width, height, shapeLine) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class.
        /// </summary>
        /// <param name="width">The width of round rectangle.</param>
        /// <param name="height">The height of round rectangle.</param>
        /// <param name="shapeLine">The line of round rectangle.</param>
        /// <param name="shapeFillColor">The fill color of round rectangle.</param>
        public RenderRoundRectangle(Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
            : this(null, width, height, shapeLine, shapeFillColor)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class.
        /// </summary>
        /// <param name="width">The width of round rectangle.</param>
        /// <param name="height">The height of round rectangle.</param>
        /// <param name="shapeLine">The line of round rectangle.</param>
        /// <param name="shapeFillBrush">The fill brush of round rectangle.</param>
        public RenderRoundRectangle(Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
            : this(null, width, height, shapeLine, shapeFillBrush)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class.
        /// </summary>
        /// <param name="x">The X-coordinate of round rectangle.</param>
        /// <param name="y">The Y-coordinate of round rectangle.</param>
        /// <param name="width">The width of round rectangle.</param>
        /// <param name="height">The height of round rectangle.</param>
        public RenderRoundRectangle(Unit x, Unit y, Unit width, Unit height) : this(null, x, y, width, height) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class.
        /// </summary>
        /// <param name="x">The X-coordinate of round rectangle.</param>
        /// <param name="y">The Y-coordinate of round rectangle.</param>
        /// <param name="width">The width of round rectangle.</param>
        /// <param name="height">The height of round rectangle.</param>
        /// <param name="shapeLine">The line of round rectangle.</param>
        public RenderRoundRectangle(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine) :
            this(null, x, y, width, height, shapeLine) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class.
        /// </summary>
        /// <param name="x">The X-coordinate of round rectangle.</param>
        /// <param name="y">The Y-coordinate of round rectangle.</param>
        /// <param name="width">The width of round rectangle.</param>
        /// <param name="height">The height of round rectangle.</param>
        /// <param name="shapeLine">The line of round rectangle.</param>
        /// <param name="shapeFillColor">The fill color of round rectangle.</param>
        public RenderRoundRectangle(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
            : this(null, x, y, width, height, shapeLine, shapeFillColor)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class.
        /// </summary>
        /// <param name="x">The X-coordinate of round rectangle.</param>
        /// <param name="y">The Y-coordinate of round rectangle.</param>
        /// <param name="width">The width of round rectangle.</param>
        /// <param name="height">The height of round rectangle.</param>
        /// <param name="shapeLine">The line of round rectangle.</param>
        /// <param name="shapeFillBrush">The fill brush of round rectangle.</param>
        public RenderRoundRectangle(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
            : this(null, x, y, width, height, shapeLine, shapeFillBrush)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class.
        /// </summary>
        /// <param name="x">The X-coordinate of round rectangle.</param>
        /// <param name="y">The Y-coordinate of round rectangle.</param>
        /// <param name="width">The width of round rectangle.</param>
        /// <param name="height">The height of round rectangle.</param>
        /// <param name="ellipseWidth">The width of ellipse used to round corners.</param>
        /// <param name="ellipseHeight">The height of ellipse used to round corners.</param>
        /// <param name="shapeLine">The line of round rectangle.</param>
        /// <param name="shapeFillColor">The fill color of round rectangle.</param>
        public RenderRoundRectangle(Unit x, Unit y, Unit width, Unit height, Unit ellipseWidth, Unit ellipseHeight, LineDef shapeLine, Color shapeFillColor)
            : this(null, x, y, width, height, ellipseWidth, ellipseHeight, shapeLine, shapeFillColor)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class.
        /// </summary>
        /// <param name="x">The X-coordinate of round rectangle.</param>
        /// <param name="y">The Y-coordinate of round rectangle.</param>
        /// <param name="width">The width of round rectangle.</param>
        /// <param name="height">The height of round rectangle.</param>
        /// <param name="ellipseWidth">The width of ellipse used to round corners.</param>
        /// <param name="ellipseHeight">The height of ellipse used to round corners.</param>
        /// <param name="shapeLine">The line of round rectangle.</param>
        /// <param name="shapeFillBrush">The fill brush of round rectangle.</param>
        public RenderRoundRectangle(Unit x, Unit y, Unit width, Unit height, Unit ellipseWidth, Unit ellipseHeight, LineDef shapeLine, Brush shapeFillBrush)
            : this(null, x, y, width, height, ellipseWidth, ellipseHeight, shapeLine, shapeFillBrush)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class.
        /// </summary>
        /// <param name="document">The document in which the RenderObject is about to be placed.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document) : base(document) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class.
        /// </summary>
        /// <param name="document">The document in which the RenderObject is about to be placed.</param>
        /// <param name="width">The width of round rectangle.</param>
        /// <param name="height">The height of round rectangle.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document, Unit width, Unit height) : base(document, width, height) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class.
        /// </summary>
        /// <param name="document">The document in which the RenderObject is about to be placed.</param>
        /// <param name="width">The width of round rectangle.</param>
        /// <param name="height">The height of round rectangle.</param>
        /// <param name="shapeLine">The line of round rectangle.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine) :
            base(document, width, height, shapeLine) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class.
        /// </summary>
        /// <param name="document">The document in which the RenderObject is about to be placed.</param>
        /// <param name="width">The width of round rectangle.</param>
        /// <param name="height">The height of round rectangle.</param>
        /// <param name="shapeLine">The line of round rectangle.</param>
        /// <param name="shapeFillColor">The fill color of round rectangle.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
            : base(document, width, height, shapeLine, shapeFillColor)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class.
        /// </summary>
        /// <param name="document">The document in which the RenderObject is about to be placed.</param>
        /// <param name="width">The width of round rectangle.</param>
        /// <param name="height">The height of round rectangle.</param>
        /// <param name="shapeLine">The line of round rectangle.</param>
        /// <param name="shapeFillBrush">The fill brush of round rectangle.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
            : base(document, width, height, shapeLine, shapeFillBrush)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class.
        /// </summary>
        /// <param name="document">The document in which the RenderObject is about to be placed.</param>
        /// <param name="x">The X-coordinate of round rectangle.</param>
        /// <param name="y">The Y-coordinate of round rectangle.</param>
        /// <param name="width">The width of round rectangle.</param>
        /// <param name="height">The height of round rectangle.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height) :
            base(document, x, y, width, height) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class.
        /// </summary>
        /// <param name="document">The document in which the RenderObject is about to be placed.</param>
        /// <param name="x">The X-coordinate of round rectangle.</param>
        /// <param name="y">The Y-coordinate of round rectangle.</param>
        /// <param name="width">The width of round rectangle.</param>
        /// <param name="height">The height of round rectangle.</param>
        /// <param name="shapeLine">The line of round rectangle.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine) :
            base(document, x, y, width, height, shapeLine) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class.
        /// </summary>
        /// <param name="document">The document in which the RenderObject is about to be placed.</param>
        /// <param name="x">The X-coordinate of round rectangle.</param>
        /// <param name="y">The Y-coordinate of round rectangle.</param>
        /// <param name="width">The width of round rectangle.</param>
        /// <param name="height">The height of round rectangle.</param>
        /// <param name="shapeLine">The line of round rectangle.</param>
        /// <param name="shapeFillColor">The fill color of round rectangle.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
            : base(document, x, y, width, height, shapeLine, shapeFillColor)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class.
        /// </summary>
        /// <param name="document">The document in which the RenderObject is about to be placed.</param>
        /// <param name="x">The X-coordinate of round rectangle.</param>
        /// <param name="y">The Y-coordinate of round rectangle.</param>
        /// <param name="width">The width of round rectangle.</param>
        /// <param name="height">The height of round rectangle.</param>
        /// <param name="shapeLine">The line of round rectangle.</param>
        /// <param name="shapeFillBrush">The fill brush of round rectangle.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
            : base(document, x, y, width, height, shapeLine, shapeFillBrush)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class.
        /// </summary>
        /// <param name="document">The document in which the RenderObject is about to be placed.</param>
        /// <param name="x">The X-coordinate of round rectangle.</param>
        /// <param name="y">The Y-coordinate of round rectangle.</param>
        /// <param name="width">The width of round rectangle.</param>
        /// <param name="height">The height of round rectangle.</param>
        /// <param name="ellipseWidth">The width of ellipse used to round corners.</param>
        /// <param name="ellipseHeight">The height of ellipse used to round corners.</param>
        /// <param name="shapeLine">The line of round rectangle.</param>
        /// <param name="shapeFillColor">The fill color of round rectangle.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, Unit ellipseWidth, Unit ellipseHeight, LineDef shapeLine, Color shapeFillColor)
            : this(document, x, y, width, height, shapeLine, shapeFillColor)
        {
            // Corner sizes are applied after the chained constructor has built the shape
            // properties. They go through the setters, so invalid unit types are rejected here.
            RoundRectangle.EllipseWidth = ellipseWidth;
            RoundRectangle.EllipseHeight = ellipseHeight;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderRoundRectangle"/> class.
        /// </summary>
        /// <param name="document">The document in which the RenderObject is about to be placed.</param>
        /// <param name="x">The X-coordinate of round rectangle.</param>
        /// <param name="y">The Y-coordinate of round rectangle.</param>
        /// <param name="width">The width of round rectangle.</param>
        /// <param name="height">The height of round rectangle.</param>
        /// <param name="ellipseWidth">The width of ellipse used to round corners.</param>
        /// <param name="ellipseHeight">The height of ellipse used to round corners.</param>
        /// <param name="shapeLine">The line of round rectangle.</param>
        /// <param name="shapeFillBrush">The fill brush of round rectangle.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, Unit ellipseWidth, Unit ellipseHeight, LineDef shapeLine, Brush shapeFillBrush)
            : base(document, x, y, width, height, shapeLine, shapeFillBrush)
        {
            // Same order as the Color overload: build through the base, then set the corner sizes
            // through the checking setters.
            RoundRectangle.EllipseWidth = ellipseWidth;
            RoundRectangle.EllipseHeight = ellipseHeight;
        }

        #endregion ** ctors

        #region ** overrides

        /// <summary>
        /// Creates a new instance of the <see cref="RenderRoundRectangle"/>.
        /// </summary>
        /// <returns>new instance of the <see cref="RenderRoundRectangle"/> object.</returns>
        protected override RenderObject CreateSame()
        {
            // Only the document is carried over. Corner sizes start at the 5% defaults of a new
            // RoundRectangleProps.
            return new RenderRoundRectangle(this.Document);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="RoundRectangleProps"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override ShapeProps CreateProps()
        {
            // The RoundRectangle property casts Shape to this type, so this override must keep
            // returning RoundRectangleProps.
            return new RoundRectangleProps();
        }

        #endregion ** overrides

        /// <summary>
        /// Gets shape thet provides access to the round rectangle-specific part of style.
        /// </summary>
        public RoundRectangleProps RoundRectangle
        {
            get
            {
                // The cast succeeds only while CreateProps supplies RoundRectangleProps. Any other
                // props object throws InvalidCastException.
                return (RoundRectangleProps)Shape;
            }
        }
    }
}
