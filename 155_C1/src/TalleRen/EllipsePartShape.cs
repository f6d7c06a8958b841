/*
 * Shapes that draw part of an ellipse inscribed in their bounds: EllipsePartShape holds start and
 * sweep angles in degrees, and ArcShape and PieShape build on it. Each concrete shape has two
 * drawing paths. Render builds a FenleVel render object whose geometry is placed at the shape's
 * own origin, and DrawDesign paints with GDI+, first filling the background through a clip path
 * and then stroking the outline. AssignFrom chains up the hierarchy, so each level copies only its
 * own fields after the base has copied the rest. EllipsePartShape overrides neither drawing path,
 * so on its own it draws as the full EllipseShape.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace C1.TalleRen
{
    /// <summary>
    /// Represents part of ellipse shape.
    /// </summary>
    public class EllipsePartShape : EllipseShape
    {
        /// <summary>
        /// Degrees; 0 and 360 describe a whole ellipse and match the DefaultValue attributes below,
        /// so untouched values count as defaults.
        /// </summary>
        private float _startAngle = 0;
        private float _sweepAngle = 360;

        /// <summary>
        /// Used when the shape belongs to a Field; the owner is only passed on to the base.
        /// </summary>
        internal EllipsePartShape(Field owner)
            : base(owner)
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EllipsePartShape"/> class.
        /// </summary>
        public EllipsePartShape()
        {
        }

        /// <summary>
        /// Copies the properties from the specified shape into this shape.
        /// </summary>
        /// <param name="source">Shape to copy from.</param>
        public override void AssignFrom(ShapeBase source)
        {
            // The base copies inherited properties first; angles are copied only when the source
            // is an EllipsePartShape or a subclass, so assigning from a plain RectangleShape keeps
            // this shape's angles.
            base.AssignFrom(source);
            EllipsePartShape part = source as EllipsePartShape;
            if (part != null)
            {
                _startAngle = part._startAngle;
                _sweepAngle = part._sweepAngle;
            }
        }

        /// <summary>
        /// Beginning angle of arc in degree.
        /// </summary>
        [DefaultValue(0f)]
        public float StartAngle
        {
            get { return _startAngle; }
            set 
            {
                // Exact float comparison; assigning the same value raises no change notification.
                if (_startAngle != value)
                {
                    _startAngle = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Angle in degrees measured between the <see cref="StartAngle"/> and the end of the arc. 
        /// </summary>
        [DefaultValue(360f)]
        public float SweepAngle
        {
            get { return _sweepAngle; }
            set
            {
                if (_sweepAngle != value)
                {
                    _sweepAngle = value;
                    OnPropertyChanged();
                }
            }
        }
    }

    /// <summary>
    /// Represents arc shape.
    /// </summary>
    public class ArcShape : EllipsePartShape
    {
        /// <summary>
        /// When false the arc is an open curve; when true its ends are joined by a straight chord.
        /// </summary>
        bool _closed = false;

        internal ArcShape(Field owner) : base(owner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArcShape"/> class.
        /// </summary>
        public ArcShape()
        {
        }

        /// <summary>
        /// Property names persisted for an arc; unlike PieShape, Closed is included. The one static
        /// array is shared by every ArcShape.
        /// </summary>
        private static readonly C1.TalleRen.Util.TblPersister.PropDesc[] s_SaveLoadProps = new C1.TalleRen.Util.TblPersister.PropDesc[] {
            new C1.TalleRen.Util.TblPersister.PropDesc("StartAngle"),
            new C1.TalleRen.Util.TblPersister.PropDesc("SweepAngle"),
            new C1.TalleRen.Util.TblPersister.PropDesc("Closed")
        };

        /// <summary>
        /// Returns the shared static array itself, so writing into the result would affect every
        /// ArcShape.
        /// </summary>
        internal override  C1.TalleRen.Util.TblPersister.PropDesc[] GetSaveLoadProps()
        {
            return s_SaveLoadProps;
        }

        #region Rendering
        internal override C1.FenleVel.RenderShapeBase Render(Layout layout, C1.FenleVel.RectangleD bounds, double lineWidthTw)
        {
            // Only layout._doc is used. ResolvedBounds is moved to (0,0) with the field's size,
            // e.g. bounds (500,300,1440,720) become (0,0,1440,720), so the arc is positioned
            // relative to the render object itself.
            return new C1.FenleVel.RenderArc(layout._doc) { 
                Arc = { StartAngle = StartAngle, SweepAngle = SweepAngle, Closed = _closed, ResolvedBounds = new C1.FenleVel.RectangleD(0,0,bounds.Width,bounds.Height) } 
            };
        }
        #endregion

        internal override void DrawDesign(Graphics g, Rectangle bounds, Pen pen, Color backColor)
        {
            // A transparent background skips the fill entirely; only the outline below is drawn.
            if (!C1.FenleVel.Utils.IsColorTransparent(backColor))
            {
                using (GraphicsPath path = new GraphicsPath())
                {
                    // CloseAllFigures joins the arc ends with a chord, so the filled area is
                    // always the segment between arc and chord, whatever Closed is set to.
                    path.AddArc(bounds, StartAngle, SweepAngle);
                    path.CloseAllFigures();
                    // Graphics.Clip returns a copy of the current clip region, kept here so it can
                    // be put back afterwards.
                    Region saveClip = g.Clip;
                    try
                    {
                        // Intersect keeps the fill inside both the existing clip and the segment,
                        // so filling the whole bounds rectangle paints only the segment.
                        g.SetClip(path, CombineMode.Intersect);
                        using (SolidBrush brush = new SolidBrush(backColor))
                            g.FillRectangle(brush, bounds);
                    }
                    finally
                    {
                        // Restored in finally so the caller's clip survives even if the fill
                        // throws; the saved copy is then disposed.
                        g.SetClip(saveClip, CombineMode.Replace);
                        saveClip.Dispose();
                    }
                }
            }
            if (pen != null)
            {
                // A closed arc is stroked as a path so the chord is drawn too; an open arc draws
                // only the curve.
                if (Closed)
                {
                    using (GraphicsPath path = new GraphicsPath())
                    {
                        path.AddArc(bounds, StartAngle, SweepAngle);
                        path.CloseAllFigures();
                        g.DrawPath(pen, path);
                    }
                }
                else
                {
                    g.DrawArc(pen, bounds, StartAngle, SweepAngle);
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
            // The base call already copies the angles; only Closed is added here, and only from
            // another ArcShape.
            base.AssignFrom(source);
            ArcShape arc = source as ArcShape;
            if (arc != null)
            {
                _closed = arc._closed;
            }
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets shape type.
        /// </summary>
        public override ShapeType ShapeType
        {
            // Reported type Arc.
            get { return ShapeType.Arc; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the end of the arc connects with the beginning.
        /// </summary>
        [DefaultValue(false)]
        public bool Closed
        {
            get { return _closed; }
            set 
            {
                if (_closed != value)
                {
                    _closed = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents pie shape.
    /// </summary>
    public class PieShape : EllipsePartShape
    {
        internal PieShape(Field owner)
            : base(owner)
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PieShape"/> class.
        /// </summary>
        public PieShape()
        {
        }

        /// <summary>
        /// A pie persists only the two angles; it has no Closed property.
        /// </summary>
        private static readonly C1.TalleRen.Util.TblPersister.PropDesc[] s_SaveLoadProps = new C1.TalleRen.Util.TblPersister.PropDesc[] {
            new C1.TalleRen.Util.TblPersister.PropDesc("StartAngle"),
            new C1.TalleRen.Util.TblPersister.PropDesc("SweepAngle")
        };

        /// <summary>
        /// The same static array instance is returned on every call.
        /// </summary>
        internal override  C1.TalleRen.Util.TblPersister.PropDesc[] GetSaveLoadProps()
        {
            return s_SaveLoadProps;
        }

        #region Rendering
        internal override C1.FenleVel.RenderShapeBase Render(Layout layout, C1.FenleVel.RectangleD bounds, double lineWidthTw)
        {
            // Same origin-relative bounds as ArcShape, but a RenderPie and without a Closed
            // setting.
            return new C1.FenleVel.RenderPie(layout._doc) { 
                Pie = { StartAngle = StartAngle, SweepAngle = SweepAngle, ResolvedBounds = new C1.FenleVel.RectangleD(0,0,bounds.Width,bounds.Height) } 
            };
        }
        #endregion

        internal override void DrawDesign(Graphics g, Rectangle bounds, Pen pen, Color backColor)
        {
            if (!C1.FenleVel.Utils.IsColorTransparent(backColor))
            {
                using (GraphicsPath path = new GraphicsPath())
                {
                    // AddPie adds the arc plus both radii to the centre, so the clipped fill is a
                    // wedge and, unlike the arc, needs no CloseAllFigures.
                    path.AddPie(bounds, StartAngle, SweepAngle);
                    // Copy of the current clip, restored in the finally block below.
                    Region saveClip = g.Clip;
                    try
                    {
                        g.SetClip(path, CombineMode.Intersect);
                        using (SolidBrush brush = new SolidBrush(backColor))
                            g.FillRectangle(brush, bounds);
                    }
                    finally
                    {
                        g.SetClip(saveClip, CombineMode.Replace);
                        saveClip.Dispose();
                    }
                }
            }
            if (pen != null)
            {
                // DrawPie strokes the arc and the two radii, matching the filled wedge.
                g.DrawPie(pen, bounds, StartAngle, SweepAngle);
            }
        }

        /// <summary>
        /// Gets shape type.
        /// </summary>
        public override ShapeType ShapeType
        {
            // Reported type Pie.
            get { return ShapeType.Pie; }
        }
    }
}
