using System.Web;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Defines a section style for the banded row of the table.
    /// </summary>
    public class BandedTableSectionStyle : TableSectionStyle
    {
        /// <summary>
        /// Empty and never called; the constructor does not invoke it.
        /// </summary>
        void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the percent width of the banded rows. Default value is null, that means the banded rows cover the whole width of the table.
        /// </summary>
        [C1Ignore]
        public float? Size { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BandedTableSectionStyle"/> class.
        /// </summary>
        public BandedTableSectionStyle():base()
        {
        }
    }
}
