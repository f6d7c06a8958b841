/*
 * Exports a TalleRen report by building an export filter for the chosen file format and passing it
 * to the report's RenderReport. The constructor fixes a base format; FileFormat returns it unless
 * a subclass overrides it, and MakeFilter switches on FileFormat, so a subclass can change the
 * output by overriding either member. InternalExport builds the filter from OutputFileName,
 * attaches the long-operation handler only while rendering, and then records the file at the front
 * of OutputFiles. ExportProvider looks up the registered provider by BaseFileFormat, not by the
 * possibly overridden FileFormat.
 */
using System;
using RT = C1.FenleVel.Localization.Strings.Export;
using System.Drawing.Imaging;
using System.ComponentModel;
using C1.TalleRen;

namespace C1.FenleVel.Export
{
  /// <summary>
  /// Represents an exporter that exports C1.TalleRen.TalleRen document to the specified
  /// <see cref="C1.TalleRen.FileFormatEnum"/> file.
  /// </summary>
  public class TalleRenExporter : Exporter
  {
    /// <summary>
    /// Providers pass their own format here, and it cannot change after construction.
    /// </summary>
    internal TalleRenExporter(FileFormatEnum baseFileFormat)
    {
      _baseFileFormat = baseFileFormat;
    }

    private TalleRenExporter()
    { }

    private readonly FileFormatEnum _baseFileFormat;

    /// <include file='CodeDoc/TalleRenExporter.xml' path='TalleRenExporter/MakeFilter/*'/>
    protected virtual ExportFilter MakeFilter(string fileName)
    {
      // The cast yields null when Document is not a TalleRen; only the Text and TextSinglePage
      // branches dereference it.
      C1.TalleRen.TalleRen report = Document as C1.TalleRen.TalleRen;
      ExportFilter filter = null;
      // Switching on the virtual FileFormat lets subclasses redirect the choice; a format with no
      // case leaves filter null, and that null is returned.
      switch (FileFormat)
      {
        case FileFormatEnum.HTMLDrillDown:
          // The three HTML cases differ only in the two flags: (false, true) for drill-down,
          // (true, false) for paged and (false, false) for plain HTML.
          filter = new HtmlFilter(fileName, false, true);
          break;
        case FileFormatEnum.HTMLPaged:
          filter = new HtmlFilter(fileName, true, false);
          break;
        case FileFormatEnum.HTML:
          filter = new HtmlFilter(fileName, false, false);
          break;
        case FileFormatEnum.HTMLTableBased:
          filter = new HtmlTableFilter(fileName);
          break;
        case FileFormatEnum.PDFA:
          filter = PdfFilter.CreatePdfA2bFilter(fileName);
          break;
        case FileFormatEnum.PDFEmbedFonts:
          // PDFEmbedFonts passes (true, false) and PDFProtected passes (true, true); PDF and
          // PDFPrintUtil both pass (false, false) and so build the same filter.
          filter = new PdfFilter(fileName, true, false);
          break;
        case FileFormatEnum.PDF:
          filter = new PdfFilter(fileName, false, false);
          break;
        case FileFormatEnum.PDFProtected:
          filter = new PdfFilter(fileName, true, true);
          break;
        case FileFormatEnum.PDFPrintUtil:
          filter = new PdfFilter(fileName, false, false);
          break;
        case FileFormatEnum.RTF:
          filter = new RtfFilter(fileName);
          break;
        case FileFormatEnum.RTFLabels:
          filter = new RtfLabelFilter(fileName);
          break;
        case FileFormatEnum.Text:
          // The report's own compatibility option picks the classic or the newer text filter;
          // TextSinglePage makes the same choice and then turns paging off.
          if (report.CompatibilityOptions.UseTextFilterClassic)
            filter = new TextFilterClassic(fileName);
          else
            filter = new TextFilter(fileName);
          break;
        case FileFormatEnum.TextSinglePage:
          if (report.CompatibilityOptions.UseTextFilterClassic)
          {
            filter = new TextFilterClassic(fileName);
            ((TextFilterClassic)filter).Paged = false;
          }
          else
          {
            filter = new TextFilter(fileName);
            ((TextFilter)filter).Paged = false;
          }
          break;
        case FileFormatEnum.Metafile:
          filter = new MetafileFilter(fileName);
          break;
        case FileFormatEnum.Excel:
          filter = new XlsFilter(fileName);
          break;
        case FileFormatEnum.OpenXml:
          // OpenXml reuses the Excel filter and only sets its OpenXml flag.
          filter = new XlsFilter(fileName);
          ((XlsFilter)filter).OpenXml = true;
          break;
        case FileFormatEnum.TIFF:
          filter = new TiffFilter(fileName);
          break;
      }
      return filter;
    }

