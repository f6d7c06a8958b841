using System;

namespace C1.TorveRex
{
	/// <summary>
	/// Represents a bookmark in a PDF document.
	/// </summary>
	internal class PdfBookmark : IComparable
	{
		// object ID
		internal int _objID;

		// embedded page
		internal PdfPage _page;

		// Y position
		internal float _y;

		// properties
		internal string _text;
		internal int _level;

		// ordinal, used for sorting
		internal int _order;

		// counter used to assign ordinals
		static int _ctr;

		// ctor
		internal PdfBookmark(string text, int level, PdfPage page, float y)
		{
			_text = text;
			_level = level;
			_page = page;
			_y = y;
			// The counter is static, so ordinals rise across all documents and only serve to break
			// ties.
			_order = _ctr;
			_ctr++;
		}
		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}
		public int Level
		{
			get { return _level; }
			set { _level = value; }
		}
		public PdfPage Page
		{
			get { return _page; }
			set { _page = value; }
		}
		public int PageIndex
		{
			// Detached pages give -1, which sorts such bookmarks ahead of every page.
			get { return (_page != null && _page._doc != null) ? _page._doc.Pages.IndexOf(_page) : -1; }
		}
		public float Y
		{
			get { return _y; }
			set { _y = value; }
		}

		// implement IComparable
		int IComparable.CompareTo(object obj)
		{
			var b = (PdfBookmark)obj;

			// compare page index
			var cmp = PageIndex - b.PageIndex;

			// same page, sort by position
			if (cmp == 0)
			{
				// Higher Y sorts first. The difference is scaled by 1000 so gaps under one unit
				// still order: this at 700.5 against 700.2 gives -300. Gaps under 0.001 truncate
				// to zero and fall through to creation order.
				cmp = (int)((b.Y - Y) * 1000);
			}

			// same position, sort by ordinal
			if (cmp == 0)
			{
				cmp = _order - b._order;
			}

			// same ordinal, sort by level
			if (cmp == 0)
			{
				cmp = _level - b._level;
			}

			// done, return
			return cmp;
		}

		// writes the bookmark object
		internal void Write(TorveRexDocumentBase doc)
		{
			// begin bookmark object
			_objID = doc.BeginObj("Bookmark");
			doc.BeginDict();

			// write bookmark title
			doc.AddDictEntry("Title", _text, true);

			// write bookmark destination
			var pageObjID = _page._objID;
			doc.Write("/Dest [ {0} /XYZ null {1} null ]\r\n", doc.FmtReference(pageObjID), doc.FmtDouble(_y));

			// write bookmark relationships (parent, siblings, children)
			WriteInfo(doc, "Parent", BookmarkInfoEnum.Parent);
			WriteInfo(doc, "First", BookmarkInfoEnum.FirstChild);
			WriteInfo(doc, "Prev", BookmarkInfoEnum.Previous);
			WriteInfo(doc, "Next", BookmarkInfoEnum.Next);
			WriteInfo(doc, "Last", BookmarkInfoEnum.LastChild);
			WriteInfo(doc, "Count", BookmarkInfoEnum.ChildCount);

			// done
			doc.EndDict();
			doc.EndObj();
		}
		internal void WriteInfo(TorveRexDocumentBase doc, string name, BookmarkInfoEnum info)
		{
			var index = GetInfo(doc, info);
			// A negative result means no such relation, so the entry is omitted.
			if (index < 0)
				return;

			if (info == BookmarkInfoEnum.ChildCount)
			{
				// Count is written only when the entry has descendants.
				if (index > 0)
				{
					doc.AddDictEntry("Count", index);
				}
			}
			else
			{
				// Assumes bookmark objects are numbered consecutively right after the outline
				// root, in the order of _valid; with root 40, index 2 refers to object 43.
				var pos = index + doc._bookmarks._objID + 1;
				doc.AddDictEntry(name, doc.FmtReference(pos));
			}
		}
		internal int GetInfo(TorveRexDocumentBase doc, BookmarkInfoEnum info)
		{
			var bookmarks = doc._bookmarks._valid;
			int i;
			var index = bookmarks.IndexOf(this);
			switch (info)
			{
				// find parent (implicit): the first previous bookmark with level < mine
				case BookmarkInfoEnum.Parent:
					for (i = index - 1; i >= 0; i--)
					{
						if (bookmarks[i]._level < _level)
							return i;
					}
					return -1;

				// find first child: the next bookmark, if its level > mine
				case BookmarkInfoEnum.FirstChild:
					if (index < bookmarks.Count - 1 && bookmarks[index + 1]._level > _level)
						return index + 1;
					return -1;

				// find last child: the last next bookmark with the first child's level, before one with level <= mine
				case BookmarkInfoEnum.LastChild:
					int last = -1;
					for (i = index + 1; i < bookmarks.Count; i++)
					{
						if (bookmarks[i]._level <= _level)
							break;
						if (bookmarks[i]._level == bookmarks[index + 1]._level)
							last = i;
					}
					return last;

				// next sibling: the next bookmark with level == mine, abort if find one with lower level
				case BookmarkInfoEnum.Next:
					for (i = index + 1; i < bookmarks.Count; i++)
					{
						if (bookmarks[i]._level == _level)
							return i;
						if (bookmarks[i]._level < _level)
							return -1;
					}
					return -1;

				// previous sibling: the prev bookmark with level == mine, abort if find one with lower level
				case BookmarkInfoEnum.Previous:
					for (i = index - 1; i >= 0; i--)
					{
						if (bookmarks[i]._level == _level)
							return i;
						if (bookmarks[i]._level < _level)
							return -1;
					}
					return -1;

				// number of expanded children
				case BookmarkInfoEnum.ChildCount:
					// Counts every descendant, not only direct children: levels 1,2,3,2,1 give 3
					// for the first entry.
					for (i = index + 1; i < bookmarks.Count; i++)
					{
						if (bookmarks[i]._level <= _level)
							return i - index - 1;
					}
					return 0;
			}
			return -1;
		}
	}
}
