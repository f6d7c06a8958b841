using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Security.Cryptography;

#if PRINT_CORE
using C1.TorveRex;
using PdfSecurity = C1.TorveRex.SecurityProfile;
using PdfDocumentInfo = C1.TorveRex.DocumentInfo;
#else
using C1.WPF.Pdf;
#endif
using C1.FenleVel;
using C1.Util;

namespace C1.TalleRen
{
	/// <summary>Report page orientation options inside PDF viewer.</summary>
	public enum PageLayoutEnum
	{
		/// <summary>Display a single page only.</summary>
		SinglePage,
		/// <summary>Display one column of pages.</summary>
		OneColumn,
		/// <summary>Display two columns of pages, with odd-numbered pages on the left.</summary>
		TwoColumnLeft,
		/// <summary>Display two columns of pages, with odd-numbered pages on the right.</summary>
		TwoColumnRight
	}

	/// <summary>Report page mode options inside PDF viewer.</summary>
	public enum PageModeEnum
	{
		/// <summary>Neither document outline nor thumbnail images visible</summary>
		UseNone,
		/// <summary>Document outline visible</summary>
		UseOutlines,
		/// <summary>Thumbnail images visible</summary>
		UseThumbs,
		/// <summary>Full-screen mode, with no menu bar, window controls, or any other window visible</summary>
		FullScreen
	}

	/// <summary>
	/// Exports a TalleRen object as a PDF document.
	/// </summary>
	public class PdfFilter : ExportFilter
	{
		/// <summary>
		/// Initializes a new instance of the PdfFilter class.
		/// </summary>
		/// <param name="fileName">The name of the PDF file to export.</param>
		public PdfFilter(string fileName)
		{
			_fileName = fileName;
			_outline = true;
		}
		/// <summary>
		/// Initializes a new instance of the PdfFilter class.
		/// </summary>
		/// <param name="stream">The stream the PDF is written to.</param>
		public PdfFilter(Stream stream)
		{
			_stream = stream;
			_outline = true;
		}
		internal PdfFilter(string fileName, Stream stream, bool embedFonts, bool protect, bool outline)
		{
			_fileName = fileName;
			_stream = stream;
			_embedFonts = embedFonts;
			_outline = outline;
			if (protect)
			{
				// A protected filter gets a random 16-byte owner password encoded as Base64, so
				// the owner password is never empty.
				byte[] bytes = new byte[16];
				using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
					rng.GetBytes(bytes);
				Password = Convert.ToBase64String(bytes);
			}
		}
		internal PdfFilter(string fileName, bool embedFonts, bool protect)
			: this(fileName, null, embedFonts, protect, true)
		{
		}
		internal PdfFilter(Stream stream, bool embedFonts, bool protect)
			: this(null, stream, embedFonts, protect, true)
		{
		}
		internal static PdfFilter CreatePdfA2bFilter(string fileName)
		{
			return new PdfFilter(fileName, null, true, false, true) { _pdfA2b = true };
		}

		/// <summary>Gets or sets whether the document is created PDF/A compatible.</summary>
		public bool PdfACompatible
		{
			get { return _pdfA2b; }
			set { _pdfA2b = value; }
		}
		/// <summary>Gets or sets whether fonts are embedded in the document.</summary>
		public bool EmbedFonts
		{
			get { return _embedFonts; }
			set { _embedFonts = value; }
		}
		/// <summary>Gets or sets the owner password of the document.</summary>
		public string Password
		{
			get
			{
				// Reading the password never creates the security options object; setting it
				// always does.
				if (_pdfSecurityOptions == null)
					return string.Empty;
				return _pdfSecurityOptions.OwnerPassword;
			}
			set
			{
				PdfSecurityOptions options = this.PdfSecurityOptions;
				options.OwnerPassword = value;
				// Setting a non-empty owner password also turns off annotation and content
				// editing; clearing it turns both back on.
				options.AllowEditAnnotations = options.AllowEditContent = IsNullOrEmpty(value);
			}
		}
		/// <summary>Gets or sets whether the document keeps its outline.</summary>
		public bool Outline
		{
			get { return _outline; }
			set { _outline = value; }
		}
		/// <summary>Gets the security options of the document.</summary>
		public PdfSecurityOptions PdfSecurityOptions
		{
			get
			{
				if (_pdfSecurityOptions == null)
					_pdfSecurityOptions = new PdfSecurityOptions();
				return _pdfSecurityOptions;
			}
		}
		/// <summary>Gets the viewer options of the document.</summary>
		public PdfViewerOptions PdfViewerOptions
		{
			get
			{
				if (_pdfViewerOptions == null)
					_pdfViewerOptions = new PdfViewerOptions();
				return _pdfViewerOptions;
			}
		}

		/// <summary>
		/// Start request.
		/// </summary>
		/// <param name="report">The report that the method is exporting.</param>
		public override void StartReport(TalleRen report)
		{
			// The same instance's StartReport and EndReport must be paired; EndReport reads the
			// report stored here.
			_disposed = true;
			_ownerReport = report;
		}

