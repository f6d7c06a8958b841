// Enumerations of the workbook library that the library's files use and no part of it declared.
// Written from their callers; the numeric values are the ones the binary (BIFF8) and Open XML
// formats store. Copies of some of them sit, internal, in parts 019_C1 and 108_C1.
using System;

#if WINDOWS_UWP
namespace C1.Xaml.Excel
#else
namespace C1.ZenraFen
#endif
{
    /// <summary>Absolute or relative reference to a row or column.</summary>
    public enum XLReferenceType : byte
    {
        Absolute = 0,
        Relative = 1,
        /// <summary>Both row and column absolute (the "$A$1" form).</summary>
        RowColAbsolute = 2,
    }

    /// <summary>Reference style of formulas.</summary>
    public enum XLReferenceMode : short
    {
        A1 = 0x0000,
        R1C1 = 0x0001,
    }

    /// <summary>Kind of a cell range.</summary>
    public enum XLRangeType : byte
    {
        Default = 0,
        Indirect = 1,
        Offset = 2,
        Name = 3,
        Text = 4,
        Formula = 5,
    }

    /// <summary>Sheet view.</summary>
    public enum ViewLayout
    {
        Normal = 0,
        PageBreakPreview,
        PageLayout,
    }

    /// <summary>Sheet visibility.</summary>
    public enum XLSheetVisible : byte
    {
        Visible = 0,
        Hidden = 1,
        VeryHidden = 2,
    }

    /// <summary>Diagonal borders of a cell.</summary>
    [Flags]
    public enum XLDiagonalFlags : byte
    {
        None = 0x00,
        Forward = 0x01,
        Backward = 0x02,
    }

    /// <summary>Fill patterns; the values are the file format's pattern codes.</summary>
    public enum XLPatternEnum : short
    {
        None = 0x00,
        Solid = 0x01,
        Gray50 = 0x02,
        Gray75 = 0x03,
        Gray25 = 0x04,
        HorizontalStripe = 0x05,
        VerticalStripe = 0x06,
        ReverseDiagonalStripe = 0x07,
        DiagonalStripe = 0x08,
        DiagonalCrosshatch = 0x09,
        ThickDiagonalCrosshatch = 0x0A,
        ThinHorizontalStripe = 0x0B,
        ThinVerticalStripe = 0x0C,
        ThinReverseDiagonalStripe = 0x0D,
        ThinDiagonalStripe = 0x0E,
        ThinHorizontalCrosshatch = 0x0F,
        ThinDiagonalCrosshatch = 0x10,
        Gray12 = 0x11,
        Gray06 = 0x12,
    }

    /// <summary>Cell border line styles; the values are the file format's codes.</summary>
    public enum XLLineStyleEnum : byte
    {
        None = 0,
        Thin = 1,
        Medium = 2,
        Dashed = 3,
        Dotted = 4,
        Thick = 5,
        Double = 6,
        Hair = 7,
        MediumDashed = 8,
        ThinDashDotted = 9,
        MediumDashDotted = 10,
        ThinDashDotDotted = 11,
        MediumDashDotDotted = 12,
        SlantedMediumDashDotted = 13,
    }

    /// <summary>Horizontal alignment of cell content; the values are the file format's codes.</summary>
    public enum XLAlignHorzEnum
    {
        Undefined = -1,
        General = 0,
        Left = 1,
        Center = 2,
        Right = 3,
        Fill = 4,
        Justify = 5,
        Selection = 6,
        Distributed = 7,
    }

    /// <summary>Vertical alignment of cell content; the values are the file format's codes.</summary>
    public enum XLAlignVertEnum
    {
        Undefined = -1,
        Top = 0,
        Center = 1,
        Bottom = 2,
        Justify = 3,
    }

    /// <summary>Text direction of a cell.</summary>
    public enum XLTextDirectionEnum
    {
        Inherit = 0,
        LeftToRight = 1,
        RightToLeft = 2,
    }

    /// <summary>Reading order of a cell's text; the values are the file format's codes.</summary>
    public enum XLReadingDirection : byte
    {
        Context = 0,
        LeftToRight = 1,
        RightToLeft = 2,
    }

    /// <summary>Superscript and subscript.</summary>
    public enum XLFontScript : byte
    {
        None = 0,
        Superscript = 1,
        Subscript = 2,
    }

    /// <summary>Underline styles; the values are the file format's codes.</summary>
    public enum XLUnderlineStyle : byte
    {
        None = 0,
        Single = 1,
        Double = 2,
        SingleAccounting = 0x21,
        DoubleAccounting = 0x22,
    }

    /// <summary>Font weights.</summary>
    public enum XLFontWeight : short
    {
        Normal = 400,
        Bold = 700,
    }

    /// <summary>Font attribute bits of a FONT record.</summary>
    [Flags]
    internal enum XLFontFlags : byte
    {
        Bold = 0x01,
        Italic = 0x02,
        Strikeout = 0x04,
    }

    /// <summary>Text orientation in a text shape.</summary>
    public enum XLTextOrientation : short
    {
        Default = 0,
        TopToBottom,
        RightRotation,
        LeftRotation,
    }

    /// <summary>Horizontal text alignment in a text shape.</summary>
    public enum XLHorizTextAlign : short
    {
        Left = 1,
        Center = 2,
        Right = 3,
        Justify = 4,
    }

    /// <summary>Vertical text alignment in a text shape.</summary>
    public enum XLVertTextAlign : short
    {
        Top = 1,
        Center = 2,
        Bottom = 3,
        Justify = 4,
    }

    /// <summary>How a picture is shown.</summary>
    public enum XLPictureViewType
    {
        Auto = 0,
        GrayScale = 1,
        BlackAndWhite = 2,
    }

    /// <summary>Type of a data validation; the values are the file format's codes.</summary>
    public enum XLValidationType : byte
    {
        None = 0,
        Whole = 1,
        Decimal = 2,
        List = 3,
        Date = 4,
        Time = 5,
        TextLength = 6,
        Custom = 7,
    }

    /// <summary>Comparison of a data validation; the values are the file format's codes.</summary>
    public enum XLComparisonOperator : byte
    {
        Between = 0,
        NotBetween = 1,
        Equal = 2,
        NotEqual = 3,
        GreaterThan = 4,
        LessThan = 5,
        GreaterThanOrEqual = 6,
        LessThanOrEqual = 7,
        /// <summary>No comparison (a validation that takes any value).</summary>
        NoComparision = 8,
    }

    /// <summary>Style of the message a data validation shows.</summary>
    public enum XLErrorStyle : byte
    {
        Stop = 0,
        Warning = 1,
        Information = 2,
    }

#if !WINDOWS_UWP // the UWP workbook declares it in 466_C1XamlExcel/src/Types.cs
    /// <summary>Input method editor mode of a data validation.</summary>
    public enum IMEModeType : byte
    {
        NoControl = 0,
        On = 1,
        Off = 2,
        Disabled = 3,
        Hiragana = 4,
        FullKatakana = 5,
        HalfKatakana = 6,
        FullAlpha = 7,
        HalfAlpha = 8,
        FullHangul = 9,
        HalfHangul = 10,
    }
#endif

    /// <summary>Type of a conditional formatting rule.</summary>
    public enum XLConditionalFormattingType : byte
    {
        CellIs = 1,
        Expression = 2,
        ContainsText = 4,
        TimePeriod = 5,
        Top10 = 7,
        Top10Percent = 8,
        Bottom10 = 9,
        Bottom10Percent = 10,
        AboveAverageGT = 11,
        BelowAverage = 12,
        IconSet = 13,
        ColorScale = 14,
        Unknown = 255,
    }

    /// <summary>Comparison of a conditional formatting rule; the values are the file format's codes.</summary>
    public enum XLConditionalFormattingOperator : byte
    {
        NoComparision = 0,
        Between = 1,
        NotBetween = 2,
        Equal = 3,
        NotEqual = 4,
        GreaterThan = 5,
        LessThan = 6,
        GreaterThanOrEqual = 7,
        LessThanOrEqual = 8,
    }

    /// <summary>Blocks a CF record holds (bits of its option flags).</summary>
    [Flags]
    internal enum cfOptionFlags : uint
    {
        font = 0x04000000,
        bord = 0x10000000,
        patt = 0x20000000,
    }

    /// <summary>Font style bits of a CF font block.</summary>
    [Flags]
    internal enum cfFontOptions : byte
    {
        Posture = 0x02,
        Cancellation = 0x80,
    }

    /// <summary>"Not modified" bits of a CF font block.</summary>
    [Flags]
    internal enum cfOptionMarks : byte
    {
        ItalicMdfyd = 0x02,
        BoldMdfyd = 0x04,
        EscpmntMdfyd = 0x08,
        UnderlnMdfyd = 0x10,
        StrkMdfyd = 0x80,
    }

    /// <summary>Substream kinds of a BOF record.</summary>
    internal enum StreamType
    {
        WORKBOOKGLOBALS = 0x0005,
        GLOBALS = 0x0005,
        VBMODULE = 0x0006,
        SHEET = 0x0010,
        CHART = 0x0020,
        MACRO = 0x0040,
        WORKSPACE = 0x0100,
    }

    /// <summary>Sub-record types of an OBJ record.</summary>
    internal enum ObjectSubType : ushort
    {
        End = 0x00,
        Macro = 0x04,
        Button = 0x05,
        GroupMarker = 0x06,
        CheckBox = 0x0A,
        RadioButton = 0x0B,
        ScrollBar = 0x0C,
        Note = 0x0D,
        ScrollBarFormula = 0x0E,
        GroupBoxData = 0x0F,
        EditControlData = 0x10,
        RadioButtonData = 0x11,
        CheckBoxData = 0x12,
        ListBoxData = 0x13,
        CheckBoxFormula = 0x14,
        CommonObjectData = 0x15,
    }

    /// <summary>Option bits of a shape (as the grid's own spreadsheet code in part 086_C1 declares them).</summary>
    [Flags]
    internal enum ShapeFlags : short
    {
        Locked = 1,
        Printable = 16,
        AutoFill = 8192,
        AutoLine = 16384,
    }

    /// <summary>Option bits of the common object data of an OBJ record.</summary>
    [Flags]
    internal enum ObjectOptionFlags : ushort
    {
        Locked = 0x0001,
        Printable = 0x0010,
        AutoFill = 0x2000,
        AutoLine = 0x4000,
    }
}

