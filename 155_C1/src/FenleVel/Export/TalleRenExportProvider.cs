using System;
using System.ComponentModel;
using RT = C1.FenleVel.Localization.Strings.Export;
using C1.TalleRen;

namespace C1.FenleVel.Export
{
  /// <summary>
  /// Serves as a common base for the providers that export a C1.TalleRen.TalleRen document
  /// using the report's export filters.
  /// </summary>
  /// <remarks>
  /// Use the descendant classes such as <see cref="C1.FenleVel.Export.ReportHTMLExportProvider"/> instead.
  /// </remarks>
  public abstract class TalleRenExportProvider : ExportProvider
  {
    /// <summary>
    /// Format that every exporter made by this provider starts from; a specialized exporter may map
    /// it to a variant through its own options.
    /// </summary>
    private readonly FileFormatEnum _fileFormat;
    /// <summary>
    /// Extension without a leading dot, for example "htm" or "xlsx"; several providers share one,
    /// so it does not identify a provider.
    /// </summary>
    private readonly string _defaultExtension;
    /// <summary>
    /// Display name shown in the export dialog, taken from the localized strings at construction.
    /// </summary>
    private readonly string _formatName;
    /// <summary>
    /// Ordering hint among providers: 0 is the most preferred and larger values rank lower. The
    /// obsolete providers pass -1, while current ones pass values such as 20, 21, 30, 40, 101 and
    /// 206.
    /// </summary>
    private readonly int _preferredOrdinal;

    /// <summary>
    /// Set only from derived constructors. It stays null when a report provider replaces no other
    /// provider, as the PDF, metafile and TIFF ones do.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected System.Type m_replacesProvider;
    /// <summary>
    /// Internal, so only providers in this assembly can define a report format. The values are
    /// fixed for the provider's lifetime.
    /// </summary>
    internal TalleRenExportProvider(FileFormatEnum fileFormat, string defaultExtension, string formatName, int preferredOrdinal)
    {
      _fileFormat = fileFormat;
      _defaultExtension = defaultExtension;
      _formatName = formatName;
      _preferredOrdinal = preferredOrdinal;
    }

    /// <summary>
    /// Gets a <see cref="System.Type"/> of a provider that is replaced by this provider or null if none.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public System.Type ReplacesProvider
    {
        // Null when no replacement was declared; callers must handle that case.
        get { return m_replacesProvider; }
    }

    /// <include file='CodeDoc/TalleRenExportProvider.xml' path='TalleRenExportProvider/NewExporter/*'/>
    public override Exporter NewExporter()
    {
        // The base exporter builds its filter only from this format. Providers with format options
        // override this method to return an exporter that can switch variants.
        return new TalleRenExporter(this.FileFormat);
    }

    /// <include file='CodeDoc/TalleRenExportProvider.xml' path='TalleRenExportProvider/FileFormat/*'/>
    public FileFormatEnum FileFormat
    {
        // Identifies the provider: the exporter's provider lookup matches on this value and
        // returns the first registered match.
        get {return _fileFormat;}
    }

    /// <include file='CodeDoc/TalleRenExportProvider.xml' path='TalleRenExportProvider/DefaultExtension/*'/>
    public override string DefaultExtension
    {
        get {return _defaultExtension;}
    }

    /// <include file='CodeDoc/TalleRenExportProvider.xml' path='TalleRenExportProvider/FormatName/*'/>
    public override string FormatName
    {
        get {return _formatName;}
    }

    /// <include file='CodeDoc/TalleRenExportProvider.xml' path='TalleRenExportProvider/PreferredOrdinal/*'/>
    public override int PreferredOrdinal
    {
        get {return _preferredOrdinal;}
    }

    /// <summary>
    /// Returns true when the obj object is of type C1.TalleRen.TalleRen.
    /// </summary>
    public override bool CanExportObject(object obj)
    {
        // Matches only report objects. Print documents go to the c1d providers, which in turn
        // reject reports.
        return obj is C1.TalleRen.TalleRen;
    }

