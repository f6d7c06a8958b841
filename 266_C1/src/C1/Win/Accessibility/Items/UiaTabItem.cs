/*
 * Presents a single tab to UI Automation as a TabItem whose selection state and actions come from
 * a required helper. Only the SelectionItem pattern is offered. The actions pass this element to
 * the helper so it can identify the tab being selected.
 */
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    public class UiaTabItem : UiaItem, ISelectionItemProvider
    {
        /// <summary>
        /// Required and read by every member without a null check.
        /// </summary>
        private IUiaSelectionItemProvider mSelectionItem;

        protected override int UiaControlType
        {
            get
            {
                return ControlType.TabItem.Id;
            }
        }

        public UiaTabItem(ISupportUia sourceItem,
                          ISupportUiaContainer sourceContainer,
                          IUiaSelectionItemProvider selectItem,
                          UiaItem uiaParent = null,
                          Control rootControl = null,
                          string uiaName = null,
                          Control itemControl = null,
                          object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            mSelectionItem = selectItem;
        }

        public override object GetPatternProvider(int patternId)
        {
            // Offered without checking the helper; any other pattern id gives null.
            if (patternId == SelectionItemPatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            return null;
        }

        #region ISelectionItemProvider Members

        public IRawElementProviderSimple SelectionContainer
        {
            get { return mSelectionItem.SelectionContainer; }
        }

        public bool IsSelected
        {
            get
            {
                return mSelectionItem.IsSelected;
            }
        }

        public void AddToSelection()
        {
            // Passes this element so the helper knows which tab is acting; RemoveFromSelection and
            // Select do the same.
            mSelectionItem.AddToSelectionExt(this);
        }

        public void RemoveFromSelection()
        {
            mSelectionItem.RemoveFromSelectionExt(this);
        }

        public void Select()
        {
            mSelectionItem.SelectExt(this);
        }

        #endregion
    }
}
