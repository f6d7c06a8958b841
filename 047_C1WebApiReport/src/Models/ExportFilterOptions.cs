/*
 * Turns a client's string-to-string option map into a configured export filter. Create chooses a
 * subclass by the "format" key. Each subclass's CreateExportFilter builds its library filter and
 * reads options through typed getters, which fall back to a default when a key is missing or its
 * text does not parse. ToExportFilter makes a fresh folder under the system temp path and points
 * the filter at report.<Extension> inside it. Image formats choose between one file and a zip by
 * whether the output range reads as a single number. Nothing here removes the folders it creates.
 */
using C1.TorveRex;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Export;
using C1.Win.FlexReport;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;

namespace C1.Web.Api.Report.Models
{
    internal abstract class ExportFilterOptions
    {
        public abstract string Extension { get; }
        protected abstract ExportFilter CreateExportFilter();

        /// <summary>
        /// The caller's dictionary is held as given, so key case-sensitivity depends on the
        /// comparer that dictionary was built with.
        /// </summary>
        private IDictionary<string, string> Options { get; set; }

        public ExportFilterOptions(IDictionary<string, string> options)
        {
            this.Options = options;
        }

        /// <summary>
        /// Each call creates its own GUID-named folder, giving a path such as
        /// &lt;temp&gt;/&lt;tempFolderName&gt;/&lt;guid&gt;/report.pdf. CreateDirectory also
        /// creates tempFolderName if it is missing. The method is virtual so the image subclass can
        /// adjust the filter after the name is set.
        /// </summary>
        public virtual ExportFilter ToExportFilter(string tempFolderName)
        {
            var uid = Guid.NewGuid().ToString();
            var tempRoot = Path.Combine(Path.GetTempPath(), tempFolderName, uid);
            Directory.CreateDirectory(tempRoot);

            var filter = CreateExportFilter();
            filter.ShowOptions = false;
            // Extension is read at this point, so for image subclasses the file name reflects the
            // MultiFile decision made from the current options.
            filter.FileName = Path.Combine(tempRoot, $"report.{ Extension }");
            return filter;
        }

        #region Get option value

        /// <summary>
        /// Every getter follows the same rule: a missing key or text that fails to parse yields the
        /// default, and bad text never throws. bool.TryParse accepts "true" or "False" in any case,
        /// but not "1".
        /// </summary>
        internal bool GetBooleanValue(string optionName, bool defaultValue)
        {
            bool result;
            if (this.Options.ContainsKey(optionName) && bool.TryParse(this.Options[optionName], out result))
                return result;
            else
                return defaultValue;
        }

        internal int GetIntValue(string optionName, int defaultValue)
        {
            int result;
            // int.TryParse rejects "12.5" and values outside the int range, so those fall back to
            // the default.
            if (this.Options.ContainsKey(optionName) && int.TryParse(this.Options[optionName], out result))
                return result;
            else
                return defaultValue;
        }

        /// <summary>
        /// float.TryParse uses the current culture, so "150.5" may fail to parse on a server whose
        /// decimal separator is a comma and the default is returned.
        /// </summary>
        internal float GetFloatValue(string optionName, float defaultValue)
        {
            float result;
            if (this.Options.ContainsKey(optionName) && float.TryParse(this.Options[optionName], out result))
                return result;
            else
                return defaultValue;
        }

        /// <summary>
        /// The stored text is returned as it is, including an empty string; no trimming or
        /// validation is done.
        /// </summary>
        internal string GetStringValue(string optionName, string defaultValue)
        {
            if (this.Options.ContainsKey(optionName))
                return this.Options[optionName];
            else
                return defaultValue;
        }

        internal DateTime GetDateTimeValue(string optionName, DateTime defaultValue)
        {
            DateTime result;
            // Parsing uses the current culture's date formats, so the same text can succeed on one
            // server and fail on another.
            if (this.Options.ContainsKey(optionName) && DateTime.TryParse(this.Options[optionName], out result))
                return result;
            else
                return defaultValue;
        }

