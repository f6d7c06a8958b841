/*
 * A straight line whose direction inside its bounding box is set by LineSlant: Up runs bottom-left
 * to top-right, Down runs top-left to bottom-right, and NoSlant lies along the top edge or the
 * left edge depending on the box's proportions. Render builds a FenleVel line whose endpoints are
 * stored both as references to the element's own width and height and as points already resolved
 * at the origin. DrawDesign draws the same geometry with GDI+ in absolute design coordinates. The
 * slant is the only persisted and copied property of its own.
 */
using System.Drawing;
using System.ComponentModel;

namespace C1.TalleRen
{
    /// <summary>
    /// Represents report line shape element.
    /// </summary>
    public class LineShape : LineShapeBase
    {
        internal const LineSlantEnum c_DefLineSlant = LineSlantEnum.NoSlant;

        /// <summary>
        /// Starts as NoSlant, matching the DefaultValue attribute on LineSlant.
        /// </summary>
        private LineSlantEnum _lineSlant = LineSlantEnum.NoSlant;

        internal LineShape(Field owner) : base(owner)
        {
        }

        /// <summary>
        /// Initializes new instance of the <see cref="LineShape"/> class.
        /// </summary>
        public LineShape()
        {
        }

        /// <summary>
        /// Initializes new instance of the <see cref="LineShape"/> class with the specified <see cref="LineSlant"/>.
        /// </summary>
        /// <param name="lineSlant">One of the <see cref="LineSlantEnum"/> values.</param>
        public LineShape(LineSlantEnum lineSlant)
            : this()
        {
            // Sets the field directly after this() runs, so construction raises no change
            // notification.
            _lineSlant = lineSlant;
        }

        internal override C1.TalleRen.Util.TblPersister.PropDesc[] GetSaveLoadProps()
        {
            return s_SaveLoadProps;
        }

        #region Rendering
        /// <summary>
        /// X1..Y2 hold symbolic endpoints (zero or SelfWidth/SelfHeight), and ResolvedPoints hold
        /// the same endpoints computed from bounds and placed at the origin.
        /// </summary>
        internal override C1.FenleVel.RenderShapeBase Render(Layout layout, C1.FenleVel.RectangleD bounds, double lineWidthTw)
        {
            var line = new C1.FenleVel.RenderLine(layout._doc);
            // Vertical splitting is set to Never for the line.
            line.SplitVertBehavior = C1.FenleVel.SplitBehaviorEnum.Never;
            switch (_lineSlant)
            {
                // Up starts bottom-left and ends top-right; for bounds 1440x720 the resolved
                // points are (0,720) and (1440,0).
                case LineSlantEnum.Up:
                    line.Line.X1 = C1.FenleVel.Unit.Empty;
                    line.Line.Y1 = C1.FenleVel.LengthRef.Predefined.SelfHeight;
                    line.Line.X2 = C1.FenleVel.LengthRef.Predefined.SelfWidth;
                    line.Line.Y2 = C1.FenleVel.Unit.Empty;
                    line.Line.ResolvedPoints = new C1.FenleVel.PointD[] { 
                        new C1.FenleVel.PointD(0, bounds.Height),
                        new C1.FenleVel.PointD(bounds.Width, 0)
                    };
                    break;
                // Down starts top-left and ends bottom-right; for 1440x720 the points are (0,0)
                // and (1440,720).
                case LineSlantEnum.Down:
                    line.Line.X1 = C1.FenleVel.Unit.Empty;
                    line.Line.Y1 = C1.FenleVel.Unit.Empty;
                    line.Line.X2 = C1.FenleVel.LengthRef.Predefined.SelfWidth;
                    line.Line.Y2 = C1.FenleVel.LengthRef.Predefined.SelfHeight;
                    line.Line.ResolvedPoints = new C1.FenleVel.PointD[] { 
                        new C1.FenleVel.PointD(0, 0),
                        new C1.FenleVel.PointD(bounds.Width, bounds.Height)
                    };
                    break;
                case LineSlantEnum.NoSlant:
                    line.Line.X1 = C1.FenleVel.Unit.Empty;
                    line.Line.Y1 = C1.FenleVel.Unit.Empty;
                    // The comparison is strict, so a square box yields a vertical line: 1440x20
                    // gives (0,0)-(1440,0), while 100x100 gives (0,0)-(0,100).
                    if (bounds.Width > bounds.Height)
                    {
                        line.Line.X2 = C1.FenleVel.LengthRef.Predefined.SelfWidth;
                        line.Line.Y2 = C1.FenleVel.Unit.Empty;
                        line.Line.ResolvedPoints = new C1.FenleVel.PointD[] {
                        new C1.FenleVel.PointD(0,0),
                        new C1.FenleVel.PointD(bounds.Width,0),
                    };
                    }
                    else
                    {
                        line.Line.X2 = C1.FenleVel.Unit.Empty;
                        line.Line.Y2 = C1.FenleVel.LengthRef.Predefined.SelfHeight;
                        line.Line.ResolvedPoints = new C1.FenleVel.PointD[] {
                        new C1.FenleVel.PointD(0,0),
                        new C1.FenleVel.PointD(0,bounds.Height),
                    };
                    }
                    break;
                // Any other slant value produces a zero-length line at the origin.
                default:
                    line.Line.X1 = C1.FenleVel.Unit.Empty;
                    line.Line.Y1 = C1.FenleVel.Unit.Empty;
                    line.Line.X2 = C1.FenleVel.Unit.Empty;
                    line.Line.Y2 = C1.FenleVel.Unit.Empty;
                    line.Line.ResolvedPoints = new C1.FenleVel.PointD[] {
                            C1.FenleVel.PointD.Empty,
                            C1.FenleVel.PointD.Empty
                        };
                    break;
            }
            return line;
        }
        #endregion

