/*
 * Exposes a tab item to UI Automation as a TabItem supporting the selection-item and scroll-item
 * patterns. The owner and optional tab control are held as dynamic, so Header, IsSelected, Parent
 * and ScrollIntoView resolve at runtime. Selection calls write the owner's IsSelected, while the
 * container and scrolling go through the given tab control, or the owner's Parent when none was
 * given.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;

namespace C1.Xaml.Automation
{
    public class C1TabItemAutomationPeer : FrameworkElementAutomationPeer, ISelectionItemProvider, IScrollItemProvider
    {
        private dynamic _owner;
        /// <summary>
        /// Set only by the two-argument constructor; while null, TabControlParent uses the owner's
        /// Parent instead.
        /// </summary>
        private dynamic _ownerTabControl;

        public C1TabItemAutomationPeer(FrameworkElement owner) : base(owner)
        {
            _owner = owner;
        }

        public C1TabItemAutomationPeer(FrameworkElement owner, FrameworkElement control) : base(owner)
        {
            _owner = owner;
            _ownerTabControl = control;
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.TabItem;
        }

        protected override string GetClassNameCore()
        {
            return _owner.GetType().Name;
        }

        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            // Returning this for both patterns routes clients to the explicit interface members
            // below.
            if (patternInterface == PatternInterface.SelectionItem)
            {
                return this;
            }
            else if (patternInterface == PatternInterface.ScrollItem)
            {
                return this;
            }
            return base.GetPatternCore(patternInterface);
        }

        protected override string GetNameCore()
        {
            // A Header that is not a string, such as an element, gives an empty name rather than
            // its text.
            return _owner.Header as string ?? string.Empty;
        }

        /// <summary>
        /// Adding to selection only selects this tab, so it behaves like Select.
        /// </summary>
        void ISelectionItemProvider.AddToSelection()
        {
            Select();
        }

        void ISelectionItemProvider.RemoveFromSelection()
        {
            Select(false);
        }

        void ISelectionItemProvider.Select()
        {
            Select();
        }

        bool ISelectionItemProvider.IsSelected
        {
            get { return _owner.IsSelected; }
        }

        IRawElementProviderSimple ISelectionItemProvider.SelectionContainer
        {
            get
            {
                if (TabControlParent != null)
                {
                    // If the container element has no peer, the selection container is reported as
                    // null.
                    FrameworkElementAutomationPeer selectionContainer = FrameworkElementAutomationPeer.FromElement(TabControlParent);
                    return (selectionContainer != null ? base.ProviderFromPeer(selectionContainer) : null);
                }
                return null;
            }
        }

        void IScrollItemProvider.ScrollIntoView()
        {
            // Resolved at runtime, so the object from TabControlParent must offer a ScrollIntoView
            // taking the owner.
            TabControlParent.ScrollIntoView(_owner);
        }

        private void Select(bool value = true)
        {
            _owner.IsSelected = value;
        }

        private dynamic TabControlParent
        {
            get
            {
                dynamic parent = _ownerTabControl;
                if (parent == null)
                {
                    parent = _owner.Parent;
                }
                return parent;
            }
        }
    }
}
