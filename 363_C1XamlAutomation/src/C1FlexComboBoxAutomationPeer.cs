using System;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;


namespace C1.Xaml.Automation
{
    /// <summary>
    /// <see cref="C1FlexComboBox"/> UI Automation support.
    /// </summary>
    public class C1FlexComboBoxAutomationPeer : FrameworkElementAutomationPeer, IExpandCollapseProvider, ISelectionProvider
    {
        /// <summary>
        /// Declared dynamic so ListBox, IsDroppedDown and SelectedIndex are bound at run time; an
        /// owner lacking one of these members fails only when that member is first used.
        /// </summary>
        private dynamic _owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FlexComboBoxAutomationPeer"/> class.
        /// </summary>
        /// <param name="owner">The owner of the AutomationPeer.</param>
        public C1FlexComboBoxAutomationPeer(FrameworkElement owner) : base(owner)
        {
            _owner = owner;
        }


        #region AutomationPeer overrides

        /// <summary>
        /// Returns the control that is associated with this AutomationPeer.
        /// </summary>
        /// <param name="patternInterface">A value of the enumeration.</param>
        /// <returns>An object that supports the control pattern.</returns>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            // One object serves both the expand/collapse and the selection patterns.
            if (patternInterface == PatternInterface.ExpandCollapse)
            {
                return this;
            }
            else if (patternInterface == PatternInterface.Selection)
            {
                return this;
            }

            return base.GetPatternCore(patternInterface);
        }

        /// <summary>
        /// Gets the string that describes the class name.
        /// </summary>
        /// <returns>Returns <see cref="C1FlexComboBox"/>.</returns>
        protected override string GetClassNameCore()
        {
            // This name is what automation clients see as the class name.
            return "C1FlexComboBox";
        }

        /// <summary>
        /// Gets the control type for the control.
        /// </summary>
        /// <returns><see cref="AutomationControlType.ComboBox"/></returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.ComboBox;
        }

        /// <summary>
        /// Gets the collection of child elements of the AutomationPeer.
        /// </summary>
        /// <returns>A list of child peers that represented by child elements of the AutomationPeer. </returns>
        protected override IList<AutomationPeer> GetChildrenCore()
        {
            // Items are exposed through the list box's own peer, so the combo box's children are
            // the list box's item peers, in the list box's order.
            AutomationPeer listBoxAutomation = FrameworkElementAutomationPeer.CreatePeerForElement(_owner.ListBox);

            if (listBoxAutomation != null)
            {
                return listBoxAutomation.GetChildren();
            }

            return null;
        }
        #endregion


        #region IExpandCollapseProvider

        void IExpandCollapseProvider.Collapse()
        {
            // A disabled control rejects the request instead of silently ignoring it.
            if (!this.IsEnabled())
            {
                throw new ElementNotEnabledException();
            }

            _owner.IsDroppedDown = false;
        }

        void IExpandCollapseProvider.Expand()
        {
            if (!this.IsEnabled())
            {
                throw new ElementNotEnabledException();
            }

            _owner.IsDroppedDown = true;
        }

        ExpandCollapseState IExpandCollapseProvider.ExpandCollapseState
        {
            get
            {
                // Only two states are reported; partially expanded and leaf states never occur.
                if (!_owner.IsDroppedDown)
                {
                    return ExpandCollapseState.Collapsed;
                }
                else
                {
                    return ExpandCollapseState.Expanded;
                }
            }
        }
        #endregion


        #region ISelectionProvider
        bool ISelectionProvider.CanSelectMultiple
        {
            get
            {
                // At most one item can be selected at a time.
                return false;
            }
        }

        bool ISelectionProvider.IsSelectionRequired
        {
            get
            {
                // Having nothing selected is a valid state.
                return false;
            }
        }

        IRawElementProviderSimple[] ISelectionProvider.GetSelection()
        {
            // Null, not an empty array, is returned when there is no list box or nothing is
            // selected.
            if (_owner.ListBox == null || _owner.ListBox.SelectedItem == null)
            {
                return null;
            }

            // Capacity of one matches the single-selection rule below.
            List<IRawElementProviderSimple> selectedItems = new List<IRawElementProviderSimple>(1);
            // A cast is needed because the dynamic value has no static type; the number is then
            // used as a position among the children.
            int selectedIndex = (int)_owner.SelectedIndex;
            AutomationPeer peer = GetPeerForSelectedItem(selectedIndex);
            if (peer != null)
            {
                var iRawElementProviderSimple = ProviderFromPeer(peer);
                selectedItems.Add(iRawElementProviderSimple);
            }

            return selectedItems.ToArray();
        }

        /// <summary>
        /// Gets the selected item automation peer based on the item index
        /// </summary>
        /// <param name="index">Index of the item to select</param>
        private SelectorItemAutomationPeer GetPeerForSelectedItem(int index)
        {
            IList<AutomationPeer> children = GetChildrenCore();

            // An index at or beyond the child count yields no peer, so the selection comes back as
            // an empty array rather than failing.
            if (index < children.Count)
            {
                return children[index] as SelectorItemAutomationPeer;
            }

            return null;
        }
        #endregion
    }
}
