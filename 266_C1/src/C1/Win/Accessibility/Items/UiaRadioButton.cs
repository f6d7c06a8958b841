/*
 * Presents a radio option to UI Automation as a RadioButton whose selection behaviour comes from a
 * required helper. GetPatternProvider offers only the SelectionItem pattern. Each selection member
 * forwards to the helper: state reads ask it directly, and actions pass this element so the helper
 * knows which option is acting.
 */
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    public class UiaRadioButton : UiaItem, ISelectionItemProvider
    {
        /// <summary>
        /// Set once from the required constructor argument; the members read it without a null
        /// check.
        /// </summary>
        private IUiaSelectionItemProvider mSelectItem;

        protected override int UiaControlType
        {
            get
            {
                return ControlType.RadioButton.Id;
            }
        }

        public UiaRadioButton(ISupportUia sourceItem,
                              IUiaSelectionItemProvider selectItem,
                              UiaItem uiaParent = null,
                              ISupportUiaContainer sourceContainer = null,
                              Control rootControl = null,
                              string uiaName = null,
                              Control itemControl = null,
                              object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            mSelectItem = selectItem;
        }

        public override object GetPatternProvider(int patternId)
        {
            // Answers the SelectionItem pattern without checking whether the helper is null, and
            // returns null for any other pattern.
            if (patternId == SelectionItemPatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            return null;
        }

        #region ISelectionItemProvider Members

        public bool IsSelected
        {
            get { return mSelectItem.IsSelected; }
        }

        public IRawElementProviderSimple SelectionContainer
        {
            get { return mSelectItem.SelectionContainer; }
        }

        public void AddToSelection()
        {
            // Passes this element so the helper can update the selection of the group it belongs
            // to; RemoveFromSelection and Select do the same.
            mSelectItem.AddToSelectionExt(this);
        }

        public void RemoveFromSelection()
        {
            mSelectItem.RemoveFromSelectionExt(this);
        }

        public void Select()
        {
            mSelectItem.SelectExt(this);
        }

        #endregion
    }
}
