// Written from the callers (443's export providers in PngFilter, BmpFilter, GifFilter, JpegFilter, MetafileFilter,
// PdfExportProvider, RtfExportProvider, DocxExportProvider, MetafileExportProvider and the filters' ExportProvider properties; 371's
// FlexReport lists them as its supported formats): an export format, its name and file extension, the filter that
// writes it and its options dialog, with one shared instance a format.
using System;

namespace C1.Win.BeldaTor.Export
{
    public abstract class ExportProvider
    {
        public static readonly ExportProvider PdfExportProvider = new PdfExportProvider();
        public static readonly ExportProvider HtmlExportProvider = new HtmlExportProvider();
        public static readonly ExportProvider RtfExportProvider = new RtfExportProvider();
        public static readonly ExportProvider DocxExportProvider = new DocxExportProvider();
        public static readonly ExportProvider MetafileExportProvider = new MetafileExportProvider();
        public static readonly ExportProvider BmpExportProvider = new BmpExportProvider();
        public static readonly ExportProvider PngExportProvider = new PngExportProvider();
        public static readonly ExportProvider JpegExportProvider = new JpegExportProvider();
        public static readonly ExportProvider GifExportProvider = new GifExportProvider();
        public static readonly ExportProvider TiffExportProvider = new TiffExportProvider();

        /// <summary>The format's name as shown to the user.</summary>
        public abstract string FormatName { get; }

        /// <summary>The extension of the files written, without the dot.</summary>
        public abstract string DefaultExtension { get; }

        /// <summary>A new filter that writes this format.</summary>
        public abstract ExportFilter NewExporter();

        /// <summary>The document information fields the format can hold.</summary>
        public virtual DocumentInfoFields SupportedDocumentInfoFields
        {
            get { return DocumentInfoFields.None; }
        }

        /// <summary>The class of the format's options dialog (an <see cref="ExportOptionsFormBase"/>), or null.</summary>
        public virtual Type OptionsFormClass
        {
            get { return null; }
        }

        public bool CanShowOptions
        {
            get { return OptionsFormClass != null; }
        }
    }
}
