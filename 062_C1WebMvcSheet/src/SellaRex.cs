using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.JsonNet.Serialization;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Represents the style of cells.
    /// </summary>
    public class SellaRex
    {
        /// <summary>
        /// Empty; every style value is a string that defaults to null, and none is validated here.
        /// </summary>
        void Initialize()
        {
        }

        ///<summary>
        ///Gets the name of the CSS class to apply to the cells.
        ///</summary>
        public string ClassName { get; set; }

        ///<summary>
        ///The font family to use when rendering the text.
        ///</summary>
        public string FontFamily { get; set; }

        ///<summary>
        ///The size of the font in points to use when displaying the labels.
        ///</summary>
        public string FontSize { get; set; }

        ///<summary>
        ///Gets the style to which the font is set.
        ///</summary>
        public string FontStyle { get; set; }

        ///<summary>
        ///Specifies the weight of the font. Possible values are: normal or bold.
        ///Default is normal.
        ///</summary>
        public string FontWeight { get; set; }

        //
        // Summary:
        //     Gets the decoration, such as underline or strikethrough, drawn on the text.
        public string TextDecoration { get; set; }

        //
        // Summary:
        //     Gets the style which specifies the text alignment of the cell in the range.
        public string TextAlign { get; set; }

        //
        // Summary:
        //     Gets the style which specifies the vertical alignment of the cell in the
        //     range.
        public string VerticalAlign { get; set; }

        //
        // Summary:
        //     Gets an object that contains the color applied to the interior of the range.
        public string Color { get; set; }

        //
        // Summary:
        //     Gets the format of the value in the cell in the range.
        public string Format { get; set; }

        //
        // Summary:
        //     Gets the style which controls how white space and line breaks in the cell are handled.
        public string WhiteSpace { get; set; }

        //
        // Summary:
        //     Gets the border color setting for the cells
        public string BorderLeftColor { get; set; }

        //
        // Summary:
        //     Gets the border style setting for the cells
        public string BorderLeftStyle { get; set; }

        //
        // Summary:
        //     Gets the border width setting for the cells
        public string BorderLeftWidth { get; set; }

        //
        // Summary:
        //     Gets the border color setting for the cells
        public string BorderRightColor { get; set; }

        //
        // Summary:
        //     Gets the border style setting for the cells
        public string BorderRightStyle { get; set; }

        //
        // Summary:
        //     Gets the border width setting for the cells
        public string BorderRightWidth { get; set; }

        //
        // Summary:
        //     Gets the border color setting for the cells
        public string BorderTopColor { get; set; }

        //
        // Summary:
        //     Gets the border style setting for the cells
        public string BorderTopStyle { get; set; }

        //
        // Summary:
        //     Gets the border width setting for the cells
        public string BorderTopWidth { get; set; }

        //
        // Summary:
        //     Gets the border color setting for the cells
        public string BorderBottomColor { get; set; }

        /// <summary>
        /// Gets the border style setting for the cells.
        /// </summary>
        public string BorderBottomStyle { get; set; }

        //
        // Summary:
        //     Gets the border width setting for the cells
        public string BorderBottomWidth { get; set; }
    }
}
