/*
 * Exposes a tree view item to UI Automation as a tree item whose expand/collapse, selection item
 * and scroll item patterns are all served by this peer itself. The owner is held as dynamic, so
 * every member the peer uses (Header, Items, IsExpanded, IsSelected, TreeView, Expand, Collapse,
 * EnsureVisible) is bound at run time, and a missing member fails only when a client calls into
 * it. Pattern calls read or set these owner members directly, and the peer keeps no state besides
 * the owner.
 */
using System;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Automation
{
    public class C1TreeViewItemAutomationPeer : FrameworkElementAutomationPeer, IExpandCollapseProvider, ISelectionItemProvider, IScrollItemProvider
    {
        /// <summary>
        /// Declared dynamic so the owner's tree-item members can be reached without a compile-time
        /// type; the same object is also passed to the base peer.
        /// </summary>
        private dynamic _owner;

        public C1TreeViewItemAutomationPeer(FrameworkElement owner)
            : base(owner)
        {
            _owner = owner;
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.TreeItem;
        }

        protected override string GetClassNameCore()
        {
            // Reports the owner's runtime type name, so a subclass of the item reports its own
            // name.
            return _owner.GetType().Name;
        }

        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            // The peer implements all three pattern interfaces, so it returns itself for each of
            // them, and any other pattern goes to the base peer.
            if (patternInterface == PatternInterface.ExpandCollapse)
            {
                return this;
            }
            else if (patternInterface == Windows.UI.Xaml.Automation.Peers.PatternInterface.SelectionItem)
            {
                return this;
            }
            else if (patternInterface == Windows.UI.Xaml.Automation.Peers.PatternInterface.ScrollItem)
            {
                return this;
            }

            return base.GetPatternCore(patternInterface);
        }

        protected override string GetNameCore()
        {
            // The name is resolved in three steps: the base peer's name, then the labeled-by
            // peer's name, then the Header's ToString. For example, an item with no name, no label
            // and Header "Docs" is named "Docs".
            string name = base.GetNameCore();
            if (String.IsNullOrEmpty(name))
            {
                AutomationPeer peer = GetLabeledByCore();
                if (peer != null)
                {
                    name = peer.GetName();
                }

                if (String.IsNullOrEmpty(name))
                {
                    object header = _owner.Header;
                    if (header != null)
                    {
                        name = header.ToString();
                    }
                }
            }

            return name;
        }

        void IExpandCollapseProvider.Collapse()
        {
            // The enabled check comes first, so a disabled item raises ElementNotEnabledException
            // before the owner is asked to change state.
            if (!IsEnabled())
                throw new ElementNotEnabledException();

            _owner.Collapse();
        }

        void IExpandCollapseProvider.Expand()
        {
            if (!IsEnabled())
                throw new ElementNotEnabledException();

            _owner.Expand();
        }

        ExpandCollapseState IExpandCollapseProvider.ExpandCollapseState
        {
            get
            {
                // Get count of child treeview items.
                if (0 == _owner.Items.Count)
                {
                    // An item with no child items reports LeafNode whatever IsExpanded holds;
                    // otherwise IsExpanded picks Expanded or Collapsed.
                    return ExpandCollapseState.LeafNode;
                }

                return (_owner.IsExpanded) ?
                    ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed;
            }
        }

        void ISelectionItemProvider.AddToSelection()
        {
            // AddToSelection and Select both set IsSelected to true; this peer changes no other
            // item's selection directly.
            this.Select();
        }

        void ISelectionItemProvider.RemoveFromSelection()
        {
            this.Select(false);
        }

        void ISelectionItemProvider.Select()
        {
            this.Select();
        }

        bool ISelectionItemProvider.IsSelected
        {
            get
            {
                return (_owner.IsSelected);
            }
        }

        IRawElementProviderSimple ISelectionItemProvider.SelectionContainer
        {
            get
            {
                // The selection container is the automation peer of the owner's TreeView, wrapped
                // as a provider for the client.
                AutomationPeer peer = (AutomationPeer)FrameworkElementAutomationPeer.FromElement(_owner.TreeView);
                return base.ProviderFromPeer(peer);
            }
        }

        void IScrollItemProvider.ScrollIntoView()
        {
            _owner.EnsureVisible();
        }

        #region Private Methods
        /// <summary>
        /// Shared by the three selection methods: the default true selects the item, and false
        /// deselects it.
        /// </summary>
        private void Select(bool value = true)
        {
            _owner.IsSelected = value;
        }
        #endregion
    }
}
