// What the canvas's Windows Forms shapes (368_C1ElbeLioCanvas, 021_ElbeLio) name and 362_C1XamlWord's files, built for
// both the UWP and the Windows Forms word library, do not hold: the base of the line shapes (LinedShape) and the GDI
// measure of a text on one line that 021's text box sizes itself by. The shape base (DrawingShape, FilledShape,
// IShapeContainer), ShapeType, AnchorType, ImageScaling, PictureViewType, RtfTextFlow and RtfParagraphContent, first
// written here, are built from 362's files (362's Canvas/DrawingShape.cs, Canvas/*.cs, RtfTextFlow.cs, Objects/RtfParagraphContent.cs).
using System.Drawing;

namespace C1.ElbeLio.Canvas
{
    /// <summary>
    /// The base of the shapes that are lines.
    /// </summary>
    public abstract class LinedShape : DrawingShape
    {
        internal LinedShape(IShapeContainer container)
            : base(container)
        {
        }
    }
}

namespace C1.ElbeLio
{
    partial class ElbeLioDocument
    {
        /// <summary>
        /// Measures a text on one line in points.
        /// </summary>
        internal static SizeF w(string text, Font font)
        {
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.PageUnit = GraphicsUnit.Point;
                return g.MeasureString(text, font, PointF.Empty, StringFormat.GenericTypographic);
            }
        }
    }
}

// the layout classes 368's Shapes.cs imports stand in no Windows Forms part; the namespace is declared for its using
namespace C1.ElbeLio.Layout
{
}
