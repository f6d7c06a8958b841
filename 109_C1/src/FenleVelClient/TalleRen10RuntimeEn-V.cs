using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using C1.FenleVelClient;
using C1.FenleVelClient.Serialization;

#region Component declarations

namespace C1.FenleVelClient
{
    /// <summary>
    /// Members take implicit values 0 to 3 in declaration order. Inserting or reordering members
    /// changes the numeric value of every later member.
    /// </summary>
    internal enum AlignVertEnum
    {
        Top,
        Center,
        Bottom,
        Justify
    }
    /// <summary>
    /// Implicit values 0 to 3. None is 0, so a default-initialized field of this type means no
    /// break.
    /// </summary>
    internal enum BreakEnum
    {
        None,
        Page,
        Column,
        Line
    }
    /// <summary>
    /// Ready is 0, so a default-initialized field of this type reads as Ready.
    /// </summary>
    internal enum BusyStateEnum
    {
        Ready,
        Generating,
        Saving,
        Loading
    }
    /// <summary>
    /// Bit flags that can be combined, for example Visited | Hover = 0x03. Normal is 0, so it means
    /// no flag is set and cannot be tested with a bitwise AND.
    /// </summary>
    [Flags]
    internal enum C1HyperlinkStateEnum
    {
        Normal = 0,
        Visited = 0x01,
        Hover = 0x02,
        Active = 0x04,
    }
    /// <summary>
    /// Implicit values 0 to 2. Split is 0 and is the default-initialized value.
    /// </summary>
    internal enum CellSplitBehaviorEnum
    {
        Split,
        Copy,
        Cut
    }
    /// <summary>
    /// Default is 0. The four edges and the two sizes follow as 1 to 6.
    /// </summary>
    internal enum DimensionEnum
    {
        Default,
        Left,
        Top,
        Right,
        Bottom,
        Width,
        Height
    }
    /// <summary>
    /// Unknown is 0, so a default-initialized field of this type reads as Unknown.
    /// </summary>
    internal enum DocumentCreationMode
    {
        Unknown,
        Generate,
        StartEndDoc
    }
    /// <summary>
    /// Bit flags, one bit per document property, from 0x0001 to 0x0800.
    /// </summary>
    [Flags]
    internal enum DocumentInfoFields
    {
        None = 0,
        Title = 0x0001,
        Author = 0x0002,
        Operator = 0x0004,
        Manager = 0x0008,
        Company = 0x0010,
        Subject = 0x0020,
        Comment = 0x0040,
        CreationTime = 0x0080,
        RevisionTime = 0x0100,
        Creator = 0x0200,
        Keywords = 0x0400,
        Producer = 0x0800,
        /// <summary>
        /// All ORs every named bit together, giving 0x0FFF. A new flag must also be added here, or
        /// All will not include it.
        /// </summary>
        All = ((((((((((Title | Author | Operator) | Manager) | Company) | Subject) | Comment) | CreationTime) | RevisionTime) | Creator) | Keywords) | Producer)
    }
    internal delegate void EventCollectionChangeEventHandler(object sender, EventCollectionChangeEventArgs e);
    /// <summary>
    /// Implicit values 0 to 3, with InsertItem as 0.
    /// </summary>
    internal enum EventCollectionChangeTypeEnum
    {
        InsertItem,
        SetItem,
        DeleteItem,
        Reset
    }
    /// <summary>
    /// Default is 0, ahead of the three explicit alignments.
    /// </summary>
    internal enum FlowAlignEnum
    {
        Default,
        Near,
        Center,
        Far
    }
    /// <summary>
    /// ExpandableObjectConverter lets a property grid expand a value of this type into its members.
    /// EditorBrowsable Never hides the type from IntelliSense.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    internal interface IBorders
    {
        LineDef Left { get; set; }
        LineDef Top { get; set; }
        LineDef Right { get; set; }
        LineDef Bottom { get; set; }
        /// <summary>
        /// All is write-only. There is no getter, since the four sides can differ.
        /// </summary>
        LineDef All { set; }
    }
    /// <summary>
    /// Both members have two-letter names, so their meaning is not inferred here. One returns a
    /// Stream and the other returns an Image.
    /// </summary>
    internal interface IC1Printable
    {
        System.IO.Stream ci();
        System.Drawing.Image ch();
    }
    /// <summary>
    /// The overloads differ only by the number of trailing arguments: 1, 3 or 4. The first argument
    /// is always an object.
    /// </summary>
    internal interface ICollectionOwner
    {
        void br(object aKat);
        void bq(object aKat);
        void br(object aKat, int A_1, object A_2);
        void bq(object aKat, int A_1, object A_2);
        void bs(object aKat, int A_1, object A_2);
        void bt(object aKat, int A_1, object A_2);
        void br(object aKat, int A_1, object A_2, object A_3);
        void bq(object aKat, int A_1, object A_2, object A_3);

    }
    internal interface IDictionaryItemLinkOwner
    {
        Dictionary Dictionary { get; }
    }
    /// <summary>
    /// Like IBorders, but it adds Vert and Horz for inner lines. All is also write-only here.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    internal interface IGridLines
    {
        LineDef Left { get; set; }
        LineDef Top { get; set; }
        LineDef Right { get; set; }
        LineDef Bottom { get; set; }
        LineDef Vert { get; set; }
        LineDef Horz { get; set; }
        /// <summary>
        /// Write-only, like IBorders.All.
        /// </summary>
        LineDef All { set; }
    }
    /// <summary>
    /// Exposed through ExpandableObjectConverter so a property grid can edit each flag separately.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    internal interface IImageAlign
    {
        ImageAlignHorzEnum AlignHorz { get; set; }
        ImageAlignVertEnum AlignVert { get; set; }
        bool StretchHorz { get; set; }
        bool StretchVert { get; set; }
        bool KeepAspectRatio { get; set; }
        bool TileHorz { get; set; }
        bool TileVert { get; set; }
        bool BestFit { get; set; }
    }
    /// <summary>
    /// All is write-only, since the four offsets can differ.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    internal interface IOffsets
    {
        Unit Left { get; set; }
        Unit Top { get; set; }
        Unit Right { get; set; }
        Unit Bottom { get; set; }
        Unit All { set; }
    }
    internal interface IOwnedCollectionItem
    {
        object Owner { get; set; }
    }
    /// <summary>
    /// The two dd overloads share a name but differ in return type and parameters. One returns an
    /// int, the other takes an extra string.
    /// </summary>
    internal interface IRenderObjectContainer
    {
        RenderObject RenderObject { get; }
        int RenderObjectCount { get; }
        RenderObject this[int A_0] { get; }
        int dd(RenderObject A_0);
        void dd(RenderObject A_0, string A_1);
    }
    /// <summary>
    /// The three object-returning members each take an int and have two-letter names.
    /// </summary>
    internal interface IStyleOwner
    {
        object eo(int A_0);
        object ep(int A_0);
        IStyleOwner AmbientParent { get; }
        Style Style { get; }
        Dictionary Dictionary { get; }
        object eq(int A_0);
        EmbeddedFontCollection EmbeddedFonts { get; }
    }
    /// <summary>
    /// Implicit values 0 to 2. It has no Justify, unlike AlignVertEnum.
    /// </summary>
    internal enum ImageAlignHorzEnum
    {
        Left,
        Center,
        Right
    }
    /// <summary>
    /// Implicit values 0 to 2. It has no Justify, unlike AlignVertEnum.
    /// </summary>
    internal enum ImageAlignVertEnum
    {
        Top,
        Center,
        Bottom
    }
    /// <summary>
    /// Printer is 0 and is the default-initialized value.
    /// </summary>
    internal enum MeasurementDeviceEnum
    {
        Printer,
        Screen
    }
    /// <summary>
    /// Default is 0, and the two explicit directions follow.
    /// </summary>
    internal enum NewPageTypeEnum
    {
        Default,
        Vertical,
        Horizontal
    }
    /// <summary>
    /// PrefferedBreak is an alias with the same value as PreferredBreak (2). A switch cannot have
    /// both as case labels, and ToString on value 2 may return either name. NoBreak follows
    /// PrefferedBreak and so takes 3.
    /// </summary>
    internal enum PageBreakBehaviorEnum
    {
        Default,
        MustBreak,
        PreferredBreak,
        /// <summary>
        /// Hidden from the editor and marked obsolete. It is kept so that existing code using this
        /// spelling still compiles.
        /// </summary>
        [Obsolete("Use PreferredBreak instead")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        PrefferedBreak = PreferredBreak,
        NoBreak
    }
    /// <summary>
    /// Same layout as NewPageTypeEnum: Default is 0, then Vertical and Horizontal.
    /// </summary>
    internal enum PageDirectionEnum
    {
        Default,
        Vertical,
        Horizontal
    }
    /// <summary>
    /// Absolute and Relative come after the four fixed jumps as 4 and 5.
    /// </summary>
    internal enum PageJumpTypeEnum
    {
        First,
        Previous,
        Next,
        Last,
        Absolute,
        Relative
    }
    /// <summary>
    /// None is 0 and Default is 1, so a default-initialized field of this type is None, not
    /// Default.
    /// </summary>
    internal enum PageLayoutKindEnum
    {
        None,
        Default,
        FirstPage,
        LastPage,
        EvenPages,
        OddPages
    }
    /// <summary>
    /// Set is 0 and is the default-initialized value.
    /// </summary>
    internal enum PageNumberingChangeModeEnum
    {
        Set,
        Increment
    }
    /// <summary>
    /// Implicit values 0 to 7. Id is last.
    /// </summary>
    internal enum ReferenceEnum
    {
        Parent,
        Next,
        Prev,
        Self,
        Name,
        Page,
        Column,
        Id
    }
    /// <summary>
    /// Never is 0, so a default-initialized field of this type does not allow splitting.
    /// </summary>
    internal enum SplitBehaviorEnum
    {
        Never,
        SplitIfNeeded,
        SplitIfLarge,
        SplitNewPage
    }
    /// <summary>
    /// BlockTopToBottom is 0 and is the default-initialized value.
    /// </summary>
    internal enum StackingRulesEnum
    {
        BlockTopToBottom,
        BlockLeftToRight,
        InlineLeftToRight
    }
    /// <summary>
    /// Uses the same member layout as StretchRowEnum. Keep the two in step if one changes.
    /// </summary>
    internal enum StretchColumnEnum
    {
        Default,
        Yes,
        No,
        IfLastOnPage
    }
    /// <summary>
    /// Uses the same member layout as StretchColumnEnum.
    /// </summary>
    internal enum StretchRowEnum
    {
        Default,
        Yes,
        No,
        IfLastOnPage
    }
    /// <summary>
    /// AllColumns and LastColumnOnPage are aliases equal to AllVectors (1) and LastVectorOnPage
    /// (2). They add no new values, and the enum still holds only 0 to 2.
    /// </summary>
    internal enum StretchTableEnum
    {
        None,
        AllVectors,
        /// <summary>
        /// Alias for AllVectors. It is kept so that existing code still compiles.
        /// </summary>
        [Obsolete("Use AllVectors instead")]
        AllColumns = AllVectors,
        LastVectorOnPage,
        /// <summary>
        /// Alias for LastVectorOnPage. It is kept so that existing code still compiles.
        /// </summary>
        [Obsolete("Use LastVectorOnPage instead")]
        LastColumnOnPage = LastVectorOnPage
    }
    internal enum TabAlignmentEnum
    {
        Left,
        Center,
        Right
    }
    /// <summary>
    /// Bit flags. All is Page | Column (0x03), so adding a flag means updating All.
    /// </summary>
    [Flags]
    internal enum TableFooterEnum
    {
        None = 0,
        Page = 0x01,
        Column = 0x02,
        All = 0x03
    }
    /// <summary>
    /// Same bits as TableFooterEnum, and All likewise equals Page | Column.
    /// </summary>
    [Flags]
    internal enum TableHeaderEnum
    {
        None = 0,
        Page = 0x01,
        Column = 0x02,
        All = 0x03
    }
    internal enum TableSizingModeEnum
    {
        Default,
        Fixed,
        Auto
    }
    /// <summary>
    /// Normal is 0 and is the default-initialized value.
    /// </summary>
    internal enum TextPositionEnum
    {
        Normal,
        Subscript,
        Superscript
    }
    /// <summary>
    /// Undefined is 0, so a default-initialized field of this type is neither True nor False. True
    /// is 1 and False is 2, so a cast to or from bool does not line up with these values.
    /// </summary>
    internal enum ThreeStateEnum
    {
        Undefined,
        True,
        False
    }
    /// <summary>
    /// Each value is fixed explicitly. The values are not in declaration order and have gaps, for
    /// example GreekExtended is 0x1e next to BasicGreek at 0x07. Do not renumber, and do not assume
    /// the values are contiguous or sorted.
    /// </summary>
    internal enum UnicodeRangeEnum
    {
        BasicLatin = 0x00,
        Latin1Supplement = 0x01,
        LatinExtendedA = 0x02,
        LatinExtendedB = 0x03,
        IPAExtensions = 0x04,
        SpacingModifierLetters = 0x05,
        CombiningDiacriticalMarks = 0x06,
        BasicGreek = 0x07,
        GreekExtended = 0x1e,
        Cyrillic = 0x09,
        Armenian = 0x0a,
        BasicHebrew = 0x0b,
        BasicArabic = 0x0d,
        Syriac = 0x47,
        Thaana = 0x48,
        Devanagari = 0x0f,
        Bengali = 0x10,
        Gurmukhi = 0x11,
        Gujarati = 0x12,
        Oriya = 0x13,
        Tamil = 0x14,
        Telugu = 0x15,
        Kannada = 0x16,
        Malayalam = 0x17,
        Sinhala = 0x49,
        Thai = 0x18,
        Lao = 0x19,
        Tibetan = 0x46,
        Myanmar = 0x4a,
        BasicGeorgian = 0x1a,
        Ethiopic = 0x4b,
        Cherokee = 0x4c,
        CanadianAboriginalSyllabics = 0x4d,
        Ogham = 0x4e,
        Runic = 0x4f,
        Khmer = 0x50,
        Mongolian = 0x51,
        Braille = 0x52,
        Yi = 0x53,
        AlphabeticPresentationForms = 0x3e,
        ArabicPresentationFormsA = 0x3f,
        ArabicPresentationFormsB = 0x43,
        CombiningHalfMarks = 0x40,
        CJKCompatibilityForms = 0x41,
        SmallFormVariants = 0x42,
        Specials = 0x45,
        HalfwidthAndFullwidthForms = 0x44,
        LatinExtendedAdditional = 0x1d,
        GeneralPunctuation = 0x1f,
        SubscriptsAndSuperscripts = 0x20,
        CurrencySymbols = 0x21,
        CombiningDiacriticalMarksForSymbols = 0x22,
        LetterLikeSymbols = 0x23,
        NumberForms = 0x24,
        Arrows = 0x25,
        MathematicalOperators = 0x26,
        MiscellaneousTechnical = 0x27,
        ControlPictures = 0x28,
        OpticalCharacterRecognition = 0x29,
        EnclosedAlphanumerics = 0x2a,
        BoxDrawing = 0x2b,
        BlockElements = 0x2c,
        GeometricShapes = 0x2d,
        MiscellaneousSymbols = 0x2e,
        Dingbats = 0x2f,
        ChineseJapaneseAndKoreanSymbolsAndPunctuation = 0x30,
        Hiragana = 0x31,
        Katakana = 0x32,
        /// <summary>
        /// Bopomofo and ExtendedBopomofo (0x97 and 0x98) lie far above the rest of the values,
        /// which end at 0x68.
        /// </summary>
        Bopomofo = 0x97,
        HangulCompatibilityJamo = 0x34,
        CJKMiscellaneous = 0x35,
        EnclosedCJKLettersAndMonths = 0x36,
        CJKCompatibility = 0x37,
        HangulJamo = 0x1c,
        Hangul = 0x38,
        Surrogates = 0x39,
        PrivateUseArea = 0x3c,
        KangxiRadicals = 0x65,
        IdeographicDescription = 0x66,
        CJKUnifiedIdeographs = 0x68,
        CJKRadicalsSupplement = 0x3b,
        CJKUnifiedIdeographExtensionA = 0x67,
        CJKCompatibilityIdeographs = 0x3d,
        ExtendedBopomofo = 0x98
    }
    /// <summary>
    /// Default is 0 and Document is 1. The physical units start at 2.
    /// </summary>
    internal enum UnitTypeEnum
    {
        Default,
        Document,
        Inch,
        Mm,
        Pica,
        Pixel,
        Point,
        Twip,
        InHs,
        Display,
        Cm,
        Em,
        Ex,
        LineSpacing
    }
    /// <summary>
    /// Visible is 0, so a default-initialized field of this type is visible.
    /// </summary>
    internal enum VisibilityEnum
    {
        Visible,
        Hidden,
        Collapse
    }
}
namespace C1.FenleVelClient.Serialization
{
    /// <summary>
    /// Defines a format version capable component.
    /// </summary>
    internal interface IC1FormatVersionProvider
    {
        a bv();
    }
    /// <summary>
    /// Defines a serializable object capable of rendering itself.
    /// </summary>
    internal interface IC1SerializableObject
    {
        /// <summary>
        /// Two overloads of b8, one taking an object and one with no parameters.
        /// </summary>
        void b8(Object obj);
        void b8();
    }
}
namespace C1.C1Zip.ZLib
{
    /// <summary>
    /// w takes a running value plus a slice of a buffer given by offset and length, and returns a
    /// long.
    /// </summary>
    internal interface IChecksum
    {
        long w(long value, byte[] buffer, int offset, int length);
    }
}
namespace C1.Win.TalleRen
{
    /// <summary>
    /// 	Represents a method that will handle the <see cref="C1.Win.TalleRen.Document.AddOutlineEntry"/> event.
    /// </summary>
    /// <param name="sender">
    /// 	The source of the event.
    /// </param>
    /// <param name="e">
    /// 	A <see cref="C1.Win.TalleRen.ReportEventArgs"/> that contains the event data.
    /// </param>
    public delegate void AddOutlineEntryHandler(object sender, ReportEventArgs e);
    /// <summary>
    /// 	Specifies how an object is anchored.
    /// </summary>
    public enum AnchorEnum
    {
        /// <summary>
        /// Anchor to the top.
        /// </summary>
        Top,
        /// <summary>
        /// Anchor to the bottom.
        /// </summary>
        Bottom,
        /// <summary>
        /// Anchor to the top and the bottom.
        /// </summary>
        TopAndBottom
    }
    /// <summary>
    /// Defines background style.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum BackStyleEnum
    {
        /// <summary>
        /// Transparent background.
        /// </summary>
        Transparent,
        /// <summary>
        /// Solid background.
        /// </summary>
        Opaque
    }
    /// <summary>
    /// Specifies the type of barcode to print.
    /// </summary>
    public enum BarCodeEnum
    {
        /// <summary>
        /// No barcode.
        /// </summary>
        None,
        /// <summary>
        /// Output as Code39.
        /// </summary>
        Code39,
        /// <summary>
        /// Output as Code93.
        /// </summary>
        Code93,
        /// <summary>
        /// Output as any code from Brisaren28 family, depending on the value.
        /// </summary>
        Brisaren28,
        /// <summary>
        /// Output as a Code Interleave 2of5.
        /// </summary>
        CodeI2of5,
        /// <summary>
        /// Output as a Codabar.
        /// </summary>
        Codabar,
        /// <summary>
        /// Output as PostNet.
        /// </summary>
        PostNet,
        /// <summary>
        /// Output as EAN-13.
        /// </summary>
        Ean13,
        /// <summary>
        /// Output as EAN-8 (EAN 8-digit symbols encoding requires 8, 11, or 12 digits).
        /// </summary>
        Ean8,
        /// <summary>
        /// Output as UPC-A.
        /// </summary>
        UpcA,
        /// <summary>
        /// Output as UPC-E (UPC E0 encoding requires 8 digits; UPC E1 encoding requires 11 or 12 digits).
        /// </summary>
        UpcE
    }
    /// <summary>
    /// Defines different border styles.
    /// </summary>
    public enum BorderStyleEnum
    {
        /// <summary>
        /// Specifies transparent border.
        /// </summary>
        Transparent,
        /// <summary>
        /// Specifies solid border.
        /// </summary>
        Solid,
        /// <summary>
        /// Specifies dashed border.
        /// </summary>
        Dash,
        /// <summary>
        /// Specifies dotted border.
        /// </summary>
        Dot,
        /// <summary>
        /// Specifies dash-and-dot border.
        /// </summary>
        DashDot,
        /// <summary>
        /// Specifies dash-and-two-dots border.
        /// </summary>
        DashDotDot
    }
    /// <summary>
    /// Defines type of the check box or radio button.
    /// </summary>
    public enum CheckBoxEnum
    {
        /// <summary>
        /// No check box or radio button.
        /// </summary>
        NoCheckBox,
        /// <summary>
        /// Standard "Yes-No" check box.
        /// </summary>
        CheckBox,
        /// <summary>
        /// Cross box.
        /// </summary>
        CrossBox,
        /// <summary>
        /// Radio button.
        /// </summary>
        RadioButton
    }
    /// <summary>
    /// Defines column layout types.
    /// </summary>
    public enum ColumnLayoutEnum
    {
        /// <summary>
        /// Fill down the columns.
        /// </summary>
        Down,
        /// <summary>
        /// Fill across the columns.
        /// </summary>
        Across,
        /// <summary>
        /// Fill down the columns and then across the columns, as in labels printing.
        /// </summary>
        Labels
    }
    /// <summary>
    /// 	Represents a method that will handle the dialog events.
    /// </summary>
    /// <param name="sender">
    /// 	The source of the event.
    /// </param>
    /// <param name="e">
    /// 	A <see cref="C1.Win.TalleRen.DialogEventArgs"/> that contains the event data.
    /// </param>
    public delegate void DialogEventHandler(object sender, DialogEventArgs e);
    /// <summary>
    /// 	The horizontal and vertical alignment options of the displayed
    /// 	<see cref="C1.Win.TalleRen.Field"/> value.
    /// </summary>
    public enum FieldAlignEnum
    {
        /// <summary>
        /// Default alignment: <see cref="FieldAlignEnum.LeftTop"/>.
        /// </summary>
        General = -1,
        /// <summary>
        /// Left alignment, top vertical alignment.
        /// </summary>
        LeftTop,
        /// <summary>
        /// Center alignment, top vertical alignment.
        /// </summary>
        CenterTop,
        /// <summary>
        /// Right alignment, top vertical alignment.
        /// </summary>
        RightTop,
        /// <summary>
        /// Left alignment, bottom vertical alignment.
        /// </summary>
        LeftBottom,
        /// <summary>
        /// Center alignment, bottom vertical alignment.
        /// </summary>
        CenterBottom,
        /// <summary>
        /// Right alignment, bottom vertical alignment.
        /// </summary>
        RightBottom,
        /// <summary>
        /// Left alignment, middle vertical alignment.
        /// </summary>
        LeftMiddle,
        /// <summary>
        /// Center alignment, middle vertical alignment.
        /// </summary>
        CenterMiddle,
        /// <summary>
        /// Right alignment, middle vertical alignment.
        /// </summary>
        RightMiddle,
        /// <summary>
        /// Justified horizontal alignment, top vertical alignment.
        /// </summary>
        JustTop,
        /// <summary>
        /// Justified horizontal alignment, bottom vertical alignment.
        /// </summary>
        JustBottom,
        /// <summary>
        /// Justified horizontal alignment, middle vertical alignment.
        /// </summary>
        JustMiddle
    }
    /// <summary>
    /// Specifies the format of the document.
    /// </summary>
    public enum FileFormatEnum
    {
        /// <summary>
        /// Default HTML output, full document.
        /// </summary>
        HTML,
        /// <summary>
        /// Paged HTML format.
        /// </summary>
        HTMLPaged,
        /// <summary>
        /// Drill-down HTML format.
        /// </summary>
        HTMLDrillDown,
        /// <summary>
        /// PDF output, only standard Type 1 fonts used.
        /// </summary>
        PDF,
        /// <summary>
        /// PDF output, fonts embedded.
        /// </summary>
        PDFEmbedFonts,
        /// <summary>
        /// Plain text format.
        /// </summary>
        Text,
        /// <summary>
        /// RTF format.
        /// </summary>
        RTF,
        /// <summary>
        /// Excel format.
        /// </summary>
        Excel,
        /// <summary>
        /// TIFF format.
        /// </summary>
        TIFF,
        /// <summary>
        /// PDF output with default encryption applied.
        /// </summary>
        PDFPrintUtil,
        /// <summary>
        /// PDF output with encryption applied.
        /// </summary>
        PDFProtected,
        /// <summary>
        /// RTF output with data printed by rows.
        /// </summary>
        RTFLabels,
        /// <summary>
        /// Text output with all pages as one virtual page printed on a single page.
        /// </summary>
        TextSinglePage,
        /// <summary>
        /// Enhanced Metafile format.
        /// Every page becomes a metafile.
        /// </summary>
        Metafile,
        /// <summary>
        /// C1PrintDocument serialized document format.
        /// </summary>
        C1PrintDocument,
        /// <summary>
        /// Open XML format.
        /// </summary>
        OpenXml
    }
    /// <summary>
    /// Specifies where a forced page or column break should occur in relation to a report section.
    /// </summary>
    public enum ForcePageBreakEnum
    {
        /// <summary>
        /// No forced page or column break.
        /// </summary>
        None,
        /// <summary>
        /// Force page or column break before the section.
        /// </summary>
        Before,
        /// <summary>
        /// Force page or column break after the section.
        /// </summary>
        After,
        /// <summary>
        /// Force page or column break before and after the section.
        /// </summary>
        BeforeAndAfter,
        /// <summary>
        /// Force a new page break before the section.
        /// </summary>
        PageBefore = 0x101,
        /// <summary>
        /// Force a new page break after the section.
        /// </summary>
        PageAfter = 0x102
    }
    /// <summary>
    /// Defines grow and shrink mode.
    /// </summary>
    public enum GrowShrinkModeEnum
    {
        /// <summary>
        /// Native grow and shrink algorithm.
        /// </summary>
        TalleRen,
        /// <summary>
        /// Grow and shrink the way MS Access does.
        /// </summary>
        Access
    }
    /// <summary>
    /// Defines on which pages page headers and footers are rendered.
    /// </summary>
    public enum HdrFtrEnum
    {
        /// <summary>
        /// Render on all pages.
        /// </summary>
        AllPages,
        /// <summary>
        /// Do not render on the page with the report header.
        /// </summary>
        NotWithReportHdr,
        /// <summary>
        /// Do not render on the page with the report footer.
        /// </summary>
        NotWithReportFtr,
        /// <summary>
        /// Do not render on the pages with the report header or the report footer.
        /// </summary>
        NotWithReportHdrFtr
    }
    /// <summary>
    /// Setting RowFilter or Sort passes DataView syntax through. Both properties are write-only, so
    /// the current filter or sort cannot be read back through this interface.
    /// </summary>
    internal interface IC1DataView
    {
        void b1();
        /// <summary>
        /// Specifies a textual filter to be applied when filtering the rows of the DataView.
        /// </summary>
        /// <value>A string defining the filter to be applied to the <see cref="DataView"/>. It should follow standard <see cref="DataView.RowFilter"/> syntax.</value>
        string RowFilter { set; }
        /// <summary>
        /// Specifies a sorting expression to be applied when sorting the rows of the DataView.
        /// </summary>
        /// <value>A string containing the sorting columns and directions. The syntax follows standard <see cref="DataView.Sort"/> syntax.</value>
        string Sort { set; }
    }
    /// <summary>
    /// Defines behavior for the data in the group when page or columns have to be broken.
    /// </summary>
    public enum KeepTogetherEnum
    {
        /// <summary>
        /// Not keep the data with the group.
        /// </summary>
        KeepNothing,
        /// <summary>
        /// Keep entire group (if fits on the page).
        /// </summary>
        KeepWholeGroup,
        /// <summary>
        /// Keep first detail, under group header, with the header.
        /// </summary>
        KeepFirstDetail
    }
    /// <summary>
    /// Defines the slant of a line.
    /// </summary>
    public enum LineSlantEnum
    {
        /// <summary>
        /// No line.
        /// </summary>
        NoLine,
        /// <summary>
        /// Slash neither down, nor up.
        /// </summary>
        NoSlant,
        /// <summary>
        /// Slash normally.
        /// </summary>
        Down,
        /// <summary>
        /// Inverted slash.
        /// </summary>
        Up
    }
    /// <summary>
    /// Specifies a particular printing orientation.
    /// </summary>
    public enum OrientationEnum
    {
        /// <summary>
        /// Determines the printing orientation based on the width and height of the report sections.
        /// </summary>
        Auto,
        /// <summary>
        /// Print across the short dimension (usually 8.5 inch or 210 mm).
        /// </summary>
        Portrait,
        /// <summary>
        /// Print across the long dimension (usually 11 inch or 297 mm).
        /// </summary>
        Landscape
    }
    /// <summary>
    /// Defines the method to be used to fit a picture into its place.
    /// </summary>
    public enum PictureAlignEnum
    {
        /// <summary>
        /// Picture is located in the upper left corner.
        /// </summary>
        LeftTop,
        /// <summary>
        /// Picture is located in the top middle.
        /// </summary>
        CenterTop,
        /// <summary>
        /// Picture is located in the top right corner.
        /// </summary>
        RightTop,
        /// <summary>
        /// Picture is located in the lower left corner.
        /// </summary>
        LeftBottom,
        /// <summary>
        /// Picture is located in the bottom middle.
        /// </summary>
        CenterBottom,
        /// <summary>
        /// Picture is located in the bottom right corner.
        /// </summary>
        RightBottom,
        /// <summary>
        /// Picture is located at middle left.
        /// </summary>
        LeftMiddle,
        /// <summary>
        /// Picture is located in the center.
        /// </summary>
        CenterMiddle,
        /// <summary>
        /// Picture is located at middle right.
        /// </summary>
        RightMiddle,
        /// <summary>
        /// Place the picture in the upper left corner of the place, it will be clip off at the right and bottom.
        /// </summary>
        Clip,
        /// <summary>
        /// Scale picture for the longest side, it will be centered by short side.
        /// </summary>
        Zoom,
        /// <summary>
        /// Expand picture to fill place, it will be distorted.
        /// </summary>
        Stretch,
        /// <summary>
        /// Tile picture to fill place.
        /// </summary>
        Tile
    }
    /// <summary>
    /// Defines the way when picture should be stretched or clipped.
    /// </summary>
    public enum PictureScaleEnum
    {
        /// <summary>
        /// Place the picture in the upper left corner of the place, it will be clip off at the right and bottom.
        /// </summary>
        Clip,
        /// <summary>
        /// Expand picture to fill place, usually it will be distorted.
        /// </summary>
        Stretch,
        /// <summary>
        /// Scale picture for the longest side, it will be centered by short side.
        /// </summary>
        Scale,
        /// <summary>
        /// Tile picture to fill place, i.e. multiple smaller pictures will be placed.
        /// </summary>
        Tile,
        /// <summary>
        /// Don't print the picture.
        /// </summary>
        Hide
    }
    /// <summary>
    /// Specifies on which pages to show a picture.
    /// </summary>
    public enum PictureShowEnum
    {
        /// <summary>
        /// Don't show on any page.
        /// </summary>
        NoPages,
        /// <summary>
        /// Show the picture on every page.
        /// </summary>
        AllPages,
        /// <summary>
        /// Show only on the first page.
        /// </summary>
        FirstPage,
        /// <summary>
        /// Show on every page except the first.
        /// </summary>
        AllButFirstPage
    }
    /// <summary>
    /// 	Represents the event handler method for report events.
    /// </summary>
    /// <param name="sender">
    /// 	The source of the event.
    /// </param>
    /// <param name="e">
    /// 	A <see cref="C1.Win.TalleRen.ReportEventArgs"/> that contains the event data.
    /// </param>
    public delegate void ReportEventHandler(object sender, ReportEventArgs e);
    /// <summary>
    /// Specifies the generated RTF file target
    /// </summary>
    public enum RtfTargetEnum
    {
        /// <summary>
        /// Specify RTF is portable.
        /// </summary>
        Portable,
        /// <summary>
        /// Specify RTF is MSWord RTF.
        /// </summary>
        MSWord
    }
    /// <summary>
    /// Defines support for the running sums.
    /// </summary>
    public enum RunningSumEnum
    {
        /// <summary>
        /// No running sum in the field.
        /// </summary>
        NoRunningSum,
        /// <summary>
        /// Sum over the current group.
        /// </summary>
        SumOverGroup,
        /// <summary>
        /// Sum over the entire report.
        /// </summary>
        SumOverAll
    }
    /// <summary>
    /// Specifies the report section type.
    /// </summary>
    public enum SectionTypeEnum
    {
        /// <summary>
        /// Undefined section type.
        /// </summary>
        Undefined = -1,
        /// <summary>
        /// Detail section type.
        /// </summary>
        Detail,
        /// <summary>
        /// Report header section type.
        /// </summary>
        Header,
        /// <summary>
        /// Report footer section type.
        /// </summary>
        Footer,
        /// <summary>
        /// Page header section type.
        /// </summary>
        PageHeader,
        /// <summary>
        /// Page footer section type.
        /// </summary>
        PageFooter,
        /// <summary>
        /// Group header section type.
        /// </summary>
        GroupHeader1,
        /// <summary>
        /// Group footer section type.
        /// </summary>
        GroupFooter1,
        /// <summary>
        /// Second level group header type.
        /// </summary>
        GroupHeader2,
        /// <summary>
        /// Second level group footer type.
        /// </summary>
        GroupFooter2,
        /// <summary>
        /// Third level group header type.
        /// </summary>
        GroupHeader3,
        /// <summary>
        /// Third level group footer type.
        /// </summary>
        GroupFooter3,
        /// <summary>
        /// Fourth level group header type.
        /// </summary>
        GroupHeader4,
        /// <summary>
        /// Fourth level group footer type.
        /// </summary>
        GroupFooter4
    }
    /// <summary>
    /// Specifies the sort criteria.
    /// </summary>
    public enum SortEnum
    {
        /// <summary>
        /// Don't sort.
        /// </summary>
        NoSort,
        /// <summary>
        /// Sort the recordset in ascending order by the specified <see cref="C1.Win.TalleRen.Field"/> member.
        /// </summary>
        Ascending,
        /// <summary>
        /// Sort the recordset in descending order by the specified <see cref="C1.Win.TalleRen.Field"/> member.
        /// </summary>
        Descending
    }
    /// <summary>
    /// Defines possible directions of text.
    /// </summary>
    public enum TextDirectionEnum
    {
        /// <summary>
        /// Place text horizontally.
        /// </summary>
        Normal,
        /// <summary>
        /// Place text vertically, reading upwards.
        /// </summary>
        Up,
        /// <summary>
        /// Place text vertically, reading downwards.
        /// </summary>
        Down
    }
}
namespace C1.Win.TalleRen.Util
{
    /// <summary>
    /// Has a single parameterless method.
    /// </summary>
    internal interface IFontOwner
    {
        void cm();
    }
}
#endregion
