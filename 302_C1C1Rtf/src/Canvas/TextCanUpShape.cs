using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace C1.C1Rtf.Canvas
{
    /// <summary>
    /// ChildClassName*TextCanUpShape
    /// </summary>
    public class TextCanUpShape : TextBoxShape
    {
        #region Initial Sub Classes

        /// <summary>
        /// Init default instance.
        /// </summary>
        public TextCanUpShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Init instance by start and end points.
        /// </summary>
        /// <param name="pt1">Start point.</param>
        /// <param name="pt2">End point.</param>
        public TextCanUpShape(Point pt1, Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        /// <summary>
        /// Init instance by start and end coordinates.
        /// </summary>
        /// <param name="x1">Start point X value.</param>
        /// <param name="y1">Start point Y value.</param>
        /// <param name="x2">End point X value.</param>
        /// <param name="y2">End point Y value.</param>
        public TextCanUpShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        /// <summary>
        /// Init instance by container object shape and start and end coordinates.
        /// </summary>
        /// <param name="container">Container object shape.</param>
        /// <param name="x1">Start point X value.</param>
        /// <param name="y1">Start point Y value.</param>
        /// <param name="x2">End point X value.</param>
        /// <param name="y2">End point Y value.</param>
        public TextCanUpShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // The default constructor passes an end point of (-1, -1), so a default shape starts
            // with its end before its start.
            this.StartPoint = new Point(x1, y1);
            this.EndPoint = new Point(x2, y2);
        }

        #endregion

        #region Initial Sub Peoperties

        /// <summary>
        /// Each canvas shape class reports its own ShapeType; this one is the only thing
        /// distinguishing it from TextBoxShape and TextCanDownShape.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get { return ShapeType.TextCanUp; }
        }

        /// <summary>
        /// Uses the default anchoring like the other text shapes, not a custom set of handles.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }

        #endregion
    }
}
