// Written for this build from their callers (the writer's fonts, images, notes, form fields, pens, string formats,
// graphics states and viewer preferences of parts 260_C1 and 291_C1XamlPdf): the enums of the UWP PDF library, which
// no UWP part declares. Their members are the ones the callers name; where the Windows Forms PDF library (424_C1,
// namespace C1.TorveRex) has the same enum, its values are kept.
// One compression setting stands under four names in the files of the two versions (PdfImage: CompressionLevel;
// PdfAcrofield: PdfDocumentCompression; PdfAnnot: CompressionEnum; PdfFont: PdfCompression): the callers are
// pointed at CompressionLevel.
global using PdfDocumentCompression = C1.Xaml.Pdf.CompressionLevel;
global using CompressionEnum = C1.Xaml.Pdf.CompressionLevel;
global using PdfCompression = C1.Xaml.Pdf.CompressionLevel;
using System;

namespace C1.Xaml.Pdf
{
    /// <summary>How the streams of the document are compressed.</summary>
    public enum CompressionLevel
    {
        /// <summary>Streams are written as they are.</summary>
        None = 0,
        /// <summary>Fastest compression.</summary>
        BestSpeed = 1,
        /// <summary>Smallest output.</summary>
        BestCompression = 9,
        /// <summary>Default balance between speed and size.</summary>
        Default = -1,
    }

    /// <summary>Style of a font.</summary>
    [Flags]
    public enum PdfFontStyle
    {
        /// <summary>Normal text.</summary>
        Regular = 0,
        /// <summary>Bold text.</summary>
        Bold = 1,
        /// <summary>Italic text.</summary>
        Italic = 2,
        /// <summary>Underlined text.</summary>
        Underline = 4,
        /// <summary>Text with a line through it.</summary>
        Strikeout = 8,
    }

    /// <summary>The PDF/A conformance the document is written for.</summary>
    public enum PdfAConformanceLevel
    {
        /// <summary>No PDF/A conformance.</summary>
        None = 0,
        /// <summary>PDF/A-1a.</summary>
        PdfA1a = 1,
        /// <summary>PDF/A-1b.</summary>
        PdfA1b = 2,
    }

    /// <summary>How the document is shown when it is opened (the catalog's /PageMode).</summary>
    public enum PageMode
    {
        /// <summary>The outline panel when the document has bookmarks, else none.</summary>
        Automatic = 0,
        /// <summary>Neither the outline nor the thumbnails.</summary>
        UseNone = 1,
        /// <summary>The outline panel.</summary>
        UseOutlines = 2,
        /// <summary>The thumbnails.</summary>
        UseThumbs = 3,
        /// <summary>Full screen.</summary>
        FullScreen = 4,
        /// <summary>The optional content (layers) panel.</summary>
        UseOC = 5,
        /// <summary>The attachments panel.</summary>
        UseAttachments = 6,
    }

    /// <summary>How the pages are laid out when the document is opened (the catalog's /PageLayout).</summary>
    public enum PageLayout
    {
        /// <summary>The viewer's setting.</summary>
        ViewerDefault = 0,
        /// <summary>One page at a time.</summary>
        SinglePage = 1,
        /// <summary>The pages in one column.</summary>
        OneColumn = 2,
        /// <summary>Two columns, odd pages on the left.</summary>
        TwoColumnLeft = 3,
        /// <summary>Two columns, odd pages on the right.</summary>
        TwoColumnRight = 4,
        /// <summary>Two pages at a time, odd pages on the left.</summary>
        TwoPageLeft = 5,
        /// <summary>Two pages at a time, odd pages on the right.</summary>
        TwoPageRight = 6,
    }

    /// <summary>The blend mode of a graphics state.</summary>
    public enum BlendMode
    {
        /// <summary>Normal.</summary>
        Normal,
        /// <summary>Multiply.</summary>
        Multiply,
        /// <summary>Screen.</summary>
        Screen,
        /// <summary>Overlay.</summary>
        Overlay,
        /// <summary>Darken.</summary>
        Darken,
        /// <summary>Lighten.</summary>
        Lighten,
        /// <summary>ColorDodge.</summary>
        ColorDodge,
        /// <summary>ColorBurn.</summary>
        ColorBurn,
        /// <summary>HardLight.</summary>
        HardLight,
        /// <summary>SoftLight.</summary>
        SoftLight,
        /// <summary>Difference.</summary>
        Difference,
        /// <summary>Exclusion.</summary>
        Exclusion,
    }

    /// <summary>How a polygon is filled where its outline crosses itself.</summary>
    public enum FillMode
    {
        /// <summary>Even-odd rule.</summary>
        Alternate = 0,
        /// <summary>Nonzero winding rule.</summary>
        Winding = 1,
    }

    /// <summary>The dash pattern of a pen.</summary>
    public enum DashStyle
    {
        /// <summary>A solid line.</summary>
        Solid = 0,
        /// <summary>Dashes.</summary>
        Dash = 1,
        /// <summary>Dots.</summary>
        Dot = 2,
        /// <summary>Dash, dot.</summary>
        DashDot = 3,
        /// <summary>Dash, dot, dot.</summary>
        DashDotDot = 4,
        /// <summary>The pen's own pattern.</summary>
        Custom = 5,
    }

    /// <summary>How text is laid out by a string format.</summary>
    [Flags]
    public enum StringFormatFlags
    {
        /// <summary>Right to left.</summary>
        DirectionRightToLeft = 0x1,
        /// <summary>Vertical lines.</summary>
        DirectionVertical = 0x2,
        /// <summary>Text is not clipped to its rectangle.</summary>
        NoClip = 0x4000,
    }

