using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.JsonNet.Serialization;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Represents BandedTableSectionStyle.
    /// </summary>
    public class BandedTableSectionStyle : TableSectionStyle
    {
        /// <summary>
        /// Empty; a null Size leaves the band dimension unset.
        /// </summary>
        void Initialize()
        {
        }

        /// <summary>
        /// To specify the value of the row height of banded row 
        /// or the column width of banded column in a Table.
        /// </summary>
        public float? Size { get; set; }
    }
}
