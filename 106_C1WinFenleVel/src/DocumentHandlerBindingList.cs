/*
 * Presents an IBindingList as preview pages: each list item becomes a PreviewPageExternal in the
 * pane's page collection. ListChanged events keep that collection in step by inserting, replacing,
 * removing or moving pages and renumbering their indexes. When the list is also a PrintDocument,
 * page settings and margins go to its DefaultPageSettings, and each rebuild first runs Print
 * through a controller that cancels output. Metafile items supply hyperlinks and anchors. Saving
 * writes each image as a flag, a length and its encoded bytes, and VisitedDocumentStorageImages
 * reads that sequence back into an ArrayList of images.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.IO;
using C1.FenleVel;


namespace C1.Win.FenleVel
{
	// document is an object that implements IBindingList

	internal class DocumentHandlerBindingList : DocumentHandlerBase
	{
		/// <summary>
		/// The bound list, whose items are read by index as page content and cast to Image when
		/// saving; it is set to null on disposal after unsubscribing.
		/// </summary>
		private IBindingList _doc;
		/// <summary>
		/// Holds the same object as _doc when the list is also a PrintDocument, otherwise null; its
		/// presence decides whether page settings and margins can be changed.
		/// </summary>
		private PrintDocument _printDoc;

		public DocumentHandlerBindingList(FenleVelPane pane, IBindingList doc)
			: base (pane)
		{
			_doc = doc;
			if (_doc is PrintDocument)
				_printDoc = (PrintDocument)_doc;

			_doc.ListChanged += new ListChangedEventHandler(_bindingListChangedHandler);
		}

		protected override void Disposing()
		{
			if (_doc != null)
			{
				_doc.ListChanged -= new ListChangedEventHandler(_bindingListChangedHandler);
				_doc = null;
			}
			base.Disposing ();
		}

		public override object Document
		{
			get
			{
				return _doc;
			}
		}

		public override PageSettings PageSettings
		{
			get
			{
				if (_printDoc == null)
					return null;
				return _printDoc.DefaultPageSettings;
			}
			set
			{
				if (_printDoc == null)
					throw new WinPreviewException(Strings.DocumentHandler.CannotAssignPageSettings);

				// Captured before assignment so DocumentNeedsReflow can compare old with new
				// settings and skip the rebuild when layout is unaffected.
				PageSettings oldPageSettings = PageSettings;

				_printDoc.DefaultPageSettings = value;
				// Copies the pane's printer settings onto the document so the print run made
				// during the rebuild uses them.
				if (_pane != null && _pane.PrinterSettings != null)
					_printDoc.PrinterSettings = _pane.PrinterSettings;

				if (DocumentNeedsReflow(oldPageSettings))
					_refresDocument();
			}
		}

		public override bool CanSetPageSettings
		{
			get
			{
				return _printDoc != null;
			}
		}

		public override void RefreshPreview()
		{
			_refresDocument();
		}

		public override bool Reflowable
		{
			get
			{
				return true;
			}
		}

		public override void Reflow()
		{
			_refresDocument();
		}

		public override void GetPageLayout(int pageIdx, out SizeF pageSize, out RectangleF contentRectangle, out float headerHeight, out float footerHeight)
		{
			// Layout is derived from the page image and current page settings; header and footer
			// heights are always zero for these pages.
			PrintingUtil.LayoutPage(_pane.Pages[pageIdx].GetImage(false),
				this.PageSettings, UnitTypeEnum.Document,
				_pane.DpiX, _pane.DpiY,
				out pageSize, out contentRectangle);
			headerHeight = footerHeight = 0;
		}

		public override bool SetPageMargin(MarginIndexEnum marginIndex, float value)
		{
			// Lists that are not PrintDocuments refuse margin changes; otherwise one margin is set
			// and every page is rebuilt, even for an unmatched marginIndex.
			if (_printDoc == null)
				return false;

			PageSettings ps = _printDoc.DefaultPageSettings;

			switch (marginIndex)
			{
				case MarginIndexEnum.Left:
					// Margins are stored in whole hundredths of an inch: value is converted from
					// document units and rounded.
					_printDoc.DefaultPageSettings.Margins.Left = (int) Math.Round(Utils.ConvertUnits((double)value, UnitTypeEnum.Document, UnitTypeEnum.Hundredths_Inch, _pane.DpiX, 0));
					break;
				case MarginIndexEnum.Right:
					// Left and Right convert with horizontal DPI, Top and Bottom with vertical
					// DPI.
					_printDoc.DefaultPageSettings.Margins.Right = (int) Math.Round(Utils.ConvertUnits((double)value, UnitTypeEnum.Document, UnitTypeEnum.Hundredths_Inch, _pane.DpiX, 0));
					break;
				case MarginIndexEnum.Top:
					_printDoc.DefaultPageSettings.Margins.Top = (int) Math.Round(Utils.ConvertUnits((double)value, UnitTypeEnum.Document, UnitTypeEnum.Hundredths_Inch, _pane.DpiY, 0));
					break;
				case MarginIndexEnum.Bottom:
					_printDoc.DefaultPageSettings.Margins.Bottom = (int) Math.Round(Utils.ConvertUnits((double)value, UnitTypeEnum.Document, UnitTypeEnum.Hundredths_Inch, _pane.DpiY, 0));
					break;
			}

			_refresDocument();

			return true;
		}

		private void _bindingListChangedHandler(object sender, ListChangedEventArgs e)
		{
			// The section is disposed when the switch ends, even if an update throws.
			using (new DocumentChangingSection(this))
			{
				switch (e.ListChangedType)
				{
					case ListChangedType.ItemAdded:
						// do not invalidate whole pane if item is added to end of list
						_pages.BeginChanges(e.NewIndex == _pages.Count);

						_pages.Insert(e.NewIndex, new PreviewPageExternal(_doc, e.NewIndex));
						// Pages after the insertion point shift up one, so their Index is
						// renumbered to match list position; inserting at 1 into four pages turns
						// old pages 1..3 into 2..4.
						for (int i = e.NewIndex + 1; i < _pages.Count; i++)
						{
							PreviewPageExternal p = (PreviewPageExternal)_pages[i];
							p.Index = i;
						}

						_pages.EndChanges();
						break;
					case ListChangedType.ItemChanged:
						// The replacement page keeps the same index, so nothing else is
						// renumbered.
						_pages[e.NewIndex] = new PreviewPageExternal(_doc, e.NewIndex);
						break;
					case ListChangedType.ItemDeleted:
						_pages.BeginChanges();
						_pages.RemoveAt(e.NewIndex);
						// After removal every later page has moved down one position.
						for (int i = e.NewIndex; i < _pages.Count; i++)
						{
							PreviewPageExternal p = (PreviewPageExternal)_pages[i];
							p.Index = i;
						}
						_pages.EndChanges();
						break;
					case ListChangedType.ItemMoved:
						_pages.BeginChanges();
						PreviewPageBase pp = _pages[e.OldIndex];
						_pages.RemoveAt(e.OldIndex);
						_pages.Insert(e.NewIndex, pp);
						// Only positions between the old and new index change; moving 5 to 2
						// renumbers positions 2 through 5.
						int i0 = Math.Min(e.OldIndex, e.NewIndex);
						int i1 = Math.Max(e.OldIndex, e.NewIndex);
						for (int i = i0; i <= i1; i++)
						{
							PreviewPageExternal p = (PreviewPageExternal)_pages[i];
							p.Index = i;
						}
						_pages.EndChanges();
						break;
					case ListChangedType.Reset:
						try
						{
							if (e.NewIndex != 0)	// bugid52001
								_pages.Clear();
						}
						catch { }
						break;
				}
			}
		}

		private PreviewPages _pages
		{
			get
			{
				return _pane.Pages;
			}
		}

		/// <summary>
		/// Rebuilds all pages; used by RefreshPreview, Reflow, the PageSettings setter and
		/// SetPageMargin.
		/// </summary>
		private void _refresDocument()
		{
			using (new DocumentChangingSection(this))
			{
				_pages.Clear();
				_pages.BeginChanges(true);

				if (_printDoc != null)
				{
					// to properly work we need somehow replace print controller with metafile one
					// however print controller can be stored internally in the object implemented IPrintable
					// so we can not bind it.
					PrintController pc = _printDoc.PrintController;
					// The document's own controller is saved and put back after printing.
					_printDoc.PrintController = new BindingListController();
					_printDoc.Print();
					_printDoc.PrintController = pc;
				}
				// Pages are built from the list only if the collection is still empty at this
				// point.
				if (_pages.IsEmpty)
				{
					for (int i = 0; i < _doc.Count; i++)
					{
						_pages.Add(new PreviewPageExternal(_doc, i));
						// Progress is the fraction of items done; with four items it reports 0,
						// 0.25, 0.5 and 0.75.
						_pane.OnLongOperation((double)i/_doc.Count, false);
					}
				}

				_pages.EndChanges();
			}
		}

		public override C1HyperlinkInfoCollection GetPageHyperlinksMap(int pageIdx)
		{
			// Only metafile items carry hyperlinks; other items and pages with no links yield
			// null.
			Metafile m = _doc[pageIdx] as Metafile;
			if (m == null)
				return null;

			C1HyperlinkInfoCollection colHyperlinks = new C1HyperlinkInfoCollection();
			MetafileHyperlinksHelper helper = new MetafileHyperlinksHelper();
			helper.GetHyperlinksAndAnchors(m, pageIdx, colHyperlinks, null, _pane.DpiX, _pane.DpiY);
			if (colHyperlinks.Count <= 0)
				return null;

			return colHyperlinks;
		}

		public override C1AnchorInfo FindAnchor(string anchorName)
		{
			// pageIdx advances for every item, metafile or not, so it matches list position; the
			// first anchor with a matching name wins, and null means none was found.
			int pageIdx = 0;
			C1AnchorInfoCollection colAnchors = new C1AnchorInfoCollection();
			foreach (object o in _doc)
			{
				Metafile m = o as Metafile;
				if (m != null)
				{
					// The collection is reused, so it is cleared to compare only this page's
					// anchors.
					colAnchors.Clear();
					MetafileHyperlinksHelper helper = new MetafileHyperlinksHelper();
					helper.GetHyperlinksAndAnchors(m, pageIdx, null, colAnchors, _pane.DpiX, _pane.DpiY);

					foreach (C1AnchorInfo ai in colAnchors)
					{
						if (ai.Anchor.Name == anchorName)
							return ai;
					}
				}
				pageIdx ++;
			}
			return null;
		}

		protected override Type GetVisitedDocumentStorageType()
		{
			return typeof(VisitedDocumentStorageImages);
		}

		protected override void SaveDocumentToStream(System.IO.Stream stream)
		{
			foreach (Image image in _doc)
			{
				// An image whose encoding returns null is left out of the stream entirely.
				MemoryStream ms = GraphicsUtils.SaveImageToStream(image, image.RawFormat);
				if (ms != null)
				{
					byte[] data = ms.ToArray();
					// Each record is an int flag (1 for metafile, 0 otherwise), an int byte count
					// and the encoded bytes.
					if (image is Metafile)
						Utils.WriteInt(stream, 1);
					else
						Utils.WriteInt(stream, 0);
					Utils.WriteInt(stream, data.Length);
					stream.Write(data, 0, data.Length);
				}
			}
		}

		// A simple printing conroller that eats up e.PrintPageEvents
		class BindingListController : PrintController
		{
			// Hide the statusdialog
			public override void OnStartPrint(PrintDocument document, PrintEventArgs e)
			{
				e.Cancel = true;
			}

			// Eat up eprintEventArg. Return a Graphics object from any random 
			// image      
			public override Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e)
			{
				e.Cancel = true;
				// Returns a Graphics from a small bitmap so printing code has a surface to draw
				// on.
				return Graphics.FromImage(_bmp);
			}

			Bitmap _bmp = new Bitmap(10, 10); // must be created to get g of valid size
		}
	}

	/// <summary>
	/// Reads the records written by SaveDocumentToStream until the stream ends.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class VisitedDocumentStorageImages : VisitedDocumentStorage
	{
		protected override object CreateDocument(Stream stream)
		{
			ArrayList a = new ArrayList();
			while (stream.Position < stream.Length)
			{
				int isMetafile = Utils.ReadInt(stream);
				int dataLen = Utils.ReadInt(stream);

				Image image;
				byte [] data = new byte[dataLen];
				stream.Read(data, 0, data.Length);

				// Flag 1 selects the metafile reader; any other value is decoded with
				// Image.FromStream.
				if (isMetafile == 1)
					image = GraphicsUtils.ReadMetafileFromMemory(data);
				else
				{
					// The stream stays open for the image's lifetime, as Image.FromStream requires.
					image = Image.FromStream(new MemoryStream(data));
				}
				// Null images are skipped, so the list may hold fewer items than the stream had
				// records.
				if (image != null)
					a.Add(image);
			}
			return a;
		}
	}
}