		/// <summary>
		/// End request. Renders the report pages and saves the PDF document.
		/// </summary>
		public override void EndReport()
		{
			PointF dpi = new PointF(_ownerReport.CreationGraphics.DpiX, _ownerReport.CreationGraphics.DpiY);
			pdf = new TorveRexDocument();
			if (_embedFonts)
				pdf.FontType = FontTypeEnum.Embedded;
			pdf.ConformanceLevel = _pdfA2b ? PdfAConformanceLevel.PdfA2b : PdfAConformanceLevel.None;
			// These restrictions are copied again from the security options below, which always
			// exist once a password was set, so the options object has the final say.
			if (!IsNullOrEmpty(Password))
			{
				PdfSecurity security = pdf.Security;
				security.OwnerPassword = Password;
				security.AllowEditAnnotations = false;
				security.AllowEditContent = false;
			}

			// document info
			PdfDocumentInfo docInfo = pdf.DocumentInfo;
			ReportInfo reportInfo = _ownerReport.ReportInfo;
			docInfo.Title = reportInfo.Title;
			docInfo.Author = reportInfo.Author;
			docInfo.Subject = reportInfo.Subject;
			docInfo.Keywords = reportInfo.Keywords;
			docInfo.Creator = reportInfo.Creator;
			docInfo.Producer = "VelteNor TalleRen";
			// A missing or empty title falls back to the report name.
			if (docInfo.Title == null || docInfo.Title.Length == 0)
				docInfo.Title = _ownerReport.ReportName;

			// security options
			if (_pdfSecurityOptions != null)
			{
				PdfSecurity security = pdf.Security;
				PdfSecurityOptions options = _pdfSecurityOptions;
				security.AllowCopyContent = options.AllowCopyContent;
				security.AllowEditAnnotations = options.AllowEditAnnotations;
				security.AllowEditContent = options.AllowEditContent;
				security.AllowPrint = options.AllowPrint;
				security.OwnerPassword = options.OwnerPassword;
				security.UserPassword = options.UserPassword;
			}

			// viewer options
			if (_pdfViewerOptions != null)
			{
				PdfViewerPreferences prefs = pdf.ViewerPreferences;
				PdfViewerOptions options = _pdfViewerOptions;
				prefs.CenterWindow = options.CenterWindow;
				prefs.FitWindow = options.FitWindow;
				prefs.HideMenuBar = options.HideMenuBar;
				prefs.HideToolBar = options.HideToolBar;
				// The local enums are cast to the PDF library's enums, so both must keep the same
				// member order and values.
#if PRINT_CORE
				prefs.PageLayout = (C1.TorveRex.PageLayoutEnum)options.PageLayout;
				prefs.PageMode = (C1.TorveRex.PageModeEnum)options.PageMode;
#else
				prefs.PageLayout = (C1.WPF.Pdf.PageLayoutEnum)options.PageLayout;
				prefs.PageMode = (C1.WPF.Pdf.PageModeEnum)options.PageMode;
#endif
			}

			// page size in points
			SizeF pageSize = _ownerReport._layout._pageSize;
			// Layout page size is in twips; dividing by 20 gives points, e.g. 12240 x 15840 twips
			// becomes 612 x 792.
			pageSize.Width = pageSize.Width / 20f;
			pageSize.Height = pageSize.Height / 20f;
			pdf.PageSize = pageSize;

			_pageNo = 1;
			_pageCount = _ownerReport.GetPageCount();
			C1PrintDocument doc = _ownerReport.GetLayout()._doc;
			PageDrawParams drawParams = default(PageDrawParams);
			drawParams.EmfType = null;
			drawParams.RenderInputControls = true;
			drawParams.SmoothingMode = SmoothingMode.Default;
			drawParams.UseGdiToDrawLinesWhenPossible = _ownerReport.CompatibilityOptions.UseGdiLinesInPdfExport;
			drawParams.Whiten = true;
			drawParams.WriteMetafileComments = true;

			// render pages
			for (int i = 0; i < _pageCount; i++)
			{
				Metafile page = doc.Pages[i].AsMetafile(doc.CreationGraphics, drawParams);
				if (page != null)
				{
					using (Metafile emf = GraphicsUtils.ConvertToEmfDisposeOld(page, _ownerReport.BeldaTorInternal.CreationGraphics))
					{
						_metafileHorizontalResolution = emf.HorizontalResolution;
						_metafileVerticalResolution = emf.VerticalResolution;
						using (C1MetafileInfoReader reader = new C1MetafileInfoReader())
						{
							_metafileInfo = reader.ReadMetafileInfo(emf);
						}
						// The document starts with one page, so a new page is added only from the
						// second drawn page on.
						if (_pageNo > 1)
							pdf.NewPage();
						IntPtr hdc = _ownerReport.CreationGraphics.GetHdc();
						try
						{
							// The metafile is drawn against a reference DC at the report's
							// resolution; the handle is released in finally even if drawing fails.
							pdf.RefDC = new ReferenceDC(hdc, dpi);
							pdf.DrawImage(emf, pdf.PageRectangle);
						}
						finally
						{
							_ownerReport.CreationGraphics.ReleaseHdc();
						}
					}
					_pageNo++;
				}
			}

			// With Outline off, all bookmarks are removed before saving.
			if (!Outline)
				pdf.Bookmarks.Clear();

			// save document
			if (_stream != null)
				pdf.Save(_stream);
			else
				pdf.Save(_fileName);
			pdf = null;
		}

