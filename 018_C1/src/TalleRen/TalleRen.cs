using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Xml;
using System.Reflection;
using System.Collections.Generic;
using C1.FenleVel;
using C1.TalleRen.Util.ScriptEngine;
using C1.Win.Localization;

using C1CategoryAttribute = C1.FenleVel.C1CategoryAttribute;
using C1DescriptionAttribute = C1.FenleVel.C1DescriptionAttribute;
namespace C1.TalleRen
{
    /// <summary>
    /// Represents a <see cref="TalleRen"/> (multi-banded layout) that can be rendered to printer or preview.
    /// </summary>
    [ToolboxBitmap(typeof(C1PrintDocument), @"TalleRen.TalleRen.png")]
    [C1Description(typeof(TalleRenStrings), "TalleRen", "VelteNor Report. Represents a banded report that can be rendered to printer, preview or exported to an external format.")]
    [Designer("C1.TalleRen.Design.ReportDesigner, C1.TalleRen.4.Design, Version=4.0.20203.457")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("0483DF21-24A7-4227-85AA-EE344E25173F")]
    [LicenseProvider()]
    [DefaultProperty("ReportName")]
    public partial class TalleRen : Component, ISupportInitialize, C1.TalleRen.Util.IFontOwner, ITalleRen
    {
        #region Semi-public members: events, declarations, structures, variables

        internal const double c_RenderDocStagePercent = 0.7;
        internal const double c_RenderOverlaysStagePercent = 1 - c_RenderDocStagePercent;
        internal const MeasurementDeviceEnum c_DefCreationDevice = MeasurementDeviceEnum.Printer;
        internal const PageRenderingMode c_DefPageRenderingMode = PageRenderingMode.Default;
        private const bool c_DefDefaultRightToLeft = false;

        private const string GlobalScriptName = "GlobalScripts";

        internal string _name;
        internal object _tag;

        internal ArrayList _groups;
        internal ArrayList _sections;
        internal ArrayList _fields;

        [SmartAssembly.Attributes.DoNotObfuscate]
        internal DataSource _dataSource;
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal Layout _layout;
        internal C1.TalleRen.Util.FontHolder _font;

        internal int _maxPages;
        internal bool _doEvents;

        internal String _onOpen;
        internal String _onClose;
        internal String _onNoData;
        internal String _onPage;
        internal String _onError;
        internal String _globalScripts;

        internal bool _isDirty;

        internal int _outlineRootLevel;
        internal int _labelOffset;

        internal GrowShrinkModeEnum _gsMode;
        internal bool _ignoreScriptErrors;
        internal bool _exposeScriptObjects;

        internal CompatibilityOptions _compatibilityOptions;
        internal FontProcessingOptions _fontProcessingOptions;

        internal PageRenderingMode _pageRenderingMode;

        private bool? _rightToLeft;

        internal ReportScript _script;
        internal TalleRen _ownerReport;
        internal bool? _ownerRightToLeft;

        static Build s_LineSpacingBuild = Build.ParseFromString("0.0.20091.52011");
        static Build s_XBarcodesBuild = Build.ParseFromString("0.0.20152.60");

        internal ArrayList _sortedFields;

        internal bool _cancel;
        internal bool _cancelSR;

        internal bool _isRendering;

        [SmartAssembly.Attributes.DoNotObfuscate]
        internal PrintDoc _printDoc;

        internal ExportFilter _exportFilter;

        internal ReportInfo _reportInfo;

        internal int _recordsPerPage;
        internal bool _colorizeHyperlinks;

        // for 'Track maximum pages rendered'
        internal int _customPageCount;
        internal int _customStartPageNo;
        internal ReportPagesAddedEventHandler _reportPagesAdded;

        internal double _leftMarginBeforeSubreport;

        internal static Util.TblPersister.PropDesc[] xszDataSourceProps = new Util.TblPersister.PropDesc[]
        {
            new Util.TblPersister.PropDesc("ConnectionString"),
            new Util.TblPersister.PropDesc("RecordSource"),
            new Util.TblPersister.PropDesc("Filter"),
            new Util.TblPersister.PropDesc("MaxRecords"),
            new Util.TblPersister.PropDesc("MinRecords"),
            new Util.TblPersister.PropDesc("CommandTimeOut"),
            new Util.TblPersister.PropDesc("IsolationLevel"),
            new Util.TblPersister.PropDesc("DataProvider"),
        };

        internal static Util.TblPersister.PropDesc[] xszLayoutProps = new Util.TblPersister.PropDesc[]
        {
            new Util.TblPersister.PropDesc("Width"),
            new Util.TblPersister.PropDesc("MarginLeft"),
            new Util.TblPersister.PropDesc("MarginTop"),
            new Util.TblPersister.PropDesc("MarginRight"),
            new Util.TblPersister.PropDesc("MarginBottom"),
            new Util.TblPersister.PropDesc("Orientation"),
            new Util.TblPersister.PropDesc("Columns"),
            new Util.TblPersister.PropDesc("ColumnLayout"),
            new Util.TblPersister.PropDesc("PaperSize"),
            new Util.TblPersister.PropDesc("CustomWidth"),
            new Util.TblPersister.PropDesc("CustomHeight"),
            new Util.TblPersister.PropDesc("PageHeader"),
            new Util.TblPersister.PropDesc("PageFooter"),
            new Util.TblPersister.PropDesc("Picture"),
            new Util.TblPersister.PropDesc("PictureAlign"),
            new Util.TblPersister.PropDesc("PictureScale"),
            new Util.TblPersister.PropDesc("PictureShow"),
            new Util.TblPersister.PropDesc("LabelSpacingX"),
            new Util.TblPersister.PropDesc("LabelSpacingY"),
        };

        internal static Util.TblPersister.PropDesc[] xszFontProps = new Util.TblPersister.PropDesc[]
        {
            new Util.TblPersister.PropDesc("Bold"),
            new Util.TblPersister.PropDesc("Italic"),
            new Util.TblPersister.PropDesc("Underline"),
            new Util.TblPersister.PropDesc("Strikethrough"),
            new Util.TblPersister.PropDesc("Name"),
            new Util.TblPersister.PropDesc("Size"),
        };

        internal static Util.TblPersister.PropDesc[] xszGroupProps = new Util.TblPersister.PropDesc[]
        {
            new Util.TblPersister.PropDesc("Name"),
            new Util.TblPersister.PropDesc("GroupBy"),
            new Util.TblPersister.PropDesc("Sort"),
            new Util.TblPersister.PropDesc("KeepTogether"),
            new Util.TblPersister.PropDesc("Tag"),
        };

        internal static Util.TblPersister.PropDesc[] xszSectionProps = new Util.TblPersister.PropDesc[]
        {
            new Util.TblPersister.PropDesc("Name"),
            new Util.TblPersister.PropDesc("Type"),
            new Util.TblPersister.PropDesc("Height"),
            new Util.TblPersister.PropDesc("KeepTogether"),
            new Util.TblPersister.PropDesc("ForcePageBreak"),
            new Util.TblPersister.PropDesc("Visible"),
            new Util.TblPersister.PropDesc("CanGrow"),
            new Util.TblPersister.PropDesc("CanShrink"),
            new Util.TblPersister.PropDesc("BackColor"),
            new Util.TblPersister.PropDesc("Repeat"),
            new Util.TblPersister.PropDesc("OnFormat"),
            new Util.TblPersister.PropDesc("OnPrint"),
            new Util.TblPersister.PropDesc("Tag"),
            new Util.TblPersister.PropDesc("PrintAtPageBottom")
        };

        internal static Util.TblPersister.PropDesc[] xszCode49Props = new Util.TblPersister.PropDesc[]
        {
            new Util.TblPersister.PropDesc("Grouping"), 
            new Util.TblPersister.PropDesc("Group"), 
        };

        internal static Util.TblPersister.PropDesc[] xszDataMatrixProps = new Util.TblPersister.PropDesc[]
        {
            new Util.TblPersister.PropDesc("EccMode"), 
            new Util.TblPersister.PropDesc("Ecc200SymbolSize"), 
            new Util.TblPersister.PropDesc("Ecc200EncodingMode"), 
            new Util.TblPersister.PropDesc("Ecc000_140SymbolSize"), 
            new Util.TblPersister.PropDesc("StructuredAppend"),
            new Util.TblPersister.PropDesc("StructureNumber"), 
            new Util.TblPersister.PropDesc("FileIdentifier")
        };

        internal static Util.TblPersister.PropDesc[] xszGS1CompositeProps = new Util.TblPersister.PropDesc[]
        {
            new Util.TblPersister.PropDesc("Type"),
            new Util.TblPersister.PropDesc("Value"),
        };

        internal static Util.TblPersister.PropDesc[] xszMicroPDF417Props = new Util.TblPersister.PropDesc[]
        {
            new Util.TblPersister.PropDesc("CompactionMode"),
            new Util.TblPersister.PropDesc("FileID"),
            new Util.TblPersister.PropDesc("SegmentCount"),
            new Util.TblPersister.PropDesc("SegmentIndex"),
            new Util.TblPersister.PropDesc("Version"),
        };

        internal static Util.TblPersister.PropDesc[] xszPDF417Props = new Util.TblPersister.PropDesc[]
        {
            new Util.TblPersister.PropDesc("Column"),
            new Util.TblPersister.PropDesc("Row"),
            new Util.TblPersister.PropDesc("ErrorLevel"),
            new Util.TblPersister.PropDesc("Type"),
        };

        internal static Util.TblPersister.PropDesc[] xszQRCodeProps = new Util.TblPersister.PropDesc[]
        {
            new Util.TblPersister.PropDesc("Model"),
            new Util.TblPersister.PropDesc("ErrorLevel"),
            new Util.TblPersister.PropDesc("Version"),
            new Util.TblPersister.PropDesc("Mask"),
            new Util.TblPersister.PropDesc("Connection"),
            new Util.TblPersister.PropDesc("ConnectionNumber"),
            new Util.TblPersister.PropDesc("Encoding"),
        };

        internal static Util.TblPersister.PropDesc[] xszRssExpandedStackedProps = new Util.TblPersister.PropDesc[]
        {
            new Util.TblPersister.PropDesc("RowCount"), 
        };

        internal static Util.TblPersister.PropDesc[] xszSizeOptionsProps = new Util.TblPersister.PropDesc[]
        {
            new Util.TblPersister.PropDesc("ModuleSize"),
            new Util.TblPersister.PropDesc("NarrowWideRatio"),
            new Util.TblPersister.PropDesc("SizeMode"),
            new Util.TblPersister.PropDesc("BarHeight"),
            new Util.TblPersister.PropDesc("SupplementSpacing"),
        };

        internal static Util.TblPersister.PropDesc[] xszBarcodeOptionsProps = new Util.TblPersister.PropDesc[]
        {
            new Util.TblPersister.PropDesc("CheckSumEnabled"),
            new Util.TblPersister.PropDesc("CaptionGrouping"),
            new Util.TblPersister.PropDesc("TextAlign"),
            new Util.TblPersister.PropDesc("SupplementNumber"),
            new Util.TblPersister.PropDesc("BarDirection"),
            new Util.TblPersister.PropDesc("CaptionPosition"),

            new Util.TblPersister.PropDesc("SizeOptions", null, xszSizeOptionsProps),
            new Util.TblPersister.PropDesc("QRCode", null, xszQRCodeProps),
            new Util.TblPersister.PropDesc("Code49", null, xszCode49Props),
            new Util.TblPersister.PropDesc("PDF417", null, xszPDF417Props),
            new Util.TblPersister.PropDesc("MicroPDF417", null, xszMicroPDF417Props),
            new Util.TblPersister.PropDesc("GS1Composite", null, xszGS1CompositeProps), 
            new Util.TblPersister.PropDesc("RssExpandedStacked", null, xszRssExpandedStackedProps),
            new Util.TblPersister.PropDesc("DataMatrix", null, xszDataMatrixProps), 
        };

        internal static Util.TblPersister.PropDesc[] xszFieldProps = new Util.TblPersister.PropDesc[]
        {
            new Util.TblPersister.PropDesc("Name"),
            new Util.TblPersister.PropDesc("Section"),
            new Util.TblPersister.PropDesc("Text"),
            new Util.TblPersister.PropDesc("Calculated"),
            new Util.TblPersister.PropDesc("Format"),
            new Util.TblPersister.PropDesc("BarCode"),
            new Util.TblPersister.PropDesc("CheckBox"),
            new Util.TblPersister.PropDesc("RTF"),
            new Util.TblPersister.PropDesc("Left"),
            new Util.TblPersister.PropDesc("Top"),
            new Util.TblPersister.PropDesc("Width"),
            new Util.TblPersister.PropDesc("Height"),
            new Util.TblPersister.PropDesc("ZOrder"),
            new Util.TblPersister.PropDesc("Align"),
            new Util.TblPersister.PropDesc("BackColor"),
            new Util.TblPersister.PropDesc("RightToLeft"),
            new Util.TblPersister.PropDesc("BackStyle"),
            new Util.TblPersister.PropDesc("ForeColor"),
            new Util.TblPersister.PropDesc("BorderStyle"),
            new Util.TblPersister.PropDesc("LineWidth"),
            new Util.TblPersister.PropDesc("BorderColor"),
            new Util.TblPersister.PropDesc("LineSlant", null, null, true, false),
            new Util.TblPersister.PropDesc("Picture"),
            new Util.TblPersister.PropDesc("PictureAlign"),
            new Util.TblPersister.PropDesc("PictureScale"),
            new Util.TblPersister.PropDesc("MarginLeft"),
            new Util.TblPersister.PropDesc("MarginTop"),
            new Util.TblPersister.PropDesc("MarginRight"),
            new Util.TblPersister.PropDesc("MarginBottom"),
            new Util.TblPersister.PropDesc("Visible"),
            new Util.TblPersister.PropDesc("HideDuplicates"),
            new Util.TblPersister.PropDesc("RunningSum"),
            new Util.TblPersister.PropDesc("ForcePageBreak"),
            new Util.TblPersister.PropDesc("WordWrap"),
            new Util.TblPersister.PropDesc("LineSpacing"),
            new Util.TblPersister.PropDesc("CanGrow"),
            new Util.TblPersister.PropDesc("CanShrink"),
            new Util.TblPersister.PropDesc("Anchor"),
            new Util.TblPersister.PropDesc("TextDirection", null, null, true, false),
            new Util.TblPersister.PropDesc("TextAngle"),
            new Util.TblPersister.PropDesc("Font", null, xszFontProps),
            new Util.TblPersister.PropDesc("Subreport"),
            new Util.TblPersister.PropDesc("Tag"),
            new Util.TblPersister.PropDesc("LinkTarget"),
            new Util.TblPersister.PropDesc("KeepTogether"),
            new Util.TblPersister.PropDesc("Locked"),

            new Util.TblPersister.PropDesc("BarcodeOptions", null, xszBarcodeOptionsProps),
        };

