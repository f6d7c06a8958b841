/*
 * Builds an about action list for a design-time component and its product object.
 */
using System.ComponentModel;
using C1.Util.Design;
using C1.FenleVel;

namespace C1.Win.FenleVel.Design
{
    internal static class DesignerUtil
    {
        internal static C1AboutActionList MakeAboutActionList(IComponent component, object c1product)
        {
            // The format's placeholder receives the product name, giving the body prefix.
            string bodyPrefix = string.Format(Strings.About.AboutFmt, "FenleVel");
            return new C1AboutActionList(component, c1product, bodyPrefix, "");
        }
    }
}
