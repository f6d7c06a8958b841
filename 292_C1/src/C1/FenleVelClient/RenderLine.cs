using System;
using System.Globalization;
using System.Drawing;
using System.ComponentModel;
using App.Attributes;

namespace C1.FenleVelClient
{
    /// <summary>
    /// Represents the <b>RenderLine</b> object, that can be used to draw a single
    /// line in a <see cref="RenderPageBase"/>.
    /// </summary>
    /// <example>
    /// <para>Used to draw diagonal from the corner of the page above the margins
    /// to the opposite corner below the margin.</para>
    /// <para>
    /// Visual Basic code example
    /// </para>
    /// <code>
    ///    Dim Line1 as RenderLine = New RenderLine(0, 0, "100%", "100%")
    ///    Line1.Line.Color = Color.Red
    ///    Document.Pages(Document.PageCount - 1).RenderObject.Children.Add(Line1)
    ///    Document.Pages(Document.PageCount - 1).Layout()
    /// </code>
    /// </example>
    [Singleton]
    internal class RenderLine : RenderLineBase
    {
        /// <summary>
        /// Constructs instance of <b>RenderLine</b>.
        /// </summary>
        public RenderLine()
            : this((C1PrintDocument)null)
        {
        }

        /// <summary>
        /// Constructs instance of <b>RenderLine</b> for specified document.
        /// </summary>
        /// <param name="document">The document containing the object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderLine(C1PrintDocument document)
            : base(document)
        {
        }


        /// <summary>
        /// Constructs instance of <b>RenderLine</b> with specified coordinates of two points.
        /// </summary>
        /// <param name="leftLength">The distance from the x-coordinate of the parent to the starting point of the line.</param>
        /// <param name="topLength">The distance from y-coordinate of the parent to the starting point of the line.</param>
        /// <param name="rightLength">The distance from the x-coordinate of the parent to the end point of the line.</param>
        /// <param name="bottomLength">The distance from the y-coordinate of the parent to the end point of the line.</param>
        /// <param name="shapeLine">Specifies the standard line shape info.</param>
        public RenderLine(
            Unit leftLength,
            Unit topLength,
            Unit rightLength,
            Unit bottomLength,
            LineDef shapeLine)
            : this(null, leftLength, topLength, rightLength, bottomLength, shapeLine)
        { }

        /// <summary>
        /// Constructs instance of <b>RenderLine</b> with specified coordinates of two points.
        /// </summary>
        /// <param name="document">The document containing the object.</param>
        /// <param name="leftLength">The distance from the x-coordinate of the parent to the starting point of the line.</param>
        /// <param name="topLength">The distance from y-coordinate of the parent to the starting point of the line.</param>
        /// <param name="rightLength">The distance from the x-coordinate of the parent to the end point of the line.</param>
        /// <param name="bottomLength">The distance from the y-coordinate of the parent to the end point of the line.</param>
        /// <param name="shapeLine">Specifies the standard line shape info.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderLine(
            C1PrintDocument document,
            Unit leftLength,
            Unit topLength,
            Unit rightLength,
            Unit bottomLength,
            LineDef shapeLine)
            : this(document)
        {
            // The null check on shapeLine comes first, so no coordinate has been assigned when it
            // throws.
            if (shapeLine == null)
                throw new ArgumentNullException("shapeLine");

            // If any coordinate is relative or an expression, no bounding box can be computed now.
            // The four values are stored as given, and the object keeps its default position and
            // size.
            if (!leftLength.IsAbs || !topLength.IsAbs || !rightLength.IsAbs || !bottomLength.IsAbs)
            {
                Line.X1 = leftLength;
                Line.Y1 = topLength;
                Line.X2 = rightLength;
                Line.Y2 = bottomLength;
            }
            else
            {
                // With all four coordinates absolute, the object is sized to the line's bounding
                // box and the endpoints are restated relative to that box.
                Unit x, y, width, height, x1, y1, x2, y2;
                ComputeLineLayout(document, Style, leftLength, topLength, rightLength, bottomLength, shapeLine,
                    out x, out y, out width, out height, out x1, out y1, out x2, out y2);
                X = x;
                Y = y;
                Width = width;
                Height = height;
                Line.X1 = x1;
                Line.Y1 = y1;
                Line.X2 = x2;
                Line.Y2 = y2;
            }
            // The line definition goes onto the style in both branches; its width is also used by
            // the layout computation.
            Style.ShapeLine = shapeLine;
        }

