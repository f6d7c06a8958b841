using C1.Win.Accessibility.Items.BaseInterfaces;
using C1.Win.Internal;
using System;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Exposes a split button for accessibility clients.
    /// </summary>
    public class UiaSplitButton : UiaItem, IInvokeProvider, IExpandCollapseProvider
    {
        /// <summary>
        /// <see cref="IUiaSplitButton"/> item
        /// </summary>
        private IUiaSplitButton splitButton;

        /// <inheritdoc cref="UiaItem.UiaControlType"/>
        protected override int UiaControlType => ControlType.SplitButton.Id;

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaSplitButton"/> class.
        /// </summary>
        /// <param name="sourceItem">The <see cref="ISupportUia"/> item the uia element provider represents.</param>
        /// <param name="sourceContainer">The <see cref="ISupportUiaContainer"/> item that contains the UiaSplitButton.</param>
        /// <param name="sourceSplitButton">Source split button</param>
        /// <param name="uiaParent">Parent of uia element provider that represents sourceItem.</param>
        /// <param name="rootControl">Root control</param>
        /// <param name="uiaName">UIAutomation name</param>
        /// <param name="itemControl">Hosting control</param>
        /// <param name="objectToCache">Object used for obtaining specific accessibility properties.</param>
        public UiaSplitButton(ISupportUia sourceItem, ISupportUiaContainer sourceContainer, IUiaSplitButton sourceSplitButton, UiaItem uiaParent = null, Control rootControl = null, string uiaName = null, Control itemControl = null, object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            // The split button is kept as given and never checked here, so a null one only fails
            // later when a pattern member is used.
            splitButton = sourceSplitButton;
        }

        /// <inheritdoc cref="UiaItem.GetPatternProvider(int)"/>
        public override object GetPatternProvider(int patternId)
        {
            // Both patterns are backed by the same split button, so this instance answers for each
            // and any other pattern id gives null.
            if (patternId == ExpandCollapsePatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            if (patternId == InvokePatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            return null;
        }

        /// <inheritdoc cref="IInvokeProvider.Invoke"/>
        public void Invoke()
        {
            // The adapter passes itself so the split button knows which automation element raised
            // the request.
            splitButton.InvokeExt(this);
        }

        /// <inheritdoc cref="IExpandCollapseProvider.ExpandCollapseState"/>
        public ExpandCollapseState ExpandCollapseState => splitButton.ExpandCollapseState;

        /// <inheritdoc cref="IExpandCollapseProvider.Expand"/>
        public void Expand()
        {
            // Expand and collapse pass this element too, which keeps the action tied to the
            // provider that clients see.
            splitButton.ExpandExt(this);
        }

        /// <inheritdoc cref="IExpandCollapseProvider.Collapse"/>
        public void Collapse()
        {
            splitButton.CollapseExt(this);
        }
    }
}
