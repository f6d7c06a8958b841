/*
 * Builds the UI Automation list item element. It always offers SelectionItem and adds ScrollItem
 * and Invoke only when their sources were given. Select, add and remove calls pass this element to
 * the selection source, so it can change the selection for the right item. ScrollIntoView and
 * Invoke use null-conditional calls and do nothing when their source is missing. UiaTreeItem
 * derives from this class and adds expand/collapse on top.
 */
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using System.Runtime.Versioning;
using C1.Win.Accessibility.Items.BaseInterfaces;

namespace C1.Win.Accessibility.Items
{
    public class UiaListItem : UiaItem, IScrollItemProvider, ISelectionItemProvider, IInvokeProvider
    {
        private IUiaScrollItemProvider _scrollItem;
        private IUiaSelectionItemProvider _selectItem;
        private IUiaInvokeProvider _invokeItem;

        protected override int UiaControlType => ControlType.ListItem.Id;

        public UiaListItem(ISupportUia sourceItem, IUiaSelectionItemProvider selectItem,
            UiaItem uiaParent = null, ISupportUiaContainer sourceContainer = null, Control rootControl = null,
            IUiaScrollItemProvider scrollItem = null, IUiaInvokeProvider invokeItem = null, 
            string uiaName = null, Control itemControl = null, object objectToCache = null)
            : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            _scrollItem = scrollItem;
            _selectItem = selectItem;
            _invokeItem = invokeItem;
        }
        public override object GetPatternProvider(int patternId)
        {
            // Invoke and ScrollItem depend on optional sources, but SelectionItem is offered
            // unconditionally, because the selection source is a required constructor argument.
            if (_invokeItem != null && patternId == InvokePatternIdentifiers.Pattern.Id)
                return this;
            if (_scrollItem != null && patternId == ScrollItemPatternIdentifiers.Pattern.Id)
                return this;
            if (patternId == SelectionItemPatternIdentifiers.Pattern.Id)
                return this;

            return null;
        }

        #region IScrollItemProvider
        public void ScrollIntoView() => _scrollItem?.ScrollIntoView();
        #endregion

        #region IInvokeProvider
        public void Invoke() => _invokeItem?.InvokeExt(this);
        #endregion

        #region ISelectionItemProvider
        public bool IsSelected => _selectItem.IsSelected;

        public IRawElementProviderSimple SelectionContainer => _selectItem.SelectionContainer;

        public void AddToSelection() => _selectItem.AddToSelectionExt(this);

        public void RemoveFromSelection() => _selectItem.RemoveFromSelectionExt(this);

        public void Select() => _selectItem.SelectExt(this);

        #endregion
    }
}
