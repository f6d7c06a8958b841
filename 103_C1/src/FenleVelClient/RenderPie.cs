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
    /// Represents a "pie" shape. Derived from <see cref="RenderEllipse"/>.
    /// </summary>
    [DoNotObfuscate, Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class RenderPie : RenderEllipse
    {
        #region Name clashes
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderPie"/> class with default parameters.
        /// </summary>
        public RenderPie()
            : this((C1PrintDocument)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderPie"/> class with the specified size.
        /// </summary>
        /// <param name="width">The width of the pie, <see cref="Unit"/>.</param>
        /// <param name="height">The height of the pie, <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        public RenderPie(Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle)
            : this((C1PrintDocument)null, width, height, startAngle, sweepAngle)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderPie"/> class with the specified size,
        /// line properties, and angles.
        /// </summary>
        /// <param name="width">The width, in <see cref="Unit"/>.</param>
        /// <param name="height">The height, in <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        public RenderPie(Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle,
                           LineDef shapeLine)
            : this((C1PrintDocument)null, width, height, startAngle, sweepAngle, shapeLine)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderPie"/> class with the specified size,
        /// line properties, and angles.
        /// </summary>
        /// <param name="width">The width, in <see cref="Unit"/>.</param>
        /// <param name="height">The height, in <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        /// <param name="shapeFillColor">The color of filling. Use null if no fill is necessary.</param>
        public RenderPie(Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle,
                           LineDef shapeLine,
                           Color shapeFillColor)
            : this((C1PrintDocument)null, width, height, startAngle, sweepAngle, shapeLine, shapeFillColor)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderPie"/> class with the specified size,
        /// line properties, and angles.
        /// </summary>
        /// <param name="width">The width, in <see cref="Unit"/>.</param>
        /// <param name="height">The height, in <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        /// <param name="shapeFillBrush">The brush that is used for filling. Use null if no fill is necessary.</param>
        public RenderPie(Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle,
                           LineDef shapeLine,
                           Brush shapeFillBrush)
            : this((C1PrintDocument)null, width, height, startAngle, sweepAngle, shapeLine, shapeFillBrush)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderPie"/> class with the specified
        /// size and angles.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width, in <see cref="Unit"/>.</param>
        /// <param name="height">The height, in <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        public RenderPie(Unit x,
                           Unit y,
                           Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle)
            : this((C1PrintDocument)null, x, y, width, height, startAngle, sweepAngle)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderPie"/> class with the specified size,
        /// line properties, and angles.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width, in <see cref="Unit"/>.</param>
        /// <param name="height">The height, in <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        public RenderPie(Unit x,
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
        /// Initializes a new instance of the <see cref="RenderPie"/> class with the specified size,
        /// line properties, color of filling, and angles.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width, in <see cref="Unit"/>.</param>
        /// <param name="height">The height, in <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        /// <param name="shapeFillColor">The color of filling. Use null if no fill is necessary.</param>
        public RenderPie(Unit x,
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
        /// Initializes a new instance of the <see cref="RenderPie"/> class with the specified size,
        /// line properties, brush for filling, and angles.
        /// </summary>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width, in <see cref="Unit"/>.</param>
        /// <param name="height">The height, in <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        /// <param name="shapeFillBrush">The brush that is used for filling. Use null if no fill is necessary.</param>
        public RenderPie(Unit x,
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
        /// Initializes a new instance of the <see cref="RenderPie"/> class with a default size.
        /// </summary>
        /// <param name="document">The owner of this render object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderPie(C1PrintDocument document)
            : base(document)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderPie"/> class with the specified size,
        /// line properties, color of filling, and angles.
        /// </summary>
        /// <param name="document">The owner of this render object.</param>
        /// <param name="width">The width, in <see cref="Unit"/>.</param>
        /// <param name="height">The height, in <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderPie(C1PrintDocument document,
                           Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle)
            : base(document, width, height)
        {
            // The base constructor has already built the shape properties through CreateProps, so
            // Pie is ready here; setting the angles any earlier would have no object to write to.
            Pie.StartAngle = startAngle;
            // The sweep is stored as given and is not clamped or normalized, so a negative or
            // over-360 value reaches the properties unchanged.
            Pie.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderPie"/> class with the specified size,
        /// line properties, color of filling, and angles.
        /// </summary>
        /// <param name="document">The owner of this render object.</param>
        /// <param name="width">The width, in <see cref="Unit"/>.</param>
        /// <param name="height">The height, in <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderPie(C1PrintDocument document,
                           Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle,
                           LineDef shapeLine)
            : base(document, width, height, shapeLine)
        {
            // Same order as the other constructors: the base sets size and line first, and the
            // angles are applied last on the properties object that CreateProps produced.
            Pie.StartAngle = startAngle;
            // The sweep angle is counted from the start angle, not from the x-axis, so 30 and 60
            // give a slice from 30 to 90 degrees.
            Pie.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderPie"/> class with the specified size,
        /// line properties, color of filling, and angles.
        /// </summary>
        /// <param name="document">The owner of this render object.</param>
        /// <param name="width">The width, in <see cref="Unit"/>.</param>
        /// <param name="height">The height, in <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        /// <param name="shapeFillColor">The color of filling. Use null if no fill is necessary.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderPie(C1PrintDocument document,
                           Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle,
                           LineDef shapeLine,
                           Color shapeFillColor)
            : base(document, width, height, shapeLine, shapeFillColor)
        {
            // The fill color goes to the base constructor; only the two angles are specific to the
            // pie.
            Pie.StartAngle = startAngle;
            // The sweep angle is stored without any range check.
            Pie.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderPie"/> class with the specified size,
        /// line properties, brush for filling, and angles.
        /// </summary>
        /// <param name="document">The owner of this render object.</param>
        /// <param name="width">The width, in <see cref="Unit"/>.</param>
        /// <param name="height">The height, in <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        /// <param name="shapeFillBrush">The brush that is used for filling. Use null if no fill is necessary.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderPie(C1PrintDocument document,
                           Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle,
                           LineDef shapeLine,
                           Brush shapeFillBrush)
            : base(document, width, height, shapeLine, shapeFillBrush)
        {
            // The fill brush is handled by the base constructor; the pie adds only the start and
            // sweep angles.
            Pie.StartAngle = startAngle;
            // The sweep angle is stored without any range check.
            Pie.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderPie"/> class with the specified size,
        /// and angles.
        /// </summary>
        /// <param name="document">The owner of this render object.</param>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width, in <see cref="Unit"/>.</param>
        /// <param name="height">The height, in <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderPie(C1PrintDocument document,
                           Unit x,
                           Unit y,
                           Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle)
            : base(document, x, y, width, height)
        {
            // Position and size are set by the base constructor before the angles, which do not
            // depend on them.
            Pie.StartAngle = startAngle;
            // The sweep is relative to the start angle, so 90 and 180 cover 90 to 270 degrees.
            Pie.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderPie"/> class with the specified size,
        /// line properties, and angles.
        /// </summary>
        /// <param name="document">The owner of this render object.</param>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width, in <see cref="Unit"/>.</param>
        /// <param name="height">The height, in <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderPie(C1PrintDocument document,
                           Unit x,
                           Unit y,
                           Unit width,
                           Unit height,
                           float startAngle,
                           float sweepAngle,
                           LineDef shapeLine)
            : base(document, x, y, width, height, shapeLine)
        {
            // The line is handled by the base constructor; the angles are the only pie-specific
            // step.
            Pie.StartAngle = startAngle;
            // The sweep angle is stored without any range check.
            Pie.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderPie"/> class with the specified size,
        /// line properties, color of filling, and angles.
        /// </summary>
        /// <param name="document">The owner of this render object.</param>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width, in <see cref="Unit"/>.</param>
        /// <param name="height">The height, in <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        /// <param name="shapeFillColor">The color of filling. Use null if no fill is necessary.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderPie(C1PrintDocument document,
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
            // The base constructor applies position, size, line and fill color before the angles
            // are set here.
            Pie.StartAngle = startAngle;
            // The sweep angle is stored without any range check.
            Pie.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderPie"/> class with the specified size,
        /// line properties, brush for filling, and angles.
        /// </summary>
        /// <param name="document">The owner of this render object.</param>
        /// <param name="x">The *X* position, in <see cref="Unit"/>.</param>
        /// <param name="y">The *Y* position, in <see cref="Unit"/>.</param>
        /// <param name="width">The width, in <see cref="Unit"/>.</param>
        /// <param name="height">The height, in <see cref="Unit"/>.</param>
        /// <param name="startAngle">The angle between the x-axis of the coordinate system and the starting point of the arc in degrees.</param>
        /// <param name="sweepAngle">The angle between the starting point and ending point of the arc in degrees.</param>
        /// <param name="shapeLine">The line properties to be assigned.</param>
        /// <param name="shapeFillBrush">The brush that is used for filling. Use null if no fill is necessary.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderPie(C1PrintDocument document,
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
            // The base constructor applies position, size, line and fill brush before the angles
            // are set here.
            Pie.StartAngle = startAngle;
            // The sweep angle is stored without any range check.
            Pie.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Creates a new render object of the same type as this, but does not assign its properties.
        /// </summary>
        /// <returns>A newly created render object.</returns>
        protected override RenderObject CreateSame()
        {
            // Only an empty pie owned by the same document is made here; the properties, angles
            // included, have to be copied separately.
            return new RenderPie(Document);
        }

        /// <summary>
        /// Creates additional properties for the pie.
        /// </summary>
        /// <returns>A newly created object.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override ShapeProps CreateProps()
        {
            // Pie depends on this override. The cast to EllipsePartProps in Pie holds only while
            // this method returns that type or a subclass of it.
            return new EllipsePartProps();
        }
        
        #region Public properties
        /// <summary>
        /// The properties of the pie, <see cref="EllipsePartProps"/>.
        /// </summary>
        public EllipsePartProps Pie
        {
            // This is a cast, not a conversion. If CreateProps returned anything other than
            // EllipsePartProps, every access would throw InvalidCastException.
            get { return (EllipsePartProps)Ellipse; }
        }
        #endregion
    }
}
