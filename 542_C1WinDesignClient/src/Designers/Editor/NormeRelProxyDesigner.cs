/*
 * Two empty designer classes, both inheriting all behavior from C1ControlProxyDesigner.
 */
using C1.Win.Design.Client.Designers.Generic;

namespace C1.Win.Design.Client.Designers.Editor
{
    internal class NormeRelProxyDesigner : C1ControlProxyDesigner
    {

    }

    internal class NormeRelRibbonProxyDesigner : C1ControlProxyDesigner
    {

    }
}
