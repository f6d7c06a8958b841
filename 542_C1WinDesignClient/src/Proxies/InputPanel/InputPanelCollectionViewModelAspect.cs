/*
 * Declares an object-proxy aspect with no members of its own. Callers can fetch it from a proxy to
 * reach the inherited Proxy and Client.
 */
using C1.Win.Design.Protocol.Endpoints.Common;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.Types;

namespace C1.Win.Design.Client.Proxies.InputPanel
{
    internal class InputPanelCollectionViewModelAspect : ProxyAspect<ObjectProxy>
    {
        public InputPanelCollectionViewModelAspect(ObjectProxy proxy) : base(proxy)
        {
        }


        [ExportProxyAspectFactory]
        private class Factory : Factory<InputPanelCollectionViewModelAspect>
        {
            protected override InputPanelCollectionViewModelAspect CreateProxyAspect(ObjectProxy proxy)
            {
                return new InputPanelCollectionViewModelAspect(proxy);
            }
            protected override bool SupportsProxy(ObjectProxy proxy)
            {
                // Accepts every ObjectProxy, so no type filter limits which objects get this
                // aspect.
                return true;
            }
        }
    }
}
