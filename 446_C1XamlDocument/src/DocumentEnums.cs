/*
 * Declares the value sets shared by document layout, styling, export and parameters: horizontal
 * and vertical alignment, borders and dashes, page areas and layouts, units, shapes, wrapping and
 * writing direction. Every member carries an explicit number, so code that stores or compares
 * these as integers keeps its meaning if members are reordered. DocumentInfoFields is a bit-flag
 * set, and PageArea and UnitTypeEnum contain aliases that share a value with another member.
 */
using System;
using System.ComponentModel;

namespace C1.Xaml.Document
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum AlignHorzEnum
    {
        Near = 0,
        Center = 1,
        Far = 2,
        Justify = 3,
        JustifyChars = 4
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum AlignVertEnum
    {
        Top = 0,
        Center = 1,
        Bottom = 2,
        Justify = 3
    }

    internal enum BarcodeAlign
    {
        Near = 0,
        Center = 1,
        Far = 2
    }

    public enum BarcodeSizeMode
    {
        Normal = 0,
        Scale = 1
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum BordersModeEnum
    {
        Default = 0,
        TalleRen = 1,
        Rdl = 2,
        BoundsWithBorders = 3
    }

    public enum BordersSplitMode
    {
        None = 0,
        Square = 1,
        Round = 2
    }

    public enum CollectionAction
    {
        Insert = 0,
        Remove = 1,
        Set = 2,
        Clear = 3
    }

    public enum DashStyle
    {
        None = 0,
        Solid = 1,
        Dash = 2,
        Dot = 3,
        DashDot = 4,
        DashDotDot = 5
    }

    /// <summary>
    /// Each field is its own bit, so a set of fields is the OR of its members: Title|Author|Subject
    /// is 1+2+32=35. All is 4095, which is 2^12-1, so it holds every one of the twelve bits from
    /// Title (1) to Producer (2048).
    /// </summary>
    [Flags()]
    public enum DocumentInfoFields
    {
        None = 0,
        Title = 1,
        Author = 2,
        Operator = 4,
        Manager = 8,
        Company = 16,
        Subject = 32,
        Comment = 64,
        CreationTime = 128,
        RevisionTime = 256,
        Creator = 512,
        Keywords = 1024,
        Producer = 2048,
        All = 4095
    }

    /// <summary>
    /// Report is the only member and has the value 0, so a default FormatSyntax is always Report.
    /// </summary>
    internal enum FormatSyntax
    {
        Report = 0
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum ImageAlignHorzEnum
    {
        Left = 0,
        Center = 1,
        Right = 2
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum ImageAlignVertEnum
    {
        Top = 0,
        Center = 1,
        Bottom = 2
    }

    public enum LineSlantEnum
    {
        NoLine = 0,
        NoSlant = 1,
        Down = 2,
        Up = 3
    }

    /// <summary>
    /// Values rise from Info 0 to Critical 3, so a numeric test such as severity &gt;= Warning
    /// selects warnings and anything worse. Cancelled is 4, so it also passes that test.
    /// </summary>
    public enum LogEntrySeverity
    {
        Info = 0,
        Warning = 1,
        Error = 2,
        Critical = 3,
        Cancelled = 4
    }

    public enum OutputRangeType
    {
        All = 0,
        PageList = 1,
        PageRange = 2
    }

    /// <summary>
    /// The margin members run clockwise round the page, from MarginLeftTop 1 to MarginLeft 8. Body
    /// is an alias with PageBody's value 9, so the two names compare equal.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum PageArea
    {
        None = 0,
        MarginLeftTop = 1,
        MarginTop = 2,
        MarginRightTop = 3,
        MarginRight = 4,
        MarginRightBottom = 5,
        MarginBottom = 6,
        MarginLeftBottom = 7,
        MarginLeft = 8,
        PageBody = 9,
        Body = PageBody
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum PageLayoutKindEnum
    {
        Default = 0,
        FirstPage = 1,
        LastPage = 2,
        EvenPages = 3,
        OddPages = 4
    }

    internal enum PageScaling
    {
        None = 0,
        FitToPaper = 1,
        ReduceToPaper = 2
    }

    public enum ParameterType
    {
        Boolean = 0,
        DateTime = 1,
        Time = 2,
        Integer = 3,
        Float = 4,
        String = 5
    }

    public enum ShapeType
    {
        None = 0,
        Line = 1,
        IsoscelesTriangle = 2,
        RightTriangle = 3,
        Rectangle = 4,
        Ellipse = 5,
        Arc = 6,
        Pie = 7,
        // The polygon (572's PolygonShape, Shapes.cs).
        Polygon = 8
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum SplitBehaviorEnum
    {
        Never = 0,
        SplitIfNeeded = 1,
        KeepTogether = 2
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum TextPositionEnum
    {
        Normal = 0,
        Subscript = 1,
        Superscript = 2
    }

    /// <summary>
    /// Dip is 9, and Pixel, Px and Mil10 below share that value. Parsing any of the four names
    /// gives the same unit, and a switch can name only one of them as a case label.
    /// </summary>
    public enum UnitTypeEnum
    {
        Document = 0,
        Inch = 1,
        Mm = 2,
        Pica = 3,
        Point = 4,
        Twip = 5,
        InHs = 6,
        Display = 7,
        Cm = 8,
        Dip = 9,
        // the newer library's names of the viewer's page pixel (a device independent pixel)
        Pixel = Dip, Px = Dip, Mil10 = Dip
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum WordWrapMode
    {
        Normal = 0,
        BreakWord = 1
    }

    public enum WritingMode
    {
        Horizontal = 0,
        VerticalRightToLeft = 1,
        VerticalLeftToRight = 2
    }
}
