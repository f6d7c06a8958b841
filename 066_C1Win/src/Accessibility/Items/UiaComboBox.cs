using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility;

namespace C1.Win.Accessibility.Items {
    /// <summary>
    /// Represents Accessibility information for a combo box.
    /// </summary>
    public class UiaComboBox : UiaItem, IValueProvider, IExpandCollapseProvider {
        #region Fields (2) 

        /// <summary>
        /// Required, since ExpandCollapse is always offered; the value provider is optional.
        /// </summary>
        private IUiaExpandCollapseProvider expandCollapseItem;
        private IUiaValueProvider valueItem;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaComboBox" />class.
        /// </summary>
        /// <param name="sourceItem">The item implementing the ISupportUia interface that represents the combo box.</param>
        /// <param name="expandCollapseItem">ExpandCollapse interface.</param>
        /// <param name="valueItem">Value interface.</param>
        /// <param name="uiaParent"><see cref="UiaItem" /> that is the Accessibility parent of the UiaComboBox.</param>
        public UiaComboBox(ISupportUia sourceItem, IUiaExpandCollapseProvider expandCollapseItem, ISupportUiaContainer sourceContainer, UiaItem uiaParent = null, IUiaValueProvider valueItem = null, string uiaName = null, System.Windows.Forms.Control rootControl = null, System.Windows.Forms.Control itemControl = null, object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache) {
            this.expandCollapseItem = expandCollapseItem;
            this.valueItem = valueItem;
        }

        #endregion Constructors 

        #region Protected Properties (1) 

        /// <summary>
        /// Gets the UiaComboBox Accessibility control identifier.
        /// </summary>
        protected override int UiaControlType {
            get { return ControlType.ComboBox.Id; }
        }

        #endregion Protected Properties 

        #region Public Methods (8) 

        /// <summary>
        /// Returns UiaProvider interface based on passed patternId parameter.
        /// </summary>
        /// <param name="patternId">Required interface type.</param>
        /// <returns>Returns requested interface or null if interface is not supported.</returns>
        public override object GetPatternProvider(int patternId) {
            // ExpandCollapse is offered unconditionally, unlike Value.
            if (patternId == ExpandCollapsePattern.Pattern.Id) {
                return this;
            }
            // Value is offered only when a value provider was given.
            if (this.valueItem != null && patternId == ValuePattern.Pattern.Id) {
                return this;
            }
            return null;
        }

        #endregion Public Methods 

        #region Properties (8) 

        public System.Windows.Automation.ExpandCollapseState ExpandCollapseState {
            get { return this.expandCollapseItem.ExpandCollapseState; }
        }

        public void Expand() {
            // ExpandExt does nothing and raises no event unless the current state is Collapsed.
            this.expandCollapseItem.ExpandExt(this);
        }

        public void Collapse() {
            // CollapseExt skips both the call and the event when already collapsed.
            this.expandCollapseItem.CollapseExt(this);
        }

        public string Value {
            // Null when no value provider was given.
            get { return this.valueItem?.Value; }
        }

        public bool IsReadOnly {
            // Without a value provider the combo box reports itself as not read-only.
            get { return this.valueItem != null && this.valueItem.IsReadOnly; }
        }

        public void SetValue(string value) {
            // Ignored without a value provider, and no value-changed event is raised here, unlike
            // UiaEdit.SetValue.
            this.valueItem?.SetValue(value);
        }

        #endregion Properties 
    }
}