    /// <summary>How text that does not fit is cut.</summary>
    public enum StringTrimming
    {
        /// <summary>Not cut.</summary>
        None = 0,
        /// <summary>At a character.</summary>
        Character = 1,
        /// <summary>At a word.</summary>
        Word = 2,
        /// <summary>At a character, with an ellipsis.</summary>
        EllipsisCharacter = 3,
        /// <summary>At a word, with an ellipsis.</summary>
        EllipsisWord = 4,
    }

    /// <summary>Visibility of a form field.</summary>
    public enum FieldVisibility
    {
        /// <summary>Visible.</summary>
        Visible = 0,
        /// <summary>Hidden.</summary>
        Hidden = 1,
        /// <summary>Visible, not printed.</summary>
        VisibleNotPrintable = 2,
        /// <summary>Hidden, printed.</summary>
        HiddenPrintable = 3,
    }

    internal enum PdfFieldType
    {
        None = 0x0,
        PushButton = 0x1,
        CheckBox = 0x2,
        RadioButton = 0x3,
        Text = 0x4,
        List = 0x5,
        Combo = 0x6,
        Signature = 0x7,
    }

    internal enum FieldViewType
    {
        Default = 0,
        PushUp = 1,
        PushRoll = 2,
        PushDown = 3,
        Checked = 4,
        Empty = 5
    }

    /// <summary>Border style of a form field.</summary>
    public enum FieldBorderStyle
    {
        /// <summary>Solid.</summary>
        Solid = 0,
        /// <summary>Dashed.</summary>
        Dashed = 1,
        /// <summary>Beveled.</summary>
        Beveled = 2,
        /// <summary>Inset.</summary>
        Inset = 3,
        /// <summary>Underline.</summary>
        Underline = 4,
    }

    /// <summary>Border width of a form field.</summary>
    public enum FieldBorderWidth
    {
        /// <summary>No border.</summary>
        None = 0,
        /// <summary>Thin.</summary>
        Thin = 1,
        /// <summary>Medium.</summary>
        Medium = 2,
        /// <summary>Thick.</summary>
        Thick = 3
    }

    /// <summary>What a push button does.</summary>
    public enum ButtonAction
    {
        /// <summary>Calls a menu item.</summary>
        CallMenu = 0,
        /// <summary>Opens an address.</summary>
        OpenUrl = 1,
        /// <summary>Opens a file.</summary>
        OpenFile = 2,
        /// <summary>Goes to a page.</summary>
        GotoPage = 3,
        /// <summary>Clears the fields.</summary>
        ClearFields = 4,
        /// <summary>Shows a field.</summary>
        ShowField = 5,
        /// <summary>Hides a field.</summary>
        HideField = 6
    }

    /// <summary>Where a push button's image and text go.</summary>
    public enum ButtonLayout
    {
        /// <summary>Text only.</summary>
        TextOnly = 0,
        /// <summary>Image only.</summary>
        ImageOnly = 1,
        /// <summary>Image above the text.</summary>
        ImageTopTextBottom = 2,
        /// <summary>Text above the image.</summary>
        TextTopImageBottom = 3,
        /// <summary>Image left of the text.</summary>
        ImageLeftTextRight = 4,
        /// <summary>Text left of the image.</summary>
        TextLeftImageRight = 5,
        /// <summary>Text over the image.</summary>
        TextOverImage = 6
    }

    /// <summary>The change of a push button's state an action runs on.</summary>
    public enum ButtonStateChange
    {
        /// <summary>Released.</summary>
        Released = 0,
        /// <summary>Pressed.</summary>
        Pressed = 1,
        /// <summary>The pointer enters.</summary>
        MouseEnter = 2,
        /// <summary>The pointer leaves.</summary>
        MouseLeave = 3,
        /// <summary>Gets the focus.</summary>
        GotFocus = 4,
        /// <summary>Loses the focus.</summary>
        LostFocus = 5
    }

    /// <summary>The mark of a check box or radio button.</summary>
    public enum CheckmarkType
    {
        /// <summary>Default.</summary>
        Default = 0,
        /// <summary>Check.</summary>
        Check = 1,
        /// <summary>Circle.</summary>
        Circle = 2,
        /// <summary>Cross.</summary>
        Cross = 3,
        /// <summary>Diamond.</summary>
        Diamond = 4,
        /// <summary>Square.</summary>
        Square = 5,
        /// <summary>Star.</summary>
        Star = 6
    }

    internal enum CommentState
    {
        None = 0,
        Accepted = 1,
        Rejected = 2,
        Cancelled = 3,
        Completed = 4,
    }

    [Flags]
    internal enum PdfAcrofieldFlags
    {
        None = 0x0,
        ReadOnly = 0x1,
        Required = 0x2,
        NoExport = 0x4,
        Multiline = 4096,
        Password = 8192,
        NoToggleToOff = 16384,
        Radio = 32768,
        PushButton = 65536,
        Combo = 131072,
        Edit = 262144,
        Sort = 524288,
        FileSelect = 1048576,
        Multiselect = 2097152,
        DoNotSpellCheck = 4194304,
        DoNotScroll = 8388608,
        Comb = 16777216,
        RadiosInUnison = 33554432,
        CommitOnSelChange = 67108864,
        RichText = 134217728,
    }
}
