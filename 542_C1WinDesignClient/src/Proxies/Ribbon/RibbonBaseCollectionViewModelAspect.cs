/*
 * Fetches the collection editor view model for a given instance, using the proxy only for its
 * client connection.
 */
using C1.Win.Design.Protocol.Endpoints.Ribbon;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Proxies.Ribbon
{
    internal class RibbonBaseCollectionViewModelAspect : ProxyAspect<ObjectProxy>
    {
        public RibbonBaseCollectionViewModelAspect(ObjectProxy proxy) : base(proxy) { }

        internal CollectionEditorViewModelResponse GetViewModel(object instance)
        {
            // The request carries the instance argument, not this aspect's proxy, and the raw
            // response is returned unchanged.
            return Proxy.Client.SendRequest<CollectionEditorViewModelResponse>(
                new CollectionEditorViewModelRequest(instance)
            );
        }

        [ExportProxyAspectFactory]
        private class Factory : Factory<RibbonBaseCollectionViewModelAspect>
        {
            protected override RibbonBaseCollectionViewModelAspect CreateProxyAspect(ObjectProxy proxy)
            {
                return new RibbonBaseCollectionViewModelAspect(proxy);
            }
            protected override bool SupportsProxy(ObjectProxy proxy)
            {
                // Accepts every object proxy, so any ObjectProxy can supply this aspect.
                return true;
            }
        }
    }
}
