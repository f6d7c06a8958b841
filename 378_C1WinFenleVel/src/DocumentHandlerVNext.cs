/*
 * Connects an asynchronous BeldaTorSource to a FenleVelPane. The constructor subscribes to the
 * source's four events. Each handler passes a prebuilt delegate to the pane's Invoke, and the On…
 * methods then update the pane's busy state, page collection and progress. Pages are
 * PreviewPageVNext placeholders: when a page's metafile is asked for before it is loaded,
 * PageAsMetafile flags the page, starts an async load and returns a temporary "Loading..."
 * metafile. OnDocumentSourcePagesLoaded then refreshes the pages that arrived and requests the
 * next flagged page, unless CancelLoading is set. Margin and page-setting changes are converted
 * between inch Units and pane pixels and trigger regeneration through OpenAndGenerate.
 */
using System;
using System.IO;
using System.Drawing;
using System.Security;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Text;
using C1.FenleVel;
using C1.Util.Win;
using C1.Win.FenleVel;
using C1.Win.BeldaTor;

using Unit = C1.Win.BeldaTor.Unit;
using UnitTypeEnum = C1.Win.BeldaTor.UnitTypeEnum;
using C1PageSettings = C1.Win.BeldaTor.C1PageSettings;


namespace C1.Win.FenleVel
{
	/// <summary>
	/// DocumentHandler object for Vnext Document.
	/// </summary>
	internal class DocumentHandlerVNext : DocumentHandlerBase, IBeldaTor
	{
		/// <summary>
		/// Text drawn on the temporary metafile returned for pages that are not loaded yet.
		/// </summary>
		private const string c_LoadingText = "Loading...";
		/// <summary>
		/// Letter-size page in inches with 1-inch margins, used by GetPageLayout when the source
		/// has no PageSettings.
		/// </summary>
		private const double c_DefPageWidthInch = 8.5;
		private const double c_DefPageHeightInch = 11.0;
		private const double c_DefPageMargin = 1.0;
		//
		#region ** fields
		//
		BeldaTorSource _documentSource;
		/// <summary>
		/// Created once in the constructor so each event handler can hand the same instance to the
		/// pane's Invoke.
		/// </summary>
		NoArgsDelegate _busyStateChangedDelegate;
		PagesLoadedDelegate _pagesLoadedDelegate;
		NoArgsDelegate _pageCountChangedDelegate;
		LongOperationDelegate _longOperationDelegate;
		/// <summary>
		/// While true, neither PagesLoaded nor PageAsMetafile starts a new page load;
		/// OpenAndGenerate, Refresh and RefreshPreview reset it to false before generating.
		/// </summary>
		bool _cancelLoading;
		//
		#endregion
		//
		#region ** initialization

		public DocumentHandlerVNext(FenleVelPane pane, BeldaTorSource documentSource)
			: base(pane)
		{
			_documentSource = documentSource;
			_busyStateChangedDelegate = new NoArgsDelegate(OnDocumentSourceBusyStateChanged);
			_pagesLoadedDelegate = new PagesLoadedDelegate(OnDocumentSourcePagesLoaded);
			_pageCountChangedDelegate = new NoArgsDelegate(OnDocumentSourcePageCountChanged);
			_longOperationDelegate = new LongOperationDelegate(OnDocumentSourceLongOperation);
			//
			_documentSource.BusyStateChanged += new EventHandler(_documentSource_BusyStateChanged);
			_documentSource.PagesLoaded += new PagesLoadedEventHandler(_documentSource_PagesLoaded);
			_documentSource.PageCountChanged += new EventHandler(_documentSource_PageCountChanged);
			_documentSource.LongOperation += new LongOperationEventHandler(_documentSource_LongOperation);
		}

		/// <summary>
		/// Busy means the source does not currently allow generation. The pane is updated only when
		/// the value differs and the pane's _busySetting flag is clear.
		/// </summary>
		private void OnDocumentSourceBusyStateChanged()
		{
			bool busy = !_documentSource.IsGenerateAllowed();
			if (busy != _pane.Busy && !_pane._busySetting)
			{
				_pane.Busy = busy;
			}
		}

