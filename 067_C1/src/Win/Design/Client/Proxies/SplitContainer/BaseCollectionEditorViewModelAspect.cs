/*
 * Client-side aspect that fetches a base collection editor view model from the server.
 * GetViewModel puts the given instance in a request, sends it through this proxy's client and
 * returns the ViewModel field of the response. The factory accepts any object proxy.
 */
using C1.Win.Design.Client.Proxies;
using C1.Win.Design.Protocol.Endpoints.SplitContainer;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Proxies.SplitContainer
{
    #region BaseCollectionEditorViewModelAspect class

    /// <summary>
    /// Aspect that requests the BaseCollectionEditorViewModel for an object proxy.
    /// </summary>
    internal class BaseCollectionEditorViewModelAspect : ProxyAspect<ObjectProxy>
    {
        public BaseCollectionEditorViewModelAspect(ObjectProxy proxy)
            : base(proxy)
        {
        }

        /// <summary>
        /// The request carries the instance passed in, not this.Proxy; the proxy only provides the
        /// client that sends it.
        /// </summary>
        internal BaseCollectionEditorViewModel GetViewModel(object instance)
        {
            var request = new BaseCollectionEditorViewModelRequest(instance);
            return this.Proxy.Client.SendRequest<BaseCollectionEditorViewModelResponse>(request).ViewModel;
        }

        /// <summary>
        /// Because SupportsProxy returns true, the factory accepts any object proxy.
        /// </summary>
        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ObjectProxy>.Factory<BaseCollectionEditorViewModelAspect>
        {
            protected override BaseCollectionEditorViewModelAspect CreateProxyAspect(ObjectProxy proxy)
            {
                return new BaseCollectionEditorViewModelAspect(proxy);
            }

            protected override bool SupportsProxy(ObjectProxy proxy)
            {
                return true;
            }
        }
    }
    #endregion
}
