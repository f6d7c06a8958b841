// Written from the callers (443's ImageAlign, Border, EllipsePartShape, Layout, the export filters, C1Hyperlink; 078's
// CompatibilityOptions): the document library's enumerations that no Windows Forms part holds.
using System;

namespace C1.Win.BeldaTor
{
    public enum ImageAlignHorzEnum { Left = 0, Center = 1, Right = 2 }

    public enum ImageAlignVertEnum { Top = 0, Center = 1, Bottom = 2 }

    /// <summary>The dash pattern of a line; Custom takes the pattern from the line's own dashes.</summary>
    public enum DashStyle { None = 0, Solid = 1, Dash = 2, Dot = 3, DashDot = 4, DashDotDot = 5, Custom = 6 }

    /// <summary>How borders are placed around an object's bounds.</summary>
    public enum BordersModeEnum { Default = 0, TalleRen = 1, Rdl = 2, BoundsWithBorders = 3 }

    /// <summary>Which pages an export or print takes.</summary>
    public enum OutputRangeType { All = 0, PageList = 1, PageRange = 2 }

    public enum ShapeType { None = 0, Line = 1, IsoscelesTriangle = 2, RightTriangle = 3, Rectangle = 4, Ellipse = 5, Arc = 6, Pie = 7 }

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
}
