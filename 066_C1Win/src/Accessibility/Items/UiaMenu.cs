/*
 * Exposes a menu container to UI Automation with the Menu control type; it adds no patterns and
 * inherits all other behavior from UiaItem.
 */
using System.Windows.Automation;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Represents a menu item (in C1ComboBox, for example)
    /// </summary>
    public class UiaMenu : UiaItem
    {
        /// <inheritdoc />
        protected override int UiaControlType => ControlType.Menu.Id;

        /// <summary>
        /// Only sourceItem and sourceContainer are required.
        /// </summary>
        public UiaMenu(ISupportUia sourceItem, ISupportUiaContainer sourceContainer, UiaItem uiaParent = null, Control rootControl = null, string uiaName = null, Control itemControl = null, object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
        }
    }
}
