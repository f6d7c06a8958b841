using C1.Web.Mvc.Sheet;
using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.JsonNet.Serialization;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// A style applied to part of a Table.
    /// </summary>
    public class TableSectionStyle : SellaRex
    {
        /// <summary>
        /// Empty; all border properties default to null and are then not set.
        /// </summary>
        void Initialize()
        {
        }

        /// <summary>
        /// Gets the color of the interior horizontal borders of the part of a table the style applies to.
        /// </summary>
        public string BorderHorizontalColor { get; set; }

        /// <summary>
        /// Gets the style which specifies the Line style of the interior horizontal border.
        /// </summary>
        public string BorderHorizontalStyle { get; set; }

        /// <summary>
        /// Gets the style which specifies the Line weight of the interior horizontal border.
        /// </summary>
        public string BorderHorizontalWidth { get; set; }

        /// <summary>
        /// Gets the color of the interior vertical borders of the part of a table the style applies to.
        /// </summary>
        public string BorderVerticalColor { get; set; }

        /// <summary>
        /// Gets the style which specifies the Line style of the interior vertical border.
        /// </summary>
        public string BorderVerticalStyle { get; set; }

        /// <summary>
        /// Gets the style which specifies the Line weight of the interior vertical border.
        /// </summary>
        public string BorderVerticalWidth { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TableSectionStyle"/> class.
        /// </summary>
        public TableSectionStyle()
        {
        }
    }
}
