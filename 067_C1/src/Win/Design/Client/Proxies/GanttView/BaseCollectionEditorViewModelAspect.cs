/*
 * Fetches a view model object for a collection editor over the proxy's client connection:
 * GetViewModel sends a request built from a caller-supplied instance and unwraps the response. A
 * nested factory creates the aspect for any object proxy.
 */
#region Usings

using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

using C1.Win.Design.Protocol.Endpoints.GanttView;

#endregion

namespace C1.Win.Design.Client.Proxies.GanttView
{
    internal class BaseCollectionEditorViewModelAspect : ProxyAspect<ObjectProxy>
    {
        #region Constructors

        public BaseCollectionEditorViewModelAspect(ObjectProxy proxy)
            : base(proxy)
        {
        }

        #endregion

        #region Proxy requests

        /// <summary>
        /// Retrieves BaseCollectionEditorViewModel for the specified object.
        /// </summary>
        /// <param name="instance">Value of the Instance property.</param>
        /// <returns>BaseCollectionEditorViewModel received as response.</returns>
        internal BaseCollectionEditorViewModel GetViewModel(object instance)
        {
            // The request is built from the instance argument rather than from Proxy, so the value
            // passed in decides what is looked up. The generic argument fixes the response type,
            // and only its ViewModel property is returned while the rest of the response is
            // dropped.
            return Proxy.Client.SendRequest<BaseCollectionEditorViewModelResponse>(new BaseCollectionEditorViewModelRequest(instance)).ViewModel;
        }

        #endregion

        #region Factory

        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ObjectProxy>.Factory<BaseCollectionEditorViewModelAspect>
        {
            #region Methods

            protected override BaseCollectionEditorViewModelAspect CreateProxyAspect(ObjectProxy proxy)
            {
                return new BaseCollectionEditorViewModelAspect(proxy);
            }

            /// <summary>
            /// Returning true makes the factory accept every object proxy offered to it.
            /// </summary>
            protected override bool SupportsProxy(ObjectProxy proxy)
            {
                return true;
            }

            #endregion
        }

        #endregion
    }
}
