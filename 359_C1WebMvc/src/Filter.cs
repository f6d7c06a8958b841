using C1.Web.Mvc.Grid;
using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Extends the <see cref="ColumnFilter"/> object.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Obsolete("It is obsoleted now. Please use ColumnFilter instead. ")]
    public class Filter : ColumnFilter
    {
        /// <summary>
        /// Gets this filter as a <see cref="ColumnFilter"/>.
        /// </summary>
        [C1Ignore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Obsolete("It extends ColumnFilter now. Use this instead.")]
        public ColumnFilter ColumnFilter
        {
            // Returns this same instance, not a copy, so changes to either are changes to both.
            get { return _GetColumnFilter(); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Filter"/> class.
        /// </summary>
        public Filter()
        {
        }

        /// <summary>
        /// The filter already is a ColumnFilter, so this simply returns itself.
        /// </summary>
        private ColumnFilter _GetColumnFilter()
        {
            return this;
        }

        private void Initialize()
        {
        }
    }
}
