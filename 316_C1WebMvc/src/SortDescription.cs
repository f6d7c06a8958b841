using C1.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Specifies how to sort grid rows by a property.
    /// </summary>
    public class SortDescription
    {

        /// <summary>
        /// No constructor calls this method, so Ascending starts as false (descending) and Property
        /// as null until they are set.
        /// </summary>
        void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether the rows should be sorted in ascending order.
        /// </summary>
        public bool Ascending { get; set; }

        /// <summary>
        /// Gets or sets the property the rows are sorted by.
        /// </summary>
        public string Property { get; set; }

    }
}
