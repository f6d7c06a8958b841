/*
 * Empty designer class; every behavior comes unchanged from C1ComponentProxyDesigner.
 */
using C1.Win.Design.Client.Designers.Generic;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Designers.Command
{
    internal class C1ContextMenuProxyDesigner : C1ComponentProxyDesigner
    {
    }
}
