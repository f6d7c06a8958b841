/*
 * Defines an abstract annotation that keeps a rectangle, a page and a page index, and a text
 * comment subtype. The page index starts unset and is filled in by the collection's Resolve. The
 * comment writes itself as a dictionary object of subtype /Text.
 */
using System;
using Windows.Foundation;
using Windows.UI;

namespace C1.Xaml.Pdf
{
    internal abstract class PdfAnnotation
    {
        internal int _objID;
        internal Rect _rc;
        internal PdfPage _page;
        internal int _pageIndex;

        internal virtual void Prepare(TorveRexDocumentBase doc) { }

        internal PdfAnnotation(PdfPage page, Rect rc)
        {
            _rc = rc;
            _page = page;
            // -1 means no page index has been assigned yet.
            _pageIndex = -1;
        }
    }

    internal class PdfComment : PdfAnnotation
    {
        internal CommentState _state;
        internal DateTime _creation;
        internal DateTime _modified;
        internal Color _backColor;
        internal string _contents;
        internal PdfNoteBase _node;

        internal PdfComment(string contents, CommentState state, PdfNoteBase note, PdfPage page, Rect rc)
            : base(page, rc)
        {
            // Creation and modification times start equal, both taken from the local clock.
            _creation = _modified = DateTime.Now;
            // Opaque yellow: alpha 255, red 255, green 255, blue 0.
            _backColor = Color.FromArgb(255, 255, 255, 0);
            _contents = contents;
            _state = state;
            _node = note;
        }

        internal override void Prepare(TorveRexDocumentBase doc)
        {
        }

        internal void Write(TorveRexDocumentBase doc)
        {
            // The object number from BeginObj is stored in _objID. Calling Write again overwrites
            // it.
            _objID = doc.BeginObj("Comment annotation");
            doc.BeginDict();
            doc.AddDictEntry("Type", "/Annot");
            doc.AddDictEntry("Subtype", "/Text");
            // The rectangle goes out as left, top, right, bottom, each formatted by FmtDouble.
            doc.Write("/Rect [{0} {1} {2} {3}]\r\n", doc.FmtDouble(_rc.Left), doc.FmtDouble(_rc.Top), doc.FmtDouble(_rc.Right), doc.FmtDouble(_rc.Bottom));
            doc.EndDict();
            doc.EndObj();
        }
    }
}
