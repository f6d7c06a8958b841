namespace C1.Xaml.Automation
{
    using System.Linq;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Automation;
    using Windows.UI.Xaml.Automation.Peers;
    using Windows.UI.Xaml.Automation.Provider;
    
    /// <summary>
    /// Defines <see cref='C1TreeViewItem'/> element UI Automation exposure to UI Automation clients.
    /// For more information, see <see href="http://msdn.microsoft.com/en-US/library/windows/apps/Hh972646.aspx">UI Automation peers overview</see>.
    /// </summary>
    public class C1TreeViewItemAutomationPeer : FrameworkElementAutomationPeer,
        IExpandCollapseProvider, ISelectionItemProvider, IScrollItemProvider
    {
        /// <summary>
        /// Held as dynamic, so members such as Header, Items, IsExpanded and EnsureVisible are
        /// bound at run time; a member the owner lacks fails only when that call is made.
        /// </summary>
        private dynamic _owner;
        /// <summary>
        /// Stays null when the one-argument constructor is used; SelectionContainer then falls back
        /// to the owner's TreeView.
        /// </summary>
        private dynamic _treeView;

        /// <summary>
        /// Initializes a new instance of the <see cref='C1TreeViewItemAutomationPeer' />.
        /// </summary>
        /// <param name="owner">The <see cref='C1TreeViewItem' /> to associate with this automation peer.</param>
        public C1TreeViewItemAutomationPeer(FrameworkElement owner) : base(owner)
        {
            this._owner = owner;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref='C1TreeViewItemAutomationPeer' />.
        /// </summary>
        /// <param name="owner">The <see cref='C1TreeViewItem' /> to associate with this automation peer.</param>
        /// <param name="control">The <see cref='C1TreeView' /> that hosting current item.</param>
        public C1TreeViewItemAutomationPeer(FrameworkElement owner, FrameworkElement control) : base(owner)
        {
            this._owner = owner;
            this._treeView = control;
        }

        /// <summary>
        /// Gets the control type of the 
        /// <see cref='C1TreeViewItem' /> that is associated with this peer.
        /// </summary>
        /// <returns>The tree item control type.</returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.TreeItem;
        }

        /// <summary>
        /// Gets the class name for this <see cref='AutomationPeer' />.
        /// </summary>
        /// <returns>The class name.</returns>
        protected override string GetClassNameCore()
        {
            // Reports the runtime type name of the owner, so a subclass of the item reports its
            // own class name.
            return this._owner.GetType().Name;
        }

        /// <summary>
        /// Gets the control pattern that is associated with the specified 
        /// <see cref='PatternInterface' />.
        /// </summary>
        /// <param name="patternInterface">A value of the enumeration.</param>
        /// <returns>The object that supports the specified pattern, or null if 
        /// unsupported.</returns>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            // The peer itself implements all three patterns; any other pattern is resolved by the
            // base peer, which returns null when unsupported.
            if (patternInterface == PatternInterface.ExpandCollapse)
                return this;
            else if (patternInterface == PatternInterface.SelectionItem)
                return this;
            else if (patternInterface == PatternInterface.ScrollItem)
                return this;
            else
                return base.GetPatternCore(patternInterface);
        }

        /// <summary>
        /// Gets the text label of the <see cref='C1TreeViewItem' /> 
        /// that is associated with this automation peer.
        /// </summary>
        /// <returns>The text label.</returns>
        protected override string GetNameCore()
        {
            string result = base.GetNameCore();

            if (string.IsNullOrEmpty(result))
            {
                var lblPeer = GetLabeledByCore();
                if (lblPeer != null) result = lblPeer.GetName();
            }

            // Last fallback after the automation name and the labeled-by peer; a non-null Header
            // of any type is reported through its ToString text.
            if (string.IsNullOrEmpty(result) && _owner.Header != null)
                result = _owner.Header.ToString();

            return result;
        }

        /// <summary>
        /// Gets a value that indicates whether the node represented by the peer is collapsed 
        /// or expanded.
        /// </summary>
        ExpandCollapseState IExpandCollapseProvider.ExpandCollapseState
        {
            get
            {
                // An item with no child items reports LeafNode whatever IsExpanded holds, so
                // clients are not offered expand or collapse on an empty node.
                if (_owner.Items.Count == 0)
                {
                    return ExpandCollapseState.LeafNode;
                }

                return _owner.IsExpanded ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed;
            }
        }

        /// <summary>
        /// Collapses the associated <see cref='C1TreeViewItem' />.
        /// </summary>
        void IExpandCollapseProvider.Collapse()
        {
            // UI Automation expects ElementNotEnabledException when a pattern is invoked on a
            // disabled element, rather than a silent no-op.
            if (!IsEnabled())
            {
                throw new ElementNotEnabledException();
            }

            _owner.Collapse();
        }

        /// <summary>
        /// Expands the associated <see cref='C1TreeViewItem' />.
        /// </summary>
        void IExpandCollapseProvider.Expand()
        {
            if (!IsEnabled())
            {
                throw new ElementNotEnabledException();
            }

            _owner.Expand();
        }

        /// <summary>
        /// Adds the current element to the collection of selected items.
        /// </summary>
        void ISelectionItemProvider.AddToSelection()
        {
            // A tree item selects by setting its own IsSelected, so adding to selection and Select
            // behave the same here; whether other items get deselected depends on the owner.
            Select();
        }

        /// <summary>
        /// Removes the current element from the collection of selected items.
        /// </summary>
        void ISelectionItemProvider.RemoveFromSelection()
        {
            // Clears IsSelected on this item only; calling it on an item that is not selected
            // leaves the state unchanged.
            Select(false);
        }

        /// <summary>
        /// Selects the current element.
        /// </summary>
        void ISelectionItemProvider.Select()
        {
            Select();
        }

        /// <summary>
        /// Gets a value indicating whether an item is selected. 
        /// </summary>
        bool ISelectionItemProvider.IsSelected
        {
            get
            {
                return _owner.IsSelected;
            }
        }

        /// <summary>
        /// Gets the UI Automation provider that implements <see cref='IRawElementProviderSimple' /> and acts as 
        /// the container for the calling object.
        /// </summary>
        IRawElementProviderSimple ISelectionItemProvider.SelectionContainer
        {
            get
            {
                // The explicitly given hosting control takes precedence over the owner's own
                // TreeView, so a peer built with a control always reports that control as its
                // container.
                AutomationPeer peer = FrameworkElementAutomationPeer.FromElement(_treeView ?? _owner.TreeView);
                return ProviderFromPeer(peer);
            }
        }

        /// <summary>
        /// Scrolls the content area of a container object to display the UI Automation element within the visible region (viewport) of the container.
        /// </summary>
        void IScrollItemProvider.ScrollIntoView()
        {
            _owner.EnsureVisible();
        }

        /// <summary>
        /// Single place where selection state is written, shared by AddToSelection, Select and
        /// RemoveFromSelection.
        /// </summary>
        private void Select(bool value = true)
        {
            _owner.IsSelected = value;
        }
    }
}
