/*
 * Defines a text shape that reports ShapeType.TextPlainText and keeps a start and end point. Every
 * constructor ends in the container overload, which calls TextBoxShape's internal container-only
 * constructor, so no text is measured and no margin defaults are set.
 */
using C1.Xaml.Word.Objects;
using Windows.Foundation;

namespace C1.Xaml.Word.Canvas
{
    /// <summary>
    /// Specifies the TextPlainText shape.
    /// </summary> 
    public class TextPlainTextShape : TextBoxShape
    {
        public TextPlainTextShape() : this(null, 0, 0, -1, -1)
        {
        }

        public TextPlainTextShape(Point pt1, Point pt2) : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
           
        }

        public TextPlainTextShape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {

        }

        /// <summary>
        /// The container reaches the base before the points are assigned; other overloads pass null
        /// here.
        /// </summary>
        public TextPlainTextShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.TextPlainText; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
}
