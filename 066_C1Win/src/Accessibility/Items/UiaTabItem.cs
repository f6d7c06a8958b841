using C1.Win.Accessibility.Items.BaseInterfaces;
using System;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Exposes a tab item for accessibility clients.
    /// </summary>
    public class UiaTabItem : UiaItem, ISelectionItemProvider
    {
        /// <summary>
        /// <see cref="IUiaSelectionItemProvider"/>
        /// </summary>
        private IUiaSelectionItemProvider selectionItemProvider;

        /// <inheritdoc cref="UiaItem.UiaControlType"/>
        protected override int UiaControlType => ControlType.TabItem.Id;

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaTabItem"/> class.
        /// </summary>
        /// <param name="sourceItem">The <see cref="ISupportUia"/> item the uia element provider represents.</param>
        /// <param name="sourceContainer">The <see cref="ISupportUiaContainer"/> item that contains the uia element provider.</param>
        /// <param name="selectItem">.The <see cref="IUiaSelectionItemProvider"/> item the selectable uia element provider represents.</param>
        /// <param name="uiaParent">Parent of uia element provider that represents sourceItem.</param>
        /// <param name="rootControl">Root control</param>
        /// <param name="uiaName">UIAutomation name</param>
        /// <param name="itemControl">Hosting control</param>
        /// <param name="objectToCache">Object used for obtaining specific accessibility properties.</param>
        public UiaTabItem(ISupportUia sourceItem, ISupportUiaContainer sourceContainer, IUiaSelectionItemProvider selectItem, UiaItem uiaParent = null, Control rootControl = null, string uiaName = null, Control itemControl = null, object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            // The selection item source is used by every pattern member without a null check, so
            // it must be set.
            selectionItemProvider = selectItem;
        }

        /// <inheritdoc cref="UiaItem.GetPatternProvider(int)"/>
        public override object GetPatternProvider(int patternId)
        {
            // Only the selection item pattern is served; every other id gives null, and base
            // patterns are not consulted.
            if (patternId == SelectionItemPatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            return null;
        }

        /// <inheritdoc cref="ISelectionItemProvider.SelectionContainer"/>
        public IRawElementProviderSimple SelectionContainer => selectionItemProvider.SelectionContainer;

        /// <inheritdoc cref="ISelectionItemProvider.IsSelected"/>
        public bool IsSelected => selectionItemProvider.IsSelected;

        /// <inheritdoc cref="ISelectionItemProvider.AddToSelection"/>
        public void AddToSelection()
        {
            // Passing this element lets the source tell which tab item the client acted on.
            selectionItemProvider.AddToSelectionExt(this);
        }

        /// <inheritdoc cref="ISelectionItemProvider.RemoveFromSelection"/>
        public void RemoveFromSelection()
        {
            // Removal goes to the source with this element, which decides whether the change is
            // allowed.
            selectionItemProvider.RemoveFromSelectionExt(this);
        }

        /// <inheritdoc cref="ISelectionItemProvider.Select"/>
        public void Select()
        {
            // Select forwards with this element, so the source can update its container for the
            // right item.
            selectionItemProvider.SelectExt(this);
        }
    }
}