        /// <summary>
        /// Turns two absolute points into a box (x, y, width, height) plus endpoints inside that
        /// box. Worked example: from (3cm, 1cm) to (1cm, 4cm) gives a box at x=1cm, y=1cm, sized
        /// 3cm-(1cm) by 4cm-(1cm). The start becomes (SelfWidth, Empty) and the end becomes (Empty,
        /// SelfHeight).
        /// </summary>
        internal static void ComputeLineLayout(C1PrintDocument document, Style style, Unit leftLength,
            Unit topLength, Unit rightLength, Unit bottomLength, LineDef shapeLine,
            out Unit x, out Unit y, out Unit width, out Unit height,
            out Unit x1, out Unit y1, out Unit x2, out Unit y2)
        {
            // conversions, the coordinates are absolute here.
            LengthAbs topLength_abs = (LengthAbs)topLength.AsUnit;
            // The casts throw if a Unit is not a LengthAbs; the constructor only calls this method
            // when IsAbs holds for all four coordinates.
            LengthAbs rightLength_abs = (LengthAbs)rightLength.AsUnit;
            LengthAbs leftLength_abs = (LengthAbs)leftLength.AsUnit;
            LengthAbs bottomLength_abs = (LengthAbs)bottomLength.AsUnit;

            // choosing which point is leftmost.
            LengthAbs low;
            LengthAbs high;
            object dummy = null;
            // A result of -2 means the two lengths could not be compared, for example in
            // incompatible units, and no layout can be built from them.
            int comp_x = leftLength_abs.Compare(rightLength_abs, document, dummy);
            if (comp_x == -2)
                throw new ArgumentException();

            // Despite their names, "high" ends up holding the smaller x and "low" the larger x
            // whenever Compare returns -1. The box's x and width are built from that pair.
            if (comp_x == -1)
            {
                high = leftLength_abs;
                low = rightLength_abs;
            }
            else
            {
                low = leftLength_abs;
                high = rightLength_abs;
            }

            // choosing which point is upper.
            LengthAbs left;
            LengthAbs right;
            int comp_y = topLength_abs.Compare(bottomLength_abs, document, dummy);
            // In the same way, "left" holds the smaller y and "right" the larger y; they supply
            // the box's y and height.
            if (comp_y == -1)
            {
                left = topLength_abs;
                right = bottomLength_abs;
            }
            else
            {
                right = topLength_abs;
                left = bottomLength_abs;
            }

            // vertical
            if (comp_x == 0)
            {
                // A vertical line has zero width, so the box is given the pen width and shifted
                // left by half of it. The line is then drawn at the horizontal center of the box,
                // from the top to SelfHeight.
                x = new Unit(string.Format(CultureInfo.InvariantCulture,
                    "{0} - ({1}) / 2", high, shapeLine.Width));
                y = (Unit)(LengthBase)left;
                width = new Unit((string)shapeLine.Width);
                height = new Unit(string.Format(CultureInfo.InvariantCulture,
                    "{0}-({1})", right, left));
                x1 = (Unit)(LengthBase)LengthExp.Predefined.HorzCenter;
                y1 = Unit.Empty;
                x2 = (Unit)(LengthBase)LengthExp.Predefined.HorzCenter;
                y2 = (Unit)(LengthBase)LengthRef.Predefined.SelfHeight;
            }
            else if (comp_y == 0) // horizontal
            {
                // A horizontal line gets the same treatment on the other axis: its height is the
                // pen width, and it is centered vertically on the given y.
                x = (Unit)(LengthBase)high;
                y = new Unit(string.Format(CultureInfo.InvariantCulture,
                    "{0} - ({1}) / 2", left, shapeLine.Width));
                // Example: x from 1cm to 3cm yields the expression "3cm-(1cm)". The parentheses
                // keep a compound operand from being split by the minus sign.
                width = new Unit(string.Format(CultureInfo.InvariantCulture,
                    "{0}-({1})", low, high));
                height = new Unit((string)shapeLine.Width);
                x1 = Unit.Empty;
                y1 = (Unit)(LengthBase)LengthExp.Predefined.VertCenter;
                x2 = (Unit)(LengthBase)LengthRef.Predefined.SelfWidth;
                y2 = (Unit)(LengthBase)LengthExp.Predefined.VertCenter;
            }
            else
            {
                x = (Unit)(LengthBase)high;
                y = (Unit)(LengthBase)left;
                width = new Unit(string.Format(CultureInfo.InvariantCulture,
                    "{0}-({1})", low, high));
                height = new Unit(string.Format(CultureInfo.InvariantCulture,
                    "{0}-({1})", right, left));
                // Each endpoint sits on the near edge (Empty) when it matches the box origin, and
                // on the far edge (SelfWidth or SelfHeight) otherwise. This keeps the original
                // direction of the line inside the box.
                x1 = (high.Compare(leftLength_abs, document, dummy) == 0
                    ? Unit.Empty : (Unit)(LengthBase)LengthRef.Predefined.SelfWidth);
                y1 = (left.Compare(topLength_abs, document, dummy) == 0)
                    ? Unit.Empty : (Unit)(LengthBase)LengthRef.Predefined.SelfHeight;
                x2 = (high.Compare(rightLength_abs, document, dummy) == 0)
                    ? Unit.Empty : (Unit)(LengthBase)LengthRef.Predefined.SelfWidth;
                y2 = (left.Compare(bottomLength_abs, document, dummy) == 0)
                    ? Unit.Empty : (Unit)(LengthBase)LengthRef.Predefined.SelfHeight;
            }
        }

        /// <summary>
        /// Creates a clone of the object.
        /// </summary>
        /// <returns>New instance of <see cref="RenderLine"/> class.</returns>
        protected override RenderObject CreateClone()
        {
            // The clone is created empty for the same document; the base class is expected to copy
            // the properties, including the shape.
            return new RenderLine(this.Document);
        }

        /// <summary>
        /// Creates new <b>RenderLine</b> property container object.
        /// </summary>
        /// <returns>New <b>RenderLine</b> properties container created.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override ShapeProps CreateShapeProps()
        {
            // The container type returned here must match the cast made in the Line property.
            return new LineProps();
        }

        #region Properties

        /// <summary>
        /// Gets the reference to <see cref="LineProps"/> object containing the shape information.
        /// </summary>
        public new LineProps Line
        {
            get { return (LineProps)base.Line; }
        }
        #endregion Properties
    }
}
