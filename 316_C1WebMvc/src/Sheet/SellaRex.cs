using System.Web;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Define a cell style. 
    /// </summary>
    public class SellaRex
    {
        /// <summary>
        /// Every style value is a raw string passed through as it stands; nothing here validates
        /// the CSS values.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets a css class name.
        /// </summary>
        [C1Ignore]
        public string ClassName { get; set; }

        /// <summary>
        /// Gets or sets the font family of cells.
        /// </summary>
        [C1Ignore]
        public string FontFamily { get; set; }

        /// <summary>
        /// Gets or sets the font size of cells.
        /// </summary>
        [C1Ignore]
        public string FontSize { get; set; }

        /// <summary>
        /// Gets or sets the font style of cells.
        /// </summary>
        [C1Ignore]
        public string FontStyle { get; set; }

        /// <summary>
        /// Gets or sets the font weight of cells.
        /// </summary>
        [C1Ignore]
        public string FontWeight { get; set; }

        /// <summary>
        /// Gets or sets the text decoration of cells.
        /// </summary>
        [C1Ignore]
        public string TextDecoration { get; set; }

        /// <summary>
        /// Gets or sets the horizontal alignment of cells.
        /// </summary>
        [C1Ignore]
        public string TextAlign { get; set; }

        /// <summary>
        /// Gets or sets the vertical alignment of cells.
        /// </summary>
        [C1Ignore]
        public string VerticalAlign { get; set; }

        /// <summary>
        /// Gets or sets the font color of cells.
        /// </summary>
        [C1Ignore]
        public string Color { get; set; }

        /// <summary>
        /// Gets or sets the format of cell item.
        /// </summary>
        [C1Ignore]
        public string Format { get; set; }

        /// <summary>
        /// Gets or sets the white space of cells.
        /// </summary>
        [C1Ignore]
        public string WhiteSpace { get; set; }

        /// <summary>
        /// Gets or sets the border left color of all the cells when the left border width is changed.
        /// </summary>
        [C1Ignore]
        public string BorderLeftColor { get; set; }

        /// <summary>
        /// Gets or sets the border left style of all the cells when the left border color and width are specified.
        /// </summary>
        [C1Ignore]
        public string BorderLeftStyle { get; set; }

        /// <summary>
        /// Gets or sets the border left width of all the cells when the left border color is changed.
        /// </summary>
        [C1Ignore]
        public string BorderLeftWidth { get; set; }

        /// <summary>
        /// Gets or sets the border right color of all the cells when the right border width is changed.
        /// </summary>
        [C1Ignore]
        public string BorderRightColor { get; set; }

        /// <summary>
        /// Gets or sets the border right style of all the cells when the right border color and width are specified.
        /// </summary>
        [C1Ignore]
        public string BorderRightStyle { get; set; }

        /// <summary>
        /// Gets or sets the border right width of all the cells when the right border color is changed.
        /// </summary>
        [C1Ignore]
        public string BorderRightWidth { get; set; }

        /// <summary>
        /// Gets or sets the border top color of all the cells when the top border width is changed.
        /// </summary>
        [C1Ignore]
        public string BorderTopColor { get; set; }

        /// <summary>
        /// Gets or sets the border top style of all the cells when the top border color and width are specified.
        /// </summary>
        [C1Ignore]
        public string BorderTopStyle { get; set; }

        /// <summary>
        /// Gets or sets the border top width of all the cells when the top border color is changed.
        /// </summary>
        [C1Ignore]
        public string BorderTopWidth { get; set; }

        /// <summary>
        /// Gets or sets the border bottom color of all the cells when the bottom border width is changed.
        /// </summary>
        [C1Ignore]
        public string BorderBottomColor { get; set; }

        /// <summary>
        /// Gets or sets the border bottom style of all the cells when the bottom border color and width are specified.
        /// </summary>
        [C1Ignore]
        public string BorderBottomStyle { get; set; }

        /// <summary>
        /// Gets or sets the border bottom width of all the cells when the bottom border color is changed.
        /// </summary>
        [C1Ignore]
        public string BorderBottomWidth { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SellaRex"/> class.
        /// </summary>
        public SellaRex() : base()
        {
        }
    }
}