    /// <include file='CodeDoc/TalleRenExportProvider.xml' path='TalleRenExportProvider/CanExportType/*'/>
    public override bool CanExportType(System.Type documentType)
    {
        // Also accepts subclasses of the report type.
        return typeof(C1.TalleRen.TalleRen).IsAssignableFrom(documentType);
    }

    /// <include file='CodeDoc/TalleRenExportProvider.xml' path='TalleRenExportProvider/ShouldEnsureGeneratedDocument/*'/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal override bool ShouldEnsureGeneratedDocument
    {
        // False because the report exporter renders the report itself while it writes through the
        // filter.
        get { return false; }
    }

    /// <include file='CodeDoc/TalleRenExportProvider.xml' path='TalleRenExportProvider/TalleRenFileFormat/*'/>
    public override FileFormatEnum? TalleRenFileFormat
    {
      // Exposes the same format as FileFormat through the nullable base member. It is never null
      // here.
      get { return _fileFormat; }
    }
  }
  /// <summary>
  /// Represents an export format that serializes a report to 
  /// an HTML file containing drill-down links.
  /// </summary>
  [System.Obsolete("Use ReportHTMLExportProvider instead.")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class ReportHTMLDrillDownExportProvider : TalleRenExportProvider
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReportHTMLDrillDownExportProvider"/> class.
    /// </summary>
    public ReportHTMLDrillDownExportProvider() :
      base(FileFormatEnum.HTMLDrillDown, "htm", RT.TalleRen.HTMLDrillDownFormatName, -1)
    {
      // The drill-down, paged and plain HTML providers all declare the same replaced provider.
      // They differ only in the format passed to the base.
      m_replacesProvider = typeof(C1.FenleVel.Export.HtmlExportProvider);
    }
  }

  /// <summary>
  /// Represents an export format that serializes a report to 
  /// a list of HTML files containing page forward and back links.
  /// </summary>
  [System.Obsolete("Use ReportHTMLExportProvider instead.")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class ReportHTMLPagedExportProvider : TalleRenExportProvider
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReportHTMLPagedExportProvider"/> class.
    /// </summary>
    public ReportHTMLPagedExportProvider() :
      base(FileFormatEnum.HTMLPaged, "htm", RT.TalleRen.HTMLPagedFormatName, -1)
    {
      // Same replaced provider as the other HTML variants.
      m_replacesProvider = typeof(C1.FenleVel.Export.HtmlExportProvider);
    }
  }

  /// <summary>
  /// Represents an export format that serializes a report to an HTML file format.
  /// </summary>
  public class ReportHTMLExportProvider : TalleRenExportProvider
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReportHTMLExportProvider"/> class.
    /// </summary>
    public ReportHTMLExportProvider() :
      base(FileFormatEnum.HTML, "htm", RT.TalleRen.HTMLFormatName, 40)
    {
      // Gives the plain HTML format, so its ordinal 40 ranks it above the obsolete variants at -1.
      // It returns its own exporter so the dialog can still select paged, drill-down or table
      // output.
      m_replacesProvider = typeof(C1.FenleVel.Export.HtmlExportProvider);
    }

    /// <include file='CodeDoc/ReportHTMLExportProvider.xml' path='ReportHTMLExportProvider/NewExporter/*'/>
    public override Exporter NewExporter()
    {
      // The exporter starts at HTML and derives the actual variant from its flags.
      return new TalleRenHtmlExporter();
    }

