/*
 * Eight text-box shape classes that differ from one another only in the ShapeType value they
 * report. Each has four constructors that end in the container overload. That overload passes the
 * container to the internal TextBoxShape(IShapeContainer) constructor, then stores the two points
 * as StartPoint and EndPoint. No constructor here reads text, measures a size, sets a Rectangle or
 * assigns the text margins, so those keep what the internal base constructor leaves. Every class
 * reports AnchorType.Default.
 */
namespace C1.ElbeLio.Canvas
{
    /// <summary>
    /// Reports ShapeType.TextCurveUp. Its margins start at 0 and TextFlow at the enum's zero value,
    /// because the 4500/2340 margins and the LeftToRight flow are assigned only by TextBoxShape's
    /// public text constructor.
    /// </summary>
    public class TextCurveUpShape : TextBoxShape
    {
        public TextCurveUpShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextCurveUpShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextCurveUpShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextCurveUpShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextCurveUp;
            }
        }

        /// <summary>
        /// This override returns the same value TextBoxShape does, so changing the base's
        /// AnchorType would not change this class.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextCurveDown and is otherwise built exactly like TextCurveUpShape.
    /// </summary>
    public class TextCurveDownShape : TextBoxShape
    {
        public TextCurveDownShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextCurveDownShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextCurveDownShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextCurveDownShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextCurveDown;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextCascadeUp. None of its constructors takes text or a size.
    /// </summary>
    public class TextCascadeUpShape : TextBoxShape
    {
        public TextCascadeUpShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextCascadeUpShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextCascadeUpShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextCascadeUpShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextCascadeUp;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextCascadeDown, with the same two-point construction as the other classes
    /// here.
    /// </summary>
    public class TextCascadeDownShape : TextBoxShape
    {
        public TextCascadeDownShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextCascadeDownShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextCascadeDownShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextCascadeDownShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextCascadeDown;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// TextWave1Shape to TextWave4Shape share one construction path and differ only in the numbered
    /// ShapeType each reports; this one reports TextWave1.
    /// </summary>
    public class TextWave1Shape : TextBoxShape
    {
        public TextWave1Shape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextWave1Shape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextWave1Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextWave1Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextWave1;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextWave2.
    /// </summary>
    public class TextWave2Shape : TextBoxShape
    {
        public TextWave2Shape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextWave2Shape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextWave2Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextWave2Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextWave2;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextWave3.
    /// </summary>
    public class TextWave3Shape : TextBoxShape
    {
        public TextWave3Shape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextWave3Shape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextWave3Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextWave3Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextWave3;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextWave4, the last of the numbered wave variants.
    /// </summary>
    public class TextWave4Shape : TextBoxShape
    {
        public TextWave4Shape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextWave4Shape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextWave4Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextWave4Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextWave4;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }
}
