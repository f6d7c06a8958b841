using C1.Win.Internal;
using System;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Exposes a toggle button for accessibility clients.
    /// </summary>
    public class UiaToggleButton : UiaItem, IToggleProvider
    {
        /// <summary>
        /// <see cref="IUiaToggleButton"/>
        /// </summary>
        private IUiaToggleButton toggleButton;

        /// <inheritdoc cref="UiaItem.UiaControlType"/>
        protected override int UiaControlType => ControlType.Button.Id;

        /// <inheritdoc cref="IToggleProvider.ToggleState"/>
        public ToggleState ToggleState => toggleButton.ToggleState;

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaToggleButton"/> class.
        /// </summary>
        /// <param name="sourceItem">The <see cref="ISupportUia"/> item the uia element provider represents.</param>
        /// <param name="uiaToggleButton">Source toggle button</param>
        /// <param name="uiaParent">Parent of uia element provider that represents sourceItem.</param>
        /// <param name="uiaName">UIAutomation name</param>
        /// <param name="rootControl">Root control</param>
        /// <param name="itemControl">Hosting control</param>
        /// <param name="objectToCache">Object used for obtaining specific accessibility properties.</param>
        /// <param name="sourceContainer">The <see cref="ISupportUiaContainer"/> item that contains the uia element provider.</param>
        public UiaToggleButton(ISupportUia sourceItem, IUiaToggleButton uiaToggleButton, UiaItem uiaParent = null, string uiaName = null, Control rootControl = null, Control itemControl = null, object objectToCache = null, ISupportUiaContainer sourceContainer = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            // The toggle source backs the state, the accelerator key and toggling, and is never
            // checked for null.
            toggleButton = uiaToggleButton;
        }

        /// <inheritdoc cref="UiaItem.GetPatternProvider(int)"/>
        public override object GetPatternProvider(int patternId)
        {
            // Only the toggle pattern is served; the button does not report the invoke pattern.
            if (patternId == TogglePatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            return null;
        }

        /// <inheritdoc cref="UiaItem.GetPropertyValue(int)"/>
        public override object GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationElementIdentifiers.AcceleratorKeyProperty.Id)
            {
                // The accelerator key comes from the toggle source instead of the base lookup.
                return toggleButton.AcceleratorKey;
            }
            return base.GetPropertyValue(propertyId);
        }

        /// <inheritdoc cref="IToggleProvider.Toggle"/>
        public void Toggle()
        {
            // Passing this element lets the source raise any change for the right automation
            // element.
            toggleButton.ToggleExt(this);
        }
    }
}
