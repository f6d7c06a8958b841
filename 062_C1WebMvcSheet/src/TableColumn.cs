using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// The TableColumn
    /// </summary>
    public class TableColumn
    {
        /// <summary>
        /// Empty; all properties default to null.
        /// </summary>
        void Initialize()
        {
        }

        /// <summary>
        /// A string that contains the name of the specified column.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// A string that contains the label to show in total row.
        /// </summary>
        public string TotalRowLabel { get; set; }

        /// <summary>
        /// A string that contains the function to calculate the total value of each column.
        /// </summary>
        public string TotalRowFunction { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TableColumn"/> class.
        /// </summary>
        public TableColumn()
	    {   
            this.Initialize();
	    }
    }
}
