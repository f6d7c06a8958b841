// Written from the newer report engine's PDF export (155_C1's PdfExporter, PdfExportUtils and the report's PdfFilter,
// built as C1.TalleRen.4): the document members they name that 424's written TorveRexDocumentBase has
// not, over what it writes: the document information and security it saves, its outlines (a bookmark to a page at a
// height), named targets on a page and link annotations to them or to a URI, the viewer preferences in the catalog,
// text drawn on the current page, a page's metafile drawn from a source rectangle, and the reference device context
// whose resolution the metafile is drawn at.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using C1.Util;

namespace C1.TorveRex
{
	internal partial class TorveRexDocument
	{
		private readonly PdfViewerPreferences _viewerPreferences = new PdfViewerPreferences();
		private readonly Dictionary<string, PdfTarget> _targets = new Dictionary<string, PdfTarget>();
		private readonly List<PdfLinkTarget> _links = new List<PdfLinkTarget>();

		// the document information dictionary (/Info) the file is saved with
		internal DocumentInfo DocumentInfo
		{
			get { return _info; }
		}

		// the viewer preferences, page layout and page mode written into the catalog
		internal PdfViewerPreferences ViewerPreferences
		{
			get { return _viewerPreferences; }
		}

		// the outlines (cleared when a document's own outlines replace them)
		internal PdfBookmarkCollection Bookmarks
		{
			get { return _bookmarks; }
		}

		// whether a page metafile's EMF+ records are read (else its EMF records only)
		internal bool ParseEmfPlus { get; set; }

		// the device context a page metafile is drawn against; its resolution is the one the metafile is drawn at
		internal ReferenceDC RefDC { get; set; }

		// adds an outline entry at the level going to the page (by index) at top (points from the page's top)
		internal void AddBookmark(string text, int level, int pageIndex, float top)
		{
			if (pageIndex < 0 || pageIndex >= Pages.Count)
				throw new ArgumentOutOfRangeException("pageIndex");
			PdfPage page = Pages[pageIndex];
			_bookmarks.Add(new PdfBookmark(text, level, page, page._size.Height - top));
		}

		// names a place on the page (rc in points from the page's top left) that links ("#name") go to; a later
		// target of the same name replaces the earlier
		internal void AddTarget(string name, PdfPage page, RectangleF rc)
		{
			PdfTarget target = new PdfTarget(name, page, rc);
			_targets[target._name] = target;
		}

		// adds a link over rc (points from the current page's top left) to a URI, or to a target by "#name"
		internal void AddLink(string url, RectangleF rc)
		{
			if (string.IsNullOrEmpty(url))
				throw new ArgumentException("url");
			_links.Add(new PdfLinkTarget(url, CurrentPage, rc));
		}

		// draws the text in the font and brush's colour on the current page, its top left at pt (points from the
		// page's top left)
		internal void DrawString(string text, Font font, Brush brush, PointF pt)
		{
			if (string.IsNullOrEmpty(text))
				return;
			SetFont(font);
			Color color = brush is SolidBrush ? ((SolidBrush)brush).Color : Color.Black;
			FontFamily ff = font.FontFamily;
			float ascent = font.SizeInPoints * ff.GetCellAscent(font.Style) / ff.GetEmHeight(font.Style);
			PdfPage page = CurrentPage;
			page._content.AppendFormat("BT {0} rg {1}{2} {3} Td {4} Tj ET\r\n", FmtColor(color), _cmdFont,
				FmtDouble(pt.X), FmtDouble(page._size.Height - pt.Y - ascent), FmtHex(TextToBytes(text)));
		}

