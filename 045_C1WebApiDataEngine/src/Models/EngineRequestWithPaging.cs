using System;

namespace C1.Web.Api.DataEngine.Models
{
    /// <summary>
    /// Class for engine request with paging
    /// </summary>
    public class EngineRequestWithPaging : EngineRequest
    {
        /// <summary>
        /// Gets and sets number of records to skip after data source returns items.
        /// The value should be a positive integer equal to zero or greater than zero.
        /// It default value is 0.
        /// </summary>
        public int Skip
        {
            get { return _skip; }
            // Negative values become 0.
            set { this._skip = Math.Max(0, value); }
        }

        /// <summary>
        /// Gets and sets number of data records to return from the resulting dataset.
        /// The value should be a positive integer equal to -1 or greater than zero.
        /// Setting the value to -1 or not setting it will get all the available records from the resulting dataset.
        /// </summary>
        public int Top
        {
            get { return this._top; }
            // Anything below -1 becomes -1, which means all records.
            set { this._top = Math.Max(-1, value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EngineRequestWithPaging"/> class.
        /// </summary>
        public EngineRequestWithPaging() { this._top = -1; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EngineRequestWithPaging"/> class.
        /// </summary>
        /// <param name="er"><see cref="EngineRequest"/> Engine Request instance.</param>
        public EngineRequestWithPaging(EngineRequest er)
            : this()
        {
            // Only the view is copied over; command, key and field name are not.
            this.View = er.View;
        }

        private int _top;
        private int _skip;
    }
}
