/*
 * Builds per-page hyperlink and anchor lists by replaying a page metafile through GDI+
 * EnumerateMetafile and reacting to marker comment records. HyperlinkCollection works as a small
 * state machine: a HyperlinkBegin or HyperlinkAnchor comment opens a pending link, and that link
 * is added once it has an area. The area comes either from the rectangle carried in the comment or
 * from the bounds of the drawing records that follow it. AnchorCollection does the same for named
 * anchors, but it is kept across pages and tags each anchor with its page index, shifting those
 * indexes when pages are inserted or removed. Hyperlink collections round-trip through XML so
 * stored page states can rebuild them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Reflection;
using System.Runtime.CompilerServices;

using Interop.Win32;
using C1.Util;
using C1.Util.Licensing;
using C1.C1PrintDocument;
using C1.C1PrintDocument.Util;
using C1.Util.Win;
using C1.Util.Xml.Serialization;

namespace C1.Win.C1PrintPreview
{
	/// <summary>
	/// Hyperlink found in a page metafile
	/// </summary>
	internal class EmfHyperlinkItem : C1.C1PrintDocument.C1EmfHyperlink
	{
		/// <summary>
		/// Back-pointer to the owning collection; Page is derived from it, and Deserialize
		/// re-establishes it after loading.
		/// </summary>
		private HyperlinkCollection _collection = null;

		#region Local function
		/// <summary>
		/// Asks the provider to fill an empty rectangle with its bounds, then adds that rectangle
		/// to the link's area.
		/// </summary>
		internal void AddBounds(BoundsProvider provider)
		{
			Rectangle rect = Rectangle.Empty;
			provider.GetBounds(ref rect);
			AddRect(rect);
		}
		#endregion
		#region ctotr
		/// <summary>
		/// Creates a new hyperlink item 
		/// without any Target explicitly.
		/// </summary>
		public EmfHyperlinkItem()
			: base()
		{
		}

		/// <summary>
		/// Creates a new hyperlink item 
		/// with specific AnchorName explicitly.
		/// </summary>
		/// <param name="anchorName">Anchor name.</param>
		public EmfHyperlinkItem(string anchorName)
			: base(anchorName)
		{
		}

		/// <summary>
		/// Creates a new hyperlink item 
		/// with specific C1LinkTarget object.
		/// </summary>
		/// <param name="linkTarget">An object derived from C1.C1PrintDocument.C1LinkTarget.</param>
		public EmfHyperlinkItem(C1.C1PrintDocument.C1LinkTarget linkTarget)
			: base(linkTarget)
		{
		}
		#endregion

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public HyperlinkCollection Collection
		{
			get { return _collection; }
			set { _collection = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PreviewPage Page
		{
			// An item not yet attached to a collection has no page.
			get
			{
				if (_collection == null)
					return null;
				return _collection.Page;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Rectangle Area
		{
			get { return base.InternalArea; }
			set { base.InternalArea = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[CollectionElementType(typeof(Rectangle))]
		public ArrayList Rectangles
		{
			// Rectangles exposes the base class's internal rectangle list, declared as holding
			// Rectangle elements.
			get { return base.InternalRectangles; }
			set { base.InternalRectangles = value; }
		}
	}

	/// <summary>
	/// Hyperlinks per page
	/// </summary>
	internal class HyperlinkCollection : CollectionBase
	{
		#region Page store
		/// <summary>
		/// Set only by the metafile constructor or the Page setter; the parameterless constructor
		/// leaves it null.
		/// </summary>
		PreviewPage _storePage = null;
		#endregion
		#region Utilities
		// returns null if sLink is not the hyperlink record
		private EmfHyperlinkItem GetHyperlinkFromString(string sLink)
		{
			// Only comment text starting with "%PDFLink|" is a link record. The field after the
			// first '|' is the target: one starting with '#' becomes an anchor-name link, and
			// anything else becomes a file target. For example, "%PDFLink|#top" yields an item
			// with anchor name "#top".
			if (!sLink.StartsWith("%PDFLink|"))
				return null;
			string s = sLink;
			string[] items = s.Split('|');
			if (items.Length < 1)
				return null;

			if (items[1].StartsWith("#"))
				return new EmfHyperlinkItem(items[1]);

			return new EmfHyperlinkItem(new C1.C1PrintDocument.C1LinkTargetFile(items[1]));
		}

		/// <summary>
		/// The currently processed record is a hyperlink anchor record.
		/// The record may contain name or the hyperlink target.		
		/// </summary>
		/// <returns></returns>
		private EmfHyperlinkItem GetAnchorFromString(string sAnchor)
		{
			// An anchor comment carries a serialized EmfHyperlinkItem, so it is rebuilt directly
			// by the XML serializer.
			C1.Util.Xml.Serialization.Serializer _xmlizer = new Serializer();

			return (EmfHyperlinkItem)_xmlizer.Deserialize(sAnchor, typeof(EmfHyperlinkItem));
		}

		/// <summary>
		/// Part of EnumerateMetafileProc function
		/// </summary>
		private unsafe bool ParseHyperlinksCallback(EmfPlusRecordType recordType,
		   int flags, int recordDataSize, IntPtr data, PlayRecordCallback callbackData)
		{
			// Called once per metafile record during Build; it always returns true, so enumeration
			// runs over every record. Pending link state lives in _curLink, _curRegionEmpty and
			// _state between calls.
			C1.C1PrintDocument.CommentRecordTypeEnum type;
			string uri;
			Rectangle rect;
			if (recordType == EmfPlusRecordType.EmfGdiComment || recordType == EmfPlusRecordType.Comment)
			{
				if (C1.C1PrintDocument.EmfHyperlinksAndAnchorsHelper.ParseCommentRecord(data, recordDataSize,
					recordType, out type, out uri, out rect))
				{
					switch (type)
					{
						case CommentRecordTypeEnum.HyperlinkBegin:
							// _curRegionEmpty becomes true when the comment itself supplied a
							// non-empty rectangle.
							_curRegionEmpty = rect != Rectangle.Empty;
							_curLink = GetHyperlinkFromString(uri);
							if (_curLink == null)
								break;
							// With a rectangle in the comment, the link is complete and added at
							// once. Otherwise the state becomes Hyperlink, and the next text or
							// drawing record with bounds supplies its area.
							if (_curRegionEmpty)
							{
								_curLink.AddRect(rect);
								_curLink.Collection = this;
								AddLink(_curLink);
								this._curLink = null;
							}
							else
								_state = LinkState.Hyperlink;// we'll create region for next record data
							break;

						// An anchor-type link stays open (state Anchor) until HyperlinkEnd. When
						// the comment had no rectangle, it gathers rectangles from every following
						// record with bounds.
						case CommentRecordTypeEnum.HyperlinkAnchor:
							_curRegionEmpty = rect != Rectangle.Empty;
							_curLink = GetAnchorFromString(uri);
							if (_curLink == null)
								break;
							if (_curRegionEmpty)
								_curLink.AddRect(rect);
							_state = LinkState.Anchor;
							break;

						case CommentRecordTypeEnum.HyperlinkEnd:
							// A link is kept only if it gained some region; either way, all
							// pending state is reset.
							if (_curLink != null && !_curLink.RegionEmpty)
							{
								_curLink.Collection = this;
								AddLink(_curLink);
							}
							_state = LinkState.Idle;
							_curRegionEmpty = false;
							_curLink = null;
							break;
					}

				}  // else - skip unknown private records
			}
			else if (recordType == EmfPlusRecordType.EmfExtTextOutW)
			{
				if (_state != LinkState.Idle)
				{
					if (!_curRegionEmpty)
					{
						// The record data is read as a ContextSubRecord, whose Handle provides the
						// text bounds; this happens only when the comment gave no rectangle.
						ContextSubRecord* record = (ContextSubRecord*)data.ToPointer();
						_curLink.AddBounds(record->Handle);
					}
					// A Hyperlink closes after its first text run, while an Anchor keeps
					// collecting until HyperlinkEnd.
					if (_state == LinkState.Hyperlink)
					{
						if (!_curLink.RegionEmpty)
						{
							_curLink.Collection = this;
							AddLink(_curLink);
						}
						_state = LinkState.Idle;
						_curRegionEmpty = false;
						this._curLink = null;
					}
				}
			}
			else if (_state != LinkState.Idle && !_curRegionEmpty)
			{
				Rectangle rec = Rectangle.Empty;
				if (C1.C1PrintDocument.EmfHyperlinksAndAnchorsHelper.GetEmfRecordRect(recordType, data, ref rec))
				{
					_curLink.AddRect(rec);
					if (_state == LinkState.Hyperlink)
					{
						_curLink.Collection = this;
						AddLink(_curLink);
						_state = LinkState.Idle;
						this._curLink = null;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Parse state shared between successive callback invocations within one Build.
		/// </summary>
		private EmfHyperlinkItem _curLink;
		private bool _curRegionEmpty = false;
		#endregion

		public HyperlinkCollection()
			: base()
		{
		}

		/// <summary>
		/// Parses the metafile immediately, using an internal 1x1 bitmap as the drawing surface.
		/// </summary>
		public HyperlinkCollection(PreviewPage previewPage, Metafile metafile)
		{
			_storePage = previewPage;
			Build(null, metafile);
		}

		LinkState _state = LinkState.Idle;
		private bool _inParse = false;
		private Metafile _metafile = null;
		
		/// <summary>
		/// The _inParse flag makes a nested Build call return without doing anything. The list is
		/// cleared first, so each Build replaces the previous links. When no Graphics is passed, a
		/// 1x1 bitmap supplies one for enumeration, and both are disposed afterwards.
		/// </summary>
		public void Build(Graphics ctxGraphics, Metafile mf)
		{
			if (_inParse)
				return;
			_inParse = true;
			this.InnerList.Clear();
			try
			{
				Graphics graphics;
				Bitmap bmp = null;
				if (ctxGraphics == null)
				{
					bmp = new Bitmap(1, 1);
					graphics = Graphics.FromImage(bmp);
				}
				else
				{
					graphics = ctxGraphics;
				}
				_metafile = mf;
				try
				{
					graphics.EnumerateMetafile(mf, PointF.Empty, new Graphics.EnumerateMetafileProc(ParseHyperlinksCallback));
				}
				finally
				{
					if (ctxGraphics == null)
					{
						graphics.Dispose();
						bmp.Dispose();
					}
				}
			}
			finally
			{
				_inParse = false;
			}
		}

		public void AddLink(EmfHyperlinkItem hl)
		{
			this.InnerList.Add(hl);
		}

		/// <summary>
		/// Returns the first link, in insertion order, whose area contains the point, or null if
		/// none does.
		/// </summary>
		public EmfHyperlinkItem LinkAt(Point pt)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i].ContainsPoint(pt))
					return this[i];
			}
			return null;
		}

		public string Serialize()
		{
			C1.Util.Xml.Serialization.Serializer _xmlizer = new Serializer();
			// CollectionBase.InnerList is protected, so it is fetched by reflection and handed to
			// the serializer with the collection.
			PropertyInfo info = typeof(HyperlinkCollection).GetProperty("InnerList",
				BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetProperty);
			return _xmlizer.Serialize(this, info, (System.Xml.Serialization.XmlSerializerNamespaces)null);
		}

		/// <summary>
		/// Any exception, or a result that is not a HyperlinkCollection, yields null. Otherwise
		/// each item's Collection back-pointer is restored, which Page lookups need.
		/// </summary>
		public static HyperlinkCollection Deserialize(string sHL)
		{
			try
			{
				C1.Util.Xml.Serialization.Serializer _xmlizer = new Serializer();

				HyperlinkCollection hl = _xmlizer.Deserialize(sHL, typeof(HyperlinkCollection), typeof(EmfHyperlinkItem)) as HyperlinkCollection;
				if (hl != null)
				{
					for (int i = 0; i < hl.Count; i++)
						hl[i].Collection = hl;
				}
				return hl;
			}
			catch
			{
				return null;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public EmfHyperlinkItem this[int index]
		{
			get
			{
				return (EmfHyperlinkItem)this.InnerList[index];
			}
		}
		#region Data
		#region HyperlinkCollection.Page
		/// <summary>
		/// Gets storage page
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PreviewPage Page
		{
			get { return _storePage; }
			set { _storePage = value; }
		}
		#endregion
		#endregion
	}

	#region EmfAnchorItem
	/// <summary>
	/// Anchor tagged with the index of the page it was found on.
	/// </summary>
	internal class EmfAnchorItem : C1.C1PrintDocument.C1EmfAnchor
	{
		internal EmfAnchorItem()
			: base()
		{ }
		#region EmfAnchorItem.Index
		/// <summary>
		/// -1 until Build assigns the page being parsed; shifted by Build and RemovePage.
		/// </summary>
		int _pIndex = -1;
		/// <summary>
		/// Gets index of the anchor page
		/// </summary>
		public int Index
		{
			get { return _pIndex; }
			set { _pIndex = value; }
		}
		#endregion
	}
	#endregion
	#region AnchorCollection
	/// <summary>
	/// Anchors per page
	/// </summary>
	internal class AnchorCollection : CollectionBase
	{
		/// <summary>
		/// Unlike HyperlinkCollection, Build never clears this list; it accumulates anchors for all
		/// pages.
		/// </summary>
		public AnchorCollection()
			: base()
		{
		}
		private bool _inParse = false;
		private EmfAnchorItem _curAnchor;

		public void AddAnchor(EmfAnchorItem anchor)
		{
			this.InnerList.Add(anchor);
		}

		private EmfAnchorItem GetAnchorFromString(string sAnchor)
		{
			// The prefix "%PDFName|" is nine characters long, so Substring(9) keeps only the name;
			// for example, "%PDFName|chap1" gives "chap1". The anchor takes the page index of the
			// current Build.
			if (!sAnchor.StartsWith("%PDFName|"))
				return null;
			EmfAnchorItem anchor = new EmfAnchorItem();
			anchor.Name = sAnchor.Substring(9);
			anchor.Index = _curIndex;
			return anchor;
		}
		/// <summary>
		/// Part of EnumerateMetafileProc function
		/// </summary>
		private bool ParseHyperlinksCallback(EmfPlusRecordType recordType, int flags, int recordDataSize, IntPtr data, PlayRecordCallback callbackData)
		{
			C1.C1PrintDocument.CommentRecordTypeEnum type;
			string uri;
			Rectangle rect;
			if (recordType == EmfPlusRecordType.EmfGdiComment || recordType == EmfPlusRecordType.Comment)
			{
				if (C1.C1PrintDocument.EmfHyperlinksAndAnchorsHelper.ParseCommentRecord(data, recordDataSize, recordType, out type, out uri, out rect))
				{
					switch (type)
					{
						case CommentRecordTypeEnum.AnchorName:
							_curAnchor = GetAnchorFromString(uri);
							if (_curAnchor == null)
								break;
							// An anchor whose comment carries a rectangle is added at once.
							// Otherwise it stays pending in _curAnchor for a later record that has
							// bounds.
							if (rect != Rectangle.Empty)
							{
								_curAnchor.Bounds = rect;
								AddAnchor(_curAnchor);
								this._curAnchor = null;
							}
							break;

						default:
							// Any other comment, or one that cannot be parsed, drops the pending
							// anchor.
							this._curAnchor = null;
							break;
					}
				}
				else
					this._curAnchor = null;
			}
			else if (_curAnchor != null)
			{
				Rectangle rec = Rectangle.Empty;
				// _curAnchor is not cleared here, so each later record with bounds overwrites
				// Bounds and the last one wins. The Contains check keeps the anchor from being
				// added more than once.
				if (C1.C1PrintDocument.EmfHyperlinksAndAnchorsHelper.GetEmfRecordRect(recordType, data, ref rec))
				{
					_curAnchor.Bounds = rec;
					if (!InnerList.Contains(_curAnchor))
						AddAnchor(_curAnchor);
				}
			}
			return true;
		}

		/// <summary>
		/// Treats the metafile as a page inserted at pageIndex. Anchors already at or after that
		/// index move up by one before parsing; for example, anchors on pages 0 and 2 become 0 and
		/// 3 when Build runs with pageIndex 1.
		/// </summary>
		public void Build(Graphics ctxGraphics, int pageIndex, Metafile mf)
		{
			if (_inParse)
				return;
			_inParse = true;
			try
			{
				Graphics graphics;
				Bitmap bmp = null;
				if (ctxGraphics == null)
				{
					bmp = new Bitmap(1, 1);
					graphics = Graphics.FromImage(bmp);
				}
				else
				{
					graphics = ctxGraphics;
				}
				_curIndex = pageIndex;
				try
				{
					for (int j = 0; j < Count; j++)
					{
						if (this[j].Index >= pageIndex)
							this[j].Index++;
					}
					graphics.EnumerateMetafile(mf, PointF.Empty, new Graphics.EnumerateMetafileProc(ParseHyperlinksCallback));
				}
				finally
				{
					if (ctxGraphics == null)
					{
						graphics.Dispose();
						bmp.Dispose();
					}
				}
			}
			finally
			{
				_inParse = false;
				// Clearing the pending anchor keeps it from carrying over into the next page's
				// parse.
				_curAnchor = null;
			}
		}

		/// <summary>
		/// Drops the removed page's anchors and shifts later ones down; for example, anchors on
		/// pages 0, 2 and 3 become 0 and 2 after RemovePage(2). The index advances only when
		/// nothing was removed.
		/// </summary>
		public void RemovePage(int pageIndex)
		{
			int i = 0;
			while (i < InnerList.Count)
			{
				if (this[i].Index == pageIndex)
					InnerList.RemoveAt(i);
				else
				{
					if (this[i].Index > pageIndex)
						this[i].Index--;
					i++;
				}
			}
		}
		int _curIndex = -1;
		/// <summary>
		/// Linear search that returns the first anchor with an exactly matching name, or null.
		/// </summary>
		public EmfAnchorItem FindByName(string name)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i].Name == name)
					return this[i];
			}
			return null;
		}

		public EmfAnchorItem this[int index]
		{
			get
			{
				return (EmfAnchorItem)this.InnerList[index];
			}
		}
	}
	#endregion


}
