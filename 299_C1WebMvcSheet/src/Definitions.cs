using System;
using C1.Web.Mvc.Sheet;

namespace C1.Web.Mvc.Sheet
{
    #region PatternStyle    
    /// <summary>
    /// Specifies the pattern style used to fill a range of cells.
    /// </summary>
    public enum PatternStyle
    {        
        /// <summary>
        /// No fill; cells use their current fill settings.
        /// </summary>
        None,
        /// <summary>
        /// Solid-color fill that completely covers a cell's interior using the ForeColor setting.
        /// </summary>
        Solid,
        /// <summary>
        /// Dithered fill pattern that uses a 50-percent mix of the cell's ForeColor and BackColor settings.
        /// </summary>
        Gray50,
        /// <summary>
        /// Dithered fill pattern that uses a 75-percent mix of the cell's ForeColor and BackColor settings.
        /// </summary>
        Gray75,
        /// <summary>
        /// Dithered fill pattern that uses a 25-percent mix of the cell's ForeColor and BackColor settings.
        /// </summary>
        Gray25,
        /// <summary>
        /// Horizontal stripe fill pattern that uses the cell's BackColor setting.
        /// </summary>
        HorizontalStripe,
        /// <summary>
        /// Vertical stripe fill pattern
        /// </summary>
        VerticalStripe,
        /// <summary>
        /// Reverse diagonal stripe fill pattern
        /// </summary>
        ReverseDiagonalStripe,
        /// <summary>
        /// Diagonal stripe fill pattern
        /// </summary>
        DiagonalStripe,
        /// <summary>
        /// Diagonal crosshatch fill pattern
        /// </summary>
        DiagonalCrosshatch,
        /// <summary>
        /// Thick diagonal crosshatch fill pattern
        /// </summary>
        ThickDiagonalCrosshatch,
        /// <summary>
        /// Thin horizontal stripe fill pattern
        /// </summary>
        ThinHorizontalStripe,
        /// <summary>
        /// Thin vertical stripe fill pattern
        /// </summary>
        ThinVerticalStripe,
        /// <summary>
        /// Thin reverse diagonal stripe fill pattern
        /// </summary>
        ThinReverseDiagonalStripe,
        /// <summary>
        /// Thin diagonal stripe fill pattern
        /// </summary>
        ThinDiagonalStripe,
        /// <summary>
        /// Thin horizontal crosshatch fill pattern
        /// </summary>
        ThinHorizontalCrosshatch,
        /// <summary>
        /// Thin diagonal crosshatch fill pattern
        /// </summary>
        ThinDiagonalCrosshatch,
        /// <summary>
        /// 12.5% gray fill pattern
        /// </summary>
        Gray12,
        /// <summary>
        /// 6.25% fill pattern
        /// </summary>
        Gray06
    }
    #endregion PatternStyle

    #region VAlignType
    /// <summary>
    /// Specifies vertical alignment for cells contents.
    /// </summary>
    public enum VAlignType
    {
        /// <summary>
        /// The contents will be aligned to the top of the cell.
        /// </summary>
        Top = 0,
        /// <summary>
        /// The contents will be vertically centered within the cell.
        /// </summary>
        Center,
        /// <summary>
        /// The contents will be aligned to the bottom of the cell.
        /// </summary>
        Bottom,
        /// <summary>
        /// The vertical space between lines of text will be evenly
        /// distributed across the height of the cell.
        /// </summary>
        Justify,
    }
    #endregion VAlignType

    #region HAlignType  
    /// <summary>
    /// Specifies horizontal alignment for cells contents.
    /// </summary>
    public enum HAlignType
    {
        /// <summary>
        /// Indicates that the output should default to Excel's normal 
        /// General layout, which is to right align text and left align numbers.
        /// </summary>
        General = 0,
        /// <summary>
        /// Indicates that the output will be left aligned within the cell.
        /// </summary>
        Left,
        /// <summary>
        /// Indicates that the output will be centered within the cell.
        /// </summary>
        Center,
        /// <summary>
        /// Indicates that the output will be right aligned within the cell.
        /// </summary>
        Right,
        /// <summary>
        /// Indicates that values will be repeated across the width of the cell.
        /// </summary>
        Fill,
        /// <summary>
        /// Indicates that when text in a cell wraps, the horizontal space between 
        /// lines of text will be evenly distributed across the width of the cell.
        /// </summary>
        Justify,
    }
    #endregion HAlignType

    #region BorderLinetype
    /// <summary>
    ///  Specifies the line type for borders when drawing cells.    
    /// </summary>
    public enum BorderLinetype
    { 
        /// <summary>
        /// A border is not drawn around the cell.
        /// </summary>
        None,
        /// <summary>
        /// A border with a thin line weight is drawn around the cell.
        /// </summary>
        Thin,
        /// <summary>
        /// A border with a medium weight line is drawn around the cell.
        /// </summary>
        Medium,
        /// <summary>
        /// A dashed border with a thin weight line is drawn around the cell.
        /// </summary>
        Dashed,
        /// <summary>
        /// A dotted border with a thin weight line is drawn around the cell.
        /// </summary>
        Dotted,
        /// <summary>
        /// A border with a thick weight line is drawn around the cell.
        /// </summary>
        Thick,
        /// <summary>
        /// A double border is drawn around the cell.
        /// </summary>
        Double,
        /// <summary>
        /// A border of hair-space weight is drawn around the cell. 
        /// A line is classified as hair space only when it is at least two pixels wide. 
        /// A border of hair space weight appears narrower on printed documents.
        /// </summary>
        Hair,
        /// <summary>
        /// A dashed border with a medium weight line is drawn around the cell.
        /// </summary>
        MediumDashed,
        /// <summary>
        /// A dashed/dotted border with a thin weight line is drawn around the cell.
        /// </summary>
        ThinDashDotted,
        /// <summary>
        /// A dashed/dotted border with a medium weight line is drawn around the cell.
        /// </summary>
        MediumDashDotted,
        /// <summary>
        /// An dash/dot/dot border with a thin weight line is drawn around the cell.
        /// </summary>
        ThinDashDotDotted,
        /// <summary>
        /// A dash/dot/dot border with a medium weight line is drawn around the cell.
        /// </summary>
        MediumDashDotDotted,
        /// <summary>
        /// A dashed/dotted border with a medium weight line that is slanted down is drawn around the cell.
        /// </summary>
        SlantedMediumDashDotted
    }
    #endregion BorderLinetype

    #region TextDirectionType
    /// <summary>
    /// Specifies the direction of text flow in a cell.
    /// </summary>
    public enum TextDirectionType
    {
        /// <summary>
        /// The layout of the text block is context dependent. 
        /// The text will flow the same as the text language.
        /// </summary>
        Context,
        /// <summary>
        /// The layout of the text block is left to right in a horizontal direction.
        /// That is, each consecutive line of text flows down the page.
        /// </summary>
        LeftToRight,
        /// <summary>
        /// The layout of the text block is right to left in a horizontal direction.
        /// That is, each consecutive line of text flows up the page.
        /// </summary>
        RightToLeft
    }
    #endregion TextDirectionType

    #region ContentType
    /// <summary>
    /// Specifies the type of content that makes up this document.
    /// </summary>
    public enum ContentType
    {
        /// <summary>
        /// A normal Excel file (not a template, a .xlsx file).
        /// </summary>
        Xlsx,
        /// <summary>
        /// An Excel template file (an .xltx file).    
        /// </summary>
        Workbook   
    }
    #endregion ContentType
}
