/*
 * Asks the far side for two strings about the object behind a proxy: the name of its units, and a
 * caption built from a format and a date. Each method sends one request built from the proxy and
 * returns a single property of the typed response. The nested factory accepts every object proxy.
 */
#region Usings

using System;

using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

using C1.Win.Design.Protocol.Endpoints.GanttView;

#endregion

namespace C1.Win.Design.Client.Proxies.GanttView
{
    internal class ScaleTierAspect : ProxyAspect<ObjectProxy>
    {
        #region Constructors

        public ScaleTierAspect(ObjectProxy proxy)
            : base(proxy)
        {
        }

        #endregion

        #region Proxy requests

        public string GetUnitsName()
        {
            // Only the UnitsName property of the response reaches the caller.
            return Proxy.Client.SendRequest(new GetUnitsNameRequest(Proxy)).UnitsName;
        }

        public string GetCaption(string format, DateTime date)
        {
            // Format and date are passed on as given, so the caption text they yield is produced
            // by the receiving side, not here.
            return Proxy.Client.SendRequest(new GetCaptionRequest(Proxy, format, date)).Caption;
        }

        #endregion

        #region Factory

        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ObjectProxy>.Factory<ScaleTierAspect>
        {
            #region Methods

            protected override ScaleTierAspect CreateProxyAspect(ObjectProxy proxy)
            {
                return new ScaleTierAspect(proxy);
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
