using System;
using System.IO;
using System.Linq;
using System.Text;

namespace C1.Xaml.Document.Export.Ssrs
{
    /// <summary>
    /// The export provider used for MHTML.
    /// </summary>
    public class MhtmlExportProvider : ExportProvider
    {
        /// <summary>
        /// Returns a new instance of the exporter.
        /// </summary>
        /// <returns>Exporter instance.</returns>
        public override Exporter NewExporter()
        {
            return new MhtmlExporter();
        }

        /// <summary>
        /// Gets a string containing the default file format extension. For example, "xls", "xlsx", "pdf", etc.
        /// </summary>
        public override string DefaultExtension
        {
            get
            {
                return ("mhtml");
            }
        }
        /// <summary>
        /// The format name in the Format drop-down in options dialog. The built-in name is "Web Archive".
        /// </summary>
        public override string FormatName
        {
            get { return Strings.SSRS.Exports.Mhtml.FormatName; }
        }
    }
    /// <summary>
    /// The exporter class for MHTML files.
    /// </summary>
    public class MhtmlExporter : Exporter
    {
        /// <summary>
        /// Gets the format for this MhtmlExporter.
        /// </summary>
        /// <returns>String representing the expected MHTML format.</returns>
        /// <remarks>
        /// GetFormat is expected to return the format ("MHTML") to be returned by the 
        /// SSRS server. 
        /// </remarks>
        protected override string GetFormat()
        {
            return "MHTML";
        }

        /// <summary>
        /// Gets the DeviceInfo to be sent to the server to export to MHTML.
        /// </summary>
        /// <returns>String representing the server device information.</returns>
        /// <remarks>
        /// This method is used to setup the SSRS server API. The base implementation
        /// has the the standard server info and adds MHTML specific information.
        /// </remarks>
        protected override string GetDevInfo()
        {
            // MHTML sends only the OutlookCompat setting and no base DeviceInfo.
            var devInfo = new StringBuilder();
            AddValue(devInfo, "OutlookCompat", _outlookCompat.ToString());
            return devInfo.ToString();
        }
        /// <summary>
        /// Indicates whether this MhtmlExporter can export the specified rangeType.
        /// </summary>
        /// <param name="rangeType">Type of Output Range desired.</param>
        /// <returns>Boolean indicating whether or not the specified OutputRangeType is supported.</returns>
        public override bool CanExportRange(OutputRangeType rangeType)
        {
            // A web archive is produced as a single document, so only the whole report can be
            // exported.
            if (rangeType == OutputRangeType.All)
                return true;
            return false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether exported MHTML files are Microsoft Outlook compatible.
        /// </summary>
        public bool OutlookCompat { get { return _outlookCompat; } set { _outlookCompat = value; } }

        /// <summary>
        /// Gets the ExportProvider for this object.
        /// </summary>
        public override ExportProvider ExportProvider
        {
            get
            {
                return C1SSRSDocumentSource.MhtmlExportProvider;
            }
        }

        /// <summary>
        /// Outlook compatibility is on unless it is switched off.
        /// </summary>
        private bool _outlookCompat = true;
    }

    /// <summary>
    /// The export provider used for Excel (XLS) files.
    /// </summary>
    public class ExcelExportProvider : ExportProvider
    {
        /// <summary>
        /// Returns a new instance of the exporter.
        /// </summary>
        /// <returns>Exporter instance.</returns>
        public override Exporter NewExporter()
        {
            var e = new ExcelExporter();
            // The same ExcelExporter class serves both XLS and XLSX; this flag picks the legacy
            // format, and it must agree with the provider that ExportProvider returns.
            e.OpenXmlDocument = false;
            return e;
        }

