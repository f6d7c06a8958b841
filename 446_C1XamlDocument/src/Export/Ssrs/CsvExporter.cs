using System;
using System.IO;
using System.Text;

namespace C1.Xaml.Document.Export.Ssrs
{
    /// <summary>
    /// Class that defines the CSV export format.
    /// </summary>
    public class CsvExportProvider : ExportProvider
    {
        /// <summary>
        /// Returns a new instance of the exporter.
        /// </summary>
        /// <returns>Exporter instance.</returns>
        public override Exporter NewExporter()
        {
            return new CsvExporter();
        }

        /// <summary>
        /// Gets a string containing the default file format extension. For example, "xls", "xlsx", "pdf", etc.
        /// </summary>
        public override string DefaultExtension
        {
            get
            {
                return ("csv");
            }
        }
        /// <summary>
        /// The format name in the Format drop-down in options dialog. The built-in name is "CSV File".
        /// </summary>
        public override string FormatName
        {
            get { return Strings.SSRS.Exports.Csv.FormatName; }
        }
    }
    /// <summary>
    /// Class the performs the CSV export
    /// </summary>
    public class CsvExporter : Exporter
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public CsvExporter()
        {
        }
        /// <summary>
        /// Gets the format (CSV) for this CsvExporter.
        /// </summary>
        /// <returns>String representing the expected CSV format.</returns>
        /// <remarks>
        /// GetFormat is expected to return the format ("CSV") to be returned by the 
        /// SSRS server. 
        /// </remarks>
        protected override string GetFormat()
        {
            return "CSV";
        }
        /// <summary>
        /// Gets the DeviceInfo to be sent to the server to export to CSV format.
        /// </summary>
        /// <returns>String representing the server device information.</returns>
        /// <remarks>
        /// This method is used to setup the SSRS server API. The base implementation
        /// has the the standard server info and adds CSV specific information.
        /// </remarks>
        protected override string GetDevInfo()
        {
            // The CSV DeviceInfo is built from scratch rather than from the base settings, so only
            // CSV-specific elements are sent.
            var devInfo = new StringBuilder();
            AddValue(devInfo, "Encoding", Encoding.ToString());
            AddValue(devInfo, "ExcelMode", ExcelMode.ToString());
            // These values may contain whitespace, such as a tab delimiter or "\r\n", so they go
            // through the preserving variant and are not trimmed.
            AddValuePreserve(devInfo, "FieldDelimiter", _fieldDelimiter);
            AddValue(devInfo, "FileExtension", _fileExtension);
            AddValue(devInfo, "NoHeader", _noHeader.ToString());
            AddValuePreserve(devInfo, "Qualifier", _qualifier);
            AddValuePreserve(devInfo, "RecordDelimiter", _recordDelimiter);
            AddValuePreserve(devInfo, "SuppressLineBreaks", _suppressLineBreaks.ToString());
            // When UseFormattedValues has not been set, it follows ExcelMode, so the default
            // (ExcelMode true) sends True.
            if (_useFormattedValues.HasValue)
                AddValue(devInfo, "UseFormattedValues", _useFormattedValues.Value.ToString());
            else
                AddValue(devInfo, "UseFormattedValues", ExcelMode ? true.ToString() : false.ToString());
            return devInfo.ToString();
        }
        /// <summary>
        /// Gets the ExportProvider for this object.
        /// </summary>
        public override ExportProvider ExportProvider
        {
            get
            {
                return C1SSRSDocumentSource.CsvExportProvider;
            }
        }
        /// <summary>
        /// Gets or sets the CSV encoding type used.
        /// </summary>
        /// <value>Returns CsvExporterEncoding.</value>
		public CsvExporterEncoding Encoding { get { return _encoding; } set { _encoding = value; } }
        /// <summary>
        /// Gets or sets a value which determines if the CSV file will be compatible with Excel format.
        /// </summary>
        /// <value>True or False.</value>
		public bool ExcelMode { get { return _excelMode; } set { _excelMode = value; } }
        
        /// <summary>
        /// Gets or sets the string that is used to separate the fields in a record.
        /// </summary>
        /// <value>Returns a String.</value>
		public string FieldDelimiter { get { return _fieldDelimiter; } set { _fieldDelimiter = value; } }
        /// <summary>
        /// Gets or sets the file extension of the loaded document.
        /// </summary>
        /// <value>Returns a String.</value>
		public string FileExtension { get { return _fileExtension; } set { _fileExtension = value; } }
        /// <summary>
        /// Gets or sets a value indicating whether the csv header information gets included or not.
        /// </summary>
        /// <value>True or False.</value>
        public bool NoHeader { get { return _noHeader; } set { _noHeader = value; } }
        /// <summary>
        /// Gets or sets the character used to delimit a string in a CSV field.
        /// </summary>
        /// <value>Returns a String.</value>
		public string Qualifier { get { return _qualifier; } set { _qualifier = value; } }
        /// <summary>
        /// Gets or sets the character used to delimit record headers (that is, a new line).
        /// </summary>
        /// <value>Returns a String.</value>
		public string RecordDelimiter { get { return _recordDelimiter; } set { _recordDelimiter = value; } }
        /// <summary>
        /// Gets or sets whether to ignore hard line breaks in text boxes that are larger than the data region.
        /// </summary>
        public bool SuppressLineBreaks { get { return _suppressLineBreaks; } set { _suppressLineBreaks = value; } }
        /// <summary>
        /// Gets or sets a value indicating whether the exporter saves formatted cell values. The default is
        /// true if the ExcelMode property is true (the default), false if the ExcelMode property is false.
        /// </summary>
        /// <value>True or False.</value>
		public bool? UseFormattedValues { get { return _useFormattedValues; } set { _useFormattedValues = value; } }

        #region Fields
        private CsvExporterEncoding _encoding;
        private bool _noHeader;
        private bool _suppressLineBreaks;
        /// <summary>
        /// Defaults give an Excel-compatible CSV: comma fields, double-quote qualifier and CRLF
        /// records.
        /// </summary>
        private bool _excelMode = true;       //  Outputs CSV to be Excel compatible
        private string _fieldDelimiter = ",";
        private string _fileExtension = ".CSV";
        private string _qualifier = "\"";
        private string _recordDelimiter = "\r\n";
        /// <summary>
        /// Null means "derive from ExcelMode" when the DeviceInfo is built.
        /// </summary>
        private bool? _useFormattedValues = null;
        #endregion
    }
}
