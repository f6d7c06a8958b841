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
    /// Contains the properties that define the appearance of the <see cref="RenderArc"/>
    /// render element.
    /// </summary>
    [DoNotObfuscate, Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class ArcProps : EllipsePartProps
    {
        /// <summary>
        /// This is the default for Closed. The serializer is given it as the default, and the XML
        /// DefaultValue attribute on the field refers to it as well.
        /// </summary>
        internal const bool c_DefClosed = false;

        #region Native Serialization
        /// <summary>
        /// The new keyword hides the base class constant. ArcProps property ids start at 3001, so
        /// they must not overlap the base ranges.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal new const int c_pidFirst = 3001;
        /// <summary>
        /// Closed reuses the first id of this class's range. Any new ArcProps property needs a
        /// later id, such as 3002.
        /// </summary>
        private const int c_pidClosed = 3001;

        /// <summary>
        /// The base class properties are written before Closed, so the stream keeps the base class
        /// fields followed by the derived ones.
        /// </summary>
        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            // The default is passed along with the value so the writer can tell when Closed still
            // has its default value.
            writer.WriteBoolProp(c_pidClosed, _closed, c_DefClosed);
        }

        /// <summary>
        /// Properties are read one at a time and matched on PropId, so the order in which they
        /// arrive in the stream does not matter to this method.
        /// </summary>
        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            // Dispatch is on the id alone. An id shared with a base class property would be read
            // here and never reach the base.
            switch (reader.PropId)
            {
                case c_pidClosed:
                    // If the Closed id is not in the stream, _closed keeps the false it was
                    // initialized with, which matches c_DefClosed.
                    _closed = reader.ReadBool();
                    break;

                default:
                    // Every id this class does not own goes to the base class, so the angles and
                    // other inherited properties still load.
                    base.NS_DeserializeProp(reader);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// The field carries the XML attribute name Closed, so renaming the field does not change
        /// the XML format.
        /// </summary>
        [XmlAttribute("Closed")]
        [DefaultValue(c_DefClosed)]
        private bool _closed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArcProps"/> class.
        /// </summary>
        public ArcProps()
        {
        }

        /// <summary>
        /// Assigns values from source.
        /// </summary>
        /// <param name="source">The source <see cref="ShapeProps"/>.</param>
        public override void AssignFrom(ShapeProps source)
        {
            // The base properties are copied first, whatever the type of the source.
            base.AssignFrom(source);
            // A source of a different props type is accepted. Only the fields they share are
            // copied in that case.
            ArcProps s = source as ArcProps;
            // When the source is not an ArcProps, _closed keeps its current value instead of being
            // reset.
            if (s != null)
            {
                // The field is copied directly. Closed has no validation, so skipping the property
                // setter loses nothing.
                _closed = s._closed;
            }
        }
        
        #region Public properties
        /// <summary>
        /// Gets or sets whether the arc is closed.
        /// </summary>
        public bool Closed
        {
            // Closed is stored and copied by this class; nothing shown here reads it to decide how
            // the arc is drawn.
            get { return _closed; }
            // Any bool is accepted, and no change notification is raised.
            set { _closed = value; }
        }
        #endregion
    }

    /// <summary>
    /// Represents an "arc" shape.
    /// </summary>
    [DoNotObfuscate, Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class RenderArc : RenderEllipse
    {
        #region Name clashes
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class with default parameters.
        /// </summary>
        public RenderArc()
            : this((C1PrintDocument)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class with the specified size.
        /// </summary>
        /// <param name="width">The width, <see cref="Unit"/>.</param>
        /// <param name="height">The height, <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        public RenderArc(Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle)
            : this((C1PrintDocument)null, width, height, startAngle, sweepAngle)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class with the specified size,
        /// line properties, and angles.
        /// </summary>
        /// <param name="width">The width, <see cref="Unit"/>.</param>
        /// <param name="height">The height, <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        public RenderArc(Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle,
                           LineDef shapeLine)
            : this((C1PrintDocument)null, width, height, startAngle, sweepAngle, shapeLine)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class with the specified size,
        /// line properties, and angles.
        /// </summary>
        /// <param name="width">The width, <see cref="Unit"/>.</param>
        /// <param name="height">The height, <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        /// <param name="shapeFillColor">The color of filling. Use null if no fill is necessary.</param>
        public RenderArc(Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle,
                           LineDef shapeLine,
                           Color shapeFillColor)
            : this((C1PrintDocument)null, width, height, startAngle, sweepAngle, shapeLine, shapeFillColor)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class with the specified size,
        /// line properties, and angles.
        /// </summary>
        /// <param name="width">The width, <see cref="Unit"/>.</param>
        /// <param name="height">The height, <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        /// <param name="shapeFillBrush">The brush that is used for filling. Use null if no fill is necessary.</param>
        public RenderArc(Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle,
                           LineDef shapeLine,
                           Brush shapeFillBrush)
            : this((C1PrintDocument)null, width, height, startAngle, sweepAngle, shapeLine, shapeFillBrush)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class with the specified
        /// size and angles.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width, <see cref="Unit"/>.</param>
        /// <param name="height">The height, <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        public RenderArc(Unit x,
                           Unit y,
                           Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle)
            : this((C1PrintDocument)null, x, y, width, height, startAngle, sweepAngle)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class with the specified size,
        /// line properties, and angles.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width, <see cref="Unit"/>.</param>
        /// <param name="height">The height, <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        public RenderArc(Unit x,
                           Unit y,
                           Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle,
                           LineDef shapeLine)
            : this((C1PrintDocument)null, x, y, width, height, startAngle, sweepAngle, shapeLine)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class with the specified size,
        /// line properties, color of filling, and angles.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width, <see cref="Unit"/>.</param>
        /// <param name="height">The height, <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        /// <param name="shapeFillColor">The color of filling. Use null if no fill is necessary.</param>
        public RenderArc(Unit x,
                           Unit y,
                           Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle,
                           LineDef shapeLine,
                           Color shapeFillColor)
            : this((C1PrintDocument)null, x, y, width, height, startAngle, sweepAngle, shapeLine, shapeFillColor)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class with the specified size,
        /// line properties, brush for filling, and angles.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width, <see cref="Unit"/>.</param>
        /// <param name="height">The height, <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        /// <param name="shapeFillBrush">The brush that is used for filling. Use null if no fill is necessary.</param>
        public RenderArc(Unit x,
                           Unit y,
                           Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle,
                           LineDef shapeLine,
                           Brush shapeFillBrush)
            : this((C1PrintDocument)null, x, y, width, height, startAngle, sweepAngle, shapeLine, shapeFillBrush)
        {
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class with default parameters.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document)
            : base(document)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class with the specified size,
        /// line properties, color of filling, and angles.
        /// </summary>
        /// <param name="width">The width, <see cref="Unit"/>.</param>
        /// <param name="height">The height, <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document,
                           Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle)
            : base(document, width, height)
        {
            // The base constructor creates the props through CreateProps, which returns ArcProps,
            // so Arc is ready once the base has run.
            Arc.StartAngle = startAngle;
            // The sweep is counted from the start angle and stored without any range check.
            Arc.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class with the specified size,
        /// line properties, color of filling, and angles.
        /// </summary>
        /// <param name="width">The width, <see cref="Unit"/>.</param>
        /// <param name="height">The height, <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document,
                           Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle,
                           LineDef shapeLine)
            : base(document, width, height, shapeLine)
        {
            // The base applies size and line first; the angles are the only arc-specific step.
            Arc.StartAngle = startAngle;
            // The sweep angle is stored without any range check.
            Arc.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class with the specified size,
        /// line properties, color of filling, and angles.
        /// </summary>
        /// <param name="width">The width, <see cref="Unit"/>.</param>
        /// <param name="height">The height, <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        /// <param name="shapeFillColor">The color of filling. Use null if no fill is necessary.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document,
                           Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle,
                           LineDef shapeLine,
                           Color shapeFillColor)
            : base(document, width, height, shapeLine, shapeFillColor)
        {
            // The base constructor handles the fill color; here the arc adds only its two angles.
            Arc.StartAngle = startAngle;
            // The sweep angle is stored without any range check.
            Arc.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class with the specified size,
        /// line properties, brush for filling, and angles.
        /// </summary>
        /// <param name="width">The width, <see cref="Unit"/>.</param>
        /// <param name="height">The height, <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        /// <param name="shapeFillBrush">The brush that is used for filling. Use null if no fill is necessary.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document,
                           Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle,
                           LineDef shapeLine,
                           Brush shapeFillBrush)
            : base(document, width, height, shapeLine, shapeFillBrush)
        {
            // The base constructor handles the fill brush; here the arc adds only its two angles.
            Arc.StartAngle = startAngle;
            // The sweep angle is stored without any range check.
            Arc.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class with the specified size
        /// and angles.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width, <see cref="Unit"/>.</param>
        /// <param name="height">The height, <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document,
                           Unit x,
                           Unit y,
                           Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle)
            : base(document, x, y, width, height)
        {
            // Position and size come from the base constructor before the angles are set.
            Arc.StartAngle = startAngle;
            // The sweep angle is stored without any range check.
            Arc.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class with the specified size,
        /// line properties, and angles.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width, <see cref="Unit"/>.</param>
        /// <param name="height">The height, <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document,
                           Unit x,
                           Unit y,
                           Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle,
                           LineDef shapeLine)
            : base(document, x, y, width, height, shapeLine)
        {
            // The line comes from the base constructor before the angles are set.
            Arc.StartAngle = startAngle;
            // The sweep angle is stored without any range check.
            Arc.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class with the specified size,
        /// line properties, color of filling, and angles.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width, <see cref="Unit"/>.</param>
        /// <param name="height">The height, <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        /// <param name="shapeFillColor">The color of filling. Use null if no fill is necessary.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document,
                           Unit x,
                           Unit y,
                           Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle,
                           LineDef shapeLine,
                           Color shapeFillColor)
            : base(document, x, y, width, height, shapeLine, shapeFillColor)
        {
            // Position, size, line and fill color come from the base constructor before the angles
            // are set.
            Arc.StartAngle = startAngle;
            // The sweep angle is stored without any range check.
            Arc.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class with the specified size,
        /// line properties, brush for filling, and angles.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width, <see cref="Unit"/>.</param>
        /// <param name="height">The height, <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        /// <param name="shapeFillBrush">The brush that is used for filling. Use null if no fill is necessary.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document,
                           Unit x,
                           Unit y,
                           Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle,
                           LineDef shapeLine,
                           Brush shapeFillBrush)
            : base(document, x, y, width, height, shapeLine, shapeFillBrush)
        {
            // Position, size, line and fill brush come from the base constructor before the angles
            // are set.
            Arc.StartAngle = startAngle;
            // The sweep angle is stored without any range check.
            Arc.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Creates a new render object of the same type as this, but does not assign its properties.
        /// </summary>
        /// <returns>A newly created render object.</returns>
        protected override RenderObject CreateSame()
        {
            // The new arc has default properties only; Closed and the angles have to be copied
            // afterwards, for example through AssignFrom.
            return new RenderArc(Document);
        }

        /// <summary>
        /// Creates additional properties for the arc.
        /// </summary>
        /// <returns>A newly created object.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override ShapeProps CreateProps()
        {
            // Returning ArcProps here is what lets the cast in Arc succeed and makes Closed
            // reachable.
            return new ArcProps();
        }
        
        #region Public properties
        /// <summary>
        /// The properties of the arc, <see cref="ArcProps"/>.
        /// </summary>
        public ArcProps Arc
        {
            // The cast holds only while CreateProps returns ArcProps or a subclass. Anything else
            // makes this getter throw InvalidCastException.
            get { return (ArcProps)Ellipse; }
        }
        #endregion
    }
}
