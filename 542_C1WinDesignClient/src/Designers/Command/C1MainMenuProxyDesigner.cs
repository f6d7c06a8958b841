/*
 * Empty designer class; all behavior comes from C1ParentControlProxyDesigner.
 */
using C1.Win.Design.Client.Designers.Generic;

namespace C1.Win.Design.Client.Designers.Command
{
    internal class C1MainMenuProxyDesigner : C1ParentControlProxyDesigner
    {
    }
}
