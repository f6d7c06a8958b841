/*
 * Defines render objects for lines, polygons, rectangles, ellipses and pies, along with the
 * property sets that hold their geometry. Every render class overrides CreateSame to build an
 * empty instance tied to the same Document. Most render classes also override CreateProps to
 * choose the property class that their typed accessor (Line, Rectangle, Ellipse or Pie) later
 * casts back to; RenderEllipse reuses the one from RenderRectangle. The property classes handle
 * serialization, deserialization by property id, and AssignFrom the same way: the base class goes
 * first, then the class's own fields under its own id block. The line constructor turns two
 * absolute endpoints into a bounding box plus endpoints given relative to that box.
 */
namespace C1.FenleVelClient {
    /// <summary>
    /// A straight line shape. Its endpoints live in LineProps, and its placement lives in the
    /// object's own X, Y, Width and Height.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal class RenderLine : RenderLineBase {
        /// <summary>
        /// Creates a line with no document by forwarding null to the document-taking overload.
        /// </summary>
        public RenderLine() : this((C1PrintDocument)null) {
        }
        /// <summary>
        /// Forwards to the overload that takes a document, passing null for the document, so the
        /// same endpoint handling applies.
        /// </summary>
        public RenderLine(Unit x1, Unit y1, Unit x2, Unit y2, LineDef shapeLine) : this((C1PrintDocument)null, x1, y1, x2, y2, shapeLine) {
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderLine(C1PrintDocument document) : base(document) {
        }
        /// <summary>
        /// Checks shapeLine before any geometry is touched. When all four coordinates are absolute,
        /// the line is re-expressed as a box sized to the line, with endpoints measured inside that
        /// box. Otherwise the coordinates are stored on Line unchanged and the object's position is
        /// left alone. The pen always goes on Style.ShapeLine last.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderLine(C1PrintDocument document, Unit x1, Unit y1, Unit x2, Unit y2, LineDef shapeLine) : this(document) {
            // A null pen is rejected up front because GetRenderLineParams reads its Width to size
            // horizontal and vertical lines.
            if (shapeLine == null) {
                throw new System.ArgumentNullException("shapeLine");
            }
            // If even one coordinate is non-absolute, the endpoints cannot be ordered here, so all
            // four are passed through as given.
            if (!x1.IsAbs || !x2.IsAbs || !y1.IsAbs || !y2.IsAbs) {
                Line.X1 = x1;
                Line.Y1 = y1;
                Line.X2 = x2;
                Line.Y2 = y2;
            } else {
                Unit x, y, width, height, lineX1, lineY1, lineX2, lineY2;
                // Every out value is assigned on each return path, so the object's own position
                // and size are set together with the endpoint references.
                GetRenderLineParams(document, this.Style, x1, y1, x2, y2, shapeLine, out x, out y, out width, out height, out lineX1, out lineY1, out lineX2, out lineY2);
                X = x;
                Y = y;
                Width = width;
                Height = height;
                Line.X1 = lineX1;
                Line.Y1 = lineY1;
                Line.X2 = lineX2;
                Line.Y2 = lineY2;
            }
            // Set after the geometry, so the pen ends up on the style in both branches.
            this.Style.ShapeLine = shapeLine;
        }
        /// <summary>
        /// Turns two absolute endpoints into a box (x, y, width, height) plus endpoint coordinates
        /// relative to that box. A vertical line is checked first, so a zero-length line where both
        /// pairs compare equal is treated as vertical. Width and height are built as expression
        /// strings such as "{right}-({left})" rather than computed numbers. Formatting uses
        /// Utils.FloatFormatInfo, not the current culture.
        /// </summary>
        internal static void GetRenderLineParams(C1PrintDocument document, Style style, Unit x1, Unit y1, Unit x2, Unit y2, LineDef shapeLine, out Unit x, out Unit y, out Unit width, out Unit height, out Unit lineX1, out Unit lineY1, out Unit lineX2, out Unit lineY2) {
            // The hard casts assume the caller has already confirmed every coordinate IsAbs, as
            // the constructor does.
            LengthAbs absX1 = (LengthAbs)x1.AsUnit;
            LengthAbs absX2 = (LengthAbs)x2.AsUnit;
            LengthAbs absY1 = (LengthAbs)y1.AsUnit;
            LengthAbs absY2 = (LengthAbs)y2.AsUnit;
            LengthAbs left, right, top, bottom;
            // The comparison is made against the document, which can be null when the object was
            // created without one.
            int cmpX = absX1.Compare(absX2, document, null);
            // A result of -2 on the X pair ends the method with an ArgumentException. The Y pair
            // gets no such check.
            if (cmpX == -2) {
                throw new System.ArgumentException();
            }
            // A result of -1 puts absX1 on the left. Any other result, including equal, puts absX2
            // on the left and absX1 on the right.
            if (cmpX == -1) {
                left = absX1;
                right = absX2;
            } else {
                right = absX1;
                left = absX2;
            }
            // Works the same way as X: -1 makes absY1 the top, and every other result makes absY2
            // the top.
            int cmpY = absY1.Compare(absY2, document, null);
            if (cmpY == -1) {
                top = absY1;
                bottom = absY2;
            } else {
                bottom = absY1;
                top = absY2;
            }
            // Vertical line: the box is one pen wide and centered on the line. Example: x1=x2=2cm,
            // y1=1cm, y2=5cm with a 1pt pen gives x "2cm - (1pt) / 2", y 1cm, width 1pt and height
            // "5cm-(1cm)". The line then runs down the horizontal center from the top edge to
            // SelfHeight.
            if (cmpX == 0) {
                // Moves the box left by half the pen width so that the stroke stays centered on
                // the requested X.
                x = new Unit(string.Format(Utils.FloatFormatInfo, "{0} - ({1}) / 2", left, shapeLine.Width));
                y = (Unit)top;
                width = new Unit((string)shapeLine.Width);
                height = new Unit(string.Format(Utils.FloatFormatInfo, "{0}-({1})", bottom, top));
                // Both endpoints use HorzCenter so that the stroke follows the box's middle and
                // not its left edge.
                lineX1 = (Unit)LengthExp.Predefined.HorzCenter;
                lineY1 = Unit.Empty;
                lineX2 = (Unit)LengthExp.Predefined.HorzCenter;
                lineY2 = (Unit)LengthRef.Predefined.SelfHeight;
                return;
            }
            // Horizontal line: same idea on the other axis. The box is one pen high, shifted up by
            // half the pen width, and spans right minus left. The line runs along VertCenter from
            // the left edge to SelfWidth.
            if (cmpY == 0) {
                x = (Unit)left;
                y = new Unit(string.Format(Utils.FloatFormatInfo, "{0} - ({1}) / 2", top, shapeLine.Width));
                width = new Unit(string.Format(Utils.FloatFormatInfo, "{0}-({1})", right, left));
                height = new Unit((string)shapeLine.Width);
                lineX1 = Unit.Empty;
                lineY1 = (Unit)LengthExp.Predefined.VertCenter;
                lineX2 = (Unit)LengthRef.Predefined.SelfWidth;
                lineY2 = (Unit)LengthExp.Predefined.VertCenter;
                return;
            }
            // Diagonal line: the box spans the two endpoints, and each endpoint coordinate picks
            // whichever box edge it lies on.
            x = (Unit)left;
            y = (Unit)top;
            width = new Unit(string.Format(Utils.FloatFormatInfo, "{0}-({1})", right, left));
            height = new Unit(string.Format(Utils.FloatFormatInfo, "{0}-({1})", bottom, top));
            // Unit.Empty is chosen when the endpoint is the left one, and SelfWidth when it is the
            // right one. Example: (5,1) to (1,4) gives a box at (1,1) of size 4x3. Endpoint 1
            // becomes (SelfWidth, Empty) and endpoint 2 becomes (Empty, SelfHeight), so the line
            // still runs top-right to bottom-left.
            lineX1 = left.Compare(absX1, document, null) == 0 ? Unit.Empty : (Unit)LengthRef.Predefined.SelfWidth;
            // The same test on the vertical axis: Empty when the endpoint is the top one, and
            // SelfHeight otherwise.
            lineY1 = top.Compare(absY1, document, null) == 0 ? Unit.Empty : (Unit)LengthRef.Predefined.SelfHeight;
            lineX2 = left.Compare(absX2, document, null) == 0 ? Unit.Empty : (Unit)LengthRef.Predefined.SelfWidth;
            lineY2 = top.Compare(absY2, document, null) == 0 ? Unit.Empty : (Unit)LengthRef.Predefined.SelfHeight;
        }
        /// <summary>
        /// Makes an empty line tied to the same document, with no endpoints or pen copied.
        /// </summary>
        protected override RenderObject CreateSame() {
            return new RenderLine(Document);
        }
        /// <summary>
        /// Supplies the LineProps instance that the Line accessor below casts back to.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override ShapeProps CreateProps() {
            return new LineProps();
        }
        /// <summary>
        /// Typed view of base.Line. The cast holds only while the props object is the LineProps
        /// that CreateProps returns.
        /// </summary>
        public LineProps Line {
            get {
                return (LineProps)base.Line;
            }
        }
    }
}
namespace C1.FenleVelClient {
    /// <summary>
    /// Geometry for a polygon: a point array checked against the allowed length kinds, plus a
    /// Closed flag that is serialized and copied alongside the base line properties.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal class PolygonProps : LinePropsBase {
        /// <summary>
        /// Default used both when serializing Closed and in the field's DefaultValue attribute. The
        /// two must agree.
        /// </summary>
        internal const bool c_DefClosed = false;
        [System.Xml.Serialization.XmlAttribute("Closed")]
        [System.ComponentModel.DefaultValue(false)]
        private bool _closed;
        /// <summary>
        /// First property id owned by this class. Closed takes it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int c_pidFirst = 2001;
        private const int c_pidClosed = 2001;
        /// <summary>
        /// Assigning through the Points setter means the null starting value passes through the
        /// same equality check as any later assignment.
        /// </summary>
        public PolygonProps() {
            Points = null;
            _closed = false;
        }
        /// <summary>
        /// The base properties are written first, then Closed under its own id, with false passed
        /// as the default.
        /// </summary>
        internal override void NS_Serialize(C1.FenleVelClient.NativeSerialization.C1WriterBase writer) {
            base.NS_Serialize(writer);
            writer.WriteBoolProp(c_pidClosed, _closed, c_DefClosed);
        }
        /// <summary>
        /// Only the Closed id is handled here. Every other id goes to the base class, so the ids
        /// must not collide with the base range.
        /// </summary>
        internal override void NS_DeserializeProp(C1.FenleVelClient.NativeSerialization.C1ReaderBase reader) {
            int propId = reader.PropId;
            if (propId == c_pidClosed) {
                _closed = reader.ReadBool();
                return;
            }
            base.NS_DeserializeProp(reader);
        }
        /// <summary>
        /// Copies the base state first. Closed is copied only when the source is also a
        /// PolygonProps; otherwise the current value is kept.
        /// </summary>
        public override void AssignFrom(ShapeProps source) {
            base.AssignFrom(source);
            PolygonProps other = source as PolygonProps;
            if (other != null) {
                _closed = other._closed;
            }
        }
        /// <summary>
        /// Hides the base Points so that assignments through this type are validated.
        /// </summary>
        public UnitPoint[] Points {
            get {
                return base.Points;
            }
            set {
                // Reassigning the same array instance returns at once, so points changed inside
                // that array are not checked again.
                if (base.Points == value) {
                    return;
                }
                // Each X and Y must be absolute, a reference or an expression. CheckCoord runs
                // before the array is stored, so an array that fails the check does not replace
                // the current one.
                if (value != null) {
                    foreach (UnitPoint point in value) {
                        CheckCoord(point.X.AsUnit, s_PointLengthTypes);
                        CheckCoord(point.Y.AsUnit, s_PointLengthTypes);
                    }
                }
                base.Points = value;
            }
        }
        public bool Closed {
            get {
                return _closed;
            }
            set {
                _closed = value;
            }
        }
        /// <summary>
        /// The length kinds allowed for point coordinates. It is static, so it is ready before any
        /// constructor runs the Points setter.
        /// </summary>
        private static System.Type[] s_PointLengthTypes = new System.Type[] { typeof(LengthAbs), typeof(LengthRef), typeof(LengthExp) };
    }
}
namespace C1.FenleVelClient {
    /// <summary>
    /// A polygon shape whose points and Closed flag come from PolygonProps.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal class RenderPolygon : RenderLineBase {
        public RenderPolygon() : this((C1PrintDocument)null) {
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderPolygon(C1PrintDocument document) : base(document) {
        }
        protected override RenderObject CreateSame() {
            return new RenderPolygon(Document);
        }
        /// <summary>
        /// Gives the Line accessor below a PolygonProps to cast to.
        /// </summary>
        protected override ShapeProps CreateProps() {
            return new PolygonProps();
        }
        /// <summary>
        /// Hides the base Line with a PolygonProps view. The cast depends on CreateProps above.
        /// </summary>
        public PolygonProps Line {
            get {
                return (PolygonProps)base.Line;
            }
        }
    }
}
namespace C1.FenleVelClient {
    /// <summary>
    /// Geometry for a box-shaped figure: X, Y, Width and Height as Units, each checked against the
    /// allowed length kinds when it is set.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal class RectangleProps : ShapeProps {
        [System.Xml.Serialization.XmlAttribute("X")]
        private Unit _x;
        [System.Xml.Serialization.XmlAttribute("Y")]
        private Unit _y;
        [System.Xml.Serialization.XmlAttribute("Width")]
        private Unit _width;
        [System.Xml.Serialization.XmlAttribute("Height")]
        private Unit _height;
        /// <summary>
        /// Ids 1001 to 1004 belong to this class. EllipsePartProps starts at 2001 and ArcProps at
        /// 3001, so ids along this inheritance chain stay distinct.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1001;
        private const int c_pidX = 1001;
        private const int c_pidY = 1002;
        private const int c_pidWidth = 1003;
        private const int c_pidHeight = 1004;
        private const int c_pidNext = 1005;
        /// <summary>
        /// Starts from the static defaults: no offset, and width and height given by the SelfWidth
        /// and SelfHeight references.
        /// </summary>
        public RectangleProps() {
            _x = s_DefX;
            _y = s_DefY;
            _width = s_DefWidth;
            _height = s_DefHeight;
        }
        /// <summary>
        /// The base properties are written first, then the four Units in a fixed order, each paired
        /// with its default.
        /// </summary>
        internal override void NS_Serialize(C1.FenleVelClient.NativeSerialization.C1WriterBase writer) {
            base.NS_Serialize(writer);
            writer.WriteStructProp<Unit>(c_pidX, _x, s_DefX);
            writer.WriteStructProp<Unit>(c_pidY, _y, s_DefY);
            writer.WriteStructProp<Unit>(c_pidWidth, _width, s_DefWidth);
            writer.WriteStructProp<Unit>(c_pidHeight, _height, s_DefHeight);
        }
        /// <summary>
        /// Reads directly into the fields, so the CheckCoord validation in the setters does not
        /// apply to loaded values.
        /// </summary>
        internal override void NS_DeserializeProp(C1.FenleVelClient.NativeSerialization.C1ReaderBase reader) {
            switch (reader.PropId) {
                case c_pidX:
                    reader.ReadStruct<Unit>(ref _x);
                    return;
                case c_pidY:
                    reader.ReadStruct<Unit>(ref _y);
                    return;
                case c_pidWidth:
                    reader.ReadStruct<Unit>(ref _width);
                    return;
                case c_pidHeight:
                    reader.ReadStruct<Unit>(ref _height);
                    return;
                default:
                    base.NS_DeserializeProp(reader);
                    return;
            }
        }
        /// <summary>
        /// Copies all four Units only when the source is a RectangleProps or a subclass of it. Base
        /// state is always copied first.
        /// </summary>
        public override void AssignFrom(ShapeProps source) {
            base.AssignFrom(source);
            RectangleProps other = source as RectangleProps;
            if (other != null) {
                _x = other._x;
                _y = other._y;
                _width = other._width;
                _height = other._height;
            }
        }
        /// <summary>
        /// Each setter checks the new value's length kind before storing it, so an invalid kind
        /// leaves the old value in place.
        /// </summary>
        public Unit X {
            get {
                return _x;
            }
            set {
                CheckCoord(value.AsUnit, s_PossibleLengthTypes);
                _x = value;
            }
        }
        public Unit Y {
            get {
                return _y;
            }
            set {
                CheckCoord(value.AsUnit, s_PossibleLengthTypes);
                _y = value;
            }
        }
        public Unit Width {
            get {
                return _width;
            }
            set {
                CheckCoord(value.AsUnit, s_PossibleLengthTypes);
                _width = value;
            }
        }
        public Unit Height {
            get {
                return _height;
            }
            set {
                CheckCoord(value.AsUnit, s_PossibleLengthTypes);
                _height = value;
            }
        }
        /// <summary>
        /// X and Y default to Unit.Empty, the same value the line code uses for a near-edge
        /// coordinate.
        /// </summary>
        private static readonly Unit s_DefX = Unit.Empty;
        private static readonly Unit s_DefY = Unit.Empty;
        /// <summary>
        /// A width that refers to the object's SelfWidth, used as the default and written as the
        /// default during serialization.
        /// </summary>
        private static readonly Unit s_DefWidth = new Unit((LengthBase)LengthRef.Predefined.SelfWidth);
        private static readonly Unit s_DefHeight = new Unit((LengthBase)LengthRef.Predefined.SelfHeight);
        /// <summary>
        /// Protected so that subclasses can check extra coordinates against the same set: absolute,
        /// reference or expression.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected static System.Type[] s_PossibleLengthTypes = new System.Type[] { typeof(LengthAbs), typeof(LengthRef), typeof(LengthExp) };
    }
}
namespace C1.FenleVelClient {
    /// <summary>
    /// A rectangle shape whose geometry lives in RectangleProps, with optional pen, fill color or
    /// fill brush.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal class RenderRectangle : RenderShapeBase {
        /// <summary>
        /// The overloads without a document each pass null to the matching overload below.
        /// </summary>
        public RenderRectangle() : this((C1PrintDocument)null) {
        }
        public RenderRectangle(Unit width, Unit height) : this((C1PrintDocument)null, width, height) {
        }
        public RenderRectangle(Unit width, Unit height, LineDef shapeLine) : this((C1PrintDocument)null, width, height, shapeLine) {
        }
        public RenderRectangle(Unit width, Unit height, LineDef shapeLine, System.Drawing.Color shapeFillColor) : this((C1PrintDocument)null, width, height, shapeLine, shapeFillColor) {
        }
        public RenderRectangle(Unit width, Unit height, LineDef shapeLine, System.Drawing.Brush shapeFillBrush) : this((C1PrintDocument)null, width, height, shapeLine, shapeFillBrush) {
        }
        public RenderRectangle(Unit x, Unit y, Unit width, Unit height) : this((C1PrintDocument)null, x, y, width, height) {
        }
        public RenderRectangle(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine) : this((C1PrintDocument)null, x, y, width, height, shapeLine) {
        }
        public RenderRectangle(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, System.Drawing.Color shapeFillColor) : this((C1PrintDocument)null, x, y, width, height, shapeLine, shapeFillColor) {
        }
        public RenderRectangle(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, System.Drawing.Brush shapeFillBrush) : this((C1PrintDocument)null, x, y, width, height, shapeLine, shapeFillBrush) {
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderRectangle(C1PrintDocument document) : base(document) {
        }
        /// <summary>
        /// Width and height go through the RectangleProps setters, so they are validated against
        /// the allowed length kinds.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderRectangle(C1PrintDocument document, Unit width, Unit height) : this(document) {
            Rectangle.Width = width;
            Rectangle.Height = height;
        }
        /// <summary>
        /// Each style overload builds the geometry through the shorter constructor first and then
        /// adds a single style setting.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderRectangle(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine) : this(document, width, height) {
            this.Style.ShapeLine = shapeLine;
        }
        /// <summary>
        /// A fill color overload and a fill brush overload exist separately; each sets only its own
        /// style property.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderRectangle(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine, System.Drawing.Color shapeFillColor) : this(document, width, height, shapeLine) {
            this.Style.ShapeFillColor = shapeFillColor;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderRectangle(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine, System.Drawing.Brush shapeFillBrush) : this(document, width, height, shapeLine) {
            this.Style.ShapeFillBrush = shapeFillBrush;
        }
        /// <summary>
        /// Chains through the width and height overload, then sets X and Y. Width and Height are
        /// assigned a second time with the same values.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height) : this(document, width, height) {
            Rectangle.X = x;
            Rectangle.Y = y;
            Rectangle.Width = width;
            Rectangle.Height = height;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine) : this(document, x, y, width, height) {
            this.Style.ShapeLine = shapeLine;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, System.Drawing.Color shapeFillColor) : this(document, x, y, width, height, shapeLine) {
            this.Style.ShapeFillColor = shapeFillColor;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, System.Drawing.Brush shapeFillBrush) : this(document, x, y, width, height, shapeLine) {
            this.Style.ShapeFillBrush = shapeFillBrush;
        }
        /// <summary>
        /// Makes an empty rectangle tied to the same document, with no geometry or style copied.
        /// </summary>
        protected override RenderObject CreateSame() {
            return new RenderRectangle(Document);
        }
        /// <summary>
        /// RenderEllipse inherits this, so ellipses also use RectangleProps.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override ShapeProps CreateProps() {
            return new RectangleProps();
        }
        /// <summary>
        /// The cast succeeds only while Shape holds a RectangleProps or subclass, which is what
        /// CreateProps returns in this class and in RenderPie.
        /// </summary>
        public RectangleProps Rectangle {
            get {
                return (RectangleProps)Shape;
            }
        }
    }
}
namespace C1.FenleVelClient {
    /// <summary>
    /// An ellipse shape. Every constructor forwards to the RenderRectangle overload with the same
    /// parameters, and the geometry stays in RectangleProps.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal class RenderEllipse : RenderRectangle {
        /// <summary>
        /// The overloads without a document pass null to the overloads that take one, which then
        /// pass everything on to the base class.
        /// </summary>
        public RenderEllipse() : this((C1PrintDocument)null) {
        }
        public RenderEllipse(Unit width, Unit height) : this((C1PrintDocument)null, width, height) {
        }
        public RenderEllipse(Unit width, Unit height, LineDef shapeLine) : this((C1PrintDocument)null, width, height, shapeLine) {
        }
        public RenderEllipse(Unit width, Unit height, LineDef shapeLine, System.Drawing.Color shapeFillColor) : this((C1PrintDocument)null, width, height, shapeLine, shapeFillColor) {
        }
        public RenderEllipse(Unit width, Unit height, LineDef shapeLine, System.Drawing.Brush shapeFillBrush) : this((C1PrintDocument)null, width, height, shapeLine, shapeFillBrush) {
        }
        public RenderEllipse(Unit x, Unit y, Unit width, Unit height) : this((C1PrintDocument)null, x, y, width, height) {
        }
        public RenderEllipse(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine) : this((C1PrintDocument)null, x, y, width, height, shapeLine) {
        }
        public RenderEllipse(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, System.Drawing.Color shapeFillColor) : this((C1PrintDocument)null, x, y, width, height, shapeLine, shapeFillColor) {
        }
        public RenderEllipse(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, System.Drawing.Brush shapeFillBrush) : this((C1PrintDocument)null, x, y, width, height, shapeLine, shapeFillBrush) {
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderEllipse(C1PrintDocument document) : base(document) {
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderEllipse(C1PrintDocument document, Unit width, Unit height) : base(document, width, height) {
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderEllipse(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine) : base(document, width, height, shapeLine) {
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderEllipse(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine, System.Drawing.Color shapeFillColor) : base(document, width, height, shapeLine, shapeFillColor) {
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderEllipse(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine, System.Drawing.Brush shapeFillBrush) : base(document, width, height, shapeLine, shapeFillBrush) {
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderEllipse(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height) : base(document, x, y, width, height) {
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderEllipse(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine) : base(document, x, y, width, height, shapeLine) {
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderEllipse(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, System.Drawing.Color shapeFillColor) : base(document, x, y, width, height, shapeLine, shapeFillColor) {
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderEllipse(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, System.Drawing.Brush shapeFillBrush) : base(document, x, y, width, height, shapeLine, shapeFillBrush) {
        }
        /// <summary>
        /// Overridden so that copies stay RenderEllipse objects and not plain rectangles.
        /// </summary>
        protected override RenderObject CreateSame() {
            return new RenderEllipse(Document);
        }
        /// <summary>
        /// Another name for Rectangle. RenderPie casts it to reach the angle properties.
        /// </summary>
        public RectangleProps Ellipse {
            get {
                return Rectangle;
            }
        }
    }
}
namespace C1.FenleVelClient {
    /// <summary>
    /// A bounding rectangle plus a start angle and a sweep angle. The defaults, 0 and 360, describe
    /// a whole ellipse.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal class EllipsePartProps : RectangleProps {
        /// <summary>
        /// These defaults are used when serializing the angles and must match the DefaultValue
        /// attributes on the fields.
        /// </summary>
        internal const float c_DefStartAngle = 0F;
        internal const float c_DefSweepAngle = 360F;
        [System.Xml.Serialization.XmlAttribute("StartAngle")]
        [System.ComponentModel.DefaultValue(0F)]
        private float _startAngle;
        /// <summary>
        /// Ids 2001 and 2002 belong to this class. ArcProps starts at 3001.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int c_pidFirst = 2001;
        private const int c_pidStartAngle = 2001;
        private const int c_pidSweepAngle = 2002;
        /// <summary>
        /// Starts at 360 through the field initializer so that the default sweep covers the full
        /// turn.
        /// </summary>
        [System.ComponentModel.DefaultValue(360F)]
        [System.Xml.Serialization.XmlAttribute("SweepAngle")]
        private float _sweepAngle = 360F;
        public EllipsePartProps() {
        }
        /// <summary>
        /// The rectangle properties are written first, then the two angles with their defaults.
        /// </summary>
        internal override void NS_Serialize(C1.FenleVelClient.NativeSerialization.C1WriterBase writer) {
            base.NS_Serialize(writer);
            writer.WriteFloatProp(c_pidStartAngle, _startAngle, c_DefStartAngle);
            writer.WriteFloatProp(c_pidSweepAngle, _sweepAngle, c_DefSweepAngle);
        }
        /// <summary>
        /// The angle ids are read directly here; any other id goes to RectangleProps.
        /// </summary>
        internal override void NS_DeserializeProp(C1.FenleVelClient.NativeSerialization.C1ReaderBase reader) {
            switch (reader.PropId) {
                case c_pidStartAngle:
                    _startAngle = reader.ReadFloat();
                    return;
                case c_pidSweepAngle:
                    _sweepAngle = reader.ReadFloat();
                    return;
                default:
                    base.NS_DeserializeProp(reader);
                    return;
            }
        }
        /// <summary>
        /// The angles are copied only from another EllipsePartProps; otherwise only the rectangle
        /// and base state change.
        /// </summary>
        public override void AssignFrom(ShapeProps source) {
            base.AssignFrom(source);
            EllipsePartProps other = source as EllipsePartProps;
            if (other != null) {
                _startAngle = other._startAngle;
                _sweepAngle = other._sweepAngle;
            }
        }
        /// <summary>
        /// The angles are stored as given, without any range check or normalization.
        /// </summary>
        public float StartAngle {
            get {
                return _startAngle;
            }
            set {
                _startAngle = value;
            }
        }
        public float SweepAngle {
            get {
                return _sweepAngle;
            }
            set {
                _sweepAngle = value;
            }
        }
    }
}
namespace C1.FenleVelClient {
    /// <summary>
    /// A pie shape: an ellipse whose props also carry start and sweep angles.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal class RenderPie : RenderEllipse {
        public RenderPie() : this((C1PrintDocument)null) {
        }
        public RenderPie(Unit width, Unit height, float startAngle, float sweepAngle) : this((C1PrintDocument)null, width, height, startAngle, sweepAngle) {
        }
        public RenderPie(Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine) : this((C1PrintDocument)null, width, height, startAngle, sweepAngle, shapeLine) {
        }
        public RenderPie(Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, System.Drawing.Color shapeFillColor) : this((C1PrintDocument)null, width, height, startAngle, sweepAngle, shapeLine, shapeFillColor) {
        }
        public RenderPie(Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, System.Drawing.Brush shapeFillBrush) : this((C1PrintDocument)null, width, height, startAngle, sweepAngle, shapeLine, shapeFillBrush) {
        }
        public RenderPie(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle) : this((C1PrintDocument)null, x, y, width, height, startAngle, sweepAngle) {
        }
        public RenderPie(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine) : this((C1PrintDocument)null, x, y, width, height, startAngle, sweepAngle, shapeLine) {
        }
        public RenderPie(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, System.Drawing.Color shapeFillColor) : this((C1PrintDocument)null, x, y, width, height, startAngle, sweepAngle, shapeLine, shapeFillColor) {
        }
        public RenderPie(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, System.Drawing.Brush shapeFillBrush) : this((C1PrintDocument)null, x, y, width, height, startAngle, sweepAngle, shapeLine, shapeFillBrush) {
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderPie(C1PrintDocument document) : base(document) {
        }
        /// <summary>
        /// Each of these constructors builds the ellipse and its style through the base chain, then
        /// sets the angles through Pie.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderPie(C1PrintDocument document, Unit width, Unit height, float startAngle, float sweepAngle) : base(document, width, height) {
            Pie.StartAngle = startAngle;
            Pie.SweepAngle = sweepAngle;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderPie(C1PrintDocument document, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine) : base(document, width, height, shapeLine) {
            Pie.StartAngle = startAngle;
            Pie.SweepAngle = sweepAngle;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderPie(C1PrintDocument document, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, System.Drawing.Color shapeFillColor) : base(document, width, height, shapeLine, shapeFillColor) {
            Pie.StartAngle = startAngle;
            Pie.SweepAngle = sweepAngle;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderPie(C1PrintDocument document, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, System.Drawing.Brush shapeFillBrush) : base(document, width, height, shapeLine, shapeFillBrush) {
            Pie.StartAngle = startAngle;
            Pie.SweepAngle = sweepAngle;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderPie(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle) : base(document, x, y, width, height) {
            Pie.StartAngle = startAngle;
            Pie.SweepAngle = sweepAngle;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderPie(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine) : base(document, x, y, width, height, shapeLine) {
            Pie.StartAngle = startAngle;
            Pie.SweepAngle = sweepAngle;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderPie(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, System.Drawing.Color shapeFillColor) : base(document, x, y, width, height, shapeLine, shapeFillColor) {
            Pie.StartAngle = startAngle;
            Pie.SweepAngle = sweepAngle;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public RenderPie(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef shapeLine, System.Drawing.Brush shapeFillBrush) : base(document, x, y, width, height, shapeLine, shapeFillBrush) {
            Pie.StartAngle = startAngle;
            Pie.SweepAngle = sweepAngle;
        }
        protected override RenderObject CreateSame() {
            return new RenderPie(Document);
        }
        /// <summary>
        /// Replaces the RectangleProps inherited from RenderRectangle so that the Pie cast below
        /// succeeds.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override ShapeProps CreateProps() {
            return new EllipsePartProps();
        }
        /// <summary>
        /// Casts the Ellipse props to EllipsePartProps. This relies on CreateProps above.
        /// </summary>
        public EllipsePartProps Pie {
            get {
                return (EllipsePartProps)Ellipse;
            }
        }
    }
}
namespace C1.FenleVelClient {
    /// <summary>
    /// Pie-style angle geometry with an extra Closed flag, stored under its own id block.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal class ArcProps : EllipsePartProps {
        internal const bool c_DefClosed = false;
        [System.Xml.Serialization.XmlAttribute("Closed")]
        [System.ComponentModel.DefaultValue(false)]
        private bool _closed;
        /// <summary>
        /// Id 3001 sits above the 2001 to 2002 range of EllipsePartProps, so it does not collide
        /// along the chain.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int c_pidFirst = 3001;
        private const int c_pidClosed = 3001;
        public ArcProps() {
        }
        /// <summary>
        /// The inherited rectangle and angle properties are written first, then Closed with false
        /// as the default.
        /// </summary>
        internal override void NS_Serialize(C1.FenleVelClient.NativeSerialization.C1WriterBase writer) {
            base.NS_Serialize(writer);
            writer.WriteBoolProp(c_pidClosed, _closed, c_DefClosed);
        }
        internal override void NS_DeserializeProp(C1.FenleVelClient.NativeSerialization.C1ReaderBase reader) {
            int propId = reader.PropId;
            if (propId == c_pidClosed) {
                _closed = reader.ReadBool();
                return;
            }
            base.NS_DeserializeProp(reader);
        }
        /// <summary>
        /// Closed is copied only from another ArcProps, after all inherited state has been copied.
        /// </summary>
        public override void AssignFrom(ShapeProps source) {
            base.AssignFrom(source);
            ArcProps other = source as ArcProps;
            if (other != null) {
                _closed = other._closed;
            }
        }
        /// <summary>
        /// Stored as given; the code here only serializes and copies it.
        /// </summary>
        public bool Closed {
            get {
                return _closed;
            }
            set {
                _closed = value;
            }
        }
    }
}
