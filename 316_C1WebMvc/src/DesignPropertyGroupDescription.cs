using C1.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
#if MODEL
using C1.Web.Mvc.Services.Design;
#endif

namespace C1.Web.Mvc
{
    /// <summary>
    /// Specifies a description for grouping data at design time.
    /// </summary>
    public class DesignPropertyGroupDescription : PropertyGroupDescription
    {

        /// <summary>
        /// Gets or sets a value indicating whether the rows is grouped by this object.
        /// </summary>
        public bool Enabled { get; set; }

    }
}
