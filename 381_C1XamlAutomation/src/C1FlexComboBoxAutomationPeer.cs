/*
 * Exposes a combo-box control to UI Automation as a ComboBox that supports expanding, collapsing
 * and single selection. Every request goes through the owner: its IsDroppedDown flag drives the
 * drop-down state, and its ListBox supplies both the child peers and the selected index.
 * GetSelection matches that index to the list box's child peers to find the selected item's
 * provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;
namespace C1.Xaml.Automation
{
    public class C1FlexComboBoxAutomationPeer : FrameworkElementAutomationPeer, IExpandCollapseProvider, ISelectionProvider
    {
        /// <summary>
        /// Typed dynamic, so IsDroppedDown and ListBox are bound at run time, and a missing member
        /// throws only when it is first used.
        /// </summary>
        private dynamic _owner;
        public C1FlexComboBoxAutomationPeer(FrameworkElement owner)
                : base(owner)
        {
            _owner = owner;
        }
        /// <summary>
        /// Both patterns return this peer, because it implements both provider interfaces itself.
        /// </summary>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.ExpandCollapse)
                return this;
            if (patternInterface == PatternInterface.Selection)
                return this;
            return base.GetPatternCore(patternInterface);
        }
        protected override string GetClassNameCore()
        {
            return "C1FlexComboBox";
        }
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.ComboBox;
        }
        protected override System.Collections.Generic.IList<AutomationPeer> GetChildrenCore()
        {
            // The children are the list box's item peers, not this control's own visual children;
            // the result is null when no peer is created.
            AutomationPeer peer = FrameworkElementAutomationPeer.CreatePeerForElement(_owner.ListBox);
            return peer?.GetChildren();
        }
        void IExpandCollapseProvider.Collapse()
        {
            // A disabled control must throw ElementNotEnabledException instead of ignoring the
            // request.
            if (this.IsEnabled())
                _owner.IsDroppedDown = false;
            else
                throw new ElementNotEnabledException();
        }
        void IExpandCollapseProvider.Expand()
        {
            if (this.IsEnabled())
                _owner.IsDroppedDown = true;
            else
                throw new ElementNotEnabledException();
        }
        ExpandCollapseState IExpandCollapseProvider.ExpandCollapseState
        {
            get
            {
                return _owner.IsDroppedDown ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed;
            }
        }
        bool ISelectionProvider.CanSelectMultiple
        {
            get
            {
                return false;
            }
        }
        bool ISelectionProvider.IsSelectionRequired
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Returns null, not an empty array, when nothing is selected; otherwise the array holds at
        /// most one provider.
        /// </summary>
        IRawElementProviderSimple[] ISelectionProvider.GetSelection()
        {
            if (_owner.ListBox == null || _owner.ListBox.SelectedItem == null)
                return null;
            var list = new System.Collections.Generic.List<IRawElementProviderSimple>(1);
            int index = (int)_owner.ListBox.SelectedIndex;
            var peer = GetPeerForSelectedItem(index);
            if (peer != null)
            {
                var provider = base.ProviderFromPeer(peer);
                list.Add(provider);
            }
            return list.ToArray();
        }
        private SelectorItemAutomationPeer GetPeerForSelectedItem(int index)
        {
            var list = GetChildrenCore();
            // With SelectedIndex 2 and five children, the third peer is returned; a child that is
            // not a SelectorItemAutomationPeer gives null, so GetSelection returns an empty array.
            if (list != null && index < list.Count)
                return list[index] as SelectorItemAutomationPeer;
            else
                return null;
        }
    }
}
