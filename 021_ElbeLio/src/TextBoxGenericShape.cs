/*
 * An internal text-box variant declared outside any namespace. It is built from two points like
 * the shaped text boxes and reports ShapeType.TextButtonPour with default anchoring.
 */
using System.Drawing;

internal class TextBoxGenericShape : C1.ElbeLio.Canvas.TextBoxShape
{
    public TextBoxGenericShape()
        : this((C1.ElbeLio.Canvas.IShapeContainer)null, 0, 0, -1, -1)
    {
    }

    public TextBoxGenericShape(Point pt1, Point pt2)
        : this((C1.ElbeLio.Canvas.IShapeContainer)null, pt1.X, pt1.Y, pt2.X, pt2.Y)
    {
    }

    public TextBoxGenericShape(int x1, int y1, int x2, int y2)
        : this((C1.ElbeLio.Canvas.IShapeContainer)null, x1, y1, x2, y2)
    {
    }

    public TextBoxGenericShape(C1.ElbeLio.Canvas.IShapeContainer container, int x1, int y1, int x2, int y2)
        : base(container)
    {
        this.StartPoint = new System.Drawing.Point(x1, y1);
        this.EndPoint = new System.Drawing.Point(x2, y2);
    }

    internal override C1.ElbeLio.Canvas.ShapeType ShapeType
    {
        get
        {
            return C1.ElbeLio.Canvas.ShapeType.TextButtonPour;
        }
    }

    internal override C1.ElbeLio.Canvas.AnchorType AnchorType
    {
        get
        {
            return C1.ElbeLio.Canvas.AnchorType.Default;
        }
    }
}
