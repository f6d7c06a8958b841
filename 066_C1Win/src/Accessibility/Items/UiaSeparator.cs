/*
 * Exposes a separator to UI Automation with the Separator control type; it offers no patterns and
 * inherits all behavior from UiaItem.
 */
using System.Windows.Automation;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Represents a sepator item
    /// </summary>
    public class UiaSeparator : UiaItem
    {
        /// <inheritdoc />
        protected override int UiaControlType => ControlType.Separator.Id;

        /// <summary>
        /// Only sourceItem is required.
        /// </summary>
        public UiaSeparator(ISupportUia sourceItem, UiaItem uiaParent = null, Control rootControl = null, ISupportUiaContainer sourceContainer = null, string uiaName = null, Control itemControl = null, object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
        }
    }
}
