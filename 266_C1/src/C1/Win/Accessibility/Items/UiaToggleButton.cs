using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Implements the <see cref="IToggleProvider"/> interface to give UIAutomation
    /// access to the toggle button's state.
    /// </summary>
    public class UiaToggleButton : UiaItem, IToggleProvider
    {
        /// <summary>
        /// Set once in the constructor and never checked for null, so every toggle member needs a
        /// non-null button passed in.
        /// </summary>
        IUiaToggleButton _uiaToggleButton;

        /// <summary>
        /// Returns the value for Automation ControlType.
        /// </summary>
        protected override int UiaControlType
        {
            // Reported as a plain Button; the toggle behaviour is exposed only through the Toggle
            // pattern below.
            get { return ControlType.Button.Id; }
        }

        #region IToggleProvider members

        ///<summary>
        ///Gets the toggles the state of the control.
        ///</summary>
        ///<returns>
        ///A value of the <see cref="T:System.Windows.Automation.ToggleState"/> that specifies the state of the control.
        ///</returns>
        public ToggleState ToggleState
        {
            get { return _uiaToggleButton.ToggleState; }
        }

        #endregion

        //constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaToggleButton"/> class.
        /// </summary>
        /// <param name="sourceItem">Source item.</param>
        /// <param name="uiaToggleButton">Toggle button that implements the <see cref="IUiaToggleButton"/> interface
        /// that provides access to the toggled state. </param>
        /// <param name="uiaParent">UiaParent.</param>
        /// <param name="uiaName">UiaName.</param>
        /// <param name="rootControl">RootControl.</param>
        /// <param name="itemControl">ItemControl.</param>
        /// <param name="objectToCache">Sets cache for this object.</param>
        /// <param name="sourceContainer">Source container (grid) where the item is located.</param>
        public UiaToggleButton(ISupportUia sourceItem, IUiaToggleButton uiaToggleButton, UiaItem uiaParent = null, string uiaName = null, Control rootControl = null, Control itemControl = null, object objectToCache = null, ISupportUiaContainer sourceContainer = null)
            : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            _uiaToggleButton = uiaToggleButton;
        }

        #region Pattern override

        /// <summary>
        /// Used by Microsoft UI Automation to retrieve a control pattern provider.
        /// </summary>
        /// <param name="patternId">Integer that identifies the pattern to retrieve.</param>
        /// <returns>The UiaToggleButton object itself or null.</returns>
        public override object GetPatternProvider(int patternId)
        {
            // Only the Toggle pattern is answered here; any other pattern returns null instead of
            // falling back to the base class.
            if (patternId == TogglePatternIdentifiers.Pattern.Id)
            {
                return this;
            }

            return null;
        }

        #endregion

        #region property override

        /// <summary>
        /// Used by Microsoft UI Automation to retrieve a property value.
        /// </summary>
        /// <param name="propertyId">Integer that identifies the property to retrieve.</param>
        /// <returns>String Accessible Role or the default from base class.</returns>
        public override object GetPropertyValue(int propertyId)
        {
            // The accelerator key comes from the toggle source; every other property goes to the
            // base class.
            if (propertyId == AutomationElementIdentifiers.AcceleratorKeyProperty.Id)
            {
                return _uiaToggleButton.AcceleratorKey;
            }
            return base.GetPropertyValue(propertyId); //default
        }

        #endregion

        #region IToggleProvider methods

        /// <summary>
        /// Cycles through the toggle states of the control.
        /// For a three-state control, the cycle is as follows: On -> Off -> Indeterminate -> On -> Off, and so on.
        /// For a two-state control, the cycle is as follows: On -> Off -> On -> Off, and so on.
        /// </summary>
        public void Toggle()
        {
            // The state change is handed to a shared helper that receives both the source button
            // and this provider.
            ProviderExt.ToggleExt(_uiaToggleButton, this);
        }

        #endregion
    }
}
