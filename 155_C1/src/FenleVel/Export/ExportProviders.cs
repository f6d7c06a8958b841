// The providers of the formats the engine's own exporters write, in no part: written from their exporters
// (155's PdfExporter, 015's HtmlExporter, 519's RtfExporter: ExportProviders.PdfExportProvider,
// HtmlExportProvider, RtfExportProvider, DocxExportProvider) and from the report's providers that stand in for
// them (TalleRenExportProvider's m_replacesProvider); ComplexExportProvider is the base of 155's XlsExportProvider.
// The other half of ExportProviders, Exporter and ExportProvider is src/FenleVel/Export.cs.
using System;
using C1.FenleVel.Localization;

namespace C1.FenleVel.Export
{
    /// <summary>The base of the formats written object by object (ComplexExporter): only a C1PrintDocument has
    /// the objects such an exporter walks.</summary>
    public abstract class ComplexExportProvider : ExportProvider
    {
        public override bool CanExportObject(object obj)
        {
            return Utils.IsC1PrintDocument(obj);
        }

        public override bool CanExportType(Type documentType)
        {
            return Utils.IsC1PrintDocumentType(documentType);
        }

        public override bool CanExportToStream
        {
            get { return true; }
        }

        public override bool CanExportRange(OutputRangeTypeEnum rangeType)
        {
            return true;
        }
    }

    /// <summary>HTML (015's HtmlExporter): a document's objects as HTML with CSS.</summary>
    public class HtmlExportProvider : ComplexExportProvider
    {
        public override Exporter NewExporter()
        {
            return new HtmlExporter();
        }

        public override string FormatName
        {
            get { return Strings.Export.HtmlFormatName; }
        }

        public override string DefaultExtension
        {
            get { return "html"; }
        }

        public override int PreferredOrdinal
        {
            get { return 30; }
        }

        public override bool PreviewOutputFileByDefault
        {
            get { return true; }
        }

        public override DocumentInfoFields SupportedDocumentInfoFields
        {
            get { return DocumentInfoFields.Title | DocumentInfoFields.Author | DocumentInfoFields.Subject | DocumentInfoFields.Keywords; }
        }
    }

    /// <summary>RTF (519's RtfExporter with OpenXmlDocument off).</summary>
    public class RtfExportProvider : ComplexExportProvider
    {
        public override Exporter NewExporter()
        {
            return new RtfExporter();
        }

        public override string FormatName
        {
            get { return Strings.Export.RtfFormatName; }
        }

        public override string DefaultExtension
        {
            get { return "rtf"; }
        }

        public override int PreferredOrdinal
        {
            get { return 41; }
        }

        public override DocumentInfoFields SupportedDocumentInfoFields
        {
            get { return DocumentInfoFields.Title | DocumentInfoFields.Author | DocumentInfoFields.Subject | DocumentInfoFields.Keywords; }
        }
    }

    /// <summary>Word 2007 Open XML (519's RtfExporter with OpenXmlDocument on): listed before RTF.</summary>
    public class DocxExportProvider : RtfExportProvider
    {
        public override Exporter NewExporter()
        {
            RtfExporter exporter = new RtfExporter();
            exporter.OpenXmlDocument = true;
            return exporter;
        }

        public override string FormatName
        {
            get { return Strings.Export.DocxFormatName; }
        }

        public override string DefaultExtension
        {
            get { return "docx"; }
        }

        public override int PreferredOrdinal
        {
            get { return 40; }
        }
    }

    /// <summary>PDF (155's PdfExporter): the document's pages drawn into a PDF; any document with pages.</summary>
    public class PdfExportProvider : ExportProvider
    {
        public override Exporter NewExporter()
        {
            return new PdfExporter();
        }

        public override string FormatName
        {
            get { return Strings.Export.PdfFormatName; }
        }

        public override string DefaultExtension
        {
            get { return "pdf"; }
        }

        public override int PreferredOrdinal
        {
            get { return 10; }
        }

        public override bool CanExportToStream
        {
            get { return true; }
        }

        public override bool CanExportRange(OutputRangeTypeEnum rangeType)
        {
            return true;
        }

        public override DocumentInfoFields SupportedDocumentInfoFields
        {
            get { return DocumentInfoFields.Title | DocumentInfoFields.Author | DocumentInfoFields.Subject | DocumentInfoFields.Keywords | DocumentInfoFields.Creator | DocumentInfoFields.Producer; }
        }
    }

    public partial class ExportProviders
    {
        public static readonly PdfExportProvider PdfExportProvider = new PdfExportProvider();
        public static readonly HtmlExportProvider HtmlExportProvider = new HtmlExportProvider();
        public static readonly RtfExportProvider RtfExportProvider = new RtfExportProvider();
        public static readonly DocxExportProvider DocxExportProvider = new DocxExportProvider();
    }

    public abstract partial class ExportProvider
    {
        /// <summary>The report file format a report's provider writes (TalleRenExportProvider); null for the
        /// document formats.</summary>
        public virtual C1.TalleRen.FileFormatEnum? TalleRenFileFormat
        {
            get { return null; }
        }
    }

    public abstract partial class Exporter
    {
        /// <summary>Takes the picture of one page: the exporters that write page images override it (PagesExporter
        /// hands each page of the output range to it); the others never receive pages.</summary>
        protected virtual void ProcessPage(System.Drawing.Imaging.Metafile pageImage, C1MetafileInfo metafileInfo, int pageNo, bool firstPage)
        {
        }

        /// <summary>Whether the page pictures handed to ProcessPage are to hold plain EMF records only (no EMF+):
        /// for writers that read GDI records alone. The base keeps EMF+.</summary>
        protected virtual bool ConvertEmfPlusToEmfOnly()
        {
            return false;
        }
    }
}
