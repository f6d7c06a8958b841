using System;
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility;

namespace C1.Win.Accessibility.Items {
    /// <summary>
    /// Represents Accessibility information for a check box.
    /// </summary>
    public class UiaCheckBox : UiaItem, IToggleProvider {

        #region Fields (1) 

        /// <summary>
        /// Source of both the toggle state and the toggle action; Toggle and ToggleState
        /// dereference it, so it must be set.
        /// </summary>
        private IUiaToggleProvider toggleItemImpl;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaCheckBox" /> class.
        /// </summary>
        /// <param name="sourceItem">The item implementing the ISupportUia interface that represents the check box.</param>
        /// <param name="toggleItem">Toggle Accessibility information.</param>
        /// <param name="uiaParent"><see cref="UiaItem" /> that is the Accessibility parent of the UiaCheckBox.</param>
        public UiaCheckBox(ISupportUia sourceItem, IUiaToggleProvider toggleItem, UiaItem uiaParent = null, System.Windows.Forms.Control rootControl = null, string uiaName = null, System.Windows.Forms.Control itemControl = null, object objectToCache = null, ISupportUiaContainer sourceContainer = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache) {
            this.toggleItemImpl = toggleItem;
        }

        #endregion Constructors 

        #region Protected Properties (1) 

        protected override int UiaControlType {
            // Toggle is the only pattern this item offers; any other pattern id yields null.
            get { return ControlType.CheckBox.Id; }
        }

        #endregion Protected Properties 

        #region Properties (1) 

        public ToggleState ToggleState {
            // Read from the source on every request, never cached here.
            get { return this.toggleItemImpl.ToggleState; }
        }

        #endregion Properties 

        #region Public Methods (2) 

        /// <summary>
        /// Gets an object that supports the specified control pattern of the UiaCheckBox.
        /// </summary>
        /// <param name="patternId">Specifies the control pattern.</param>
        /// <returns>Object that supports the specified control pattern. The object is null if the control does not support the pattern.</returns>
        public override object GetPatternProvider(int patternId) { return patternId == TogglePattern.Pattern.Id ? this : null; }

        /// <summary>
        /// Cycles through the toggle states of the UiaCheckBox.
        /// </summary>
        public void Toggle() {
            // Goes through ToggleExt, so each toggle is followed by a ToggleState property-changed
            // event with the old and new state.
            this.toggleItemImpl.ToggleExt(this);
        }

        #endregion Public Methods 
    }
}
