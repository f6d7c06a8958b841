/*
 * Lets client code fetch a set of collection editor strings through an object proxy's client: one
 * method sends a shared empty request and hands back the typed response whole. The nested factory
 * builds this aspect for any object proxy, as its support check returns true.
 */
#region Usings


using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

using C1.Win.Design.Protocol.Endpoints.ExpressionEditor;

#endregion

namespace C1.Win.Design.Client.Proxies.ExpressionEditor
{
    internal class ExpressionItemCategoriesCollectionAspect : ProxyAspect<ObjectProxy>
    {
        #region Constructors

        public ExpressionItemCategoriesCollectionAspect(ObjectProxy proxy)
            : base(proxy)
        {
        }

        #endregion

        #region Proxy requests

        public GetExpressionItemCategoriesCollectionEditorStringsResponse GetCollectionEditorStrings()
        {
            // The shared Empty request is not built from this proxy, so nothing in it names the
            // object this aspect is attached to; the proxy supplies only the client connection,
            // and the whole response is returned unchanged.
            return Proxy.Client.SendRequest(GetExpressionItemCategoriesCollectionEditorStringsRequest.Empty);
        }

        #endregion

        #region Factory

        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ObjectProxy>.Factory<ExpressionItemCategoriesCollectionAspect>
        {
            #region Methods

            protected override ExpressionItemCategoriesCollectionAspect CreateProxyAspect(ObjectProxy proxy)
            {
                return new ExpressionItemCategoriesCollectionAspect(proxy);
            }

            protected override bool SupportsProxy(ObjectProxy proxy)
            {
                return true;
            }

            #endregion
        }

        #endregion
    }
}