        /// <summary>
        /// The background colour is ignored because a line has no fill; with a null pen nothing is
        /// drawn, and an unknown slant also draws nothing here.
        /// </summary>
        internal override void DrawDesign(Graphics g, Rectangle bounds, Pen pen, Color backColor)
        {
            if (pen != null)
            {
                switch (_lineSlant)
                {
                    case LineSlantEnum.Up:
                        // Bottom-left to top-right in absolute bounds coordinates, the same
                        // direction as the Up case in Render.
                        g.DrawLine(pen, bounds.Left, bounds.Bottom, bounds.Right, bounds.Top);
                        break;
                    case LineSlantEnum.Down:
                        g.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
                        break;
                    case LineSlantEnum.NoSlant:
                        // Uses the same strict width > height test as Render, so the design view
                        // and the output pick the same edge.
                        if (bounds.Width > bounds.Height)
                            g.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right, bounds.Top);
                        else
                            g.DrawLine(pen, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom);
                        break;
                }
            }
        }

        #region Assign
        /// <summary>
        /// Copies the properties from the specified shape into this shape.
        /// </summary>
        /// <param name="source">Shape to copy from.</param>
        public override void AssignFrom(ShapeBase source)
        {
            // The base copies inherited properties; the slant is copied only from another
            // LineShape.
            base.AssignFrom(source);
            LineShape line = source as LineShape;
            if (line != null)
            {
                _lineSlant = line._lineSlant;
            }
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets shape type.
        /// </summary>
        public override ShapeType ShapeType
        {
            get { return ShapeType.Line; }
        }

        /// <summary>
        /// Gets or sets slant of the line.
        /// </summary>
        [DefaultValue(LineSlantEnum.NoSlant)]
        public LineSlantEnum LineSlant
        {
            get { return _lineSlant; }
            set
            {
                // No notification when the value is unchanged.
                if (_lineSlant != value)
                {
                    _lineSlant = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        /// <summary>
        /// Only LineSlant is persisted by this class; the trailing comma in the initializer is
        /// legal C#.
        /// </summary>
        private static readonly C1.TalleRen.Util.TblPersister.PropDesc[] s_SaveLoadProps = new C1.TalleRen.Util.TblPersister.PropDesc[] {
            new C1.TalleRen.Util.TblPersister.PropDesc("LineSlant"),
        };
    }
}
