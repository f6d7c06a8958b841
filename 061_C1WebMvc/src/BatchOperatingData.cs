using System.Collections.Generic;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the items created, updated and deleted in a batch editing request.
    /// </summary>
    /// <typeparam name="T">Specifies the type of the items.</typeparam>
    public class BatchOperatingData<T>
    {
        /// <summary>
        /// Never called. All three lists stay null when the request omits them, so callers must
        /// check for null.
        /// </summary>
        void Initialize()
        {

        }

        /// <summary>
        /// Gets or sets the list of created items.
        /// </summary>
        [JsonConverter(typeof(PascalCaseJsonConverter))]
        public IList<T> ItemsCreated { get; set; }

        /// <summary>
        /// Gets or sets the list of updated items.
        /// </summary>
        [JsonConverter(typeof(PascalCaseJsonConverter))]
        public IList<T> ItemsUpdated { get; set; }

        /// <summary>
        /// Gets or sets the list of deleted items.
        /// </summary>
        [JsonConverter(typeof(PascalCaseJsonConverter))]
        public IList<T> ItemsDeleted { get; set; }
    }
}
