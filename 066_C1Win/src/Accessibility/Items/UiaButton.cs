using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

namespace C1.Win.Accessibility.Items {
    /// <summary>
    /// Represents Accessibility information for a button.
    /// </summary>
    public class UiaButton : UiaItem, IInvokeProvider {

        #region Fields (1) 

        /// <summary>
        /// Supplies both the invoke action and the accelerator key reported by GetPropertyValue.
        /// </summary>
        private IUiaButton invokeItemImpl;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaButton" /> class.
        /// </summary>
        /// <param name="sourceItem">The item implementing the ISupportUia interface that represents the button.</param>
        /// <param name="invokeItem">Invoke Accessibility information.</param>
        /// <param name="uiaParent"><see cref="UiaItem" /> that is the Accessibility parent of the UiaButton.</param>
        public UiaButton(ISupportUia sourceItem, IUiaButton invokeItem, UiaItem uiaParent = null, string uiaName = null, System.Windows.Forms.Control rootControl = null, System.Windows.Forms.Control itemControl = null, object objectToCache = null, ISupportUiaContainer sourceContainer = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache) {
            // Stored as given; Invoke and the accelerator-key lookup both dereference it, so it
            // must not be null.
            this.invokeItemImpl = invokeItem;
        }

        #endregion Constructors 

        #region Protected Properties (1) 

        /// <summary>
        /// Gets Accessibility information ControlType.
        /// </summary>
        protected override int UiaControlType {
            // Reported as the control type so tools treat the item as a button.
            get { return ControlType.Button.Id; }
        }

        #endregion Protected Properties 

        #region Public Methods (2) 

        /// <summary>
        /// Gets an object that supports the specified control pattern of the UiaButton.
        /// </summary>
        /// <param name="patternId">Specifies the control pattern.</param>
        /// <returns>Object that supports the specified control pattern. The object is null if the control does not support the pattern.</returns>
        public override object GetPatternProvider(int patternId) { return patternId == InvokePattern.Pattern.Id ? this : null; }

        /// <summary>
        /// Adds the accelerator key from the invoke implementation; every other property falls back
        /// to the base item.
        /// </summary>
        public override object GetPropertyValue(int propertyId) {
            if (propertyId == AutomationElementIdentifiers.AcceleratorKeyProperty.Id) {
                return this.invokeItemImpl.AcceleratorKey;
            }
            return base.GetPropertyValue(propertyId);
        }

        /// <summary>
        /// Sends a request to activate the UiaButton that initiates its action.
        /// </summary>
        public void Invoke() {
            // Goes through InvokeExt so the Invoked event is raised after the action has run.
            this.invokeItemImpl.InvokeExt(this);
        }

        #endregion Public Methods 
    }
}
