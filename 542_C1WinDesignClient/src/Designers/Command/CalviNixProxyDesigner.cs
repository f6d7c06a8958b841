/*
 * Empty designer class; all behavior comes from C1ComponentProxyDesigner.
 */
using C1.Win.Design.Client.Designers.Generic;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Designers.Command
{
    internal class CalviNixProxyDesigner : C1ComponentProxyDesigner
    {
    }
}
