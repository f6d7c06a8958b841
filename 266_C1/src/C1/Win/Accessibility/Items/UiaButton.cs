using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Represents the Button control in Microsoft UI Automation.
    /// </summary>
    public class UiaButton : UiaItem, IInvokeProvider
    {
        /// <summary>
        /// The UI Automation identifier that represents the type of control for an Automation element.
        /// </summary>
        protected override int UiaControlType => ControlType.Button.Id;

        /// <summary>
        /// Supplies both the invoke action and the accelerator key reported by GetPropertyValue.
        /// </summary>
        private IUiaButton _invokeItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaButton"/> class.
        /// </summary>
        public UiaButton(ISupportUia sourceItem, IUiaButton invokeItem, UiaItem uiaParent = null, string uiaName = null,
            Control rootControl = null, Control itemControl = null, object objectToCache = null, ISupportUiaContainer sourceContainer = null)
            : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            this._invokeItem = invokeItem;
        }

        /// <summary>
        /// Gets a control pattern that is supported by the automation element or helper provider.
        /// </summary>
        public override object GetPatternProvider(int patternId)
        {
            // Only the Invoke pattern is exposed; base patterns are not consulted, and the base
            // returns none anyway.
            if ((patternId == InvokePatternIdentifiers.Pattern.Id))
                return this;

            return null;
        }

        /// <summary>
        /// Gets property values supported by the automation element or helper provider.
        /// </summary>
        public override object GetPropertyValue(int propertyId)
        {
            // Accelerator keys are answered here; every other property falls through to the base.
            if (propertyId == AutomationElementIdentifiers.AcceleratorKeyProperty.Id)
                return _invokeItem.AcceleratorKey;

            return base.GetPropertyValue(propertyId);
        }

        #region Invoke Pattern
        /// <summary>
        /// Invoke pattern
        /// </summary>
        public void Invoke()
        {
            // Goes through InvokeExt so the Invoked event is raised after the action.
            _invokeItem.InvokeExt(this);
        }
        #endregion
    }
}
