using C1.JsonNet;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the result of an edited item.
    /// </summary>
    public class CollectionViewItemResult<T>:OperationResult
    {
        /// <summary>
        /// Never called. Data holds the item after the edit, serialized in PascalCase.
        /// </summary>
        void Initialize()
        {

        }

        /// <summary>
        /// Gets or sets the newly edited item.
        /// </summary>
        [JsonConverter(typeof(PascalCaseJsonConverter))]
        public T Data { get; set; }
        
    }
}
