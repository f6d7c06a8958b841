using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.FenleVelClient
{
    /// <summary>
    /// Rectangle with rounded corners.
    /// </summary>
    internal class RenderRoundRectangle : RenderRectangle
    {
        #region Constructors ...

        /// <summary>
        /// Default constructor
        /// </summary>
        public RenderRoundRectangle()
            : this(null)
        {
        }

        /// <summary>
        /// Constructor with left and top location
        /// </summary>
        /// <param name="left"></param>
        /// <param name="top"></param>
        public RenderRoundRectangle(Unit left, Unit top)
            : this(null, left, top)
        {
        }
		
        /// <summary>
        /// Constructor with left, top and create from line definition parameters
        /// </summary>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="line"></param>
        public RenderRoundRectangle(Unit left, Unit top, LineDef line)
            : this(null, left, top, line)
        {
        }
		
        /// <summary>
        /// Constructor with left, top ,create from line definition and fill color parameters
        /// </summary>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="line"></param>
        /// <param name="fillColor"></param>
        public RenderRoundRectangle(Unit left, Unit top, LineDef line, Color fillColor)
            : this(null, left, top, line, fillColor)
        {
        }
		
        /// <summary>
        /// Constructor with left, top, create from line definition and fillBrush parameters
        /// </summary>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="line"></param>
        /// <param name="fillBrush"></param>
        public RenderRoundRectangle(Unit left, Unit top, LineDef line, Brush fillBrush)
            : this(null, left, top, line, fillBrush)
        {
        }
		
        /// <summary>
        /// Constructor with left, top, width, height parameters
        /// </summary>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public RenderRoundRectangle(Unit left, Unit top, Unit width, Unit height)
            : this(null, left, top, width, height)
        {
        }
		
        /// <summary>
        /// Constructor with left, top, width, height and create from line definitoin parmeters
        /// </summary>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="line"></param>
        public RenderRoundRectangle(Unit left, Unit top, Unit width, Unit height, LineDef line)
            : this(null, left, top, width, height, line)
        {
        }
		
        /// <summary>
        /// Constructor with left, top, width, height, create from line definition and fill color parameters
        /// </summary>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="line"></param>
        /// <param name="fillColor"></param>
        public RenderRoundRectangle(Unit left, Unit top, Unit width, Unit height, LineDef line, Color fillColor)
            : this(null, left, top, width, height, line, fillColor)
        {
        }

        /// <summary>
        /// Constructor with left, top, width, height, create from line definition and fill brush parameters
        /// </summary>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="line"></param>
        /// <param name="fillBrush"></param>
        public RenderRoundRectangle(Unit left, Unit top, Unit width, Unit height, LineDef line, Brush fillBrush)
            : this(null, left, top, width, height, line, fillBrush)
        {
        }
		
        /// <summary>
        /// Constructor with left, top, width, height, ellipseWidth, ellipseHeight and create from line definition and fill color parameters
        /// </summary>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="ellipseWidth"></param>
        /// <param name="ellipseHeight"></param>
        /// <param name="line"></param>
        /// <param name="fillColor"></param>
        public RenderRoundRectangle(Unit left, Unit top, 
            Unit width, Unit height, 
            Unit ellipseWidth, Unit ellipseHeight, 
            LineDef line, Color fillColor)
            : this(null, left, top, width, height, ellipseWidth, ellipseHeight, line, fillColor)
        {
        }

        /// <summary>
        /// Constructor with left, top, width, height, ellipseWidth, ellipseHeight and create from line definition and fill color parameters
        /// </summary>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="ellipseWidth"></param>
        /// <param name="ellipseHeight"></param>
        /// <param name="line"></param>
        /// <param name="fillBrush"></param>
        public RenderRoundRectangle(Unit left, Unit top, 
            Unit width, Unit height, 
            Unit ellipseWidth, Unit ellipseHeight, 
            LineDef line, Brush fillBrush)
            : this(null, left, top, width, height, ellipseWidth, ellipseHeight, line, fillBrush)
        {
        }

		/// <summary>
		/// Constructor with owner document parameter
		/// </summary>
		/// <param name="owner"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument owner)
            : base(owner)
        {
        }

		/// <summary>
		/// Constructor with owner document, left and top parameters
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="left"></param>
		/// <param name="top"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument owner, Unit left, Unit top)
            : base(owner, left, top)
        {
        }
		
        /// <summary>
        /// creates new RoundRectangle object from line definition and owner parameters
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="line"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument owner, Unit left, Unit top, LineDef line)
            : base(owner, left, top, line)
        {
        }
		
        /// <summary>
        /// creates new RoundRectangle object from line definition, fill color and owner parameters
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="line"></param>
        /// <param name="fillColor"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument owner, Unit left, Unit top, LineDef line, Color fillColor)
            : base(owner, left, top, line, fillColor)
        {
        }
		
        /// <summary>
        /// Creates RoundRectangle object from owner document, top, left, line definition and fill brush parameters
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="line"></param>
        /// <param name="fillBrush"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument owner, Unit left, Unit top, LineDef line, Brush fillBrush)
            : base(owner, left, top, line, fillBrush)
        {
        }
		
        /// <summary>
        /// Creates new RoundRectangle object from owner, left, top, width and height parameters
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument owner, Unit left, Unit top, Unit width, Unit height)
            : base(owner, left, top, width, height)
        {
        }
		
        /// <summary>
        /// Creates new RoundRectangle object from owner, left, top, width, height and line definition parameters
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="line"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument owner, Unit left, Unit top, Unit width, Unit height, LineDef line)
            : base(owner, left, top, width, height, line)
        {
        }

        /// <summary>
        /// Creates new RoundRectangle object from owner document, left, top, width, height,
        /// line definition and fill color parameters
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="line"></param>
        /// <param name="fillColor"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument owner, Unit left, Unit top, Unit width, Unit height, 
            LineDef line, Color fillColor) 
            : base(owner, left, top, width, height, line, fillColor)
        {
        }
		
        /// <summary>
        /// Creates new RoundRectangle object from owner document, left, top, width, height,
        /// line definition and fill brush parameters
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="line"></param>
        /// <param name="fillBrush"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument owner, Unit left, Unit top, Unit width, Unit height, 
            LineDef line, Brush fillBrush)
            : base(owner, left, top, width, height, line, fillBrush)
        {
        }

        /// <summary>
        /// Creates new RoundRectangle object from owner document, left, top, width, height, ellipseWidth,
        /// ellipseHeight, line definition and fill color parameters
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="ellipseWidth"></param>
        /// <param name="ellipseHeight"></param>
        /// <param name="line"></param>
        /// <param name="fillColor"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument owner, Unit left, Unit top,
            Unit width, Unit height, Unit ellipseWidth, Unit ellipseHeight,
            LineDef line, Color fillColor)
            : this(owner, left, top, width, height, line, fillColor)
        {
            // The ellipse size is applied only after the chained constructor has built the shape,
            // since RoundRectangle reads the Shape created during base construction; setting it
            // earlier would reach a shape that does not yet exist.
            this.RoundRectangle.EllipseWidth = ellipseWidth;
            this.RoundRectangle.EllipseHeight = ellipseHeight;
        }

        /// <summary>
        /// Creates new RoundRectangle object from owner document, left, top, width, height, ellipseWidth, 
        /// ellipseHeight, line definition and fill brush parameters
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="ellipseWidth"></param>
        /// <param name="ellipseHeight"></param>
        /// <param name="line"></param>
        /// <param name="fillBrush"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderRoundRectangle(C1PrintDocument owner, Unit left, Unit top,
            Unit width, Unit height, Unit ellipseWidth, Unit ellipseHeight, 
            LineDef line, Brush fillBrush)
            : base(owner, left, top, width, height, line, fillBrush)
        {
            // Unlike the fill color overload above, this one chains straight to the base
            // constructor; either way the ellipse size is set last, over whatever default the new
            // props carry.
            this.RoundRectangle.EllipseWidth = ellipseWidth;
            this.RoundRectangle.EllipseHeight = ellipseHeight;
        }
        #endregion

        #region Protected Member Functions ...

        /// <summary>
        /// Factory for the shape properties; returning RoundRectangleProps here is what lets the
        /// RoundRectangle property cast Shape without failing.
        /// </summary>
        protected override ShapeProps aq()
        {
            return new RoundRectangleProps();
        }

        #endregion Protected Member Functions

        #region Public Class Properties ...
        /// <summary>
        /// Typed view of Shape; the cast holds only because aq always creates RoundRectangleProps
        /// for this class.
        /// </summary>
        public RoundRectangleProps RoundRectangle
        {
            get { return (RoundRectangleProps)this.Shape; }
        }

        #endregion Public Class Properties
    }
}
