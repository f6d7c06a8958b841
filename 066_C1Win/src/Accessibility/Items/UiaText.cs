using System.Windows.Automation;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Exposes a text for accessibility clients.
    /// </summary>
    public class UiaText : UiaItem
    {
        /// <inheritdoc cref="UiaItem.UiaControlType"/>
        protected override int UiaControlType => ControlType.Text.Id;

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaText"/> class.
        /// </summary>
        /// <param name="sourceItem">The <see cref="ISupportUia"/> item the uia element provider represents.</param>
        /// <param name="uiaParent">Parent of uia element provider that represents sourceItem.</param>
        /// <param name="rootControl">Root control</param>
        /// <param name="uiaName">UIAutomation name</param>
        /// <param name="itemControl">Hosting control</param>
        /// <param name="objectToCache">Object used for obtaining specific accessibility properties.</param>
        /// <param name="sourceContainer">The <see cref="ISupportUiaContainer"/> item that contains the uia element provider.</param>
        public UiaText(ISupportUia sourceItem, UiaItem uiaParent = null, Control rootControl = null, string uiaName = null, Control itemControl = null, object objectToCache = null, ISupportUiaContainer sourceContainer = null) :
            base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
        }

        /// <inheritdoc cref="UiaItem.GetPropertyValue(int)"/>
        public override object GetPropertyValue(int propertyId)
        {
            // A text element never takes keyboard focus, so this answer overrides whatever the
            // base would give.
            if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
            {
                return false;
            }

            // All other properties keep their base behaviour.
            return base.GetPropertyValue(propertyId);
        }
    }
}