    /// <include file='CodeDoc/ReportHTMLExportProvider.xml' path='ReportHTMLExportProvider/DefaultOptionsFormClass/*'/>
    public override System.Type DefaultOptionsFormClass
    {
      // This form must be a ReportHtmlOptionsForm, because the exporter casts the form to that
      // type.
      get { return typeof(ReportHtmlOptionsForm);}
    }
  }

  /// <summary>
  /// Represents an export format that serializes a report to an Adobe PDF file format 
  /// with embedded fonts.
  /// </summary>
  [System.Obsolete("Use PdfExportProvider instead.")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class ReportPDFEmbedFontsExportProvider : TalleRenExportProvider
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReportPDFEmbedFontsExportProvider"/> class.
    /// </summary>
    public ReportPDFEmbedFontsExportProvider() :
      base(FileFormatEnum.PDFEmbedFonts, "pdf", RT.TalleRen.PDFEmbedFontsFormatName, -1)
    {
    }
  }

  /// <summary>
  /// Represents an export format that serializes a report to an Adobe PDF file format.
  /// </summary>
  [System.Obsolete("Use PdfExportProvider instead.")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class ReportPDFExportProvider : TalleRenExportProvider
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReportPDFExportProvider"/> class.
    /// </summary>
    public ReportPDFExportProvider() :
      base(FileFormatEnum.PDF, "pdf", RT.TalleRen.PDFFormatName, -1)
    {
    }
  }

  /// <summary>
  /// Represents an export format that serializes a report to an encrypted Adobe PDF file format.
  /// </summary>
  [System.Obsolete("Use PdfExportProvider instead.")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class ReportPDFProtectedExportProvider : TalleRenExportProvider
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReportPDFProtectedExportProvider"/> class.
    /// </summary>
    public ReportPDFProtectedExportProvider() :
      base(FileFormatEnum.PDFProtected, "pdf", RT.TalleRen.PDFProtectedFormatName, -1)
    {
    }
  }

  /// <summary>
  /// Represents an export format that serializes a report to an Adobe PDF file format.
  /// </summary>
  [System.Obsolete("Use PdfExportProvider instead.")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class ReportPDFPrintUtilExportProvider : TalleRenExportProvider
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReportPDFPrintUtilExportProvider"/> class.
    /// </summary>
    public ReportPDFPrintUtilExportProvider() :
      base(FileFormatEnum.PDFPrintUtil, "pdf", RT.TalleRen.PDFPrintUtilFormatName, -1)
    {
    }
  }
  /// <summary>
  /// Represents an export format that serializes a report to an RTF file format.
  /// </summary>
  public class ReportRTFExportProvider : TalleRenExportProvider
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReportRTFExportProvider"/> class.
    /// </summary>
    public ReportRTFExportProvider():
      base(FileFormatEnum.RTF, "rtf", RT.TalleRen.RTFFormatName, 30)
    {
      // Both RTF variants declare the same replaced provider.
      m_replacesProvider = typeof(C1.FenleVel.Export.RtfExportProvider);
    }

    /// <include file='CodeDoc/ReportRTFExportProvider.xml' path='ReportRTFExportProvider/NewExporter/*'/>
    public override Exporter NewExporter()
    {
      // The exporter switches to RTFLabels when absolute positioning is set.
      return new TalleRenRtfExporter();
    }

    /// <include file='CodeDoc/ReportRTFExportProvider.xml' path='ReportRTFExportProvider/DefaultOptionsFormClass/*'/>
    public override System.Type DefaultOptionsFormClass
    {
      // The exporter casts the form to ReportRtfOptionsForm, so the types must agree.
      get { return typeof(ReportRtfOptionsForm);}
    }
  }

  /// <summary>
  /// Represents an export format that serializes a report to an RTF file format 
  /// that uses absolute positioning.
  /// </summary>
  [System.Obsolete("Use ReportRTFExportProvider instead.")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class ReportRTFLabelsExportProvider : TalleRenExportProvider
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReportRTFLabelsExportProvider"/> class.
    /// </summary>
    public ReportRTFLabelsExportProvider():
      base(FileFormatEnum.RTFLabels, "rtf", RT.TalleRen.RTFLabelsFormatName, -1)
    {
      // Same replaced provider as the current RTF provider.
      m_replacesProvider = typeof(C1.FenleVel.Export.RtfExportProvider);
    }
  }

  /// <summary>
  /// Represents an export format that serializes a report to a text file.
  /// </summary>
  public class ReportTextExportProvider : TalleRenExportProvider
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReportTextExportProvider"/> class.
    /// </summary>
    public ReportTextExportProvider():
      base(FileFormatEnum.Text, "txt", RT.TalleRen.TextFormatName, 206)
    {
    }

    /// <include file='CodeDoc/ReportTextExportProvider.xml' path='ReportTextExportProvider/NewExporter/*'/>
    public override Exporter NewExporter()
    {
      // The text exporter builds its own filter, so the single-page and classic choices come from
      // its properties rather than from the report.
      return new TalleRenTextExporter();
    }

    /// <include file='CodeDoc/ReportTextExportProvider.xml' path='ReportTextExportProvider/DefaultOptionsFormClass/*'/>
    public override System.Type DefaultOptionsFormClass
    {
      // The exporter casts the form to ReportTextOptionsForm.
      get { return typeof(ReportTextOptionsForm); }
    }
  }

  /// <summary>
  /// Represents an export format that serializes a report to a single text file.
  /// </summary>
  /// <remarks>
  /// The difference from the normal <see cref="ReportTextExportProvider"/> export format
  /// is that <b>TextSinglePage</b> does not use page breaks and saves
  /// one large file.
  /// </remarks>
  [System.Obsolete("Use ReportTextExportProvider instead.")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class ReportTextSinglePageExportProvider : TalleRenExportProvider
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReportTextSinglePageExportProvider"/> class.
    /// </summary>
    public ReportTextSinglePageExportProvider():
      base(FileFormatEnum.TextSinglePage, "txt", RT.TalleRen.TextSinglePageFormatName, -1)
    {
    }
  }
  /// <summary>
  /// Represents an export format that serializes a report to an Enhanced Metafile file format.
  /// </summary>
  public class ReportMetafileExportProvider : TalleRenExportProvider
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReportMetafileExportProvider"/> class.
    /// </summary>
    public ReportMetafileExportProvider():
      base(FileFormatEnum.Metafile, "emz", RT.TalleRen.MetafileFormatName, 101)
    {
    }
  }

  /// <summary>
  /// Represents an export format that serializes a report to an Microsoft
  /// Excel file format.
  /// </summary>
  public class ReportExcelExportProvider : TalleRenExportProvider
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReportExcelExportProvider"/> class.
    /// </summary>
    public ReportExcelExportProvider():
      base(FileFormatEnum.Excel, "xls", RT.TalleRen.ExcelFormatName, 21)
    {
      // Excel and OpenXml both build an XlsFilter. They differ only in the OpenXml flag set on the
      // filter.
      m_replacesProvider = typeof(C1.FenleVel.Export.XlsExportProvider);
    }
  }

  /// <summary>
  /// Represents an export format that serializes a report to an Microsoft
  /// Excel file format for Excel 2007 and later versions.
  /// </summary>
  public class ReportOpenXmlExportProvider : TalleRenExportProvider
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReportOpenXmlExportProvider"/> class.
    /// </summary>
    public ReportOpenXmlExportProvider():
      base(FileFormatEnum.OpenXml, "xlsx", RT.TalleRen.OpenXmlFormatName, 20)
    {
      // Ordinal 20 places it just before the Excel provider at 21.
      m_replacesProvider = typeof(C1.FenleVel.Export.XlsxExportProvider);
    }
  }

  /// <summary>
  /// Represents an export format that serializes a report to an Tagged Image File file format.
  /// </summary>
  public class ReportTIFFExportProvider : TalleRenExportProvider
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReportTIFFExportProvider"/> class.
    /// </summary>
    public ReportTIFFExportProvider():
      base(FileFormatEnum.TIFF, "tiff", RT.TalleRen.TIFFFormatName, -1)
    {
    }

    /// <include file='CodeDoc/ReportTIFFExportProvider.xml' path='ReportTIFFExportProvider/NewExporter/*'/>
    public override Exporter NewExporter()
    {
      // Returns the TIFF exporter so the monochrome option reaches the filter.
      return new TalleRenTIFFExporter();
    }

    /// <include file='CodeDoc/ReportTIFFExportProvider.xml' path='ReportTIFFExportProvider/DefaultOptionsFormClass/*'/>
    public override System.Type DefaultOptionsFormClass
    {
      // The exporter casts the form to ReportTIFFOptionsForm.
      get { return typeof(ReportTIFFOptionsForm); }
    }
  }
}
