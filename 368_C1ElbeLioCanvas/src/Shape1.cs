using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.ElbeLio.Canvas
{
    #region class DiamondShape
    /// <summary>
    /// The DiamondShape class represents displayed items whose appearance
    /// is defined by a diamond shape.
    /// </summary>
    public class DiamondShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the DiamondShape class.
        /// </summary>
        public DiamondShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the DiamondShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public DiamondShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the DiamondShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public DiamondShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the DiamondShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public DiamondShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// The other three constructors all chain to this one. Its body runs after
			// base(container), which receives null unless a container is passed. The parameterless
			// form arrives here with a start of (0, 0).
			StartPoint = new Point(x1, y1);
			// The parameterless form stores (-1, -1) as the end. Corners are kept in the order
			// given, so an end above or left of the start is stored as it is.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        /// <summary>
        /// Constant for the class and independent of the corners and the container. This value is
        /// the only thing that tells this class apart from the other filled shapes in this file.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.ShapeType.Diamond;
            }
        }
        /// <summary>
        /// Every class in this file returns Default here, so none of them differs in anchoring.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class IsoscelesTriangleShape
    /// <summary>
    /// The IsoscelesTriangleShape class represents displayed items whose appearance
    /// is defined by an isosceles triangle shape.
    /// </summary>
    public class IsoscelesTriangleShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the IsoscelesTriangleShape class.
        /// </summary>
        public IsoscelesTriangleShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the IsoscelesTriangleShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public IsoscelesTriangleShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the IsoscelesTriangleShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public IsoscelesTriangleShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the IsoscelesTriangleShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public IsoscelesTriangleShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// Runs after base(container), so the container is already set; it is null for the
			// overloads without one. The Point overload passes pt1.X and pt1.Y through here
			// unchanged.
			StartPoint = new Point(x1, y1);
			// Stored without being compared to the start. The (-1, -1) from the parameterless form
			// stays less than (0, 0) on both axes.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        /// <summary>
        /// Returns the IsocelesTriangle member whatever the corners are. The class holds no state
        /// of its own beyond what the base keeps.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.ShapeType.IsocelesTriangle;
            }
        }
        /// <summary>
        /// Same Default anchoring as every other class in this file.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class RightTriangleShape
    /// <summary>
    /// The RightTriangleShape class represents displayed items whose appearance
    /// is defined by a right triangle shape.
    /// </summary>
    public class RightTriangleShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the RightTriangleShape class.
        /// </summary>
        public RightTriangleShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the RightTriangleShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public RightTriangleShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the RightTriangleShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public RightTriangleShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the RightTriangleShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public RightTriangleShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// The base constructor handles the container first; this body only sets the corners.
			// Int32 coordinates go straight into Point with no range check, so negative values are
			// kept.
			StartPoint = new Point(x1, y1);
			// Nothing here checks that the end differs from the start. Equal corners such as (5,
			// 5) and (5, 5) describe a rectangle of zero width and height.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        /// <summary>
        /// Apart from this value, the code of this class matches IsoscelesTriangleShape line for
        /// line.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.ShapeType.RightTriangle;
            }
        }
        /// <summary>
        /// Default, independent of the corners; no class in this file returns anything else.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class ParallelogramShape
    /// <summary>
    /// The ParallelogramShape class represents displayed items whose appearance
    /// is defined by a parallelogram shape.
    /// </summary>
    public class ParallelogramShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the ParallelogramShape class.
        /// </summary>
        public ParallelogramShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the ParallelogramShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public ParallelogramShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the ParallelogramShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public ParallelogramShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the ParallelogramShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public ParallelogramShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// Chained to by the parameterless, Point and four-int constructors. The container
			// reaches the base before the corners are set here.
			StartPoint = new Point(x1, y1);
			// Kept exactly as passed. For example, (100, 50) after a start of (20, 10) gives a 80
			// by 40 span only if the base measures end minus start; this body itself derives
			// nothing.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        /// <summary>
        /// Fixed at Parallelogram for every instance; changing it changes the kind the rest of the
        /// library sees for this class.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.ShapeType.Parallelogram;
            }
        }
        /// <summary>
        /// Default here, as in every class in this file.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class TrapezoidShape
    /// <summary>
    /// The TrapezoidShape class represents displayed items whose appearance
    /// is defined by a trapezoid shape.
    /// </summary>
    public class TrapezoidShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the TrapezoidShape class.
        /// </summary>
        public TrapezoidShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the TrapezoidShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public TrapezoidShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the TrapezoidShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public TrapezoidShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the TrapezoidShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public TrapezoidShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// Start corner, set after base(container) has run. A null container is what all the
			// container-free overloads pass.
			StartPoint = new Point(x1, y1);
			// No ordering or size check is done, so a default-constructed shape keeps (-1, -1)
			// here.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        /// <summary>
        /// Trapezoid is the only value that separates this class from the other FilledShape classes
        /// here; the constructors are identical.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.ShapeType.Trapezoid;
            }
        }
        /// <summary>
        /// Default anchoring, the same as for every class in this file.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class HexagonShape
    /// <summary>
    /// The HexagonShape class represents displayed items whose appearance
    /// is defined by a hexagon shape.
    /// </summary>
    public class HexagonShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the HexagonShape class.
        /// </summary>
        public HexagonShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the HexagonShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public HexagonShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the HexagonShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public HexagonShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the HexagonShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public HexagonShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// The container, possibly null, is handed to the base before this line, so it is
			// already in place when the start corner is assigned.
			StartPoint = new Point(x1, y1);
			// The end is stored as given; swapping the two corners here would change what
			// StartPoint and EndPoint report.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        /// <summary>
        /// Constant Hexagon; it does not vary with the corners.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.ShapeType.Hexagon;
            }
        }
        /// <summary>
        /// Default, shared by every class in this file.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class OctagonShape
    /// <summary>
    /// The OctagonShape class represents displayed items whose appearance
    /// is defined by an octagon shape.
    /// </summary>
    public class OctagonShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the OctagonShape class.
        /// </summary>
        public OctagonShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the OctagonShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public OctagonShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the OctagonShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public OctagonShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the OctagonShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public OctagonShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// All overloads end here. base(container) runs first, then the start corner is stored
			// without checks.
			StartPoint = new Point(x1, y1);
			// Stored unchanged. The parameterless form leaves (-1, -1) here against a start of (0,
			// 0).
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        /// <summary>
        /// Always Octagon for this class.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.ShapeType.Octagon;
            }
        }
        /// <summary>
        /// Default, as for every class in this file.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class StarShape
    /// <summary>
    /// The StarShape class represents displayed items whose appearance
    /// is defined by a star shape.
    /// </summary>
    public class StarShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the StarShape class.
        /// </summary>
        public StarShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the StarShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public StarShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the StarShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public StarShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the StarShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public StarShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// Runs after base(container), which gets null from every overload without a container
			// argument.
			StartPoint = new Point(x1, y1);
			// The end is stored in the order given, with no normalising against the start.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        /// <summary>
        /// Star is returned for every instance; the point count is not a property of this class.
        /// Seal8Shape, Seal16Shape and Seal32Shape each report a kind of their own.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.ShapeType.Star;
            }
        }
        /// <summary>
        /// Default anchoring, unchanged across every class in this file.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class ArrowShape
    /// <summary>
    /// The ArrowShape class represents displayed items whose appearance
    /// is defined by an arrow shape.
    /// </summary>
    public class ArrowShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the ArrowShape class.
        /// </summary>
        public ArrowShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the ArrowShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public ArrowShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the ArrowShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public ArrowShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the ArrowShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public ArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// The shared target of the other constructors. The container is set by the base before
			// this start corner.
			StartPoint = new Point(x1, y1);
			// Kept as passed, so the order of the two corners is up to the caller.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        /// <summary>
        /// ArrowShape and ThickArrowShape have the same code and differ only in the value returned
        /// here.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.ShapeType.Arrow;
            }
        }
        /// <summary>
        /// Default, as everywhere in this file.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class ThickArrowShape
    /// <summary>
    /// The ThickArrowShape class represents displayed items whose appearance
    /// is defined by a thick arrow shape.
    /// </summary>
    public class ThickArrowShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the ThickArrowShape class.
        /// </summary>
        public ThickArrowShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the ThickArrowShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public ThickArrowShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the ThickArrowShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public ThickArrowShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the ThickArrowShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public ThickArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// Runs after base(container); the container is null unless one is passed in.
			StartPoint = new Point(x1, y1);
			// No swap or range check; a default-constructed instance stores (-1, -1).
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        /// <summary>
        /// Returns ThickArrow, not Arrow; this value alone sets the class apart from ArrowShape.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.ShapeType.ThickArrow;
            }
        }
        /// <summary>
        /// Default anchoring, the same as every class in this file.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class HomePlateShape
    /// <summary>
    /// The HomePlateShape class represents displayed items whose appearance
    /// is defined by a home plate shape.
    /// </summary>
    public class HomePlateShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the HomePlateShape class.
        /// </summary>
        public HomePlateShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the HomePlateShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public HomePlateShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the HomePlateShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public HomePlateShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the HomePlateShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public HomePlateShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// Chained to by the other three constructors. The base receives the container before
			// the start corner is set.
			StartPoint = new Point(x1, y1);
			// The end corner is stored unchanged, even when it equals the start.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        /// <summary>
        /// Fixed at HomePlate for all instances.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.ShapeType.HomePlate;
            }
        }
        /// <summary>
        /// Default, shared by all classes in this file.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class CubeShape
    /// <summary>
    /// The CubeShape class represents displayed items whose appearance
    /// is defined by a cube shape.
    /// </summary>
    public class CubeShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the CubeShape class.
        /// </summary>
        public CubeShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the CubeShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public CubeShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the CubeShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public CubeShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the CubeShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public CubeShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// The container, possibly null, goes to the base first; then the corners are stored.
			StartPoint = new Point(x1, y1);
			// Stored exactly as given; no depth or size is derived here.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        /// <summary>
        /// Constant Cube, independent of the corners.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.ShapeType.Cube;
            }
        }
        /// <summary>
        /// Default, as for every class in this file.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class BalloonShape
    /// <summary>
    /// The BalloonShape class represents displayed items whose appearance
    /// is defined by a balloon shape.
    /// </summary>
    public class BalloonShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the BalloonShape class.
        /// </summary>
        public BalloonShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the BalloonShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public BalloonShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the BalloonShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public BalloonShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the BalloonShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public BalloonShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// Runs after base(container). Overloads without a container pass null.
			StartPoint = new Point(x1, y1);
			// Kept as passed; the parameterless form stores (-1, -1).
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        /// <summary>
        /// Balloon is returned whatever the corners are.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.ShapeType.Balloon;
            }
        }
        /// <summary>
        /// Default anchoring, unchanged across this file.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class SealShape
    /// <summary>
    /// The SealShape class represents displayed items whose appearance
    /// is defined by a seal shape.
    /// </summary>
    public class SealShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the SealShape class.
        /// </summary>
        public SealShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the SealShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public SealShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the SealShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public SealShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the SealShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public SealShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// All other constructors reach this body after base(container) has run.
			StartPoint = new Point(x1, y1);
			// The end is stored without checking it against the start.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        internal override ShapeType ShapeType
        {
            get
            {
                // Seal is a separate member from Seal8, Seal16 and Seal32, so this class does not
                // report the same kind as the numbered seal classes.
                return global::C1.ElbeLio.Canvas.ShapeType.Seal;
            }
        }
        internal override AnchorType AnchorType
        {
            get
            {
                // Default, the same as every class in this file.
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class LineShape
    /// <summary>
    /// The LineShape class represents displayed items whose appearance
    /// is defined by a line shape.
    /// </summary>
    public class LineShape : LinedShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the LineShape class.
        /// </summary>
        public LineShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the LineShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public LineShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the LineShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public LineShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the LineShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public LineShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// LinedShape receives the container here instead of FilledShape, but the corners are
			// stored the same way as in the filled classes.
			StartPoint = new Point(x1, y1);
			// The end point is kept as given; a start of (0, 0) and an end of (-1, -1) is what the
			// parameterless form produces.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        /// <summary>
        /// Line is the only kind in this file returned by a LinedShape subclass; every other class
        /// derives from FilledShape.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.ShapeType.Line;
            }
        }
        /// <summary>
        /// Default anchoring, matching the filled shapes in this file.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class PlaqueShape
    /// <summary>
    /// The PlaqueShape class represents displayed items whose appearance
    /// is defined by a plaque shape.
    /// </summary>
    public class PlaqueShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the PlaqueShape class.
        /// </summary>
        public PlaqueShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the PlaqueShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public PlaqueShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the PlaqueShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public PlaqueShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the PlaqueShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public PlaqueShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// Runs after base(container); the container is null for the overloads without one.
			StartPoint = new Point(x1, y1);
			// Stored unchanged and in the order given.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        /// <summary>
        /// Fixed at Plaque for every instance.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.ShapeType.Plaque;
            }
        }
        /// <summary>
        /// Default, as for every class in this file.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class CanShape
    /// <summary>
    /// The CanShape class represents displayed items whose appearance
    /// is defined by a can shape.
    /// </summary>
    public class CanShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the CanShape class.
        /// </summary>
        public CanShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the CanShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public CanShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the CanShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public CanShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the CanShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public CanShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// Target of the other three constructors. The base takes the container before the
			// start corner is set.
			StartPoint = new Point(x1, y1);
			// No reordering of the corners; the end may lie on either side of the start.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        internal override ShapeType ShapeType
        {
            get
            {
                // Constant Can, independent of the corners and the container.
                return global::C1.ElbeLio.Canvas.ShapeType.Can;
            }
        }
        internal override AnchorType AnchorType
        {
            get
            {
                // Default anchoring, shared by every class in this file.
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class DonutShape
    /// <summary>
    /// The DonutShape class represents displayed items whose appearance
    /// is defined by a donut shape.
    /// </summary>
    public class DonutShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the DonutShape class.
        /// </summary>
        public DonutShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the DonutShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public DonutShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the DonutShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public DonutShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the DonutShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public DonutShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// The container reaches the base first; this body only stores the two corners.
			StartPoint = new Point(x1, y1);
			// Kept as given. No inner size is derived here, only the outer corners are stored.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        internal override ShapeType ShapeType
        {
            get
            {
                // Donut is returned for every instance.
                return global::C1.ElbeLio.Canvas.ShapeType.Donut;
            }
        }
        internal override AnchorType AnchorType
        {
            get
            {
                // Default, the same as everywhere in this file.
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class ChevronShape
    /// <summary>
    /// The ChevronShape class represents displayed items whose appearance
    /// is defined by a chevron shape.
    /// </summary>
    public class ChevronShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the ChevronShape class.
        /// </summary>
        public ChevronShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the ChevronShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public ChevronShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the ChevronShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public ChevronShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the ChevronShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public ChevronShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// Runs after base(container), with null coming from the overloads that take no
			// container.
			StartPoint = new Point(x1, y1);
			// The end corner is stored without comparison to the start.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed at Chevron; the constructors match those of every other filled shape here.
                return global::C1.ElbeLio.Canvas.ShapeType.Chevron;
            }
        }
        internal override AnchorType AnchorType
        {
            get
            {
                // Default anchoring, as in every class in this file.
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class PentagonShape
    /// <summary>
    /// The PentagonShape class represents displayed items whose appearance
    /// is defined by a pentagon shape.
    /// </summary>
    public class PentagonShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the PentagonShape class.
        /// </summary>
        public PentagonShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the PentagonShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public PentagonShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the PentagonShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public PentagonShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the PentagonShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public PentagonShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// All overloads end here. The base constructor sets up the container before this start
			// corner.
			StartPoint = new Point(x1, y1);
			// Stored as passed; (-1, -1) for a default-constructed instance.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        internal override ShapeType ShapeType
        {
            get
            {
                // Constant Pentagon. HomePlateShape reports HomePlate instead, so the two stay
                // distinct kinds.
                return global::C1.ElbeLio.Canvas.ShapeType.Pentagon;
            }
        }
        internal override AnchorType AnchorType
        {
            get
            {
                // Default, unchanged across this file.
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class NoSmokingShape
    /// <summary>
    /// The NoSmokingShape class represents displayed items whose appearance
    /// is defined by a no smoking shape.
    /// </summary>
    public class NoSmokingShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the NoSmokingShape class.
        /// </summary>
        public NoSmokingShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the NoSmokingShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public NoSmokingShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the NoSmokingShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public NoSmokingShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the NoSmokingShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public NoSmokingShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// Runs after base(container); the container may be null.
			StartPoint = new Point(x1, y1);
			// The end corner is kept in the order given, with no normalising.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        internal override ShapeType ShapeType
        {
            get
            {
                // Always NoSmoking for this class.
                return global::C1.ElbeLio.Canvas.ShapeType.NoSmoking;
            }
        }
        internal override AnchorType AnchorType
        {
            get
            {
                // Default anchoring, the same as every class in this file.
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class Seal8Shape
    /// <summary>
    /// The Seal8Shape class represents displayed items whose appearance
    /// is defined by an 8-point seal shape.
    /// </summary>
    public class Seal8Shape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the Seal8Shape class.
        /// </summary>
        public Seal8Shape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the Seal8Shape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public Seal8Shape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the Seal8Shape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public Seal8Shape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the Seal8Shape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public Seal8Shape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// Shared target of the other constructors. The container is set in the base before
			// this line.
			StartPoint = new Point(x1, y1);
			// Stored exactly as given, with no size check.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        internal override ShapeType ShapeType
        {
            get
            {
                // Seal8 is distinct from Seal, Seal16 and Seal32; each seal class reports its own
                // member.
                return global::C1.ElbeLio.Canvas.ShapeType.Seal8;
            }
        }
        internal override AnchorType AnchorType
        {
            get
            {
                // Default, as for every class in this file.
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class Seal16Shape
    /// <summary>
    /// The Seal16Shape class represents displayed items whose appearance
    /// is defined by a 16-point seal shape.
    /// </summary>
    public class Seal16Shape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the Seal16Shape class.
        /// </summary>
        public Seal16Shape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the Seal16Shape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public Seal16Shape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the Seal16Shape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public Seal16Shape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the Seal16Shape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public Seal16Shape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// Runs after base(container). The overloads without a container pass null.
			StartPoint = new Point(x1, y1);
			// The end is kept unchanged, even if it equals the start.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        internal override ShapeType ShapeType
        {
            get
            {
                // Seal16 is returned for every instance; the code otherwise matches Seal8Shape and
                // Seal32Shape.
                return global::C1.ElbeLio.Canvas.ShapeType.Seal16;
            }
        }
        internal override AnchorType AnchorType
        {
            get
            {
                // Default anchoring, shared across this file.
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class Seal32Shape
    /// <summary>
    /// The Seal32Shape class represents displayed items whose appearance
    /// is defined by a 32-point seal shape.
    /// </summary>
    public class Seal32Shape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the Seal32Shape class.
        /// </summary>
        public Seal32Shape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the Seal32Shape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public Seal32Shape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the Seal32Shape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public Seal32Shape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the Seal32Shape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public Seal32Shape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// The base receives the container first; this body stores the start corner unchanged.
			StartPoint = new Point(x1, y1);
			// No reordering; the parameterless form leaves (-1, -1) here.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        internal override ShapeType ShapeType
        {
            get
            {
                // Constant Seal32, separate from the other seal members.
                return global::C1.ElbeLio.Canvas.ShapeType.Seal32;
            }
        }
        internal override AnchorType AnchorType
        {
            get
            {
                // Default, the same as every class in this file.
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class WaveShape
    /// <summary>
    /// The WaveShape class represents displayed items whose appearance
    /// is defined by a wave shape.
    /// </summary>
    public class WaveShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the WaveShape class.
        /// </summary>
        public WaveShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the WaveShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public WaveShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the WaveShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public WaveShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the WaveShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public WaveShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// Chained to by the other three constructors after base(container) has run.
			StartPoint = new Point(x1, y1);
			// Stored as passed. No wave height or period is derived here.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed at Wave for every instance.
                return global::C1.ElbeLio.Canvas.ShapeType.Wave;
            }
        }
        internal override AnchorType AnchorType
        {
            get
            {
                // Default anchoring, as in every class in this file.
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class FoldedCornerShape
    /// <summary>
    /// The FoldedCornerShape class represents displayed items whose appearance
    /// is defined by a folded corner shape.
    /// </summary>
    public class FoldedCornerShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the FoldedCornerShape class.
        /// </summary>
        public FoldedCornerShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the FoldedCornerShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public FoldedCornerShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the FoldedCornerShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public FoldedCornerShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the FoldedCornerShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public FoldedCornerShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// Runs after base(container); null is passed when no container is given.
			StartPoint = new Point(x1, y1);
			// The end corner is kept in the order given.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        internal override ShapeType ShapeType
        {
            get
            {
                // Always FoldedCorner, independent of the corners.
                return global::C1.ElbeLio.Canvas.ShapeType.FoldedCorner;
            }
        }
        internal override AnchorType AnchorType
        {
            get
            {
                // Default, unchanged across this file.
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class IrregularSeal1Shape
    /// <summary>
    /// The IrregularSeal1Shape class represents displayed items whose appearance
    /// is defined by an irregular seal shape.
    /// </summary>
    public class IrregularSeal1Shape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the IrregularSeal1Shape class.
        /// </summary>
        public IrregularSeal1Shape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the IrregularSeal1Shape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public IrregularSeal1Shape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the IrregularSeal1Shape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public IrregularSeal1Shape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the IrregularSeal1Shape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public IrregularSeal1Shape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// All overloads end here. The container is set by the base before the start corner.
			StartPoint = new Point(x1, y1);
			// Stored unchanged; no check against the start.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        internal override ShapeType ShapeType
        {
            get
            {
                // IrregularSeal1Shape and IrregularSeal2Shape have the same summary and code, and
                // they differ only in the member returned here.
                return global::C1.ElbeLio.Canvas.ShapeType.IrregularSeal1;
            }
        }
        internal override AnchorType AnchorType
        {
            get
            {
                // Default anchoring, the same as every class in this file.
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class IrregularSeal2Shape
    /// <summary>
    /// The IrregularSeal2Shape class represents displayed items whose appearance
    /// is defined by an irregular seal shape.
    /// </summary>
    public class IrregularSeal2Shape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the IrregularSeal2Shape class.
        /// </summary>
        public IrregularSeal2Shape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the IrregularSeal2Shape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public IrregularSeal2Shape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the IrregularSeal2Shape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public IrregularSeal2Shape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the IrregularSeal2Shape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public IrregularSeal2Shape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// Runs after base(container). The container is null for the overloads without one.
			StartPoint = new Point(x1, y1);
			// Kept exactly as given; the parameterless form stores (-1, -1).
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        internal override ShapeType ShapeType
        {
            get
            {
                // IrregularSeal2, not IrregularSeal1; this value alone tells the two irregular
                // seal classes apart.
                return global::C1.ElbeLio.Canvas.ShapeType.IrregularSeal2;
            }
        }
        internal override AnchorType AnchorType
        {
            get
            {
                // Default, as for every class in this file.
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class LightningBoltShape
    /// <summary>
    /// The LightningBoltShape class represents displayed items whose appearance
    /// is defined by a lightning bolt shape.
    /// </summary>
    public class LightningBoltShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the LightningBoltShape class.
        /// </summary>
        public LightningBoltShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the LightningBoltShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public LightningBoltShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the LightningBoltShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public LightningBoltShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the LightningBoltShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public LightningBoltShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// Target of the other constructors. The base handles the container before this start
			// corner is stored.
			StartPoint = new Point(x1, y1);
			// The end is stored in the order given, with no normalising.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        internal override ShapeType ShapeType
        {
            get
            {
                // Constant LightningBolt for every instance.
                return global::C1.ElbeLio.Canvas.ShapeType.LightningBolt;
            }
        }
        internal override AnchorType AnchorType
        {
            get
            {
                // Default anchoring, shared across this file.
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion

    #region class HeartShape
    /// <summary>
    /// The HeartShape class represents displayed items whose appearance
    /// is defined by a heart shape.
    /// </summary>
    public class HeartShape : FilledShape
    {
        #region object model
        /// <summary>
        /// Initialize a new instance of the HeartShape class.
        /// </summary>
        public HeartShape() : this(null, 0, 0, -1, -1)
        {
        }
        /// <summary>
        /// Initialize a new instance of the HeartShape class.
        /// </summary>
        /// <param name="pt1">The first point of the boundary rectangle of the shape.</param>
        /// <param name="pt2">The second point of the boundary rectangle of the shape.</param>
        public HeartShape(Point pt1, Point pt2) : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }
        /// <summary>
        /// Initialize a new instance of the HeartShape class.
        /// </summary>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public HeartShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {
        }
        /// <summary>
        /// Initialize a new instance of the HeartShape class.
        /// </summary>
        /// <param name="container">The container of the shape.</param>
        /// <param name="x1">The X coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="y1">The Y coordinate of the first point of the boundary rectangle of the shape.</param>
        /// <param name="x2">The X coordinate of the second point of the boundary rectangle of the shape.</param>
        /// <param name="y2">The Y coordinate of the second point of the boundary rectangle of the shape.</param>
        public HeartShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
		{
			// Runs after base(container), which receives null unless a container is passed.
			StartPoint = new Point(x1, y1);
			// Stored unchanged; equal corners give a rectangle of zero width and height.
			EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** overrides
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed at Heart, independent of the corners and the container.
                return global::C1.ElbeLio.Canvas.ShapeType.Heart;
            }
        }
        internal override AnchorType AnchorType
        {
            get
            {
                // Default, the same as every other class in this file.
                return global::C1.ElbeLio.Canvas.AnchorType.Default;
            }
        }
        #endregion
    }
    #endregion
}
