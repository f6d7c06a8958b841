/*
 * Empty designer class; all behavior comes from C1ComponentProxyDesigner.
 */
using C1.Win.Design.Client.Designers.Generic;

namespace C1.Win.Design.Client.Designers.Command
{
    internal class CalviNixHolderProxyDesigner : C1ComponentProxyDesigner
    {
    }
}
