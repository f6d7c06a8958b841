using System;
#if WINDOWS_UWP
using Windows.Foundation;
#else
using System.Drawing;
using Rect = System.Drawing.Rectangle;
using Point = System.Drawing.Point;
using Size = System.Drawing.SizeF;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word.Canvas
#else
namespace C1.ElbeLio.Canvas
#endif
{
    /// <summary>
    /// Rounded rectangle shape class.
    /// </summary>
    public partial class RoundRectangleShape : FilledShape
    {
        /// <summary>
        /// Create object of type RoundRectangleShape.
        /// </summary>
        public RoundRectangleShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type RoundRectangleShape.
        /// </summary>
        public RoundRectangleShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type RoundRectangleShape.
        /// </summary>
        public RoundRectangleShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type RoundRectangleShape.
        /// </summary>
        public RoundRectangleShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The default constructor passes (0,0) and (-1,-1), so a parameterless shape starts
            // with its end point above and to the left of its start point. Code that reads the
            // bounds must not assume EndPoint is greater than or equal to StartPoint.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
			
			// Starting roundness, set after the points. It lies inside the 0 to 100000 range
			// described on ArcSize, and a caller can change it afterwards.
			_arcSize = 10923;
        }
        /// <summary>
        /// Gets or sets corner radio(100000- full size cycle, 0 - 90-deegree corner)
        /// </summary>
        public int ArcSize
        {
            // Returns the stored value, which the setter has kept at zero or above.
            get { return _arcSize; }
            // Negative values are raised to 0, for example -5 becomes 0. There is no upper limit
            // here, so a value above 100000 is kept as given.
            set { _arcSize = Math.Max(0, value); }
        }
        
        /// <summary>
        /// Each subclass reports a fixed kind, and this value is what tells the shapes apart. Two
        /// classes must never return the same kind unless they are meant to be handled alike.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get { return ShapeType.RoundRectangle; }
        }
        /// <summary>
        /// Every shape in this file returns the default anchor type, whatever its kind.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
