/*
 * Exposes a C1Label to UI Automation as a Text element with no control patterns, taking name,
 * bounds, enabled and focus handling from UiaControl.
 */
using System.Windows.Automation.Provider;
using System.Windows.Automation;
using C1.Win.Accessibility;
using System.Windows.Forms;

namespace C1.Win.GaldaZo.UIAutomation
{
    internal class LabelProvider : UiaControl
    {
        internal LabelProvider(C1Label ctrl)
            : base(ctrl)
        {
        }

        #region ** IRawElementProviderFragment
        public override object GetPatternProvider(int patternId)
        {
            return null;
        }

        public override object GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            {
                return ControlType.Text.Id;
            }
            return base.GetPropertyValue(propertyId);
        }
        #endregion

        /// <summary>
        /// Always reports no text selection support. Since GetPatternProvider returns null for
        /// every id, no pattern exposes this value.
        /// </summary>
        public SupportedTextSelection SupportedSelection
        {
            get
            {
                return SupportedTextSelection.None;
            }
        }
    }
}
