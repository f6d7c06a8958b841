// Written for this build from its callers (PdfTextNote, PdfSquareNote, PdfCircleNote of TorveRexDocument.NoteAnnotations.cs
// and PdfAnnot): the base of the notes drawn in a rectangle, with their fill color, and the line note PdfAnnot gives
// its end points to. No part holds them in this naming.
using System.Drawing;

namespace C1.TorveRex
{
    /// <summary>
    /// Specifies the base class for notes drawn in a rectangle.
    /// </summary>
    public abstract class PdfRectNote : PdfNoteBase
    {
        internal Color _fillColor = Color.Transparent;

        /// <summary>
        /// Gets or sets the color the rectangle is filled with (transparent: not filled).
        /// </summary>
        public Color FillColor
        {
            get { return _fillColor; }
            set { _fillColor = value; }
        }
    }

    /// <summary>
    /// Specifies the base class for notes drawn as a line.
    /// </summary>
    public abstract class PdfLineNote : PdfNoteBase
    {
        internal PointF _begin;
        internal PointF _end;

        /// <summary>
        /// Gets or sets the start of the line, in page coordinates.
        /// </summary>
        public PointF Begin
        {
            get { return _begin; }
            set { _begin = value; }
        }

        /// <summary>
        /// Gets or sets the end of the line, in page coordinates.
        /// </summary>
        public PointF End
        {
            get { return _end; }
            set { _end = value; }
        }
    }
}
