/*
 * Writes a comment as a PDF /Text annotation object and records its number in _objID. Write puts
 * only Type, Subtype and Rect in the dictionary; the contents, state, color, dates and note stored
 * on the object are not written by it.
 */
using System;
using System.Drawing;

namespace C1.TorveRex
{
#pragma warning disable 1591

    // comment annotation
    internal class PdfComment : PdfAnnotation
    {
        internal CommentState _state;
        internal DateTime _creation;
        internal DateTime _modified;
        internal Color _backColor;
        internal string _contents;
        internal PdfNoteBase _node;

        internal PdfComment(string contents, CommentState state, PdfNoteBase note, PdfPage page, RectangleF rc)
            : base(page, rc)
        {
            _creation = _modified = DateTime.Now;
            // The background defaults to yellow, and both timestamps take construction time.
            _backColor = Color.Yellow;
            _contents = contents;
            _state = state;
            _node = note;
        }

        //------------------------------------------------------
        internal void Write(TorveRexDocumentBase doc)
        {
            // write object
            _objID = doc.BeginObj("Comment annotation");
            doc.BeginDict();

            // comment annotation
            doc.AddDictEntry("Type", "/Annot");
            doc.AddDictEntry("Subtype", "/Text");
            // Rect lists _rc's Left, Top, Right and Bottom in that order.
            doc.Write("/Rect [{0} {1} {2} {3}]\r\n", doc.FmtDouble(_rc.Left), doc.FmtDouble(_rc.Top), doc.FmtDouble(_rc.Right), doc.FmtDouble(_rc.Bottom));

            doc.EndDict();
            doc.EndObj();
        }
    }
}
