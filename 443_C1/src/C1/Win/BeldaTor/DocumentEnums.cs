// Written from the callers (443's ImageAlign, Border, EllipsePartShape, Layout, the export filters, C1Hyperlink; 078's
// CompatibilityOptions; 371's and 476's report fields, the text and split members): the document library's
// enumerations that no Windows Forms part holds.
using System;

namespace C1.Win.BeldaTor
{
    /// <summary>Where a bar code sits in its area along one axis (BarcodeExRenderer).</summary>
    internal enum BarcodeAlign { Near = 0, Center = 1, Far = 2 }

    public enum ImageAlignHorzEnum { Left = 0, Center = 1, Right = 2 }

    public enum ImageAlignVertEnum { Top = 0, Center = 1, Bottom = 2 }

    /// <summary>The dash pattern of a line; Custom takes the pattern from the line's own dashes.</summary>
    public enum DashStyle { None = 0, Solid = 1, Dash = 2, Dot = 3, DashDot = 4, DashDotDot = 5, Custom = 6 }

    /// <summary>How borders are placed around an object's bounds.</summary>
    public enum BordersModeEnum { Default = 0, TalleRen = 1, Rdl = 2, BoundsWithBorders = 3 }

    /// <summary>Which pages an export or print takes.</summary>
    public enum OutputRangeType { All = 0, PageList = 1, PageRange = 2 }

    public enum ShapeType { None = 0, Line = 1, IsoscelesTriangle = 2, RightTriangle = 3, Rectangle = 4, Ellipse = 5, Arc = 6, Pie = 7, Polygon = 8 }

    /// <summary>The pages a page layout applies to.</summary>
    public enum PageLayoutKindEnum { Default = 0, FirstPage = 1, LastPage = 2, EvenPages = 3, OddPages = 4 }

    /// <summary>A hyperlink's state, which picks the style it is drawn with.</summary>
    [Flags]
    public enum C1HyperlinkStateEnum { Normal = 0x0, Visited = 0x1, Hover = 0x2, Active = 0x4 }

    /// <summary>The document information fields an export writes.</summary>
    [Flags]
    public enum DocumentInfoFields
    {
        None = 0, Title = 1, Author = 2, Operator = 4, Manager = 8, Company = 16, Subject = 32, Comment = 64,
        CreationTime = 128, RevisionTime = 256, Creator = 512, Keywords = 1024, Producer = 2048, All = 4095
    }

    /// <summary>The horizontal alignment of text.</summary>
    public enum AlignHorzEnum { Near = 0, Center = 1, Far = 2, Justify = 3, JustifyChars = 4 }

    /// <summary>The vertical alignment of text.</summary>
    public enum AlignVertEnum { Top = 0, Center = 1, Bottom = 2 }

    /// <summary>How an object's borders are drawn where it is split across pages (None: not repeated at the split).</summary>
    public enum BordersSplitMode { None = 0 }

    /// <summary>The direction text runs in.</summary>
    public enum WritingMode { Horizontal = 0, VerticalRightToLeft = 1, VerticalLeftToRight = 2 }

    /// <summary>A break before or after an object (the report's ForcePageBreakEnum has the same values).</summary>
    public enum LayoutBreak { None = 0, Before = 1, After = 2, BeforeAndAfter = 3, PageBefore = 0x0101, PageAfter = 0x0102, PageBeforeAndAfter = 0x0103 }

    /// <summary>How text that does not fit its bounds is fitted (None: clipped; Squeeze: drawn narrower; the RTF export
    /// also sizes the font or the character spacing to the width).</summary>
    public enum TextFitMode { None = 0, Squeeze = 1, AutoFontSize = 2, AutoCharSpacing = 3 }

    /// <summary>Whether text is raised or lowered from its line.</summary>
    public enum TextPositionEnum { Normal = 0, Superscript = 1, Subscript = 2 }

    /// <summary>The device text is measured on.</summary>
    public enum MeasurementDevice { Screen = 0, Printer = 1 }
}
