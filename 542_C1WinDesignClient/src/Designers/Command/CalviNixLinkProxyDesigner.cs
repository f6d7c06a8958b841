/*
 * After base initialization, fetches the CalviNixLinkAspect from the component's proxy and exposes
 * it through CommandLinkAspect for other designer code.
 */
using System.ComponentModel;
using C1.Win.Design.Client.Designers.Generic;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Designers.Command
{
    internal class CalviNixLinkProxyDesigner : C1ComponentProxyDesigner
    {
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            // Without that aspect, Initialize returns early and CommandLinkAspect stays null.
            if (!this.Proxy.TryGetAspect(out CalviNixLinkAspect? commandLink))
                return;

            this.CommandLinkAspect = commandLink;
        }

        public CalviNixLinkAspect CommandLinkAspect { get; private set; } = default!;
    }
}
