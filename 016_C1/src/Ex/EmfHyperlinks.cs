// The hyperlinks and anchors found in a page metafile (C1.C1PrintDocument.C1EmfHyperlink, C1EmfAnchor, their lists
// C1Hyperlinks and C1Anchors, and HyperlinkMode). No part declares them: written from their callers, the metafile
// readers EmfHyperlinksAndAnchorsHelper.cs and MetafileLinkEnumerator.cs (a link made from a "%PDFLink|" comment, to
// an anchor when its target starts with '#', else to a file; an anchor named by a "%PDFName|" comment; the rectangles
// of the records drawn while a link is open added to it; the links' and anchors' lists searched in order) and the
// preview's page hyperlinks (107's ClassPage.cs: the link's area and rectangles, a hit test by point).
using System.Collections;
using System.Drawing;

namespace C1.C1PrintDocument
{
	/// <summary>
	/// How the records that follow a link comment add to the link's area: not at all, the next text record only
	/// (Single), or every drawing record up to the link's end comment (Range).
	/// </summary>
	public enum HyperlinkMode
	{
		None,
		Single,
		Range,
	}

	/// <summary>A hyperlink read from a page metafile, with the rectangles it covers on the page.</summary>
	public class C1EmfHyperlink : C1Hyperlink
	{
		private ArrayList _rectangles = new ArrayList();
		private Rectangle _area = Rectangle.Empty;

		public C1EmfHyperlink()
		{
		}

		/// <summary>
		/// A link to the named anchor of the same document. The name may come as the link comment writes it, "#name":
		/// the '#' is the URL's mark (C1LinkTargetAnchor.URL adds it), not part of the anchor's name.
		/// </summary>
		public C1EmfHyperlink(string anchorName)
		{
			if (anchorName != null && anchorName.StartsWith("#"))
				anchorName = anchorName.Substring(1);
			LinkTarget = new C1LinkTargetAnchor(anchorName);
		}

		public C1EmfHyperlink(C1LinkTarget linkTarget)
		{
			LinkTarget = linkTarget;
		}

		/// <summary>The union of the link's rectangles (empty before any is added).</summary>
		public Rectangle InternalArea
		{
			get { return _area; }
			set { _area = value; }
		}

		/// <summary>The rectangles (Rectangle) that the link covers.</summary>
		public ArrayList InternalRectangles
		{
			get { return _rectangles; }
			set
			{
				_rectangles = value != null ? value : new ArrayList();
				_area = Rectangle.Empty;
				foreach (Rectangle r in _rectangles)
					_area = _area.IsEmpty ? r : Rectangle.Union(_area, r);
			}
		}

		/// <summary>Adds a rectangle to the link's area; an empty one adds nothing.</summary>
		public void AddRect(Rectangle rect)
		{
			if (rect.Width <= 0 || rect.Height <= 0)
				return;
			_rectangles.Add(rect);
			_area = _area.IsEmpty ? rect : Rectangle.Union(_area, rect);
		}

		/// <summary>
		/// Starts the link's rectangles afresh for the metafile now enumerated (its places are computed again).
		/// </summary>
		public void AttachMetafile()
		{
			_rectangles.Clear();
			_area = Rectangle.Empty;
		}

		/// <summary>True when the point is in one of the link's rectangles.</summary>
		public bool ContainsPoint(Point pt)
		{
			if (!_area.Contains(pt))
				return false;
			foreach (Rectangle r in _rectangles)
				if (r.Contains(pt))
					return true;
			return false;
		}
	}

	/// <summary>A named place (a link's target) read from a page metafile, with its bounds on the page.</summary>
	public class C1EmfAnchor
	{
		private string _name;
		private Rectangle _bounds = Rectangle.Empty;

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public Rectangle Bounds
		{
			get { return _bounds; }
			set { _bounds = value; }
		}

		/// <summary>Clears the bounds for the metafile now enumerated (they are computed again).</summary>
		public void AttachMetafile()
		{
			_bounds = Rectangle.Empty;
		}
	}

	/// <summary>The hyperlinks of a page, in the order their comments come in the metafile.</summary>
	public class C1Hyperlinks : CollectionBase
	{
		public int Add(C1Hyperlink hyperlink)
		{
			return InnerList.Add(hyperlink);
		}

		public C1Hyperlink this[int index]
		{
			get { return (C1Hyperlink)InnerList[index]; }
		}
	}

	/// <summary>The anchors of a page, in the order their comments come in the metafile.</summary>
	public class C1Anchors : CollectionBase
	{
		public int Add(C1EmfAnchor anchor)
		{
			return InnerList.Add(anchor);
		}

		public C1EmfAnchor this[int index]
		{
			get { return (C1EmfAnchor)InnerList[index]; }
		}

	}
}
