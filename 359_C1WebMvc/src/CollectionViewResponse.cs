using System.CodeDom.Compiler;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Response for CollectionView provides information about items and returns in the JSON format.
    /// </summary>
    [DoNotObfuscate]
    [GeneratedCode(AssemblyInfo.Version, "")]
    public partial class CollectionViewResponse<T> : OperationResult
    {
        #region initialization
        private void Initialize()
        {
            ColumnData = null;
        }
        #endregion initialization
        #region Object Model
        /// <summary>
        /// Gets or sets the collection of items to display in one page.
        /// </summary>
        [JsonConverter(typeof(PascalCaseJsonConverter))]
        public IEnumerable<T> Items { get; set; }

        /// <summary>
        /// Gets or sets the index of the current page.
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// Gets or sets the total number of items.
        /// </summary>
        public int TotalItemCount { get; set; }

        /// <summary>
        /// Gets or sets the operated items result, only used for batchEdit method.
        /// </summary>
        public IEnumerable<CollectionViewItemResult<T>> OperatedItemResults { get; set; }

        /// <summary>
        /// Gets or sets the amount skip for paging, only used for batchEdit method.
        /// </summary>
        public int Skip { get; set; }
        
        /// <summary>
        /// Gets or sets the data of columns for grid.
        /// </summary>
        [DefaultValue(null)]
        public IList<object> ColumnData { get; set; }
        #endregion Object Model

    }
}