        /// <summary>
        /// Gets a string containing the default file format extension. For example, "xls", "xlsx", "pdf", etc.
        /// </summary>
        public override string DefaultExtension
        {
            get
            {
                return ("xls");
            }
        }
        /// <summary>
        /// The format name in the Format drop-down in options dialog. The built-in name is "Excel File".
        /// </summary>
        public override string FormatName
        {
            get { return Strings.SSRS.Exports.Excel.FormatName; }
        }
    }

    /// <summary>
    /// The export provider used for XLSX (Excel 2007) files.
    /// </summary>
    public class XlsxExportProvider : ExportProvider
    {
        /// <summary>
        /// Returns a new instance of the exporter.
        /// </summary>
        /// <returns>Exporter instance.</returns>
        public override Exporter NewExporter()
        {
            var e = new ExcelExporter();
            // This flag selects XLSX, which is also the exporter's own default.
            e.OpenXmlDocument = true;
            return e;
        }

        /// <summary>
        /// Gets a string containing the default file format extension. For example, "xls", "xlsx", "pdf", etc.
        /// </summary>
        public override string DefaultExtension
        {
            get
            {
                return ("xlsx");
            }
        }
        /// <summary>
        /// The format name in the Format drop-down in options dialog. The built-in name is "Excel 2007 File".
        /// </summary>
        public override string FormatName
        {
            get { return Strings.SSRS.Exports.Xlsx.FormatName; }
        }
    }

    /// <summary>
    /// The exporter class for Excel (XLS and XLSX) files. Also stores some options about how to export Excel files.
    /// </summary>
    public class ExcelExporter : Exporter
    {
        private bool _openXmlDocument = true;
        private bool _omitDocumentMap;
        private bool _omitFormulas;
        private bool _simplePageHeaders;
        /// <summary>
        /// Gets the format for this ExcelExporter.
        /// </summary>
        /// <returns>
        /// String representing the expected Excel and Excel Open XML output format from SSRS server.
        /// </returns>
        /// <remarks>
        /// GetFormat is expected to return the Excel or Excel OpenXML format ("EXCEL" or "EXCELOPENXML")  
        /// to be returned by the SSRS server. 
        /// </remarks>
        protected override string GetFormat()
        {
            // The flag switches between the server's EXCEL and EXCELOPENXML renderers, so it also
            // determines which file format comes out.
            if (!_openXmlDocument)
                return "EXCEL";
            else
                return "EXCELOPENXML";
        }

        /// <summary>
        /// Gets the DeviceInfo to be sent to the server to export to Excel or Excel OpenXml file.
        /// </summary>
        /// <returns>String representing the server device information.</returns>
        /// <remarks>
        /// This method is used to setup the SSRS server API. The base implementation
        /// has the the standard server info and adds Excel specific information.
        /// </remarks>
        protected override string GetDevInfo()
        {
            // Only the three Excel switches are sent, and each is always present as True or False.
            var devInfo = new StringBuilder();
            AddValue(devInfo, "OmitDocumentMap", _omitDocumentMap.ToString());
            AddValue(devInfo, "OmitFormulas", _omitFormulas.ToString());
            AddValue(devInfo, "SimplePageHeaders", _simplePageHeaders.ToString());
            return devInfo.ToString();
        }

