/*
 * Exposes a tab-like element to UI Automation as a Tab control that supports single, required
 * selection. The owner is held as dynamic, so its members are looked up at run time. The name
 * falls back through several sources, and the current selection is found by matching the owner's
 * SelectedIndex against the tab item peers among this peer's children.
 */
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// Exposes <see cref="C1TabControl"/> types to UI Automation.
    /// </summary>
    public class C1TabControlAutomationPeer : FrameworkElementAutomationPeer, ISelectionProvider
    {
        /// <summary>
        /// Typed dynamic so SelectedItem and SelectedIndex resolve at run time; an owner lacking
        /// them fails only when they are used.
        /// </summary>
        private dynamic _owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TabControlAutomationPeer"/> class.
        /// </summary>
        /// <param name="owner">The element to associate with the object.</param>
        public C1TabControlAutomationPeer(FrameworkElement owner)
            : base(owner)
        {
            _owner = owner;
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Tab;
        }

        protected override string GetClassNameCore()
        {
            // Reports the owner's runtime type name.
            return _owner.GetType().Name;
        }

        protected override string GetNameCore()
        {
            // Order of fallback: the base name, then the name of the labeling element's peer, then
            // the owner's ToString.
            string result = base.GetNameCore();
            if (string.IsNullOrEmpty(result))
            {
                AutomationPeer automationPeer = GetLabeledByCore();
                if (automationPeer != null)
                {
                    result = automationPeer.GetName();
                }
                if (string.IsNullOrEmpty(result))
                {
                    result = _owner.ToString();
                }
            }
            return result;
        }

        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            // Only the Selection pattern is served by this peer itself; every other request goes
            // to the base class.
            if (patternInterface == PatternInterface.Selection)
            {
                return this;
            }
            return base.GetPatternCore(patternInterface);
        }

        bool ISelectionProvider.CanSelectMultiple => false;

        bool ISelectionProvider.IsSelectionRequired => true;

        IRawElementProviderSimple[] ISelectionProvider.GetSelection()
        {
            if (_owner.SelectedItem == null)
            {
                // No selected item gives null, not an empty array.
                return null;
            }
            var listIRaws = new List<IRawElementProviderSimple>(1);
            // If no matching tab peer is found, an empty array is returned.
            AutomationPeer peer = GetPeerForSelectedItem(_owner.SelectedIndex);
            if (peer != null)
            {
                var raw = ProviderFromPeer(peer);
                listIRaws.Add(raw);
            }
            return listIRaws.ToArray();
        }

        private AutomationPeer GetPeerForSelectedItem(int index)
        {
            IList<AutomationPeer> peers = new List<AutomationPeer>();
            // Only C1TabItemAutomationPeer children are counted, in child order, so with one other
            // child ahead of two tab peers, index 1 yields the second tab peer.
            foreach (var child in GetChildrenCore())
            {
                if (child is C1TabItemAutomationPeer)
                {
                    peers.Add(child);
                }
            }
            // An index at or beyond the number of tab peers yields null.
            if (index < peers.Count)
            {
                return peers[index];
            }
            return null;
        }
    }
}
