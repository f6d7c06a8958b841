/*
 * Holds a comment annotation with its state, contents, colour, times and note. Write emits it as a
 * PDF Text annotation dictionary with only Type, Subtype and Rect, and keeps the object number in
 * _objID.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using C1.Util;
using C1.C1Zip;

namespace C1.Silverlight.Pdf
{
    internal class PdfComment : PdfAnnotation
    {
        internal CommentState _state;
        internal DateTime _creation, _modified;
        internal Color _backColor;
        internal string _contents;
        internal PdfNoteBase _node;

        internal PdfComment(string contents, CommentState state, PdfNoteBase note, PdfPage page, Rect rc)
            : base(page, rc) {
            this._creation = this._modified = DateTime.Now;
            // The default background is opaque yellow: alpha 255, red 255, green 255, blue 0.
            this._backColor = Color.FromArgb(255, 255, 255, 0);
            this._contents = contents;
            this._state = state;
            this._node = note;
        }

        internal void Write(TorveRexDocumentBase doc) {
            _objID = doc.BeginObj("Comment annotation");
            doc.BeginDict();
            doc.AddDictEntry("Type", "/Annot");
            doc.AddDictEntry("Subtype", "/Text");
            doc.Write("/Rect [{0} {1} {2} {3}]\r\n", doc.FmtDouble(_rc.Left), doc.FmtDouble(_rc.Top), doc.FmtDouble(_rc.Right), doc.FmtDouble(_rc.Bottom));
            doc.EndDict();
            doc.EndObj();
        }
    }
}
