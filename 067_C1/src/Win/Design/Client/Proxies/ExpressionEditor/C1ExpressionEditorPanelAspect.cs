/*
 * Gives a control proxy one call, ResetCategories, which sends a reset request built from that
 * proxy. A nested factory creates the aspect for any control proxy it is asked about, since its
 * support check returns true.
 */
#region Usings


using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

using C1.Win.Design.Protocol.Endpoints.ExpressionEditor;

#endregion

namespace C1.Win.Design.Client.Proxies.ExpressionEditor
{
    internal class C1ExpressionEditorPanelAspect : ProxyAspect<ControlProxy>
    {
        #region Constructors

        public C1ExpressionEditorPanelAspect(ControlProxy proxy)
            : base(proxy)
        {
        }

        #endregion

        #region Proxy requests

        public void ResetCategories()
        {
            // The request is built from the proxy itself, which ties it to this control. The
            // return value of SendRequest is discarded, so callers learn nothing of the outcome.
            Proxy.Client.SendRequest(new ResetCategoriesRequest(Proxy));
        }
        #endregion

        #region Factory

        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ControlProxy>.Factory<C1ExpressionEditorPanelAspect>
        {
            #region Methods

            protected override C1ExpressionEditorPanelAspect CreateProxyAspect(ControlProxy proxy)
            {
                return new C1ExpressionEditorPanelAspect(proxy);
            }

            protected override bool SupportsProxy(ControlProxy proxy)
            {
                return true;
            }

            #endregion
        }

        #endregion
    }
}
