using System.Collections;
using System.Collections.Generic;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// <see cref="CollectionViewEditRequest{T}"/> defines the data model for a CollectionView editing request data.
    /// </summary>
    /// <typeparam name="T">Specifies the type of items in <see cref="CollectionView"/>.</typeparam>
    public class CollectionViewEditRequest<T>:CollectionViewRequest<T>
    {
        /// <summary>
        /// Never called. OperatingItems can be null or empty depending on the request body.
        /// </summary>
        void Initialize()
        {
            
        }

        /// <summary>
        /// Gets or sets the list of operating items.
        /// </summary>
        [JsonConverter(typeof(PascalCaseJsonConverter))]
        public IList<T> OperatingItems { get; set; }
    }
}