		// draws the part src (in unit) of the metafile into dst (points from the page's top left): rendered at the
		// reference device's resolution when one is set (150 dpi else, as DrawMetafile)
		internal void DrawMetafile(Metafile metafile, RectangleF dst, RectangleF src, bool emfPlus, GraphicsUnit unit)
		{
			if (metafile == null)
				throw new ArgumentNullException("metafile");
			float dpi = RefDC != null && RefDC.Dpi.X > 0 ? Math.Min(300f, RefDC.Dpi.X) : 150f;
			int w = Math.Max(1, (int)Math.Round(dst.Width * dpi / 72f));
			int h = Math.Max(1, (int)Math.Round(dst.Height * dpi / 72f));
			Bitmap bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			bmp.SetResolution(dpi, dpi);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.Transparent);
				g.DrawImage(metafile, new RectangleF(0, 0, w, h), src, unit);
			}
			DrawImage(bmp, dst);
		}

		// the catalog's viewer preferences, page layout and page mode (the outlines' /UseOutlines stands when the
		// document has outlines)
		internal override void WriteCatalogEntries()
		{
			PdfViewerPreferences vp = _viewerPreferences;
			StringBuilder sb = new StringBuilder();
			if (vp.HideToolBar) sb.Append("/HideToolbar true ");
			if (vp.HideMenuBar) sb.Append("/HideMenubar true ");
			if (vp.FitWindow) sb.Append("/FitWindow true ");
			if (vp.CenterWindow) sb.Append("/CenterWindow true ");
			if (sb.Length > 0)
				AddDictEntry("ViewerPreferences", "<< " + sb.ToString() + ">>");
			string layout = PdfViewerPreferences.GetName(vp.PageLayout);
			if (layout != null)
				AddDictEntry("PageLayout", layout);
			string mode = PdfViewerPreferences.GetName(vp.PageMode);
			if (mode != null && _bookmarks._valid.Count == 0)
				AddDictEntry("PageMode", mode);
		}

		// the page's links, as direct annotation dictionaries: a URI action, or the named target's page and height
		// (the pages are written one after another, so a page's object follows from this page's)
		internal override void AppendPageAnnots(PdfPage page, StringBuilder annots)
		{
			int index = _pages.IndexOf(page);
			foreach (PdfLinkTarget link in _links)
			{
				if (link._page != page)
					continue;
				RectangleF rc = link._rc;
				annots.AppendFormat("<< /Type /Annot /Subtype /Link /Border [0 0 0] /Rect [{0} {1} {2} {3}] ",
					FmtDouble(rc.Left), FmtDouble(page._size.Height - rc.Bottom), FmtDouble(rc.Right), FmtDouble(page._size.Height - rc.Top));
				PdfTarget target;
				if (link._url.StartsWith("#"))
				{
					if (_targets.TryGetValue(link._url, out target) && _pages.Contains(target._page))
					{
						int targetID = page._objID + _pages.IndexOf(target._page) - index;
						annots.AppendFormat("/Dest [{0} /XYZ null {1} null] ", FmtReference(targetID),
							FmtDouble(target._page._size.Height - target._rc.Top));
					}
				}
				else
					annots.Append("/A << /S /URI /URI ").Append(FmtText(link._url)).Append(" >> ");
				annots.Append(">> ");
			}
		}
	}

	// a link's area on a page and where it goes (a URI, or "#name" of a target)
	internal class PdfLinkTarget : PdfAnnotation
	{
		internal string _url;

		internal PdfLinkTarget(string url, PdfPage page, RectangleF rc) : base(page, rc)
		{
			_url = url;
		}
	}

	// the viewer preferences of the document's catalog (PDF 1.7, 12.2), its page layout and page mode
	internal class PdfViewerPreferences
	{
		internal bool CenterWindow { get; set; }
		internal bool FitWindow { get; set; }
		internal bool HideMenuBar { get; set; }
		internal bool HideToolBar { get; set; }
		internal PageLayoutEnum PageLayout { get; set; }
		internal PageModeEnum PageMode { get; set; }

		internal static string GetName(PageLayoutEnum layout)
		{
			switch (layout)
			{
				case PageLayoutEnum.SinglePage: return "/SinglePage";
				case PageLayoutEnum.OneColumn: return "/OneColumn";
				case PageLayoutEnum.TwoColumnLeft: return "/TwoColumnLeft";
				case PageLayoutEnum.TwoColumnRight: return "/TwoColumnRight";
				default: return null;
			}
		}

		internal static string GetName(PageModeEnum mode)
		{
			switch (mode)
			{
				case PageModeEnum.UseNone: return "/UseNone";
				case PageModeEnum.UseOutlines: return "/UseOutlines";
				case PageModeEnum.UseThumbs: return "/UseThumbs";
				case PageModeEnum.FullScreen: return "/FullScreen";
				default: return null;
			}
		}
	}
}