        internal T GetEnumValue<T>(string optionName, T defaultValue)
            where T : struct
        {
            T result;
            // Enum.TryParse here is case-sensitive. It also accepts numeric text, even a number no
            // member defines, so "99" parses as a value.
            if (this.Options.ContainsKey(optionName) && Enum.TryParse(this.Options[optionName], out result))
                return result;
            else
                return defaultValue;
        }

        /// <summary>
        /// The default may be null; ImageExportFilterOptions passes null to learn whether a range
        /// was given at all.
        /// </summary>
        internal OutputRange GetOutputRange(OutputRange defaultValue)
        {
            OutputRange result;
            if (this.Options.ContainsKey("outputRange") && OutputRange.TryParse(this.Options["outputRange"], out result))
                return result;
            else
                return defaultValue;
        }

        internal DocumentInfo GetDocumentInfo()
        {
            var info = new DocumentInfo();
            // Every text field defaults to an empty string rather than null.
            info.Author = GetStringValue("author", "");
            info.Comment = GetStringValue("comment", "");
            info.Company = GetStringValue("company", "");
            // DateTime.Now is evaluated separately for creation and revision time, so when both
            // are absent they can differ by the time between the two calls.
            info.CreationTime = GetDateTimeValue("creationTime", DateTime.Now);
            info.Creator = GetStringValue("creator", "");
            // Splitting does not trim, so "a, b" gives ["a", " b"]. A missing key gives an array
            // holding one empty string, not an empty array.
            info.Keywords = GetStringValue("keywords", "").Split(','); ;
            info.Manager = GetStringValue("manager", "");
            info.Operator = GetStringValue("operator", "");
            info.Producer = GetStringValue("producer", "");
            info.RevisionTime = GetDateTimeValue("revisionTime", DateTime.Now);
            info.Subject = GetStringValue("subject", "");
            info.Title = GetStringValue("title", "");
            return info;
        }
        #endregion

        #region Factory
        /// <summary>
        /// The format name is matched case-sensitively. A missing "format" key or an unlisted value
        /// falls out of the switch and throws NotSupportedException with no message.
        /// </summary>
        public static ExportFilterOptions Create(IDictionary<string, string> options)
        {
            string format;
            if (options.TryGetValue("format", out format))
            {
                switch (format)
                {
                    case "pdf":
                        return new PdfExportFilterOptions(options);
                    case "html":
                        return new HtmlExportFilterOptions(options);
                    case "rtf":
                        return new RtfExportFilterOptions(options);
                    case "docx":
                        return new DocxExportFilterOptions(options);
                    case "xls":
                        return new XlsExportFilterOptions(options);
                    case "xlsx":
                        return new XlsxExportFilterOptions(options);
                    case "tiff":
                        return new TiffExportFilterOptions(options);
                    case "bmp":
                        return new BmpExportFilterOptions(options);
                    case "png":
                        return new PngExportFilterOptions(options);
                    case "jpg":
                        return new JpegExportFilterOptions(options);
                    case "gif":
                        return new GifExportFilterOptions(options);
                    // "zip" selects metafile export, the same pairing ExportDescriptorExtensions
                    // uses.
                    case "zip":
                        return new MetaExportFilterOptions(options);
                }
            }

            throw new NotSupportedException();
        }
        #endregion
    }

    internal class HtmlExportFilterOptions : ExportFilterOptions
    {
        public override string Extension => "html";
        public HtmlExportFilterOptions(IDictionary<string, string> options) : base(options) { }

        protected override ExportFilter CreateExportFilter()
        {
            // SingleFile is always true and cannot be changed through options; only paged and
            // outputRange come from the client.
            return new HtmlFilter
            {
                SingleFile = true,
                Paged = this.GetBooleanValue("paged", true),
                Range = this.GetOutputRange(OutputRange.All)
            };
        }
    }

    internal class PdfExportFilterOptions : ExportFilterOptions
    {
        public override string Extension => "pdf";
        public PdfExportFilterOptions(IDictionary<string, string> options) : base(options) { }

