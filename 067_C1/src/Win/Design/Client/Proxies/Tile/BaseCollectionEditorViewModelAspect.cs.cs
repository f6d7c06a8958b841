/*
 * Lets client code fetch a tile collection editor's view model from the server, using a request
 * and response pair sent over the proxy's client connection.
 */
using C1.Win.Design.Protocol.Endpoints.Tile;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Proxies.Tile
{
    internal class BaseCollectionEditorViewModelAspect : ProxyAspect<ObjectProxy>
    {
        public BaseCollectionEditorViewModelAspect(ObjectProxy proxy) : base(proxy)
        {
        }

        /// <summary>
        /// The request carries the instance argument rather than this aspect's proxy, so the proxy
        /// only supplies the connection.
        /// </summary>
        internal BaseCollectionEditorViewModel GetViewModel(object instance)
        {
            return Proxy.Client.SendRequest<BaseCollectionEditorViewModelResponse>(new BaseCollectionEditorViewModelRequest(instance)).ViewModel;
        }


        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ObjectProxy>.Factory<BaseCollectionEditorViewModelAspect>
        {
            protected override BaseCollectionEditorViewModelAspect CreateProxyAspect(ObjectProxy proxy)
            {
                return new BaseCollectionEditorViewModelAspect(proxy);
            }

            protected override bool SupportsProxy(ObjectProxy proxy)
            {
                // Attached to every object proxy without a type check.
                return true;
            }
        }
    }
}
