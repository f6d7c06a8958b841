/*
 * Exposes a radio button to UI Automation with the RadioButton control type and only the
 * SelectionItem pattern. Selection state is read from the provider passed to the constructor.
 * Select, AddToSelection and RemoveFromSelection call the provider's Ext methods with this wrapper
 * as the argument.
 */
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Represents a radio button item
    /// </summary>
    public class UiaRadioButton : UiaItem, ISelectionItemProvider
    {
        /// <inheritdoc />
        protected override int UiaControlType => ControlType.RadioButton.Id;

        /// <summary>
        /// Required; every selection member dereferences it directly.
        /// </summary>
        private IUiaSelectionItemProvider _selectItem;

        /// <summary>
        /// sourceItem and selectItem are required; the rest go to the base constructor in its own
        /// order.
        /// </summary>
        public UiaRadioButton(ISupportUia sourceItem, IUiaSelectionItemProvider selectItem, UiaItem uiaParent = null, ISupportUiaContainer sourceContainer = null, Control rootControl = null, string uiaName = null, Control itemControl = null, object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            _selectItem = selectItem;
        }

        /// <inheritdoc />
        public override object GetPatternProvider(int patternId)
        {
            // Always advertised, matching the required provider; every other pattern id yields
            // null.
            if (patternId == SelectionItemPatternIdentifiers.Pattern.Id)
                return this;

            return null;
        }

        #region SelectionItemPattern

        /// <inheritdoc />
        public bool IsSelected => _selectItem.IsSelected;

        /// <inheritdoc />
        public IRawElementProviderSimple SelectionContainer => _selectItem.SelectionContainer;

        /// <inheritdoc />
        public void AddToSelection() => _selectItem.AddToSelectionExt(this);

        /// <inheritdoc />
        public void RemoveFromSelection() => _selectItem.RemoveFromSelectionExt(this);

        /// <inheritdoc />
        public void Select() => _selectItem.SelectExt(this);

        #endregion
    }
}