#if WINDOWS_UWP
namespace C1.Xaml.Excel.Tokens
#else
namespace C1.ZenraFen.Tokens
#endif
{
    /// <summary>Formula token (ptg) identifiers; operands in their reference-class form.</summary>
    internal enum TokenType : byte
    {
        No = 0x00,
        Exp = 0x01,
        Tbl = 0x02,
        Add = 0x03,
        Sub = 0x04,
        Mul = 0x05,
        Div = 0x06,
        Power = 0x07,
        Concat = 0x08,
        LT = 0x09,
        LE = 0x0A,
        EQ = 0x0B,
        GE = 0x0C,
        GT = 0x0D,
        NE = 0x0E,
        Isect = 0x0F,
        Union = 0x10,
        Range = 0x11,
        Uplus = 0x12,
        Uminus = 0x13,
        Percent = 0x14,
        Paren = 0x15,
        MissArg = 0x16,
        Str = 0x17,
        NatFmla = 0x18,
        Attr = 0x19,
        Sheet = 0x1A,
        EndSheet = 0x1B,
        Err = 0x1C,
        Bool = 0x1D,
        Int = 0x1E,
        Num = 0x1F,
        Array = 0x20,
        Func = 0x21,
        FuncVar = 0x22,
        Name = 0x23,
        Ref = 0x24,
        Area = 0x25,
        MemArea = 0x26,
        MemErr = 0x27,
        MemNoMem = 0x28,
        MemFunc = 0x29,
        RefErr = 0x2A,
        AreaErr = 0x2B,
        RefN = 0x2C,
        AreaN = 0x2D,
        MemAreaN = 0x2E,
        MemNoMemN = 0x2F,
        NameX = 0x39,
        Ref3d = 0x3A,
        Area3d = 0x3B,
        RefErr3d = 0x3C,
        AreaErr3d = 0x3D,
    }

    /// <summary>Class of a token's operand or result (bits 5-6 of its identifier).</summary>
    internal enum ParamClassType : byte
    {
        None = 0,
        Ref = 1,
        Value = 2,
        Array = 3,
    }

    /// <summary>Option bits of an attribute (tAttr) token.</summary>
    [Flags]
    internal enum TokenAttributes : byte
    {
        SemiVolatile = 0x01,
        Volatile = 0x01,
        OptimizedIf = 0x02,
        OptimizedChoose = 0x04,
        Goto = 0x08,
        Sum = 0x10,
        Baxcel = 0x20,
        Space = 0x40,
    }

    /// <summary>Kinds of white space an attribute token keeps.</summary>
    internal enum SpacesType : byte
    {
        Before = 0x00,
        CrBefore = 0x01,
        BeforeOpenParen = 0x02,
        CrBeforeOpenParen = 0x03,
        BeforeCloseParen = 0x04,
        CrBeforeCloseParen = 0x05,
        AfterEquality = 0x06,
    }

    /// <summary>Kinds of the values of an array constant.</summary>
    internal enum ArrayValuesType : byte
    {
        Empty = 0x00,
        Floating = 0x01,
        String = 0x02,
        Boolean = 0x04,
        Error = 0x10,
    }
}
