using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using C1.Win.BeldaTor.Export.Ssrs;
using C1.TorveRex;
using System.Threading;
using System.Globalization;
using C1.Win.BeldaTor.Export.Ssrs.Forms;

namespace C1.Win.BeldaTor.Export.Ssrs
{
	/// <summary>
	/// Ssrs exporter base.
	/// </summary>

	public abstract class Exporter : ExportFilter
	{
		/// <summary>
		/// Device information to be sent to the SSRS server.
		/// </summary>
		protected abstract string GetDevInfo();

		/// <summary>
		/// Ssrs Render format.
		/// </summary>
		protected abstract string GetFormat();

		/// <summary>
		/// Adds device info value.
		/// </summary>
		/// <param name="sb">String builder.</param>
		/// <param name="tag">Xml tag.</param>
		/// <param name="value">Value of the parameter.</param>
		protected void AddValue(StringBuilder sb, string tag, string value)
		{
			// The value is inserted verbatim between the tags, so callers must pass text that is
			// already valid XML element content.
			sb.Append(string.Format("<{0}>{1}</{0}>", tag, value));
		}

		/// <summary>
		/// Adds device info value.
		/// </summary>
		/// <param name="sb">String builder.</param>
		/// <param name="tag">Xml tag.</param>
		/// <param name="value">Value of the parameter.</param>
		protected void AddValue(StringBuilder sb, string tag, Unit value)
		{
			// Units are always sent in inches with two decimals and an invariant decimal point, so
			// a 2.54 cm margin becomes "1.00in" whatever the current culture is.
			AddValue(sb, tag, value.Convert(UnitTypeEnum.Inch).ToString("0.00", CultureInfo.InvariantCulture) + "in");
		}

		/// <summary>
		/// Adds device info value.
		/// </summary>
		/// <param name="sb">String builder.</param>
		/// <param name="tag">Xml tag.</param>
		/// <param name="value">Value of the parameter.</param>
		protected void AddValuePreserve(StringBuilder sb, string tag, string value)
		{
			// xml:space="preserve" keeps whitespace-only values such as a tab or CRLF delimiter
			// from being collapsed when the device info is parsed.
			sb.Append(string.Format("<{0} xml:space=\"preserve\">{1}</{0}>", tag, value));
		}

		/// <summary>
		/// Sends the whole export as one request and writes the returned bytes to the main stream.
		/// An empty or null response writes nothing.
		/// </summary>
		internal override void InternalExport(IExecutionContext context)
		{
			string deviceInfo;
			// Page lists are sent as one contiguous span from the lowest to the highest requested
			// page. With no lower or upper bound, 1 and Int32.MaxValue are used.
			if (CanExportRange(OutputRangeType.PageList)||CanExportRange(OutputRangeType.PageRange))
				deviceInfo = String.Format("<DeviceInfo>{0}<StartPage>{1}</StartPage><EndPage>{2}</EndPage></DeviceInfo>", GetDevInfo(), Range.GetMinPage(1), Range.GetMaxPage(Int32.MaxValue));
			else
				deviceInfo = String.Format("<DeviceInfo>{0}</DeviceInfo>", GetDevInfo());

			byte[] data = DocumentSource.ReportSession.GetContent(GetFormat(), deviceInfo, context.CancellationToken);
			if (data != null && data.Length > 0)
				GetMainStream().Write(data, 0, data.Length);
		}

		internal new C1SSRSDocumentSource DocumentSource
		{
			get { return (C1SSRSDocumentSource)base.DocumentSource; }
			set { base.DocumentSource = value; }
		}
	}
	/// <summary>
	/// Ssrs paginated exporter base.
	/// </summary>
	public abstract class PaginatedExporter : Exporter {
		private int? _columns;
		private Unit? _columnSpacing;
		/// <summary>
		/// Callback for document source change.
		/// </summary>
		/// <seealso cref="Exporter"/>
		internal override void OnDocumentSourceChanged()
		{
			base.OnDocumentSourceChanged();
			// Cleared first so that a stale page count from a previous source is never reused. It
			// is set again only when the preview's pagination matches what the export will
			// produce.
			MaxPageNumber = null;
			// Optimize ranges printing
			if (DocumentSource != null && DocumentSource.Paginated && !DocumentSource.Dirty)
			{
				// If there is a preview render it directly instead (it's probably faster)
				if (DocumentSource.PageCount > 0)
				{
					// The document layout must be the same as the original (there are no options that indicates new page settings)
					if (PageSettings == null ||
						(DocumentSource.PageSettings != null && PageSettings.IsLayoutEqual(DocumentSource.PageSettings)))
					{
						MaxPageNumber = DocumentSource.PageCount;
					}
				}
			}
		}
		/// <summary>
		/// Finds the last page the server will render without knowing the page count in advance. It
		/// probes single pages with a binary search on the log scale between 1 and 10,000,000. The
		/// first probe is exp(ln(10^7)/2), about page 3162; an empty answer lowers the upper bound
		/// and a non-empty one raises the lower bound. Every page rendered while probing is stored
		/// in pages so it is not requested again. devInfoFmt must take the device info as {0} and
		/// the page as {1}.
		/// </summary>
		internal int GetTotalPageCount(string devInfoFmt, IExecutionContext context, Dictionary<int, byte[]> pages)
		{
			int start = 1;
			// This upper bound also caps the page count this search can detect.
			int resPageCount = 10*1000*1000;
			double low_d = 0;
			double high_d = Math.Log(resPageCount);
			while (start <= resPageCount)
			{
				// The 0.1 keeps Math.Exp from truncating to the page below when the result lands
				// just under a whole number.
				int val = (int)(Math.Exp((low_d + high_d) / 2) + 0.1);

				string devInfo = string.Format(devInfoFmt, GetDevInfo(), val, val);
				byte[] data = DocumentSource.ReportSession.GetContent("IMAGE", devInfo, context.CancellationToken);
				if (data == null || data.Length == 0)
				{
					// If page 1 itself is empty, resPageCount becomes 0. Log(0) is negative
					// infinity, but the loop still ends because start (1) now exceeds 0, and the
					// method returns 0.
					resPageCount = val - 1;
					high_d = Math.Log(resPageCount);
				}
				else
				{
					// Each probed page is distinct, so Add never meets a duplicate key within one
					// search.
					pages.Add(val, data);
					start = val + 1;
					low_d = Math.Log(start);
				}
			}
			// When the loop ends, start is resPageCount + 1, so resPageCount is the last page
			// known to render.
			return resPageCount;
		}

