/*
 * Presents a divider to UI Automation as a Separator control that offers no patterns of its own;
 * all construction arguments go straight to the base item.
 */
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    public class UiaSeparator : UiaItem
    {
        /// <summary>
        /// The only behaviour this class adds is the Separator control type id.
        /// </summary>
        protected override int UiaControlType
        {
            get
            {
                return ControlType.Separator.Id;
            }
        }

        public UiaSeparator(ISupportUia sourceItem,
                            UiaItem uiaParent = null,
                            Control rootControl = null,
                            ISupportUiaContainer sourceContainer = null,
                            string uiaName = null,
                            Control itemControl = null,
                            object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
        }
    }
}
