using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Reflection;
using System.Collections.Generic;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;
using C1.Util.Licensing;
using C1.FenleVel.Localization;
using C1.FenleVel.DataBinding;
using C1.FenleVel.NativeSerialization;
using C1.FenleVel.Scripting;
using static C1.FenleVel.Utils;
using C1.Util;

namespace C1.FenleVel
{
    /// <summary>
	/// Represents a document that can be previewed, printed or exported to an external format. 
	/// </summary>
#if !PRINT_CORE // 018's C1PrintDocument.cs, the other half of the class in the engine's build, carries these
	[ToolboxBitmap(typeof(C1PrintDocument), "C1PrintDocument.png")]
    [LicenseProvider()]
    [C1OpenXmlSerialization("/document/document.xml")]
    [C1Description("C1PrintDocument", "VelteNor Document. Represents a document that can be previewed, printed or exported to an external format.")]
#endif
    [Designer("C1.FenleVel.Design.C1PrintDocumentDesigner, C1.TalleRen.4.Design, Version=4.8.20251.708")]
    [Obsolete("This is a legacy component; use C1PrintDocument from the C1.PrintDocument assembly instead.")]
    public partial class C1PrintDocument : 
		Component,
		IStyleOwner,
        ICollectionOwner,
        IDocumentLocation,
        IC1FormatVersionProvider,
        IC1NativeSerializable,
        IC1SerializableObject,
        IScriptContext,
        IBeldaTor,
        ISupportInitialize
    {
        /// <summary>
        /// Shown in place of a value that cannot be computed.
        /// </summary>
        internal const string PlaceholderText = "???";
        /// <summary>
        /// Must agree with s_docFormatVersion (2.7); both describe the same document format
        /// version.
        /// </summary>
        internal const string ApiVersionText = "2.7";

        /// <summary>
		/// Version number of C1PrintDocument.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public const string c_AssemblyVersion = "4.8.20251.708";

        private static C1FormatVersion s_FormatVersion;

        /// <summary>
        /// These ids are powers of two, so they can be combined as bit flags in one integer; for
        /// example, RenderFragment plus its size gives 2 | 64 = 66. A new id must be a power of two
        /// not already used here.
        /// </summary>
        internal const int c_RenderObjectId = 1;
        internal const int c_RenderFragmentId = 2;
        internal const int c_PageId = 4;
        internal const int c_RenderObjectFlagsId = 16;
        internal const int c_RenderFragmentFlagsId = 32;
        internal const int c_RenderFragmentSizeId = 64;
        internal const int c_RenderFragmentSizeHelperId = 128;
        internal const int c_RenderFragmentSizeHDpiId = 256;
        internal const int c_RenderFragmentSizeVDpiId = 512;
        /// <summary>
        /// Defaults used by the ShouldSerialize checks and the native writer; changing one changes
        /// which values are left out of saved files.
        /// </summary>
        internal const bool c_SerializeReflowableDefault = false;
        internal const DocumentOriginEnum c_OriginDefault = DocumentOriginEnum.C1PrintDocument;
        internal const string c_TagOpenParenDefault = "[";
        internal const string c_TagCloseParenDefault = "]";
        internal const string c_TagEscapeStringDefault = "\\";
        internal const System.Drawing.Imaging.EmfType c_EmfTypeDefault = System.Drawing.Imaging.EmfType.EmfPlusOnly;
        internal const StackingRulesEnum c_StackingRulesDefault = StackingRulesEnum.BlockTopToBottom;
        internal const UnitTypeEnum c_UnitTypeDefault = UnitTypeEnum.Inch;
        internal const UnitTypeEnum c_UserUnitDefault = UnitTypeEnum.Document;
        /// <summary>
        /// A value of -1 means no page column is set.
        /// </summary>
        internal const int c_MaxPageColumnDefault = -1;
        internal const FormsKeyActionEnterEnum c_FormsKeyActionEnterDefault = FormsKeyActionEnterEnum.None;
        internal const FormsKeyActionTabEnum c_FormsKeyActionTabDefault = FormsKeyActionTabEnum.MoveAccrossDocOut;
        internal const FormsStyleEnum c_FormsStyleDefault = FormsStyleEnum.Acrobat;

        /// <summary>
        /// Tolerance used for comparisons of double values.
        /// </summary>
        private const double c_Epsilone = 0.009;
        
        /// <summary>
        /// The base types for render objects, fragments and pages that take part in object and page
        /// serialization.
        /// </summary>
        private static Type[] s_SerializeProgressTypes = new Type[]
		{
			typeof(RenderObject), typeof(RenderFragment), typeof(C1Page)
		};

		/// <summary>
		/// Each entry ties a saveable type to a name and a numeric id. The ids need not follow list
		/// order (124 to 126 come before 107), but each must stay unique and keep its value,
		/// because stored files refer to types by these ids.
		/// </summary>
		internal static SerializerBase.Alias[] s_Aliases = new SerializerBase.Alias[]
        {
            new SerializerBase.Alias(typeof(C1PrintDocument), "C1PrintDocument", 1),
            new SerializerBase.Alias(typeof(LineDef), "LD", 2),
            new SerializerBase.Alias(typeof(Style.BoolPropSerializer), "BoolPropSerializer", 3),
            new SerializerBase.Alias(typeof(Style.IntPropSerializer), "IntPropSerializer", 4),
            new SerializerBase.Alias(typeof(Style.FloatPropSerializer), "FloatPropSerializer", 5),
            new SerializerBase.Alias(typeof(Style.LengthBasePropSerializer), "LengthBasePropSerializer", 6),
            new SerializerBase.Alias(typeof(Style.LineDefPropSerializer), "LineDefPropSerializer", 7),
            new SerializerBase.Alias(typeof(Style.ImageAlignHorzEnumPropSerializer), "ImageAlignHorzEnumPropSerializer", 8),
            new SerializerBase.Alias(typeof(Style.ImageAlignVertEnumPropSerializer), "ImageAlignVertEnumPropSerializer", 9),
            new SerializerBase.Alias(typeof(Style.StringPropSerializer), "StringPropSerializer", 10),
            new SerializerBase.Alias(typeof(Style.DictionaryImageLinkPropSerializer), "DictionaryImageLinkPropSerializer", 11),
            new SerializerBase.Alias(typeof(Style.FontPropSerializer), "FontPropSerializer", 12),
            new SerializerBase.Alias(typeof(Style.AlignHorzEnumPropSerializer), "AlignHorzEnumPropSerializer", 13),
            new SerializerBase.Alias(typeof(Style.AlignVertEnumPropSerializer), "AlignVertEnumPropSerializer", 14),
            new SerializerBase.Alias(typeof(Style.TextPositionEnumPropSerializer), "TextPositionEnumPropSerializer", 15),
            new SerializerBase.Alias(typeof(Style.C1HyperlinkTextAttrsPropSerializer), "C1HyperlinkTextAttrsPropSerializer", 16),
            new SerializerBase.Alias(typeof(Style.FlowAlignEnumPropSerializer), "FlowAlignEnumPropSerializer", 17),
            new SerializerBase.Alias(typeof(Style.WordWrapModePropSerializer), "WordWrapModePropSerializer", 18),
            new SerializerBase.Alias(typeof(Style.BrushPropSerializer), "BrushPropSerializer", 19),
            new SerializerBase.Alias(typeof(Style.ColorPropSerializer), "ColorPropSerializer", 20),
            new SerializerBase.Alias(typeof(SystemInfo), "SystemInfo", 21),
            new SerializerBase.Alias(typeof(StringDictionarySerilizer), "StringDictionarySerilizer", 22),
            new SerializerBase.Alias(typeof(StringDictionarySerilizerItem), "StringDictionarySerilizerItem", 23),
            new SerializerBase.Alias(typeof(PageLayout), "PageLayout", 24),
            new SerializerBase.Alias(typeof(C1PageSettings), "PageSettings", 25),
            new SerializerBase.Alias(typeof(PageColumnDef), "ColDef", 26),
            new SerializerBase.Alias(typeof(Style), "Style", 27),
            new SerializerBase.Alias(typeof(Tag), "Tag", 28),
            new SerializerBase.Alias(typeof(UnitPoint), "UnitPoint", 29),
            new SerializerBase.Alias(typeof(TabPosition), "TabPosition", 30),
            new SerializerBase.Alias(typeof(RenderEmpty), "RenderEmpty", 31),
            new SerializerBase.Alias(typeof(RenderImage), "RenderImage", 32),
            new SerializerBase.Alias(typeof(RenderArea), "RenderArea", 33),
            new SerializerBase.Alias(typeof(RenderText), "RenderText", 34),
            new SerializerBase.Alias(typeof(RenderParagraph), "RenderParagraph", 35),
            new SerializerBase.Alias(typeof(RenderTable), "RenderTable", 36),
            new SerializerBase.Alias(typeof(RenderRichText), "RenderRichText", 37),
            new SerializerBase.Alias(typeof(RenderLine), "RenderLine", 38),
            new SerializerBase.Alias(typeof(RenderPolygon), "RenderPolygon", 39),
            new SerializerBase.Alias(typeof(RenderRectangle), "RenderRectangle", 40),
            new SerializerBase.Alias(typeof(RenderEllipse), "RenderEllipse", 41),
            new SerializerBase.Alias(typeof(RenderArc), "RenderArc", 42),
            new SerializerBase.Alias(typeof(RenderPie), "RenderPie", 43),
            new SerializerBase.Alias(typeof(RenderRoundRectangle), "RenderRoundRectangle", 44),
            new SerializerBase.Alias(typeof(RenderGraphics), "RenderGraphics", 45),
            new SerializerBase.Alias(typeof(RenderToc), "RenderToc", 46),
            new SerializerBase.Alias(typeof(RenderTocItem), "RenderTocItem", 47),
            new SerializerBase.Alias(typeof(ParagraphText), "ParagraphText", 48),
            new SerializerBase.Alias(typeof(ParagraphImage), "ParagraphImage", 49),
            new SerializerBase.Alias(typeof(RenderInputButton), "RenderInputButton", 50),
            new SerializerBase.Alias(typeof(RenderInputCheckBox), "RenderInputCheckBox", 51),
            new SerializerBase.Alias(typeof(RenderInputRadioButton), "RenderInputRadioButton", 52),
            new SerializerBase.Alias(typeof(RenderInputText), "RenderInputText", 53),
            new SerializerBase.Alias(typeof(RenderInputComboBox), "RenderInputComboBox", 54),
            new SerializerBase.Alias(typeof(RenderInputFragment), "RenderInputFragment", 55),
            new SerializerBase.Alias(typeof(ActionHandlerLink), "ActionHandlerLink", 56),
            new SerializerBase.Alias(typeof(ActionHandlerFileOpen), "ActionHandlerFileOpen", 57),
            new SerializerBase.Alias(typeof(ActionHandlerFileSave), "ActionHandlerFileSave", 58),
            new SerializerBase.Alias(typeof(ActionHandlerHistoryNext), "ActionHandlerHistoryNext", 59),
            new SerializerBase.Alias(typeof(ActionHandlerHistoryPrev), "ActionHandlerHistoryPrev", 60),
            new SerializerBase.Alias(typeof(ActionHandlerPageSetup), "ActionHandlerPageSetup", 61),
            new SerializerBase.Alias(typeof(ActionHandlerPageView), "ActionHandlerPageView", 62),
            new SerializerBase.Alias(typeof(ActionHandlerPrint), "ActionHandlerPrint", 63),
            new SerializerBase.Alias(typeof(ActionHandlerReflow), "ActionHandlerReflow", 64),
            new SerializerBase.Alias(typeof(InputAction), "InputAction", 65),
            new SerializerBase.Alias(typeof(RenderInputComboBoxItem), "RenderInputComboBoxItem", 66),
            new SerializerBase.Alias(typeof(TableCol), "TableCol", 67),
            new SerializerBase.Alias(typeof(TableRow), "TableRow", 68),
            new SerializerBase.Alias(typeof(TableVectorGroup), "TableVectorGroup", 69),
            new SerializerBase.Alias(typeof(TableCell), "TableCell", 70),
            new SerializerBase.Alias(typeof(UserCellGroup), "UserCellGroup", 71),
            new SerializerBase.Alias(typeof(UsageInfo), "UsageInfo", 72),
            new SerializerBase.Alias(typeof(PageColumn), "Col", 73),
            new SerializerBase.Alias(typeof(C1Page), "Page", 74),
            new SerializerBase.Alias(typeof(PointD), "PointD", 75),
            new SerializerBase.Alias(typeof(RenderImageFragment), "RenderImageFragment", 76),
            new SerializerBase.Alias(typeof(RenderAreaFragment), "RenderAreaFragment", 77),
            new SerializerBase.Alias(typeof(RenderTextFragment), "RenderTextFragment", 78),
            new SerializerBase.Alias(typeof(RenderParagraphFragment), "RenderParagraphFragment", 79),
            new SerializerBase.Alias(typeof(RenderTableFragment), "RenderTableFragment", 80),
            new SerializerBase.Alias(typeof(RenderRichTextFragment), "RenderRichTextFragment", 81),
            new SerializerBase.Alias(typeof(RenderGraphicsFragment), "RenderGraphicsFragment", 82),
            new SerializerBase.Alias(typeof(RenderLineFragment), "RenderLineFragment", 83),
            new SerializerBase.Alias(typeof(RenderRectangleFragment), "RenderRectangleFragment", 84),
            new SerializerBase.Alias(typeof(RenderRoundRectangleFragment), "RenderRoundRectangleFragment", 85),
            new SerializerBase.Alias(typeof(RenderC1Printable), "RenderC1Printable", 86),
            new SerializerBase.Alias(typeof(RenderC1PrintableFragment), "RenderC1PrintableFragment", 87),
            new SerializerBase.Alias(typeof(RenderEmptyFragment), "RenderEmptyFragment", 88),
            new SerializerBase.Alias(typeof(RenderObject.CalculatedAnchor), "CalculatedAnchor", 89),
            new SerializerBase.Alias(typeof(RenderTocItemFragment), "RenderTocItemFragment", 90),
            new SerializerBase.Alias(typeof(DataSource), "DataSource", 91),
            new SerializerBase.Alias(typeof(DataSet), "DataSet", 92),
            new SerializerBase.Alias(typeof(Expression), "Expression", 93),
            new SerializerBase.Alias(typeof(SortExpression), "SortExpression", 94),
            new SerializerBase.Alias(typeof(Field), "Field", 95),
            new SerializerBase.Alias(typeof(QueryParameter), "QueryParameter", 96),
            new SerializerBase.Alias(typeof(DataSetField), "DataSetField", 97),
            new SerializerBase.Alias(typeof(Aggregate), "Aggregate", 98),
            new SerializerBase.Alias(typeof(RenderField), "RenderField", 99),
            new SerializerBase.Alias(typeof(RenderSection), "RenderSection", 100),
            new SerializerBase.Alias(typeof(RenderFieldFragment), "RenderFieldFragment", 101),
            new SerializerBase.Alias(typeof(RenderSectionFragment), "RenderSectionFragment", 102),
            new SerializerBase.Alias(typeof(RenderBarCode), "RenderBarCode", 103),
            new SerializerBase.Alias(typeof(RenderBarCodeFragment), "RenderBarCodeFragment", 104),
            new SerializerBase.Alias(typeof(DocumentFont), "DocumentFont", 105),
            new SerializerBase.Alias(typeof(DocumentFontCollection), "DocumentFontCollection", 106),
            new SerializerBase.Alias(typeof(EmbeddedFont), "EmbeddedFont", 124),
            new SerializerBase.Alias(typeof(EmbeddedFontCollection), "EmbeddedFontCollection", 125),
#if PRINT_CORE
            new SerializerBase.Alias(typeof(C1FontSubSet.CodeRange), "Range", 126),
#else
            new SerializerBase.Alias(typeof(C1.Util.CodeRange), "Range", 126),
#endif
            new SerializerBase.Alias(typeof(LayoutChangeNewPage), "LayoutChangeNewPage", 107),
            new SerializerBase.Alias(typeof(LayoutChangeNewColumn), "LayoutChangeNewColumn", 108),
            new SerializerBase.Alias(typeof(LayoutChangeNewLine), "LayoutChangeNewLine", 109),
            new SerializerBase.Alias(typeof(LayoutChangeNoBreak), "LayoutChangeNoBreak", 110),
            new SerializerBase.Alias(typeof(OutlineNode), "OutlineNode", 111),
            new SerializerBase.Alias(typeof(DictionaryIcon), "DictionaryIcon", 112),
            new SerializerBase.Alias(typeof(DictionaryImage), "DictionaryImage", 113),
            new SerializerBase.Alias(typeof(C1Anchor), "C1Anchor", 114),
            new SerializerBase.Alias(typeof(C1AnchorText), "C1AnchorText", 115),
            new SerializerBase.Alias(typeof(C1Hyperlink), "C1Hyperlink", 116),
            new SerializerBase.Alias(typeof(C1HyperlinkTextAttrs), "C1HyperlinkTextAttrs", 117),
            new SerializerBase.Alias(typeof(C1LinkTargetUser), "C1LinkTargetUser", 118),
            new SerializerBase.Alias(typeof(C1LinkTargetAnchor), "C1LinkTargetAnchor", 119),
            new SerializerBase.Alias(typeof(C1LinkTargetExternalAnchor), "C1LinkTargetExternalAnchor", 120),
            new SerializerBase.Alias(typeof(C1LinkTargetFile), "C1LinkTargetFile", 121),
            new SerializerBase.Alias(typeof(C1LinkTargetPage), "C1LinkTargetPage", 122),
            new SerializerBase.Alias(typeof(C1LinkTargetDocumentLocation), "C1LinkTargetDocumentLocation", 123),
            new SerializerBase.Alias(typeof(TagListInputParams), "TagListInputParams", 127),
            new SerializerBase.Alias(typeof(TagBoolInputParams), "TagBoolInputParams", 128),
            new SerializerBase.Alias(typeof(TagDateTimeInputParams), "TagDateTimeInputParams", 129),
            new SerializerBase.Alias(typeof(TagNumericInputParams), "TagNumericInputParams", 130),
            new SerializerBase.Alias(typeof(TagStringInputParams), "TagStringInputParams", 131),
            new SerializerBase.Alias(typeof(TagListInputParamsItem), "TagListInputParamsItem", 132),
            new SerializerBase.Alias(typeof(RenderIndex), "RenderIndex", 133),
            new SerializerBase.Alias(typeof(IndexEntry), "IndexEntry", 134),
            new SerializerBase.Alias(typeof(IndexEntryOccurrence), "IndexEntryOccurrence", 135),
            new SerializerBase.Alias(typeof(IndexEntryCollection), "IndexEntryCollection", 136),
            new SerializerBase.Alias(typeof(RenderVerticalText), "RenderVerticalText", 137),
            new SerializerBase.Alias(typeof(RenderVerticalParagraph), "RenderVerticalParagraph", 138),
            new SerializerBase.Alias(typeof(RenderVerticalTextFragment), "RenderVerticalTextFragment", 139),
            new SerializerBase.Alias(typeof(RenderVerticalParagraphFragment), "RenderVerticalParagraphFragment", 140),
            new SerializerBase.Alias(typeof(C1.FendaRio.Rdl2008.RenderRdlChart), "RenderRdlChart", 141),
            new SerializerBase.Alias(typeof(C1.FendaRio.Rdl2008.RenderRdlChartFragment), "RenderRdlChartFragment", 142),
            new SerializerBase.Alias(typeof(C1.FendaRio.Rdl2008.FendaRioPrintDocument), "FendaRioPrintDocument", 143),
            new SerializerBase.Alias(typeof(C1AnchorInfo), "C1AnchorInfo", 144),
            new SerializerBase.Alias(typeof(C1AnchorInfoCollection), "C1AnchorInfoCollection", 145),
            new SerializerBase.Alias(typeof(DocumentLocation), "DocumentLocation", 146),
            new SerializerBase.Alias(typeof(DocumentInfo), "DocumentInfo", 147),
            new SerializerBase.Alias(typeof(DictionaryImageLink), "DictionaryImageLink", 148),
            new SerializerBase.Alias(typeof(DictionaryIconLink), "DictionaryIconLink", 149),
        };

        /// <summary>
        /// Stored as an XML attribute; the native writer leaves it out when its value is 0.
        /// </summary>
        [XmlAttribute("Origin")]
        [DefaultValue(DocumentOriginEnum.C1PrintDocument)]
        private DocumentOriginEnum _origin;
        [XmlAttribute("PageNumberingChange")]
        private PageNumberingChange _pageNumberingChange;

        /// <summary>
        /// Static state shared by every document in the process. The shared graphics is created
        /// lazily, and s_sharedGraphicsCreated records whether that has already been attempted.
        /// </summary>
        private static string s_MeasurementPrinterName;
        private static MeasurementDeviceEnum s_MeasurementDevice = MeasurementDeviceEnum.Printer;
        private static GraphicsHolder s_MeasurementGraphicsHolder;
        /// <summary>
        /// When true, a printer is tried before other devices when a measurement graphics is
        /// created.
        /// </summary>
        private static bool s_UsePrinterForDefaultPageSettings = true;
        private static bool s_sharedGraphicsCreated = false;

        /// <summary>
        /// Creation values record the device a loaded document was measured on. Measure values
        /// describe the device in use now; the two can differ after loading.
        /// </summary>
        private float _creationDpi;
        private MeasurementDeviceEnum _creationDevice;
        private string _creationPrinterName;
        /// <summary>
        /// Set once the creation device has been chosen explicitly; it controls whether the device
        /// and printer name are saved.
        /// </summary>
        private bool _creationDeviceSet;
        private GraphicsHolder _creationGraphicsHolder;
        private MeasurementDeviceEnum _actualCreationDevice;
        private string _actualCreationPrinterName;

        /// <summary>
        /// Kept out of type serialization; the XML element is still written.
        /// </summary>
        [C1TypeSerialization(C1TypeSerializationEnum.None)]
        [XmlElement("SystemInfo")]
        private SystemInfo _systemInfo;
        private DocumentBody _body;
        private OutlineNodeCollection _outlines;
        private UnitTypeEnum _userUnit;
        private Dictionary _dictionary;
        private DocumentInfo _documentInfo;
        private DocumentPageLayouts _pageLayouts;
        private StackingRulesEnum _stacking;
        private UnitTypeEnum _defaultUnit;
        private TagCollection _tags;
        private Style _style;
        private string _tagOpenParen;
        private string _tagCloseParen;
        private string _tagEscapeString;
        private System.Drawing.Imaging.EmfType _emfType;
        private int _maxPages;
        private BusyStateEnum _busyState;
        private FormsKeyActionTabEnum _formsKeyActionTab;
        private FormsKeyActionEnterEnum _formsKeyActionEnter;
        private FormsStyleEnum _formsStyle;
        private Type _tagsInputDialogClassName;

        [XmlAttribute("CreationMode")]
        [DefaultValue(DocumentCreationMode.Unknown)]
        private DocumentCreationMode _creationMode;

        private LongOperationEventHandler _longOperation;
        private EventHandler _busyStateChanged;
        private EventHandler _documentStarting;
        private EventHandler _documentEnded;

        /// <summary>
        /// Version of the native binary layout, separate from the document format version.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int c_NativeSerializationVersion = 1;

        /// <summary>
        /// Field ids in the native format. Each value is written to the file, so an existing id
        /// must never be reused or renumbered; new fields need new numbers. Id 16 is only read,
        /// never written.
        /// </summary>
        private const int c_PropSystemInfo = 1;
        private const int c_PropCreationDpi = 2;
        private const int c_PropDocumentFonts = 3;
        private const int c_PropEmbeddedFonts = 4;
        private const int c_PropOrigin = 5;
        private const int c_PropPageNumberingChange = 6;
        private const int c_PropBody = 7;
        private const int c_PropOutlines = 8;
        private const int c_PropDictionary = 9;
        private const int c_PropDocumentInfo = 10;
        private const int c_PropPageLayouts = 11;
        private const int c_PropStacking = 12;
        private const int c_PropDefaultUnit = 13;
        private const int c_PropUserUnit = 14;
        private const int c_PropTags = 15;
        private const int c_PropFontHandling = 16;
        private const int c_PropStyle = 17;
        private const int c_PropTagOpenParen = 18;
        private const int c_PropTagCloseParen = 19;
        private const int c_PropTagEscapeString = 20;
        private const int c_PropEmfType = 21;
        private const int c_PropMaxPages = 22;
        private const int c_PropMaxPageColumn = 23;
        private const int c_PropTagsInputDialogClass = 24;
        private const int c_PropCreationMode = 25;
        private const int c_PropAdditionalObjects = 26;
        private const int c_PropUsageInfo = 27;
        private const int c_PropReservedText1 = 28;
        private const int c_PropReservedText2 = 29;
        private const int c_PropReservedText3 = 30;
        private const int c_PropReservedText4 = 31;
        private const int c_PropUserData = 32;
        private const int c_PropPages = 33;
        private const int c_PropDataSchema = 34;
        private const int c_PropScriptingOptions = 35;
        private const int c_PropCompatibilityOptions = 36;
        private const int c_PropFormsKeyActionTab = 37;
        private const int c_PropFormsKeyActionEnter = 38;
        private const int c_PropFormsStyle = 39;
        private const int c_PropDocumentData = 40;
        private const int c_PropFontProcessingOptions = 41;
        private const int c_PropCreationDevice = 42;
        private const int c_PropCreationPrinterName = 43;

        /// <summary>
        /// The progress fractions for generating and resolving add up to 1.0 (0.7 + 0.3).
        /// </summary>
        internal const double c_GenerateProgressPart = 0.7;
        internal const double c_ResolveProgressPart = 0.3;
        internal const string c_DisableNoPrintersWarningKey = "Software\\VelteNor\\C1PrintDocument\\DisableNoPrintersWarning";
        internal const string c_DisableDuplicateFontWarningKey = "Software\\VelteNor\\C1PrintDocument\\DisableDuplicateFontWarning";
        internal const double c_SizeTolerance = 0.1;
        internal const int c_DefaultMaxCount = 100;

        /// <summary>
        /// Document format version; must match ApiVersionText.
        /// </summary>
        private static readonly Version s_docFormatVersion = new Version(2, 7);
        /// <summary>
        /// Captured once when the type is initialized; later changes in the session are not seen.
        /// </summary>
        private static bool s_userInteractive = Environment.UserInteractive;
        /// <summary>
        /// One list per thread, because the field is ThreadStatic. Each thread that uses it must
        /// fill its own copy, since the static initializer runs on one thread only.
        /// </summary>
        [ThreadStatic]
        private static List<FontFamily> s_installedFontFamilies;
        /// <summary>
        /// Tried in this order when a requested font is not available.
        /// </summary>
        private static string[] s_fallbackFontNames = new string[]
        {
            "MS UI Gothic", "MS Mincho", "Arial Unicode MS", "Batang", "Gulim", "Microsoft YaHei", "Microsoft JhengHei",
            "MingLiU", "SimHei", "SimSun", "Times New Roman", "Microsoft Sans Serif", "Tahoma", "Verdana"
        };

        private UsageInfo _usageInfo;
        private Utils.FC _fc;
#if !PRINT_CORE // declared only, of types no part holds (area L)
        private DocumentBuilder _documentBuilder;
#endif
#if !PRINT_CORE // declared only, of types no part holds (area L)
        private PageBuilder _pageBuilder;
#endif
#if !PRINT_CORE // declared only, of types no part holds (area L)
        private LayoutProcessor _layoutProcessor;
#endif
#if !PRINT_CORE // declared only, of types no part holds (area L)
        private LayoutState _layoutState;
#endif
        private bool _inInit;
        private bool _needsReflow;

        /// <summary>
        /// User data is serialized with its type. It is checked for being serializable, and a load
        /// error in this field is ignored rather than failing the whole document.
        /// </summary>
        [XmlElement("UserData")]
        [C1TypeSerialization(C1TypeSerializationEnum.Default)]
        [C1CheckSerializable]
        [C1IgnoreDeserializeError]
        private object _userData;

        private PageLayout _currentLayout;
        private PageLayout _firstPageLayout;
        private PageLayout _oddPageLayout;
        private PageLayout _evenPageLayout;
        private Hashtable _objectMap;
        private bool _pagesDirty;
        private C1Page _currentPage;
        private ArrayList _additionalObjects;
        private C1PageCollection _pages;
        private WarningCollection _warnings;
        private SystemTagCollection _systemTags;
        private EmbeddedFontCollection _embeddedFonts;
        private DocumentFontCollection _documentFonts;
        /// <summary>
        /// A nesting counter, so paired begin and end calls may be nested.
        /// </summary>
        private int _updateLevel;
        private int _pagesBeforeUpdate;
        private C1Page _lastPage;
#if !PRINT_CORE // declared only, of types no part holds (area L)
        private GenerateInfo _generateInfo;
#endif
        private int _currentPageIndex;
        private int _pageColumnIndex;
#if !PRINT_CORE // declared only, of types no part holds (area L)
        private LayoutInfo _layoutInfo;
#endif
        private double _currentY;
        private ScriptingOptions _scriptingOptions;
        private CompatibilityOptions _compatibilityOptions;
        private FontProcessingOptions _fontProcessingOptions;
        private C1DataSchema _dataSchema;
        private double _progressStart;
        private double _progressRange;
#if !PRINT_CORE // declared only, of types no part holds (area L)
        private TextMeasurer _textMeasurer;
#endif

        private EventHandler _cleared;
        private EventHandler _pagesChanged;
        private PageConfigureEventHandler _pageConfigure;
        private PageEventHandler _pageAdded;
        private PageEventHandler _pageChanged;
        private PageEventHandler _pageUpdated;
        private PageEventHandler _pageRemoved;
        private EventHandler _documentResolved;
        private EventHandler _documentFormatChanged;
        private EventHandler _styleChanged;
        private InputValueChangedEventHandler _inputValueChanged;
        private EventHandler _userActionCompleted;

        private string _reservedText1;
        private string _reservedText2;
        private string _reservedText3;
        private string _reservedText4;
        /// <summary>
        /// State flags that guard against running operations again while one is already in
        /// progress.
        /// </summary>
        private bool _disposing;
        internal bool _isEvaluation;
        internal bool _isGenerating;
        internal bool _isResolving;
#if !PRINT_CORE // declared only, of types no part holds (area L)
        private ScriptContextHolder _scriptContext;
#endif
#if !PRINT_CORE // declared only, of types no part holds (area L)
        private FontResolver _fontResolver;
#endif

        #region ** Serialization of RenderObject & C1Page collections

        /// <summary>
        /// A value of -1 means no current object id. This field is saved and loaded under the
        /// MaxPageColumn field id, which is written only when the value is not -1.
        /// </summary>
        private int _currentSerObjId = -1;

        #endregion

        #region ** static constructor

        /// <summary>
        /// Runs once per AppDomain, before any instance or static member is used. An exception here
        /// makes the type unusable for the rest of the process.
        /// </summary>
        static C1PrintDocument()
        {

            // check assembly version to serialize and real version
            if (c_AssemblyVersion != AssemblyVersion.ToString())
                throw new Exception("Client AssemblyVersion does not equal real assembly version, "
                    + "please set C1PrintDocument.c_AssemblyVersion constant as AssemblyVersion of C1.FenleVel.2.dll");

            // Combines the document API version with the assembly version; both values are fixed
            // at this point.
            s_FormatVersion = new C1FormatVersion(ApiVersionText, c_AssemblyVersion);
        }

        #endregion

        #region ** creation

        /// <summary>
        /// Simple constructor of the component.
        /// </summary>
        public C1PrintDocument()
        {
            // License validation runs before any document state exists. The evaluation flag is set
            // first so that InitDocument can already use it.
            var license = ProviderInfo.Validate(typeof(C1PrintDocument), this);
            _isEvaluation = license == null || !license.IsValid || license.ShouldNag;
            InitDocument();
        }

        #endregion

        #region ** native serialization

        /// <summary>
        /// Writes the document as a series of numbered fields, each tagged with one of the c_Prop
        /// constants. Fields whose value matches the default or is absent are skipped, so the
        /// reader must accept any subset of fields in any order.
        /// </summary>
        internal virtual void NS_Serialize(NativeWriter writer)
        {
            // The system info is built fresh from the current machine at save time, not taken from
            // the loaded _systemInfo, so it always describes the machine that wrote the file.
            SystemInfo systemInfo = new SystemInfo();
            systemInfo.Initialize();
            writer.WriteObjectValueField(c_PropSystemInfo, systemInfo, false, false);
            // The measurement graphics must exist before its DPI is read; the value stored is the
            // DPI of the device used for measuring now, not the _creationDpi that was loaded.
            InitCreationGraphics();
            writer.WriteSingleField(c_PropCreationDpi, _creationGraphicsHolder.DpiX);
            writer.WriteLongField(c_PropCreationDevice, (int)_creationDevice);
            writer.WriteStringField(c_PropCreationPrinterName, _creationPrinterName);
            writer.WriteObjectListField(c_PropDocumentFonts, _documentFonts, PlainOwnedCollectionSerializer.Instance, false);
            writer.WriteObjectListField(c_PropEmbeddedFonts, _embeddedFonts, PlainListSerializer.Instance, false);
            writer.WriteStyleIfSerializable(c_PropStyle, _style);
            writer.WriteObjectListField(c_PropDictionary, _dictionary, PlainOwnedCollectionSerializer.Instance, false);
            // The last argument of each WriteLongIfChanged call is the value that is not written.
            // With a default unit of 2 or an EMF type of 4, for example, nothing is stored, and
            // the reader keeps whatever value the field already had.
            writer.WriteLongIfChanged(c_PropOrigin, (int)_origin, 0L);
            writer.WriteObjectValueIfPresent(c_PropPageNumberingChange, _pageNumberingChange, false, false);
            writer.WriteObjectValueIfPresent(c_PropBody, _body, false, false);
            writer.WriteObjectListField(c_PropOutlines, _outlines, OwnedCollectionSerializer.Instance, false);
            writer.WriteObjectValueIfPresent(c_PropDocumentInfo, _documentInfo, false, false);
            writer.WriteObjectValueIfPresent(c_PropPageLayouts, _pageLayouts, false, false);
            writer.WriteLongIfChanged(c_PropStacking, (int)_stacking, 0L);
            // The defaults here are raw numbers, so they must agree with the numeric values of
            // c_UnitTypeDefault, c_UserUnitDefault, c_EmfTypeDefault and the forms defaults. If an
            // enum is renumbered, documents saved with the old default will load with a different
            // value.
            writer.WriteLongIfChanged(c_PropDefaultUnit, (int)_defaultUnit, 2L);
            writer.WriteLongIfChanged(c_PropUserUnit, (int)_userUnit, 1L);
            writer.WriteObjectListField(c_PropTags, _tags, PlainOwnedCollectionSerializer.Instance, false);
            if (ShouldSerializeTagOpenParen())
                writer.WriteStringField(c_PropTagOpenParen, _tagOpenParen);
            if (ShouldSerializeTagCloseParen())
                writer.WriteStringField(c_PropTagCloseParen, _tagCloseParen);
            if (ShouldSerializeTagEscapeString())
                writer.WriteStringField(c_PropTagEscapeString, _tagEscapeString);
            writer.WriteLongIfChanged(c_PropEmfType, (int)_emfType, 4L);
            // Written unconditionally, so every saved document carries an explicit page limit,
            // including zero.
            writer.WriteInt32Field(c_PropMaxPages, _maxPages);
            writer.WriteLongIfChanged(c_PropFormsKeyActionTab, (int)_formsKeyActionTab, 5L);
            writer.WriteLongIfChanged(c_PropFormsKeyActionEnter, (int)_formsKeyActionEnter, 0L);
            writer.WriteLongIfChanged(c_PropFormsStyle, (int)_formsStyle, 0L);
            writer.WriteInt32IfChanged(c_PropMaxPageColumn, _currentSerObjId, -1);
            if (ShouldSerializeTagsInputDialogClassName())
                writer.WriteTypeField(c_PropTagsInputDialogClass, _tagsInputDialogClassName);
            // Creation mode is always written, even when it is Unknown, so a loaded document never
            // keeps its previous mode.
            writer.WriteLongField(c_PropCreationMode, (int)_creationMode);
            if (ShouldSerializeAdditionalObjects())
                writer.WriteObjectListField(c_PropAdditionalObjects, _additionalObjects, ListSerializer.Instance, false);
            writer.WriteObjectValueIfPresent(c_PropUsageInfo, _usageInfo, false, false);
            writer.WriteStringIfNotEmpty(c_PropReservedText1, _reservedText1);
            writer.WriteStringIfNotEmpty(c_PropReservedText2, _reservedText2);
            writer.WriteStringIfNotEmpty(c_PropReservedText3, _reservedText3);
            writer.WriteStringIfNotEmpty(c_PropReservedText4, _reservedText4);
            writer.WriteObjectFlagsIfPresent(c_PropUserData, _userData, false, false);
            // Pages are written after the body, layouts and dictionary, so references from pages
            // to those objects can be resolved when the file is read.
            writer.WriteObjectListField(c_PropPages, _pages, ListSerializer.Instance, false);
            writer.WriteObjectValueIfPresent(c_PropDataSchema, _dataSchema, false, false);
            if (_scriptingOptions.ShouldSerialize())
                writer.WriteObjectValueField(c_PropScriptingOptions, _scriptingOptions, false, false);
            if (_compatibilityOptions.ShouldSerialize())
                writer.WriteObjectValueIfPresent(c_PropCompatibilityOptions, _compatibilityOptions, false, false);
            if (_fontProcessingOptions.ShouldSerialize())
                writer.WriteObjectValueIfPresent(c_PropFontProcessingOptions, _fontProcessingOptions, false, false);
            // The document passes itself through PrintDocumentSerializer as the last field, so
            // anything that serializer stores is read after every other property has been
            // restored.
            writer.WriteObjectWithContextField(c_PropDocumentData, this, PrintDocumentSerializer.Instance, false, false, false);
        }

        /// <summary>
        /// Each loop pass first reads a Boolean that says whether another field follows; a false
        /// value ends the property list.
        /// </summary>
        internal virtual void NS_Deserialize(NativeReader reader)
        {
            while (reader.NextProp())
                NS_DeserializeProp(reader);
            // Post-load steps run in this order: general deserialization fix-ups, then owner links
            // for child objects, then a format upgrade based on the version stored in the reader
            // context. The upgrade therefore sees a fully linked object tree.
            // (the steps of 018's XML load, AfterDeserialization: the measuring graphics, the script engine, the
            // reflowable flag by the format version; the owned collections read set their items' owners)
            InitCreationGraphicsAfterDeserialization();
            CreateScriptEngine();
            FixReflowableFlag(reader.Context.FormatVersion);
        }

        /// <summary>
        /// Handles one stored field. Unknown ids fall through to the default case and return
        /// without reading a value, so a newer field id that this code does not know is ignored
        /// here.
        /// </summary>
        internal virtual void NS_DeserializeProp(NativeReader reader)
        {
            switch (reader.FormatVersion)
            {
                case c_PropSystemInfo:
                    // Assigning the result replaces the instance; most other object fields are
                    // read into the existing instance owned by the document, and the return value
                    // is discarded.
                    _systemInfo = (SystemInfo)reader.ReadObjectWithContext(_systemInfo, null, typeof(SystemInfo));
                    return;
                case c_PropCreationDpi:
                    _creationDpi = reader.ReadSingle();
                    return;
                case c_PropCreationDevice:
                    _creationDevice = (MeasurementDeviceEnum)reader.ReadLongValue();
                    return;
                case c_PropCreationPrinterName:
                    _creationPrinterName = reader.ReadString();
                    return;
                case c_PropFontHandling:
                    // This field exists only in older files. Its value is mapped into the font
                    // processing options instead of a field of its own.
                    _fontProcessingOptions.FontHandling = (FontHandling)reader.ReadLongValue();
                    return;
                case c_PropEmbeddedFonts:
                    reader.ReadObjectWithContext(_embeddedFonts, PlainListSerializer.Instance, null);
                    return;
                case c_PropDocumentFonts:
                    reader.ReadObjectWithContext(_documentFonts, PlainOwnedCollectionSerializer.Instance, null);
                    return;
                case c_PropOrigin:
                    _origin = (DocumentOriginEnum)reader.ReadLongValue();
                    return;
                case c_PropPageNumberingChange:
                    _pageNumberingChange = (PageNumberingChange)reader.ReadObjectWithContext(_pageNumberingChange, null, typeof(PageNumberingChange));
                    return;
                case c_PropBody:
                    reader.ReadObjectWithContext(_body, null, null);
                    return;
                case c_PropOutlines:
                    reader.ReadObjectWithContext(_outlines, OwnedCollectionSerializer.Instance, null);
                    return;
                case c_PropDictionary:
                    reader.ReadObjectWithContext(_dictionary, PlainOwnedCollectionSerializer.Instance, null);
                    return;
                case c_PropDocumentInfo:
                    reader.ReadObjectWithContext(_documentInfo, null, null);
                    return;
                case c_PropPageLayouts:
                    reader.ReadObjectWithContext(_pageLayouts, null, null);
                    return;
                case c_PropStacking:
                    _stacking = (StackingRulesEnum)reader.ReadLongValue();
                    return;
                case c_PropDefaultUnit:
                    _defaultUnit = (UnitTypeEnum)reader.ReadLongValue();
                    return;
                case c_PropUserUnit:
                    _userUnit = (UnitTypeEnum)reader.ReadLongValue();
                    return;
                case c_PropTags:
                    reader.ReadObjectWithContext(_tags, PlainOwnedCollectionSerializer.Instance, null);
                    return;
                case c_PropStyle:
                    reader.ReadStyle(_style);
                    return;
                case c_PropTagOpenParen:
                    _tagOpenParen = reader.ReadString();
                    return;
                case c_PropTagCloseParen:
                    _tagCloseParen = reader.ReadString();
                    return;
                case c_PropTagEscapeString:
                    _tagEscapeString = reader.ReadString();
                    return;
                case c_PropEmfType:
                    _emfType = (System.Drawing.Imaging.EmfType)reader.ReadLongValue();
                    return;
                case c_PropMaxPages:
                    _maxPages = reader.ReadInt32();
                    return;
                case c_PropFormsKeyActionTab:
                    _formsKeyActionTab = (FormsKeyActionTabEnum)reader.ReadLongValue();
                    return;
                case c_PropFormsKeyActionEnter:
                    _formsKeyActionEnter = (FormsKeyActionEnterEnum)reader.ReadLongValue();
                    return;
                case c_PropFormsStyle:
                    _formsStyle = (FormsStyleEnum)reader.ReadLongValue();
                    return;
                case c_PropMaxPageColumn:
                    _currentSerObjId = reader.ReadInt32();
                    return;
                case c_PropTagsInputDialogClass:
                    _tagsInputDialogClassName = reader.ReadType();
                    return;
                case c_PropCreationMode:
                    _creationMode = (DocumentCreationMode)reader.ReadLongValue();
                    return;
                case c_PropAdditionalObjects:
                    // The result is cast to ArrayList, so the list serializer must produce that
                    // type when _additionalObjects is null on entry.
                    _additionalObjects = (ArrayList)reader.ReadObjectWithContext(_additionalObjects, ListSerializer.Instance, typeof(ArrayList));
                    return;
                case c_PropUsageInfo:
                    reader.ReadObjectWithContext(_usageInfo, null, null);
                    return;
                case c_PropReservedText1:
                    _reservedText1 = reader.ReadString();
                    return;
                case c_PropReservedText2:
                    _reservedText2 = reader.ReadString();
                    return;
                case c_PropReservedText3:
                    _reservedText3 = reader.ReadString();
                    return;
                case c_PropReservedText4:
                    _reservedText4 = reader.ReadString();
                    return;
                case c_PropUserData:
                    // User data is read into a new object rather than an existing one; whatever
                    // was there before is replaced.
                    _userData = reader.ReadObjectWithContext(null, null, null);
                    return;
                case c_PropPages:
                    reader.ReadObjectWithContext(_pages, ListSerializer.Instance, null);
                    return;
                case c_PropDataSchema:
                    reader.ReadObjectWithContext(_dataSchema, null, null);
                    return;
                case c_PropScriptingOptions:
                    reader.ReadObjectWithContext(_scriptingOptions, null, null);
                    return;
                case c_PropCompatibilityOptions:
                    reader.ReadObjectWithContext(_compatibilityOptions, null, null);
                    return;
                case c_PropFontProcessingOptions:
                    reader.ReadObjectWithContext(_fontProcessingOptions, null, null);
                    return;
                case c_PropDocumentData:
                    reader.ReadObjectWithContext(this, PrintDocumentSerializer.Instance, null);
                    return;
                default:
                    return;
            }
        }

        #endregion

        #region ** xml serialization v.2.0

        /// <summary>
		/// Reserved for internal use.
		/// </summary>
		[XmlAttribute("Reflowable")]
		[DefaultValue(true)]
		private bool SerializeReflowable
		{
			// Slot 4 of the shared flag storage; no other flag may use the same slot.
			get { return GetFlag(4); }
			set { SetFlag(4, value); }
		}

		#region ** Serize methods
		
		/// <summary>
		/// Tells serialization mechanism to serialize <see cref="AutoEmbedFonts"/> property.
		/// </summary>
		/// <returns>Allways returns false.</returns>
		protected bool ShouldSerializeAutoEmbedFonts()
		{
			return false;
		}

		/// <summary>
		/// Tells serialization mechanism to serialize <see cref="Style"/> property.
		/// </summary>
		/// <returns>
		///		Returns True if there is some applied style or some BIUS setting to serialize, false otherwise.
		/// </returns>
		protected bool ShouldSerializeStyle()
		{
			// A null style counts as nothing to serialize.
			return _style != null && _style.ShouldSerialize();
		}

		/// <summary>
		/// Compared by value against the default "[" string, so only a changed delimiter is saved.
		/// The same applies to the close paren and the escape string.
		/// </summary>
		protected bool ShouldSerializeTagOpenParen()
		{
			return _tagOpenParen != c_TagOpenParenDefault;
		}

		protected bool ShouldSerializeTagCloseParen()
		{
			return _tagCloseParen != c_TagCloseParenDefault;
		}

		protected bool ShouldSerializeTagEscapeString()
		{
			return _tagEscapeString != c_TagEscapeStringDefault;
		}

		/// <summary>
		/// A null class name leaves the field out; the reader then keeps its existing value.
		/// </summary>
		protected bool ShouldSerializeTagsInputDialogClassName()
		{
			return _tagsInputDialogClassName != null;
		}

		#endregion

		#region ** additonal serialization properties

		[XmlAttribute("CreationDpi")]
		private float SerializeCreationDpi
		{
			// Reading this property may create the measurement graphics. It returns the current
			// device DPI, while the setter stores the value as the creation DPI, so a get after a
			// set does not return the stored value.
			get
			{
				InitCreationGraphics();
				return _creationGraphicsHolder.DpiX;
			}
			set
			{
				_creationDpi = value;
			}
		}
		[XmlAttribute("C1dCreationDevice")]
		private MeasurementDeviceEnum SerializeCreationDevice
		{
			// Creates the measurement graphics first, so that the device value is settled before
			// it is returned.
			get
			{
				InitCreationGraphics();
				return _creationDevice;
			}
			set
			{
				_creationDevice = value;
			}
		}
		[XmlAttribute("C1dCreationPrinterName")]
		private string SerializeCreationPrinterName
		{
			get
			{
				InitCreationGraphics();
				return _creationPrinterName;
			}
			set
			{
				_creationPrinterName = value;
			}
		}

		internal bool ShouldSerializeCreationDevice()
		{
			return _creationDeviceSet;
		}
		/// <summary>
		/// Disposing the old graphics and setting it to null is required; otherwise
		/// EnsureMeasureGraphicsCreated would keep the old device instead of choosing the default
		/// one.
		/// </summary>
		internal void ResetCreationDevice()
		{
			_creationDeviceSet = false;

			if (_creationGraphicsHolder != null)
			{
				_creationGraphicsHolder.Dispose();
				_creationGraphicsHolder = null;
			}

			// force default creation
			InitCreationGraphics();
		}
		internal bool ShouldSerializeCreationPrinterName()
		{
			return _creationDeviceSet;
		}
		/// <summary>
		/// The device and the printer name are reset together, because both come from the same
		/// device choice.
		/// </summary>
		internal void ResetCreationPrinterName()
		{
			ResetCreationDevice();
		}

		#endregion

		#endregion
    }
}
