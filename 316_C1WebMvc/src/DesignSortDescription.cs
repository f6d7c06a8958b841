using C1.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Specifies how to sort grid groups at design time.
    /// </summary>
    public class DesignSortDescription : SortDescription
    {

        /// <summary>
        /// Gets or sets a value indicating whether the rows is sorted by this object.
        /// </summary>
        public bool Enabled { get; set; }

    }
}