        internal static Util.TblPersister.PropDesc[] xszReportInfoProps = new Util.TblPersister.PropDesc[]
        {
            new Util.TblPersister.PropDesc("Author"),
            new Util.TblPersister.PropDesc("Title"),
            new Util.TblPersister.PropDesc("Subject"),
            new Util.TblPersister.PropDesc("Keywords"),
            new Util.TblPersister.PropDesc("Creator"),
        };

        internal static Util.TblPersister.PropDesc[] xszCompatibilityOptions = new Util.TblPersister.PropDesc[]
        {
            new Util.TblPersister.PropDesc("OldTypesConversion"),
            new Util.TblPersister.PropDesc("StretchBarCodesAsImages"),
            new Util.TblPersister.PropDesc("UseGdiLinesInPdfExport"),
            new Util.TblPersister.PropDesc("UseCompatibleBarcode"),
        };

        internal static Util.TblPersister.PropDesc[] xszFontProcessingOptions = new Util.TblPersister.PropDesc[]
        {
            new Util.TblPersister.PropDesc("FontHandling"),
            new Util.TblPersister.PropDesc("SubstitutionFallbackFontName"),
            new Util.TblPersister.PropDesc("UseOldSubstitutionAlgorithm"),
            new Util.TblPersister.PropDesc("EmbeddedFontsGlyphsBuildMode"),
        };

        internal static Util.TblPersister.PropDesc[] xszReportProps = new Util.TblPersister.PropDesc[]
        {
            new Util.TblPersister.PropDesc("ReportName", "Name", null),
            new Util.TblPersister.PropDesc("ReportInfo", null, xszReportInfoProps),
            new Util.TblPersister.PropDesc("DataSource", null, xszDataSourceProps),
            new Util.TblPersister.PropDesc("Layout", null, xszLayoutProps),
            new Util.TblPersister.PropDesc("Font", null, xszFontProps),
            new Util.TblPersister.PropDesc("RightToLeft"),
            new Util.TblPersister.PropDesc("OnOpen"),
            new Util.TblPersister.PropDesc("OnClose"),
            new Util.TblPersister.PropDesc("OnNoData"),
            new Util.TblPersister.PropDesc("OnPage"),
            new Util.TblPersister.PropDesc("OnError"),
            new Util.TblPersister.PropDesc("GlobalScripts"),
            new Util.TblPersister.PropDesc("MaxPages"),
            new Util.TblPersister.PropDesc("DoEvents"),
            new Util.TblPersister.PropDesc("Tag"),
            new Util.TblPersister.PropDesc("GrowShrinkMode"),
            new Util.TblPersister.PropDesc("IgnoreScriptErrors"),
            new Util.TblPersister.PropDesc("ExposeScriptObjects"),
            new Util.TblPersister.PropDesc("RecordsPerPage"),
            new Util.TblPersister.PropDesc("OutlineRootLevel"),
            new Util.TblPersister.PropDesc("UseGdiPlusTextRendering"),
            new Util.TblPersister.PropDesc("EmfType"),
            new Util.TblPersister.PropDesc("ColorizeHyperlinks"),
            new Util.TblPersister.PropDesc("PageRenderingMode"),
            new Util.TblPersister.PropDesc("CompatibilityOptions", null, xszCompatibilityOptions),
            new Util.TblPersister.PropDesc("FontProcessingOptions", null, xszFontProcessingOptions),
        };

        #endregion

        #region ** fields

        #region ** GetReportList methods

        /// <summary>
        /// Gets a list of report names from the specified <see cref="XmlDocument"/> that represents report definition(s).
        /// </summary>
        /// <param name="stream">Stream containing XML definition(s) of report(s).</param>
        /// <returns>List of report names.</returns>
        public static string[] GetReportList(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.Load(stream);
            return GetReportList(doc);
        }

        /// <summary>
        /// Gets a list of report names from the specified <see cref="XmlDocument"/> that represents report definition(s).
        /// </summary>
        /// <param name="fileName">Path to file containing XML definition(s) of report(s).</param>
        /// <returns>List of report names.</returns>
        public static string[] GetReportList(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.Load(fileName);
            return GetReportList(doc);
        }

        /// <summary>
        /// Gets a list of report names from the specified <see cref="XmlDocument"/> that represents report definition(s).
        /// </summary>
        /// <param name="doc">XML document containing XML definition(s) of report(s).</param>
        /// <returns>List of report names.</returns>
        public static string[] GetReportList(XmlDocument doc)
        {
            XmlNodeList nl = doc.SelectNodes("Reports/Report/Name");
            if (nl.Count < 1)
                return null;
            string[] sr = (string[])Array.CreateInstance(typeof(string), nl.Count);
            for (int i = 0; i < nl.Count; i++)
            {
                sr[i] = nl[i].InnerText;
            }
            return sr;
        }
        #endregion

        #region Service default implementations
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static ServiceBag Services
        {
            get
            {
                return s_services;
            }
        }

        static ServiceBag s_services = new ServiceBag();
        
        #endregion

        #region Default static properties
        private static bool s_DefaultRightToLeft = c_DefDefaultRightToLeft;
        
        public static bool DefaultRightToLeft
        {
            get
            {
                return s_DefaultRightToLeft;
            }
            set
            {
                s_DefaultRightToLeft = value;
            }
        }
        #endregion
        #endregion

        #region ** object model

        #region ** Misc ITalleRen members
        /// <summary>
        /// Send start init event to the report.
        /// </summary>
        public void BeginInit()
        {
            _layout._doc.BeginInit();
        }

        /// <summary>
        /// Send end init event to the report.
        /// </summary>
        public void EndInit()
        {
            _layout._doc.EndInit();
        }

        /// <summary>
        /// Clears the rendered pages from this Report.
        /// </summary>
        public void ClearGeneratedPages()
        {
            Layout.ClearDoc();
        }

        /// <summary>
        /// Retrieves a list of report names from an XML report definition file.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <returns>List of report names found in the file.</returns>
        public string[] GetReportInfo(string fileName)
        {
            return GetReportList(fileName);
        }

        /// <summary>
        /// Retrieves a list of report names from an XML report definition file.
        /// </summary>
        /// <param name="doc">Report definition XML document.</param>
        /// <returns>List of report names found in the file.</returns>
        public string[] GetReportInfo(XmlDocument doc)
        {
            return GetReportList(doc);
        }

        /// <summary>
        /// Loads the structure of a report from an XML stream.
        /// The load method overwrites only the report structure, not the report data.
        /// </summary>
        /// <param name="stream">Stream that contains report definition.</param>
        /// <param name="reportName">Name of the report to load.</param>
        /// <remarks>
        /// This method only loads report layout, not the data. 
        /// In order to load a complete report (layout and data), 
        /// you set the data source by calling <see cref="TalleRen.DataSource"/> property.        
        /// Note that <see cref="TalleRen"/> is the master report.
        /// </remarks>
        public void Load(Stream stream, string reportName)
        {
            if (_isRendering)
                throw new Exception(TalleRenStrings.Busy);
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.Load(stream);
            Load(doc, reportName);
        }

        /// <summary>
        /// Loads the structure of a report from an XML document file.
        /// The load method overwrites only the report structure, not the report data.
        /// </summary>
        /// <param name="fileName">File name to load.</param>
        /// <param name="reportName">Name of the report to load.</param>
        /// <remarks>
        /// This method only loads report layout, not the data. 
        /// In order to load a complete report (layout and data), 
        /// you set the data source by calling <see cref="TalleRen.DataSource"/> property.        
        /// Note that <see cref="TalleRen"/> is the master report.
        /// </remarks>
        public void Load(string fileName, string reportName)
        {
            if (_isRendering)
                throw new Exception(TalleRenStrings.Busy);
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.Load(fileName);
            Load(doc, reportName);
        }


        /// <summary>
        /// Loads the structure of a report from an XML document stream.
        /// The load method overwrites only the report structure, not the report data.
        /// </summary>
        /// <param name="doc">XmlDocument that represents report definition.</param>
        /// <param name="reportName">Name of the report to load.</param>
        /// <remarks>
        /// This method only loads report layout, not the data. 
        /// In order to load a complete report (layout and data), 
        /// you set the data source by calling <see cref="TalleRen.DataSource"/> property.        
        /// Note that <see cref="TalleRen"/> is the master report.
        /// </remarks>
        public void Load(XmlDocument doc, string reportName)
        {
            if (_isRendering)
                throw new Exception(TalleRenStrings.Busy);
            string fn = doc.BaseURI;
            if (fn.StartsWith("file:///"))
                fn = fn.Substring(8);

            string[] sar = GetReportInfo(doc);
            if (sar == null || sar.Length == 0)
                throw new ArgumentException(string.Format(TalleRenStrings.NoReportDefinitions, fn));

            foreach (string s in sar)
            {
                if (string.Compare(s, reportName, true, CultureInfo.CurrentCulture) == 0)
                {
                    this.ReportName = s;
                    break;
                }
            }

            XmlNode report = null;
            foreach (XmlNode n in doc.SelectNodes("Reports/Report/Name"))
            {
                if (string.Compare(n.InnerText, reportName, true, CultureInfo.InvariantCulture) == 0)
                {
                    report = n.ParentNode;
                    break;
                }
            }

            if (report == null)
                throw new ArgumentException(string.Format(TalleRenStrings.ReportNotFound, reportName, fn));

            if (fn.Length > 0)
                Util.PictureHolder.SetDefaultPath(fn);

            Load(report, true);
        }