        protected override ExportFilter CreateExportFilter()
        {
            // PdfSecurityOptions uses a nested initializer without new, so these assignments go to
            // the object the filter already holds rather than to a new one.
            return new PdfFilter
            {
                EmbedFonts = this.GetBooleanValue("embedFonts", false),
                PdfACompatible = this.GetBooleanValue("pdfACompatible", true),
                UseCompression = this.GetBooleanValue("useCompression", true),
                UseOutlines = this.GetBooleanValue("useOutlines", true),
                PdfSecurityOptions =
                {
                    AllowCopyContent = this.GetBooleanValue("allowCopyContent", true),
                    AllowEditAnnotations = this.GetBooleanValue("allowEditAnnotations", true),
                    AllowEditContent = this.GetBooleanValue("allowEditContent", true),
                    AllowPrint = this.GetBooleanValue("allowPrint", true),
                    OwnerPassword = this.GetStringValue("ownerPassword", ""),
                    UserPassword = this.GetStringValue("userPassword", ""),
                    EncryptionType = GetEnumValue("encryptionType", PdfEncryptionType.Standard40)
                },
                Range = this.GetOutputRange(OutputRange.All),
                DocumentInfo = this.GetDocumentInfo()
            };
        }
    }

    internal class RtfExportFilterOptions : ExportFilterOptions
    {
        public override string Extension => "rtf";
        public RtfExportFilterOptions(IDictionary<string, string> options) : base(options) { }

        protected override ExportFilter CreateExportFilter()
        {
            return new RtfFilter
            {
                Paged = this.GetBooleanValue("paged", true),
                Range = this.GetOutputRange(OutputRange.All),
                OpenXml = this.GetBooleanValue("openXml", false),
                ShapesWord2007Compatible = this.GetBooleanValue("shapesWord2007Compatible", true)
            };
        }
    }

    /// <summary>
    /// DOCX reuses the RTF filter and changes only the openXml fallback to true. An explicit
    /// "openXml": "false" still yields false.
    /// </summary>
    internal class DocxExportFilterOptions : RtfExportFilterOptions
    {
        public DocxExportFilterOptions(IDictionary<string, string> options) : base(options) { }
        public override string Extension => "docx";

        protected override ExportFilter CreateExportFilter()
        {
            // The base method returns an RtfFilter, so the cast succeeds here. The cast is what
            // makes OpenXml reachable.
            var filter = base.CreateExportFilter() as RtfFilter;
            filter.OpenXml = this.GetBooleanValue("openXml", true);
            return filter;
        }
    }

    internal class XlsExportFilterOptions : ExportFilterOptions
    {
        public override string Extension => "xls";
        public XlsExportFilterOptions(IDictionary<string, string> options) : base(options) { }

        protected override ExportFilter CreateExportFilter()
        {
            return new XlsFilter
            {
                Tolerance = this.GetIntValue("tolerance", 0),
                PictureLayer = this.GetBooleanValue("pictureLayer", false),
                OpenXml = this.GetBooleanValue("openXml", false),
                SheetName = this.GetStringValue("sheetName", "Sheet1"),
                DocumentInfo = this.GetDocumentInfo()
            };
        }
    }

    /// <summary>
    /// XLSX reuses the XLS filter the same way and changes only the openXml fallback to true.
    /// </summary>
    internal class XlsxExportFilterOptions : XlsExportFilterOptions
    {
        public override string Extension => "xlsx";
        public XlsxExportFilterOptions(IDictionary<string, string> options) : base(options) { }

        protected override ExportFilter CreateExportFilter()
        {
            var filter = base.CreateExportFilter() as XlsFilter;
            filter.OpenXml = this.GetBooleanValue("openXml", true);
            return filter;
        }
    }

    internal class TiffExportFilterOptions : ExportFilterOptions
    {
        public override string Extension => "tiff";
        public TiffExportFilterOptions(IDictionary<string, string> options) : base(options) { }

