using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using System.Runtime.Versioning;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Menu element. It overrides only the control type.
    /// </summary>
    public class UiaMenu : UiaItem
    {
        protected override int UiaControlType => ControlType.Menu.Id;

        public UiaMenu(ISupportUia sourceItem, ISupportUiaContainer sourceContainer, UiaItem uiaParent = null, Control rootControl = null, string uiaName = null, Control itemControl = null, object objectToCache = null)
            : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
        }
    }
}
