using System.Collections.Generic;
using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a response from the server for CollectionView AJAX requests.
    /// </summary>
    /// <typeparam name="T">Specifies the type of items returned from the server.</typeparam>
    public class CollectionViewResponse<T>:OperationResult
    {
        void Initialize()
        {
            // Never called, so this assignment has no effect; ColumnData is null unless set.
            ColumnData = null;
        }
        /// <summary>
        /// Gets or sets the array of items returned from the server.
        /// </summary>
        [JsonConverter(typeof(PascalCaseJsonConverter))]
        public IEnumerable<T> Items { get; set; }
        /// <summary>
        /// Gets or sets index of page.
        /// </summary>
        public int PageIndex { get; set; }
        /// <summary>
        /// Gets or sets number of total items.
        /// </summary>
        public int TotalItemCount { get; set; }
        /// <summary>
        /// Gets or sets the results of operated items.
        /// </summary>
        public IEnumerable<CollectionViewItemResult<T>> OperatedItemResults { get; set; }
        /// <summary>
        /// Gets or sets number of skip items.
        /// </summary>
        public int Skip { get; set; }
        /// <summary>
        /// Gets the column data containing the requested distinct values.
        /// </summary>
        [DefaultValue((string)null)]
        public IList<object> ColumnData { get;set; }
    }
}
