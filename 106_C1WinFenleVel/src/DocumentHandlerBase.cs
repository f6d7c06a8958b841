/*
 * Adapts several kinds of preview documents to a preview pane. The static factory picks a handler
 * by the document's runtime type, and each handler supplies page settings, page layout, reflow and
 * serialization. On top of those hooks the base class builds the page matrix arithmetic, page
 * bounds, client/document coordinate conversion and snapshots of visited documents. The page-list
 * handler treats any enumerable of images as pages. It adds them to the pane on refresh and reads
 * metafile hyperlinks and anchors when asked. A nested section type sets the shared
 * document-changing flag and restores its earlier value on dispose, so sections can nest.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using C1.FenleVel;

namespace C1.Win.FenleVel
{
	/// 
	///   Holds arguments for the Search/SearchNext method.
	/// 
	public class C1TextSearchArgs
	{
		/// 
		///   Holds the searched text.
		/// 
		public string Text = string.Empty;

		/// 
		///   Search direction.  If true, then the search will procees down through the document; otherwise, 
		///   the search is backward.
		/// 
		public bool Forward = true;

		/// 
		///   Ignore case while searching the text.
		/// 
		public bool IgnoreCase = true;

		/// 
		///   Search whole text starting from the first or last character (depending on the Forward field value).
		/// 
		public bool FromTop;

		/// 
		///   Searches text meeting requirements only of whole word in the text.
		/// 
		public bool WholeWord;
	}

	/// <summary>
	/// Subclasses supply the document, page settings, layout, reflow and the stream format for
	/// snapshots. The shared helpers here build only on GetPageLayout, those hooks and the pane's
	/// page list and layout options.
	/// </summary>
	internal abstract class DocumentHandlerBase : IDisposable {
		protected FenleVelPane _pane;
		protected bool _isDocumentChanging;
		
		/// <summary>
		/// Meant for a using block. Because the previous flag value is saved and restored, nested
		/// sections keep IsDocumentChanging true until the outermost one is disposed.
		/// </summary>
		protected class DocumentChangingSection : IDisposable {
			DocumentHandlerBase _owner;
			bool _wasDocumentChanging;

			public DocumentChangingSection(DocumentHandlerBase owner) {
				_owner = owner;
				_wasDocumentChanging = _owner._isDocumentChanging;
				_owner._isDocumentChanging = true;
			}
			public void Dispose() {
				_owner._isDocumentChanging = _wasDocumentChanging;
			}
		}
		
		public abstract object Document { get; }
		public abstract PageSettings PageSettings { get; set; }
		public abstract bool CanSetPageSettings { get; }
		public abstract void RefreshPreview();
		public abstract bool Reflowable { get; }
		public abstract void Reflow();
		public abstract bool SetPageMargin(MarginIndexEnum marginIndex, float value);
		public abstract void GetPageLayout(int pageIdx, out SizeF pageSize, out RectangleF contentRectangle,
			out float headerHeight, out float footerHeight);

		/// <summary>
		/// Order matters because the later tests are broader. A DetachedPreviewDoc is also
		/// enumerable (it is passed on as IEnumerable), and an IBindingList is enumerable too, so
		/// both are tested before IEnumerable. Anything unmatched, including null, gets the shared
		/// empty handler.
		/// </summary>
		public static DocumentHandlerBase NewPreviewDocHandler(FenleVelPane pane, Object doc) {
			if(doc is DetachedPreviewDoc)
				return new DocumentHandlerDetachedPreviewDoc(pane, (DetachedPreviewDoc) doc);
			if(doc is C1.FenleVel.C1PrintDocument)
				return new DocumentHandlerC1Doc(pane, (C1.FenleVel.C1PrintDocument) doc);
			if(doc is IBindingList)
				return new DocumentHandlerBindingList(pane, (IBindingList) doc);
			if(doc is PrintDocument)
				return new DocumentHandlerPrintDoc(pane, (PrintDocument) doc);
			if(doc is IEnumerable)
				return new DocumentHandlerPageList(pane, (IEnumerable) doc);
			return DocumentHandlerEmpty.Empty;
		}

		protected DocumentHandlerBase(FenleVelPane pane) {
			_pane = pane;
		}

		protected abstract Type GetVisitedDocumentStorageType();
		protected abstract void SaveDocumentToStream(Stream stream);

		/// <summary>
		/// Dispose only forwards to the virtual Disposing hook, so subclasses release their
		/// resources by overriding Disposing.
		/// </summary>
		public void Dispose() {
			Disposing();
		}
		protected virtual void Disposing() {
		}

		public FenleVelPane PreviewPane {
			get { return _pane; }
		}

		public bool IsDocumentChanging {
			get { return _isDocumentChanging; }
		}

		#region Dispatching Keystrokes (Tab, Enter)
		internal virtual bool ProcessTab(bool forward) {
			return false;
		}

		internal virtual bool ProcessEnter(ref Keys keyData) {
			return false;
		}
		#endregion

		#region Visited document
		/// <summary>
		/// The storage object is created through its parameterless constructor from the type the
		/// subclass names, then filled according to the pane's history option.
		/// </summary>
		public virtual VisitedDocumentStorage CreateVisitedDocumentStorage() {
			VisitedDocumentStorage visitedStorage = (VisitedDocumentStorage) Activator.CreateInstance(GetVisitedDocumentStorageType());
			switch(_pane.HistoryOptions.VisitedDocumentStorage) {
				case VisitedDocumentStorageEnum.File:
					// GetTempFileName already creates an empty file, and FileMode.Create
					// overwrites it with the serialized document.
					visitedStorage.FileName = Path.GetTempFileName();
					using(FileStream fileStream = new FileStream(visitedStorage.FileName, FileMode.Create, FileAccess.Write))
						SaveDocumentToStream(fileStream);
					break;

				case VisitedDocumentStorageEnum.User: {
					object rawData = null;
					// In User mode the pane's callback fills rawData, and the handler serializes
					// nothing itself.
					_pane.OnSaveVisitedDocument(ref rawData);
					visitedStorage.UserData = rawData;
					visitedStorage.Pane = _pane;
					break;
				}

				case VisitedDocumentStorageEnum.Memory:
					using(MemoryStream stream = new MemoryStream()) {
						SaveDocumentToStream(stream);
						visitedStorage.Data = stream.ToArray();
					}
					break;

				// Any storage option other than the three handled values throws.
				default:
					throw new NotImplementedException();
			}
			return visitedStorage;
		}

		public virtual void BuildVisitedDocumentCaption(ref string documentCaption, ref bool hasAutoDocumentCaption) {
		}
		#endregion

		#region Document, page and matrix utilities
		/// <summary>
		/// Facing layout counts one extra slot so that the first page sits on the right. For
		/// example, 5 pages, facing, 2 columns gives 6 slots, so the matrix is 2 wide and 3 high.
		/// Without facing the same pages need 5/2 + 1 = 3 rows. With no pages the width is 0, but
		/// in facing mode the extra slot still gives a height of 1.
		/// </summary>
		public virtual Size GetPageMatrixSize() {
			Size matrix = Size.Empty;
			int pagesCount = _pane.Pages.Count + (_pane.PageLayout == PageLayoutEnum.Facing ? 1 : 0);
			if(pagesCount > 0) {
				matrix.Height = pagesCount / _pane.Cols + (pagesCount % _pane.Cols > 0 ? 1 : 0);
				matrix.Width = _pane.Pages.Count > 0 ? _pane.Cols : 0;
			}
			return matrix;
		}

		/// <summary>
		/// In facing layout the top-left slot stays empty, and every row before the last is full.
		/// The last row holds count % width pages, where 0 means full. For example, 5 pages in 2
		/// columns without facing leaves only X = 0 valid on row 2. With facing, 6 slots fill every
		/// row.
		/// </summary>
		public virtual bool TestPageAtMatrixPos(FenleVelPane pane, Point page, Size matrix) {
			int pagesCount = pane.Pages.Count;
			if(pane.PageLayout == PageLayoutEnum.Facing) {
				++pagesCount;
				if(page.Y == 0)
					return page.X != 0;
			}
			if(page.Y < matrix.Height - 1)
				return page.X < matrix.Width;
			int pagesInLastRow = pagesCount % matrix.Width;
			return pagesInLastRow == 0 ? page.Y < matrix.Height && page.X < matrix.Width : page.Y < matrix.Height && page.X < pagesInLastRow;
		}

		/// <summary>
		/// hideVertMargins limits the horizontal extent to the content; hideHorzMargins limits the
		/// vertical extent and also strips the header and footer. For example, a page of 850x1100
		/// with content (100,100,650,900), a 50 header and a 30 footer, both hidden, yields
		/// (100,150,650,820).
		/// </summary>
		public virtual RectangleF GetPageBounds(int pageIdx, bool hideHorzMargins, bool hideVertMargins) {
			SizeF pageSize;
			RectangleF bounds;
			float headerHeight;
			float footerHeight;
			GetPageLayout(pageIdx, out pageSize, out bounds, out headerHeight, out footerHeight);
			return new RectangleF(hideVertMargins ? bounds.X : 0f, hideHorzMargins ? bounds.Y + headerHeight : 0f,
				hideVertMargins  ? bounds.Width : pageSize.Width, hideHorzMargins  ? bounds.Height - headerHeight - footerHeight : pageSize.Height);
		}

		/// <summary>
		/// The pane works in PointF, and the result is widened to PointD. Without a pane the page
		/// index is -1 and the call fails.
		/// </summary>
		public virtual bool ClientToDocument(Point pt, out int pageIdx, out PointD ptPage) {
			if(_pane == null) {
				pageIdx = -1;
				ptPage = PointD.Empty;
				return false;
			}
			bool ret;
			PointF ptPageF;
			ret = _pane.ClientToDocument(pt, out pageIdx, out ptPageF);
			ptPage = ptPageF;
			return ret;
		}

		public virtual bool DocumentToClient(int pageIdx, PointD ptPage, out Point pt) {
			if(_pane == null) {
				pt = Point.Empty;
				return false;
			}
			// Document coordinates are narrowed from double to float before the pane converts
			// them.
			return _pane.DocumentToClient(pageIdx, new PointF((float)ptPage.X, (float)ptPage.Y), out pt);
		}

		/// <summary>
		/// The two corners are converted separately. If either conversion fails, rc is left
		/// unchanged and false is returned.
		/// </summary>
		public bool DocumentToClient(int pageIdx, RectangleD rcPage, ref Rectangle rc) {
			Point ptTL;
			if(!DocumentToClient(pageIdx, rcPage.TopLeft, out ptTL))
				return false;
			Point ptBR;
			if(!DocumentToClient(pageIdx, rcPage.BottomRight, out ptBR))
				return false;
			rc = Rectangle.FromLTRB(ptTL.X, ptTL.Y, ptBR.X, ptBR.Y);
			return true;
		}
		#endregion

		#region Hyperlinks and Anchors
		// Implemented in DocumentHandlerPageList (for DetachedPreviewDoc)
		public virtual C1AnchorInfo FindAnchor(string anchorName) {
			return null;
		}

		public virtual C1HyperlinkInfoCollection GetPageHyperlinksMap(int pageIdx) {
			return null;
		}
		#endregion

		#region Misc.
		/// <summary>
		/// Only bounds and margins are compared; other differences between the two settings do not
		/// trigger a reflow.
		/// </summary>
		protected bool DocumentNeedsReflow(PageSettings oldPageSettings) {
			PageSettings ps = this.PageSettings;
			if(ps.Bounds != oldPageSettings.Bounds || ps.Margins != oldPageSettings.Margins)
				return true;
			return false;
		}
		#endregion
	}

	/// <summary>
	/// Pages are the Image items of an enumerable. Page settings cannot be set from outside, and
	/// margins or reflow do not apply.
	/// </summary>
	internal class DocumentHandlerPageList : DocumentHandlerBase {
		IEnumerable _doc;
		PageSettings _pageSettings;

		public DocumentHandlerPageList(FenleVelPane pane, IEnumerable doc) : base(pane) {
			_doc = doc;
		}

		public override object Document {
			get { return _doc; }
		}

		public override PageSettings PageSettings {
			get {
				// Created lazily from the pane's printer settings when the pane has them,
				// otherwise from defaults.
				if(_pageSettings == null) {
					if(_pane.PrinterSettings != null)
						_pageSettings = new PageSettings(_pane.PrinterSettings);
					else
						_pageSettings = new PageSettings();
				}
				return _pageSettings;
			}
			set {
				_pageSettings = value;
			}
		}

		public override bool CanSetPageSettings {
			get { return false;  }
		}

		/// <summary>
		/// For enumerables without a count the maximum is guessed as 1000. The foreach casts every
		/// element to Image. Null items add no page but still report progress.
		/// </summary>
		public override void RefreshPreview() {
			double progressStep = 0;
			double progressMax;
			if(_doc is ICollection)
				progressMax = ((ICollection) _doc).Count;
			else
				progressMax = 1000.0;
			foreach(Image img in _doc) {
				if(img != null) {
					_pane.Pages.Add(new PreviewPageSimple(img));
					++progressStep;
				}
				// NOTE: There is a simple way to ensure that the maximum progress will be achieved - instead of at true maximum:
				// Math.Max(progressMax, progressStep) arg should be passed to the OnLongOperation call
				_pane.OnLongOperation(progressStep/Math.Max(progressMax, progressStep), false);
			}
		}

		public override void GetPageLayout(int pageIdx, out SizeF pageSize, out RectangleF contentRectangle,
			out float headerHeight, out float footerHeight) {
			
			// Only an IList can be indexed directly. For other enumerables the image stays null
			// and LayoutPage receives null. Sizes are in pixels at the pane's DPI, and there is
			// never a header or footer.
			Image img = null; 
			if(_doc is IList) {
				img = ((IList) _doc)[pageIdx] as Image;
			}
			PrintingUtil.LayoutPage(img, null, UnitTypeEnum.Pixel, _pane.DpiX, _pane.DpiY, out pageSize, out contentRectangle);
			headerHeight = footerHeight = 0;
		}

		public override bool Reflowable {
			get { return false; }
		}

		public override void Reflow() {
		}

		public override bool SetPageMargin(MarginIndexEnum marginIndex, float value) {
			return false;
		}

		/// <summary>
		/// The sequence is walked up to pageIdx, and only a Metafile page can carry links. An empty
		/// result is returned as null rather than as an empty collection.
		/// </summary>
		public override C1HyperlinkInfoCollection GetPageHyperlinksMap(int pageIdx) {
			int i = 0;
			Metafile metafile = null;
			foreach(object temp in _doc) {
				if(i == pageIdx) {
					metafile = temp as Metafile;
					break;
				}
				++i;
			}
			if(metafile != null) {
				C1HyperlinkInfoCollection links = new C1HyperlinkInfoCollection();
				MetafileHyperlinksHelper helper = new MetafileHyperlinksHelper();
				helper.GetHyperlinksAndAnchors(metafile, pageIdx, links, null, _pane.DpiX, _pane.DpiY);
				return links.Count > 0 ? links : null;
			}
			return null;
		}

		/// <summary>
		/// Pages are scanned in order and the first anchor with a matching name wins. The counter i
		/// advances for every element, including non-metafiles, so each anchor's page index matches
		/// its position. One collection is reused and cleared for each page.
		/// </summary>
		public override C1AnchorInfo FindAnchor(string anchorName) {
			int i = 0;
			C1AnchorInfoCollection anchors = new C1AnchorInfoCollection();
			foreach(object temp in _doc) {
				Metafile metafile = temp as Metafile;
				if(metafile != null) {
					anchors.Clear();
					MetafileHyperlinksHelper helper = new MetafileHyperlinksHelper();
					helper.GetHyperlinksAndAnchors(metafile, i, null, anchors, _pane.DpiX, _pane.DpiY);
					foreach(C1AnchorInfo anchor in anchors) {
						if(anchor.Anchor.Name == anchorName)
							return anchor;
					}
				}
				++i;
			}
			return null;
		}

		protected override Type GetVisitedDocumentStorageType() {
			return typeof(VisitedDocumentStorageImages);
		}

		/// <summary>
		/// Each image is written as an int kind flag (1 for a metafile, 0 otherwise), an int byte
		/// length, then the bytes saved in the image's own RawFormat. Null images and images that
		/// yield no stream are skipped, so there can be fewer records than pages.
		/// </summary>
		protected override void SaveDocumentToStream(Stream stream) {
			foreach(Image img in _doc) {
				if(img == null)
					continue;
				MemoryStream imageStream = GraphicsUtils.SaveImageToStream(img, img.RawFormat);
				if(imageStream != null) {
					byte[] exportedRawData = imageStream.ToArray();
					if(img is Metafile)
						Utils.WriteInt(stream, 1);
					else
						Utils.WriteInt(stream, 0);
					Utils.WriteInt(stream, exportedRawData.Length);
					stream.Write(exportedRawData, 0, exportedRawData.Length);
				}
			}
		}
	}

	/// <summary>
	/// The DetachedPreviewDoc is detached from the pane when the handler is disposed, before the
	/// base cleanup runs.
	/// </summary>
	internal class DocumentHandlerDetachedPreviewDoc : DocumentHandlerPageList {
		public DocumentHandlerDetachedPreviewDoc(FenleVelPane pane, DetachedPreviewDoc doc) : base(pane, doc) {
		}

		protected override void Disposing() {
			((DetachedPreviewDoc) Document).DetachFromPane();
			base.Disposing();
		}
	}
}
