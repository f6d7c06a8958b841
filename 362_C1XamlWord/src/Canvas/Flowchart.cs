#if WINDOWS_UWP
using C1.Xaml.Word.Objects;
#else
using C1.ElbeLio.Objects;
#endif
using System;
using System.Collections;
#if WINDOWS_UWP
using Windows.Foundation;
using Windows.UI;
#else
using System.Drawing;
using Rect = System.Drawing.Rectangle;
using Point = System.Drawing.Point;
using Size = System.Drawing.SizeF;
using Colors = System.Drawing.Color;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word.Canvas
#else
namespace C1.ElbeLio.Canvas
#endif
{
    /// <summary>
    /// Represents UpArrow shape.
    /// </summary>
    public class UpArrowShape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="UpArrowShape"/> object.
        /// </summary>
        public UpArrowShape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="UpArrowShape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public UpArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="UpArrowShape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="UpArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="UpArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="UpArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="UpArrowShape"/>.</param>
        public UpArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="UpArrowShape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="UpArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="UpArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="UpArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="UpArrowShape"/>.</param>
        public UpArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The corners are assigned only after the FilledShape constructor has created the
            // content and set the fill colour, so nothing in that constructor can depend on them.
            // The parameterless overload arrives here with (0,0) and (-1,-1). The Point overload
            // arrives with each double truncated toward zero, so (12.9, 4.5) becomes (12, 4) and
            // -2.7 becomes -2. A double outside the int range gives an unspecified int.
            this.StartPoint = new Point(x1, y1);
            // No order between the corners is enforced. An end point above or left of the start
            // point is stored as given, as the default of (-1,-1) shows.
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// This value is the only thing that sets UpArrowShape apart from its sibling shape
        /// classes. Constructors, anchor, content and fill behave identically, so a class copied
        /// from this one must change this line.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.UpArrow;
            }
        }
        /// <summary>
        /// Every preset shape here reports AnchorType.Default, so anchoring does not vary by shape
        /// kind.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents LeftRightArrow shape.
    /// </summary>
    public class LeftRightArrowShape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="LeftRightArrowShape"/> object.
        /// </summary>
        public LeftRightArrowShape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="LeftRightArrowShape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public LeftRightArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="LeftRightArrowShape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="LeftRightArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="LeftRightArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="LeftRightArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="LeftRightArrowShape"/>.</param>
        public LeftRightArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="LeftRightArrowShape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="LeftRightArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="LeftRightArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="LeftRightArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="LeftRightArrowShape"/>.</param>
        public LeftRightArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The same corner rules as UpArrowShape apply: assigned after the base constructors,
            // truncated when they come from Points, and defaulting to (0,0) and (-1,-1) with no
            // ordering check.
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// LeftRightArrow is the only difference from the other preset arrows.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.LeftRightArrow;
            }
        }
        /// <summary>
        /// The anchor is the same Default used by every preset shape.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents UpDownArrow shape.
    /// </summary>
    public class UpDownArrowShape : FilledShape
    {
        #region ** ctor

        /// <summary>
        /// Creates a new instance of the <see cref="UpDownArrowShape"/> object.
        /// </summary>
        public UpDownArrowShape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="UpDownArrowShape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public UpDownArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="UpDownArrowShape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="UpDownArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="UpDownArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="UpDownArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="UpDownArrowShape"/>.</param>
        public UpDownArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="UpDownArrowShape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="UpDownArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="UpDownArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="UpDownArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="UpDownArrowShape"/>.</param>
        public UpDownArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The corners are stored as given after the base setup. The parameterless constructor
            // leaves the end point at (-1,-1), before the start point.
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// The shape kind here is UpDownArrow; the rest of the class matches its siblings.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.UpDownArrow;
            }
        }
        /// <summary>
        /// Default anchor, as for every preset shape.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents QuadArrow shape.
    /// </summary>
    public class QuadArrowShape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="QuadArrowShape"/> object.
        /// </summary>
        public QuadArrowShape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="QuadArrowShape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public QuadArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="QuadArrowShape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="QuadArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="QuadArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="QuadArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="QuadArrowShape"/>.</param>
        public QuadArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="QuadArrowShape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="QuadArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="QuadArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="QuadArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="QuadArrowShape"/>.</param>
        public QuadArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The corners are set last, after content and fill exist. Point inputs have already
            // lost their fractions, so (3.99, 0.5) is stored as (3, 0).
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// QuadArrow identifies this class; nothing else in it differs from the other arrows.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.QuadArrow;
            }
        }
        /// <summary>
        /// Default anchor, shared by all preset shapes.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents LeftUpArrow shape.
    /// </summary>
    public class LeftUpArrowShape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="LeftUpArrowShape"/> object.
        /// </summary>
        public LeftUpArrowShape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="LeftUpArrowShape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public LeftUpArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="LeftUpArrowShape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="LeftUpArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="LeftUpArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="LeftUpArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="LeftUpArrowShape"/>.</param>
        public LeftUpArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="LeftUpArrowShape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="LeftUpArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="LeftUpArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="LeftUpArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="LeftUpArrowShape"/>.</param>
        public LeftUpArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The same corner handling as the other preset shapes: no ordering or size check, and
            // defaults of (0,0) and (-1,-1).
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// LeftUpArrow is the only distinguishing value in this class.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.LeftUpArrow;
            }
        }
        /// <summary>
        /// The anchor does not depend on the shape kind; it is Default.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents BentUpArrow shape.
    /// </summary>
    public class BentUpArrowShape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="BentUpArrowShape"/> object.
        /// </summary>
        public BentUpArrowShape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="BentUpArrowShape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public BentUpArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="BentUpArrowShape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="BentUpArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="BentUpArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="BentUpArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="BentUpArrowShape"/>.</param>
        public BentUpArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="BentUpArrowShape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="BentUpArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="BentUpArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="BentUpArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="BentUpArrowShape"/>.</param>
        public BentUpArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The corners are stored after the base constructors have run. Coordinates from Points
            // are truncated toward zero before they reach here.
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// BentUpArrow marks the kind; constructors and anchor match the siblings.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.BentUpArrow;
            }
        }
        /// <summary>
        /// Default anchor, like every preset shape.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents BentArrow shape.
    /// </summary>
    public class BentArrowShape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="BentArrowShape"/> object.
        /// </summary>
        public BentArrowShape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="BentArrowShape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public BentArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="BentArrowShape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="BentArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="BentArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="BentArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="BentArrowShape"/>.</param>
        public BentArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="BentArrowShape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="BentArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="BentArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="BentArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="BentArrowShape"/>.</param>
        public BentArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The start and end corners are taken as given; a default instance has its end at
            // (-1,-1).
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// BentArrow is the only value that differs from the other arrow classes.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.BentArrow;
            }
        }
        /// <summary>
        /// Same Default anchor as the rest.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents StripedRightArrow shape.
    /// </summary>
    public class StripedRightArrowShape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="StripedRightArrowShape"/> object.
        /// </summary>
        public StripedRightArrowShape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="StripedRightArrowShape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public StripedRightArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="StripedRightArrowShape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="StripedRightArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="StripedRightArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="StripedRightArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="StripedRightArrowShape"/>.</param>
        public StripedRightArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="StripedRightArrowShape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="StripedRightArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="StripedRightArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="StripedRightArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="StripedRightArrowShape"/>.</param>
        public StripedRightArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The corners are set after content creation and the transparent fill colour.
            // Fractional Point input is truncated, so 7.6 becomes 7.
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// StripedRightArrow identifies this class; the rest is shared behaviour.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.StripedRightArrow;
            }
        }
        /// <summary>
        /// Default anchor, the same for all preset shapes.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents NotchedRightArrow shape.
    /// </summary>
    public class NotchedRightArrowShape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="NotchedRightArrowShape"/> object.
        /// </summary>
        public NotchedRightArrowShape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="NotchedRightArrowShape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public NotchedRightArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="NotchedRightArrowShape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="NotchedRightArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="NotchedRightArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="NotchedRightArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="NotchedRightArrowShape"/>.</param>
        public NotchedRightArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="NotchedRightArrowShape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="NotchedRightArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="NotchedRightArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="NotchedRightArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="NotchedRightArrowShape"/>.</param>
        public NotchedRightArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The same corner rules apply: no check that the end lies below and right of the
            // start.
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// NotchedRightArrow is the only distinguishing value here.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.NotchedRightArrow;
            }
        }
        /// <summary>
        /// Anchor is Default, as for every shape in this group.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents CircularArrow shape.
    /// </summary>
    public class CircularArrowShape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="CircularArrowShape"/> object.
        /// </summary>
        public CircularArrowShape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="CircularArrowShape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public CircularArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="CircularArrowShape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="CircularArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="CircularArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="CircularArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="CircularArrowShape"/>.</param>
        public CircularArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="CircularArrowShape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="CircularArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="CircularArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="CircularArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="CircularArrowShape"/>.</param>
        public CircularArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The corners are stored as given after the base setup. The parameterless constructor
            // passes (0,0) and (-1,-1).
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// CircularArrow marks the kind; constructors and fill match the siblings.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.CircularArrow;
            }
        }
        /// <summary>
        /// Default anchor, shared by all preset shapes.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents NotchedCircularArrow shape.
    /// </summary>
    public class NotchedCircularArrowShape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="NotchedCircularArrowShape"/> object.
        /// </summary>
        public NotchedCircularArrowShape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="NotchedCircularArrowShape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public NotchedCircularArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="NotchedCircularArrowShape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="NotchedCircularArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="NotchedCircularArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="NotchedCircularArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="NotchedCircularArrowShape"/>.</param>
        public NotchedCircularArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="NotchedCircularArrowShape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="NotchedCircularArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="NotchedCircularArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="NotchedCircularArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="NotchedCircularArrowShape"/>.</param>
        public NotchedCircularArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The corners are assigned last. Point input has its fractions dropped toward zero, so
            // -0.9 becomes 0.
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// NotchedCircularArrow is the only difference from the other arrow classes.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.NotchedCircularArrow;
            }
        }
        /// <summary>
        /// Default anchor, like the rest.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents UturnArrow shape.
    /// </summary>
    public class UturnArrowShape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="UturnArrowShape"/> object.
        /// </summary>
        public UturnArrowShape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="UturnArrowShape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public UturnArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="UturnArrowShape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="UturnArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="UturnArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="UturnArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="UturnArrowShape"/>.</param>
        public UturnArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="UturnArrowShape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="UturnArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="UturnArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="UturnArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="UturnArrowShape"/>.</param>
        public UturnArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The same corner handling as the other preset shapes, including the (0,0) and (-1,-1)
            // default.
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// UturnArrow identifies this class; everything else is identical to its siblings.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.UturnArrow;
            }
        }
        /// <summary>
        /// The anchor is Default regardless of shape kind.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents CurvedRightArrow shape.
    /// </summary>
    public class CurvedRightArrowShape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="CurvedRightArrowShape"/> object.
        /// </summary>
        public CurvedRightArrowShape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="CurvedRightArrowShape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public CurvedRightArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="CurvedRightArrowShape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="CurvedRightArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="CurvedRightArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="CurvedRightArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="CurvedRightArrowShape"/>.</param>
        public CurvedRightArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="CurvedRightArrowShape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="CurvedRightArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="CurvedRightArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="CurvedRightArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="CurvedRightArrowShape"/>.</param>
        public CurvedRightArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The corners are set after the FilledShape constructor, with no ordering check
            // between them.
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// CurvedRightArrow is the only value that sets this class apart.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.CurvedRightArrow;
            }
        }
        /// <summary>
        /// Default anchor, as for every preset shape.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents CurvedLeftArrow shape.
    /// </summary>
    public class CurvedLeftArrowShape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="CurvedLeftArrowShape"/> object.
        /// </summary>
        public CurvedLeftArrowShape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="CurvedLeftArrowShape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public CurvedLeftArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="CurvedLeftArrowShape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="CurvedLeftArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="CurvedLeftArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="CurvedLeftArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="CurvedLeftArrowShape"/>.</param>
        public CurvedLeftArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="CurvedLeftArrowShape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="CurvedLeftArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="CurvedLeftArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="CurvedLeftArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="CurvedLeftArrowShape"/>.</param>
        public CurvedLeftArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The corners are stored as given. Coordinates that came from Points were truncated
            // toward zero.
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// CurvedLeftArrow marks the kind; constructors and anchor are shared.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.CurvedLeftArrow;
            }
        }
        /// <summary>
        /// Same Default anchor as its siblings.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents CurvedUpArrow shape.
    /// </summary>
    public class CurvedUpArrowShape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="CurvedUpArrowShape"/> object.
        /// </summary>
        public CurvedUpArrowShape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="CurvedUpArrowShape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public CurvedUpArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="CurvedUpArrowShape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="CurvedUpArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="CurvedUpArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="CurvedUpArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="CurvedUpArrowShape"/>.</param>
        public CurvedUpArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="CurvedUpArrowShape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="CurvedUpArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="CurvedUpArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="CurvedUpArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="CurvedUpArrowShape"/>.</param>
        public CurvedUpArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The same corner rules apply. A default instance spans from (0,0) to (-1,-1).
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// CurvedUpArrow is the only distinguishing value in this class.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.CurvedUpArrow;
            }
        }
        /// <summary>
        /// Default anchor, shared across the preset shapes.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents CurvedDownArrow shape.
    /// </summary>
    public class CurvedDownArrowShape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="CurvedDownArrowShape"/> object.
        /// </summary>
        public CurvedDownArrowShape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="CurvedDownArrowShape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public CurvedDownArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="CurvedDownArrowShape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="CurvedDownArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="CurvedDownArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="CurvedDownArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="CurvedDownArrowShape"/>.</param>
        public CurvedDownArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="CurvedDownArrowShape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="CurvedDownArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="CurvedDownArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="CurvedDownArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="CurvedDownArrowShape"/>.</param>
        public CurvedDownArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The corners are assigned after content and fill setup, with no size or order check.
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// CurvedDownArrow identifies this class; nothing else differs.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.CurvedDownArrow;
            }
        }
        /// <summary>
        /// The anchor is Default, as for every shape in this group.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents LeftRightUpArrow shape.
    /// </summary>
    public class LeftRightUpArrowShape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="LeftRightUpArrowShape"/> object.
        /// </summary>
        public LeftRightUpArrowShape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="LeftRightUpArrowShape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public LeftRightUpArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="LeftRightUpArrowShape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="LeftRightUpArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="LeftRightUpArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="LeftRightUpArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="LeftRightUpArrowShape"/>.</param>
        public LeftRightUpArrowShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="LeftRightUpArrowShape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="LeftRightUpArrowShape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="LeftRightUpArrowShape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="LeftRightUpArrowShape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="LeftRightUpArrowShape"/>.</param>
        public LeftRightUpArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The corners are stored as given. Point input arrives already truncated, so (5.5,
            // 5.5) becomes (5, 5).
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// LeftRightUpArrow is the only difference from the other arrow classes.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.LeftRightUpArrow;
            }
        }
        /// <summary>
        /// Default anchor, like the rest.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents a filled shape.
    /// </summary>
    public abstract class FilledShape : DrawingShape, IRtfContent, IEnumerable
    {
        #region ** fields
        /// <summary>
        /// Holds the shape's text content. The internal Content setter replaces it as a whole, and
        /// the IRtfContent members below read this field directly rather than going through
        /// Content.
        /// </summary>
        private RtfInnerContent _content;
        #endregion

        #region ** ctor
        /// <summary>
        /// These constructors are internal, so only code inside this assembly can derive from this
        /// abstract class. This overload passes a null container, the same value every
        /// parameterless shape constructor ends up passing.
        /// </summary>
        internal FilledShape()
            : this(null)
        { }
        /// <summary>
        /// The container may be null. It is handed to the base type unchanged, before any field of
        /// this class is set.
        /// </summary>
        internal FilledShape(IShapeContainer container)
            : base(container)
        {
            // The as-cast gives null when the container is null or is not an RtfObject, so the
            // content can start with no owner. The Content getter attaches an owner later, taking
            // it from Owner when Owner is an RtfObject.
            _content = new RtfInnerContent(container as RtfObject);
            // FromArgb takes alpha first, so this is white at alpha 0, which is fully transparent.
            // A new shape therefore starts with no visible fill colour. IsFilled tests the
            // DrawingFill object in _fill, not this field.
            _fillColor = Color.FromArgb(0, 255, 255, 255);
        }
        #endregion

        #region ** ICollectionContent/IEnumerable members
        /// <summary>
        /// Explicit interface members are reachable only through an IRtfContent reference. They
        /// read _content directly, so unlike the Content getter they never attach an owner to the
        /// content.
        /// </summary>
        RtfObject IRtfContent.Current
        {
            get
            {
                return _content.Current;
            }
        }
        int IRtfContent.Count
        {
            get
            {
                return _content.Count;
            }
        }
        /// <summary>
        /// Objects go straight into whatever content object the field holds now. If Content has
        /// been replaced through its setter, they go into the replacement.
        /// </summary>
        void IRtfContent.Add(RtfObject obj)
        {
            _content.Add(obj);
        }
        /// <summary>
        /// Enumerating a FilledShape enumerates its text content, so a foreach over the shape
        /// yields the content's objects, not geometry or vertices.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _content.GetEnumerator(); ;
        }
        #endregion

        #region ** object model
        /// <summary>
        /// Returns collection of document objects.
        /// </summary>
        public RtfInnerContent Content
        {
            get
            {
                // The owner is attached lazily and at most once: only when the content has none
                // and the shape's Owner is an RtfObject. Once set, it is never overwritten here,
                // so moving the shape to a different owner leaves the content with the first one.
                // While Owner is null or not an RtfObject, the content stays ownerless and the
                // check repeats on every read.
                if (_content.Owner == null && Owner is RtfObject)
                {
                    _content.Owner = (RtfObject)Owner;
                }
                return _content;
            }
            internal set
            {
                // A replacement keeps whatever owner it already carries; the getter supplies one
                // only when that owner is null. The value must not be null, because the getter
                // reads _content.Owner and would then throw NullReferenceException.
                _content = value;
            }
        }
        /// <summary>
        /// Gets a value indicating whether the shape is filled.
        /// </summary>
        public bool IsFilled
        {
            get
            {
                // This reads the backing field, not Fill, so asking whether the shape is filled
                // never creates a DrawingFill. With no fill object the answer is false.
                if (_fill != null)
                {
                    // A fill counts when its colour has any opacity or when it carries an image.
                    // For example, alpha 0 with an image returns true, alpha 0 with no image
                    // returns false, and alpha 1 with no image returns true.
                    return _fill.Color.A > 0 || _fill.Image != null;
                }
                return false;
            }
        }
        /// <summary>
        /// Returns the fill properties for the shape.
        /// </summary>
        public DrawingFill Fill
        {
            get
            {
                // The fill is created on first read, with this shape as its owner. Reading Fill
                // therefore leaves _fill non-null, and from then on IsFilled answers from that new
                // object's colour and image.
                if (_fill == null)
                {
                    _fill = new DrawingFill(this);
                }
                return _fill;
            }
            internal set
            {
                // Null may be stored here. The getter then builds a fresh DrawingFill on its next
                // read, and IsFilled returns false until that happens.
                _fill = value;
            }
        }
        /// <summary>
        /// Gets or sets value indicating whether shape to fit text.
        /// </summary>
        public bool IsFitShapeToText
        {
            get
            {
                // This property reads and writes ShapeFlags.FitTextToShape, while IsFitTextToShape
                // below uses ShapeFlags.FitShapeToText. The pairing follows the flag, not the
                // property name, so keep a getter and its setter on the same flag when editing
                // either one.
                return (Options & ShapeFlags.FitTextToShape) != 0;
            }
            set
            {
                // Each branch changes only this one bit and writes Options back in a single
                // compound assignment; all other bits keep their values. Setting true when the bit
                // is already set, or false when it is already clear, leaves Options unchanged.
                if (value)
                {
                    Options |= ShapeFlags.FitTextToShape;
                }
                else
                {
                    Options &= ~ShapeFlags.FitTextToShape;
                }
            }
        }
        /// <summary>
        /// Gets or sets value indicating whether the shape's text rectangle grows to accommodate all the text within the shape when the specified text is longer than fits within the specified shape size.
        /// </summary>
        public bool IsFitTextToShape
        {
            get
            {
                // This uses ShapeFlags.FitShapeToText, the flag whose name is the reverse of this
                // property's name; IsFitShapeToText above holds the other flag.
                return (Options & ShapeFlags.FitShapeToText) != 0;
            }
            set
            {
                if (value)
                {
                    Options |= ShapeFlags.FitShapeToText;
                }
                else
                {
                    Options &= ~ShapeFlags.FitShapeToText;
                }
            }
        }
        /// <summary>
        /// Gets or sets value indicating whether the text should wrap inside the shape.
        /// </summary>
        public bool IsWrapText
        {
            get
            {
                // WrapText is independent of the two fit flags. Setting any one of the three
                // leaves the other two as they were.
                return (Options & ShapeFlags.WrapText) != 0;
            }
            set
            {
                if (value)
                {
                    Options |= ShapeFlags.WrapText;
                }
                else
                {
                    Options &= ~ShapeFlags.WrapText;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// A shape of ShapeType.None whose outline is carried by Verticies and SegmentInfo rather than
    /// by a preset kind. Its constructors and anchor match the other FilledShape classes, except
    /// for the parameterless default.
    /// </summary>
    public class NoneShape : FilledShape
    {
        /// <summary>
        /// Both corners default to (-1,-1) here, whereas the preset shapes default to (0,0) and
        /// (-1,-1).
        /// </summary>
        public NoneShape()
            : this(null, -1, -1, -1, -1)
        { }
        public NoneShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }
        public NoneShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }
        public NoneShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The corners are set after the base constructors have run, as in the preset shapes.
            // The vertex and segment arrays are not touched here, so they keep whatever they hold
            // until a caller assigns them.
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        #region Object Model
        /// <summary>
        /// The getter returns the array reference and the setter stores it, because arrays are
        /// reference types. Edits the caller makes to the array, either after setting it or through
        /// the returned reference, are seen by the shape. Null is accepted without a check.
        /// </summary>
        public int[,] Verticies
        {
            get
            {
                return this._verticies;
            }
            set
            {
                this._verticies = value;
            }
        }

        /// <summary>
        /// This has the same reference behaviour as Verticies: no copy and no null check. Nothing
        /// here checks that its length agrees with the number of vertex rows.
        /// </summary>
        public int[] SegmentInfo
        {
            get
            {
                return this._segmentInfo;
            }
            set
            {
                this._segmentInfo = value;
            }
        }

        internal override ShapeType ShapeType
        {
            get
            {
                // None is the kind that goes with the Verticies and SegmentInfo data; none of the
                // preset classes return it.
                return ShapeType.None;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents 1-line Callout shape.
    /// </summary>
    public class Callout1Shape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="Callout1Shape"/> object.
        /// </summary>
        public Callout1Shape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="Callout1Shape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public Callout1Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="Callout1Shape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="Callout1Shape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="Callout1Shape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="Callout1Shape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="Callout1Shape"/>.</param>
        public Callout1Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="Callout1Shape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="Callout1Shape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="Callout1Shape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="Callout1Shape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="Callout1Shape"/>.</param>
        public Callout1Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The callouts take their corners exactly as the arrow shapes do: assigned after the
            // base setup, with no ordering check, and defaulting to (0,0) and (-1,-1).
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// Callout1 marks the kind; this class otherwise matches every other FilledShape preset.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.Callout1;
            }
        }
        /// <summary>
        /// The callouts use the same Default anchor as the arrows.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents 2-line Callout shape.
    /// </summary>
    public class Callout2Shape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="Callout2Shape"/> object.
        /// </summary>
        public Callout2Shape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="Callout2Shape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public Callout2Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="Callout2Shape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="Callout2Shape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="Callout2Shape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="Callout2Shape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="Callout2Shape"/>.</param>
        public Callout2Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="Callout2Shape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="Callout2Shape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="Callout2Shape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="Callout2Shape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="Callout2Shape"/>.</param>
        public Callout2Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The same corner handling as Callout1Shape; Point input is truncated toward zero.
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// Callout2 is the only value that differs from Callout1Shape.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.Callout2;
            }
        }
        /// <summary>
        /// Default anchor, as for every preset shape.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents 3-line Callout shape.
    /// </summary>
    public class Callout3Shape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="Callout3Shape"/> object.
        /// </summary>
        public Callout3Shape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="Callout3Shape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public Callout3Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="Callout3Shape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="Callout3Shape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="Callout3Shape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="Callout3Shape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="Callout3Shape"/>.</param>
        public Callout3Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="Callout3Shape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="Callout3Shape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="Callout3Shape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="Callout3Shape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="Callout3Shape"/>.</param>
        public Callout3Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The corners are stored after the base constructors, unchecked for order or size.
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// Callout3 identifies this class; the rest is shared behaviour.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.Callout3;
            }
        }
        /// <summary>
        /// Default anchor, shared by all callouts.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents Accent 1-Line Callout shape.
    /// </summary>
    public class AccentCallout1Shape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="AccentCallout1Shape"/> object.
        /// </summary>
        public AccentCallout1Shape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="AccentCallout1Shape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public AccentCallout1Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="AccentCallout1Shape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="AccentCallout1Shape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="AccentCallout1Shape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="AccentCallout1Shape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="AccentCallout1Shape"/>.</param>
        public AccentCallout1Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="AccentCallout1Shape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="AccentCallout1Shape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="AccentCallout1Shape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="AccentCallout1Shape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="AccentCallout1Shape"/>.</param>
        public AccentCallout1Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The same corner rules apply; the default end point is (-1,-1).
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// AccentCallout1 is the only distinguishing value here.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.AccentCallout1;
            }
        }
        /// <summary>
        /// The anchor does not change for accent callouts; it is Default.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents Accent 2-Line Callout shape.
    /// </summary>
    public class AccentCallout2Shape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="AccentCallout2Shape"/> object.
        /// </summary>
        public AccentCallout2Shape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="AccentCallout2Shape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public AccentCallout2Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="AccentCallout2Shape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="AccentCallout2Shape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="AccentCallout2Shape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="AccentCallout2Shape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="AccentCallout2Shape"/>.</param>
        public AccentCallout2Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="AccentCallout2Shape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="AccentCallout2Shape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="AccentCallout2Shape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="AccentCallout2Shape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="AccentCallout2Shape"/>.</param>
        public AccentCallout2Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The corners are assigned last, after content and the transparent fill colour exist.
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// AccentCallout2 marks the kind; constructors and anchor match the siblings.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.AccentCallout2;
            }
        }
        /// <summary>
        /// Default anchor, like the rest.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents Accent 3-Line Callout shape.
    /// </summary>
    public class AccentCallout3Shape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="AccentCallout3Shape"/> object.
        /// </summary>
        public AccentCallout3Shape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="AccentCallout3Shape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public AccentCallout3Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="AccentCallout3Shape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="AccentCallout3Shape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="AccentCallout3Shape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="AccentCallout3Shape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="AccentCallout3Shape"/>.</param>
        public AccentCallout3Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="AccentCallout3Shape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="AccentCallout3Shape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="AccentCallout3Shape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="AccentCallout3Shape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="AccentCallout3Shape"/>.</param>
        public AccentCallout3Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The corners are stored as given. Fractional Point coordinates were already truncated
            // toward zero.
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// AccentCallout3 is the only value that sets this class apart.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.AccentCallout3;
            }
        }
        /// <summary>
        /// Same Default anchor as every preset shape.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents Border 1-Line Callout shape.
    /// </summary>
    public class BorderCallout1Shape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="BorderCallout1Shape"/> object.
        /// </summary>
        public BorderCallout1Shape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="BorderCallout1Shape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public BorderCallout1Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="BorderCallout1Shape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="BorderCallout1Shape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="BorderCallout1Shape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="BorderCallout1Shape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="BorderCallout1Shape"/>.</param>
        public BorderCallout1Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="BorderCallout1Shape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="BorderCallout1Shape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="BorderCallout1Shape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="BorderCallout1Shape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="BorderCallout1Shape"/>.</param>
        public BorderCallout1Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The same corner handling as the other callouts, including the (0,0) and (-1,-1)
            // default.
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// BorderCallout1 identifies this class; nothing else in it differs.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.BorderCallout1;
            }
        }
        /// <summary>
        /// The anchor is Default for border callouts as well.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents Border 2-Line Callout shape.
    /// </summary>
    public class BorderCallout2Shape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="BorderCallout2Shape"/> object.
        /// </summary>
        public BorderCallout2Shape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="BorderCallout2Shape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public BorderCallout2Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="BorderCallout2Shape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="BorderCallout2Shape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="BorderCallout2Shape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="BorderCallout2Shape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="BorderCallout2Shape"/>.</param>
        public BorderCallout2Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="BorderCallout2Shape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="BorderCallout2Shape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="BorderCallout2Shape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="BorderCallout2Shape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="BorderCallout2Shape"/>.</param>
        public BorderCallout2Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The corners are set after the base setup, with no check that the end follows the
            // start.
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// BorderCallout2 is the only difference from BorderCallout1Shape.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.BorderCallout2;
            }
        }
        /// <summary>
        /// Default anchor, shared by all preset shapes.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents Border 3-Line Callout shape.
    /// </summary>
    public class BorderCallout3Shape : FilledShape
    {
        #region ** ctor
        /// <summary>
        /// Creates a new instance of the <see cref="BorderCallout3Shape"/> object.
        /// </summary>
        public BorderCallout3Shape()
            : this(null, 0, 0, -1, -1)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="BorderCallout3Shape"/> object.
        /// </summary>
        /// <param name="pt1">The point object specifying the location of the top-left corner of shape.</param>
        /// <param name="pt2">The point object specifying the location of the bottom-right corner of shape.</param>
        public BorderCallout3Shape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="BorderCallout3Shape"/> object.
        /// </summary>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="BorderCallout3Shape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="BorderCallout3Shape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="BorderCallout3Shape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="BorderCallout3Shape"/>.</param>
        public BorderCallout3Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="BorderCallout3Shape"/> object.
        /// </summary>
        /// <param name="container">The shape container.</param>
        /// <param name="x1">The X coordinate of the point specifying the location of the top-left corner of <see cref="BorderCallout3Shape"/>.</param>
        /// <param name="y1">The Y coordinate of the point specifying the location of the top-left corner of <see cref="BorderCallout3Shape"/>.</param>
        /// <param name="x2">The X coordinate of the point specifying the location of the bottom-right corner of <see cref="BorderCallout3Shape"/>.</param>
        /// <param name="y2">The Y coordinate of the point specifying the location of the bottom-right corner of <see cref="BorderCallout3Shape"/>.</param>
        public BorderCallout3Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The corners are stored as given. Point input arrives truncated, so (9.9, 0.1)
            // becomes (9, 0).
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }
        #endregion

        #region ** object model
        /// <summary>
        /// BorderCallout3 marks the kind; the rest of the class is identical to its siblings.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.BorderCallout3;
            }
        }
        /// <summary>
        /// Default anchor, as for every shape in this group.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
        #endregion
    }
}
