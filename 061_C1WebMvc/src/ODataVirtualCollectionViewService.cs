#if MVC5
using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Extends <see cref="CollectionViewService{T}"/> to create client data collection view to consume OData service.
    /// </summary>
    /// <typeparam name="T">The type of item contained in underlying collection view.</typeparam>
    public class ODataVirtualCollectionViewService<T> : BaseODataCollectionViewService<T>
    {
        internal override string ClientClass
        {
            get
            {
                return "ODataVirtualCollectionView";
            }
        }

        internal ODataVirtualCollectionViewService(HtmlHelper helper) : 
            base(helper)
        {
            this.Initialize();
        }

        private void Initialize()
        {

        }
    }
}

#endif
