/*
 * Exposes a single call that fetches the display strings for the expression item categories
 * collection editor from the server, for any object proxy.
 */
using C1.Win.Design.Protocol.Endpoints.ExpressionEditor;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client
{
    internal class ExpressionItemCategoriesCollectionAspect :
         ProxyAspect<ObjectProxy>
    {
        public ExpressionItemCategoriesCollectionAspect(ObjectProxy proxy)
        : base(proxy)
        {
        }

        [ExportProxyAspectFactory]
        class Factory : Factory<ExpressionItemCategoriesCollectionAspect>
        {
            protected override ExpressionItemCategoriesCollectionAspect CreateProxyAspect(ObjectProxy proxy)
                => new(proxy);

            protected override bool SupportsProxy(ObjectProxy proxy)
            {
                return true;
            }
        }

        /// <summary>
        /// Sends the shared Empty request, since the request carries no parameters, and returns the
        /// server's response unchanged.
        /// </summary>
        public GetExpressionItemCategoriesCollectionEditorStringsResponse GetCollectionEditorStrings()
            => Proxy.Client.SendRequest<GetExpressionItemCategoriesCollectionEditorStringsResponse>(GetExpressionItemCategoriesCollectionEditorStringsRequest.Empty);
    }
}
