/*
 * Defines a report component that holds groups, sections and fields, saves them to XML and loads
 * them back, and renders them through its layout into a print document or an export filter.
 * Rendering has three steps. PrepareParameters resets state and starts opening data,
 * RenderFirstPass walks the records and renders the sections, and RenderSecondPass renders
 * overlays and ends the document. Cleanup must come after these steps, and RenderReport wraps all
 * four. Subreports are TalleRen instances reached through fields, and their _ownerReport link lets
 * them use the root's layout, export filter, cancel flags and error handling. Output-affecting
 * changes set IsDirty, and BeldaTor, Print and the page methods re-render the root when its
 * document is empty or any report in the tree is dirty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Documents;
using System.Xml;
using C1.FenleVel;
using C1.FenleVel.Localization;
using C1.TalleRen.Util;
using C1.TalleRen.Util.ScriptEngine;
using SmartAssembly.Attributes;

namespace C1.TalleRen
{
    /// <summary>
    /// Provides a report renderer that allows you to define rich document reports
    /// using mailing label, business forms, tabular, columnar, crosstab, form
    /// letter, or freeform formats.
    /// </summary>
    [Obsolete("This is a legacy control; use C1.WPF.FlexReport.BraneLia instead.")]
    [LicenseProvider]
    [Designer("C1.TalleRen.Design.ReportDesigner, C1.TalleRen.4.Design, Version=4.5.20212.513")]
    [C1Description("C1ControlLegacy", "This is a legacy control; use 'C1.Win.FlexReport.BraneLia' instead.")]
    [ToolboxBitmap(typeof(C1.FenleVel.C1PrintDocument), "TalleRen.TalleRen.png")]
    [DefaultProperty("ReportName")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("0483DF21-24A7-4227-85AA-EE344E25173F")]
    public class TalleRen : Component, ISupportInitialize, IFontOwner, ITalleRen
    {
        #region ** constants

        /// <summary>
        /// Share of overall progress given to the record stage; the overlay stage gets
        /// c_RenderOverlaysStagePercent, and the two add up to 1 so GeneratingComplete runs from 0
        /// to 1 across a whole rendering.
        /// </summary>
        internal const double c_RenderDocStagePercent = 0.7;
        internal const double c_RenderOverlaysStagePercent = 0.3;
        internal const MeasurementDeviceEnum c_DefCreationDevice = MeasurementDeviceEnum.Printer;
        internal const PageRenderingMode c_DefPageRenderingMode = PageRenderingMode.Default;
        const bool c_DefDefaultRightToLeft = false;
        /// <summary>
        /// Fallback assembly name that CreateField loads when a persisted custom-field assembly
        /// name is one of the known aliases and cannot be loaded under its own name.
        /// </summary>
        string c_customFieldsAssembly = "C1.WPF.TalleRen.CustomFields.4.5.2";

        #endregion

        #region ** object model

        internal string _name;
        internal object _tag;
        /// <summary>
        /// Untyped lists of Group, Section and Field objects; Normalize keeps each item's _index
        /// equal to its list position and pads _sections to five fixed sections plus a header and
        /// footer per group.
        /// </summary>
        internal ArrayList _groups;
        internal ArrayList _sections;
        internal ArrayList _fields;
        /// <summary>
        /// Replaced by a new instance in Clear, so a reference taken before Clear or Load points to
        /// a discarded data source.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal DataSource _dataSource;
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal Layout _layout;
        internal Util.FontHolder _font;

        internal int _maxPages;
        internal bool _doEvents;
        internal bool _disposeBeldaTor = true;

        /// <summary>
        /// Script texts run when the report opens, closes, finds no data, starts a page and hits an
        /// error; Clear resets all five to null.
        /// </summary>
        internal string _onOpen, _onClose, _onNoData, _onPage, _onError;
        internal string _globalScripts;
        /// <summary>
        /// Set by ParseStatement when a global script parses, and cleared only when
        /// ParseGlobalScript parses _globalScripts without error.
        /// </summary>
        private bool _isGlobalScriptDirty = true;
        internal bool _isDirty;

        internal int _outlineRootLevel;
        internal int _labelOffset;
        internal GrowShrinkModeEnum _gsMode;
        internal bool _ignoreScriptErrors, _exposeScriptObjects;
        internal CompatibilityOptions _compatibilityOptions;
        internal FontProcessingOptions _fontProcessingOptions;
        internal PageRenderingMode _pageRenderingMode;
        /// <summary>
        /// Null means inherit: ActualRightToLeft then falls back to _ownerRightToLeft and finally
        /// to the static DefaultRightToLeft.
        /// </summary>
        private bool? _rightToLeft;

        internal ReportScript _script;
        /// <summary>
        /// Non-null only while this report is a subreport; Cancel, GetTopParentReport and
        /// FireReportError follow it upward, and Cleanup clears it.
        /// </summary>
        internal TalleRen _ownerReport;
        internal bool? _ownerRightToLeft;

        /// <summary>
        /// Sorted copy of _fields built by SortFields(false) for one rendering and dropped by
        /// Cleanup.
        /// </summary>
        internal ArrayList _sortedFields;
        /// <summary>
        /// Both flags are reset by Clear and PrepareParameters; the Cancel getter reports either
        /// one, adopting the owner report's flags first when this is a subreport.
        /// </summary>
        internal bool _cancel;
        internal bool _cancelSR;
        /// <summary>
        /// True from the start of record rendering in RenderFirstPass until Cleanup;
        /// RenderReportInternal and the Load methods throw while it is set, and IsBusy exposes it.
        /// </summary>
        internal bool _isRendering;

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal PrintDoc _printDoc;
        /// <summary>
        /// Set only while an export rendering runs; subreports read the root's value through
        /// GetExportFilter, and Cleanup clears it.
        /// </summary>
        internal ExportFilter _exportFilter;
        internal ReportInfo _reportInfo;

        internal int _recordsPerPage;
        internal bool _colorizeHyperlinks;

        /// <summary>
        /// Page count and first page number stored for ITalleRen callers through PageCount and
        /// StartPageNo; this class only holds them.
        /// </summary>
        internal int _customPageCount;
        internal int _customStartPageNo;
        /// <summary>
        /// Invoked from OnEndPage for every finished page; subscribed through ITalleRen.PagesAdded.
        /// </summary>
        internal ReportPagesAddedEventHandler _reportPagesAdded;

        internal double _leftMarginBeforeSubreport;

        private LongOperationEventHandler _longOperation;

        #endregion

        #region ** fields

        /// <summary>
        /// Name under which _globalScripts is both executed by FireStartReport and parsed by
        /// ParseGlobalScript.
        /// </summary>
        private const string GlobalScriptName = "GlobalScripts";
        #endregion

        /// <summary>
        /// Replaceable editor hooks; the EditExpression and EditStatement fields below start with
        /// the modal script editor in _editExpression, while EditDataSource has no default.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public delegate System.Windows.Forms.DialogResult EditDataSourceDelegate(TalleRen report);
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public delegate string EditExpressionDelegate(TalleRen report, string expression);

        #region ** constructor

        /// <summary>
        /// Validates the license, builds the object model through Initialize, then turns the
        /// document watermark on when the component is not licensed.
        /// </summary>
        public TalleRen()
            : base()
        {
            // validate the user has a valid license
            C1.WPF.TalleRen.ProviderInfoWPF.Validate(typeof(TalleRen), this);

            // initialize object model
            Initialize();

            // enabling nag screen, if needed
            _layout._doc._addNagWatermark = !C1.WPF.TalleRen.ProviderInfoWPF.IsLicensed;
        }
        /// <summary>
        /// Same as the default constructor but validates against a runtime key; the watermark is
        /// enabled when the license info is null, invalid or has ShouldNag set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TalleRen(string runtimeKey)
            : base()
        {
            // validate the user has a valid license
            var li = C1.Util.Licensing.ProviderInfo.Validate(typeof(C1.FenleVel.C1PrintDocument), this, Assembly.GetExecutingAssembly(), runtimeKey);

            // initialize object model
            Initialize();

            // enabling nag screen, if needed
            _layout._doc._addNagWatermark = li == null || !li.IsValid || li.ShouldNag;
        }
        #endregion

        #region ** 'background' version

        /// <summary>
        /// Reference build for Load: fields from reports saved without a version, or with a build
        /// older than s_LineSpacingBuild, get LineSpacing forced to 100.
        /// </summary>
        private static Build s_LineSpacingBuild = Build.ParseFromString("0.0.20091.52011");
        private static Build s_XBarcodesBuild = Build.ParseFromString("0.0.20152.60");

        // holds build as a string (e.g. 0.0.20091.52011) a program was built with
        private class Build
        {
            /// <summary>
            /// Parts of a four-part build string whose third part packs a four-character year
            /// followed by a version number; Load zeros Major and Minor of the saved version, so
            /// comparisons against the reference builds (already 0.0) rest on year, version and
            /// build.
            /// </summary>
            private int _major;
            private int _minor;
            private int _year;
            private int _version;
            private int _buildnum;

            /// <summary>
            /// Returns defValue instead of throwing when s is not an integer, so a malformed part
            /// reads as 0 in ParseFromString rather than failing the load.
            /// </summary>
            public static int IntParse(string s, int defValue)
            {
                int result;
                return int.TryParse(s, out result) ? result : defValue;
            }
            public static Build ParseFromString(string buildString)
            {
                string[] parts = buildString.Split('.');
                if (parts.Length != 4 || parts[2].Length < 5) return null;
                return new Build {
                    _major = IntParse(parts[0], 0),
                    _minor = IntParse(parts[1], 0),
                    _year = IntParse(parts[2].Substring(0, 4), 0),
                    _version = IntParse(parts[2].Substring(4), 0),
                    _buildnum = IntParse(parts[3], 0),
                };
            }
            /// <summary>
            /// Compares field by field in the order major, minor, year, version, build and returns
            /// the first nonzero difference, so a negative result means a is older; both arguments
            /// must be non-null.
            /// </summary>
            public static int Compare(Build a, Build b)
            {
                //inv: a != null && b != null
                int result = a._major - b._major;
                if (result != 0) return result;
                result = a._minor - b._minor;
                if (result != 0) return result;
                result = a._year - b._year;
                if (result != 0) return result;
                result = a._version - b._version;
                if (result != 0) return result;
                return a._buildnum - b._buildnum;
            }
            /// <summary>
            /// Joins year and version again without a separator, so "1.2.12345.6" formats back to
            /// the same text; leading zeros of the version part are not kept, e.g. "1.2.123405.6"
            /// formats as "1.2.12345.6".
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0}.{1}.{2}{3}.{4}", _major, _minor, _year, _version, _buildnum);
            }
            public int Major { get { return _major; } internal set { _major = value; } }
            public int Minor { get { return _minor; } internal set { _minor = value; } }
            public int Year { get { return _year; } }
            public int Version { get { return _version; } }
            public int Buildnum { get { return _buildnum; } }
        }
        #endregion

        #region ** persistence descriptors

        /// <summary>
        /// Descriptor tables naming the properties persisted for each object; the same tables drive
        /// TblPersister.Load, TblPersister.Save and TblPersister.Copy, so a property left out of a
        /// table is neither saved, loaded nor copied by CopyFrom.
        /// </summary>
        internal static TblPersister.PropDesc[] xszDataSourceProps = new TblPersister.PropDesc[]
        {
            new TblPersister.PropDesc("ConnectionString"), new TblPersister.PropDesc("RecordSource"), new TblPersister.PropDesc("Filter"),
            new TblPersister.PropDesc("MaxRecords"), new TblPersister.PropDesc("MinRecords"), new TblPersister.PropDesc("CommandTimeOut"),
            new TblPersister.PropDesc("IsolationLevel"), new TblPersister.PropDesc("DataProvider"),
        };
        internal static TblPersister.PropDesc[] xszLayoutProps = new TblPersister.PropDesc[]
        {
            new TblPersister.PropDesc("Width"), new TblPersister.PropDesc("MarginLeft"), new TblPersister.PropDesc("MarginTop"),
            new TblPersister.PropDesc("MarginRight"), new TblPersister.PropDesc("MarginBottom"), new TblPersister.PropDesc("Orientation"),
            new TblPersister.PropDesc("Columns"), new TblPersister.PropDesc("ColumnLayout"), new TblPersister.PropDesc("PaperSize"),
            new TblPersister.PropDesc("CustomWidth"), new TblPersister.PropDesc("CustomHeight"), new TblPersister.PropDesc("PageHeader"),
            new TblPersister.PropDesc("PageFooter"), new TblPersister.PropDesc("Picture"), new TblPersister.PropDesc("PictureAlign"),
            new TblPersister.PropDesc("PictureScale"), new TblPersister.PropDesc("PictureShow"), new TblPersister.PropDesc("LabelSpacingX"),
            new TblPersister.PropDesc("LabelSpacingY"),
        };
        internal static TblPersister.PropDesc[] xszFontProps = new TblPersister.PropDesc[]
        {
            new TblPersister.PropDesc("Bold"), new TblPersister.PropDesc("Italic"), new TblPersister.PropDesc("Underline"),
            new TblPersister.PropDesc("Strikethrough"), new TblPersister.PropDesc("Name"), new TblPersister.PropDesc("Size"),
        };
        internal static TblPersister.PropDesc[] xszGroupProps = new TblPersister.PropDesc[]
        {
            new TblPersister.PropDesc("Name"), new TblPersister.PropDesc("GroupBy"), new TblPersister.PropDesc("Sort"),
            new TblPersister.PropDesc("KeepTogether"), new TblPersister.PropDesc("Tag"),
        };
        internal static TblPersister.PropDesc[] xszSectionProps = new TblPersister.PropDesc[]
        {
            new TblPersister.PropDesc("Name"), new TblPersister.PropDesc("Type"), new TblPersister.PropDesc("Height"),
            new TblPersister.PropDesc("KeepTogether"), new TblPersister.PropDesc("ForcePageBreak"), new TblPersister.PropDesc("Visible"),
            new TblPersister.PropDesc("CanGrow"), new TblPersister.PropDesc("CanShrink"), new TblPersister.PropDesc("BackColor"),
            new TblPersister.PropDesc("Repeat"), new TblPersister.PropDesc("OnFormat"), new TblPersister.PropDesc("OnPrint"),
            new TblPersister.PropDesc("Tag"), new TblPersister.PropDesc("PrintAtPageBottom"),
        };
        internal static TblPersister.PropDesc[] xszCode49Props = new TblPersister.PropDesc[]
        {
            new TblPersister.PropDesc("Grouping"), new TblPersister.PropDesc("Group"),
        };
        internal static TblPersister.PropDesc[] xszDataMatrixProps = new TblPersister.PropDesc[]
        {
            new TblPersister.PropDesc("EccMode"), new TblPersister.PropDesc("Ecc200SymbolSize"), new TblPersister.PropDesc("Ecc200EncodingMode"),
            new TblPersister.PropDesc("Ecc000_140SymbolSize"), new TblPersister.PropDesc("StructuredAppend"), new TblPersister.PropDesc("StructureNumber"),
            new TblPersister.PropDesc("FileIdentifier"),
        };
        internal static TblPersister.PropDesc[] xszGS1CompositeProps = new TblPersister.PropDesc[]
        {
            new TblPersister.PropDesc("Type"), new TblPersister.PropDesc("Value"),
        };
        internal static TblPersister.PropDesc[] xszMicroPDF417Props = new TblPersister.PropDesc[]
        {
            new TblPersister.PropDesc("CompactionMode"), new TblPersister.PropDesc("FileID"), new TblPersister.PropDesc("SegmentCount"),
            new TblPersister.PropDesc("SegmentIndex"), new TblPersister.PropDesc("Version"),
        };
        internal static TblPersister.PropDesc[] xszPDF417Props = new TblPersister.PropDesc[]
        {
            new TblPersister.PropDesc("Column"), new TblPersister.PropDesc("Row"), new TblPersister.PropDesc("ErrorLevel"),
            new TblPersister.PropDesc("Type"),
        };
        internal static TblPersister.PropDesc[] xszQRCodeProps = new TblPersister.PropDesc[]
        {
            new TblPersister.PropDesc("Model"), new TblPersister.PropDesc("ErrorLevel"), new TblPersister.PropDesc("Version"),
            new TblPersister.PropDesc("Mask"), new TblPersister.PropDesc("Connection"), new TblPersister.PropDesc("ConnectionNumber"),
            new TblPersister.PropDesc("Encoding"),
        };
        internal static TblPersister.PropDesc[] xszRssExpandedStackedProps = new TblPersister.PropDesc[]
        {
            new TblPersister.PropDesc("RowCount"),
        };
        internal static TblPersister.PropDesc[] xszSizeOptionsProps = new TblPersister.PropDesc[]
        {
            new TblPersister.PropDesc("ModuleSize"), new TblPersister.PropDesc("NarrowWideRatio"), new TblPersister.PropDesc("SizeMode"),
            new TblPersister.PropDesc("BarHeight"), new TblPersister.PropDesc("SupplementSpacing"),
        };
        /// <summary>
        /// Entries given a third argument point to a nested table, so a sub-object such as the size
        /// options or one barcode type's settings is persisted with the properties listed in that
        /// table.
        /// </summary>
        internal static TblPersister.PropDesc[] xszBarcodeOptionsProps = new TblPersister.PropDesc[]
        {
            new TblPersister.PropDesc("CheckSumEnabled"), new TblPersister.PropDesc("CaptionGrouping"), new TblPersister.PropDesc("TextAlign"),
            new TblPersister.PropDesc("SupplementNumber"), new TblPersister.PropDesc("BarDirection"), new TblPersister.PropDesc("CaptionPosition"),
            new TblPersister.PropDesc("SizeOptions", null, xszSizeOptionsProps),
            new TblPersister.PropDesc("QRCode", null, xszQRCodeProps),
            new TblPersister.PropDesc("Code49", null, xszCode49Props),
            new TblPersister.PropDesc("PDF417", null, xszPDF417Props),
            new TblPersister.PropDesc("MicroPDF417", null, xszMicroPDF417Props),
            new TblPersister.PropDesc("GS1Composite", null, xszGS1CompositeProps),
            new TblPersister.PropDesc("RssExpandedStacked", null, xszRssExpandedStackedProps),
            new TblPersister.PropDesc("DataMatrix", null, xszDataMatrixProps),
        };
        internal static TblPersister.PropDesc[] xszFieldProps = new TblPersister.PropDesc[]
        {
            new TblPersister.PropDesc("Name"), new TblPersister.PropDesc("Section"), new TblPersister.PropDesc("Text"),
            new TblPersister.PropDesc("Calculated"), new TblPersister.PropDesc("Format"), new TblPersister.PropDesc("BarCode"),
            new TblPersister.PropDesc("CheckBox"), new TblPersister.PropDesc("RTF"), new TblPersister.PropDesc("Left"),
            new TblPersister.PropDesc("Top"), new TblPersister.PropDesc("Width"), new TblPersister.PropDesc("Height"),
            new TblPersister.PropDesc("ZOrder"), new TblPersister.PropDesc("Align"), new TblPersister.PropDesc("BackColor"),
            new TblPersister.PropDesc("RightToLeft"), new TblPersister.PropDesc("BackStyle"), new TblPersister.PropDesc("ForeColor"),
            new TblPersister.PropDesc("BorderStyle"), new TblPersister.PropDesc("LineWidth"), new TblPersister.PropDesc("BorderColor"),
            new TblPersister.PropDesc("LineSlant", null, null, true, false),
            new TblPersister.PropDesc("Picture"), new TblPersister.PropDesc("PictureAlign"), new TblPersister.PropDesc("PictureScale"),
            new TblPersister.PropDesc("MarginLeft"), new TblPersister.PropDesc("MarginTop"), new TblPersister.PropDesc("MarginRight"),
            new TblPersister.PropDesc("MarginBottom"), new TblPersister.PropDesc("Visible"), new TblPersister.PropDesc("HideDuplicates"),
            new TblPersister.PropDesc("RunningSum"), new TblPersister.PropDesc("ForcePageBreak"), new TblPersister.PropDesc("WordWrap"),
            new TblPersister.PropDesc("LineSpacing"), new TblPersister.PropDesc("CanGrow"), new TblPersister.PropDesc("CanShrink"),
            new TblPersister.PropDesc("Anchor"),
            new TblPersister.PropDesc("TextDirection", null, null, true, false),
            new TblPersister.PropDesc("TextAngle"),
            new TblPersister.PropDesc("Font", null, xszFontProps),
            new TblPersister.PropDesc("Subreport"), new TblPersister.PropDesc("Tag"), new TblPersister.PropDesc("LinkTarget"),
            new TblPersister.PropDesc("KeepTogether"), new TblPersister.PropDesc("Locked"),
            new TblPersister.PropDesc("BarcodeOptions", null, xszBarcodeOptionsProps),
        };
        internal static TblPersister.PropDesc[] xszReportInfoProps = new TblPersister.PropDesc[]
        {
            new TblPersister.PropDesc("Author"), new TblPersister.PropDesc("Title"), new TblPersister.PropDesc("Subject"),
            new TblPersister.PropDesc("Keywords"), new TblPersister.PropDesc("Creator"),
        };
        internal static TblPersister.PropDesc[] xszCompatibilityOptions = new TblPersister.PropDesc[]
        {
            new TblPersister.PropDesc("OldTypesConversion"), new TblPersister.PropDesc("StretchBarCodesAsImages"),
            new TblPersister.PropDesc("UseGdiLinesInPdfExport"), new TblPersister.PropDesc("UseCompatibleBarcode"),
        };
        internal static TblPersister.PropDesc[] xszFontProcessingOptions = new TblPersister.PropDesc[]
        {
            new TblPersister.PropDesc("FontHandling"), new TblPersister.PropDesc("SubstitutionFallbackFontName"),
            new TblPersister.PropDesc("UseOldSubstitutionAlgorithm"), new TblPersister.PropDesc("EmbeddedFontsGlyphsBuildMode"),
        };
        /// <summary>
        /// ReportName maps to the element Name, which is the path GetReportList and
        /// Load(XmlDocument, string) read to find a report inside a file holding several.
        /// </summary>
        internal static TblPersister.PropDesc[] xszReportProps = new TblPersister.PropDesc[]
        {
            new TblPersister.PropDesc("ReportName", "Name", null),
            new TblPersister.PropDesc("ReportInfo", null, xszReportInfoProps),
            new TblPersister.PropDesc("DataSource", null, xszDataSourceProps),
            new TblPersister.PropDesc("Layout", null, xszLayoutProps),
            new TblPersister.PropDesc("Font", null, xszFontProps),
            new TblPersister.PropDesc("RightToLeft"), new TblPersister.PropDesc("OnOpen"), new TblPersister.PropDesc("OnClose"),
            new TblPersister.PropDesc("OnNoData"), new TblPersister.PropDesc("OnPage"), new TblPersister.PropDesc("OnError"),
            new TblPersister.PropDesc("GlobalScripts"), new TblPersister.PropDesc("MaxPages"), new TblPersister.PropDesc("DoEvents"),
            new TblPersister.PropDesc("Tag"), new TblPersister.PropDesc("GrowShrinkMode"), new TblPersister.PropDesc("IgnoreScriptErrors"),
            new TblPersister.PropDesc("ExposeScriptObjects"), new TblPersister.PropDesc("RecordsPerPage"), new TblPersister.PropDesc("OutlineRootLevel"),
            new TblPersister.PropDesc("UseGdiPlusTextRendering"), new TblPersister.PropDesc("EmfType"), new TblPersister.PropDesc("ColorizeHyperlinks"),
            new TblPersister.PropDesc("PageRenderingMode"),
            new TblPersister.PropDesc("CompatibilityOptions", null, xszCompatibilityOptions),
            new TblPersister.PropDesc("FontProcessingOptions", null, xszFontProcessingOptions),
        };
        #endregion

        #region ** initialization

        /// <summary>
        /// Static, so the value set through DefaultRightToLeft applies to every report in the
        /// process.
        /// </summary>
        static bool s_DefaultRightToLeft = c_DefDefaultRightToLeft;
        /// <summary>
        /// Designer serialization hooks found by their names: RightToLeft is written only when it
        /// has been set explicitly, and resetting returns it to inherit mode.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeRightToLeft()
        {
            return _rightToLeft != null;
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private void ResetRightToLeft()
        {
            _rightToLeft = null;
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeFontProcessingOptions()
        {
            return _fontProcessingOptions.ShouldSerialize();
        }

        /// <summary>
        /// Creates the long-lived helpers once. Clear later replaces the data source, font and the
        /// three lists, but resets the layout, script, print document and option objects in place.
        /// </summary>
        void Initialize()
        {
            // create dataSource
            _dataSource = new DataSource(this);
            // The layout must exist before the Clear call below, which calls _layout.Clear and
            // then Normalize.
            _layout = new Layout(this);
            _script = new ReportScript(this);
            _printDoc = new PrintDoc(this);
            _reportInfo = new ReportInfo();
            _compatibilityOptions = new CompatibilityOptions();
            _fontProcessingOptions = new FontProcessingOptions();

            _doEvents = true;
            _ignoreScriptErrors = true;
            _exposeScriptObjects = false;

            _font = new Util.FontHolder(this);

            // Clear supplies the remaining defaults and adds the five fixed sections; DoEvents and
            // IgnoreScriptErrors default to true here and Clear does not reset them.
            Clear();
        }

        /// <summary>
        /// Builds the field object for one Field element: a plain Field unless a CustomField child
        /// carries both asm and class attributes. In that case the class is created by reflection
        /// and loaded from the CustomField element, mirroring what Save writes for fields whose
        /// type is not exactly Field.
        /// </summary>
        Field CreateField(XmlNode node)
        {
            XmlNode customNode = node.SelectSingleNode("CustomField");
            if (customNode != null)
            {
                if (customNode.Attributes["asm"] != null && customNode.Attributes["class"] != null)
                {
                    // Lowercased with the invariant culture so the name can be matched against the
                    // lowercase alias list.
                    string asmName = customNode.Attributes["asm"].InnerText.ToLower(CultureInfo.InvariantCulture);
                    string className = customNode.Attributes["class"].InnerText;

                    if (asmName != null && className != null)
                    {
                        // Class names under the older namespace are mapped to the current ones
                        // before instantiation.
                        if (string.Compare(className, "C1.Win.TalleRen.CustomFields.Chart") == 0)
                            className = "C1.TalleRen.CustomFields.Chart";
                        else if (string.Compare(className, "C1.Win.TalleRen.CustomFields.Gradient") == 0)
                            className = "C1.TalleRen.CustomFields.Gradient";

                        Field f = null;
                        try
                        {
                            // An alias name is tried without throwing and, if that yields null,
                            // c_customFieldsAssembly is tried with throwing; any other name is
                            // tried once and a load exception propagates. A null assembly after
                            // both tries reaches the not-found exception.
                            var isAlias = c_customFieldsAliases.Contains(asmName);
                            Assembly assembly = TryLoadCustomFieldsAssembly(asmName, !isAlias);
                            if (assembly == null && isAlias)
                                assembly = TryLoadCustomFieldsAssembly(c_customFieldsAssembly, true);
                            if (assembly == null)
                                throw new Exception(string.Format("Assembly {0} not found!", c_customFieldsAssembly));

                            // Created case-insensitively; any failure in this block, including a
                            // class that cannot be found or is not a Field, is rethrown wrapped
                            // with the class and assembly names.
                            f = (Field)assembly.CreateInstance(className, true);
                            // set well-known reference to the report (we won't have it in the constructor!)
                            f._ownerReport = this;
                        }
                        catch (Exception e)
                        {
                            throw new Exception(string.Format(Strings.TalleRenStrings.FailedToCreateCustomField, className, asmName), e);
                        }

                        // Common properties come from the CustomField element, then the field
                        // reads its own child elements; Load applies the outer Field element's
                        // properties afterwards.
                        TblPersister.Load(f, customNode);
                        f.Load(customNode.ChildNodes);

                        return f;
                    }
                }
            }

            return new Field(); // no custom field info persisted
        }

        /// <summary>
        /// Persisted assembly names redirected to c_customFieldsAssembly when they cannot be loaded
        /// as named; compared after lowercasing in CreateField.
        /// </summary>
        private static readonly List<string> c_customFieldsAliases = new List<string>
        {
            "c1.win.talleren.customfields",
            "c1.win.talleren.customfields.2",
            "c1.talleren.customfields.2",
            "c1.talleren.customfields.4",
            "c1.wpf.talleren.customfields.4",
        };


        /// <summary>
        /// Wraps Assembly.LoadWithPartialName; with throwOnFail false a load exception becomes null
        /// so the caller can fall back to another name.
        /// </summary>
        private Assembly TryLoadCustomFieldsAssembly(string strAsm, bool throwOnFail)
        {
            try
            {
                return Assembly.LoadWithPartialName(strAsm);
            }
            catch
            {
                if (throwOnFail) throw;
                return null;
            }
        }
        #endregion

        #region ** rendering

        /// <summary>
        /// Renders the body for all records: through the first group that has a header or footer
        /// section when there is one, otherwise by rendering the detail section once per record
        /// with label offsetting and RecordsPerPage paging. Report footers are rendered by
        /// RenderFirstPass after this returns.
        /// </summary>
        void RenderDoc()
        {
            // if no sections, nothing to do
            if (_sections.Count == 0) return;

            // find the first group that has a header or a footer section
            Group firstGroup = null;
            // Groups lacking both sections are skipped; the detail-only branch runs when no group
            // qualifies or there are no groups.
            for (int ix = 0; ix < _groups.Count; ix++)
            {
                firstGroup = (Group)_groups[ix];
                if (firstGroup.GetHeaderSection(false) != null ||
                    firstGroup.GetFooterSection(false) != null) break;

                // Cleared on every unsuccessful iteration so firstGroup is null when the loop ends
                // without a break.
                firstGroup = null;
            }

            // go to the first record
            _dataSource.MoveFirst();

            // render groups
            if (firstGroup != null)
            {
                while (!_dataSource.EOF() && !Cancel) firstGroup.Render();
            }
                // no groups: render details only
            else
            {
                Section detail = Sections.Detail;

                // if creating labels, we need to offset positions of fields
                if (_layout.ColumnLayout == ColumnLayoutEnum.Labels)
                {
                    // In label layouts each of the _labelOffset skipped labels advances the
                    // position by one detail height, so with LabelOffset 2 the first record lands
                    // on the third label.
                    double x, y;
                    for (int i = 0; i < _labelOffset; i++)
                    {
                        _layout.GetSectionPosition(detail, out x, out y);
                        _layout.UpdateSectionPosition(y, detail.Height);
                    }
                }

                _dataSource.GetBookmark();

                // recsPerPage counts details on the current page and first suppresses a break
                // before the first record, which would otherwise follow a freshly started page and
                // leave it empty. With RecordsPerPage 0 the counter never returns to 0 after the
                // first record, so no breaks are forced.
                int recsPerPage = 0;
                int RecordsPerPage = this.RecordsPerPage;
                bool first = true;

                while (!Cancel && !_dataSource.EOF())
                {
                    // check if the page is full and we need to start w new one
                    // this test shouldn't occur right after OnStartPage call - that is why we check first
                    // otherwise, we will end up with empty page generated by StartPage() then call immediately NewPage()
                    if (!first && recsPerPage == RecordsPerPage)
                    {
                        // start new page
                        _layout.NewPage();
                        recsPerPage = 0;
                    }
                    first = false;

                    // Each record renders the detail, counts toward the page, advances the cursor
                    // and reports one progress step.
                    detail.Render();
                    recsPerPage++;
                    _dataSource.MoveNext();
                    GenerateProgressEvent();
                }

                // fill rest of the page with empty details if requested
                if ((recsPerPage != 0 || first) && recsPerPage < RecordsPerPage)
                {
                    // Pads the last page to RecordsPerPage. With RecordsPerPage 3 and 7 records,
                    // breaks come before records 4 and 7, recsPerPage ends at 1 and two padding
                    // details follow; with no records first is still true and three are rendered.
                    // The bookmark sits at int.MaxValue during padding and is restored after.
                    int curRec = _dataSource.GetBookmark();
                    _dataSource.SetBookmark(int.MaxValue);
                    for (int i = recsPerPage; i < RecordsPerPage && !Cancel; i++)
                        detail.Render();
                    _dataSource.SetBookmark(curRec);
                }
            }

            // Without a recordset the detail section is rendered once more after the record
            // branches.
            if (_dataSource.Recordset == null)
            {
                Sections.Detail.Render();
            }
            // Called after the loops have run to EOF; RenderFirstPass calls RenderFooters right
            // after this returns.
            _dataSource.MovePrevious();
        }

        /// <summary>
        /// Renders into the report's own document; Cleanup always follows and its own exceptions
        /// are swallowed so a rendering exception reaches the caller unchanged.
        /// </summary>
        internal void RenderReport()
        {
            try
            {
                RenderReportInternal();
            }
            finally
            {
                try { Cleanup(); }
                catch { }
            }
        }

        /// <summary>
        /// Clears IsDirty on this report and recursively on every subreport held by a field, the
        /// same tree IsReportOrAnySubReportDirty inspects.
        /// </summary>
        void ResetDirty()
        {
            IsDirty = false;
            foreach (Field f in this.Fields)
            {
                if (f.Subreport != null)
                {
                    f.Subreport.ResetDirty();
                }
            }
        }

        /// <summary>
        /// Renders through an export filter. A dirty report renders straight into its own document
        /// with the filter attached. Otherwise a parameterless report sent to a paged image filter
        /// only gets StartReport and EndReport, and any other case renders into a temporary
        /// document swapped back afterwards.
        /// </summary>
        internal void RenderReport(ExportFilter filter, bool reuse)
        {
            try
            {
                // RecordSource is normalized (null to empty, trimmed, uppercased) only for the
                // prefix test below, so "  parameters x" counts as starting with PARAMETERS.
                string path = this.DataSource.RecordSource;
                if (path == null)
                {
                    path = string.Empty;
                }
                else
                {
                    path = path.Trim().ToUpper();
                }

                if (IsDirty)
                {
                    _exportFilter = filter;
                    RenderReportInternal();
                    // RenderSecondPass has already cleared IsDirty; it stays clear for a paged
                    // filter that uses images and is set again for other filters, so the next
                    // document access renders anew.
                    if (filter.IsPaged() && filter.UsesImages()) return;
                    IsDirty = true;
                    return;
                }

                // if the report has no parameters and the filter is paged and uses images, only start and end the filter
                if (!path.StartsWith("PARAMETERS") && filter.UsesImages() && filter.IsPaged())
                {
                    filter.StartReport(this);
                    filter.EndReport();
                    return;
                }

                // The current document is held aside during the export and put back afterwards, so
                // pages already generated stay available; ResetDirty then clears the tree's dirty
                // flags.
                C1.FenleVel.C1PrintDocument doc = _layout._doc;
                _layout._doc = new C1.FenleVel.C1PrintDocument("<runtime-license-key>");
                _exportFilter = filter;
                RenderReportInternal();
                _layout._doc = doc;

                ResetDirty();
            }
            finally
            {
                try { Cleanup(); }
                catch { }
            }
        }

        /// <summary>
        /// First step: clears the document and overlay flag, normalizes the tree, builds
        /// _sortedFields, resets cancel flags and the script engine, runs global scripts and
        /// StartReport, and starts opening data. A false result means no sections or a cancel, and
        /// the later passes must not run.
        /// </summary>
        private bool PrepareParameters()
        {
            _layout._hasOverlays = false;
            _layout.ClearDoc();
            Normalize();
            SortFields(false);
            _cancel = false;
            _cancelSR = false;
            _script.Reset();
            // No sections means nothing to render; StartReport and the data source are then left
            // untouched.
            if (_sections.Count == 0) return false;
            FireStartReport();
            if (Cancel) return false;

            // OpenStart here pairs with OpenFinish in RenderFirstPass; both are skipped when a
            // Recordset was assigned beforehand.
            if (_dataSource.Recordset == null)
            {
                _dataSource.OpenStart();
            }

            if (_dataSource.Cancel())
            {
                this.Cancel = true;
                return false;
            }

            return true;
        }

        /// <summary>
        /// With releaseDocument set, data sources are closed and a document still generating is
        /// ended. This lets the ITalleRen caller run the second pass later, with RenderSecondPass
        /// resuming the document.
        /// </summary>
        private bool RenderFirstPass(bool releaseDocument)
        {
            // Second step: finishes opening data, runs OnOpen before SortAndFilter, raises NoData
            // for empty data, marks the report busy and renders body and footers. Each Cancel
            // check returns false before the next stage, and _isRendering stays set until Cleanup.
            if (_dataSource.Recordset == null)
            {
                _dataSource.OpenFinish();
            }

            _script.Execute(_onOpen);
            if (Cancel) return false;
            _dataSource.SortAndFilter(false);

            if (_dataSource.Cancel())
            {
                this.Cancel = true;
                return false;
            }

            // Empty data raises NoData and runs the OnNoData script, but rendering still proceeds
            // unless one of them cancels.
            if (!_dataSource.HasData())
            {
                FireNoData();
                if (Cancel) return false;
            }

            // From here until Cleanup IsBusy is true and GeneratingComplete reports fractional
            // progress instead of 1.
            _isRendering = true;

            // The record count is the progress maximum; RenderDoc reports one step per detail
            // record.
            InitProgress(ReportStageEnum.RenderDoc, _dataSource.GetRecCount());

            // move to first record
            _dataSource.MoveFirst();

            _layout.StartDoc();
            if (Cancel) return false;

            RenderDoc();

            // Footers follow the body; a cancel during either returns before the document is
            // released.
            _layout.RenderFooters();

            if (Cancel) return false;

            // release document
            if (releaseDocument)
            {
                // close data source(s)
                CloseDataSources();

                // A document still generating is ended so it can be held between passes;
                // RenderSecondPass then sees the non-generating state and calls ResumeDoc.
                if (_layout._doc.BusyState == C1.FenleVel.BusyStateEnum.Generating) _layout._doc.EndDoc();

                _layout._styleCache.Clear();
            }

            return true;
        }

        /// <summary>
        /// Final step: the top report resumes the document if the first pass released it and
        /// renders overlays, while a subreport skips both; then the document is ended, EndReport
        /// and the OnClose script run, and dirty flags are cleared across the tree.
        /// </summary>
        private void RenderSecondPass()
        {
            // do not touch document if rendering a subreport
            // (will churn it in the main report)
            if (!IsSubreport())
            {
                // restore document if it was released
                if (_layout._doc.BusyState != C1.FenleVel.BusyStateEnum.Generating)
                {
                    _layout.ResumeDoc();
                }

                // run half-baked fields and formulas to calculate page numbers, etc
                _layout.RenderOverlays();
            }

            // end document
            _layout.EndDoc();
            // Event before script; reached only when both earlier steps returned true.
            FireEndReport();

            ResetDirty();
        }

        /// <summary>
        /// Runs the three steps in order but not Cleanup, so callers must follow it with Cleanup to
        /// reset _isRendering; a call while busy throws instead of interleaving two renderings.
        /// </summary>
        internal void RenderReportInternal()
        {
            if (_isRendering)
            {
                throw new Exception(Strings.TalleRenStrings.Busy);
            }

            if (PrepareParameters())
            {
                if (RenderFirstPass(false))
                {
                    RenderSecondPass();
                }
            }
        }
        #endregion

        #region ** report tree

        /// <summary>
        /// Sections are indexed by the numeric value of SectionTypeEnum; an index past the end
        /// returns null, and so does a hidden section when onlyIfVisible is set.
        /// </summary>
        internal Section GetSection(SectionTypeEnum st, bool onlyIfVisible)
        {
            if ((int)st >= _sections.Count) return null;
            Section sec = (Section)_sections[(int)st];
            if (onlyIfVisible && !sec._visible) return null;
            return sec;
        }
        /// <summary>
        /// Shortcut that returns visible sections only.
        /// </summary>
        internal Section GetSection(SectionTypeEnum st)
        {
            return GetSection(st, true);
        }

        // the method is called by fields located in subreports;
        // it walks through parents, until it reaches the topmost (0-rooted) one
        internal TalleRen GetTopParentReport()
        {
            // Follows _ownerReport links until a report without an owner, which holds the layout
            // and export filter that the whole tree shares.
            TalleRen parent = this;
            while (parent._ownerReport != null) parent = parent._ownerReport;
            return parent;
        }

        /// <summary>
        /// Subreports render into the root's layout and export filter, so both are always taken
        /// from the top report.
        /// </summary>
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
            return (this._ownerReport != null);
        }

        // adds missing sections and sets index/parent references
        internal void Normalize()
        {
            // Pads _sections to 5 + 2 per group with hidden placeholders. With two groups count is
            // 9: indexes 0-4 take the fixed names, then 5 becomes GroupHeader0, 6 GroupFooter0, 7
            // GroupHeader1 and 8 GroupFooter1, since odd indexes are headers and (i - 5) / 2 gives
            // the group. Existing sections are never removed or renamed.
            string[] sectionNames = new string[] { "Detail", "Header", "Footer", "PageHeader", "PageFooter" };
            int count = 5 + 2 * _groups.Count;
            for (int i = _sections.Count; i < count; i++)
            {
                Section s = new Section(this);
                s.Name = i < 5
                    ? sectionNames[i]
                    : string.Format(CultureInfo.CurrentCulture, "Group{0}{1}", i % 2 != 0 ? "Header" : "Footer", (i - 5) / 2);
                s._visible = false;
                _sections.Add(s);
            }

            // Restores owner links and indexes across the tree and marks the layout dirty; Load,
            // CopyFrom, Clear and PrepareParameters call this after the lists change.
            _dataSource._ownerReport = this;
            _layout._ownerReport = this;
            _layout._layoutDirty = true;

            for (int i = 0; i < _groups.Count; i++)
            {
                Group g = (Group)_groups[i];
                g._ownerReport = this;
                g._index = i;
                // Group and field expressions are rebuilt only when none is cached.
                if (g._groupByExpr == null) g.UpdateExpression();
                // Per-group page counts are cleared only on the top report, not on subreports.
                if (_ownerReport == null) g._pageCounts.Clear();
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
                if (f._expr == null) f.UpdateExpression();
            }
        }

        /// <summary>
        /// With mainList true, _fields itself is reordered; otherwise a sorted copy goes to
        /// _sortedFields and _fields keeps the order Normalize used for _index.
        /// </summary>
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

        #region ** internals
        /// <summary>
        /// Resets per-rendering state and is called from finally blocks, so it also runs after
        /// failures. Only a top report ends a generating document, drops the page image and closes
        /// data sources; every report clears its owner link and lets each section and field clean
        /// up.
        /// </summary>
        internal void Cleanup()
        {
            // Because _labelOffset returns to 0 here, a label offset applies to a single
            // rendering.
            _sortedFields = null;
            _isRendering = false;
            _exportFilter = null;
            _labelOffset = 0;

            // if rendering a subreport, it shouldn't kill image or data source
            if (!IsSubreport())
            {
                // close document if there is one
                if (_layout._doc != null && _layout._doc.IsGenerating)
                    _layout._doc.EndDoc();
                // dispose image
                _layout.DisposePageImage();

                // close data source(s)
                CloseDataSources();
            }
            // From here on IsSubreport returns false until the owner link is set again.
            _ownerReport = null;
            _ownerRightToLeft = null;
            if (_layout != null && _layout._overlayReplacements != null)
            {
                _layout._overlayReplacements.Clear();
            }
            // Sections and fields release their per-rendering state on every report, subreports
            // included.
            foreach (Section section in _sections)
            {
                section.Cleanup();
            }
            foreach (Field field in _fields)
            {
                field.Cleanup();
            }
        }

        /// <summary>
        /// Closes this report's data source and, recursively, those of all subreports held by
        /// fields.
        /// </summary>
        private void CloseDataSources()
        {
            if (_dataSource != null)
            {
                _dataSource.Close();
            }
            if (Fields != null)
            {
                foreach (Field field in Fields)
                {
                    if (field.Subreport != null)
                    {
                        field.Subreport.CloseDataSources();
                    }
                }
            }
        }

        /// <summary>
        /// Default for EditExpression and EditStatement: shows a modal script editor and returns
        /// the edited text only when the dialog ends with OK, otherwise the text passed in.
        /// </summary>
        static string _editExpression(TalleRen report, string expression)
        {
            using (ScriptEditorForm f = new ScriptEditorForm())
            {
                f.Expression = expression;
                f.ShowDialog();
                if (f.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    expression = f.Expression;
                }
            }
            return expression;
        }

        /// <summary>
        /// True when this report or any nested subreport has IsDirty set; IsEmptyOrDirty uses it to
        /// decide whether the root must render again.
        /// </summary>
        internal bool IsReportOrAnySubReportDirty()
        {
            if (IsDirty) return true;
            foreach (Field f in Fields)
            {
                if (f.Subreport != null && f.Subreport.IsReportOrAnySubReportDirty())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Picks the encoding Save writes with: UTF-8 as soon as any field text has a character
        /// above 255, otherwise Encoding.Default; null texts count as empty.
        /// </summary>
        internal Encoding GetEncoding()
        {
            // use UTF-8 if any field text contains characters above 255
            foreach (Field f in Fields)
            {
                string text = f.Text;
                int len = text == null ? 0 : text.Length;
                for (int i = 0; i < len; i++)
                {
                    if (text[i] > 255) return Encoding.UTF8;
                }
            }
            return Encoding.Default;
        }

        internal ReportStageEnum ProgressStage
        {
            get { return _progressStage; }
        }

        internal bool IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value; }
        }

        internal bool HasOverlays
        {
            get { return _layout._hasOverlays; }
        }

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

        #region ** overrides

        /// <summary>
        /// Exceptions from Cleanup and layout disposal are swallowed so base.Dispose always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                Cleanup();
                if (Layout != null)
                {
                    Layout.Dispose();
                }
            }
            catch
            {
            }
            base.Dispose(disposing);
        }

        #endregion

        #region ** events

        protected void OnStartReport(EventArgs e)
        {
            if (StartReport != null) StartReport(this, e);
        }
        protected void OnEndReport(EventArgs e)
        {
            if (EndReport != null) EndReport(this, e);
        }
        protected void OnNoReportData(EventArgs e)
        {
            if (NoData != null) NoData(this, e);
        }
        protected void OnStartPage(ReportEventArgs e)
        {
            if (StartPage != null) StartPage(this, e);
        }
        /// <summary>
        /// Besides EndPage, reports the finished page to PagesAdded listeners with e.Page - 1 and a
        /// count of 1, so page 3 yields 2 and 1.
        /// </summary>
        protected void OnEndPage(ReportEventArgs e)
        {
            if (EndPage != null) EndPage(this, e);
            if (_reportPagesAdded != null)
            {
                _reportPagesAdded(this, new PagesEventArgs(e.Page - 1, 1));
            }
        }
        protected void OnStartSection(ReportEventArgs e)
        {
            if (StartSection != null) StartSection(this, e);
        }
        protected void OnPrintSection(ReportEventArgs e)
        {
            if (PrintSection != null) PrintSection(this, e);
        }
        protected void OnEndSection(ReportEventArgs e)
        {
            if (EndSection != null) EndSection(this, e);
        }
        protected void OnReportError(ReportEventArgs e)
        {
            if (ReportError != null) ReportError(this, e);
        }
        protected internal void OnInitializeParametersDialog(DialogEventArgs e)
        {
            if (InitializeParametersDialog != null) InitializeParametersDialog(this, e);
        }
        protected internal void OnAddOutlineEntry(ReportEventArgs e)
        {
            if (AddOutlineEntry != null) AddOutlineEntry(this, e);
        }

        #endregion

        #region ** internal events

        internal bool IsDesignMode()
        {
            return this.DesignMode;
        }

        internal void FireStartReport()
        {
            // When DoEvents is on, pending Windows Forms messages are pumped before each
            // notification. Global scripts run before the StartReport event on every rendering.
            if (_doEvents) System.Windows.Forms.Application.DoEvents();
            _script.Execute(new Script(_globalScripts, GlobalScriptName, true));
            OnStartReport(EventArgs.Empty);
        }

        /// <summary>
        /// Event first, then the OnClose script; FireNoData follows the same order with OnNoData.
        /// </summary>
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
            if (_doEvents) System.Windows.Forms.Application.DoEvents();
            // The page number comes from the root layout, so a subreport reports the page of the
            // whole document.
            OnStartPage(new ReportEventArgs(GetLayout()._currPage));
            _script.Execute(_onPage);
        }

        internal void FireEndPage()
        {
            if (_doEvents) System.Windows.Forms.Application.DoEvents();
            OnEndPage(new ReportEventArgs(GetLayout()._currPage));
        }

        internal void FireStartSection(int section)
        {
            if (_doEvents) System.Windows.Forms.Application.DoEvents();
            // StartSection event first, then the section's OnFormat script; FirePrintSection pairs
            // its event with OnPrint in the same order.
            Section s = (Section)_sections[section];
            OnStartSection(new ReportEventArgs(GetLayout()._currPage, section));
            _script.Execute(s._onFormat);
        }

        internal void FirePrintSection(int section)
        {
            if (_doEvents) System.Windows.Forms.Application.DoEvents();
            Section s = (Section)_sections[section];
            OnPrintSection(new ReportEventArgs(GetLayout()._currPage, section));
            _script.Execute(s._onPrint);
        }

        internal void FireEndSection(int section)
        {
            if (_doEvents) System.Windows.Forms.Application.DoEvents();
            OnEndSection(new ReportEventArgs(GetLayout()._currPage, section));
        }

        /// <summary>
        /// Subreport errors are forwarded up to the root. If no ReportError handler marks the event
        /// handled the exception is rethrown; otherwise the OnError script runs.
        /// </summary>
        internal void FireReportError(Exception exception, bool fatal)
        {
            // errors in subreports are reported by the owner report
            if (_ownerReport != null)
            {
                _ownerReport.FireReportError(exception, fatal);
                return;
            }
            ReportEventArgs e = new ReportEventArgs(GetLayout()._currPage, exception, fatal);
            OnReportError(e);
            if (!e.Handled) throw exception;
            _script.Execute(_onError, false);
        }

        /// <summary>
        /// Returns the entry text, possibly changed by a handler, or null when a handler marked the
        /// event handled.
        /// </summary>
        internal string FireAddOutlineTag(string tagText, int section)
        {
            if (_doEvents) System.Windows.Forms.Application.DoEvents();
            ReportEventArgs e = new ReportEventArgs(GetLayout()._currPage, section, tagText);
            OnAddOutlineEntry(e);
            if (!e.Handled) return e.Text;
            return null;
        }

        #endregion

        #region ** Progress events

        /// <summary>
        /// Progress of the current stage, set by InitProgress; _progressPriorComplete is the
        /// fraction last reported to LongOperation.
        /// </summary>
        private ReportStageEnum _progressStage;
        private int _progressCur, _progressMax;
        private double _progressPriorComplete;

        /// <summary>
        /// progressMax may be negative for an unknown record count or zero; GeneratingComplete
        /// treats both cases separately.
        /// </summary>
        internal void InitProgress(ReportStageEnum progressStage, int progressMax)
        {
            _progressStage = progressStage;
            _progressCur = 0;
            _progressMax = progressMax;
            // double.MinValue makes the first GenerateProgressEvent call pass the change threshold
            // and report.
            _progressPriorComplete = double.MinValue;
        }

        /// <summary>
        /// Counts one step and raises LongOperation only when the fraction moved more than 0.009
        /// since the last report or the final step is reached. With 1000 records each step adds
        /// 0.0007, so an event fires about every 13 steps. A handler setting Cancel cancels
        /// rendering, and handler exceptions are swallowed.
        /// </summary>
        internal void GenerateProgressEvent()
        {
            _progressCur++;

            // generate progress event
            // get complete percent
            var complete = GeneratingComplete;
            if (Math.Abs(complete - _progressPriorComplete) > 0.009 || _progressCur == _progressMax)
            {
                _progressPriorComplete = complete;
                if (_longOperation != null)
                {
                    try
                    {
                        var e = new LongOperationEventArgs(complete, true);
                        _longOperation(this, e);
                        if (e.Cancel)
                        {
                            this.Cancel = e.Cancel;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
        #endregion

        #region ** 'background' public members, which supposed to make porting from WinForms flavor way more easier

        #region ** GetReportList(..)
        // obtains a list of report names from an XML report save file
        public static string[] GetReportList(Stream stream)
        {
            // External entity resolution is off and whitespace is preserved, as in every XML load
            // in this class.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.PreserveWhitespace = true;
            doc.Load(stream);
            return GetReportList(doc);
        }
        public static string[] GetReportList(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.PreserveWhitespace = true;
            doc.Load(fileName);
            return GetReportList(doc);
        }
        /// <summary>
        /// Returns the Name text of every Reports/Report element in file order, or null rather than
        /// an empty array when there is none.
        /// </summary>
        public static string[] GetReportList(XmlDocument doc)
        {
            XmlNodeList nodelist = doc.SelectNodes("Reports/Report/Name");
            if (nodelist.Count < 1) return null;

            string[] result = (string[])Array.CreateInstance(typeof(string), nodelist.Count);
            for (int i = 0; i < nodelist.Count; i++) result[i] = nodelist[i].InnerText;

            return result;
        }
        #endregion

        #region ** DefaultRightToLeft
        /// <summary>
        /// Gets or sets the right-to-left value used when neither the report nor its owner report specifies one.
        /// </summary>
        public static bool DefaultRightToLeft
        {
            get { return s_DefaultRightToLeft; }
            set { s_DefaultRightToLeft = value; }
        }
        #endregion

        #region ** ISupportInitialize implementation

        /// <summary>
        /// Initialization brackets go to the layout's document.
        /// </summary>
        public void BeginInit()
        {
            _layout._doc.BeginInit();
        }
        public void EndInit()
        {
            _layout._doc.EndInit();
        }
        public void ClearGeneratedPages()
        {
            _layout.ClearDoc();
        }

        #endregion

        #region ** Load members

        /// <summary>
        /// Same as GetReportList; returns report names only.
        /// </summary>
        public string[] GetReportInfo(string fileName)
        {
            return GetReportList(fileName);
        }
        public string[] GetReportInfo(XmlDocument doc)
        {
            return GetReportList(doc);
        }
        /// <summary>Loads a report definition from an xml stream with a given name</summary>
        public void Load(Stream stream, string reportName)
        {
            // Loads are refused while rendering because they replace the lists being rendered.
            if (_isRendering) throw new Exception(Strings.TalleRenStrings.Busy);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.PreserveWhitespace = true;
            doc.Load(stream);
            Load(doc, reportName); // this call will throw proper exception
        }
        public void Load(string fileName, string reportName)
        {
            if (_isRendering) throw new Exception(Strings.TalleRenStrings.Busy);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.PreserveWhitespace = true;
            doc.Load(fileName);
            Load(doc, reportName); // this call will throw proper exception
        }
        public void Load(XmlDocument doc, string reportName)
        {
            if (_isRendering) throw new Exception(Strings.TalleRenStrings.Busy);
            string docFile = doc.BaseURI;
            if (docFile.StartsWith("file:///"))
                docFile = docFile.Substring(8);

            string[] ss = GetReportInfo(doc);
            if (ss == null || ss.Length == 0)
                throw new ArgumentException(string.Format(Strings.TalleRenStrings.NoReportDefinitions, docFile));

            // On a match, the spelling stored in the file becomes ReportName.
            foreach (string s in ss)
            {
                if (string.Compare(s, reportName, true, CultureInfo.CurrentCulture) == 0)
                {
                    ReportName = s;
                    break;
                }
            }
            XmlNode root = null;
            XmlNodeList nodes = doc.SelectNodes("Reports/Report/Name");
            foreach (XmlNode node in nodes)
            {
                if (string.Compare(node.InnerText, reportName, true, CultureInfo.InvariantCulture) == 0)
                {
                    root = node.ParentNode;
                    break;
                }
            }
            if (root == null) throw new ArgumentException(string.Format(Strings.TalleRenStrings.ReportNotFound, reportName, docFile));

            // set default picture path
            if (docFile.Length > 0)
                PictureHolder.SetDefaultPath(docFile);
            Load(root, true);
        }

        /// <summary>
        /// Replaces the whole definition from one Report element: clears, loads report properties,
        /// rebuilds groups, sections and fields from their child lists, then normalizes and marks
        /// the report dirty.
        /// </summary>
        internal void Load(XmlNode report, bool clearDocument)
        {
            Clear(clearDocument);
            TblPersister.Load(this, xszReportProps, report);

            // get the version the report was saved with
            Build version = null;
            // The version attribute is written by Save from the assembly version; a value whose
            // third part is shorter than five characters parses to null and is then handled like a
            // file with no version.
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
            // When any field in the file persists BackStyle, fields lacking that element and
            // having a non-transparent BackColor are made transparent.
            bool hasBackStyle = report.SelectSingleNode("Fields/Field/BackStyle") != null;

            // groups
            _groups = new ArrayList();
            XmlNodeList nodes = report.SelectNodes("Groups/Group");
            for (int i = 0; i < nodes.Count; i++)
            {
                Group g = new Group(this);
                TblPersister.Load(g, xszGroupProps, nodes[i]);
                _groups.Add(g);
            }

            // sections
            _sections = new ArrayList();
            nodes = report.SelectNodes("Sections/Section");
            for (int i = 0; i < nodes.Count; i++)
            {
                Section s = new Section(this);
                TblPersister.Load(s, xszSectionProps, nodes[i]);
                // A section's slot comes from its Type element, falling back to its position when
                // Type is missing, unparsable or negative. Gaps are filled with blank sections, so
                // a lone section with Type 3 yields blanks at 0-2 and the loaded one at 3.
                int type = i;
                XmlNode typeNode = nodes[i].SelectSingleNode("Type");
                if (typeNode != null)
                {
                    try
                    {
                        type = int.Parse(typeNode.InnerText, NumberStyles.Any, CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                    }
                }
                if (type < 0) type = i;
                while (_sections.Count <= type) _sections.Add(new Section(this));
                _sections[type] = s;
            }

            // fields
            _fields = new ArrayList();
            nodes = report.SelectNodes("Fields/Field");
            for (int i = 0; i < nodes.Count; i++)
            {
                XmlNode node = nodes[i];
                Field f = CreateField(node);
                f._ownerReport = this;

                // Only the first Shape element is read; an unknown shape type or a loading failure
                // leaves the field without its persisted shape.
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
                            TblPersister.PropDesc[] shapeProps = f.Shape.GetSaveLoadProps();
                            if (shapeProps != null) TblPersister.Load(shape, shapeProps, shapeNode);
                        }
                        catch
                        {
                        }
                    }
                }

                // A field with its own Font element gets a separate font holder before its
                // properties load.
                if (node.SelectNodes("Font").Count > 0)
                    f.Font = new Util.FontHolder(this);

                // Field properties load after shape and font; LineSpacing is then forced to 100
                // for files without a version or saved before s_LineSpacingBuild.
                TblPersister.Load(f, xszFieldProps, node);

                // reports saved before line spacing support use 100%
                if (version == null || Build.Compare(version, s_LineSpacingBuild) < 0)
                    f.LineSpacing = 100;

                if (hasBackStyle && !Utils.IsColorTransparent(f.BackColor) && node.SelectSingleNode("BackStyle") == null)
                    f.BackColor = Utils.TransparentColor;

                _fields.Add(f);
            }

            // Normalize adds sections for groups beyond those in the file and restores owner links
            // and indexes.
            Normalize();
            IsDirty = true;
        }
        #endregion

        #region ** Save members

        public void Save(string fileName)
        {
            Save(fileName, false);
        }
        /// <summary>
        /// embedAll sets both embedPics and embedSubs.
        /// </summary>
        public void Save(string fileName, bool embedAll)
        {
            Save(fileName, embedAll, embedAll);
        }

        /// <summary>
        /// Writes an indented document whose root Reports element holds one Report; the root is
        /// closed before the caller closes the writer.
        /// </summary>
        void SaveInternal(XmlTextWriter writer, bool embedPics, bool embedSubs)
        {
            writer.Formatting = Formatting.Indented;
            writer.Indentation = 2;
            writer.WriteStartDocument();
            // doc root
            writer.WriteStartElement("Reports");
            // report
            Save(writer, embedPics, embedSubs);
            writer.WriteEndElement();
        }

        public void Save(string fileName, bool embedPics, bool embedSubs)
        {
            XmlTextWriter writer = null;
            try
            {
                // The encoding follows GetEncoding, and the writer is closed even when saving
                // fails.
                writer = new XmlTextWriter(fileName, GetEncoding());
                SaveInternal(writer, embedPics, embedSubs);
            }
            finally
            {
                if (writer != null) writer.Close();
            }
        }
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
                if (writer != null) writer.Close();
            }
        }
        public void Save(XmlTextWriter writer)
        {
            Save(writer, false, false);
        }
        public void Save(XmlTextWriter writer, bool embed)
        {
            Save(writer, embed, embed);
        }
        /// <summary>
        /// Writes one Report element: a comment with the name, a version attribute, report
        /// properties, then Groups, Sections and Fields. Fields of a derived type also get a
        /// CustomField element with assembly and class names, the form CreateField reads back.
        /// </summary>
        public void Save(XmlTextWriter writer, bool embedPics, bool embedSubs)
        {
            // An empty name becomes Unnamed Report in the comment only; the Name element still
            // follows ReportName.
            string s = ReportName;
            if (s == null || s.Length == 0) s = "Unnamed Report";
            // Four-part assembly version, read back by Load through Build.ParseFromString.
            string assemblyVersion = this.GetType().Assembly.GetName().Version.ToString();
            writer.WriteComment("Report *** " + s + " ***");

            writer.WriteStartElement("Report");
            writer.WriteAttributeString("version", assemblyVersion);
            TblPersister.Save(this, xszReportProps, writer, embedPics, embedSubs);

            writer.WriteStartElement("Groups");
            foreach (Group g in Groups)
            {
                writer.WriteStartElement("Group");
                TblPersister.Save(g, xszGroupProps, writer, embedPics, embedSubs);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Sections");
            foreach (Section sec in Sections)
            {
                writer.WriteStartElement("Section");
                TblPersister.Save(sec, xszSectionProps, writer, embedPics, embedSubs);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Fields");
            foreach (Field f in Fields)
            {
                writer.WriteStartElement("Field");
                TblPersister.Save(f, xszFieldProps, writer, embedPics, embedSubs);

                if (f.Shape != null)
                {
                    writer.WriteStartElement("Shape");
                    writer.WriteAttributeString("Type", f.Shape.ShapeType.ToString());

                    TblPersister.PropDesc[] shapeProps = f.Shape.GetSaveLoadProps();
                    if (shapeProps != null) TblPersister.Save(f.Shape, shapeProps, writer, embedPics, embedSubs);

                    writer.WriteEndElement();
                }

                // Exact type test, so any subclass of Field gets a CustomField element.
                if (f.GetType() != typeof(Field))
                {
                    writer.WriteStartElement("CustomField");

                    Type t = f.GetType();
                    writer.WriteAttributeString("asm", t.Assembly.GetName().Name);
                    writer.WriteAttributeString("class", t.FullName);

                    TblPersister.Save(f, writer, embedPics, embedSubs); // common props of custom field's persisted for CustomField element
                    f.Save(writer); // specific props of custom field's persisted for CustomField element

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        #endregion

        #region ** Print members

        /// <summary>
        /// Every print overload goes through BeldaTor, which first renders the root report when its
        /// document is empty or any report in the tree is dirty.
        /// </summary>
        public void Print()
        {
            this.BeldaTor.Print();
        }
        public void Print(PrinterSettings printerSettings)
        {
            this.BeldaTor.Print(printerSettings, null, null, false);
        }
        public void Print(PrinterSettings printerSettings, bool showProgress)
        {
            this.BeldaTor.Print(printerSettings, null, null, showProgress);
        }
        public void Print(PrinterSettings printerSettings, C1.FenleVel.OutputRange outputRange)
        {
            this.BeldaTor.Print(printerSettings, null, outputRange, false);
        }
        public void Print(PrinterSettings printerSettings, C1.FenleVel.OutputRange outputRange, bool showProgress)
        {
            this.BeldaTor.Print(printerSettings, null, outputRange, showProgress);
        }
        public void Print(PrinterSettings printerSettings, PageSettings defaultPageSettings, C1.FenleVel.OutputRange outputRange)
        {
            this.BeldaTor.Print(printerSettings, defaultPageSettings, outputRange, false);
        }
        public void Print(PrinterSettings printerSettings, PageSettings defaultPageSettings, bool showProgress)
        {
            this.BeldaTor.Print(printerSettings, defaultPageSettings, null, showProgress);
        }
        public void Print(PrinterSettings printerSettings, PageSettings defaultPageSettings, C1.FenleVel.OutputRange outputRange, bool showProgress)
        {
            this.BeldaTor.Print(printerSettings, defaultPageSettings, outputRange, showProgress);
        }
        public bool PrintDialog()
        {
            return this.BeldaTor.PrintDialog(null, null, true);
        }
        public bool PrintDialog(PrinterSettings printerSettings, int[] selectedPageNumbers, bool showProgress)
        {
            return this.BeldaTor.PrintDialog(printerSettings, selectedPageNumbers, showProgress);
        }
        #endregion

        #region ** Other methods

        /// <summary>Internal method: clears the report object model</summary>
        /// <param name="clearDocument">specifies whether to clear the layout rendered document</param>
        internal void Clear(bool clearDocument)
        {
            // Resets the definition and runtime flags. The data source and font become new
            // instances, while layout, options and report info are cleared in place; DoEvents,
            // IgnoreScriptErrors, ExposeScriptObjects, Tag and RightToLeft keep their values.
            _pageRenderingMode = PageRenderingMode.Default;
            _name = null;
            _groups = new ArrayList();
            _sections = new ArrayList();
            _fields = new ArrayList();
            _dataSource = new DataSource(this);
            _maxPages = 0;
            _recordsPerPage = 0;
            //
            _onOpen = _onClose = _onNoData = _onPage = _onError = null;
            _globalScripts = null;
            _outlineRootLevel = 0;
            _labelOffset = 0;
            _font = new Util.FontHolder(this);
            _gsMode = GrowShrinkModeEnum.TalleRen;
            _compatibilityOptions.Clear();
            _fontProcessingOptions.Reset();
            _layout.Clear(clearDocument);
            _reportInfo.Clear();
            // runtime
            _sortedFields = null;
            _cancel = false;
            _cancelSR = false;
            _isRendering = false;
            _isDirty = false;
            // add extra sections
            Normalize();
        }
        /// <summary>Clears the report.
        /// Removes all sections, fields, groups and scripts, but keeps the layout and data source.
        /// Also, it clears the generated pages.</summary>
        public void Clear()
        {
            Clear(true);
        }

        /// <summary>Evaluates a script expression</summary>
        public object Evaluate(string expression)
        {
            return Evaluate(expression, null);
        }

        /// <summary>Evaluates a script expression</summary>
        public object Evaluate(string expression, IReportScriptContext context)
        {
            return _script.Evaluate(expression, expression, context);
        }

        /// <summary>Executes a script statement.</summary>
        public void Execute(string statement)
        {
            Execute(statement, null);
        }

        /// <summary>Executes a script statement.</summary>
        public void Execute(string statement, IReportScriptContext context)
        {
            _script.Execute(new Script(statement), true, context);
        }
        /// <summary>Verifies that an expression is a valid Visual Basic Script expression</summary>
        public Exception ParseExpression(string expression)
        {
            return ParseExpression(expression, null, false /*not global*/);
        }
        /// <summary>
        /// Returns the parse exception instead of throwing, or null when the text parses; nothing
        /// is executed. The ParseStatement overloads follow the same contract.
        /// </summary>
        internal Exception ParseExpression(string expression, string name, bool isGlobal)
        {
            try
            {
                _script.ParseExpression(new Script(expression, name, isGlobal));
            }
            catch (Exception e)
            {
                return e;
            }

            return null;    // success (no syntax error)
        }

        /// <summary>Verifies that a statement is a valid Visual Basic Script statement</summary>
        public Exception ParseStatement(string statement)
        {
            try
            {
                _script.ParseStatement(new Script(statement), true);
            }
            catch (Exception e)
            {
                return e;
            }

            return null;    // success (no syntax error)
        }

        /// <summary>Verifies that a statement is a valid Visual Basic Script statement</summary>
        public Exception ParseStatement(string statement, string name, bool isGlobal)
        {
            // A successful parse with isGlobal set flags the global script so the next
            // ParseGlobalScript reparses _globalScripts.
            try
            {
                _script.ParseStatement(new Script(statement, name, isGlobal), true);
                if (isGlobal)
                    _isGlobalScriptDirty = true;
            }
            catch (Exception e)
            {
                return e;
            }

            return null;    // success (no syntax error)
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ParseGlobalScript()
        {
            // Parses _globalScripts only when flagged and non-empty; success clears the flag,
            // while a syntax error is swallowed and leaves it set so a later call tries again.
            // GetGlobalSubs and GetGlobalFunctions call this before listing names.
            if (_isGlobalScriptDirty && !string.IsNullOrEmpty(_globalScripts))
            {
                try
                {
                    _script.ParseStatement(new Script(_globalScripts, GlobalScriptName, true), false);
                    _isGlobalScriptDirty = false;
                }
                catch
                {
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] GetGlobalSubs()
        {
            ParseGlobalScript();
            return _script.GetSubs(true);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] GetGlobalFunctions()
        {
            ParseGlobalScript();
            return _script.GetFunctions(true);
        }

        /// <summary>
        /// These go through the root report's layout, so on a subreport they return the whole
        /// document's pages.
        /// </summary>
        public IEnumerable<Metafile> GetPageImages()
        {
            return GetLayout().GetPageImages();
        }

        public Metafile GetPageImage(int pageIndex)
        {
            return GetLayout().GetPageImage(pageIndex);
        }

        public int GetPageCount()
        {
            return GetLayout().GetPageCount();
        }
        #endregion

        #region ** Render members


        /// <summary>Renders the report.</summary>
        public void Render()
        {
            RenderReport();
        }

        public void RenderToStream(Stream stream, FileFormatEnum fmt)
        {
            RenderToStream(stream, fmt, null, null);
        }
        /// <summary>
        /// Builds the filter for fmt around the stream and renders through RenderReport. A fileName
        /// naming an existing directory becomes temp.xml inside it. Formats without a stream case
        /// here, such as PDFA or Metafile, throw NotSupportedException.
        /// </summary>
        public void RenderToStream(Stream stream, FileFormatEnum fmt, string idPrefix, string fileName)
        {
            if (System.IO.Directory.Exists(fileName))
                fileName = System.IO.Path.Combine(fileName, "temp.xml");
            ExportFilter f = null;
            switch (fmt)
            {
                case FileFormatEnum.HTMLDrillDown: f = new HtmlFilter(stream, false, true, idPrefix, fileName); break;
                case FileFormatEnum.HTMLPaged: f = new HtmlFilter(stream, true, false, idPrefix, fileName); break;
                case FileFormatEnum.HTML: f = new HtmlFilter(stream, false, false, idPrefix, fileName); break;
                case FileFormatEnum.HTMLTableBased: f = new HtmlTableFilter(stream, idPrefix, fileName); break;
                case FileFormatEnum.PDFEmbedFonts: f = new PdfFilter(stream, true, false); break;
                case FileFormatEnum.PDF: f = new PdfFilter(stream, false, false); break;
                case FileFormatEnum.PDFProtected: f = new PdfFilter(stream, true, true); break;
                case FileFormatEnum.RTF: f = new RtfFilter(stream); break;
                case FileFormatEnum.RTFLabels: f = new RtfLabelFilter(stream); break;
                // Text output uses the classic filter when
                // CompatibilityOptions.UseTextFilterClassic is set; the single-page variant
                // differs only in turning Paged off.
                case FileFormatEnum.Text:
                    f = CompatibilityOptions.UseTextFilterClassic
                        ? (ExportFilter)new TextFilterClassic(stream)
                        : new TextFilter(stream);
                    break;
                case FileFormatEnum.TextSinglePage:
                    if (CompatibilityOptions.UseTextFilterClassic)
                    {
                        f = new TextFilterClassic(stream);
                        ((TextFilterClassic)f).Paged = false;
                    }
                    else
                    {
                        f = new TextFilter(stream);
                        ((TextFilter)f).Paged = false;
                    }
                    break;
                case FileFormatEnum.TIFF: f = new TiffFilter(stream); break;
                case FileFormatEnum.Excel: f = new XlsFilter(stream); break;
                case FileFormatEnum.OpenXml: f = new XlsFilter(stream) { OpenXml = true }; break;
                default:
                    throw new NotSupportedException(string.Format(Strings.TalleRenStrings.CannotRenderIntoStreams, fmt));
            }
            if (f != null) RenderReport(f, true);
        }

        /// <summary>
        /// File counterpart of RenderToStream with extra cases for PDFA and Metafile; PDFPrintUtil
        /// uses the same filter settings as PDF.
        /// </summary>
        public void RenderToFile(string fileName, FileFormatEnum fmt)
        {
            ExportFilter f = null;
            switch (fmt)
            {
                case FileFormatEnum.HTMLDrillDown: f = new HtmlFilter(fileName, false, true); break;
                case FileFormatEnum.HTMLPaged: f = new HtmlFilter(fileName, true, false); break;
                case FileFormatEnum.HTML: f = new HtmlFilter(fileName, false, false); break;
                case FileFormatEnum.HTMLTableBased: f = new HtmlTableFilter(fileName); break;
                case FileFormatEnum.PDFA: f = PdfFilter.CreatePdfA2bFilter(fileName); break;
                case FileFormatEnum.PDFEmbedFonts: f = new PdfFilter(fileName, true, false); break;
                case FileFormatEnum.PDF: f = new PdfFilter(fileName, false, false); break;
                case FileFormatEnum.PDFProtected: f = new PdfFilter(fileName, true, true); break;
                case FileFormatEnum.PDFPrintUtil: f = new PdfFilter(fileName, false, false); break;
                case FileFormatEnum.RTF: f = new RtfFilter(fileName); break;
                case FileFormatEnum.RTFLabels: f = new RtfLabelFilter(fileName); break;
                case FileFormatEnum.Text:
                    f = CompatibilityOptions.UseTextFilterClassic
                                ? (ExportFilter)new TextFilterClassic(fileName)
                                : new TextFilter(fileName);
                    break;
                case FileFormatEnum.TextSinglePage:
                    if (CompatibilityOptions.UseTextFilterClassic)
                    {
                        f = new TextFilterClassic(fileName);
                        ((TextFilterClassic)f).Paged = false;
                    }
                    else
                    {
                        f = new TextFilter(fileName);
                        ((TextFilter)f).Paged = false;
                    }
                    break;
                case FileFormatEnum.Metafile: f = new MetafileFilter(fileName); break;
                case FileFormatEnum.Excel: f = new XlsFilter(fileName); break;
                case FileFormatEnum.OpenXml: f = new XlsFilter(fileName) { OpenXml = true }; break;
                case FileFormatEnum.TIFF: f = new TiffFilter(fileName); break;
            }
            if (f != null) RenderReport(f, true);
        }

        /// <summary>
        /// Renders to a caller-supplied filter; a filter already disposed is rejected with
        /// ApplicationException before any state changes.
        /// </summary>
        public void RenderToFilter(ExportFilter filter)
        {
            if (filter._disposed) throw new ApplicationException(Strings.TalleRenStrings.FilterDisposed);
            RenderReport(filter, false);
        }

        #endregion

        #region ** Related to cloning/scripting

        /// <summary>
        /// Replaces this definition with one taken from sourceReport: properties, groups and
        /// sections through the descriptor tables, fields through Clone with their owner reset to
        /// this report. The data object and recordset are assigned from the source's DataSource.
        /// </summary>
        public void CopyFrom(TalleRen sourceReport)
        {
            // clear everything
            Clear();

            // copy properties
            TblPersister.Copy(this, sourceReport, xszReportProps);

            // copy groups
            _groups = new ArrayList();
            foreach (Group sourceGroup in sourceReport.Groups)
            {
                Group g = new Group(this);
                TblPersister.Copy(g, sourceGroup, xszGroupProps);
                _groups.Add(g);
            }

            // copy sections
            _sections = new ArrayList();
            foreach (Section sourceSection in sourceReport.Sections)
            {
                Section s = new Section(this);
                TblPersister.Copy(s, sourceSection, xszSectionProps);
                _sections.Add(s);
            }

            // copy fields
            _fields = new ArrayList();
            foreach (Field sourceField in sourceReport.Fields)
            {
                Field f = (Field)sourceField.Clone();
                f._ownerReport = this;
                _fields.Add(f);
            }

            // copy dataSource
            this.DataSource.DataObject = sourceReport.DataSource.DataObject;
            this.DataSource.Recordset = sourceReport.DataSource.Recordset;

            Normalize(); // add extra sections if needed, set index/parent properties
            IsDirty = true; // report should be re-rendered if requested next time
        }

        /// <summary>
        /// Registers the object in this report's script engine only; the three-argument overload
        /// also walks subreports recursively when addToSubreports is set.
        /// </summary>
        public void AddScriptObject(string name, object value)
        {
            _script.AddScriptObject(name, value);
        }

        public void AddScriptObject(string name, object value, bool addToSubreports)
        {
            _script.AddScriptObject(name, value);
            if (addToSubreports) foreach (Field f in Fields)
                if (f.Subreport != null)
                    f.Subreport.AddScriptObject(name, value, true);
        }
        #endregion

        #region ** Related to report parameters

        /// <summary>
        /// Reads parameters from DataSource.Filter when filter is true, otherwise from
        /// RecordSource.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public List<ReportParameter> GetParameters(bool filter)
        {
            // get string containing either the query for the main report or the filter for it sub-reports
            ParamQuery pq = new ParamQuery(filter ? DataSource.Filter : DataSource.RecordSource);
            return pq.GetParameters();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetParameters(List<ReportParameter> parameters, bool filter)
        {
            // A null or empty list leaves both texts unchanged; otherwise the rewritten text
            // replaces Filter or RecordSource.
            if (parameters == null || parameters.Count == 0)
                return;

            // get string containing either the query for the main report or the filter for it sub-reports
            ParamQuery pq = new ParamQuery(filter ? DataSource.Filter : DataSource.RecordSource);
            string newQuery = pq.SetParameters(this, parameters);

            // set the new query
            if (filter) DataSource.Filter = newQuery;
            else DataSource.RecordSource = newQuery;
        }
        #endregion

        #region ** Old API support

        [C1Category("Behavior")]
        [C1Description("TalleRen.UsePrinterResolution", "Specifies whether the component should use the .NET printing support to obtain high-resolution graphics.")]
        [Obsolete("Use CreationDevice, CreationPrinterName and CreationDpi instead.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(true)]
        public bool UsePrinterResolution
        {
            // True only when the creation device is the printer; setting true selects the printer
            // with no printer name, false selects the screen.
            get
            {
                return _layout._doc.CreationDevice == MeasurementDeviceEnum.Printer;
            }
            set
            {
                if (value)
                {
                    _layout._doc.SetCreationDevice(MeasurementDeviceEnum.Printer, null);
                }
                else
                {
                    _layout._doc.CreationDevice = MeasurementDeviceEnum.Screen;
                }
            }
        }

        /// <summary>
        /// Designer hooks: CreationDevice is serialized only when not Printer, the default
        /// ResetCreationDevice restores, and CreationPrinterName only when non-empty.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeCreationDevice()
        {
            return _layout._doc.CreationDevice != MeasurementDeviceEnum.Printer;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetCreationDevice()
        {
            _layout._doc.CreationDevice = c_DefCreationDevice;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeCreationPrinterName()
        {
            return !string.IsNullOrEmpty(_layout._doc.CreationPrinterName);
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetCreationPrinterName()
        {
            _layout._doc.CreationPrinterName = null;
        }

        public void SetCreationDevice(MeasurementDeviceEnum creationDevice, string creationPrinterName)
        {
            _layout._doc.SetCreationDevice(creationDevice, creationPrinterName);
        }

        [C1Category("Behavior")]
        [C1Description("TalleRen.CreationDevice", "Specifies the type of device used to provide reference graphics when generating the report.")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [RefreshProperties(RefreshProperties.All)]
        public MeasurementDeviceEnum CreationDevice
        {
            get { return _layout._doc.CreationDevice; }
            set { _layout._doc.CreationDevice = value; }
        }

        [C1Category("Behavior")]
        [C1Description("TalleRen.CreationPrinterName", "Specifies the name of the printer used to provide reference graphics when generating the report.")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [RefreshProperties(RefreshProperties.All)]
        public string CreationPrinterName
        {
            get { return _layout._doc.CreationPrinterName; }
            set { _layout._doc.CreationPrinterName = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float CreationDpi
        {
            get { return _layout._doc.CreationDpi; }
            set { _layout._doc.CreationDpi = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Graphics CreationGraphics
        {
            get { return _layout._doc.CreationGraphics; }
            set { _layout._doc.CreationGraphics = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MeasurementDeviceEnum ActualCreationDevice
        {
            get { return _layout._doc.ActualCreationDevice; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ActualCreationPrinterName
        {
            get { return _layout._doc.ActualCreationPrinterName; }
        }

        [C1Category("Appearance")]
        [C1Description("TalleRen.RightToLeft", "Indicates whether the fields of the report should use right-to-left rules for rendering text. May be overridden by individual fields.")]
        [Browsable(true)]
        [TypeConverter("C1.TalleRen.Design.RightToLeftConverter, C1.TalleRen.4.Design, Version=4.5.20212.513")]
        public bool? RightToLeft
        {
            get { return _rightToLeft; }
            // Nullable equality compares both presence and value, so switching from null to false
            // counts as a change and marks the report dirty; null returns to inheriting.
            set
            {
                if (_rightToLeft == value) return;

                _rightToLeft = value;

                IsDirty = true;
            }
        }

        [Browsable(false)]
        public bool ActualRightToLeft
        { 
            // Resolves the own value first, then _ownerRightToLeft as held while this is a
            // subreport, then the static DefaultRightToLeft.
            get
            { 
                if (_rightToLeft != null) 
                    return _rightToLeft.Value;
                if (_ownerRightToLeft == null)
                    return DefaultRightToLeft;
                return _ownerRightToLeft.Value;
            }
        }
        #endregion

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisposeBeldaTor
        {
            get { return _disposeBeldaTor; }
            set { _disposeBeldaTor = value; }
        }

        [C1Category("Behavior")]
        [C1Description("TalleRen.PageRenderingMode", "Specifies which page rendering mode to use when generating the report.")]
        [DefaultValue(PageRenderingMode.Default)]
        public PageRenderingMode PageRenderingMode
        {
            get { return _pageRenderingMode; }
            set
            {
                if (_pageRenderingMode != value)
                {
                    _pageRenderingMode = value;
                    IsDirty = true;
                }
            }
        }

        [C1Category("Behavior")]
        [C1Description("TalleRen.FontProcessingOptions", "Specifies how font substitution and embedding are handled when the report generates.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public FontProcessingOptions FontProcessingOptions
        {
            get { return _fontProcessingOptions; }
        }

        [TypeConverter(typeof(ExpandableObjectConverter))]
        public CompatibilityOptions CompatibilityOptions
        {
            get { return _compatibilityOptions; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PointF ReferenceDpi
        {
            // DPI of the root report's reference graphics, X and Y.
            get
            {
                var layout = GetLayout();
                return new PointF(layout._doc.CreationGraphicsHolder.DpiX, layout._doc.CreationGraphicsHolder.DpiY);
            }
        }

        [DefaultValue(false)]
        public bool ColorizeHyperlinks
        {
            get { return _colorizeHyperlinks; }
            set { _colorizeHyperlinks = value; }
        }

        #region ** rendering and generation option properties

        /// <summary>
        /// Fraction of the rendering done: 1 when not busy, the record stage scaled into 0-0.7 and
        /// the overlay stage into 0.7-1.0. Example: 35 of 100 records gives 0.245, and 50 of 100
        /// overlay steps gives 0.85. A negative maximum uses Utils.GetVirtualProgress; a zero
        /// maximum gives 0 in either stage.
        /// </summary>
        [Browsable(false)]
        public double GeneratingComplete
        {
            get
            {
                if (!IsBusy)
                    return 1;

                switch (_progressStage)
                {
                    case ReportStageEnum.RenderDoc:
                        return _progressMax < 0 ? Utils.GetVirtualProgress(_progressCur) * c_RenderDocStagePercent : (_progressMax == 0 ? 0 : (_progressCur / (double)_progressMax) * c_RenderDocStagePercent);
                    case ReportStageEnum.RenderOverlays:
                        return (_progressMax == 0 ? 0 : (_progressCur / (double)_progressMax) * c_RenderOverlaysStagePercent + c_RenderDocStagePercent);
                    default:
                        return 1;
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of metafiles generated by the report.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("TalleRen.EmfType", "The type of metafiles created by the current report.")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(EmfType.EmfOnly)]
        public System.Drawing.Imaging.EmfType EmfType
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
                    IsDirty = true;
                }
            }
        }

        [C1Category("Behavior")]
        [C1Description("TalleRen.UseGdiPlusTextRendering", "Indicates whether text in the current report should be rendered using the GDI+ text API.")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(false)]
        public bool UseGdiPlusTextRendering
        {
            get { return _layout._doc.UseGdiPlusTextRendering; }
            set
            {
                if (_layout._doc.UseGdiPlusTextRendering != value)
                {
                    _layout._doc.UseGdiPlusTextRendering = value;
                    IsDirty = true;
                }
            }
        }

        #endregion

        #region object model (public properties)

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FixedDocumentSequence FixedDocumentSequence
        {
            get { return BeldaTor.FixedDocumentSequence; }
        }

        [C1Category("Design")]
        [C1Description("TalleRen.Name", "Gets or sets the report name.")]
        [ParenthesizePropertyName(true)]
        [MergableProperty(false)]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(null)]
        public string ReportName
        {
            get { return _name; }
            set { _name = value; }
        }

        [C1Category("Design")]
        [C1Description("TalleRen.ReportInfo", "Gets an object with report metadata (author, keywords, etc).")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportInfo ReportInfo
        {
            get { return _reportInfo; }
            set { _reportInfo = value; }
        }

        [C1Category("Data")]
        [C1Description("TalleRen.DataSource", "Specifies the data source for the report.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataSource DataSource
        {
            get { return _dataSource; }
        }

        [C1Category("Layout")]
        [C1Description("TalleRen.Layout", "Specifies the page layout for the report.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Layout Layout
        {
            get { return _layout; }
            set { }
        }

        [C1Category("Appearance")]
        [C1Description("TalleRen.Font", "Specifies the default font for the report.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Util.FontHolder Font
        {
            get { return _font; }
            set
            {
                // A null holder or one without a font is ignored; otherwise the font is copied
                // into a new holder created with this report, which implements IFontOwner so
                // OnFontChanged marks the report dirty.
                if (value != null && value.Font != null)
                {
                    // cannot use set_Font from inside FontHolder
                    _font = new Util.FontHolder(this, value._font);
                }
            }
        }

        [C1Category("Behavior")]
        [C1Description("TalleRen.MaxPages", "Gets or sets the maximum number of pages to render.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(0)]
        public int MaxPages
        {
            get { return _maxPages; }
            set { _maxPages = value; }
        }

        [C1Category("Behavior")]
        [C1Description("TalleRen.DoEvents", "Specifies whether to process messages while rendering the report.")]
        [DefaultValue(true)]
        public bool DoEvents
        {
            get { return _doEvents; }
            set { _doEvents = value; }
        }

        [C1Category("Script")]
        [C1Description("TalleRen.OnOpen", "Gets or sets the script executed when the report starts rendering.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        [Editor("C1.TalleRen.Design.StatementEditor, C1.TalleRen.4.Design, Version=4.5.20212.513", typeof(UITypeEditor))]
        public string OnOpen
        {
            get { return _onOpen; }
            set { _onOpen = value; }
        }

        [C1Category("Script")]
        [C1Description("TalleRen.OnClose", "Gets or sets the script executed when the report finishes rendering.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        [Editor("C1.TalleRen.Design.StatementEditor, C1.TalleRen.4.Design, Version=4.5.20212.513", typeof(UITypeEditor))]
        public string OnClose
        {
            get { return _onClose; }
            set { _onClose = value; }
        }

        [C1Category("Script")]
        [C1Description("TalleRen.OnNoData", "Gets or sets the script executed when the report has no data.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        [Editor("C1.TalleRen.Design.StatementEditor, C1.TalleRen.4.Design, Version=4.5.20212.513", typeof(UITypeEditor))]
        public string OnNoData
        {
            get { return _onNoData; }
            set { _onNoData = value; }
        }

        [C1Category("Script")]
        [C1Description("TalleRen.OnPage", "Gets or sets the script executed when a new page is created.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        [Editor("C1.TalleRen.Design.StatementEditor, C1.TalleRen.4.Design, Version=4.5.20212.513", typeof(UITypeEditor))]
        public string OnPage
        {
            get { return _onPage; }
            set { _onPage = value; }
        }

        [C1Category("Script")]
        [C1Description("TalleRen.OnError", "Gets or sets the script executed when an error occurs.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        [Editor("C1.TalleRen.Design.StatementEditor, C1.TalleRen.4.Design, Version=4.5.20212.513", typeof(UITypeEditor))]
        public string OnError
        {
            get { return _onError; }
            set { _onError = value; }
        }

        [C1Category("Script")]
        [C1Description("TalleRen.GlobalScripts", "Specifies the script module where global (within the current report) functions and subroutines can be defined.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        [Editor("C1.TalleRen.Design.StatementEditor, C1.TalleRen.4.Design, Version=4.5.20212.513", typeof(UITypeEditor))]
        public string GlobalScripts
        {
            get { return _globalScripts; }
            set { _globalScripts = value; }
        }

        [C1Category("Data")]
        [C1Description("TalleRen.Page", "Gets or sets the value of the 'Page' variable (available in expressions and scripts).")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Page
        {
            // Reads and writes the script-visible page number on the root layout.
            get { return GetLayout()._currPageScript; }
            set { GetLayout().SetCurrPageScript(value); }
        }

        [C1Category("Behavior")]
        [C1Description("TalleRen.Cancel", "Specifies whether to cancel generation of the current report.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Cancel
        {
            // A subreport adopts its owner's flags when read, and once true they stay true until
            // PrepareParameters or Clear resets them; setting only changes _cancel.
            get
            {
                if (!_cancel && _ownerReport != null) _cancel = _ownerReport._cancel;
                if (!_cancelSR && _ownerReport != null) _cancelSR = _ownerReport._cancelSR;
                return (_cancel || _cancelSR);
            }
            set { _cancel = value; }
        }

        [C1Category("Behavior")]
        [C1Description("TalleRen.IsBusy", "Determines whether the component is currently generating a report.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsBusy
        {
            get { return _isRendering; }
        }

        [C1Category("Design")]
        [C1Description("TalleRen.Tag", "Gets or sets user-defined data associated with the Report.")]
        [TypeConverter(typeof(StringConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        public object Tag
        {
            get { return this._tag; }
            set
            {
                // Reference comparison on object, so an equal but distinct object still marks the
                // report dirty.
                if (_tag == value) return;
                _tag = value;
                IsDirty = true;
            }
        }

        [C1Category("Design")]
        [C1Description("TalleRen.ParentReport", "Gets the main report that contains this subreport (null for main reports).")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public TalleRen ParentReport
        {
            get { return this._ownerReport; }
        }

        #region ** Document stuff
        [Browsable(false)]
        public PrintDocument Document
        {
            // Copies current settings into the PrintDocument wrapper before handing it out.
            get
            {
                _printDoc.CopyPropertiesFromBeldaTor();
                return _printDoc;
            }
        }

        [Browsable(false)]
        [Obsolete("Use GetPageImages(), GetPageImage(int) and GetPageCount() methods instead.")]
        public ArrayList PageImages
        {
            // Builds a new list of page images from the root layout on each access.
            get { return GetLayout().CreatePageImages(); }
        }


        [Browsable(false)]
        public C1PrintDocument BeldaTor
        {
            // Renders first when needed, then returns the root report's document, even when called
            // on a subreport.
            get
            {
                RenderIfEmpty();

                return GetLayout()._ownerReport.Layout._doc;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public void RenderIfEmpty()
        {
            // Renders the root report rather than this one, so asking a subreport re-renders the
            // whole tree.
            if (IsEmptyOrDirty)
            {
                GetLayout()._ownerReport.Render();
            }
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool IsEmptyOrDirty
        {
            // Empty means no document, no pages list or zero pages; either that or a dirty report
            // anywhere in the root's tree calls for rendering.
            get
            {
                var rootReport = GetLayout()._ownerReport;
                var doc = rootReport.Layout._doc;
                var isEmpty = doc == null || doc.Pages == null || doc.Pages.Count <= 0;

                return isEmpty || rootReport.IsReportOrAnySubReportDirty();
            }
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public C1PrintDocument BeldaTorInternal
        {
            // Direct access to this report's own layout document, with no rendering check.
            get { return Layout._doc; }
            internal set { Layout._doc = value; }
        }

        #endregion

        [Browsable(false)]
        public GroupCollection Groups
        {
            // Each access creates a new wrapper over the report's lists; Sections and Fields
            // follow the same pattern.
            get { return new GroupCollection(this); }
        }

        [Browsable(false)]
        public SectionCollection Sections
        {
            get { return new SectionCollection(this); }
        }

        [Browsable(false)]
        public FieldCollection Fields
        {
            get { return new FieldCollection(this); }
        }

        [DefaultValue(null)]
        [Browsable(false)]
        [RefreshProperties(RefreshProperties.All)]
        public string ReportDefinition
        {
            // Serializes this report alone, with no XML declaration or Reports root, embedding
            // pictures and subreports; the setter reads the Report element back from the document
            // root.
            get
            {
                StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
                XmlTextWriter xw = new XmlTextWriter(sw);
                this.Save(xw, true);
                sw.Close();
                return sw.ToString();
            }
            set
            {
                this.SetReportDefinition(value, true, true);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetReportDefinition(string reportDefinition, bool clearDocument, bool isDirty)
        {
            // An empty definition clears; otherwise the Report element is loaded. The data object
            // survives both paths, and isDirty replaces the dirty flag that Load sets.
            if (string.IsNullOrEmpty(reportDefinition))
            {
                object dataObject = this.DataSource.DataObject;
                this.Clear(clearDocument);
                this.DataSource.DataObject = dataObject;
            }
            else
            {
                XmlDocument doc = new XmlDocument() { PreserveWhitespace = true, XmlResolver = null };
                doc.LoadXml(reportDefinition);
                XmlNode xn = doc.SelectSingleNode("Report");
                object dataObject = this.DataSource.DataObject;
                try
                {
                    this.Load(xn, clearDocument);
                }
                finally
                {
                    this.DataSource.DataObject = dataObject;
                }
            }

            _isDirty = isDirty;
        }

        [C1Category("Behavior")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(0)]
        public int OutlineRootLevel
        {
            get { return _outlineRootLevel; }
            set { _outlineRootLevel = value; }
        }

        [C1Category("Behavior")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int LabelOffset
        {
            get { return _labelOffset; }
            // Checked only on change: a negative value throws and a new value marks the report
            // dirty. RenderDoc uses it only in label layouts, and Cleanup resets it to 0 after
            // each rendering.
            set
            {
                if (_labelOffset != value)
                {
                    if (value < 0)
                        throw new ArgumentException(Strings.TalleRenStrings.LabelOffsetCannotBeNegative);

                    _labelOffset = value;
                    IsDirty = true;
                }
            }
        }

        [C1Category("Behavior")]
        [C1Description("TalleRen.GrowShrinkMode", "Gets or sets the method used to process CanGrow/CanShrink fields.")]
        [DefaultValue(GrowShrinkModeEnum.TalleRen)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GrowShrinkModeEnum GrowShrinkMode
        {
            get { return _gsMode; }
            set
            {
                if (_gsMode != value)
                {
                    _gsMode = value;
                    IsDirty = true;
                }
            }
        }

        [C1Category("Behavior")]
        [C1Description("TalleRen.IgnoreScriptErrors", "Specifies whether the component should ignore script errors by default.")]
        [DefaultValue(true)]
        public bool IgnoreScriptErrors
        {
            get { return _ignoreScriptErrors; }
            set { _ignoreScriptErrors = value; }
        }

        [C1Category("Behavior")]
        [C1Description("TalleRen.ExposeScriptObjects", "Specifies whether script objects should be exposed to subreports.")]
        [DefaultValue(false)]
        public bool ExposeScriptObjects
        {
            get { return _exposeScriptObjects; }
            set { _exposeScriptObjects = value; }
        }

        [C1Category("Behavior")]
        [C1Description("TalleRen.RecordsPerPage", "Gets or sets the number of detail records to render per page or group.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(0)]
        public int RecordsPerPage
        {
            // Zero turns off both forced page breaks and padding in RenderDoc's detail-only
            // branch; any change marks the report dirty.
            get { return _recordsPerPage; }
            set
            {
                if (_recordsPerPage != value)
                {
                    _recordsPerPage = value;
                    IsDirty = true;
                }
            }
        }

        [Browsable(false)]
        public double AvailableHeight
        {
            // -1 unless the root report is rendering; otherwise the space left on the current page
            // of the root layout.
            get
            {
                Layout layout = GetLayout();
                // return -1 if the report is not being rendered
                if (!layout._ownerReport.IsBusy)
                    return -1;

                // if the report is busy, return the span left in the current page
                return layout.GetSpaceLeft();
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TalleRen[] ReportList
        {
            get { return _reportList; }
            set { _reportList = value; }
        }

        private TalleRen[] _reportList = null;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public EditDataSourceDelegate EditDataSource;

        /// <summary>
        /// Both statement and expression editing start with the same modal editor and can be
        /// replaced independently.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public EditExpressionDelegate EditExpression = new EditExpressionDelegate(_editExpression);

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public EditExpressionDelegate EditStatement = new EditExpressionDelegate(_editExpression);

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ITypeDescriptorContext EditContext { get; set; }

        #endregion

        #region ** events

        public event LongOperationEventHandler LongOperation
        { 
            // Handlers are stored in _longOperation, which GenerateProgressEvent invokes;
            // ITalleRen.LongOperation subscribes through this event.
            add { _longOperation += value; }
            remove { _longOperation -= value; }
        }

        [C1Description("TalleRen.StartReport", "Fired when the control starts rendering the report.")]
        public event EventHandler StartReport;
        [C1Description("TalleRen.EndReport", "Fired when the control finishes rendering the report.")]
        public event EventHandler EndReport;
        [C1Description("TalleRen.NoData", "Fired when the control starts rendering a report and the data source is empty.")]
        public event EventHandler NoData;
        [C1Description("TalleRen.StartPage", "Fired when the control starts rendering each page.")]
        public event ReportEventHandler StartPage;
        [C1Description("TalleRen.EndPage", "Fired when the control finishes rendering each page.")]
        public event ReportEventHandler EndPage;
        [C1Description("TalleRen.StartSection", "Fired before each section is formatted.")]
        public event ReportEventHandler StartSection;
        [C1Description("TalleRen.PrintSection", "Fired before each section is printed.")]
        public event ReportEventHandler PrintSection;
        [C1Description("TalleRen.EndSection", "Fired when the control finishes rendering each section.")]
        public event ReportEventHandler EndSection;
        [C1Description("TalleRen.ReportError", "Fired when an error occurs while rendering a report.")]
        public event ReportEventHandler ReportError;
        [C1Description("TalleRen.InitializeParametersDialog", "Fired before the control displays the Report Parameters dialog.")]
        public event DialogEventHandler InitializeParametersDialog;
        [C1Description("TalleRen.AddOutlineEntry", "Fired before the control adds an outline entry to the report.")]
        public event AddOutlineEntryHandler AddOutlineEntry;
        #endregion

        #region IFontOwner Members

        /// <summary>
        /// Any change to the report font marks the report dirty.
        /// </summary>
        void IFontOwner.OnFontChanged()
        {
            IsDirty = true;
        }

        #endregion

        #region ITalleRen Members

        /// <summary>
        /// Always true for this report type.
        /// </summary>
        bool ITalleRen.HasDialogParameters()
        {
            return true;
        }

        bool ITalleRen.PrepareParameters()
        {
            return PrepareParameters();
        }

        /// <summary>
        /// Interface callers run the steps separately, and the first pass here releases the
        /// document and closes data sources so the second pass can resume later.
        /// </summary>
        bool ITalleRen.RenderFirstPass()
        {
            return RenderFirstPass(true);
        }

        void ITalleRen.RenderSecondPass()
        {
            RenderSecondPass();
        }

        void ITalleRen.Cleanup()
        {
            Cleanup();
        }

        /// <summary>
        /// Component.Dispose() calls the Dispose(bool) override, so this runs the same cleanup and
        /// layout disposal.
        /// </summary>
        void ITalleRen.Dispose()
        {
            base.Dispose();
        }

        C1PrintDocument ITalleRen.BeldaTorInternal
        {
            get { return BeldaTorInternal; }
            set { BeldaTorInternal = value; }
        }

        int ITalleRen.StartPageNo
        {
            // Interface page numbering is stored in CustomStartPageNo and CustomPageCount.
            get { return CustomStartPageNo; }
            set { CustomStartPageNo = value; }
        }

        int ITalleRen.PageCount
        {
            get { return CustomPageCount; }
            set { CustomPageCount = value; }
        }

        event ReportPagesAddedEventHandler ITalleRen.PagesAdded
        {
            add { _reportPagesAdded += value; }
            remove { _reportPagesAdded -= value; }
        }

        event LongOperationEventHandler ITalleRen.LongOperation
        {
            add { LongOperation += value; }
            remove { LongOperation -= value; }
        }

        /// <summary>
        /// Generated means the root document has pages, no report in the tree is dirty, and the
        /// layout has no overlays.
        /// </summary>
        bool ITalleRen.IsGenerated
        {
            get { return !IsEmptyOrDirty && !HasOverlays; }
        }

        #endregion

        #endregion
    }
}