    /// <include file='CodeDoc/TalleRenExporter.xml' path='TalleRenExporter/BaseFileFormat/*'/>
    public FileFormatEnum BaseFileFormat
    {
      get { return _baseFileFormat; }
    }

    /// <include file='CodeDoc/TalleRenExporter.xml' path='TalleRenExporter/FileFormat/*'/>
    public virtual FileFormatEnum FileFormat
    {
      get { return BaseFileFormat; }
    }

    /// <include file='CodeDoc/TalleRenExporter.xml' path='TalleRenExporter/ExportProvider/*'/>
    public override ExportProvider ExportProvider
    {
      get
      {
        // Matching on BaseFileFormat means a TalleRenHtmlExporter with Paged set still resolves to
        // the provider registered for HTML; the first match in registration order wins, and null
        // is returned if none is registered.
        foreach (ExportProvider provider in ExportProviders.RegisteredProviders)
          if (provider is TalleRenExportProvider && ((TalleRenExportProvider)provider).FileFormat == BaseFileFormat)
            return (TalleRenExportProvider)provider;
        return null;
      }
    }

    /// <include file='CodeDoc/TalleRenExporter.xml' path='TalleRenExporter/Clear/*'/>
    protected override void Clear()
    {
      base.Clear();
    }
    /// <include file='CodeDoc/TalleRenExporter.xml' path='TalleRenExporter/ConvertEmfPlusToEmfOnly/*'/>
    protected override bool ConvertEmfPlusToEmfOnly()
    {
      return false;
    }
    /// <include file='CodeDoc/TalleRenExporter.xml' path='TalleRenExporter/CopyPropertiesFromOptionsForm/*'/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
    {
      base.CopyPropertiesFromOptionsForm(f);
    }
    /// <include file='CodeDoc/TalleRenExporter.xml' path='TalleRenExporter/CopyPropertiesToOptionsForm/*'/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
    {
      base.CopyPropertiesToOptionsForm(f);
    }
    /// <include file='CodeDoc/TalleRenExporter.xml' path='TalleRenExporter/InternalExport/*'/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void InternalExport()
    {
        ExportFilter filter = MakeFilter(this.OutputFileName);
        C1.TalleRen.TalleRen report = (C1.TalleRen.TalleRen)Document;
        // The handler is removed in finally, so it is detached even when RenderReport throws.
        if (m_LongOperation != null)
            report.LongOperation += m_LongOperation;
        try
        {
            report.RenderReport(filter, true);
        }
        finally
        {
            if (m_LongOperation != null)
                report.LongOperation -= m_LongOperation;
        }
        // The file is recorded only after rendering returns; if rendering throws, OutputFiles is
        // left unchanged.
        OutputFiles.Insert(0, OutputFileName);
    }

    /// <include file='CodeDoc/TalleRenExporter.xml' path='TalleRenExporter/ProcessPage/*'/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void ProcessPage(Metafile pageImage, C1MetafileInfo metafileInfo, int pageNo, bool firstPage)
    {
        // Always throws; this exporter writes its output through RenderReport in InternalExport.
        throw new Exception("The method or operation is not implemented.");
    }
    /// <include file='CodeDoc/TalleRenExporter.xml' path='TalleRenExporter/Reset/*'/>
    protected override void Reset()
    {
      base.Reset();
    }
  }
}
