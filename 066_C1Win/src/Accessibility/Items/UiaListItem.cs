/*
 * Exposes a single list entry to UI Automation with the ListItem control type. Selection-item
 * support is required and always advertised, while ScrollItem and Invoke are optional and offered
 * only when their providers are supplied. Actions such as Select or Invoke call the provider's Ext
 * method with this wrapper as the argument, while state such as IsSelected is read directly from
 * the provider. UiaTreeItem derives from this class and puts its own check ahead of this pattern
 * lookup.
 */
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Represents a list item (in C1ComboBox, for example)
    /// </summary>
    public class UiaListItem : UiaItem, IScrollItemProvider, ISelectionItemProvider, IInvokeProvider
    {
        /// <inheritdoc />
        protected override int UiaControlType => ControlType.ListItem.Id;

        /// <summary>
        /// Optional; when null, ScrollIntoView does nothing.
        /// </summary>
        private IUiaScrollItemProvider _scrollItem;
        /// <summary>
        /// Required; IsSelected, SelectionContainer and the three selection actions dereference it
        /// directly, matching the unconditional SelectionItem advertisement.
        /// </summary>
        private IUiaSelectionItemProvider _selectItem;
        /// <summary>
        /// Optional; when null, Invoke does nothing.
        /// </summary>
        private IUiaInvokeProvider _invokeItem;

        public UiaListItem(ISupportUia sourceItem, IUiaSelectionItemProvider selectItem, UiaItem uiaParent = null, ISupportUiaContainer sourceContainer = null, Control rootControl = null, IUiaScrollItemProvider scrollItem = null, IUiaInvokeProvider invokeItem = null, string uiaName = null, Control itemControl = null, object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            _scrollItem = scrollItem;
            _selectItem = selectItem;
            _invokeItem = invokeItem;
        }

        /// <inheritdoc />
        public override object GetPatternProvider(int patternId)
        {
            // The order of these checks does not change the result, because each pattern id can
            // match only one branch.
            if (_invokeItem != null && patternId == InvokePatternIdentifiers.Pattern.Id)
                return this;

            if (_scrollItem != null && patternId == ScrollItemPatternIdentifiers.Pattern.Id)
                return this;

            if (patternId == SelectionItemPatternIdentifiers.Pattern.Id)
                return this;

            // Null marks any other pattern, or an optional pattern whose provider is missing, as
            // unsupported.
            return null;
        }

        #region ScrollItemPattern

        /// <inheritdoc />
        public void ScrollIntoView() => _scrollItem?.ScrollIntoView();

        #endregion

        #region InvokePattern

        /// <inheritdoc />
        public void Invoke() => _invokeItem?.InvokeExt(this);

        #endregion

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