		/// <summary>
		/// Device information to be sent to the SSRS server.
		/// </summary>
		protected override string GetDevInfo()
		{
			StringBuilder sb = new StringBuilder();
			if (_columns != null)
				AddValue(sb, "Columns", _columns.Value.ToString());
			if (_columnSpacing.HasValue)
				AddValue(sb, "ColumnSpacing", _columnSpacing.Value);


			// The exporter's own page settings win over the source's. With neither set, no page
			// size or margins are sent and the server uses the report's layout.
			C1PageSettings pageSettings = PageSettings ?? DocumentSource.PageSettings;
			if (pageSettings != null)
			{
				AddValue(sb, "PageWidth", pageSettings.Width);
				AddValue(sb, "PageHeight", pageSettings.Height);
				AddValue(sb, "MarginLeft", pageSettings.LeftMargin);
				AddValue(sb, "MarginTop", pageSettings.TopMargin);
				AddValue(sb, "MarginRight", pageSettings.RightMargin);
				AddValue(sb, "MarginBottom", pageSettings.BottomMargin);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Gets / sets count of columns in the multi column layout. Null indicates single column layout.
		/// Standard mechanism.
		/// </summary>
		public int? Columns
		{
			get { return _columns; }
			set { _columns = value; }
		}
		
		/// <summary>
		/// Gets / Sets the space between multiple columns in a printout.
		/// Standard mechanism.
		/// </summary>
		public Unit? ColumnSpacing
		{
			get { return _columnSpacing; }
			set { _columnSpacing = value; }
		}
	}

	/// <summary>
	/// Ssrs image exporter base.
	/// </summary>
	public abstract class ImageExporter : PaginatedExporter
	{
		/// <summary>
		/// {1} appears in both StartPage and EndPage, so each request renders exactly one page. The
		/// third format argument passed by callers is not used.
		/// </summary>
		private const string c_DevInfo = "<DeviceInfo>{0}<StartPage>{1}</StartPage><EndPage>{1}</EndPage><Toolbar>False</Toolbar><ErrorResponsiveAsXml>true</ErrorResponsiveAsXml><AllowNewSessions>false</AllowNewSessions><PageCountMode>Actual</PageCountMode><PersistStreams>True</PersistStreams></DeviceInfo>";

		private int _dpiX = 96;
		private int _dpiY = 96;

		/// <summary>
		/// Ssrs OutputFormat value.
		/// </summary>
		/// <returns></returns>
		protected abstract string GetOutputFormat();

		private string GetDevInfo(int pageNumber)
		{
			StringBuilder sb = new StringBuilder(GetDevInfo());
			AddValue(sb, "StartPage", pageNumber.ToString());
			AddValue(sb, "EndPage", pageNumber.ToString());
			return sb.ToString();
		}

		/// <summary>
		/// Renders one page per request. Pages already fetched by the page-count search are reused
		/// from pagesDict.
		/// </summary>
		internal override void InternalExport(IExecutionContext context)
		{
			int totalPages;
			Dictionary<int, byte[]> pagesDict = new Dictionary<int, byte[]>();
			// A known preview page count skips the probing requests entirely.
			if (MaxPageNumber != null)
				totalPages = MaxPageNumber.Value;
			else
				totalPages = GetTotalPageCount(c_DevInfo, context, pagesDict);

			byte[] firstPage = null;
			int firstPageNumber = 0;
			int progress = 1;
			IEnumerator<int> pages = Range.GetEnumerator(1, totalPages);
			while (pages.MoveNext())
			{
				int i = pages.Current;
				byte[] data;
				if (!pagesDict.TryGetValue(i, out data))
				{
					string devInfo = string.Format(c_DevInfo, GetDevInfo(), i, i);
					data = DocumentSource.ReportSession.GetContent("IMAGE", devInfo, context.CancellationToken);
				}
				// An empty page means the server has no more pages, so the export stops there even
				// if the range asked for more.
				if (data == null || data.Length == 0)
					break;
				// The first page is held back because a single-page export must go to the main
				// stream, while a multi-page export writes every page to its own file.
				if (firstPageNumber == 0)
				{
					firstPage = data;
					firstPageNumber = i;
				}
				else
				{
					// more than one page: every page goes into its own file
					string fileName;
					// When the second page arrives, the held first page is flushed to its own
					// file, so all pages end up named page<n> with the provider's extension.
					if (firstPage != null)
					{
						m_MultiFile = true;
						fileName = string.Format("page{0}.{1}", firstPageNumber, ExportProvider.DefaultExtension);
						using (Stream stream = GetStream(fileName))
						{
							stream.Write(firstPage, 0, firstPage.Length);
						}
						firstPage = null;
					}
					fileName = string.Format("page{0}.{1}", i, ExportProvider.DefaultExtension);
					using (Stream stream = GetStream(fileName))
					{
						stream.Write(data, 0, data.Length);
					}
				}
				// Progress is measured against the total page count, not against the number of
				// pages in the range, so it can finish below 1 for partial ranges.
				context.LongOperationThrowIfCancelled((double)progress / totalPages);
				progress++;
			}
			// Still set only when exactly one page was rendered. That page is written to the main
			// stream as the output itself.
			if (firstPage != null)
				GetMainStream().Write(firstPage, 0, firstPage.Length);
		}

		/// <summary>
		/// Ssrs Render format.
		/// </summary>
		protected override string GetFormat()
		{
			return "IMAGE";
		}

		/// <summary>
		/// Device information to be sent to the SSRS server.
		/// </summary>
		protected override string GetDevInfo()
		{
			StringBuilder sb = new StringBuilder(base.GetDevInfo());
			AddValue(sb, "DpiX", _dpiX.ToString());
			AddValue(sb, "DpiY", _dpiY.ToString());
			AddValue(sb, "OutputFormat", GetOutputFormat());
			return sb.ToString();
		}

		/// <summary>
		/// Returns true if  the exporter can session and export the src range.
		/// </summary>
		/// <param name="rangeType">Range.</param>
		/// <returns>True if the range is accepted.</returns>
		public override bool CanExportRange(OutputRangeType rangeType)
		{
			switch (rangeType)
			{
				case OutputRangeType.All:
				case OutputRangeType.PageRange:
				case OutputRangeType.PageList:
					return true;
				default:
					return false;
			}
		}
	}

	/// <summary>
	/// Csv export provider.
	/// </summary>
	[SourceProvider(typeof(C1SSRSDocumentSource))]
	public class CsvExportProvider : ExportProvider
	{
		/// <summary>
		/// Creates exporter.
		/// </summary>
		/// <returns>Exporter.</returns>
		public override ExportFilter NewExporter()
		{
			return new CsvExporter();
		
		}

		/// <summary>
		/// Default file Extension.
		/// </summary>
		public override string DefaultExtension
		{
			get { return "csv"; }
		}

		/// <summary>
		/// Display name in the file save dialog.
		/// </summary>
		public override string FormatName
		{
			get
			{
				return Strings.SSRSExportCsv;
			}
		}
	}
	/// <summary>
	/// Csv exporter.
	/// </summary>
	public class CsvExporter : Exporter
	{
		private bool _excelMode = true;
		private string _fieldDelimiter = ",";
		private string _fileExtension = ".CSV";
		private CsvExporterEncoding _encoding;
		private bool _noHeader;
		private string _qualifier = "\"";
		private string _recordDelimiter = "\r\n";
		private bool _suppressLineBreaks;
		/// <summary>
		/// Null means the value follows ExcelMode when the device info is built.
		/// </summary>
		private bool? _useFormattedValues;
		/// <summary>
		/// Ssrs Render format.
		/// </summary>
		protected override string GetFormat()
		{
			return "CSV";
		}

		/// <summary>
		/// Device information to be sent to the SSRS server.
		/// </summary>
		protected override string GetDevInfo()
		{
			StringBuilder sb = new StringBuilder();
			AddValue(sb, "Encoding", Encoding.ToString());
			AddValue(sb, "ExcelMode", ExcelMode.ToString());
			// Delimiters and the qualifier are sent with whitespace preserved, because the default
			// record delimiter is CRLF.
			AddValuePreserve(sb, "FieldDelimiter", _fieldDelimiter);
			AddValue(sb, "FileExtension", _fileExtension);
			AddValue(sb, "NoHeader", _noHeader.ToString());
			AddValuePreserve(sb, "Qualifier", _qualifier);
			AddValuePreserve(sb, "RecordDelimiter", _recordDelimiter);
			AddValuePreserve(sb, "SuppressLineBreaks", _suppressLineBreaks.ToString());

			// With no explicit setting, formatted values are used exactly when ExcelMode is on.
			if (_useFormattedValues == null)
				AddValue(sb, "UseFormattedValues", (ExcelMode ? true : false).ToString());
			else
				AddValue(sb, "UseFormattedValues", _useFormattedValues.Value.ToString());

			return sb.ToString();
		}
		/// <summary>
		/// Provider of this exporter.
		/// </summary>
		public override ExportProvider ExportProvider
		{
			get { return C1SSRSDocumentSource.CsvExportProvider; }
		}

		/// <summary>
		/// Gets or sets the encoding that is used with the data rendered in the CSV file.
		/// </summary>
		public CsvExporterEncoding Encoding
		{
			get { return _encoding; }
			set { _encoding = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether a comma is the data delimiter or the data is formatted to fit Excel and
		/// supports Excel import and export.
		/// If true, a semicolon is the delimiter and data is formatted to support import and export with Excel.
		/// If false, a comma is the delimiter and data supports CSV import and export but not export to Excel.
		/// Default is true.
		/// </summary>
		public bool ExcelMode
		{
			get { return _excelMode; }
			set { _excelMode = value; }
		}

		/// <summary>
		/// Gets or sets the field delimiter. Delimiter used to separate values in the rendered output. Default is “,”.
		/// </summary>
		public string FieldDelimiter
		{
			get { return _fieldDelimiter; }
			set { _fieldDelimiter = value; }
		}

		/// <summary>
		/// Gets or sets the file extension for the resulting file. Default is .CSV
		/// </summary>
		public string FileExtension
		{
			get { return _fileExtension; }
			set { _fileExtension = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the header row will be suppressed. True indicates a header row will be suppressed.
		/// </summary>
		public bool NoHeader
		{
			get { return _noHeader; }
			set { _noHeader = value; }
		}

		/// <summary>
		/// Gets or sets the text qualifier for the CSV export. Default is “"”.
		/// </summary>
		public string Qualifier
		{
			get { return _qualifier; }
			set { _qualifier = value; }
		}

		/// <summary>
		/// Gets or sets the record delimiter, default CRLF
		/// </summary>
		public string RecordDelimiter
		{
			get { return _recordDelimiter; }
			set { _recordDelimiter = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether line breaks will be suppressed.
		/// </summary>
		public bool SuppressLineBreaks
		{
			get { return _suppressLineBreaks; }
			set { _suppressLineBreaks = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether or not to export cells true value or formatted value.
		/// The default is ExcelMode.
		/// </summary>
		public bool? UseFormattedValues
		{
			get { return _useFormattedValues; }
			set { _useFormattedValues = value; }
		}
	}
	/// <summary>
	/// Pdf export provider.
	/// </summary>
	[SourceProvider(typeof(C1SSRSDocumentSource))]
	public class PdfExportProvider : ExportProvider
	{
		/// <summary>
		/// Creates exporter.
		/// </summary>
		/// <returns>Exporter.</returns>
		public override ExportFilter NewExporter()
		{
			return new PdfExporter();

		}

		/// <summary>
		/// Default file Extension.
		/// </summary>
		public override string DefaultExtension
		{
			get { return "pdf"; }
		}

		/// <summary>
		/// Exporter settings editor.
		/// </summary>
		public override Type OptionsFormClass
		{
			get { return typeof(SsrsPdfOptionsForm); }
		}

		/// <summary>
		/// Display name in the file save dialog.
		/// </summary>
		public override string FormatName
		{
			get
			{
				return Strings.SSRSExportPdf;
			}
		}


		/// <summary>
		/// Overridden in order to display Creator next to the Author and Title and  Subject in the PDF options.
		/// It overrides the base property.
		/// </summary>
		public override DocumentInfoFields SupportedDocumentInfoFields
		{
			get
			{
				return DocumentInfoFields.Title | DocumentInfoFields.Author | DocumentInfoFields.Subject | DocumentInfoFields.Creator | DocumentInfoFields.Keywords;
			}
		}
	}

	/// <summary>
	/// Pdf exporter.
	/// </summary>
	public class PdfExporter : PaginatedExporter
	{
		private const float c_Dpi = 300;
		/// <summary>
		/// Local PDF export asks the server for EMF pages at 300 dpi. c_Dpi must match these
		/// DpiX/DpiY values, or the page size derived from the metafile will be wrong.
		/// </summary>
		private const string c_DevInfo = "<DeviceInfo><OutputFormat>EMF</OutputFormat><DpiX>300</DpiX><DpiY>300</DpiY>{0}<StartPage>{1}</StartPage><EndPage>{1}</EndPage></DeviceInfo>";

		private const bool c_DefServerSide = true;
		private const bool c_DefEmbedFonts = false;
		private const bool c_DefUseCompression = true;
		private const bool c_DefPdfACompatible = true;
		private const bool c_DefHumanReadablePDF = false;

		private bool _serverSide = c_DefServerSide;
		private bool _embedFonts = c_DefEmbedFonts;
		private bool _useCompression = c_DefUseCompression;
		private bool _pdfACompatible = c_DefPdfACompatible;
		private PdfSecurityOptions _pdfSecurityOptions = null;
		private bool _humanReadablePDF = c_DefHumanReadablePDF;

		/// <summary>
		/// Builds the PDF on the client from server-rendered EMF pages, one PDF page per metafile,
		/// and applies document info and security locally.
		/// </summary>
		private void LocalExport(IExecutionContext context)
		{
			int totalPages;
			Dictionary<int, byte[]> pagesDict = new Dictionary<int, byte[]>();
			if (MaxPageNumber != null)
				totalPages = MaxPageNumber.Value;
			else
			{	
				totalPages = GetTotalPageCount(c_DevInfo, context, pagesDict);
			}

			using (TorveRexDocument pdf = new TorveRexDocument())
			{
				// PDF/A takes precedence, so EmbedFonts applies only when PdfACompatible is false.
				if (_pdfACompatible)
					pdf.ConformanceLevel = PdfAConformanceLevel.PdfA1b;
				else if (_embedFonts)
					pdf.FontType = FontTypeEnum.Embedded;
                if (_useCompression)
                    pdf.Compression = C1.TorveRex.CompressionEnum.Default;
                else
                    pdf.Compression = C1.TorveRex.CompressionEnum.None;
				if (DocumentInfo != null)
				{
					pdf.DocumentInfo.Title = DocumentInfo.Title;
					pdf.DocumentInfo.Author = DocumentInfo.Author;
					pdf.DocumentInfo.Subject = DocumentInfo.Subject;
					pdf.DocumentInfo.Keywords = DocumentInfo.GetKeywordsAsText();
					pdf.DocumentInfo.Creator = DocumentInfo.Creator;
				}
				pdf.DocumentInfo.Producer = "GrapeCity C1SSRSDocumentSource";
				
				// The PdfSecurityOptions getter creates this object on first access, so this
				// branch runs once the options have been read or edited, for example through the
				// options form.
				if (_pdfSecurityOptions != null) // set pdf security settings
				{
					pdf.Security.AllowCopyContent = _pdfSecurityOptions.AllowCopyContent;
					pdf.Security.AllowEditAnnotations = _pdfSecurityOptions.AllowEditAnnotations;
					pdf.Security.AllowEditContent = _pdfSecurityOptions.AllowEditContent;
					pdf.Security.AllowPrint = _pdfSecurityOptions.AllowPrint;

					pdf.Security.OwnerPassword = _pdfSecurityOptions.OwnerPassword;
					pdf.Security.UserPassword = _pdfSecurityOptions.UserPassword;
					pdf.Security.Encryption = _pdfSecurityOptions.EncryptionType;
				}

				// The progress denominator is the number of pages in the range, from 1 to
				// totalPages.
				int count = Range.GetPageCount(1, totalPages);
				int progress = 1;
				IEnumerator<int> pages = Range.GetEnumerator(1, totalPages);
				while (pages.MoveNext())
				{
					int i = pages.Current;
					byte[] data;
					// Pages fetched while counting are reused, so none are requested twice.
					if (!pagesDict.TryGetValue(i, out data))
					{
						string devInfo = string.Format(c_DevInfo, GetDevInfo(), i, i);
						data = DocumentSource.ReportSession.GetContent("IMAGE", devInfo, context.CancellationToken);
					}
					// An empty page marks the end of the report, and the PDF is saved with the
					// pages collected so far.
					if (data == null || data.Length == 0)
						break;
					using (MemoryStream ms = new MemoryStream(data))
					{
						using (Image image = Image.FromStream(ms))
						{
							// Only metafile images become PDF pages. Any other image format is
							// skipped.
							Metafile metafile = image as Metafile;
							if (metafile != null)
							{
								// The PDF document already has a first page, so a new page is
								// added only from the second rendered page on.
								if (progress > 1)
									pdf.NewPage();
								// Explicit page settings fix the PDF page size. Otherwise it comes
								// from the metafile's pixel size at c_Dpi; for example, 2550 x
								// 3300 px at 300 dpi gives 8.5 x 11 in, which is 612 x 792 pt.
								if (PageSettings != null)
									pdf.PageSize = new SizeF((float)PageSettings.Width.Convert(UnitTypeEnum.Point), (float)PageSettings.Height.Convert((UnitTypeEnum.Point)));
								else
									pdf.PageSize = new SizeF((float)Unit.Convert(metafile.Width / c_Dpi, UnitTypeEnum.Inch, UnitTypeEnum.Point), (float)Unit.Convert(metafile.Height / c_Dpi, UnitTypeEnum.Inch, UnitTypeEnum.Point));

								var rc = pdf.PageRectangle;
								pdf.DrawMetafile(metafile, rc, rc, false, GraphicsUnit.Pixel);
							}
						}
					}
					context.LongOperationThrowIfCancelled((double)progress / count);
					progress++;
				}
				pdf.Save(GetMainStream());
			}
		}

		/// <summary>
		/// The server path sends one PDF request covering a contiguous page span. The local path
		/// handles any range, page by page.
		/// </summary>
		internal override void InternalExport(IExecutionContext context)
		{
			// server-side is allowed only for all pages or custom page range
			if (!ServerSide)
			{
				LocalExport(context);
			}
			else
				base.InternalExport(context);
		}

		/// <summary>
		/// Ssrs Render format.
		/// </summary>
		protected override string GetFormat()
		{
			return "PDF";
		}

		/// <summary>
		/// Device information to be sent to the SSRS server.
		/// </summary>
		protected override string GetDevInfo()
		{
			StringBuilder sb = new StringBuilder(base.GetDevInfo());
			AddValue(sb, "HumanReadablePDF", _humanReadablePDF.ToString());
			return sb.ToString();
		}

		/// <summary>
		/// Copy properties from a SsrsPdfOptionsForm options form.
		/// </summary>
		/// <param name="f">SsrsPdfOptionsForm.</param>
		protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
		{
			base.CopyPropertiesFromOptionsForm(f);
			SsrsPdfOptionsForm form = (SsrsPdfOptionsForm)f;
			ServerSide = form.ServerSide;
			// HumanReadablePDF is always the inverse of the form's compression box. The same box
			// drives both the server-side and the local compression settings.
			HumanReadablePDF = !form.UseCompression;
			PdfACompatible = form.PdfACompatible;
			UseCompression = form.UseCompression;
			EmbedFonts = form.EmbedFonts;
			PdfSecurityOptions.EncryptionType = form.EncryptionType;
			PdfSecurityOptions.OwnerPassword = form.SecurityOwnerPassword;
			PdfSecurityOptions.UserPassword = form.SecurityUserPassword;
			PdfSecurityOptions.AllowCopyContent = form.SecurityAllowCopyContent;
			PdfSecurityOptions.AllowEditAnnotations = form.SecurityAllowEditAnnotations;
			PdfSecurityOptions.AllowPrint = form.SecurityAllowPrint;
			PdfSecurityOptions.AllowEditContent = form.SecurityAllowEditContent;
		}

		/// <summary>
		/// Copy properties to a SsrsPdfOptionsForm options form.
		/// </summary>
		/// <param name="f">SsrsPdfOptionsForm.</param>
		protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
		{
			base.CopyPropertiesToOptionsForm(f);
			SsrsPdfOptionsForm form = (SsrsPdfOptionsForm)f;
			form.ServerSide = ServerSide;
			// The form has one compression box, so it shows whichever setting applies in the
			// current mode.
			if (ServerSide)
				form.UseCompression = !HumanReadablePDF;
			else
				form.UseCompression = UseCompression;
			form.EmbedFonts = EmbedFonts;
			form.PdfACompatible = PdfACompatible;
			form.EncryptionType = PdfSecurityOptions.EncryptionType;
			form.SecurityOwnerPassword = PdfSecurityOptions.OwnerPassword;
			form.SecurityUserPassword = PdfSecurityOptions.UserPassword;
			form.SecurityAllowCopyContent = PdfSecurityOptions.AllowCopyContent;
			form.SecurityAllowEditAnnotations = PdfSecurityOptions.AllowEditAnnotations;
			form.SecurityAllowPrint = PdfSecurityOptions.AllowPrint;
			form.SecurityAllowEditContent = PdfSecurityOptions.AllowEditContent;
		}

		/// <summary>
		/// Returns true if  the exporter can session and export the src range.
		/// </summary>
		/// <param name="rangeType">Range.</param>
		/// <returns>True if the range is accepted.</returns>
		public override bool CanExportRange(OutputRangeType rangeType)
		{
			// The server path can send only one contiguous StartPage/EndPage span, so page lists
			// are accepted only for local export.
			return ((!_serverSide) || ((rangeType == OutputRangeType.All) || (rangeType == OutputRangeType.PageRange)));
		}

		/// <summary>
		/// Provider of this exporter.
		/// </summary>
		public override ExportProvider ExportProvider
		{
			get { return C1SSRSDocumentSource.PdfExportProvider; }
		}

		/// <summary>
		/// Gets or sets whether to create a human readable PDF. Concerns only the ServerSide mode.
		/// A human readable PDF file in the rendered output allows viewing a PDF file in a text editor for debugging reporting code or learning about PDF rendering.
		/// A human readable PDF file will result in a larger file.
		/// </summary>
		public bool HumanReadablePDF
		{
			get { return _humanReadablePDF; }
			set { _humanReadablePDF = value; }
		}

		/// <summary>
		/// Gets / sets whether to use server or local export filter behavior.
		/// </summary>
		public bool ServerSide
		{
			get { return _serverSide; }
			set { _serverSide = value; }
		}

		/// <summary>
		/// Client-side only property, see TorveRexDocument, FontType.Embedded
		/// </summary>
		public bool EmbedFonts
		{
			get { return _embedFonts; }
			set { _embedFonts = value; }
		}

		/// <summary>
		/// Client-side only property, see TorveRexDocument, PdfAConformanceLevel
		/// </summary>
		public bool PdfACompatible
		{
			get { return _pdfACompatible; }
			set { _pdfACompatible = value; }
		}

		/// <summary>
		/// Client-side only property, see TorveRexDocument, CompressionEnum.Default
		/// </summary>
		public bool UseCompression
		{
			get { return _useCompression; }
			set { _useCompression = value; }
		}

		/// <summary>
		/// Gets the pdf security options assigned to this exporter.
		/// </summary>
		public PdfSecurityOptions PdfSecurityOptions
		{
			get
			{
				if (_pdfSecurityOptions == null)
				{
					_pdfSecurityOptions = new PdfSecurityOptions();
				}
				return _pdfSecurityOptions;
			}
		}
	}
	/// <summary>
	/// Tiff export provider.
	/// </summary>
	[SourceProvider(typeof(C1SSRSDocumentSource))]
	public class TiffExportProvider : ExportProvider
	{
		/// <summary>
		/// Creates exporter.
		/// </summary>
		/// <returns>Exporter.</returns>
		public override ExportFilter NewExporter()
		{
			return new TiffExporter();

		}

		/// <summary>
		/// Default file Extension.
		/// </summary>
		public override string DefaultExtension
		{
			get { return "tiff"; }
		}

		/// <summary>
		/// Display name in the file save dialog.
		/// </summary>
		public override string FormatName
		{
			get
			{
				return Strings.SSRSExportTiff;
			}
		}
	}
	/// <summary>
	/// Tiff exporter.
	/// </summary>
	public class TiffExporter : PaginatedExporter
	{
		/// <summary>
		/// Returns true if  the exporter can session and export the src range.
		/// </summary>
		/// <param name="rangeType">Range.</param>
		/// <returns>True if the range is accepted.</returns>
		public override bool CanExportRange(OutputRangeType rangeType)
		{
			switch (rangeType)
			{
				case OutputRangeType.All:
				case OutputRangeType.PageRange:
				case OutputRangeType.PageList:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Ssrs Render format.
		/// </summary>
		protected override string GetFormat()
		{
			return "IMAGE";
		}

		/// <summary>
		/// Device information to be sent to the SSRS server.
		/// </summary>
		protected override string GetDevInfo()
		{
			StringBuilder sb = new StringBuilder(base.GetDevInfo());
			AddValue(sb, "OutputFormat", "TIFF");
			return sb.ToString();
		}

		/// <summary>
		/// Provider of this exporter.
		/// </summary>
		public override ExportProvider ExportProvider
		{
			get { return C1SSRSDocumentSource.TiffExportProvider; }
		}
	}
	/// <summary>
	/// Bmp export provider.
	/// </summary>
	[SourceProvider(typeof(C1SSRSDocumentSource))]
	public class BmpExportProvider : ExportProvider
	{
		/// <summary>
		/// Creates exporter.
		/// </summary>
		/// <returns>Exporter.</returns>
		public override ExportFilter NewExporter()
		{
			return new BmpExporter();

		}

		/// <summary>
		/// Default file Extension.
		/// </summary>
		public override string DefaultExtension
		{
			get { return "bmp"; }
		}

		/// <summary>
		/// Display name in the file save dialog.
		/// </summary>
		public override string FormatName
		{
			get
			{
				return Strings.SSRSExportBmp;
			}
		}
	}
	/// <summary>
	/// Bmp exporter.
	/// </summary>
	public class BmpExporter : ImageExporter
	{
		/// <summary>
		/// Provider of this exporter.
		/// </summary>
		public override ExportProvider ExportProvider
		{
			get { return C1SSRSDocumentSource.BmpExportProvider; }
		}

		/// <summary>
		/// Protected implementation of GetOutputFormat method.
		/// </summary>
		/// <returns></returns>
		protected override string GetOutputFormat()
		{
			return "BMP";
		}
	}
	/// <summary>
	/// Emf export provider.
	/// </summary>
	[SourceProvider(typeof(C1SSRSDocumentSource))]
	public class EmfExportProvider : ExportProvider
	{
		/// <summary>
		/// Creates exporter.
		/// </summary>
		/// <returns>Exporter.</returns>
		public override ExportFilter NewExporter()
		{
			return new EmfExporter();

		}

		/// <summary>
		/// Default file Extension.
		/// </summary>
		public override string DefaultExtension
		{
			get { return "emf"; }
		}

		/// <summary>
		/// Display name in the file save dialog.
		/// </summary>
		public override string FormatName
		{
			get
			{
				return Strings.SSRSExportEmf;
			}
		}
	}
	/// <summary>
	/// Emf exporter.
	/// </summary>

	public class EmfExporter : ImageExporter
	{
		/// <summary>
		/// Provider of this exporter.
		/// </summary>
		public override ExportProvider ExportProvider
		{
			get { return C1SSRSDocumentSource.EmfExportProvider; }
		}

		/// <summary>
		/// Ssrs OutputFormat value.
		/// </summary>
		/// <returns></returns>
		protected override string GetOutputFormat()
		{
			return "EMF";
		}
	}
	/// <summary>
	/// Gif export provider.
	/// </summary>
	[SourceProvider(typeof(C1SSRSDocumentSource))]
	public class GifExportProvider : ExportProvider
	{
		/// <summary>
		/// Creates exporter.
		/// </summary>
		/// <returns>Exporter.</returns>
		public override ExportFilter NewExporter()
		{
			return new GifExporter();

		}

		/// <summary>
		/// Default file Extension.
		/// </summary>
		public override string DefaultExtension
		{
			get { return "gif"; }
		}

		/// <summary>
		/// Display name in the file save dialog.
		/// </summary>
		public override string FormatName
		{
			get
			{
				return Strings.SSRSExportGif;
			}
		}
	}
	/// <summary>
	/// Gif exporter.
	/// </summary>
	public class GifExporter : ImageExporter
	{
		/// <summary>
		/// Provider of this exporter.
		/// </summary>
		public override ExportProvider ExportProvider
		{
			get { return C1SSRSDocumentSource.GifExportProvider; }
		}

		/// <summary>
		/// Protected implementation of GetOutputFormat method.
		/// </summary>
		/// <returns></returns>
		protected override string GetOutputFormat()
		{
			return "GIF";
		}
	}
	/// <summary>
	/// Jpeg export provider.
	/// </summary>
	[SourceProvider(typeof(C1SSRSDocumentSource))]
	public class JpegExportProvider : ExportProvider
	{
		/// <summary>
		/// Creates exporter.
		/// </summary>
		/// <returns>Exporter.</returns>
		public override ExportFilter NewExporter()
		{
			return new JpegExporter();

		}

		/// <summary>
		/// Default file Extension.
		/// </summary>
		public override string DefaultExtension
		{
			get { return "jpeg"; }
		}

		/// <summary>
		/// Display name in the file save dialog.
		/// </summary>
		public override string FormatName
		{
			get
			{
				return Strings.SSRSExportJpeg;
			}
		}
	}
	/// <summary>
	/// Jpeg exporter.
	/// </summary>
	public class JpegExporter : ImageExporter
	{
		/// <summary>
		/// Provider of this exporter.
		/// </summary>
		public override ExportProvider ExportProvider
		{
			get { return C1SSRSDocumentSource.JpegExportProvider; }
		}

		/// <summary>
		/// Protected implementation of GetOutputFormat method.
		/// </summary>
		/// <returns></returns>
		protected override string GetOutputFormat()
		{
			return "JPEG";
		}
	}
	/// <summary>
	/// Png export provider.
	/// </summary>
	[SourceProvider(typeof(C1SSRSDocumentSource))]
	public class PngExportProvider : ExportProvider
	{
		/// <summary>
		/// Creates exporter.
		/// </summary>
		/// <returns>Exporter.</returns>
		public override ExportFilter NewExporter()
		{
			return new PngExporter();

		}

		/// <summary>
		/// Default file Extension.
		/// </summary>
		public override string DefaultExtension
		{
			get { return "png"; }
		}

		/// <summary>
		/// Display name in the file save dialog.
		/// </summary>
		public override string FormatName
		{
			get
			{
				return Strings.SSRSExportPng;
			}
		}
	}

	/// <summary>
	/// Png exporter.
	/// </summary>
	public class PngExporter : ImageExporter
	{
		/// <summary>
		/// Provider of this exporter.
		/// </summary>
		public override ExportProvider ExportProvider
		{
			get { return C1SSRSDocumentSource.PngExportProvider; }
		}

		/// <summary>
		/// Protected implementation of GetOutputFormat method.
		/// </summary>
		/// <returns></returns>
		protected override string GetOutputFormat()
		{
			return "PNG";
		}
	}
	/// <summary>
	/// Mhtml export provider.
	/// </summary>
	[SourceProvider(typeof(C1SSRSDocumentSource))]
	public class MhtmlExportProvider : ExportProvider
	{
		/// <summary>
		/// Creates exporter.
		/// </summary>
		/// <returns>Exporter.</returns>
		public override ExportFilter NewExporter()
		{
			return new MhtmlExporter();

		}

		/// <summary>
		/// Default file Extension.
		/// </summary>
		public override string DefaultExtension
		{
			get { return "mhtml"; }
		}

		/// <summary>
		/// Display name in the file save dialog.
		/// </summary>
		public override string FormatName
		{
			get
			{
				return Strings.SSRSExportMhtml;
			}
		}
	}
	/// <summary>
	/// Mhtml exporter.
	/// </summary>
	public class MhtmlExporter : Exporter
	{
		private bool _outlookCompat = true;
		/// <summary>
		/// Ssrs Render format.
		/// </summary>
		protected override string GetFormat()
		{
			return "MHTML";
		}

		/// <summary>
		/// Device information to be sent to the SSRS server.
		/// </summary>
		protected override string GetDevInfo()
		{
			StringBuilder sb = new StringBuilder();
			AddValue(sb, "OutlookCompat", _outlookCompat.ToString());
			return sb.ToString();
		}

		/// <summary>
		/// Provider of this exporter.
		/// </summary>
		public override ExportProvider ExportProvider
		{
			get { return C1SSRSDocumentSource.MhtmlExportProvider; }
		}

		/// <summary>
		/// Returns true if  the exporter can session and export the src range.
		/// </summary>
		/// <param name="rangeType">Range.</param>
		/// <returns>True if the range is accepted.</returns>
		public override bool CanExportRange(OutputRangeType rangeType)
		{
			return (rangeType == OutputRangeType.All);
		}

		/// <summary>
		/// Gets / sets OutlookCompat property.
		/// </summary>
		public bool OutlookCompat
		{
			get { return _outlookCompat; }
			set { _outlookCompat = value; }
		}
	}

	/// <summary>
	/// Excel export provider.
	/// </summary>
	[SourceProvider(typeof(C1SSRSDocumentSource))]
	public class ExcelExportProvider : ExportProvider
	{
		/// <summary>
		/// Creates exporter.
		/// </summary>
		/// <returns>Exporter.</returns>
		public override ExportFilter NewExporter()
		{
			// This provider sets OpenXmlDocument to false explicitly, because the exporter
			// defaults to xlsx.
			return new ExcelExporter() { OpenXmlDocument = false };

		}

		/// <summary>
		/// Default file Extension.
		/// </summary>
		public override string DefaultExtension
		{
			get { return "xls"; }
		}

		/// <summary>
		/// Display name in the file save dialog.
		/// </summary>
		public override string FormatName
		{
			get
			{
				return Strings.SSRSExportExcel;
			}
		}
	}

	/// <summary>
	/// Xlsx export provider.
	/// </summary>
	[SourceProvider(typeof(C1SSRSDocumentSource))]
	public class XlsxExportProvider : ExportProvider
	{
		/// <summary>
		/// Creates exporter.
		/// </summary>
		/// <returns>Exporter.</returns>
		public override ExportFilter NewExporter()
		{
			return new ExcelExporter() { OpenXmlDocument = true };

		}

		/// <summary>
		/// Default file Extension.
		/// </summary>
		public override string DefaultExtension
		{
			get { return "xlsx"; }
		}

		/// <summary>
		/// Display name in the file save dialog.
		/// </summary>
		public override string FormatName
		{
			get
			{
				return Strings.SSRSExportXlsx;
			}
		}
	}

	/// <summary>
	/// Excel exporter.
	/// </summary>
	public class ExcelExporter : Exporter
	{
		/// <summary>
		/// Defaults to xlsx. This flag selects both the render format and which provider the
		/// exporter reports.
		/// </summary>
		private bool _openXmlDocument = true;
		private bool _omitDocumentMap;
		private bool _omitFormulas;
		private bool _simplePageHeaders;
		/// <summary>
		/// Ssrs Render format.
		/// </summary>
		protected override string GetFormat()
		{
			if (!_openXmlDocument)
				return "EXCEL";
			else
				return "EXCELOPENXML";
		}

		/// <summary>
		/// Device information to be sent to the SSRS server.
		/// </summary>
		protected override string GetDevInfo()
		{
			StringBuilder sb = new StringBuilder();
			AddValue(sb, "OmitDocumentMap", _omitDocumentMap.ToString());
			AddValue(sb, "OmitFormulas", _omitFormulas.ToString());
			AddValue(sb, "SimplePageHeaders", _simplePageHeaders.ToString());
			return sb.ToString();
		}

		/// <summary>
		/// Returns true if  the exporter can session and export the src range.
		/// </summary>
		/// <param name="rangeType">Range.</param>
		/// <returns>True if the range is accepted.</returns>
		public override bool CanExportRange(OutputRangeType rangeType)
		{
			// Excel output is always rendered for the whole report; no page range is sent.
			return (rangeType == OutputRangeType.All);
		}

		/// <summary>
		/// Provider of this exporter.
		/// </summary>
		public override ExportProvider ExportProvider
		{
			get
			{
				if (!OpenXmlDocument)
					return C1SSRSDocumentSource.ExcelExportProvider;
				else
					return C1SSRSDocumentSource.XlsxExportProvider;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether xlsx file format is used for export.
		/// </summary>
		public bool OpenXmlDocument
		{
			get { return _openXmlDocument; }
			set { _openXmlDocument = value; }
		}

		/// <summary>
		/// Gets or sets whether Document Map will be included in the rendered output.
		/// </summary>
		public bool OmitDocumentMap
		{
			get { return _omitDocumentMap; }
			set { _omitDocumentMap = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to export numeric formulas in the number cells instead.
		/// </summary>
		public bool OmitFormulas
		{
			get { return _omitFormulas; }
			set { _omitFormulas = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the alternative headers and footers will be applied.
		/// </summary>
		public bool SimplePageHeaders
		{
			get { return _simplePageHeaders; }
			set { _simplePageHeaders = value; }
		}
	}

	/// <summary>
	/// Word export provider.
	/// </summary>
	[SourceProvider(typeof(C1SSRSDocumentSource))]
	public class WordExportProvider : ExportProvider
	{
		/// <summary>
		/// Creates exporter.
		/// </summary>
		/// <returns>Exporter.</returns>
		public override ExportFilter NewExporter()
		{
			// This provider sets OpenXmlDocument to false explicitly, so the exporter produces the
			// doc format rather than docx.
			return new WordExporter() { OpenXmlDocument = false };
		}

		/// <summary>
		/// Default file Extension.
		/// </summary>
		public override string DefaultExtension
		{
			get { return "doc"; }
		}

		/// <summary>
		/// Display name in the file save dialog.
		/// </summary>
		public override string FormatName
		{
			get
			{
				return Strings.SSRSExportWord;
			}
		}
	}

	/// <summary>
	/// Docx export provider.
	/// </summary>
	[SourceProvider(typeof(C1SSRSDocumentSource))]
	public class DocxExportProvider : ExportProvider
	{
		/// <summary>
		/// Creates exporter.
		/// </summary>
		/// <returns>Exporter.</returns>
		public override ExportFilter NewExporter()
		{
			return new WordExporter() { OpenXmlDocument = true };

		}

		/// <summary>
		/// Default file Extension.
		/// </summary>
		public override string DefaultExtension
		{
			get { return "docx"; }
		}

		/// <summary>
		/// Display name in the file save dialog.
		/// </summary>
		public override string FormatName
		{
			get
			{
				return Strings.SSRSExportDocx;
			}
		}
	}
}
