using System.Linq.Expressions;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides client-side sort and filter capabilities and current record management capabilities to the OData virtual data collection.
    /// </summary>
    [C1TagHelperName("c1-odata-virtual-source")]
    public class ODataVirtualCollectionViewService<T> : BaseODataCollectionViewService<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ODataVirtualCollectionViewService{T}"/> class.
        /// </summary>
        public ODataVirtualCollectionViewService()
        {
            // Nothing is set here, so every option keeps the defaults from
            // BaseODataCollectionViewService, including InferDataTypes being true.
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