		/// <summary>
		/// A single page raises per-page changing/changed events, while a range raises one
		/// collection-changing/changed pair. Indices outside the pane's pages are skipped, e.g.
		/// startIndex 3 with 4 panes pages and count 2 refreshes only page 3.
		/// </summary>
		private void OnDocumentSourcePagesLoaded(int startIndex, int count)
		{
			using (new DocumentChangingSection(this))
			{
				if (count == 1)
				{
					if (startIndex >= 0 && startIndex < _pane.Pages.Count)
					{
						_pane.Pages.FirePageChanging(startIndex);
						PreviewPageVNext page = _pane.Pages[startIndex] as PreviewPageVNext;
						page.RefreshImage();
						// Cleared so the chained request below does not ask for this page again.
						page.ImageNeeded = false;
						_pane.Pages.FirePageChanged(startIndex);
					}
				}
				else
				{
					_pane.Pages.FireCollectionChanging();
					for (int i = 0; i < count; i++)
					{
						int pidx = i + startIndex;
						if (pidx >= 0 && pidx < _pane.Pages.Count)
						{
							PreviewPageVNext page = _pane.Pages[pidx] as PreviewPageVNext;
							page.RefreshImage();
							page.ImageNeeded = false;
						}
					}
					_pane.Pages.FireCollectionChanged();
				}
				// Chained loading: after each batch, the lowest-index page still flagged
				// ImageNeeded and not already loading is requested. The loop then stops, so at
				// most one new load starts per event, and the next PagesLoaded continues the
				// chain.
				if (!_cancelLoading)
				{
					for (int i = 0; i < _pane.Pages.Count; i++)
					{
						PreviewPageVNext page = _pane.Pages[i] as PreviewPageVNext;
						if (page.ImageNeeded && !_documentSource.IsPageLoading(i))
						{
							_documentSource.GetPageAsync(i);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Makes the pane's page count match the source. Extra pages are cut from the end, e.g.
		/// source 5 and pane 8 gives RemoveRange(5, 3). Missing ones are appended as placeholders
		/// indexed from the old count. Equal counts return early without notifying the pane.
		/// </summary>
		private void OnDocumentSourcePageCountChanged()
		{
			if (_documentSource.PageCount == _pane.Pages.Count)
			{
				return;
			}
			using (new DocumentChangingSection(this))
			{
				if (_documentSource.PageCount < _pane.Pages.Count)
				{
					_pane.Pages.BeginChanges();
					_pane.Pages.RemoveRange(_documentSource.PageCount, _pane.Pages.Count - _documentSource.PageCount);
					_pane.Pages.EndChanges();
				}
				else if (_documentSource.PageCount > _pane.Pages.Count)
				{
					_pane.Pages.BeginChanges(true);
					for (int idx = _pane.Pages.Count; idx < _documentSource.PageCount; idx++)
					{
						_pane.Pages.Add(new PreviewPageVNext(this, idx));
					}
					_pane.Pages.EndChanges();
				}
			}
			_pane.NotifyPageCountChanged();
		}

		private void OnDocumentSourceLongOperation(double complete)
		{
			_pane.OnLongOperation(complete, false);
		}

		private void _documentSource_PageCountChanged(object sender, EventArgs e)
		{
			if (_pane != null)
			{
				_pane.Invoke(_pageCountChangedDelegate);
			}
		}

		private void _documentSource_PagesLoaded(object sender, PagesLoadedEventArgs e)
		{
			if (_pane != null)
			{
				_pane.Invoke(_pagesLoadedDelegate, new object[] { e.StartIndex, e.Count});
			}
		}

		private void _documentSource_BusyStateChanged(object sender, EventArgs e)
		{
			if (_pane != null)
			{
				_pane.Invoke(_busyStateChangedDelegate);
			}
		}

		private void _documentSource_LongOperation(object sender, LongOperationEventArgs e)
		{
			if (_pane != null)
			{
				_pane.Invoke(_longOperationDelegate, new object[] { e.Complete });
			}
		}

		#endregion
		//
		#region ** implementation

		/// <summary>
		/// Gets or sets a value indicating whether loading of pages is cancelled.
		/// </summary>
		internal bool CancelLoading
		{
			get { return _cancelLoading; }
			set { _cancelLoading = value; }
		}

		/// <summary>
		/// Page numbers are 1-based: index 0 is page 1.
		/// </summary>
		public override int GetPageNo(int pageIdx)
		{
			return pageIdx + 1;
		}

		/// <summary>
		/// Returns pixels at the pane's DPI: each Unit is converted to inches and multiplied by
		/// DpiX or DpiY. pageIdx is not read, so every page gets the same layout, and header/footer
		/// heights are always 0. With the defaults at 96 DPI the page is 816 x 1056, and the
		/// content is 624 x 864 at (96, 96).
		/// </summary>
		public override void GetPageLayout(
			int pageIdx,
			out SizeF pageSize,
			out RectangleF contentRectangle,
			out float headerHeight,
			out float footerHeight)
		{
			if (_documentSource == null)
			{
				pageSize = SizeF.Empty;
				contentRectangle = RectangleF.Empty;
				headerHeight = footerHeight = 0;
				return;
			}
			headerHeight = 0.0f;
			footerHeight = 0.0f;
			contentRectangle = RectangleF.Empty;
			{
				var pageSet = _documentSource.PageSettings;
				if (pageSet != null)
				{
					pageSize = new SizeF(
						(float)UnitToPixels(pageSet.Width, _pane.DpiX),
						(float)UnitToPixels(pageSet.Height, _pane.DpiY));
					contentRectangle.X = (float)UnitToPixels(pageSet.LeftMargin, _pane.DpiX);
					contentRectangle.Y = (float)UnitToPixels(pageSet.TopMargin, _pane.DpiY);
					contentRectangle.Width = pageSize.Width - contentRectangle.X - (float)UnitToPixels(pageSet.RightMargin, _pane.DpiX);
					contentRectangle.Height = pageSize.Height - contentRectangle.Y - (float)UnitToPixels(pageSet.BottomMargin, _pane.DpiY);
				}
				else
				{
					pageSize = new SizeF(
						(float)(c_DefPageWidthInch * _pane.DpiX),
						(float)(c_DefPageHeightInch * _pane.DpiY));
					contentRectangle.X = (float)(c_DefPageMargin * _pane.DpiX);
					contentRectangle.Y = contentRectangle.X;
					contentRectangle.Width = pageSize.Width - contentRectangle.X - contentRectangle.X;
					contentRectangle.Height = pageSize.Height - contentRectangle.Y - contentRectangle.Y;
				}
			}
		}

		/// <summary>
		/// value is in pixels and becomes inches by dividing by the axis DPI, e.g. 144 px at 96 DPI
		/// is 1.5 in. Returns false when the document cannot be regenerated or the index is
		/// unknown. Otherwise it starts regeneration and returns true.
		/// </summary>
		public override bool SetPageMargin(MarginIndexEnum marginIndex, float value)
		{
			if (Reflowable == false)
			{
				return false;
			}
			switch (marginIndex)
			{
				case MarginIndexEnum.Left:
					_documentSource.PageSettings.LeftMargin = new Unit(value / _pane.DpiX, UnitTypeEnum.Inch);
					break;
				case MarginIndexEnum.Right:
					_documentSource.PageSettings.RightMargin = new Unit(value / _pane.DpiX, UnitTypeEnum.Inch);
					break;
				case MarginIndexEnum.Top:
					_documentSource.PageSettings.TopMargin = new Unit(value / _pane.DpiY, UnitTypeEnum.Inch);
					break;
				case MarginIndexEnum.Bottom:
					_documentSource.PageSettings.BottomMargin = new Unit(value / _pane.DpiY, UnitTypeEnum.Inch);
					break;
				default:
					return false;
			}
			OpenAndGenerate();
			return true;
		}

		/// <summary>
		/// Does nothing unless the source currently allows generation.
		/// </summary>
		public override void Reflow()
		{
			if (Reflowable == false)
			{
				return;
			}
			using (new DocumentChangingSection(this))
			{
				OpenAndGenerate();
			}
		}

		/// <summary>
		/// Reloads cached document if possible.
		/// </summary>
		internal void Refresh()
		{
			// Starts generation only when the source allows it; otherwise the call has no effect.
			using (new DocumentChangingSection(this))
			{
				if (_documentSource.IsGenerateAllowed())
				{
					_cancelLoading = false;
					_documentSource.GenerateAsync();
				}
			}
		}

		/// <summary>
		/// With no pages yet, no generation running and generation allowed, it starts generating,
		/// and pages then arrive through PageCountChanged. Otherwise a placeholder is added for
		/// each existing source page with progress i/pageCount, e.g. 0, 0.25, 0.5, 0.75 for 4
		/// pages.
		/// </summary>
		public override void RefreshPreview()
		{
			if (_documentSource.BusyState != BeldaTorSourceBusyState.Generating &&
				_documentSource.PageCount <= 0 && 
				_documentSource.IsGenerateAllowed())
			{
					_cancelLoading = false;
					_documentSource.GenerateAsync();
			}
			else
			{
				int pageCount = _documentSource.PageCount;
				_pane.Pages.BeginChanges();
				for (int i = 0; i < pageCount; i++)
				{
					_pane.Pages.Add(new PreviewPageVNext(this, i));
					_pane.OnLongOperation((double)i/pageCount, false);
				}
				_pane.Pages.EndChanges();
			}
		}

		/// <summary>
		/// Shared by the margin, page-settings and reflow paths; clears the cancel flag so page
		/// loading resumes after generation.
		/// </summary>
		private void OpenAndGenerate()
		{
			if (_documentSource.IsGenerateAllowed())
			{
				_cancelLoading = false;
				_documentSource.GenerateAsync();
			}
		}

		//-------------------------------------------------------------------------
		#endregion
		//
		#region ** object model
		//-------------------------------------------------------------------------

		public override object Document { get { return _documentSource; } }
		public override bool CanSetPageSettings { get { return true; } }
		/// <summary>
		/// The getter converts the source settings using the pane's printer settings when a pane
		/// exists. The setter clears the settings on null and creates them on first assignment,
		/// regenerating in both cases. Otherwise it regenerates only when the layout actually
		/// changes.
		/// </summary>
		public override PageSettings PageSettings
		{
			get
			{
				if (_documentSource == null || _documentSource.PageSettings == null)
				{
					return null;
				}
				if (_pane != null)
				{
					return _documentSource.PageSettings.ToPageSettings(_pane.PrinterSettings);
				}
				return _documentSource.PageSettings.ToPageSettings(null);
			}
			set
			{
				if (_documentSource == null)
				{
					return;
				}
				if (value == null)
				{
					_documentSource.PageSettings = null;
					OpenAndGenerate();
					return;
				}
				if (_documentSource.PageSettings == null)
				{
					_documentSource.PageSettings = new C1PageSettings();
					_documentSource.PageSettings.AssignFrom(value);
					OpenAndGenerate();
					return;
				}
				// Compared before AssignFrom, since after copying the two would always match.
				bool equalLayout = _documentSource.PageSettings.IsLayoutEqual(value);
				_documentSource.PageSettings.AssignFrom((PageSettings)value);
				if (equalLayout == false)
				{
					OpenAndGenerate();
				}
			}
		}

		/// <summary>
		/// True only while the source exists and allows generation; SetPageMargin and Reflow do
		/// nothing otherwise.
		/// </summary>
		public override bool Reflowable
		{
			get
			{
				return _documentSource == null ? false : _documentSource.IsGenerateAllowed();
			}
		}

		// IBeldaTor

		int IBeldaTor.PageCount
		{
			get
			{
				return _documentSource != null ? _documentSource.PageCount : 0;
			}
		}

		/// <summary>
		/// A loaded page returns the source's metafile. Otherwise the page is flagged ImageNeeded,
		/// a load is requested unless one is running or loading is cancelled, and a "Loading..."
		/// placeholder is returned.
		/// </summary>
		Metafile IBeldaTor.PageAsMetafile(int pageIndex, PageDrawParams pdp)
		{
			if (_documentSource.GetLoadedPage(pageIndex) != null)
			{
				Metafile metafile;
				bool ownMetafile;
				_documentSource.GetPageMetafile(pageIndex, out metafile, out ownMetafile);
				return metafile;
			}
			else
			{
				(_pane.Pages[pageIndex] as PreviewPageVNext).ImageNeeded = true;
				if (!_documentSource.IsPageLoading(pageIndex) && !_cancelLoading)
				{
					_documentSource.GetPageAsync(pageIndex);
				}
				return GetLoadedMetafile();
			}
		}

		int IBeldaTor.GetPageNo(int pageIndex)
		{
			return pageIndex + 1;
		}

		C1AnchorInfo IBeldaTor.FindAnchor(string anchorName)
		{
			return null;
		}

		DocumentLocation IBeldaTor.GetPageDocumentLocation(int pageIndex)
		{
			return null;
		}

		#endregion

		/// <summary>
		/// Builds a new EMF+ metafile the size of page 0's layout, recorded against the screen DC.
		/// It draws the text at x = width / text length, e.g. 816 / 10 = 81.6 px, and two text
		/// heights above the bottom.
		/// </summary>
		Metafile GetLoadedMetafile()
		{
			//create temp empty image
			float headerHeight;
			float footerHeight;
			SizeF pageSize;
			RectangleF contentRectangle;
			GetPageLayout(0, out pageSize, out contentRectangle, out headerHeight, out footerHeight);
			// The screen DC serves only as the metafile's reference device and is released once
			// drawing is done.
			IntPtr hdc = Win32.GetDC(IntPtr.Zero);

			Metafile emptyEmf = new Metafile(hdc , new RectangleF(PointF.Empty, pageSize), MetafileFrameUnit.Pixel, EmfType.EmfPlusOnly);
			using (Graphics emfGraphics = Graphics.FromImage(emptyEmf))
			{
				using (Font loadingFont = new Font("Tahoma", 18))
				{
					SizeF loadingTextHeight = emfGraphics.MeasureString(c_LoadingText, loadingFont);
					emfGraphics.DrawString(c_LoadingText, loadingFont, Brushes.Black,
						pageSize.Width / c_LoadingText.Length,
						pageSize.Height - loadingTextHeight.Height * 2);
				}
			}
			Win32.ReleaseDC(IntPtr.Zero, hdc);
			return emptyEmf;
		}

		/// <summary>
		/// Example: 0.5 in at 96 DPI gives 48 px.
		/// </summary>
		double UnitToPixels(Unit unit, float dpi)
		{
			return unit.Convert(UnitTypeEnum.Inch) * dpi;
		}

		/// <summary>
		/// Removing a new delegate instance works because delegate equality compares target and
		/// method, so these lines detach the handlers added in the constructor.
		/// </summary>
		protected override void Disposing()
		{
			if (_documentSource != null)
			{
				_documentSource.BusyStateChanged -= new EventHandler(_documentSource_BusyStateChanged);
				_documentSource.PagesLoaded -= new PagesLoadedEventHandler(_documentSource_PagesLoaded);
				_documentSource.PageCountChanged -= new EventHandler(_documentSource_PageCountChanged);
				_documentSource.LongOperation -= new LongOperationEventHandler(_documentSource_LongOperation);
			}
			base.Disposing();
		}

		// user action: Save
		protected override void SaveDocumentToStream(Stream stream)
		{
		}

		/// <summary>
		/// Type used for visited-document storage; its CreateDocument returns null.
		/// </summary>
		protected override Type GetVisitedDocumentStorageType()
		{
			return typeof(VisitedDocumentStorageVNext);
		}
		
		/// <summary>
		/// Signatures matching the On… methods so they can be passed to the pane's Invoke.
		/// </summary>
		private delegate void NoArgsDelegate();
		private delegate void PagesLoadedDelegate(int startIndex, int count);
		private delegate void LongOperationDelegate(double complete);
	}

	/// <summary>
	/// Represents the handler for the document storage object.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class VisitedDocumentStorageVNext : VisitedDocumentStorage
	{
		/// <summary>
		/// Creates a document object retrieving the data from the input stream.
		/// </summary>
		/// <param name="stream">
		/// The <see cref="Stream"/> object containing the previously saved document.
		/// </param>
		/// <remarks>
		/// Always returns a null reference.
		/// </remarks>
		protected override object CreateDocument(Stream stream)
		{
			return null;
		}
	}

	/// <summary>
	/// A preview page of a document handled by <see cref="DocumentHandlerVNext"/>.
	/// </summary>
	internal class PreviewPageVNext : PreviewPageDocBase
	{
		/// <summary>
		/// Set when a page's metafile is requested before it is loaded and cleared when it arrives;
		/// OnDocumentSourcePagesLoaded uses it to choose the next page to request.
		/// </summary>
		internal bool ImageNeeded = false;

		internal PreviewPageVNext(DocumentHandlerVNext handler, int index)
			: base(handler, index, System.Drawing.Drawing2D.SmoothingMode.Default)
		{
		}
	}
}
