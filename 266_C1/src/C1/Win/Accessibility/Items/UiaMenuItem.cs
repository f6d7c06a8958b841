/*
 * Exposes a menu entry to UI Automation as a MenuItem control whose behaviours are supplied from
 * outside. Each of the five optional constructor arguments turns on one pattern: ExpandCollapse,
 * Invoke, Toggle, SelectionItem or ScrollItem. GetPatternProvider hands out this object only for
 * patterns whose helper was given. The pattern members then forward to that helper, and most of
 * them pass this element along so the helper knows which item is acting.
 */
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    public class UiaMenuItem : UiaItem, IExpandCollapseProvider, IInvokeProvider, IToggleProvider, ISelectionItemProvider, IScrollItemProvider
    {
        /// <summary>
        /// Each of these five helpers may be null, and a null helper leaves its pattern off; they
        /// are set once in the constructor and never replaced.
        /// </summary>
        private IUiaExpandCollapseProvider mExpandCollapseItem;
        private IUiaInvokeProvider mInvokeItem;
        private IUiaToggleProvider mToggleItem;
        private IUiaSelectionItemProvider mSelectionItem;
        private IUiaScrollItemProvider mScrollItem;

        protected override int UiaControlType
        {
            get
            {
                return ControlType.MenuItem.Id;
            }
        }

        public UiaMenuItem(ISupportUia sourceItem, 
                           UiaItem uiaParent = null,
                           Control rootControl = null,
                           ISupportUiaContainer sourceContainer = null,
                           IUiaExpandCollapseProvider expandCollapseItem = null,
                           IUiaInvokeProvider invokeItem = null,
                           IUiaScrollItemProvider scrollItem = null,
                           IUiaToggleProvider toggleItem = null,
                           IUiaSelectionItemProvider selectionItem = null,
                           string uiaName = null,
                           Control itemControl = null, 
                           object objectToCache = null)
                                                    : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            mExpandCollapseItem = expandCollapseItem;
            mInvokeItem = invokeItem;
            mToggleItem = toggleItem;
            mSelectionItem = selectionItem;
            mScrollItem = scrollItem;
        }

        /// <summary>
        /// Returns this object for a pattern only when its helper is non-null, so a client that
        /// gets a provider through here never reaches a member whose helper field is null; any
        /// other pattern id gives null.
        /// </summary>
        public override object GetPatternProvider(int patternId)
        {
            if (patternId == ExpandCollapsePattern.Pattern.Id && mExpandCollapseItem != null)
            {
                return this;
            }
            if (patternId == InvokePattern.Pattern.Id && mInvokeItem != null)
            {
                return this;
            }
            if (patternId == TogglePattern.Pattern.Id && mToggleItem != null)
            {
                return this;
            }
            if (patternId == SelectionItemPattern.Pattern.Id && mSelectionItem != null)
            {
                return this;
            }
            if (patternId == ScrollItemPattern.Pattern.Id && mScrollItem != null)
            {
                return this;
            }
            return null;
        }

        #region IExpandCollapseProvider Members

        public ExpandCollapseState ExpandCollapseState
        {
            // The members in these regions read their helper without a null check and rely on the
            // gating in GetPatternProvider above.
            get { return mExpandCollapseItem.ExpandCollapseState; }
        }

        public void Collapse()
        {
            // Passes this element so the helper can act on the item it belongs to; Expand, Invoke,
            // Toggle and the selection calls do the same.
            mExpandCollapseItem.CollapseExt(this);
        }

        public void Expand()
        {
            mExpandCollapseItem.ExpandExt(this);
        }

        #endregion

        #region IInvokeProvider Members

        public void Invoke()
        {
            mInvokeItem.InvokeExt(this);
        }

        #endregion

        #region IToggleProvider Members

        public ToggleState ToggleState
        {
            get { return mToggleItem.ToggleState; }
        }

        public void Toggle()
        {
            mToggleItem.ToggleExt(this);
        }

        #endregion

        #region ISelectionItemProvider Members

        public bool IsSelected
        {
            // State reads such as IsSelected and SelectionContainer come straight from the helper
            // and take no element argument.
            get { return mSelectionItem.IsSelected; }
        }

        public IRawElementProviderSimple SelectionContainer
        {
            get { return mSelectionItem.SelectionContainer; }
        }

        public void AddToSelection()
        {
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

        public void ScrollIntoView()
        {
            // Unlike the other actions, this call passes no element to the helper.
            mScrollItem.ScrollIntoView();
        }
    }
}