#if WINDOWS_UWP // the Windows Forms build has 368's
    /// <summary>
    /// Ellipse shape class.
    /// </summary>
    public class EllipseShape : FilledShape
    {
        /// <summary>
        /// Create object of type EllipseShape.
        /// </summary>
        public EllipseShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type EllipseShape.
        /// </summary>
        public EllipseShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type EllipseShape.
        /// </summary>
        public EllipseShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type EllipseShape.
        /// </summary>
        public EllipseShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no reordering. Equal points give a zero-size
            // shape.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Ellipse; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
    /// <summary>
    /// Diamond shape class.
    /// </summary>
    public class DiamondShape : FilledShape
    {
        /// <summary>
        /// Create object of type DiamondShape.
        /// </summary>
        public DiamondShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type DiamondShape.
        /// </summary>
        public DiamondShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type DiamondShape.
        /// </summary>
        public DiamondShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type DiamondShape.
        /// </summary>
        public DiamondShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored in the order given. The Point overload truncates each
            // coordinate toward zero, so (10.9, -0.5) becomes (10, 0).
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Diamond; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
    /// <summary>
    /// IsocelesTriangleShape shape class.
    /// </summary>
    public class IsoscelesTriangleShape : FilledShape
    {
        /// <summary>
        /// Create object of type IsoscelesTriangleShape.
        /// </summary>
        public IsoscelesTriangleShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type IsoscelesTriangleShape.
        /// </summary>
        public IsoscelesTriangleShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type IsoscelesTriangleShape.
        /// </summary>
        public IsoscelesTriangleShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type IsoscelesTriangleShape.
        /// </summary>
        public IsoscelesTriangleShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given. The container passed in may be null, and all the
            // convenience constructors pass null.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.IsocelesTriangle; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
    /// <summary>
    /// RightTriangleShape shape class.
    /// </summary>
    public class RightTriangleShape : FilledShape
    {
        /// <summary>
        /// Create object of type RightTriangleShape.
        /// </summary>
        public RightTriangleShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type RightTriangleShape.
        /// </summary>
        public RightTriangleShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type RightTriangleShape.
        /// </summary>
        public RightTriangleShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type RightTriangleShape.
        /// </summary>
        public RightTriangleShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, so a reversed pair (start below or right of end) is
            // kept reversed.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.RightTriangle; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
    /// <summary>
    /// ParallelogramShape shape class.
    /// </summary>
    public class ParallelogramShape : FilledShape
    {
        /// <summary>
        /// Create object of type ParallelogramShape.
        /// </summary>
        public ParallelogramShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type ParallelogramShape.
        /// </summary>
        public ParallelogramShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type ParallelogramShape.
        /// </summary>
        public ParallelogramShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type ParallelogramShape.
        /// </summary>
        public ParallelogramShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no check on width or height.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Parallelogram; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
    /// <summary>
    /// TrapezoidShape shape class.
    /// </summary>
    public class TrapezoidShape : FilledShape
    {
        /// <summary>
        /// Create object of type TrapezoidShape.
        /// </summary>
        public TrapezoidShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type TrapezoidShape.
        /// </summary>
        public TrapezoidShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type TrapezoidShape.
        /// </summary>
        public TrapezoidShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type TrapezoidShape.
        /// </summary>
        public TrapezoidShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no check on width or height.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Trapezoid; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
    /// <summary>
    /// HexagonShape shape class.
    /// </summary>
    public class HexagonShape : FilledShape
    {
        /// <summary>
        /// Create object of type HexagonShape.
        /// </summary>
        public HexagonShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type HexagonShape.
        /// </summary>
        public HexagonShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type HexagonShape.
        /// </summary>
        public HexagonShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type HexagonShape.
        /// </summary>
        public HexagonShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no check on width or height.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Hexagon; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
    /// <summary>
    /// OctagonShape shape class.
    /// </summary>
    public class OctagonShape : FilledShape
    {
        /// <summary>
        /// Create object of type OctagonShape.
        /// </summary>
        public OctagonShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type OctagonShape.
        /// </summary>
        public OctagonShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type OctagonShape.
        /// </summary>
        public OctagonShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type OctagonShape.
        /// </summary>
        public OctagonShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no check on width or height.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Octagon; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
#endif
    /// <summary>
    /// PlusShape shape class.
    /// </summary>
    public partial class PlusShape : FilledShape
    {
        /// <summary>
        /// Create object of type PlusShape.
        /// </summary>
        public PlusShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type PlusShape.
        /// </summary>
        public PlusShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type PlusShape.
        /// </summary>
        public PlusShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type PlusShape.
        /// </summary>
        public PlusShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored before the adjust value is set. The constructor writes the
            // field directly, so the 0 to 1 clamp in the setter is not applied to this default.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
			
			// The default is the middle of the 0 to 1 range.
			_adjust=0.5f;
        }
        /// <summary>
        /// Gets or sets Adjust value (0-1).
        /// </summary>
        public float Adjust
        {
            get { return _adjust; }
            // The value is clamped to the range 0 to 1, for example 1.7 becomes 1 and -0.2 becomes
            // 0.
            set { _adjust = Math.Max(0, Math.Min(1, value)); }
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Plus; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
#if WINDOWS_UWP // the Windows Forms build has 368's
    /// <summary>
    /// StarShape shape class.
    /// </summary>
    public class StarShape : FilledShape
    {
        /// <summary>
        /// Create object of type StarShape.
        /// </summary>
        public StarShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type StarShape.
        /// </summary>
        public StarShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type StarShape.
        /// </summary>
        public StarShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type StarShape.
        /// </summary>
        public StarShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no check on width or height.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Star; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
    /// <summary>
    /// ArrowShape shape class.
    /// </summary>
    public class ArrowShape : FilledShape
    {
        /// <summary>
        /// Create object of type ArrowShape.
        /// </summary>
        public ArrowShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type ArrowShape.
        /// </summary>
        public ArrowShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type ArrowShape.
        /// </summary>
        public ArrowShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type ArrowShape.
        /// </summary>
        public ArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no check on width or height.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Arrow; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
    /// <summary>
    /// ThickArrowShape shape class.
    /// </summary>
    public class ThickArrowShape : FilledShape
    {
        /// <summary>
        /// Create object of type ThickArrowShape.
        /// </summary>
        public ThickArrowShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type ThickArrowShape.
        /// </summary>
        public ThickArrowShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type ThickArrowShape.
        /// </summary>
        public ThickArrowShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type ThickArrowShape.
        /// </summary>
        public ThickArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no check on width or height.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.ThickArrow; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
    /// <summary>
    /// HomePlateShape shape class.
    /// </summary>
    public class HomePlateShape : FilledShape
    {
        /// <summary>
        /// Create object of type HomePlateShape.
        /// </summary>
        public HomePlateShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type HomePlateShape.
        /// </summary>
        public HomePlateShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type HomePlateShape.
        /// </summary>
        public HomePlateShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type HomePlateShape.
        /// </summary>
        public HomePlateShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no check on width or height.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.HomePlate; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
    /// <summary>
    /// CubeShape shape class.
    /// </summary>
    public class CubeShape : FilledShape
    {
        /// <summary>
        /// Create object of type CubeShape.
        /// </summary>
        public CubeShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type CubeShape.
        /// </summary>
        public CubeShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type CubeShape.
        /// </summary>
        public CubeShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type CubeShape.
        /// </summary>
        public CubeShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no check on width or height.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Cube; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
    /// <summary>
    /// BalloonShape shape class.
    /// </summary>
    public class BalloonShape : FilledShape
    {
        /// <summary>
        /// Create object of type BalloonShape.
        /// </summary>
        public BalloonShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type BalloonShape.
        /// </summary>
        public BalloonShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type BalloonShape.
        /// </summary>
        public BalloonShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type BalloonShape.
        /// </summary>
        public BalloonShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no check on width or height.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Balloon; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
    /// <summary>
    /// SealShape shape class.
    /// </summary>
    public class SealShape : FilledShape
    {
        /// <summary>
        /// Create object of type SealShape.
        /// </summary>
        public SealShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type SealShape.
        /// </summary>
        public SealShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type SealShape.
        /// </summary>
        public SealShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type SealShape.
        /// </summary>
        public SealShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no check on width or height.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Seal; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
#endif
    /// <summary>
    /// ArcShape shape class.
    /// </summary>
    public partial class ArcShape : FilledShape
    {
        /// <summary>
        /// Create object of type ArcShape.
        /// </summary>
        public ArcShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type ArcShape.
        /// </summary>
        public ArcShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type ArcShape.
        /// </summary>
        public ArcShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type ArcShape.
        /// </summary>
        public ArcShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given. The adjust value is then written straight to the
            // field, so the setter's clamp is not applied to this default.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
			
			// The default is the middle of the 0 to 1 range, the same as for PlusShape.
			_adjust=0.5f;
        }
        /// <summary>
        /// Gets or sets Adjust value (0-1).
        /// </summary>
        public float Adjust
        {
            get { return _adjust; }
            // The value is clamped to the range 0 to 1, for example 2 becomes 1.
            set { _adjust = Math.Max(0, Math.Min(1, value)); }
        }
        /// <summary>
        /// Gets or sets array that defines shape path verticies.
        /// </summary>
        public int[,] Verticies
        {
            // Returns the array that was last assigned. This may be null, because the constructor
            // never sets it.
            get { return _verticies; }
            // The array reference is stored as given, with no copy and no check on its shape. Null
            // is accepted, and later changes made through the caller's reference are seen here.
            set { _verticies = value; }
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Arc; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
#if WINDOWS_UWP // the Windows Forms build has 368's
    /// <summary>
    /// PlaqueShape shape class.
    /// </summary>
    public class PlaqueShape : FilledShape
    {
        /// <summary>
        /// Create object of type PlaqueShape.
        /// </summary>
        public PlaqueShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type PlaqueShape.
        /// </summary>
        public PlaqueShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type PlaqueShape.
        /// </summary>
        public PlaqueShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type PlaqueShape.
        /// </summary>
        public PlaqueShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no check on width or height.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Plaque; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
    /// <summary>
    /// CanShape shape class.
    /// </summary>
    public class CanShape : FilledShape
    {
        /// <summary>
        /// Create object of type CanShape.
        /// </summary>
        public CanShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type CanShape.
        /// </summary>
        public CanShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type CanShape.
        /// </summary>
        public CanShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type CanShape.
        /// </summary>
        public CanShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no check on width or height.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Can; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
    /// <summary>
    /// DonutShape shape class.
    /// </summary>
    public class DonutShape : FilledShape
    {
        /// <summary>
        /// Create object of type DonutShape.
        /// </summary>
        public DonutShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type DonutShape.
        /// </summary>
        public DonutShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type DonutShape.
        /// </summary>
        public DonutShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type DonutShape.
        /// </summary>
        public DonutShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no check on width or height.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Donut; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
    /// <summary>
    /// ChevronShape shape class.
    /// </summary>
    public class ChevronShape : FilledShape
    {
        /// <summary>
        /// Create object of type ChevronShape.
        /// </summary>
        public ChevronShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type ChevronShape.
        /// </summary>
        public ChevronShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type ChevronShape.
        /// </summary>
        public ChevronShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type ChevronShape.
        /// </summary>
        public ChevronShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no check on width or height.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Chevron; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
    /// <summary>
    /// PentagonShape shape class.
    /// </summary>
    public class PentagonShape : FilledShape
    {
        /// <summary>
        /// Create object of type PentagonShape.
        /// </summary>
        public PentagonShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type PentagonShape.
        /// </summary>
        public PentagonShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type PentagonShape.
        /// </summary>
        public PentagonShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type PentagonShape.
        /// </summary>
        public PentagonShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no check on width or height.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Pentagon; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    /// <summary>
    /// NoSmokingShape shape class.
    /// </summary>
    public class NoSmokingShape : FilledShape
    {
        /// <summary>
        /// Create object of type NoSmokingShape.
        /// </summary>
        public NoSmokingShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type NoSmokingShape.
        /// </summary>
        public NoSmokingShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type NoSmokingShape.
        /// </summary>
        public NoSmokingShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type NoSmokingShape.
        /// </summary>
        public NoSmokingShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no check on width or height.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.NoSmoking; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
    /// <summary>
    /// Seal8Shape shape class.
    /// </summary>
    public class Seal8Shape : FilledShape
    {
        /// <summary>
        /// Create object of type Seal8Shape.
        /// </summary>
        public Seal8Shape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type Seal8Shape.
        /// </summary>
        public Seal8Shape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type Seal8Shape.
        /// </summary>
        public Seal8Shape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type Seal8Shape.
        /// </summary>
        public Seal8Shape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no check on width or height.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Seal8; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
    /// <summary>
    /// Seal16Shape shape class.
    /// </summary>
    public class Seal16Shape : FilledShape
    {
        /// <summary>
        /// Create object of type Seal16Shape.
        /// </summary>
        public Seal16Shape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type Seal16Shape.
        /// </summary>
        public Seal16Shape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type Seal16Shape.
        /// </summary>
        public Seal16Shape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type Seal16Shape.
        /// </summary>
        public Seal16Shape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no check on width or height.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Seal16; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
    /// <summary>
    /// Seal32Shape shape class.
    /// </summary>
    public class Seal32Shape : FilledShape
    {
        /// <summary>
        /// Create object of type Seal32Shape.
        /// </summary>
        public Seal32Shape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type Seal32Shape.
        /// </summary>
        public Seal32Shape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type Seal32Shape.
        /// </summary>
        public Seal32Shape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type Seal32Shape.
        /// </summary>
        public Seal32Shape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no check on width or height.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Seal32; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
    /// <summary>
    /// WaveShape shape class.
    /// </summary>
    public class WaveShape : FilledShape
    {
        /// <summary>
        /// Create object of type WaveShape.
        /// </summary>
        public WaveShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type WaveShape.
        /// </summary>
        public WaveShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type WaveShape.
        /// </summary>
        public WaveShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type WaveShape.
        /// </summary>
        public WaveShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no check on width or height.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.Wave; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
    /// <summary>
    /// FoldedCornerShape shape class.
    /// </summary>
    public class FoldedCornerShape : FilledShape
    {
        /// <summary>
        /// Create object of type FoldedCornerShape.
        /// </summary>
        public FoldedCornerShape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type FoldedCornerShape.
        /// </summary>
        public FoldedCornerShape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type FoldedCornerShape.
        /// </summary>
        public FoldedCornerShape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type FoldedCornerShape.
        /// </summary>
        public FoldedCornerShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no check on width or height.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.FoldedCorner; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
    /// <summary>
    /// IrregularSeal1Shape shape class.
    /// </summary>
    public class IrregularSeal1Shape : FilledShape
    {
        /// <summary>
        /// Create object of type IrregularSeal1Shape.
        /// </summary>
        public IrregularSeal1Shape() : this(null, 0, 0, -1, -1) { }
        
        /// <summary>
        /// Create object of type IrregularSeal1Shape.
        /// </summary>
        public IrregularSeal1Shape(Point pt1, Point pt2):this(null,(int)pt1.X,(int)pt1.Y,(int)pt2.X,(int)pt2.Y) { }
        
        /// <summary>
        /// Create object of type IrregularSeal1Shape.
        /// </summary>
        public IrregularSeal1Shape(int x1, int y1, int x2, int y2):this(null,x1,y1,x2,y2) { }
        
        /// <summary>
        /// Create object of type IrregularSeal1Shape.
        /// </summary>
        public IrregularSeal1Shape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The points are stored as given, with no check on width or height.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
            
        }
        
        internal override ShapeType ShapeType
        {
            get { return ShapeType.IrregularSeal1; }
        }
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
#endif
}