		private bool IsNullOrEmpty(string s)
		{
			return s == null || s.Length == 0;
		}

		// --- fields
		private TalleRen _ownerReport;
		private string _fileName;
		private Stream _stream;
		private bool _pdfA2b;
		private bool _embedFonts;
		private bool _outline;
		private PdfSecurityOptions _pdfSecurityOptions;
		private PdfViewerOptions _pdfViewerOptions;
		private int _pageNo;
		private int _pageCount;
		private float _metafileHorizontalResolution;
		private float _metafileVerticalResolution;
		private C1MetafileInfo _metafileInfo;
		private TorveRexDocument pdf;
		private Stack<PdfExportUtils.PendingHyperlink> _pendingLinks;
		private List<PdfPushButton.Action> _pendingPdfPushButtonActions;
		private C1PrintDocument.UniqueFonts _fonts;
	}

	/// <summary>
	/// Contains options that specify how a PDF document should be password-protected and encrypted.
	/// </summary>
	public class PdfSecurityOptions
	{
		/// <summary>Gets or sets a value whether the content of the document can be copied.</summary>
		public bool AllowCopyContent
		{
			get { return _allowCopyContent; }
			set { _allowCopyContent = value; }
		}
		/// <summary>Gets or sets a value whether annotations can be added to the document</summary>
		public bool AllowEditAnnotations
		{
			get { return _allowEditAnnotations; }
			set { _allowEditAnnotations = value; }
		}
		/// <summary>Gets or sets whether the contents of the document can be changed and annotations can be added to the document.</summary>
		public bool AllowEditContent
		{
			get { return _allowEditContent; }
			set { _allowEditContent = value; }
		}
		/// <summary>Gets or sets a value whether the document can be printed.</summary>
		public bool AllowPrint
		{
			get { return _allowPrint; }
			set { _allowPrint = value; }
		}
		/// <summary>Gets or sets a value containing the password that the owner of the PDF document must provide to open the file.</summary>
		public string OwnerPassword
		{
			get { return _ownerPassword; }
			set { _ownerPassword = value; }
		}
		/// <summary>Gets or sets a value containing the password that the user of the PDF document must provide to open the file.</summary>
		public string UserPassword
		{
			get { return _userPassword; }
			set { _userPassword = value; }
		}

		private bool _allowCopyContent = true;
		private bool _allowEditAnnotations = true;
		private bool _allowEditContent = true;
		private bool _allowPrint = true;
		private string _ownerPassword = string.Empty;
		private string _userPassword = string.Empty;
	}

	/// <summary>
	/// Contains options that specify how the PDF document should appear in PDF viewer.
	/// </summary>
	public class PdfViewerOptions
	{
		/// <summary>Gets or sets a value whether the PDF document window will be positioned in the center of the screen.</summary>
		public bool CenterWindow
		{
			get { return _centerWindow; }
			set { _centerWindow = value; }
		}
		/// <summary>Gets or sets a value whether the first page should be scaled to fit the entire page in the PDF window.</summary>
		public bool FitWindow
		{
			get { return _fitWindow; }
			set { _fitWindow = value; }
		}
		/// <summary>Gets or sets a value that determines whether the PDF viewer's menu bar is visible.</summary>
		public bool HideMenuBar
		{
			get { return _hideMenuBar; }
			set { _hideMenuBar = value; }
		}
		/// <summary>Gets or sets a value that determines whether the PDF viewer's tool bar is visible.</summary>
		public bool HideToolBar
		{
			get { return _hideToolBar; }
			set { _hideToolBar = value; }
		}
		/// <summary>Gets or sets PDF document page layout.</summary>
		public PageLayoutEnum PageLayout
		{
			get { return _pageLayout; }
			set { _pageLayout = value; }
		}
		/// <summary>Gets or sets mode style for the PDF document display.</summary>
		public PageModeEnum PageMode
		{
			get { return _pageMode; }
			set { _pageMode = value; }
		}

		private bool _centerWindow;
		private bool _fitWindow;
		private bool _hideMenuBar;
		private bool _hideToolBar;
		private PageLayoutEnum _pageLayout = PageLayoutEnum.OneColumn;
		private PageModeEnum _pageMode;
	}
}
