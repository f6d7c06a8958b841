/*
 * Collects document bookmarks without repeats, then writes them as a PDF outline. Two bookmarks
 * count as repeats when they share page, text, level and Y rounded to 4-unit steps. Write keeps
 * only bookmarks that are on a page, links each one to a parent, sorts them and writes one outline
 * object. That object's references assume the bookmark objects get the next object numbers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.WPF.Pdf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class PdfBookmarkCollection : List<PdfBookmark>
	{
		Dictionary<string, int> _cache;
		internal int _objID;
		internal TorveRexDocumentBase _doc;
		internal PdfBookmarkCollection _valid;

		internal PdfBookmarkCollection(TorveRexDocumentBase doc)
		{
			_cache = new Dictionary<string, int>();
			_doc = doc;
		}

		new public void Add(PdfBookmark bookmark)
		{
			// For example, Y=10 gives 2.5, which Math.Round makes 2, and Y=14 gives 3.5, which
			// becomes 4.
			string key = string.Format("{0}{1}{2}{3}", bookmark.PageIndex, bookmark.Text, bookmark.Level, Math.Round( bookmark.Y / 4d ));
			if (_cache.ContainsKey(key) == false)
			{
				_cache.Add( key, Count);
				base.Add (bookmark);
			}
		}


		public PdfBookmark GetBy(string text, int page, int level, double y)
		{
			string key = string.Format("{0}{1}{2}{3}", page, text, level, Math.Round( y / 4d ));
			if (_cache.ContainsKey(key))
			{
				int i = _cache[key];
				if ( i >= 0 && i < Count)
					return this[i];
			}
			return null;
		}

		internal void Write()
		{
			// Only levels 0 to 11 get a parent link; a bookmark is parented to the last one seen
			// one level up.
			int maxLevels = 12;
			PdfBookmark[] parents = new PdfBookmark[maxLevels];
			// _valid is rebuilt on every call, and its Add drops repeats again.
			_valid = new PdfBookmarkCollection(_doc);
			foreach (PdfBookmark bm in this)
			{
				if (bm.PageIndex > -1)
				{
					if (bm.Level >= 0 && bm.Level < maxLevels) bm._parent = bm.Level > 0 ? parents[bm.Level - 1] : null;
					if (bm.Level < maxLevels) parents[bm.Level] = bm;
					this._valid.Add(bm);
				}
			}
			// With no bookmark on a page, no outline object is written and _objID stays unchanged.
			if (_valid.Count == 0) return;
			_valid.Sort();
			_objID = _doc.BeginObj("Outline object");
			_doc.BeginDict();
			_doc.AddDictEntry("Count", (long)_valid.Count);
			// /First and /Last point to _objID+1 and _objID+Count, so the bookmarks written below
			// must take those object numbers in order.
			_doc.Write("/First {0}", _doc.FmtReference(_objID + 1));
			_doc.Write("/Last {0}", _doc.FmtReference(_objID + _valid.Count));
			_doc.EndDict();
			_doc.EndObj();
			foreach (PdfBookmark bm in _valid)
				bm.Write(_doc);
		}
	}
}