        internal void Load(XmlNode report, bool clearDocument)
        {
            Clear(clearDocument);
            Util.TblPersister.Load(this, xszReportProps, report);

            // version of the saved definition (only year/version/build are compared)
            Build version = null;
            XmlAttribute versionAttr = report.Attributes["version"];
            if (versionAttr != null)
            {
                version = Build.ParseFromString(versionAttr.InnerText);
                if (version != null)
                {
                    version.Major = 0;
                    version.Minor = 0;
                }
            }

            bool fixBarCodes = false;
            if (version == null || Build.Compare(version, s_XBarcodesBuild) < 0)
            {
                _compatibilityOptions.UseCompatibleBarcode = true;
                fixBarCodes = true;
            }
            bool hasBackStyle = report.SelectSingleNode("Fields/Field/BackStyle") != null;

            // groups
            _groups = new ArrayList();
            XmlNodeList nodes = report.SelectNodes("Groups/Group");
            for (int i = 0; i < nodes.Count; i++)
            {
                Group g = new Group(this);
                Util.TblPersister.Load(g, xszGroupProps, nodes[i]);
                _groups.Add(g);
            }

            // sections
            _sections = new ArrayList();
            nodes = report.SelectNodes("Sections/Section");
            for (int i = 0; i < nodes.Count; i++)
            {
                Section s = new Section(this);
                Util.TblPersister.Load(s, xszSectionProps, nodes[i]);
                int index = i;
                XmlNode typeNode = nodes[i].SelectSingleNode("Type");
                if (typeNode != null)
                {
                    try
                    {
                        index = int.Parse(typeNode.InnerText, NumberStyles.Any, CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                    }
                }
                if (index < 0)
                    index = i;
                while (_sections.Count <= index)
                    _sections.Add(new Section(this));
                _sections[index] = s;
            }

            // fields
            _fields = new ArrayList();
            nodes = report.SelectNodes("Fields/Field");
            for (int i = 0; i < nodes.Count; i++)
            {
                XmlNode node = nodes[i];
                Field f = CreateField(node);
                f._ownerReport = this;

                XmlNodeList shapeNodes = node.SelectNodes("Shape");
                if (shapeNodes.Count > 0)
                {
                    XmlNode shapeNode = shapeNodes[0];
                    XmlAttribute typeAttr = shapeNode.Attributes["Type"];
                    if (typeAttr != null)
                    {
                        try
                        {
                            ShapeBase shape = ShapeBase.CreateShape((ShapeType)Enum.Parse(typeof(ShapeType), typeAttr.Value), f);
                            f.Shape = shape;
                            Util.TblPersister.PropDesc[] props = f.Shape.GetSaveLoadProps();
                            if (props != null)
                                Util.TblPersister.Load(shape, props, shapeNode);
                        }
                        catch
                        {
                        }
                    }
                }

                if (node.SelectNodes("Font").Count > 0)
                    f.Font = new C1.TalleRen.Util.FontHolder(this);

                Util.TblPersister.Load(f, xszFieldProps, node);

                if (fixBarCodes)
                    FixBarCodeType(f);
                if (version == null || Build.Compare(version, s_LineSpacingBuild) < 0)
                    f.LineSpacing = 100;
                if (hasBackStyle && !C1.FenleVel.Utils.IsColorTransparent(f.BackColor) && node.SelectSingleNode("BackStyle") == null)
                    f.BackColor = C1.FenleVel.Utils.TransparentColor;

                _fields.Add(f);
            }

            this.Normalize();
            this.IsDirty = true;
        }

        /// <summary>
        /// Saves report structure to an XML layout file.
        /// Note that images are not embedded (only file names are saved).
        /// </summary>
        /// <param name="fileName">File name to save.</param>
        public void Save(string fileName)
        {
            Save(fileName, false);
        }

        /// <summary>
        /// Saves report structure to an XML layout file.
        /// </summary>
        /// <param name="fileName">File name to save.</param>
        /// <param name="embedAll">True to save images (pictures and barcode customization images) inside XML (base64 encoded); false otherwise (file names will be used when possible).</param>
        public void Save(string fileName, bool embedAll)
        {
            Save(fileName, embedAll, embedAll);
        }

        void SaveInternal(XmlTextWriter writer, bool embedPics, bool embedSubs)
        {
            writer.Formatting = Formatting.Indented;
            writer.Indentation = 2;
            writer.WriteStartDocument();
            writer.WriteStartElement("Reports");
            Save(writer, embedPics, embedSubs);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Saves report structure to an XML layout file.
        /// </summary>
        /// <param name="fileName">File name to save.</param>
        /// <param name="embedPics">True to save images (pictures and barcode customization images) inside XML (base64 encoded); false otherwise (file names will be used when possible).</param>
        /// <param name="embedSubs">True to save the subreports inside XML; false otherwise (file names will be used when possible).</param>
        public void Save(string fileName, bool embedPics, bool embedSubs)
        {
            XmlTextWriter writer = null;
            try 
            {
                writer = new XmlTextWriter(fileName, GetEncoding());
                SaveInternal(writer, embedPics, embedSubs);
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
        }

        /// <summary>
        /// Saves report structure to an XML layout stream.
        /// </summary>
        /// <param name="stream">XML stream to save.</param>
        /// <param name="embedPics">True to save images (pictures and barcode customization images) inside XML (base64 encoded); false otherwise (file names will be used when possible).</param>
        /// <param name="embedSubs">True to save the subreports inside XML; false otherwise (file names will be used when possible).</param>
        public void Save(Stream stream, bool embedPics, bool embedSubs)
        {
            XmlTextWriter writer = null;
            try 
            {
                writer = new XmlTextWriter(stream, GetEncoding());
                SaveInternal(writer, embedPics, embedSubs);
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
        }

        /// <summary>
        /// Saves report structure to an XML layout file.
        /// Note that images are not embedded (only file names are saved).
        /// </summary>
        /// <param name="writer">XML writer to save.</param>
        public void Save(XmlTextWriter writer)
        {
            Save(writer, false, false);
        }

        /// <summary>
        /// Saves report structure to an XML layout file.
        /// </summary>
        /// <param name="writer">XML writer to save.</param>
        /// <param name="embed">True to save images (pictures and barcode customization images) inside XML (base64 encoded); false otherwise (file names will be used when possible).</param>
        public void Save(XmlTextWriter writer, bool embed)
        {
            Save(writer, embed, embed);
        }

        /// <summary>
        /// Saves report structure to an XML layout file.
        /// </summary>
        /// <param name="writer">XML writer to save.</param>
        /// <param name="embedPics">True to save images (pictures and barcode customization images) inside XML (base64 encoded); false otherwise (file names will be used when possible).</param>
        /// <param name="embedSubs">True to save the subreports inside XML; false otherwise (file names will be used when possible).</param>
        public void Save(XmlTextWriter writer, bool embedPics, bool embedSubs)
        {
            string name = this.ReportName;
            if (name == null || name.Length == 0)
                name = "Unnamed Report";
            string version = this.GetType().Assembly.GetName().Version.ToString();

            writer.WriteComment("Report *** " + name + " ***");
            writer.WriteStartElement("Report");

            writer.WriteAttributeString("version", version);
            Util.TblPersister.Save(this, xszReportProps, writer, embedPics, embedSubs);

            // groups
            writer.WriteStartElement("Groups");
            foreach (Group g in this.Groups)
            {
                writer.WriteStartElement("Group");
                Util.TblPersister.Save(g, xszGroupProps, writer, embedPics, embedSubs);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            // sections
            writer.WriteStartElement("Sections");
            foreach (Section s in this.Sections)
            {
                writer.WriteStartElement("Section");
                Util.TblPersister.Save(s, xszSectionProps, writer, embedPics, embedSubs);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            // fields
            writer.WriteStartElement("Fields");
            foreach (Field f in this.Fields)
            {
                writer.WriteStartElement("Field");
                Util.TblPersister.Save(f, xszFieldProps, writer, embedPics, embedSubs);
                if (f.Shape != null)
                {
                    writer.WriteStartElement("Shape");

                    // shape type
                    writer.WriteAttributeString("Type", f.Shape.ShapeType.ToString());

                    // shape's properties
                    Util.TblPersister.PropDesc[] props = f.Shape.GetSaveLoadProps();
                    if (props != null)
                        Util.TblPersister.Save(f.Shape, props, writer, embedPics, embedSubs);

                    writer.WriteEndElement();
                }

                // custom fields (stored as properties of CustomField object)
                if (f.GetType() != typeof(Field))
                {
                    writer.WriteStartElement("CustomField");
                    Type t = f.GetType();
                    writer.WriteAttributeString("asm", t.Assembly.GetName().Name);
                    writer.WriteAttributeString("class", t.FullName);
                    Util.TblPersister.Save(f, writer, embedPics, embedSubs);
                    f.Save(writer);
                    writer.WriteEndElement();
                }

                // next field
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            // finalize
            writer.WriteEndElement();
        }

        /// <summary>
        /// Prints the document.
        /// </summary>
        public void Print()
        {
            BeldaTor.Print(null, null, null, false);
        }

        /// <summary>
        /// Prints document using specific printer settings.
        /// </summary>
        /// <param name="printerSettings">The printer settings to use.</param>
        public void Print(PrinterSettings printerSettings)
        {
            BeldaTor.Print(printerSettings, null, null, false);
        }

        /// <summary>
        /// Prints the document.
        /// </summary>
        /// <param name="printerSettings">The printer settings to use.</param>
        /// <param name="showProgress">True to show standard Print Status window during document rendering; otherwise, false.</param>
        public void Print(PrinterSettings printerSettings, bool showProgress)
        {
            BeldaTor.Print(printerSettings, null, null, showProgress);
        }

        /// <summary>
        /// Prints document using specific printer settings.
        /// </summary>
        /// <param name="printerSettings">The printer settings to use.</param>
        /// <param name="outputRange">Custom output range (all, selection, current page, range).</param>
        public void Print(PrinterSettings printerSettings, OutputRange outputRange)
        {
            BeldaTor.Print(printerSettings, null, outputRange, false);
        }

        /// <summary>
        /// Prints document using specific printer settings.
        /// </summary>
        /// <param name="printerSettings">The printer settings to use.</param>
        /// <param name="outputRange">Custom output range (all, selection, current page, range).</param>
        /// <param name="showProgress">True to show standard Print Status window during document rendering; otherwise, false.</param>
        public void Print(PrinterSettings printerSettings, OutputRange outputRange, bool showProgress)
        {
            BeldaTor.Print(printerSettings, null, outputRange, showProgress);
        }

        /// <summary>
        /// Prints document using specific printer and page settings.
        /// </summary>
        /// <param name="printerSettings">The printer settings to use.</param>
        /// <param name="defaultPageSettings">The default page settings to use.</param>
        /// <param name="outputRange">Custom output range (all, selection, current page, range).</param>
        public void Print(PrinterSettings printerSettings, PageSettings defaultPageSettings, OutputRange outputRange)
        {
            BeldaTor.Print(printerSettings, defaultPageSettings, outputRange, false);
        }

        /// <summary>
        /// Prints document using specific printer and page settings.
        /// </summary>
        /// <param name="printerSettings">The printer settings to use.</param>
        /// <param name="defaultPageSettings">The default page settings to use.</param>
        /// <param name="showProgress">True to show standard Print Status window during document rendering; otherwise, false.</param>
        public void Print(PrinterSettings printerSettings, PageSettings defaultPageSettings, bool showProgress)
        {
            BeldaTor.Print(printerSettings, defaultPageSettings, null, showProgress);
        }

        /// <summary>
        /// Prints document using specific printer and page settings.
        /// </summary>
        /// <param name="printerSettings">The printer settings to use.</param>
        /// <param name="defaultPageSettings">The default page settings to use.</param>
        /// <param name="outputRange">Custom output range (all, selection, current page, range).</param>
        /// <param name="showProgress">True to show standard Print Status window during document rendering; otherwise, false.</param>
        public void Print(PrinterSettings printerSettings, PageSettings defaultPageSettings, OutputRange outputRange, bool showProgress)
        {
            BeldaTor.Print(printerSettings, defaultPageSettings, outputRange, showProgress);
        }

        /// <summary>
        /// Shows the standard Print dialog allowing the user to select printer settings,
        /// pages to output and number of copies.
        /// </summary>
        /// <returns>True if user confirmed printing; false if print operation was cancelled.</returns>
        public bool PrintDialog()
        {
            return BeldaTor.PrintDialog(null, null, true);
        }

        /// <summary>
        /// Shows the standard Print dialog allowing the user to select printer settings,
        /// pages to output and number of copies.
        /// </summary>
        /// <param name="printerSettings">The selected printer settings are added to this (if not null).</param>
        /// <param name="selectedPageNumbers">The page numbers selected for printing are added to this (if not null).</param>
        /// <param name="showProgress">True to show standard Print Status window during document rendering; otherwise, false.</param>
        /// <returns>True if user confirmed printing; false if print operation was cancelled.</returns>
        public bool PrintDialog(PrinterSettings printerSettings, int[] selectedPageNumbers, bool showProgress)
        {
            return BeldaTor.PrintDialog(printerSettings, selectedPageNumbers, showProgress);
        }

        #endregion

        #region ** Clear/Execute/Evaluate methods

        internal void Clear(bool clearDocument)
        {
            _pageRenderingMode = c_DefPageRenderingMode;
            _name = null;
            _groups = new ArrayList();
            _sections = new ArrayList();
            _fields = new ArrayList();
            _dataSource = new DataSource(this);
            _maxPages = 0;
            _recordsPerPage = 0;
            _onOpen = null;
            _onClose = null;
            _onNoData = null;
            _onPage = null;
            _onError = null;
            _globalScripts = null;
            _outlineRootLevel = 0;
            _labelOffset = 0;
            _font = new C1.TalleRen.Util.FontHolder(this);
            _gsMode = GrowShrinkModeEnum.TalleRen;
            _compatibilityOptions.Clear();
            _fontProcessingOptions.Reset();
            _layout.Clear(clearDocument);
            _reportInfo.Clear();

            _sortedFields = null;
            _cancel = false;
            _cancelSR = false;
            _isRendering = false;
            _isDirty = false;

            this.Normalize();
        }

        /// <summary>
        /// Clears report and data structures (data source, groups, sections, 
        /// fields, settings...) and reloads report definitions from file (if any).
        /// </summary>
        public void Clear()
        {
            Clear(true);
        }

        /// <summary>
        /// Executes a report script statement (multiple script statements
        /// should be separated with colons).<para/>
        /// This method does not return a value, but may change the value of variables in the script.
        /// </summary>
        /// <param name="statement">Statement to execute.</param>
        /// <remarks>
        /// Script statements can access the following objects:
        /// <list type="bullet">
        /// <item><description>
        /// <b>Engine:</b> report (this report).
        /// </description></item>
        /// <item><description>
        /// <b>Report:</b> ds (data source), layout, printDoc and custom variables.
        /// </description></item>
        /// <item><description>
        /// <b>Data source:</b> bof, eof, recordCount and data access properties.
        /// </description></item>
        /// <item><description>
        /// <b>Layout:</b> page, pageCount, height, width, left, top, right and bottom.
        /// </description></item>
        /// </list>
        /// <para>
        /// All functions and subroutines declared in the globalScripts end up
        /// exposed as methods of the <b>report</b> object (when preceded by
        /// the keyword 'Public' or 'Global'). 
        /// </para>
        /// </remarks>
        public void Execute(string statement)
        {
            Execute(statement, null);
        }

        /// <summary>
        /// Executes a report script statement (multiple script statements
        /// should be separated with colons).<para/>
        /// This method does not return a value, but may change the value of variables in the script.
        /// </summary>
        /// <param name="statement">Statement to execute.</param>
        /// <param name="context">Context in which the evaluation occurs.</param>
        /// <remarks>
        /// Script statements can access the following objects:
        /// <list type="bullet">
        /// <item><description>
        /// <b>Engine:</b> report (this report).
        /// </description></item>
        /// <item><description>
        /// <b>Report:</b> ds (data source), layout, printDoc and custom variables.
        /// </description></item>
        /// <item><description>
        /// <b>Data source:</b> bof, eof, recordCount and data access properties.
        /// </description></item>
        /// <item><description>
        /// <b>Layout:</b> page, pageCount, height, width, left, top, right and bottom.
        /// </description></item>
        /// </list>
        /// <para>
        /// All functions and subroutines declared in the globalScripts end up
        /// exposed as methods of the <b>report</b> object (when preceded by
        /// the keyword 'Public' or 'Global'). 
        /// </para>
        /// </remarks>
        public void Execute(string statement, IReportScriptContext context)
        {
            _script.Execute(new Script(statement), true, context);
        }

        /// <summary>
        /// Evaluates a script expression.<para/>
        /// This method does not change any variable in the script.
        /// </summary>
        /// <param name="expression">Expression to evaluate.</param>
        /// <returns>An object that represents the value of the expression.</returns>
        /// <remarks>
        /// Script expressions can access the following objects:
        /// <list type="bullet">
        /// <item><description>
        /// <b>Engine:</b> report (this report).
        /// </description></item>
        /// <item><description>
        /// <b>Report:</b> ds (data source), layout, printDoc and custom variables.
        /// </description></item>
        /// <item><description>
        /// <b>Data source:</b> bof, eof, recordCount and data access properties.
        /// </description></item>
        /// <item><description>
        /// <b>Layout:</b> page, pageCount, height, width, left, top, right and bottom.
        /// </description></item>
        /// </list>
        /// <para>
        /// All functions and subroutines declared in the globalScripts end up
        /// exposed as methods of the <b>report</b> object (when preceded by
        /// the keyword 'Public' or 'Global'). 
        /// </para>
        /// </remarks>
        public object Evaluate(string expression)
        {
            return Evaluate(expression, null);
        }

        /// <summary>
        /// Evaluates a script expression.<para/>
        /// This method does not change any variable in the script.
        /// </summary>
        /// <param name="expression">Expression to evaluate.</param>
        /// <param name="context">Context in which the evaluation occurs.</param>
        /// <returns>An object that represents the value of the expression.</returns>
        /// <remarks>
        /// Script expressions can access the following objects:
        /// <list type="bullet">
        /// <item><description>
        /// <b>Engine:</b> report (this report).
        /// </description></item>
        /// <item><description>
        /// <b>Report:</b> ds (data source), layout, printDoc and custom variables.
        /// </description></item>
        /// <item><description>
        /// <b>Data source:</b> bof, eof, recordCount and data access properties.
        /// </description></item>
        /// <item><description>
        /// <b>Layout:</b> page, pageCount, height, width, left, top, right and bottom.
        /// </description></item>
        /// </list>
        /// <para>
        /// All functions and subroutines declared in the globalScripts end up
        /// exposed as methods of the <b>report</b> object (when preceded by
        /// the keyword 'Public' or 'Global'). 
        /// </para>
        /// </remarks>
        public object Evaluate(string expression, IReportScriptContext context)
        {
            return _script.Evaluate(expression, expression, context);
        }

        /// <summary>
        /// Parses a script expression using the expression parser.
        /// </summary>
        /// <param name="expression">Script expression to parse.</param>
        /// <returns>Exception thrown while parsing the expression, or null.</returns>
        public Exception ParseExpression(string expression)
        {
            return ParseExpression(expression, null, false);
        }

        /// <summary>
        /// Parses a script expression using the expression parser
        /// and returns the exception generated if the expression is invalid.
        /// </summary>
        /// <param name="expression">Script expression to parse.</param>
        /// <param name="name">Compile unit name.</param>
        /// <param name="isGlobal">True for global scripts; false otherwise.</param>
        /// <returns>Exception thrown while parsing the expression, or null.</returns>
        internal Exception ParseExpression(string expression, string name, bool isGlobal)
        {
            try
            {
                _script.ParseExpression(new Script(expression, name, isGlobal));
            }
            catch (Exception ex)
            {
                return ex;
            }
            return null;
        }
        
        /// <summary>
        /// Parses a script statement using the statement parser.
        /// </summary>
        /// <param name="statement">Script statement to parse.</param>
        /// <returns>Exception thrown while parsing the statement, or null.</returns>
        public Exception ParseStatement(string statement)
        {
            try
            {
                _script.ParseStatement(new Script(statement), true);
            }
            catch (Exception ex)
            {
                return ex;
            }
            return null;
        }

        /// <summary>
        /// Parses a script statement using the statement parser
        /// and returns the exception generated if the statement is invalid.
        /// </summary>
        /// <param name="statement">Script statement to parse.</param>
        /// <param name="name">Compile unit name.</param>
        /// <param name="isGlobal">True for global scripts; false otherwise.</param>
        /// <returns>Exception thrown while parsing the statement, or null.</returns>
        public Exception ParseStatement(string statement, string name, bool isGlobal)
        {
            try
            {
                _script.ParseStatement(new Script(statement, name, isGlobal), true);
                
                // mark it for 'ParseGlobalScript', 'GetGlobalSubs', 'GetGlobalFunctions'
                if (isGlobal)
                    _isGlobalScriptDirty = true;
            }
            catch (Exception ex)
            {
                return ex;
            }
            return null;
        }

        bool _isGlobalScriptDirty = true; // for 'ParseGlobalScript', 'GetGlobalSubs', 'GetGlobalFunctions'
        /// <summary>
        /// Parses the <see cref="GlobalScripts"/> of this <see cref="TalleRen"/>.
        /// Does not throw.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ParseGlobalScript()
        {
            if (_isGlobalScriptDirty && !string.IsNullOrEmpty(_globalScripts))
            {
                try
                {
                    _script.ParseStatement(new Script(_globalScripts, GlobalScriptName, true), false);
                    _isGlobalScriptDirty = false;
                }
                catch { }
            }
        }

        /// <summary>
        /// Gets a list of subroutines defined in the <see cref="GlobalScripts"/> of this <see cref="TalleRen"/>.<para/>
        /// Use the <see cref="ParseGlobalScript"/> to get compilation error, if any.
        /// </summary>
        /// <returns>A list of subroutine names.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] GetGlobalSubs()
        {
            ParseGlobalScript();
            return _script.GetSubs(true);
        }

        /// <summary>
        /// Gets a list of functions defined in the <see cref="GlobalScripts"/> of this <see cref="TalleRen"/>.<para/>
        /// Use the <see cref="ParseGlobalScript"/> to get compilation error, if any.
        /// </summary>
        /// <returns>A list of functions names.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] GetGlobalFunctions()
        {
            ParseGlobalScript();
            return _script.GetFunctions(true);
        }

        #endregion

        #region ** report rendering

        /// <summary>
        /// Gets the report's pages as a collection of metafiles.
        /// </summary>
        public IEnumerable<Metafile> GetPageImages()
        {
            return GetLayout().GetPageImages();
        }

        /// <summary>
        /// Gets the specified report's page as a metafile.
        /// </summary>
        public Metafile GetPageImage(int pageIndex)
        {
            return GetLayout().GetPageImage(pageIndex);
        }

        /// <summary>
        /// Gets the number of pages rendered.
        /// </summary>
        public int GetPageCount()
        {
            return GetLayout().GetPageCount();
        }

        /// <summary>
        /// Renders the report, forcing a full refresh (unlike 'BindDataSource' which can execute just
        /// the parameters query if the report is not dirty and there's not active filter on the data source).
        /// </summary>
        public void Render()
        {
            RenderReport();
        }

        /// <summary>
        /// Renders a report to a stream in one of the available formats.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        /// <param name="fmt">The output format.</param>
        public void RenderToStream(Stream stream, FileFormatEnum fmt)
        {
            RenderToStream(stream, fmt, null, null);
        }

        /// <summary>
        /// Renders a report to a stream in one of the available formats.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        /// <param name="fmt">The output format.</param>
        /// <param name="idPrefix">Prefix added to all ids and references to support rendering multiple reports into one stream and/or file output.</param>
        /// <param name="fileName">Output file name (or path in case of multiple files).</param>
        public void RenderToStream(Stream stream, FileFormatEnum fmt, string idPrefix, string fileName)
        {
            if (Directory.Exists(fileName))
                fileName = Path.Combine(fileName, "temp.xml");

            ExportFilter filter = null;
            switch (fmt)
            {
                case FileFormatEnum.HTMLDrillDown:
                    filter = new HtmlFilter(stream, false, true, idPrefix, fileName);
                    break;
                case FileFormatEnum.HTMLPaged:
                    filter = new HtmlFilter(stream, true, false, idPrefix, fileName);
                    break;
                case FileFormatEnum.HTML:
                    filter = new HtmlFilter(stream, false, false, idPrefix, fileName);
                    break;
                case FileFormatEnum.HTMLTableBased:
                    filter = new HtmlTableFilter(stream, idPrefix, fileName);
                    break;

                case FileFormatEnum.PDFEmbedFonts:
                    filter = new PdfFilter(stream, true, false);
                    break;
                case FileFormatEnum.PDF:
                    filter = new PdfFilter(stream, false, false);
                    break;
                case FileFormatEnum.PDFProtected:
                    filter = new PdfFilter(stream, true, true);
                    break;
                case FileFormatEnum.RTF:
                    filter = new RtfFilter(stream);
                    break;
                case FileFormatEnum.RTFLabels:
                    filter = new RtfLabelFilter(stream);
                    break;
                case FileFormatEnum.Text:
                    if (this.CompatibilityOptions.UseTextFilterClassic)
                        filter = new TextFilterClassic(stream);
                    else
                        filter = new TextFilter(stream);
                    break;
                case FileFormatEnum.TextSinglePage:
                    if (this.CompatibilityOptions.UseTextFilterClassic)
                    {
                        filter = new TextFilterClassic(stream);
                        ((TextFilterClassic)(filter)).Paged = false;
                    }
                    else
                    {
                        filter = new TextFilter(stream);
                        ((TextFilter)(filter)).Paged = false;
                    }
                    break;
                case FileFormatEnum.TIFF:
                    filter = new TiffFilter(stream);
                    break;

                case FileFormatEnum.Excel:
                    filter = new XlsFilter(stream);
                    break;
                case FileFormatEnum.OpenXml:
                    filter = new XlsFilter(stream);
                    ((XlsFilter)(filter)).OpenXml = true;
                    break;

                default:
                    throw new NotSupportedException(string.Format(TalleRenStrings.CannotRenderIntoStreams, fmt));
            }
            if (filter != null)
                RenderReport(filter, true);
        }

        /// <summary>
        /// Renders a report to a file in one of the available formats.
        /// </summary>
        /// <param name="fileName">Output file name.</param>
        /// <param name="fmt">The output format.</param>
        public void RenderToFile(string fileName, FileFormatEnum fmt)
        {
            ExportFilter filter = null;
            switch (fmt)
            {
                case FileFormatEnum.HTMLDrillDown:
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
                    if (this.CompatibilityOptions.UseTextFilterClassic)
                        filter = new TextFilterClassic(fileName);
                    else
                        filter = new TextFilter(fileName);
                    break;
                case FileFormatEnum.TextSinglePage:
                    if (this.CompatibilityOptions.UseTextFilterClassic)
                    {
                        filter = new TextFilterClassic(fileName);
                        ((TextFilterClassic)(filter)).Paged = false;
                    }
                    else
                    {
                        filter = new TextFilter(fileName);
                        ((TextFilter)(filter)).Paged = false;
                    }
                    break;
                case FileFormatEnum.Metafile:
                    filter = new MetafileFilter(fileName);
                    break;

                case FileFormatEnum.Excel:
                    filter = new XlsFilter(fileName);
                    break;
                case FileFormatEnum.OpenXml:
                    filter = new XlsFilter(fileName);
                    ((XlsFilter)(filter)).OpenXml = true;
                    break;
                case FileFormatEnum.TIFF:
                    filter = new TiffFilter(fileName);
                    break;
            }
            if (filter != null)
                RenderReport(filter, true);
        }

        /// <summary>
        /// Renders a Report to a caller-supplied filter.
        /// </summary>
        /// <param name="filter">Filter that generates/formats/exports the output.</param>
        public void RenderToFilter(ExportFilter filter)
        {
            if (filter._disposed)
                throw new ApplicationException(TalleRenStrings.FilterDisposed);
            RenderReport(filter, false);
        }
        #endregion

        #region ** copy & manipulate report definition

        /// <summary>
        /// Copies the report layout, data source and settings from another report.
        /// </summary>
        /// <param name="sourceReport">Report object to copy settings from.</param>
        public void CopyFrom(TalleRen sourceReport)
        {
            Clear();

            // copy report contents
            Util.TblPersister.Copy(this, sourceReport, xszReportProps);

            // copy groups
            _groups = new ArrayList();
            foreach (Group g0 in sourceReport.Groups)
            {
                Group g1 = new Group(this);
                Util.TblPersister.Copy(g1, g0, xszGroupProps);
                _groups.Add(g1);
            }

            // copy sections
            _sections = new ArrayList();
            foreach (Section s0 in sourceReport.Sections)
            {
                Section s1 = new Section(this);
                Util.TblPersister.Copy(s1, s0, xszSectionProps);
                _sections.Add(s1);
            }

            // copy fields
            _fields = new ArrayList();
            foreach (Field f0 in sourceReport.Fields)
            {
                Field f1 = (Field)f0.Clone();
                f1._ownerReport = this;
                _fields.Add(f1);
            }

            // copy data
            this.DataSource.DataObject = sourceReport.DataSource.DataObject;
            this.DataSource.Recordset = sourceReport.DataSource.Recordset;

            // normalize & mark as dirty
            this.Normalize();
            this.IsDirty = true;
        }

        /// <summary>
        /// Adds an object as a global variable to the report scripts.
        /// </summary>
        /// <param name="name">Variable name.</param>
        /// <param name="value">Variable value.</param>
        /// <remarks>
        /// The object should implement IScriptObject.  Users of C1.Win.TalleRen that
        /// want to compile the application into a native executable must tell the compiler
        /// not to remove the object's methods (the compiler cannot tell which methods end
        /// up being called from the scripts).
        /// If the object does not implement IScriptObject, all its public methods will
        /// be considered 'exposed' and will be accessible from the scripts.  If the object
        /// implements IScriptObject, only the methods listed in GetExposedMethodNames
        /// will be exposed.
        /// </remarks>
        public void AddScriptObject(String name, object value)
        {
            _script.AddScriptObject(name, value);
        }

        /// <summary>
        /// Adds an object as a global variable to the report scripts.
        /// </summary>
        /// <param name="name">Variable name.</param>
        /// <param name="value">Variable value.</param>
        /// <remarks>
        /// The object should implement <see cref="ScriptObject"/>.  Users of C1.Win.TalleRen that
        /// want to compile the application into a native executable must tell the compiler
        /// not to remove the object's methods (the compiler cannot tell which methods end
        /// up being called from the scripts).
        /// If the object does not implement <see cref="ScriptObject"/>, all its public methods will
        /// be considered 'exposed' and will be accessible from the scripts.  If the object
        /// implements <see cref="ScriptObject"/>, only the methods listed in GetExposedMethodNames
        /// will be exposed.
        /// </remarks>
        /// <param name="addToSubreports">Value indicating if should add script object to subreports.</param>
        public void AddScriptObject(String name, object value, bool addToSubreports)
        {
            _script.AddScriptObject(name, value);
            if (addToSubreports)
            {
                foreach (Field f in Fields)
                {
                    if (f.Subreport != null)
                        f.Subreport.AddScriptObject(name, value, true);
                }
            }
        }

        /// <summary>
        /// Gets a list of parameters required by the report's data source.
        /// The list does not contain parameters defined through script expressions.
        /// </summary>
        /// <param name="filter">Set to true to get parameters from the Filter, false to get them from the main RecordSource.</param>
        /// <returns>A List containing ReportParameter objects, one for each parameter required by the report.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public List<ReportParameter> GetParameters(bool filter)
        {
            ParamQuery pq = new ParamQuery(filter ? this.DataSource.Filter : this.DataSource.RecordSource);
            return pq.GetParameters();
        }

        /// <summary>
        /// Sets report parameter values to the report data source.
        /// </summary>
        /// <param name="parameters">A List containing report parameters and their values.</param>
        /// <param name="filter">Set to true to set the Filter, false to set the main RecordSource.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetParameters(List<ReportParameter> parameters, bool filter)
        {
            if (parameters == null || parameters.Count == 0)
                return;
            ParamQuery pq = new ParamQuery(filter ? this.DataSource.Filter : this.DataSource.RecordSource);
            string str = pq.SetParameters(this, parameters);
            if (filter)
                this.DataSource.Filter = str;
            else
                this.DataSource.RecordSource = str;
        }
        #endregion
        #endregion

        #region ** Public properties: API

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeCreationDevice()
        {
            return _layout._doc.CreationDevice != c_DefCreationDevice;
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetCreationDevice()
        {
            _layout._doc.CreationDevice = c_DefCreationDevice;
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeCreationPrinterName()
        {
            return !string.IsNullOrEmpty(_layout._doc.CreationPrinterName);
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetCreationPrinterName()
        {
            _layout._doc.CreationPrinterName = null;
        }

        /// <summary>Obsolete. Use <see cref="CreationDevice"/> and <see cref="CreationPrinterName"/> instead.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category(typeof(TalleRenStrings), "Behavior")]
        [C1Description(typeof(TalleRenStrings), "TalleRen.UsePrinterResolution", "Specifies whether the component should use the .NET printing support to obtain high-resolution graphics.")]
        [DefaultValue(true)]
        [Obsolete("Use CreationDevice, CreationPrinterName and CreationDpi instead.")]
        public bool UsePrinterResolution
        {
            get
            {
                return _layout._doc.CreationDevice == MeasurementDeviceEnum.Printer;
            }
            set
            {
                if (value)
                    _layout._doc.SetCreationDevice(MeasurementDeviceEnum.Printer, null);
                else
                    _layout._doc.CreationDevice = MeasurementDeviceEnum.Screen;
            }
        }

        /// <summary>
        /// Sets the <see cref="C1PrintDocument"/> creation device parameters.
        /// </summary>
        public void SetCreationDevice(MeasurementDeviceEnum creationDevice, string creationPrinterName)
        {
            _layout._doc.SetCreationDevice(creationDevice, creationPrinterName);
        }

        /// <summary>
        /// Gets or sets the <see cref="C1PrintDocument"/> creation device source type.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [RefreshProperties(RefreshProperties.All)]
        [C1Category(typeof(TalleRenStrings), "Behavior")]
        [C1Description(typeof(TalleRenStrings), "TalleRen.CreationDevice", "Specifies the type of device used to provide reference graphics when generating the report.")]
        public MeasurementDeviceEnum CreationDevice
        {
            get
            {
                return _layout._doc.CreationDevice;
            }
            set
            {
                _layout._doc.CreationDevice = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="C1PrintDocument"/> creation printer name.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [RefreshProperties(RefreshProperties.All)]
        [C1Category(typeof(TalleRenStrings), "Behavior")]
        [C1Description(typeof(TalleRenStrings), "TalleRen.CreationPrinterName", "Specifies the name of the printer used to provide reference graphics when generating the report.")]
        public string CreationPrinterName
        {
            get
            {
                return _layout._doc.CreationPrinterName;
            }
            set
            {
                _layout._doc.CreationPrinterName = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="C1PrintDocument"/> creation dpi.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float CreationDpi
        {
            get
            {
                return _layout._doc.CreationDpi;
            }
            set
            {
                _layout._doc.CreationDpi = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="C1PrintDocument"/> custom creation graphics.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Graphics CreationGraphics
        {
            get
            {
                return _layout._doc.CreationGraphics;
            }
            set
            {
                _layout._doc.CreationGraphics = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="C1PrintDocument"/> actual creation device source type.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MeasurementDeviceEnum ActualCreationDevice
        {
            get
            {
                return _layout._doc.ActualCreationDevice;
            }
        }

        /// <summary>
        /// Gets the <see cref="C1PrintDocument"/> actual printer name of the printer used for creation of this document.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ActualCreationPrinterName
        {
            get
            {
                return _layout._doc.ActualCreationPrinterName;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the fields of the report should use
        /// right-to-left rules for rendering text.<para/>
        /// May be overridden by individual fields. Null by default.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Appearance")]
        [C1Description(typeof(TalleRenStrings), "TalleRen.RightToLeft", "Indicates whether the fields of the report should use right-to-left rules for rendering text. May be overridden by individual fields.")]
        [Browsable(true)]
        [TypeConverter("C1.TalleRen.Design.RightToLeftConverter, C1.TalleRen.4.Design, Version=4.0.20203.457")]
        public bool? RightToLeft
        {
            get { return _rightToLeft; }
            set
            {
                if (_rightToLeft == value)
                    return;

                _rightToLeft = value;
                this.IsDirty = true;
            }
        }

        // should serialize
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeRightToLeft()
        {
            return _rightToLeft.HasValue;
        }

        // reset to default
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetRightToLeft()
        {
            _rightToLeft = null;
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeFontProcessingOptions()
        {
            return _fontProcessingOptions.ShouldSerialize();
        }

        /// <summary>
        /// Gets the current value of the <see cref="RightToLeft"/> property (it
        /// resolves nulls to the current default value, depending if the report is a subreport or not).
        /// </summary>
        [Browsable(false)]
        public bool ActualRightToLeft
        {
            get
            {
                if (_rightToLeft.HasValue)
                    return _rightToLeft.Value;
                if (!_ownerRightToLeft.HasValue)
                    return DefaultRightToLeft;
                return _ownerRightToLeft.Value;
            }
        }

        /// <summary>
        /// Gest a value from <see cref="DisposeBeldaTor"/> indicates if the <see cref="C1PrintDocument"/> object can be disposed
        /// when this instance is disposed. 
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisposeBeldaTor
        {
            get
            {
                return _disposeBeldaTor;
            }
            set
            {
                _disposeBeldaTor = value;
            }
        }

        /// <summary>
        /// Gets or sets the desired <see cref="PageRenderingMode"/> mode for the <see cref="TalleRen"/>.
        /// </summary>
        [DefaultValue(c_DefPageRenderingMode)]
        [C1Category(typeof(TalleRenStrings), "Behavior")]
        [C1Description(typeof(TalleRenStrings), "TalleRen.PageRenderingMode", "Specifies which page rendering mode to use when generating the report.")]
        public PageRenderingMode PageRenderingMode
        {
            get { return _pageRenderingMode; }
            set
            {
                if (_pageRenderingMode != value)
                {
                    _pageRenderingMode = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="FontProcessingOptions"/> that determine how font substitution and embedding are handled when the report generates.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Behavior")]
        [C1Description(typeof(TalleRenStrings), "TalleRen.FontProcessingOptions", "Specifies how font substitution and embedding are handled when the report generates.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontProcessingOptions FontProcessingOptions
        {
            get { return _fontProcessingOptions; }
        }

        /// <summary>
        /// Gets a <see cref="CompatibilityOptions"/> object which specifies compatibility-related options.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public CompatibilityOptions CompatibilityOptions
        {
            get
            {
                return _compatibilityOptions;
            }
        }

        /// <summary>
        /// Gets the DPI of the current rendering's measurement device.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PointF ReferenceDpi
        {
            get
            {
                Layout layout = GetLayout();
                return new PointF(layout._doc.CreationGraphicsHolder.DpiX, layout._doc.CreationGraphicsHolder.DpiY);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to recognize and mark hyperlinks with colors.
        /// </summary>
        [DefaultValue(false)]
        public bool ColorizeHyperlinks
        {
            get { return _colorizeHyperlinks; }
            set { _colorizeHyperlinks = value; }
        }

        /// <summary>
        /// The approximate complete progress percent (in fraction of 1.0) in the range 0.0..1.0 for the current report generation process.
        /// </summary>
        [Browsable(false)]
        public double GeneratingComplete
        {
            get
            {
                if (!this.IsBusy)
                    return 1.0;
                switch (_progressStage)
                {
                    case ReportStageEnum.RenderDoc:
                        if (_progressMax < 0)
                            return C1.FenleVel.Utils.GetVirtualProgress(_progressCur) * c_RenderDocStagePercent;
                        return ((_progressMax == 0) ? 0.0 : ((double)_progressCur) / ((double)_progressMax)) * c_RenderDocStagePercent;
                    case ReportStageEnum.RenderOverlays:
                        return ((_progressMax == 0) ? 0.0 : ((double)_progressCur) / ((double)_progressMax)) * c_RenderOverlaysStagePercent + c_RenderDocStagePercent;
                    default:
                        return 1.0;
                }
            }
        }

        /// <summary>
        /// Type of EMF metafile to use when generating report.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(EmfType.EmfOnly)]
        [C1Category(typeof(TalleRenStrings), "Behavior")]
        [C1Description(typeof(TalleRenStrings), "TalleRen.EmfType", "The type of metafiles created by the current report.")]
        public EmfType EmfType
        {
            get
            {
                return _layout._doc.EmfType;
            }
            set
            {
                if (_layout._doc.EmfType != value)
                {
                    _layout._doc.EmfType = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets value indicating whether text in the current report should be rendered using the GDI+ text API.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(false)]
        [C1Category(typeof(TalleRenStrings), "Behavior")]
        [C1Description(typeof(TalleRenStrings), "TalleRen.UseGdiPlusTextRendering", "Indicates whether text in the current report should be rendered using the GDI+ text API.")]
        public bool UseGdiPlusTextRendering
        {
            get
            {
                return _layout._doc.UseGdiPlusTextRendering;
            }
            set
            {
                if (_layout._doc.UseGdiPlusTextRendering != value)
                {
                    _layout._doc.UseGdiPlusTextRendering = value;
                    this.IsDirty = true;
                }
            }
        }

        #region ** report properties

        /// <summary>
        /// Gets or sets the ReportName.
        /// </summary>
        [ParenthesizePropertyName(true)]
        [MergableProperty(false)]
        [C1Category(typeof(TalleRenStrings), "Design")]
        [C1Description(typeof(TalleRenStrings), "TalleRen.Name", "Gets or sets the report name.")]
        [DefaultValue(null)]
        [RefreshProperties(RefreshProperties.All)]
        public string ReportName
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets an object containing report metadata (author, keywords, etc).
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Design")]
        [C1Description(typeof(TalleRenStrings), "TalleRen.ReportInfo", "Gets an object with report metadata (author, keywords, etc).")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ReportInfo ReportInfo
        {
            get { return _reportInfo; }
            set { _reportInfo = value; }
        }

        /// <summary>
        /// Gets the DataSource.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Data")]
        [C1Description(typeof(TalleRenStrings), "TalleRen.DataSource", "Specifies the data source for the report.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataSource DataSource
        {
            get { return _dataSource; }
        }

        /// <summary>
        /// Gets or sets the report layout.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Layout")]
        [C1Description(typeof(TalleRenStrings), "TalleRen.Layout", "Specifies the page layout for the report.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Layout Layout
        {
            get
            {
                return _layout;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets ths default font for this report.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Appearance")]
        [C1Description(typeof(TalleRenStrings), "TalleRen.Font", "Specifies the default font for the report.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1.TalleRen.Util.FontHolder Font
        {
            get { return _font; }
            set
            {
                if (value != null && value.Font != null)
                    _font = new C1.TalleRen.Util.FontHolder(this, value._font);
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of pages to render.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Behavior")]
        [C1Description(typeof(TalleRenStrings), "TalleRen.MaxPages", "Gets or sets the maximum number of pages to render.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(0)]
        public int MaxPages
        {
            get { return _maxPages; }
            set { _maxPages = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to allow messages processing
        /// while rendering the Report.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Behavior")]
        [C1Description(typeof(TalleRenStrings), "TalleRen.DoEvents", "Specifies whether to process messages while rendering the report.")]
        [DefaultValue(true)]
        public bool DoEvents
        {
            get { return _doEvents; }
            set { _doEvents = value; }
        }

        /// <summary>
        /// Gets or sets the OnOpen script.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Script")]
        [Editor("C1.TalleRen.Design.StatementEditor, C1.TalleRen.4.Design, Version=4.0.20203.457", typeof(UITypeEditor))]
        [C1Description(typeof(TalleRenStrings), "TalleRen.OnOpen", "Gets or sets the script executed when the report starts rendering.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        public string OnOpen
        {
            get { return _onOpen; }
            set { _onOpen = value; }
        }

        /// <summary>
        /// Gets or sets the OnClose script.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Script")]
        [Editor("C1.TalleRen.Design.StatementEditor, C1.TalleRen.4.Design, Version=4.0.20203.457", typeof(UITypeEditor))]
        [C1Description(typeof(TalleRenStrings), "TalleRen.OnClose", "Gets or sets the script executed when the report finishes rendering.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        public string OnClose
        {
            get { return _onClose; }
            set { _onClose = value; }
        }

        /// <summary>
        /// Gets or sets the OnNoData script.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Script")]
        [Editor("C1.TalleRen.Design.StatementEditor, C1.TalleRen.4.Design, Version=4.0.20203.457", typeof(UITypeEditor))]
        [C1Description(typeof(TalleRenStrings), "TalleRen.OnNoData", "Gets or sets the script executed when the report has no data.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        public string OnNoData
        {
            get { return _onNoData; }
            set { _onNoData = value; }
        }

        /// <summary>
        /// Gets or sets the OnPage script.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Script")]
        [Editor("C1.TalleRen.Design.StatementEditor, C1.TalleRen.4.Design, Version=4.0.20203.457", typeof(UITypeEditor))]
        [C1Description(typeof(TalleRenStrings), "TalleRen.OnPage", "Gets or sets the script executed when a new page is created.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        public string OnPage
        {
            get { return _onPage; }
            set { _onPage = value; }
        }

        /// <summary>
        /// Gets or sets the OnError script.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Script")]
        [Editor("C1.TalleRen.Design.StatementEditor, C1.TalleRen.4.Design, Version=4.0.20203.457", typeof(UITypeEditor))]
        [C1Description(typeof(TalleRenStrings), "TalleRen.OnError", "Gets or sets the script executed when an error occurs.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        public string OnError
        {
            get { return _onError; }
            set { _onError = value; }
        }

        /// <summary>
        /// Gets or sets the script module where global (within the current report) functions and subroutines can be defined.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Script")]
        [Editor("C1.TalleRen.Design.StatementEditor, C1.TalleRen.4.Design, Version=4.0.20203.457", typeof(UITypeEditor))]
        [C1Description(typeof(TalleRenStrings), "TalleRen.GlobalScripts", "Specifies the script module where global (within the current report) functions and subroutines can be defined.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        public string GlobalScripts
        {
            get { return _globalScripts; }
            set { _globalScripts = value; }
        }

        /// <summary>
        /// Gets or sets the value of the 'Page' variable (available in expressions and scripts).
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Data")]
        [C1Description(typeof(TalleRenStrings), "TalleRen.Page", "Gets or sets the value of the 'Page' variable (available in expressions and scripts).")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int Page
        {
            get { return GetLayout()._currPageScript; }
            set { GetLayout().SetCurrPageScript(value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to cancel generation of the current report.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Behavior")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description(typeof(TalleRenStrings), "TalleRen.Cancel", "Specifies whether to cancel generation of the current report.")]
        public bool Cancel
        {
            get
            {
                if (!_cancel && _ownerReport != null)
                    _cancel = _ownerReport._cancel;
                if (!_cancelSR && _ownerReport != null)
                    _cancelSR = _ownerReport._cancelSR;
                return _cancel || _cancelSR;
            }
            set { _cancel = value; }
        }

        /// <summary>
        /// Determines whether the component is currently generating a report or not.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Behavior")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description(typeof(TalleRenStrings), "TalleRen.IsBusy", "Determines whether the component is currently generating a report.")]
        public bool IsBusy
        {
            get { return _isRendering; }
        }

        /// <summary>
        /// Gets or sets a user-defined data associated with the Report.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Design")]
        [C1Description(typeof(TalleRenStrings), "TalleRen.Tag", "Gets or sets user-defined data associated with the Report.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter(typeof(StringConverter))]
        [DefaultValue(null)]
        public object Tag
        {
            get { return _tag; }
            set
            {
                // ignore repeated assignations
                if (_tag == value)
                    return;

                // set new value
                _tag = value;

                // mark as dirty
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets the main report that contains this subreport (null for main reports).
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Design")]
        [C1Description(typeof(TalleRenStrings), "TalleRen.ParentReport", "Gets the main report that contains this subreport (null for main reports).")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public C1.TalleRen.TalleRen ParentReport
        {
            get { return _ownerReport; }
        }

        /// <summary>
        /// Gets the Printdocument that controls how the control is printed.
        /// </summary>
        [Browsable(false)]
        public PrintDocument Document
        {
            get
            {
                _printDoc.Refresh();
                return _printDoc;
            }
        }

        /// <summary>
        /// Obsolete. Use <see cref="GetPageImages"/>, <see cref="GetPageImage(int)"/> and/or <see cref="GetPageCount"/> methods instead.
        /// </summary>
        [Obsolete("Use GetPageImages(), GetPageImage(int) and GetPageCount() methods instead.")]
        [Browsable(false)]
        public ArrayList PageImages
        {
            get
            {
                return GetLayout().CreatePageImages();
            }
        }

        /// <summary>
        /// Gets the C1PrintDocument containing the rendered Report.
        /// </summary>
        [Browsable(false)]
        public C1PrintDocument BeldaTor
        {
            get
            {
                // automatically render report if document is empty
                RenderIfEmpty();

                // get the top-most report in the hierarchy
                TalleRen top = GetLayout()._ownerReport;

                // done
                return top.Layout._doc;
            }
        }

        /// <summary>
        /// Renders the current report if the report document is empty or if it's dirty.<para/>
        /// This method may be used by report designer components to make sure the latest report rendering is displayed.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RenderIfEmpty()
        {
            if (IsEmptyOrDirty)
                GetLayout()._ownerReport.Render();
        }
        
        /// <summary>
        /// Gets a value indicating whether the C1PrintDocument containing the rendered Report is empty or not.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsEmptyOrDirty
        {
            get
            {
                // get the top-most report in the hierarchy
                TalleRen topReport = GetLayout()._ownerReport;
                C1PrintDocument topDoc = topReport.Layout._doc;

                // check if we need to generate the report at all
                return topDoc == null || topDoc.Pages == null || topDoc.Pages.Count <= 0 || topReport.IsReportOrAnySubReportDirty();
            }
        }

        /// <summary>
        /// Internal access to c1pdoc.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1.FenleVel.C1PrintDocument BeldaTorInternal
        {
            get
            {
                return Layout._doc;
            }
            internal set
            {
                Layout._doc = value;
            }
        }

        #endregion

        #region ** groups

        /// <summary>
        /// Gets the Groups.
        /// </summary>
        [Browsable(false)]
        public GroupCollection Groups
        {
            get { return new GroupCollection(this); }
        }

        # endregion

        # region ** sections

        /// <summary>
        /// Gets the ReportSections.
        /// </summary>
        [Browsable(false)]
        public SectionCollection Sections
        {
            get { return new SectionCollection(this); }
        }

        #endregion

        #region ** fields

        /// <summary>
        /// Gets the ReportFields.
        /// </summary>
        [Browsable(false)]
        public FieldCollection Fields
        {
            get { return new FieldCollection(this); }
        }

        #endregion

        #region ** definition

        /// <summary>
        /// Gets or sets the XML structure of the report.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        [RefreshProperties(RefreshProperties.All)]
        public string ReportDefinition
        {
            get
            {
                StringWriter strWriter = new StringWriter(CultureInfo.InvariantCulture);
                XmlTextWriter xmlTextWriter = new XmlTextWriter(strWriter);
                this.Save(xmlTextWriter, true);
                strWriter.Close();
                return strWriter.ToString();
            }
            set
            {
                this.SetReportDefinition(value, true, true);
            }
        }

        /// <summary>
        /// Sets the XML structure of the report.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetReportDefinition(string reportDefinition, bool clearDocument, bool isDirty)
        {
            if (string.IsNullOrEmpty(reportDefinition))
            {
                object dataObject = this.DataSource.DataObject;
                this.Clear(clearDocument);
                this.DataSource.DataObject = dataObject;
            }
            else
            {
                XmlDocument doc = new XmlDocument();
                doc.PreserveWhitespace = true;
                doc.LoadXml(reportDefinition);

                XmlNode report = doc.SelectSingleNode("Report");
                object dataObject = this.DataSource.DataObject;
                try
                {
                    this.Load(report, clearDocument);
                }
                finally
                {
                    this.DataSource.DataObject = dataObject;
                }                
            }
            
            _isDirty = isDirty;
        }

        #endregion

        #region ** other misc

        /// <summary>
        /// Gets or sets the root level to produce outline entries.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Behavior")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(0)]
        public int OutlineRootLevel
        {
            get { return _outlineRootLevel; }
            set { _outlineRootLevel = value; }
        }

        /// <summary>
        /// Gets or sets number of slots that should be skipped before
        /// printing the first record (used for 'sheet of labels' reports).
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category(typeof(TalleRenStrings), "Behavior")]
		public int LabelOffset
		{
			get { return _labelOffset; }
			set
			{
				if (_labelOffset != value)
				{
					if (value < 0)
						throw new ArgumentException(TalleRenStrings.LabelOffsetCannotBeNegative);
					_labelOffset = value;

					this.IsDirty = true;
				}
			}
		}

        /// <summary>
        /// Gets or sets the method used to process CanGrow/CanShrink fields.<para/>
        /// System.Drawing.Graphics object is required for precise measurements in 
        /// TalleRen mode (grid-based sizes).
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Behavior")]
        [DefaultValue(GrowShrinkModeEnum.TalleRen)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description(typeof(TalleRenStrings), "TalleRen.GrowShrinkMode", "Gets or sets the method used to process CanGrow/CanShrink fields.")]
        public GrowShrinkModeEnum GrowShrinkMode
        {
            get { return _gsMode; }
            set
            {
                if (_gsMode != value)
                {
                    _gsMode = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the component should ignore
        /// script errors by default.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Behavior")]
        [DefaultValue(true)]
        [C1Description(typeof(TalleRenStrings), "TalleRen.IgnoreScriptErrors", "Specifies whether the component should ignore script errors by default.")]
        public bool IgnoreScriptErrors
        {
            get { return _ignoreScriptErrors; }
            set { _ignoreScriptErrors = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether script objects should be
        /// automatically exposed to subreports (false to simulate v1.0.030984 behavior).
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Behavior")]
        [DefaultValue(false)]
        [C1Description(typeof(TalleRenStrings), "TalleRen.ExposeScriptObjects", "Specifies whether script objects should be exposed to subreports.")]
        public bool ExposeScriptObjects
        {
            get { return _exposeScriptObjects; }
            set { _exposeScriptObjects = value; }
        }

        /// <summary>
        /// Gets or sets the number of detail records 
        /// that should be rendered per page (or group).
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Behavior")]
        [C1Description(typeof(TalleRenStrings), "TalleRen.RecordsPerPage", "Gets or sets the number of detail records to render per page or group.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(0)]
        public int RecordsPerPage
        {
            get { return _recordsPerPage; }
            set
            {
                if (_recordsPerPage != value)
                {
                    _recordsPerPage = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets the available height for current report or -1 if report is not busy.
        /// </summary>
        [Browsable(false)]
        public double AvailableHeight
        {
            get
            {
                Layout layout = GetLayout();
                if (!layout._ownerReport.IsBusy)
                    return -1;
                return layout.GetSpaceLeft();
            }
        }

        #endregion

        #region ** API Extensions

        /// <summary>
        /// Gets or sets a list of pages (reports) to include in a 'multiple export'.
        /// </summary>
        /// <remarks>This is an experimental API, it may be removed or changed in subsequent releases.</remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TalleRen[] ReportList
        {
            get { return _reportList; }
            set { _reportList = value; }
        }

        TalleRen[] _reportList;

        /// <summary>
        /// Gets or sets the design-time context used when editing the report.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ITypeDescriptorContext EditContext { get; set; }

        static readonly List<string> c_customFieldsAliases = new List<string>
        {
            "c1.win.talleren.customfields",
            "c1.win.talleren.customfields.2",
            "c1.talleren.customfields.2", 
            "c1.talleren.customfields.4", 
            "c1.wpf.talleren.customfields.4", 
        };

        private string c_customFieldsAssembly = "C1.TalleRen.CustomFields.4";

        #endregion

        #endregion

        #region ** Public Properties: Events

        /// <summary>
        /// Occurs periodically during an export or print progress of a long operation, allowing the progress to be monitored or canceled.
        /// </summary>
        public event LongOperationEventHandler LongOperation
        {
            add { _longOperation += value; }
            remove { _longOperation -= value; }
        }

        /// <summary>
        /// Occurs when the Report starts generating.
        /// </summary>
        [C1Description(typeof(TalleRenStrings), "TalleRen.StartReport", "Fired when the control starts rendering the report.")]
        public event EventHandler StartReport;
        /// <summary>
        /// Occurs when the Report finishes generating.
        /// </summary>
        [C1Description(typeof(TalleRenStrings), "TalleRen.EndReport", "Fired when the control finishes rendering the report.")]
        public event EventHandler EndReport;

        /// <summary>
        /// Occurs when Report without data.
        /// </summary>
        [C1Description(typeof(TalleRenStrings), "TalleRen.NoData", "Fired when the control starts rendering a report and the data source is empty.")]
        public event EventHandler NoData;

        /// <summary>
        /// Occurs as each page is about to be generated.
        /// </summary>
        [C1Description(typeof(TalleRenStrings), "TalleRen.StartPage", "Fired when the control starts rendering each page.")]
        public event ReportEventHandler StartPage;

        /// <summary>
        /// Occurs as each page is being generated.
        /// </summary>
        [C1Description(typeof(TalleRenStrings), "TalleRen.EndPage", "Fired when the control finishes rendering each page.")]
        public event ReportEventHandler EndPage;

        /// <summary>
        /// Occurs as each section is about to be generated.
        /// </summary>
        [C1Description(typeof(TalleRenStrings), "TalleRen.StartSection", "Fired before each section is formatted.")]
        public event ReportEventHandler StartSection;

        /// <summary>
        /// Occurs as each section is about to be printed.
        /// </summary>
        [C1Description(typeof(TalleRenStrings), "TalleRen.PrintSection", "Fired before each section is printed.")]
        public event ReportEventHandler PrintSection;

        /// <summary>
        /// Occurs as each section is being generated.
        /// </summary>
        [C1Description(typeof(TalleRenStrings), "TalleRen.EndSection", "Fired when the control finishes rendering each section.")]
        public event ReportEventHandler EndSection;

        /// <summary>
        /// Occurs if there was an error while generating the Report.
        /// </summary>
        [C1Description(typeof(TalleRenStrings), "TalleRen.ReportError", "Fired when an error occurs while rendering a report.")]
        public event ReportEventHandler ReportError;

        /// <summary>
        /// Occurs before the control's parameters dialog is shown.
        /// </summary>
        [C1Description(typeof(TalleRenStrings), "TalleRen.InitializeParametersDialog", "Fired before the control displays the Report Parameters dialog.")]
        public event DialogEventHandler InitializeParametersDialog;
        protected internal void OnInitializeParametersDialog(DialogEventArgs e)
        {
            if (InitializeParametersDialog != null)
                InitializeParametersDialog(this, e);
        }

        /// <summary>
        /// Occurs when the control is about to add an outline entry to the report.
        /// This event gives you the opportunity to decide whether 
        /// to include the entry in the outline or not.
        /// </summary>
        [C1Description(typeof(TalleRenStrings), "TalleRen.AddOutlineEntry", "Fired before the control adds an outline entry to the report.")]
        public event AddOutlineEntryHandler AddOutlineEntry;
        protected internal void OnAddOutlineEntry(ReportEventArgs e)
        {
            if (AddOutlineEntry != null) AddOutlineEntry(this, e);
        }
        
        #endregion

        #region ** internals

        #region ** fields & properties
        internal ReportStageEnum ProgressStage
        {
            get { return _progressStage; }
        }
        ReportStageEnum _progressStage;
        int _progressCur, _progressMax;
        double _progressPriorComplete;
        internal bool _disposeBeldaTor = true;

        internal bool IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value; }
        }

        internal bool HasOverlays
        {
            get { return _layout._hasOverlays; }
        }

        // for 'Track maximum pages rendered'
        internal int CustomPageCount
        {
            get { return _customPageCount; }
            set { _customPageCount = value; }
        }
        internal int CustomStartPageNo
        {
            get { return _customStartPageNo; }
            set { _customStartPageNo = value; }
        }
        #endregion

        #region ** methods
        internal bool IsDesignMode()
        {
            return this.DesignMode;
        }

        internal void InitProgress(ReportStageEnum progressStage, int progressMax)
        {
            _progressStage = progressStage;
            _progressCur = 0;
            _progressMax = progressMax;
            _progressPriorComplete = double.MinValue;
        }

        internal void GenerateProgressEvent()
        {
            _progressCur++;
            double complete = this.GeneratingComplete;
            if (Math.Abs(complete - _progressPriorComplete) > 0.009 || _progressCur == _progressMax)
            {
                _progressPriorComplete = complete;
                if (_longOperation != null)
                {
                    try
                    {
                        LongOperationEventArgs e = new LongOperationEventArgs(complete, true);
                        _longOperation(this, e);
                        if (e.Cancel)
                            // note: make sure we use property's setter since it's public and overriden at subreports
                            this.Cancel = e.Cancel;
                    }
                    catch
                    {
                        // we should not allow exceptions here, because they'll crash the report
                        // rendering and leave objects such as datasources unclosed.
                    }
                }
            }
        }

        LongOperationEventHandler _longOperation;

        internal bool IsReportOrAnySubReportDirty() // check if this report and all its subreports are dirty
        {
            if (IsDirty)
                return true;

            foreach (Field f in Fields)
            {
                if (f.Subreport != null && f.Subreport.IsReportOrAnySubReportDirty())
                    return true;
            }

            // we're done
            return false;
        }

        internal Encoding GetEncoding()
        {
            // use UTF8 if any field text contains characters outside the single-byte range
            foreach (Field f in Fields)
            {
                string text = f.Text;
                int len = text == null ? 0 : text.Length;
                for (int i = 0; i < len; i++)
                {
                    if (text[i] > 255)
                        return Encoding.UTF8;
                }
            }
            return Encoding.Default;
        }

        internal Section GetSection(SectionTypeEnum st, bool onlyIfVisible)
        {
            if ((int)st >= _sections.Count)
                return null;
            Section s = (Section)_sections[(int)st];
            if (onlyIfVisible && !s._visible)
                return null;
            return s;
        }

        internal Section GetSection(SectionTypeEnum st)
        {
            return GetSection(st, true);
        }

        internal TalleRen GetTopParentReport()
        {
            TalleRen report = this;
            while (report._ownerReport != null)
                report = report._ownerReport;
            return report;
        }

        internal Layout GetLayout()
        {
            return GetTopParentReport().Layout;
        }

        internal ExportFilter GetExportFilter()
        {
            return GetTopParentReport()._exportFilter;
        }

        internal bool IsSubreport()
        {
            return _ownerReport != null;
        }

        internal void RenderReport()
        {
            try
            {
                RenderReportInternal();
            }
            finally
            {
                try
                {
                    Cleanup();
                }
                catch
                {
                }
            }
        }

        private void ResetDirty()
        {
            IsDirty = false;
            foreach (Field f in Fields)
            {
                if (f.Subreport != null)
                    f.Subreport.ResetDirty();
            }
        }

        internal void RenderReport(ExportFilter filter, bool reuse)
        {
            try
            {
                string recordSource = this.DataSource.RecordSource;
                if (recordSource == null)
                    recordSource = string.Empty;
                else
                    recordSource = recordSource.Trim().ToUpper();

                if (IsDirty)
                {
                    _exportFilter = filter;
                    RenderReportInternal();
                    if (!filter.IsPaged() || !filter.UsesImages())
                    {
                        IsDirty = true;
                        return;
                    }
                }
                else
                {
                    // reuse the pages already generated
                    if (!recordSource.StartsWith("PARAMETERS") && filter.UsesImages() && filter.IsPaged())
                    {
                        filter.StartReport(this);
                        filter.EndReport();
                        return;
                    }

                    // render into a temporary document, keeping the current one
                    C1PrintDocument doc = _layout._doc;
                    _layout._doc = new C1PrintDocument("c1v01xKnEi8asw4ZZxo/Ei8Sbw540wovDtMKYxJ0=");
                    _exportFilter = filter;
                    RenderReportInternal();
                    _layout._doc = doc;
                    ResetDirty();
                }
            }
            finally
            {
                try
                {
                    Cleanup();
                }
                catch
                {
                }
            }
        }

        private bool PrepareParameters()
        {
            _layout._hasOverlays = false;
            _layout.ClearDoc();
            Normalize();
            SortFields(false);
            _cancel = false;
            _cancelSR = false;
            _script.Reset();
            if (_sections.Count == 0)
                return false;

            FireStartReport();
            if (Cancel)
                return false;

            if (_dataSource.Recordset == null)
                _dataSource.OpenStart();
            if (_dataSource.Cancel())
            {
                Cancel = true;
                return false;
            }
            return true;
        }

        private bool RenderFirstPass(bool releaseDocument)
        {
            if (_dataSource.Recordset == null)
                _dataSource.OpenFinish();

            _script.Execute(_onOpen);
            if (Cancel)
                return false;

            _dataSource.SortAndFilter(false);
            if (_dataSource.Cancel())
            {
                Cancel = true;
                return false;
            }

            if (!_dataSource.HasData())
            {
                FireNoData();
                if (Cancel)
                    return false;
            }

            _isRendering = true;
            InitProgress(ReportStageEnum.RenderDoc, _dataSource.GetRecCount());
            _dataSource.MoveFirst();
            _layout.StartDoc();
            if (Cancel)
                return false;

            RenderDoc();
            _layout.RenderFooters();
            if (Cancel)
                return false;

            if (releaseDocument)
            {
                CloseDataSources();
                if (_layout._doc.BusyState == BusyStateEnum.Generating)
                    _layout._doc.EndDoc();
                _layout._styleCache.Clear();
            }
            return true;
        }

        private void RenderSecondPass()
        {
            if (!IsSubreport())
            {
                if (_layout._doc.BusyState != BusyStateEnum.Generating)
                    _layout.ResumeDoc();
                _layout.RenderOverlays();
            }
            _layout.EndDoc();
            FireEndReport();
            ResetDirty();
        }

        internal void RenderReportInternal()
        {
            if (_isRendering)
                throw new Exception(TalleRenStrings.Busy);
            if (PrepareParameters() && RenderFirstPass(false))
                RenderSecondPass();
        }

        internal void Normalize()
        {
            // make sure all standard and group sections exist
            string[] names = new string[] { "Detail", "Header", "Footer", "PageHeader", "PageFooter" };
            int count = 5 + 2 * _groups.Count;
            for (int i = _sections.Count; i < count; i++)
            {
                Section s = new Section(this);
                s.Name = i < 5
                    ? names[i]
                    : string.Format(CultureInfo.CurrentCulture, "Group{0}{1}", i % 2 != 0 ? "Header" : "Footer", (i - 5) / 2);
                s._visible = false;
                _sections.Add(s);
            }

            _dataSource._ownerReport = this;
            _layout._ownerReport = this;
            _layout._layoutDirty = true;

            for (int i = 0; i < _groups.Count; i++)
            {
                Group g = (Group)_groups[i];
                g._ownerReport = this;
                g._index = i;
                if (g._groupByExpr == null)
                    g.UpdateExpression();
                if (_ownerReport == null)
                    g._pageCounts.Clear();
            }

            for (int i = 0; i < _sections.Count; i++)
            {
                Section s = (Section)_sections[i];
                s._ownerReport = this;
                s._index = i;
            }

            for (int i = 0; i < _fields.Count; i++)
            {
                Field f = (Field)_fields[i];
                f._ownerReport = this;
                f._index = i;
                f.Font = f.Font;
                if (f._expr == null)
                    f.UpdateExpression();
            }
        }

        internal void SortFields(bool mainList)
        {
            if (mainList)
            {
                _fields.Sort(new FieldComparer());
                return;
            }
            _sortedFields = new ArrayList(_fields);
            _sortedFields.Sort(new FieldComparer());
        }
        #endregion
        #endregion

        #region ** fields & constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TalleRen"/> class.
        /// </summary>
        public TalleRen()
        {
            C1.Util.Licensing.LicenseInfo licInfo = C1.Util.Licensing.ProviderInfo.Validate(typeof(TalleRen), this);

            Initialize();
            _layout._doc._addNagWatermark = licInfo.ShouldNag;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.TalleRen.TalleRen"/> class with the specified runtime key.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TalleRen(string runtimeKey)
        {
            C1.Util.Licensing.LicenseInfo licInfo = C1.Util.Licensing.ProviderInfo.Validate(typeof(C1PrintDocument), this, Assembly.GetExecutingAssembly(), runtimeKey);

            Initialize();
            _layout._doc._addNagWatermark = licInfo == null || !licInfo.IsValid || licInfo.ShouldNag;
        }

        private void Initialize()
        {
            _dataSource = new DataSource(this);
            _layout = new Layout(this);
            _script = new ReportScript(this);
            _printDoc = new PrintDoc(this);
            _reportInfo = new ReportInfo();
            _compatibilityOptions = new CompatibilityOptions();
            _fontProcessingOptions = new FontProcessingOptions();
            _doEvents = true;
            _ignoreScriptErrors = true;
            _exposeScriptObjects = false;
            _font = new C1.TalleRen.Util.FontHolder(this);
            this.Clear();
        }
        
        #endregion

        #region ** private
        private Field CreateField(XmlNode node)
        {
            XmlNode customNode = node.SelectSingleNode("CustomField");
            if (customNode != null &&
                customNode.Attributes["asm"] != null &&
                customNode.Attributes["class"] != null)
            {
                string asm = customNode.Attributes["asm"].InnerText.ToLower(CultureInfo.InvariantCulture);
                string cls = customNode.Attributes["class"].InnerText;
                if (asm != null && cls != null)
                {
                    if (string.Compare(cls, "C1.Win.TalleRen.CustomFields.Chart") == 0)
                    {
                        cls = "C1.TalleRen.CustomFields.Chart";
                    }
                    else if (string.Compare(cls, "C1.Win.TalleRen.CustomFields.Gradient") == 0)
                    {
                        cls = "C1.TalleRen.CustomFields.Gradient";
                    }

                    Field field = null;
                    try
                    {
                        bool assemblyIsAlias = c_customFieldsAliases.Contains(asm);
                        Assembly assembly = TryLoadCustomFieldsAssembly(asm, !assemblyIsAlias);
                        if (assembly == null && assemblyIsAlias)
                        { 
                            assembly = TryLoadCustomFieldsAssembly(c_customFieldsAssembly, true);
                        }
                        if (assembly == null)
                        {
                            throw new Exception("Assembly.LoadWithPartialName(...) returns null");
                        }
                        
                        Type fieldType = assembly.GetType(cls, false, true);
                        if (fieldType == null || fieldType.IsAbstract || !typeof(Field).IsAssignableFrom(fieldType))
                        {
                            throw new Exception("Type is not a report field: " + cls);
                        }

                        field = (Field)Activator.CreateInstance(fieldType);
                        field._ownerReport = this;
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(string.Format(TalleRenStrings.FailedToCreateCustomField, cls, asm), ex);
                    }

                    Util.TblPersister.Load(field, customNode);
                    field.Load(customNode.ChildNodes);
                    return field;
                }
            }
            return new Field();
        }

        private Assembly TryLoadCustomFieldsAssembly(string strAsm, bool throwOnFail)
        {
            try
            {
                return Assembly.LoadWithPartialName(strAsm);
            }
            catch
            {
                if (throwOnFail)
                    throw;
            }
            return null;
        }
        
        #endregion

        #region ** Protected Implementations

        /// <summary>
        /// Overrides Dispose() to unload the nag.
        /// </summary>
        /// <param name="disposing">Whether to dispose of this instance.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                Cleanup();
                if (this.Layout != null)
                    this.Layout.Dispose();
            }
            catch
            {
                // protect from possible exceptions (nag dispose logic)
            }
            base.Dispose(disposing);
        }

        void RenderDoc()
        {
            if (_sections.Count == 0)
                return;

            Group grp = null;
            for (int i = 0; i < _groups.Count; i++)
            {
                grp = (Group)_groups[i];
                if (grp.GetHeaderSection(false) != null || grp.GetFooterSection(false) != null)
                    break;
                grp = null;
            }
            _dataSource.MoveFirst();

            if (grp != null)
            {
                while (!_dataSource.EOF() && !Cancel)
                {
                    grp.Render();
                }
            }
            else
            {
                // no groups with headers or footers
                // render detail sections by itself
                Section detail = Sections.Detail;

                // honor LabelOffset: adjust section position
                if (_layout.ColumnLayout == ColumnLayoutEnum.Labels)
                {
                    double posX, posY;
                    for (int i = 0; i < _labelOffset; i++)
                    {
                        _layout.GetSectionPosition(detail, out posX, out posY);
                        _layout.UpdateSectionPosition(posY, detail.Height);
                    }
                }

                _dataSource.GetBookmark();

                int nRow = 0, nRowsPerPage = RecordsPerPage, bf = 1;
                while (!Cancel && !_dataSource.EOF())
                {
                    if (bf != 1 && nRow == nRowsPerPage)
                    {
                        _layout.NewPage();
                        nRow = 0;
                    }
                    bf = 0;

                    // render
                    detail.Render();
                    nRow++;

                    _dataSource.MoveNext();
                    GenerateProgressEvent();
                }

                if ((nRow != 0 || bf == 1) && nRow < nRowsPerPage)
                {
                    int pos = _dataSource.GetBookmark();
                    _dataSource.SetBookmark(int.MaxValue);
                    for (int i = nRow; i < nRowsPerPage && !Cancel; i++)
                    {
                        detail.Render();
                    }
                    _dataSource.SetBookmark(pos);
                }
            }

            // empty report, render detail anyway
            if (_dataSource.Recordset == null)
            {
                Sections.Detail.Render();
            }

            _dataSource.MovePrevious();    // enable WordWrapped controls print rest of text 
        }

        internal void Cleanup()
        {
            _sortedFields = null;
            _isRendering = false;
            _exportFilter = null;
            _labelOffset = 0;
            if (!IsSubreport())
            {
                if (_layout._doc != null && _layout._doc.IsGenerating)
                    _layout._doc.EndDoc();
                _layout.DisposePageImage();
                CloseDataSources();
            }
            _ownerReport = null;
            _ownerRightToLeft = null;
            if (_layout != null && _layout._overlayReplacements != null)
                _layout._overlayReplacements.Clear();
            foreach (Section s in _sections)
                s.Cleanup();
            foreach (Field f in _fields)
                f.Cleanup();
        }

        void CloseDataSources()
        {
            if (_dataSource != null)
                _dataSource.Close();
            if (Fields != null)
            {
                foreach (Field f in Fields)
                {
                    if (f.Subreport != null)
                        f.Subreport.CloseDataSources();
                }
            }
        }
        #endregion

        #region ** Protected And Internal Overridables: event handlers

        private static string _editExpression(TalleRen report, string expression)
        {
            using (C1.TalleRen.Util.ScriptEditorForm dlg = new C1.TalleRen.Util.ScriptEditorForm())
            {
                dlg.Expression = expression;
                dlg.ShowDialog();
                if (dlg.DialogResult == DialogResult.OK)
                {
                    expression = dlg.Expression;
                }
            }
            return expression;
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public EditExpressionDelegate EditExpression = new EditExpressionDelegate(TalleRen._editExpression);

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public EditExpressionDelegate EditStatement = new EditExpressionDelegate(TalleRen._editExpression);
        
        /// <summary>
        /// Delegate type for ReportEditingDataSource property.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public delegate DialogResult EditDataSourceDelegate(TalleRen report);

        /// <summary>
        /// A delegate used to launch the data source dialog.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public EditDataSourceDelegate EditDataSource;

        /// <summary>
        /// Delegate type for EditScript property.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public delegate string EditExpressionDelegate(TalleRen report, string expression);

        /// <summary>
        /// Handles a start report event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected void OnStartReport(EventArgs e)
        {
            if (StartReport != null)
                StartReport(this, e);
        }

        /// <summary>
        /// Handles an end report event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected void OnEndReport(EventArgs e)
        {
            if (EndReport != null)
                EndReport(this, e);
        }

        /// <summary>
        /// Handles a no report data event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected void OnNoReportData(EventArgs e)
        {
            if (NoData != null)
                NoData(this, e);
        }

        /// <summary>
        /// Handles a start page event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected void OnStartPage(ReportEventArgs e)
        {
            if (StartPage != null)
                StartPage(this, e);
        }

        /// <summary>
        /// Handles an end page event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected void OnEndPage(ReportEventArgs e)
        {
            if (EndPage != null)
                EndPage(this, e);
            if (_reportPagesAdded != null)
                _reportPagesAdded(this, new C1.FenleVel.PagesEventArgs(e.Page - 1, 1));
        }

        /// <summary>
        /// Handles a start section event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected void OnStartSection(ReportEventArgs e)
        {
            if (StartSection != null)
                StartSection(this, e);
        }

        /// <summary>
        /// Handles a print section event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected void OnPrintSection(ReportEventArgs e)
        {
            if (PrintSection != null)
                PrintSection(this, e);
        }

        /// <summary>
        /// Handles an end section event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected void OnEndSection(ReportEventArgs e)
        {
            if (EndSection != null)
                EndSection(this, e);
        }

        /// <summary>
        /// Handles a report error event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected void OnReportError(ReportEventArgs e)
        {
            if (ReportError != null)
                ReportError(this, e);
        }

        internal void FireStartReport()
        {
            if (_doEvents)
                Application.DoEvents();
            _script.Execute(new C1.TalleRen.Util.ScriptEngine.Script(_globalScripts, GlobalScriptName, true));
            OnStartReport(EventArgs.Empty);
        }

        internal void FireEndReport()
        {
            OnEndReport(EventArgs.Empty);
            _script.Execute(_onClose);
        }

        internal void FireNoData()
        {
            OnNoReportData(EventArgs.Empty);
            _script.Execute(_onNoData);
        }

        internal void FireStartPage()
        {
            if (_doEvents)
                Application.DoEvents();
            OnStartPage(new ReportEventArgs(GetLayout()._currPage));
            _script.Execute(_onPage);
        }

        internal void FireEndPage()
        {
            if (_doEvents)
                Application.DoEvents();
            OnEndPage(new ReportEventArgs(GetLayout()._currPage));
        }

        internal void FireStartSection(int section)
        {
            if (_doEvents)
                Application.DoEvents();
            Section sect = (Section)_sections[section];
            OnStartSection(new ReportEventArgs(GetLayout()._currPage, section));
            _script.Execute(sect._onFormat);
        }

        internal void FirePrintSection(int section)
        {
            if (_doEvents)
                Application.DoEvents();
            Section sect = (Section)_sections[section];
            OnPrintSection(new ReportEventArgs(GetLayout()._currPage, section));
            _script.Execute(sect._onPrint);
        }

        internal void FireEndSection(int section)
        {
            if (_doEvents)
                Application.DoEvents();
            OnEndSection(new ReportEventArgs(GetLayout()._currPage, section));
        }

        internal void FireReportError(Exception exception, bool fatal)
        {
            if (_ownerReport != null)
            {
                _ownerReport.FireReportError(exception, fatal);
                return;
            }
            ReportEventArgs reae = new ReportEventArgs(GetLayout()._currPage, exception, fatal);
            OnReportError(reae);
            if (!reae.Handled)
                throw exception;
            _script.Execute(_onError, false);
        }

        internal string FireAddOutlineTag(string tagText, int section)
        {
            if (_doEvents)
                Application.DoEvents();
            ReportEventArgs reae = new ReportEventArgs(GetLayout()._currPage, section, tagText);
            OnAddOutlineEntry(reae);
            return reae.Handled ? null : reae.Text;
        }

        private void FixBarCodeType(Field f)
        {
            switch ((OldBarCodeTypeEnum)f._barCode)
            {
                case OldBarCodeTypeEnum.None:
                    f._barCode = BarCodeEnum.None;
                    break;

                case OldBarCodeTypeEnum.Codabar:
                    f._barCode = BarCodeEnum.Codabar;
                    break;

                case OldBarCodeTypeEnum.Brisaren28:
                    f._barCode = BarCodeEnum.Code_128auto;
                    break;

                case OldBarCodeTypeEnum.Code39:
                    f._barCode = BarCodeEnum.Code39;
                    break;

                case OldBarCodeTypeEnum.Code93:
                    f._barCode = BarCodeEnum.Code93;
                    break;

                case OldBarCodeTypeEnum.CodeI2of5:
                    f._barCode = BarCodeEnum.Code25intlv;
                    break;

                case OldBarCodeTypeEnum.Ean128:
                    f._barCode = BarCodeEnum.EAN128FNC1;
                    break;

                case OldBarCodeTypeEnum.Ean13:
                    f._barCode = BarCodeEnum.EAN_13;
                    break;

                case OldBarCodeTypeEnum.Ean8:
                    f._barCode = BarCodeEnum.EAN_8;
                    break;

                case OldBarCodeTypeEnum.PostNet:
                    f._barCode = BarCodeEnum.PostNet;
                    break;

                case OldBarCodeTypeEnum.UpcA:
                    f._barCode = BarCodeEnum.UPC_A;
                    break;

                case OldBarCodeTypeEnum.UpcE:
                    f._barCode = BarCodeEnum.UPC_E0;
                    break;
            }
        }
        #endregion

        #region ** IFontOwner members

        void C1.TalleRen.Util.IFontOwner.OnFontChanged()
        {
            IsDirty = true;
        }

        #endregion

        #region ** ITalleRen members

        /// <summary>
        /// Determines whether the control has parameter in order to decide
        /// whether to show the Report Parameters dialog or not.
        /// </summary>
        bool ITalleRen.HasDialogParameters()
        {
            return true;
        }

        /// <summary>
        /// Event raised by long operations (e.g. export/print operations etc).
        /// </summary>
        event LongOperationEventHandler ITalleRen.LongOperation
        {
            add
            {
                this.LongOperation += value;
            }
            remove
            {
                this.LongOperation -= value;
            }
        }

        /// <summary>
        /// Prepares the control for parameters resolution.
        /// </summary>
        /// <returns>
        /// True if report requires a recordset, false if all parameters 
        /// are specified in the Recordset.
        /// </returns>
        bool ITalleRen.PrepareParameters()
        {
            return this.PrepareParameters();
        }

        /// <summary>
        /// Runs the report's first pass.
        /// </summary>
        /// <returns>True if the report contains at least one page, otherwise false.</returns>
        bool ITalleRen.RenderFirstPass()
        {
            return this.RenderFirstPass(true);
        }

        /// <summary>
        /// Runs the report's second pass.
        /// </summary>
        void ITalleRen.RenderSecondPass()
        {
            RenderSecondPass();
        }

        /// <summary>
        /// Clean up the report after rendering has been completed.
        /// </summary>
        void ITalleRen.Cleanup()
        {
            Cleanup();
        }

        /// <summary>
        /// Gets/sets the <see cref="C1PrintDocument"/> object that this report renders into.
        /// </summary>
        C1.FenleVel.C1PrintDocument ITalleRen.BeldaTorInternal
        {
            get { return BeldaTorInternal; }
            set { BeldaTorInternal = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the report is generated.
        /// </summary>
        bool ITalleRen.IsGenerated
        {
            get { return !IsEmptyOrDirty && !HasOverlays; }
        }

        /// <summary>
        /// Gets/sets the report's start page number.
        /// </summary>
        int ITalleRen.StartPageNo
        {
            get
            {
                return this.CustomStartPageNo;
            }
            set
            {
                this.CustomStartPageNo = value;
            }
        }

        /// <summary>
        /// Gets the report's page count.
        /// </summary>
        int ITalleRen.PageCount
        {
            get
            {
                return this.CustomPageCount;
            }
            set
            {
                this.CustomPageCount = value;
            }
        }

        /// <summary>
        /// pages added event
        /// </summary>
        event C1.FenleVel.ReportPagesAddedEventHandler ITalleRen.PagesAdded
        {
            add
            {
                _reportPagesAdded += value;
            }
            remove
            {
                _reportPagesAdded -= value;
            }
        }

        /// <summary>
        /// Disposes of the object.
        /// </summary>
        void ITalleRen.Dispose()
        {
            Dispose();
        }

        #endregion
    }
}
