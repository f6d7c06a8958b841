/*
 * Presents static text to UI Automation as a Text control that is never reported as
 * keyboard-focusable; every other property query goes to the base item.
 */
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    public class UiaText : UiaItem
    {
        protected override int UiaControlType
        {
            get
            {
                return ControlType.Text.Id;
            }
        }

        public UiaText(ISupportUia sourceItem,
                       UiaItem uiaParent = null,
                       Control rootControl = null,
                       string uiaName = null,
                       Control itemControl = null,
                       object objectToCache = null,
                       ISupportUiaContainer sourceContainer = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
        }

        public override object GetPropertyValue(int propertyId)
        {
            // Only this one property is overridden, and every other id goes to the base class
            // unchanged.
            if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
            {
                return false;
            }
            return base.GetPropertyValue(propertyId);
        }
    }
}
