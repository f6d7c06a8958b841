using C1.FenleVelClient.NativeSerialization;
using SmartAssembly.Attributes;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

namespace C1.FenleVelClient
{
    /// <summary>
    /// Represents an arc.
    /// The <see cref="RenderArc"/> specifies region of ellipse.
    /// </summary>
    [DoNotObfuscate]
    internal class RenderArc : RenderEllipse
    {
        #region ** ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class.
        /// </summary>
        public RenderArc()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class.
        /// </summary>
        /// <param name="width">The width of bounds of arc.</param>
        /// <param name="height">The height of bounds of arc.</param>
        /// <param name="startAngle">The start angle of arc.</param>
        /// <param name="sweepAngle">The sweep angle of arc.</param>
        public RenderArc(Unit width, Unit height, float startAngle, float sweepAngle)
            : this(null, width, height, startAngle, sweepAngle)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class.
        /// </summary>
        /// <param name="width">The width of bounds of arc.</param>
        /// <param name="height">The height of bounds of arc.</param>
        /// <param name="startAngle">The start angle of arc.</param>
        /// <param name="sweepAngle">The sweep angle of arc.</param>
        /// <param name="shapeLine">The shape line of arc.</param>
        public RenderArc(Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine)
            : this(null, width, height, startAngle, sweepAngle, shapeLine)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class.
        /// </summary>
        /// <param name="width">The width of bounds of arc.</param>
        /// <param name="height">The height of bounds of arc.</param>
        /// <param name="startAngle">The start angle of arc.</param>
        /// <param name="sweepAngle">The sweep angle of arc.</param>
        /// <param name="shapeLine">The shape line of arc.</param>
        /// <param name="shapeFillColor">The fill color of arc.</param>
        public RenderArc(Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Color shapeFillColor)
            : this(null, width, height, startAngle, sweepAngle, shapeLine, shapeFillColor)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class.
        /// </summary>
        /// <param name="width">The width of bounds of arc.</param>
        /// <param name="height">The height of bounds of arc.</param>
        /// <param name="startAngle">The start angle of arc.</param>
        /// <param name="sweepAngle">The sweep angle of arc.</param>
        /// <param name="shapeLine">The shape line of arc.</param>
        /// <param name="shapeFillBrush">The fill brush of arc.</param>
        public RenderArc(Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Brush shapeFillBrush)
            : this(null, width, height, startAngle, sweepAngle, shapeLine, shapeFillBrush)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class.
        /// </summary>
        /// <param name="x">The X-coordinate of arc.</param>
        /// <param name="y">The Y-coordinate of arc.</param>
        /// <param name="width">The width of bounds of arc.</param>
        /// <param name="height">The height of bounds of arc.</param>
        /// <param name="startAngle">The start angle of arc.</param>
        /// <param name="sweepAngle">The sweep angle of arc.</param>
        public RenderArc(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle)
            : this(null, x, y, width, height, startAngle, sweepAngle)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class.
        /// </summary>
        /// <param name="x">The X-coordinate of arc.</param>
        /// <param name="y">The Y-coordinate of arc.</param>
        /// <param name="width">The width of bounds of arc.</param>
        /// <param name="height">The height of bounds of arc.</param>
        /// <param name="startAngle">The start angle of arc.</param>
        /// <param name="sweepAngle">The sweep angle of arc.</param>
        /// <param name="shapeLine">The shape line of arc.</param>
        public RenderArc(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine)
            : this(null, x, y, width, height, startAngle, sweepAngle, shapeLine)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class.
        /// </summary>
        /// <param name="x">The X-coordinate of arc.</param>
        /// <param name="y">The Y-coordinate of arc.</param>
        /// <param name="width">The width of bounds of arc.</param>
        /// <param name="height">The height of bounds of arc.</param>
        /// <param name="startAngle">The start angle of arc.</param>
        /// <param name="sweepAngle">The sweep angle of arc.</param>
        /// <param name="shapeLine">The shape line of arc.</param>
        /// <param name="shapeFillColor">The fill color of arc.</param>
        public RenderArc(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Color shapeFillColor)
            : this(null, x, y, width, height, startAngle, sweepAngle, shapeLine, shapeFillColor)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class.
        /// </summary>
        /// <param name="x">The X-coordinate of arc.</param>
        /// <param name="y">The Y-coordinate of arc.</param>
        /// <param name="width">The width of bounds of arc.</param>
        /// <param name="height">The height of bounds of arc.</param>
        /// <param name="startAngle">The start angle of arc.</param>
        /// <param name="sweepAngle">The sweep angle of arc.</param>
        /// <param name="shapeLine">The shape line of arc.</param>
        /// <param name="shapeFillBrush">The fill brush of arc.</param>
        public RenderArc(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Brush shapeFillBrush)
            : this(null, x, y, width, height, startAngle, sweepAngle, shapeLine, shapeFillBrush)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class.
        /// </summary>
        /// <param name="document">The document in which the RenderObject is about to be placed.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document)
            : base(document)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class.
        /// </summary>
        /// <param name="document">The document in which the RenderObject is about to be placed.</param>
        /// <param name="width">The width of bounds of arc.</param>
        /// <param name="height">The height of bounds of arc.</param>
        /// <param name="startAngle">The start angle of arc.</param>
        /// <param name="sweepAngle">The sweep angle of arc.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document, Unit width, Unit height, float startAngle, float sweepAngle)
            : base(document, width, height)
        {
            // Angles are set after the base constructor returns, because Arc reads the shape
            // properties that exist only once the base has run. The other Arc constructors repeat
            // this order.
            Arc.StartAngle = startAngle;
            Arc.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class.
        /// </summary>
        /// <param name="document">The document in which the RenderObject is about to be placed.</param>
        /// <param name="width">The width of bounds of arc.</param>
        /// <param name="height">The height of bounds of arc.</param>
        /// <param name="startAngle">The start angle of arc.</param>
        /// <param name="sweepAngle">The sweep angle of arc.</param>
        /// <param name="shapeLine">The shape line of arc.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine)
            : base(document, width, height, shapeLine)
        {
            Arc.StartAngle = startAngle;
            Arc.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class.
        /// </summary>
        /// <param name="document">The document in which the RenderObject is about to be placed.</param>
        /// <param name="width">The width of bounds of arc.</param>
        /// <param name="height">The height of bounds of arc.</param>
        /// <param name="startAngle">The start angle of arc.</param>
        /// <param name="sweepAngle">The sweep angle of arc.</param>
        /// <param name="shapeLine">The shape line of arc.</param>
        /// <param name="shapeFillColor">The fill color of arc.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Color shapeFillColor)
            : base(document, width, height, shapeLine, shapeFillColor)
        {
            Arc.StartAngle = startAngle;
            Arc.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class.
        /// </summary>
        /// <param name="document">The document in which the RenderObject is about to be placed.</param>
        /// <param name="width">The width of bounds of arc.</param>
        /// <param name="height">The height of bounds of arc.</param>
        /// <param name="startAngle">The start angle of arc.</param>
        /// <param name="sweepAngle">The sweep angle of arc.</param>
        /// <param name="shapeLine">The shape line of arc.</param>
        /// <param name="shapeFillBrush">The fill brush of arc.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Brush shapeFillBrush)
            : base(document, width, height, shapeLine, shapeFillBrush)
        {
            Arc.StartAngle = startAngle;
            Arc.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class.
        /// </summary>
        /// <param name="document">The document in which the RenderObject is about to be placed.</param>
        /// <param name="x">The X-coordinate of arc.</param>
        /// <param name="y">The Y-coordinate of arc.</param>
        /// <param name="width">The width of bounds of arc.</param>
        /// <param name="height">The height of bounds of arc.</param>
        /// <param name="startAngle">The start angle of arc.</param>
        /// <param name="sweepAngle">The sweep angle of arc.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle)
            : base(document, x, y, width, height)
        {
            Arc.StartAngle = startAngle;
            Arc.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class.
        /// </summary>
        /// <param name="document">The document in which the RenderObject is about to be placed.</param>
        /// <param name="x">The X-coordinate of arc.</param>
        /// <param name="y">The Y-coordinate of arc.</param>
        /// <param name="width">The width of bounds of arc.</param>
        /// <param name="height">The height of bounds of arc.</param>
        /// <param name="startAngle">The start angle of arc.</param>
        /// <param name="sweepAngle">The sweep angle of arc.</param>
        /// <param name="shapeLine">The shape line of arc.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine)
            : base(document, x, y, width, height, shapeLine)
        {
            Arc.StartAngle = startAngle;
            Arc.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class.
        /// </summary>
        /// <param name="document">The document in which the RenderObject is about to be placed.</param>
        /// <param name="x">The X-coordinate of arc.</param>
        /// <param name="y">The Y-coordinate of arc.</param>
        /// <param name="width">The width of bounds of arc.</param>
        /// <param name="height">The height of bounds of arc.</param>
        /// <param name="startAngle">The start angle of arc.</param>
        /// <param name="sweepAngle">The sweep angle of arc.</param>
        /// <param name="shapeLine">The shape line of arc.</param>
        /// <param name="shapeFillColor">The fill color of arc.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Color shapeFillColor)
            : base(document, x, y, width, height, shapeLine, shapeFillColor)
        {
            Arc.StartAngle = startAngle;
            Arc.SweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderArc"/> class.
        /// </summary>
        /// <param name="document">The document in which the RenderObject is about to be placed.</param>
        /// <param name="x">The X-coordinate of arc.</param>
        /// <param name="y">The Y-coordinate of arc.</param>
        /// <param name="width">The width of bounds of arc.</param>
        /// <param name="height">The height of bounds of arc.</param>
        /// <param name="startAngle">The start angle of arc.</param>
        /// <param name="sweepAngle">The sweep angle of arc.</param>
        /// <param name="shapeLine">The shape line of arc.</param>
        /// <param name="shapeFillBrush">The fill brush of arc.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArc(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, Brush shapeFillBrush)
            : base(document, x, y, width, height, shapeLine, shapeFillBrush)
        {
            Arc.StartAngle = startAngle;
            Arc.SweepAngle = sweepAngle;
        }
        #endregion ** ctors

        #region ** overrides

        /// <summary>
        /// Creates new <see cref="RenderArc"/> in the same document.
        /// </summary>
        /// <returns>New <see cref="RenderArc"/> in the same document.</returns>
        protected override RenderObject CreateSame()
        {
            // Only the document is passed on, so the new arc starts with the default ArcProps
            // values, not this arc's angles or size.
            return new RenderArc(this.Document);
        }

        /// <summary>
        /// Creates new instance of the arc shape properties.
        /// </summary>
        /// <returns>New <see cref="ArcProps"/>.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override ShapeProps CreateProps()
        {
            // The Arc property casts the ellipse properties to ArcProps, so this override has to
            // keep returning ArcProps or every Arc access will throw InvalidCastException.
            return new ArcProps();
        }
        #endregion ** overrides

        #region ** object model
        /// <summary>
        /// Gets shape thet provides access to the arc-specific part of style.
        /// </summary>
        public ArcProps Arc
        {
            get
            {
                // The cast holds only while CreateProps returns ArcProps. Any other ShapeProps in
                // Ellipse makes this throw.
                return (ArcProps)Ellipse;
            }
        }
        #endregion ** object model
    }
}
