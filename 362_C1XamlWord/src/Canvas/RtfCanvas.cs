#if WINDOWS_UWP
using Windows.Foundation;
using Windows.UI;
#else
using System.Drawing;
#endif
#if WINDOWS_UWP
namespace C1.Xaml.Word.Canvas
#else
namespace C1.ElbeLio.Canvas
#endif
{
    /// <summary>
    /// Blank action button shape. Every shape below follows the same pattern: only the shape type
    /// it reports differs, and all use the default anchor.
    /// </summary>
    public class ActionButtonBlankShape : FilledShape
    {
        /// <summary>
        /// With no arguments the end point is (-1, -1), so the shape has no size until its points
        /// are set.
        /// </summary>
        public ActionButtonBlankShape() : this(null, 0, 0, -1, -1) { }

        /// <summary>
        /// Point coordinates are cut to whole numbers by the int cast, for example 10.7 becomes 10.
        /// </summary>
        public ActionButtonBlankShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y) { }

        public ActionButtonBlankShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2) { }

        /// <summary>
        /// All the other constructors lead here; a null container leaves the shape unattached.
        /// </summary>
        public ActionButtonBlankShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            // The start and end points are the two opposite corners of the box that holds the
            // shape.
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        /// <summary>
        /// Picks the kind of shape that is written out; this is the only member that differs
        /// between the shape classes.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get { return ShapeType.ActionButtonBlank; }
        }

        /// <summary>
        /// The default anchor, not Picture or Comment.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    /// <summary>
    /// Home action button; it is built and anchored the same way as the blank button.
    /// </summary>
    public class ActionButtonHomeShape : FilledShape
    {
        public ActionButtonHomeShape() : this(null, 0, 0, -1, -1) { }

        public ActionButtonHomeShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y) { }

        public ActionButtonHomeShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2) { }

        public ActionButtonHomeShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.ActionButtonHome; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    /// <summary>
    /// Help action button; same pattern.
    /// </summary>
    public class ActionButtonHelpShape : FilledShape
    {
        public ActionButtonHelpShape() : this(null, 0, 0, -1, -1) { }

        public ActionButtonHelpShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y) { }

        public ActionButtonHelpShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2) { }

        public ActionButtonHelpShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.ActionButtonHelp; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    /// <summary>
    /// Information action button; same pattern.
    /// </summary>
    public class ActionButtonInformationShape : FilledShape
    {
        public ActionButtonInformationShape() : this(null, 0, 0, -1, -1) { }

        public ActionButtonInformationShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y) { }

        public ActionButtonInformationShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2) { }

        public ActionButtonInformationShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.ActionButtonInformation; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    /// <summary>
    /// Forward or next action button; same pattern.
    /// </summary>
    public class ActionButtonForwardNextShape : FilledShape
    {
        public ActionButtonForwardNextShape() : this(null, 0, 0, -1, -1) { }

        public ActionButtonForwardNextShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y) { }

        public ActionButtonForwardNextShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2) { }

        public ActionButtonForwardNextShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.ActionButtonForwardNext; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    /// <summary>
    /// Back or previous action button; same pattern.
    /// </summary>
    public class ActionButtonBackPreviousShape : FilledShape
    {
        public ActionButtonBackPreviousShape() : this(null, 0, 0, -1, -1) { }

        public ActionButtonBackPreviousShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y) { }

        public ActionButtonBackPreviousShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2) { }

        public ActionButtonBackPreviousShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.ActionButtonBackPrevious; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    /// <summary>
    /// End action button; same pattern.
    /// </summary>
    public class ActionButtonEndShape : FilledShape
    {
        public ActionButtonEndShape() : this(null, 0, 0, -1, -1) { }

        public ActionButtonEndShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y) { }

        public ActionButtonEndShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2) { }

        public ActionButtonEndShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.ActionButtonEnd; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    /// <summary>
    /// Beginning action button; same pattern.
    /// </summary>
    public class ActionButtonBeginningShape : FilledShape
    {
        public ActionButtonBeginningShape() : this(null, 0, 0, -1, -1) { }

        public ActionButtonBeginningShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y) { }

        public ActionButtonBeginningShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2) { }

        public ActionButtonBeginningShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.ActionButtonBeginning; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    /// <summary>
    /// Return action button; same pattern.
    /// </summary>
    public class ActionButtonReturnShape : FilledShape
    {
        public ActionButtonReturnShape() : this(null, 0, 0, -1, -1) { }

        public ActionButtonReturnShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y) { }

        public ActionButtonReturnShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2) { }

        public ActionButtonReturnShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.ActionButtonReturn; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    /// <summary>
    /// Document action button; same pattern.
    /// </summary>
    public class ActionButtonDocumentShape : FilledShape
    {
        public ActionButtonDocumentShape() : this(null, 0, 0, -1, -1) { }

        public ActionButtonDocumentShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y) { }

        public ActionButtonDocumentShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2) { }

        public ActionButtonDocumentShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.ActionButtonDocument; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    /// <summary>
    /// Sound action button; same pattern.
    /// </summary>
    public class ActionButtonSoundShape : FilledShape
    {
        public ActionButtonSoundShape() : this(null, 0, 0, -1, -1) { }

        public ActionButtonSoundShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y) { }

        public ActionButtonSoundShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2) { }

        public ActionButtonSoundShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.ActionButtonSound; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    /// <summary>
    /// Movie action button; same pattern.
    /// </summary>
    public class ActionButtonMovieShape : FilledShape
    {
        public ActionButtonMovieShape() : this(null, 0, 0, -1, -1) { }

        public ActionButtonMovieShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y) { }

        public ActionButtonMovieShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2) { }

        public ActionButtonMovieShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.ActionButtonMovie; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    /// <summary>
    /// Left arrow; its direction comes from the shape type, not from the order of the two points.
    /// </summary>
    public class LeftArrowShape : FilledShape
    {
        /// <summary>
        /// The empty form also ends at (-1, -1).
        /// </summary>
        public LeftArrowShape() : this(null, 0, 0, -1, -1) { }

        public LeftArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y) { }

        public LeftArrowShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2) { }

        public LeftArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.LeftArrow; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    /// <summary>
    /// Down arrow; its direction likewise comes from the shape type and does not depend on the
    /// order of the points.
    /// </summary>
    public class DownArrowShape : FilledShape
    {
        /// <summary>
        /// The empty form also ends at (-1, -1).
        /// </summary>
        public DownArrowShape() : this(null, 0, 0, -1, -1) { }

        public DownArrowShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y) { }

        public DownArrowShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2) { }

        public DownArrowShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.DownArrow; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
}
