/*
 * Exposes a source item as a UI Automation group element. It only sets the control type and passes
 * every constructor argument to UiaItem, leaving pattern lookup and child handling to the base.
 */
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using System.Runtime.Versioning;
using C1.Win.Accessibility.Items.BaseInterfaces;

namespace C1.Win.Accessibility.Items
{
    public class UiaGroup : UiaItem
    {
        protected override int UiaControlType => ControlType.Group.Id;

        public UiaGroup(ISupportUia sourceItem, ISupportUiaContainer sourceContainer, UiaItem uiaParent = null, Control rootControl = null, string uiaName = null, Control itemControl = null, object objectToCache = null)
            : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
        }
    }
}
