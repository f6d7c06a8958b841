using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using C1.Win.Accessibility.Items.BaseInterfaces;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Represents the CheckBox control in Microsoft UI Automation.
    /// </summary>
    public class UiaCheckBox : UiaItem, IToggleProvider
    {
        /// <summary>
        /// The UI Automation identifier that represents the type of control for an Automation element.
        /// </summary>
        protected override int UiaControlType => ControlType.CheckBox.Id;

        /// <summary>
        /// Gets the toggle state.
        /// </summary>
        public ToggleState ToggleState => _toggleItem.ToggleState;

        /// <summary>
        /// The toggle state is always read from this provider, never stored, so it cannot fall out
        /// of step with the source.
        /// </summary>
        private IUiaToggleProvider _toggleItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaCheckBox"/> class.
        /// </summary>
        public UiaCheckBox(ISupportUia sourceItem, IUiaToggleProvider toggleItem, UiaItem uiaParent = null, Control rootControl = null, string uiaName = null,
            Control itemControl = null, object objectToCache = null, ISupportUiaContainer sourceContainer = null)
            : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            _toggleItem = toggleItem;
        }

        /// <summary>
        /// Gets a control pattern that is supported by the automation element or helper provider.
        /// </summary>
        public override object GetPatternProvider(int patternId)
        {
            // The base reports IsTogglePatternAvailable as false, yet this class still returns
            // itself for the Toggle pattern.
            if ((patternId == TogglePatternIdentifiers.Pattern.Id))
                return this;

            return null;
        }

        #region Toggle Pattern
        /// <summary>
        /// Toggle pattern
        /// </summary>
        public void Toggle()
        {
            // Goes through ToggleExt so a ToggleState property change is raised with before and
            // after values.
            _toggleItem.ToggleExt(this);
        }
        #endregion
    }
}
