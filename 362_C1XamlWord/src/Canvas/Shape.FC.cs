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
    /// Represents a Graphics FlowChartProcess shape.
    /// </summary>
    public class FlowChartProcessShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartProcessShape"/>class.
        /// </summary>
        public FlowChartProcessShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartProcessShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartProcessShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartProcessShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartProcessShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartProcessShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartProcessShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartProcessShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartProcess;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartDecision shape.
    /// </summary>
    public class FlowChartDecisionShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartDecisionShape"/>class.
        /// </summary>
        public FlowChartDecisionShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartDecisionShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartDecisionShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartDecisionShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartDecisionShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartDecisionShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartDecisionShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartDecisionShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartDecision;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartInputOutput shape.
    /// </summary>
    public class FlowChartInputOutputShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartInputOutputShape"/>class.
        /// </summary>
        public FlowChartInputOutputShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartInputOutputShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartInputOutputShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartInputOutputShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartInputOutputShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartInputOutputShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartInputOutputShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartInputOutputShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartInputOutput;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartPredefinedProcess shape.
    /// </summary>
    public class FlowChartPredefinedProcessShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartPredefinedProcessShape"/>class.
        /// </summary>
        public FlowChartPredefinedProcessShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartPredefinedProcessShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartPredefinedProcessShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartPredefinedProcessShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartPredefinedProcessShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartPredefinedProcessShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartPredefinedProcessShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartPredefinedProcessShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartPredefinedProcess;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartInternalStorage shape.
    /// </summary>
    public class FlowChartInternalStorageShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartInternalStorageShape"/>class.
        /// </summary>
        public FlowChartInternalStorageShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartInternalStorageShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartInternalStorageShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartInternalStorageShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartInternalStorageShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartInternalStorageShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartInternalStorageShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartInternalStorageShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartInternalStorage;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartDocument shape.
    /// </summary>
    public class FlowChartDocumentShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartDocumentShape"/>class.
        /// </summary>
        public FlowChartDocumentShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartDocumentShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartDocumentShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartDocumentShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartDocumentShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartDocumentShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartDocumentShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartDocumentShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartDocument;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartMultidocument shape.
    /// </summary>
    public class FlowChartMultidocumentShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartMultidocumentShape"/>class.
        /// </summary>
        public FlowChartMultidocumentShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartMultidocumentShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartMultidocumentShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartMultidocumentShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartMultidocumentShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartMultidocumentShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartMultidocumentShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartMultidocumentShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartMultidocument;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartTerminator shape.
    /// </summary>
    public class FlowChartTerminatorShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartTerminatorShape"/>class.
        /// </summary>
        public FlowChartTerminatorShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartTerminatorShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartTerminatorShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartTerminatorShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartTerminatorShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartTerminatorShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartTerminatorShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartTerminatorShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartTerminator;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartPreparation shape.
    /// </summary>
    public class FlowChartPreparationShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartPreparationShape"/>class.
        /// </summary>
        public FlowChartPreparationShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartPreparationShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartPreparationShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartPreparationShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartPreparationShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartPreparationShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartPreparationShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartPreparationShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartPreparation;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartManualInput shape.
    /// </summary>
    public class FlowChartManualInputShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartManualInputShape"/>class.
        /// </summary>
        public FlowChartManualInputShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartManualInputShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartManualInputShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartManualInputShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartManualInputShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartManualInputShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartManualInputShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartManualInputShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartManualInput;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartManualOperation shape.
    /// </summary>
    public class FlowChartManualOperationShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartManualOperationShape"/>class.
        /// </summary>
        public FlowChartManualOperationShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartManualOperationShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartManualOperationShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartManualOperationShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartManualOperationShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartManualOperationShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartManualOperationShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartManualOperationShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartManualOperation;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartPunchedCard shape.
    /// </summary>
    public class FlowChartPunchedCardShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartPunchedCardShape"/>class.
        /// </summary>
        public FlowChartPunchedCardShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartPunchedCardShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartPunchedCardShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartPunchedCardShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartPunchedCardShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartPunchedCardShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartPunchedCardShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartPunchedCardShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartPunchedCard;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartPunchedTape shape.
    /// </summary>
    public class FlowChartPunchedTapeShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartPunchedTapeShape"/>class.
        /// </summary>
        public FlowChartPunchedTapeShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartPunchedTapeShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartPunchedTapeShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartPunchedTapeShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartPunchedTapeShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartPunchedTapeShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartPunchedTapeShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartPunchedTapeShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartPunchedTape;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartSummingJunction shape.
    /// </summary>
    public class FlowChartSummingJunctionShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartSummingJunctionShape"/>class.
        /// </summary>
        public FlowChartSummingJunctionShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartSummingJunctionShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartSummingJunctionShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartSummingJunctionShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartSummingJunctionShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartSummingJunctionShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartSummingJunctionShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartSummingJunctionShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartSummingJunction;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartOr shape.
    /// </summary>
    public class FlowChartOrShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartOrShape"/>class.
        /// </summary>
        public FlowChartOrShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartOrShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartOrShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartOrShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartOrShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartOrShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartOrShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartOrShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartOr;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartCollate shape.
    /// </summary>
    public class FlowChartCollateShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartCollateShape"/>class.
        /// </summary>
        public FlowChartCollateShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartCollateShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartCollateShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartCollateShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartCollateShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartCollateShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartCollateShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartCollateShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartCollate;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartSort shape.
    /// </summary>
    public class FlowChartSortShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartSortShape"/>class.
        /// </summary>
        public FlowChartSortShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartSortShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartSortShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartSortShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartSortShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartSortShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartSortShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartSortShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartSort;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartExtract shape.
    /// </summary>
    public class FlowChartExtractShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartExtractShape"/>class.
        /// </summary>
        public FlowChartExtractShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartExtractShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartExtractShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartExtractShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartExtractShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartExtractShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartExtractShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartExtractShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartExtract;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartMerge shape.
    /// </summary>
    public class FlowChartMergeShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartMergeShape"/>class.
        /// </summary>
        public FlowChartMergeShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartMergeShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartMergeShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartMergeShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartMergeShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartMergeShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartMergeShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartMergeShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartMerge;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartOfflineStorage shape.
    /// </summary>
    public class FlowChartOfflineStorageShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartOfflineStorageShape"/>class.
        /// </summary>
        public FlowChartOfflineStorageShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartOfflineStorageShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartOfflineStorageShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartOfflineStorageShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartOfflineStorageShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartOfflineStorageShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartOfflineStorageShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartOfflineStorageShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartOfflineStorage;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartOnlineStorage shape.
    /// </summary>
    public class FlowChartOnlineStorageShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartOnlineStorageShape"/>class.
        /// </summary>
        public FlowChartOnlineStorageShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartOnlineStorageShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartOnlineStorageShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartOnlineStorageShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartOnlineStorageShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartOnlineStorageShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartOnlineStorageShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartOnlineStorageShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartOnlineStorage;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartMagneticTape shape.
    /// </summary>
    public class FlowChartMagneticTapeShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartMagneticTapeShape"/>class.
        /// </summary>
        public FlowChartMagneticTapeShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartMagneticTapeShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartMagneticTapeShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartMagneticTapeShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartMagneticTapeShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartMagneticTapeShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartMagneticTapeShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartMagneticTapeShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartMagneticTape;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartMagneticDisk shape.
    /// </summary>
    public class FlowChartMagneticDiskShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartMagneticDiskShape"/>class.
        /// </summary>
        public FlowChartMagneticDiskShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartMagneticDiskShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartMagneticDiskShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartMagneticDiskShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartMagneticDiskShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartMagneticDiskShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartMagneticDiskShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartMagneticDiskShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartMagneticDisk;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartMagneticDrum shape.
    /// </summary>
    public class FlowChartMagneticDrumShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartMagneticDrumShape"/>class.
        /// </summary>
        public FlowChartMagneticDrumShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartMagneticDrumShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartMagneticDrumShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartMagneticDrumShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartMagneticDrumShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartMagneticDrumShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartMagneticDrumShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartMagneticDrumShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartMagneticDrum;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartDisplay shape.
    /// </summary>
    public class FlowChartDisplayShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartDisplayShape"/>class.
        /// </summary>
        public FlowChartDisplayShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartDisplayShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartDisplayShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartDisplayShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartDisplayShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartDisplayShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartDisplayShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartDisplayShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartDisplay;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartDelay shape.
    /// </summary>
    public class FlowChartDelayShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartDelayShape"/>class.
        /// </summary>
        public FlowChartDelayShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartDelayShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartDelayShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartDelayShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartDelayShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartDelayShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartDelayShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartDelayShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartDelay;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
    /// Represents a Graphics FlowChartAlternateProcess shape.
    /// </summary>
    public class FlowChartAlternateProcessShape : FilledShape
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartAlternateProcessShape"/>class.
        /// </summary>
        public FlowChartAlternateProcessShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartAlternateProcessShape"/>class.
        /// </summary>
        /// <param name="pt1">First corner of the rectangle shape. </param>
        /// <param name="pt2">Second corner of the rectangle shape. </param>
        public FlowChartAlternateProcessShape(Point pt1, Point pt2)
            : this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartAlternateProcessShape"/>class.
        /// </summary>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartAlternateProcessShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }  

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowChartAlternateProcessShape"/>class.
        /// </summary>
        /// <param name="container">Container of the <see cref="FlowChartAlternateProcessShape"/>.</param>
        /// <param name="x1">The x coordinate of the first corner of the rectangle shape. </param>
        /// <param name="y1">The y coordinate of the first corner of the rectangle shape. </param>
        /// <param name="x2">The x coordinate of the second corner of the rectangle shape. </param>
        /// <param name="y2">The y coordinate of the second corner of the rectangle shape. </param>
        public FlowChartAlternateProcessShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            // Every other constructor ends here with a null container, so only this body sets the
            // corners, after the base constructor has run. No ordering is enforced: x2 below x1 or
            // y2 below y1 is kept as given.
            StartPoint = new Point(x1, y1);
            // From the parameterless constructor this end corner is (-1, -1), unlike the all-zero
            // default of RectangleShape. Point input arrives truncated toward zero, so (10.7,
            // -2.5) becomes (10, -2); a double outside the int range yields an unspecified value
            // in an unchecked context.
            EndPoint = new Point(x2, y2);
        }
        #endregion

        #region override
        /// <summary>
        /// Gets the type of shape.
        /// </summary>
        /// <value>The shape type.</value>
        internal override ShapeType ShapeType
        {
            get
            {
                // Fixed for this class; it is the shape kind reported to the document writer,
                // independent of the corners.
                return ShapeType.FlowChartAlternateProcess;
            }
        }

        /// <summary>
        /// Gets the type of anchor for the shape.
        /// </summary>
        /// <value>The anchor type.</value>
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
