/*
 * Keeps a document's page annotations, links each one to the index of its page, and writes PDF
 * text-note annotations. Resolve takes each annotation's page and looks up its position in the
 * document's page list, storing -1 if the page is not there, then lets the annotation prepare
 * itself. PdfTargetCollection keeps only the first item added under each name and maps that name
 * to its list index for lookup. PdfComment writes an /Annot dictionary of subtype /Text with its
 * rectangle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.WPF.Pdf
{
	internal class PdfAnnotationCollection : List<PdfAnnotation>
	{
		TorveRexDocumentBase _doc;

		internal PdfAnnotationCollection(TorveRexDocumentBase doc)
		{
			_doc = doc;
		}

		internal void Resolve()
		{
			foreach (PdfAnnotation annot in this)
			{
				// Check membership first, so a page not in the document gets -1 instead of a
				// lookup result.
				if ( _doc.Pages.Contains(annot._page) )
					annot._pageIndex = _doc.Pages.IndexOf( annot._page );
				else
					annot._pageIndex = -1;
				// Prepare runs after the index is set, so it can read _pageIndex.
				annot.Prepare(_doc);
			}
		}
	}

	internal class PdfTargetCollection : PdfAnnotationCollection
	{
		Dictionary<string, int> _cache;

		internal PdfTargetCollection(TorveRexDocumentBase doc) : base(doc)
		{
			_cache = new Dictionary<string, int>();
		}

		new public void Add(PdfTarget item)
		{
			if ( _cache.ContainsKey( item._name ) == false )
			{
				// The stored index is the item's position once added, because Count is read before
				// base.Add.
				_cache.Add( item._name, Count );
				base.Add (item);
			}
		}

		internal PdfTarget GetByName(string name)
		{
			if (_cache.ContainsKey(name))
			{
				int i = _cache[name];
				// The index is checked against Count so that a missing entry returns null instead
				// of throwing.
				if ( i >= 0 && i < this.Count)
					return (PdfTarget)this[i];
			}
			return null;
		}

	}
	internal abstract class PdfAnnotation
	{
		internal int _objID;
		internal RectangleF _rc;
		internal PdfPage _page;
		internal int _pageIndex;

		internal PdfAnnotation(PdfPage page, RectangleF rc)
		{
			_rc = rc;
			_page = page;
			_pageIndex = -1;
		}
		internal abstract void Prepare(TorveRexDocumentBase doc);
	}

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
            // Opaque yellow, as alpha 255 with red and green at full and blue at zero.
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
            // BeginObj returns the object number, which is kept in _objID.
            this._objID = doc.BeginObj("Comment annotation");
            doc.BeginDict();
            doc.AddDictEntry("Type", "/Annot");
            doc.AddDictEntry("Subtype", "/Text");
            doc.Write("/Rect [{0} {1} {2} {3}]\r\n", doc.FmtDouble(this._rc.Left), doc.FmtDouble(this._rc.Top)
                  , doc.FmtDouble(this._rc.Right), doc.FmtDouble(this._rc.Bottom));
            doc.EndDict();
            doc.EndObj();
        }
    }

}
