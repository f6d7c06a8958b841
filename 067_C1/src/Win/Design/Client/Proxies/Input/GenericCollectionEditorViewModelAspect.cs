/*
 * Client-side aspect that fetches a generic collection editor view model from the server.
 * GetViewModel puts the given instance in a request, sends it through this proxy's client and
 * returns the ViewModel field of the response. The factory accepts any object proxy.
 */
using C1.Win.Design.Protocol.Endpoints.Input;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using C1.Win.Design.Client.Proxies;

namespace C1.Win.Design.Client.Proxies.Input
{
    #region GenericCollectionEditorViewModelAspect class

    /// <summary>
    /// Aspect that requests the GenericCollectionEditorViewModel for an object proxy.
    /// </summary>
    internal class GenericCollectionEditorViewModelAspect : ProxyAspect<ObjectProxy>
    {
        public GenericCollectionEditorViewModelAspect(ObjectProxy proxy)
            : base(proxy)
        {
        }

        /// <summary>
        /// The request carries the instance passed in, not this.Proxy; the proxy only provides the
        /// client that sends it.
        /// </summary>
        internal GenericCollectionEditorViewModel GetViewModel(object instance)
        {
            var request = new GenericCollectionEditorViewModelRequest(instance);
            return this.Proxy.Client.SendRequest<GenericCollectionEditorViewModelResponse>(request).ViewModel;
        }

        /// <summary>
        /// Because SupportsProxy returns true, the factory accepts any object proxy.
        /// </summary>
        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ObjectProxy>.Factory<GenericCollectionEditorViewModelAspect>
        {
            protected override GenericCollectionEditorViewModelAspect CreateProxyAspect(ObjectProxy proxy)
            {
                return new GenericCollectionEditorViewModelAspect(proxy);
            }

            protected override bool SupportsProxy(ObjectProxy proxy)
            {
                return true;
            }
        }
    }
    #endregion
}