        /// <summary>
        /// Indicates whether this exporter can export the specified rangeType.
        /// </summary>
        /// <param name="rangeType">Type of Output Range desired.</param>
        /// <returns>Boolean indicating whether or not the specified OutputRangeType is supported.</returns>
        public override bool CanExportRange(OutputRangeType rangeType)
        {
            // The Excel renderers produce one workbook, so page ranges are not offered.
            if (rangeType == OutputRangeType.All)
                return true;
            return false;
        }
        /// <summary>
        /// Gets the ExportProvider for this object.
        /// </summary>
        public override ExportProvider ExportProvider
        {
            get
            {
                // Create Excel Export Provider when Excel selected
                if (!OpenXmlDocument)
                    return C1SSRSDocumentSource.ExcelExportProvider;
                // The provider is chosen from the same flag as the format, so the extension (xls
                // or xlsx) always matches the server output.
                return C1SSRSDocumentSource.XlsxExportProvider;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the exporter should create an Excel 97-2003 (XLS) or an Excel 2007 (XLSX) file.
        /// </summary>
        public bool OpenXmlDocument { get { return _openXmlDocument; } set { _openXmlDocument = value; } }

        /// <summary>
        /// Gets or sets a value that indicates whether the document map should appear as a separate worksheet in the resulting Excel workbook.
        /// </summary>
        public bool OmitDocumentMap { get { return _omitDocumentMap; } set { _omitDocumentMap = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether the result Excel document includes formulas
        /// </summary>
        public bool OmitFormulas { get { return _omitFormulas; } set { _omitFormulas = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether the page header and footer displayed at the page
        /// borders in the original direction regardless of where the page starts.
        /// </summary>
        public bool SimplePageHeaders { get { return _simplePageHeaders; } set { _simplePageHeaders = value; } }
    }

    /// <summary>
    /// The export provider used for WORD (DOC) files.
    /// </summary>
    public class WordExportProvider : ExportProvider
    {
        /// <summary>
        /// Returns a new instance of the exporter.
        /// </summary>
        /// <returns>Exporter instance.</returns>
        public override Exporter NewExporter()
        {
            var e = new WordExporter();
            // The same WordExporter class serves both DOC and DOCX; this flag picks the legacy
            // WORD renderer.
            e.OpenXmlDocument = false;
            return e;
        }
        /// <summary>
        /// Gets a string containing the default file format extension. For example, "xls", "xlsx", "pdf", etc.
        /// </summary>
        public override string DefaultExtension
        {
            get
            {
                return ("doc");
            }
        }
        /// <summary>
        /// The format name in the Format drop-down in options dialog. The built-in name is "Word File".
        /// </summary>
        public override string FormatName
        {
            get { return Strings.SSRS.Exports.Word.FormatName; }
        }
    }

    /// <summary>
    /// The export provider used for WORDOPENXML (DOCX; Word 2007) files.
    /// </summary>
    public class DocxExportProvider : ExportProvider
    {
        /// <summary>
        /// Returns a new instance of the exporter.
        /// </summary>
        /// <returns>Exporter instance.</returns>
        public override Exporter NewExporter()
        {
            var e = new WordExporter();
            // This flag selects WORDOPENXML, which is also the exporter's own default.
            e.OpenXmlDocument = true;
            return e;
        }
        /// <summary>
        /// Gets a string containing the default file format extension. For example, "xls", "xlsx", "pdf", etc.
        /// </summary>
        public override string DefaultExtension
        {
            get
            {
                return ("docx");
            }
        }
        /// <summary>
        /// The format name in the Format drop-down in options dialog. The built-in name is "Word 2007 File".
        /// </summary>
        public override string FormatName
        {
            get { return Strings.SSRS.Exports.Docx.FormatName; }
        }
    }

    /// <summary>
    /// The exporter class for Word (DOC and DOCX) files. Also contains options about how to export these files.
    /// </summary>
    /// <remarks>
    /// Can export to either DOC or DOCX depending on the optional parameters the above exporters.
    /// This class also stores the additional parameters needed to create the desired Word document.
    /// </remarks>
    public class WordExporter : Exporter
    {
        /// <summary>
        /// The Default AutoFit mode leaves the document's table layout unchanged.
        /// </summary>
        private WordTableAutoFitMode _autoFit = WordTableAutoFitMode.Default;
        private bool _expandToggles;
        private bool _fixedPageWidth;
        private bool _omitHyperlinks;
        private bool _omitDrillthroughs;
        private bool _openXmlDocument = true;

        /// <summary>
        /// Gets the format for this WordExporter.
        /// </summary>
        /// <returns>String representing the expected Word or Word OpenXML output format from SSRS server.</returns>
        /// <remarks>
        /// GetFormat is expected to return the Word or Word OpenXML format ("WORD" or "WORDOPENXML") from SSRS server. 
        /// </remarks>
        protected override string GetFormat()
        {
            // The flag switches between the server's WORD and WORDOPENXML renderers.
            if (!OpenXmlDocument)
                return "WORD";
            return "WORDOPENXML";
        }
        /// <summary>
        /// Gets the DeviceInfo to be sent to the server to export to Word or OpenXMl Word files.
        /// </summary>
        /// <returns>String representing the server device information.</returns>
        /// <remarks>
        /// This method is used to setup the SSRS server API. The base implementation
        /// has the the standard server info and adds Word specific information.
        /// </remarks>
        protected override string GetDevInfo()
        {
            var devInfo = new StringBuilder();
            // The AutoFit enum is sent by its member name, so the names must match the values the
            // server accepts.
            AddValue(devInfo, "AutoFit", _autoFit.ToString());
            AddValue(devInfo, "ExpandToggles", _expandToggles.ToString());
            AddValue(devInfo, "FixedPageWidth", _fixedPageWidth.ToString());
            AddValue(devInfo, "OmitHyperlinks", _omitHyperlinks.ToString());
            AddValue(devInfo, "OmitDrillthroughs", _omitDrillthroughs.ToString());
            return devInfo.ToString();
        }
        /// <summary>
        /// Indicates whether this exporter can export the specified rangeType.
        /// </summary>
        /// <param name="rangeType">Type of Output Range desired.</param>
        /// <returns>Boolean indicating whether or not the specified OutputRangeType is supported.</returns>
        public override bool CanExportRange(OutputRangeType rangeType)
        {
            // Word output is produced as a single document, so only the whole report can be
            // exported.
            if (rangeType == OutputRangeType.All)
                return true;
            return false;
        }
        /// <summary>
        /// Gets the ExportProvider for this object.
        /// </summary>
        public override ExportProvider ExportProvider
        {
            get
            {
                // Create Word Export Provider when Word selected
                if (!OpenXmlDocument)
                    return C1SSRSDocumentSource.WordExportProvider;
                // The provider is chosen from the same flag as the format, so the extension (doc
                // or docx) always matches the output.
                return C1SSRSDocumentSource.DocxExportProvider;
            }
        }

        /// <summary>
        /// Gets or sets whether or not to create an Word 97-2003 or Word OpenXml Word 2007 document.
        /// </summary>
        public bool OpenXmlDocument { get { return _openXmlDocument; } set { _openXmlDocument = value; } }
        /// <summary>
        /// Gets or sets whether or not to autofit the content created in the Word document. The default value
        /// is WordTableAutoFitMode.Default which does not change any layout logic in the Word document.
        /// </summary>
        public WordTableAutoFitMode AutoFit { get { return _autoFit; } set { _autoFit = value; } }
        /// <summary>
        /// Gets or sets a value that indicates whether the rendering engine should expand any toggled regions in the output.
        /// </summary>
        public bool ExpandToggles { get { return _expandToggles; } set { _expandToggles = value; } }
        /// <summary>
        /// Gets or sets whether or not the fixed page size will be respected in Word. By default false,
        /// meaning that the Word file might extend beyond the page width.
        /// </summary>
        public bool FixedPageWidth { get { return _fixedPageWidth; } set { _fixedPageWidth = value; } }
        /// <summary>
        /// Gets or sets a value that indicates whether the rendering engine should ignore hyperlinks in the output.
        /// </summary>
        public bool OmitHyperlinks { get { return _omitHyperlinks; } set { _omitHyperlinks = value; } }
        /// <summary>
        /// Gets or sets a value that indicates whether the rendering engine should ignore hyperlinks
        /// that are drillthroughs in the output.
        /// </summary>
        public bool OmitDrillthroughs { get { return _omitDrillthroughs; } set { _omitDrillthroughs = value; } }
    }
}
