// The hyperlinks and anchors found in a page metafile (C1.C1PrintDocument.C1EmfHyperlink, C1EmfAnchor, their lists
// C1Hyperlinks and C1Anchors, and HyperlinkMode). No part declares them: written from their callers, the metafile
// readers EmfHyperlinksAndAnchorsHelper.cs and MetafileLinkEnumerator.cs (a link made from a "%PDFLink|" comment, to
// an anchor when its target starts with '#', else to a file; an anchor named by a "%PDFName|" comment; the rectangles
// of the records drawn while a link is open added to it; the links' and anchors' lists searched in order) and the
// preview's page hyperlinks (107's ClassPage.cs: the link's area and rectangles, a hit test by point, a link with no
// area dropped). The comment records' kinds and their reader (CommentRecordTypeEnum, ParseCommentRecord, which both
// callers use under the names of their versions) follow the records HyperlinksHelper.cs writes through GdiComment: a
// 32-bit tag, 0x88880001 an anchor, 0x88880002 a link's start, 0x88880003 its end; after the first two the rectangle
// (left, top, right, bottom as int32), a count of UTF-16 characters and the text ("%PDFName|" and the anchor's name;
// the link in the serializer's XML form). GetEmfRecordRect reads the device bounds (RECTL rclBounds) that GDI's
// drawing records begin with. C1Anchor, a history item's anchor in 107's Backward.cs, is the named anchor that the
// metafile's C1EmfAnchor is.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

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

	/// <summary>
	/// The kinds of the comment records that mark links and anchors in a page metafile. The two names of each kind
	/// are those of the two versions that read them (the preview's pages, the metafile link enumerator); a link given
	/// as a "%PDFLink|" tag (HyperlinkBegin) has no writer in the parts, so no record is read as one.
	/// </summary>
	public enum CommentRecordTypeEnum
	{
		None,
		HyperlinkBegin,
		AnchorName,
		HyperlinkAnchor,
		HyperlinkEnd,
		TalleRenLink = HyperlinkBegin,
		TalleRenAnchor = AnchorName,
		BeldaTorLinkBegin = HyperlinkAnchor,
		BeldaTorLinkEnd = HyperlinkEnd,
	}

	public partial class EmfHyperlinksAndAnchorsHelper
	{
		private const uint AnchorTag = 0x88880001;
		private const uint LinkBeginTag = 0x88880002;
		private const uint LinkEndTag = 0x88880003;

		/// <summary>
		/// Reads a comment record's link or anchor mark. A GDI comment's data starts with its byte count; an EMF+
		/// comment's is the comment itself. False for a comment that is no such mark (or too short for one).
		/// </summary>
		public static bool ParseCommentRecord(IntPtr data, int dataSize, EmfPlusRecordType recordType,
			out CommentRecordTypeEnum commentType, out string dataStr, out Rectangle dataRect)
		{
			commentType = CommentRecordTypeEnum.None;
			dataStr = null;
			dataRect = Rectangle.Empty;
			if (data == IntPtr.Zero || dataSize < 4)
				return false;
			BinaryReader br = CreateBinaryReader(data, dataSize);
			if (recordType == EmfPlusRecordType.EmfGdiComment)
			{
				int count = br.ReadInt32();
				if (count < 4 || count > dataSize - 4)
					return false;
			}
			if (br.BaseStream.Length - br.BaseStream.Position < 4)
				return false;
			uint tag = br.ReadUInt32();
			if (tag == LinkEndTag)
			{
				commentType = CommentRecordTypeEnum.HyperlinkEnd;
				return true;
			}
			if (tag != AnchorTag && tag != LinkBeginTag)
				return false;
			if (br.BaseStream.Length - br.BaseStream.Position < 20)
				return false;
			int left = br.ReadInt32(), top = br.ReadInt32(), right = br.ReadInt32(), bottom = br.ReadInt32();
			long chars = br.ReadUInt32();
			if (chars * 2 > br.BaseStream.Length - br.BaseStream.Position)
				return false;
			dataRect = Rectangle.FromLTRB(left, top, right, bottom);
			dataStr = Encoding.Unicode.GetString(br.ReadBytes((int)chars * 2));
			commentType = tag == AnchorTag ? CommentRecordTypeEnum.AnchorName : CommentRecordTypeEnum.HyperlinkAnchor;
			return true;
		}

		/// <summary>
		/// The device bounds of a GDI drawing record (its leading RECTL, right and bottom inclusive). False for a
		/// record that has none (state, object and EMF+ records).
		/// </summary>
		public static bool GetEmfRecordRect(EmfPlusRecordType recordType, IntPtr data, ref Rectangle rect)
		{
			if (data == IntPtr.Zero)
				return false;
			switch (recordType)
			{
				case EmfPlusRecordType.EmfPolyBezier:
				case EmfPlusRecordType.EmfPolygon:
				case EmfPlusRecordType.EmfPolyline:
				case EmfPlusRecordType.EmfPolyBezierTo:
				case EmfPlusRecordType.EmfPolyLineTo:
				case EmfPlusRecordType.EmfPolyPolyline:
				case EmfPlusRecordType.EmfPolyPolygon:
				case EmfPlusRecordType.EmfPolyBezier16:
				case EmfPlusRecordType.EmfPolygon16:
				case EmfPlusRecordType.EmfPolyline16:
				case EmfPlusRecordType.EmfPolyBezierTo16:
				case EmfPlusRecordType.EmfPolylineTo16:
				case EmfPlusRecordType.EmfPolyPolyline16:
				case EmfPlusRecordType.EmfPolyPolygon16:
				case EmfPlusRecordType.EmfPolyDraw:
				case EmfPlusRecordType.EmfPolyDraw16:
				case EmfPlusRecordType.EmfExtTextOutA:
				case EmfPlusRecordType.EmfExtTextOutW:
				case EmfPlusRecordType.EmfPolyTextOutA:
				case EmfPlusRecordType.EmfPolyTextOutW:
				case EmfPlusRecordType.EmfBitBlt:
				case EmfPlusRecordType.EmfStretchBlt:
				case EmfPlusRecordType.EmfMaskBlt:
				case EmfPlusRecordType.EmfPlgBlt:
				case EmfPlusRecordType.EmfSetDIBitsToDevice:
				case EmfPlusRecordType.EmfStretchDIBits:
				case EmfPlusRecordType.EmfAlphaBlend:
				case EmfPlusRecordType.EmfTransparentBlt:
				case EmfPlusRecordType.EmfFillRgn:
				case EmfPlusRecordType.EmfFrameRgn:
				case EmfPlusRecordType.EmfInvertRgn:
				case EmfPlusRecordType.EmfPaintRgn:
				case EmfPlusRecordType.EmfFillPath:
				case EmfPlusRecordType.EmfStrokeAndFillPath:
				case EmfPlusRecordType.EmfStrokePath:
				case EmfPlusRecordType.EmfGradientFill:
					BinaryReader br = CreateBinaryReader(data, 16);
					int left = br.ReadInt32(), top = br.ReadInt32(), right = br.ReadInt32(), bottom = br.ReadInt32();
					rect = Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
					return true;
			}
			return false;
		}
	}

	/// <summary>A named place of a document that a link leads to.</summary>
	public class C1Anchor
	{
		private string _name;

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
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

		/// <summary>True while the link covers no rectangle.</summary>
		public bool RegionEmpty
		{
			get { return _rectangles.Count == 0; }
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
	public class C1EmfAnchor : C1Anchor
	{
		private Rectangle _bounds = Rectangle.Empty;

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