        protected override ExportFilter CreateExportFilter()
        {
            // TIFF derives directly from the base class, so it always names a single .tiff file
            // whatever range is given.
            return new TiffFilter
            {
                Monochrome = this.GetBooleanValue("monochrome", true),
                Resolution = this.GetFloatValue("resolution", 300),
                Range = this.GetOutputRange(OutputRange.All)
            };
        }
    }

    internal abstract class ImageExportFilterOptions : ExportFilterOptions
    {
        protected abstract string ImageExtension { get; }
        /// <summary>
        /// The output range is re-read from the options on every access. Null is the fallback here,
        /// so a missing or unparseable range gives null. CreateExportFilter in the subclasses uses
        /// OutputRange.All instead.
        /// </summary>
        private OutputRange OutputRange => this.GetOutputRange(null);
        private bool MultiFile
        {
            get
            {
                int pageIndex;
                // Single-file output is chosen only when a range parsed and its text is an
                // integer. A missing range yields null, which means MultiFile and a "zip"
                // extension.
                return OutputRange == null || !int.TryParse(OutputRange.ToString(), out pageIndex);
            }
        }

        /// <summary>
        /// For example, a single-number range on PNG gives "png", while no range gives "zip".
        /// </summary>
        public override string Extension => MultiFile ? "zip" : this.ImageExtension;
        public ImageExportFilterOptions(IDictionary<string, string> options) : base(options) { }

        public override ExportFilter ToExportFilter(string tempFolderName)
        {
            var filter = base.ToExportFilter(tempFolderName);
            // Uses the same MultiFile result that chose the file extension, so the zip setting and
            // the .zip name agree for the same options.
            filter.UseZipForMultipleFiles = MultiFile;
            return filter;
        }
    }

    internal class BmpExportFilterOptions : ImageExportFilterOptions
    {
        protected override string ImageExtension => "bmp";
        public BmpExportFilterOptions(IDictionary<string, string> options) : base(options) { }

        protected override ExportFilter CreateExportFilter()
        {
            return new BmpFilter
            {
                Resolution = this.GetFloatValue("resolution", 300),
                Range = this.GetOutputRange(OutputRange.All)
            };
        }
    }

    internal class PngExportFilterOptions : ImageExportFilterOptions
    {
        protected override string ImageExtension => "png";
        public PngExportFilterOptions(IDictionary<string, string> options) : base(options) { }

        protected override ExportFilter CreateExportFilter()
        {
            return new PngFilter
            {
                Resolution = this.GetFloatValue("resolution", 300),
                Range = this.GetOutputRange(OutputRange.All)
            };
        }
    }

    internal class JpegExportFilterOptions : ImageExportFilterOptions
    {
        protected override string ImageExtension => "jpg";
        public JpegExportFilterOptions(IDictionary<string, string> options) : base(options) { }

        protected override ExportFilter CreateExportFilter()
        {
            return new JpegFilter
            {
                Resolution = this.GetFloatValue("resolution", 300),
                Range = this.GetOutputRange(OutputRange.All)
            };
        }
    }

    internal class GifExportFilterOptions : ImageExportFilterOptions
    {
        protected override string ImageExtension => "gif";
        public GifExportFilterOptions(IDictionary<string, string> options) : base(options) { }

        protected override ExportFilter CreateExportFilter()
        {
            return new GifFilter
            {
                Resolution = this.GetFloatValue("resolution", 300),
                Range = this.GetOutputRange(OutputRange.All)
            };
        }
    }

    internal class MetaExportFilterOptions : ImageExportFilterOptions
    {
        /// <summary>
        /// The metafile ImageExtension is "zip", so its extension is "zip" whether or not MultiFile
        /// is true.
        /// </summary>
        protected override string ImageExtension => "zip";
        public MetaExportFilterOptions(IDictionary<string, string> options) : base(options) { }

        protected override ExportFilter CreateExportFilter()
        {
            return new MetafileFilter
            {
                MetafileType = this.GetEnumValue("metafileType", EmfType.EmfPlusDual),
                Range = this.GetOutputRange(OutputRange.All)
            };
        }
    }
}
