/*
 * Exposes a menu entry to UI Automation with the MenuItem control type and up to five patterns:
 * expand/collapse, invoke, toggle, selection item and scroll item. Every provider is optional, and
 * GetPatternProvider advertises a pattern only when its provider was given, so one entry can be a
 * plain command, a checkable item, a submenu opener or a mix. State is read from the providers
 * directly, and actions call their Ext methods with this wrapper as the argument.
 */
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Represents a menu item (in C1ComboBox, for example)
    /// </summary>
    public class UiaMenuItem : UiaItem, IExpandCollapseProvider, IInvokeProvider, IToggleProvider, ISelectionItemProvider, IScrollItemProvider
    {
        /// <inheritdoc />
        protected override int UiaControlType => ControlType.MenuItem.Id;

        /// <summary>
        /// Backs ExpandCollapseState, Expand and Collapse; these members dereference it directly,
        /// so they rely on it being non-null, which the pattern lookup ensures for clients that
        /// query the pattern first.
        /// </summary>
        private IUiaExpandCollapseProvider _expandCollapseItem;
        /// <summary>
        /// Backs Invoke, which dereferences it directly.
        /// </summary>
        private IUiaInvokeProvider _invokeItem;
        /// <summary>
        /// Backs ToggleState and Toggle.
        /// </summary>
        private IUiaToggleProvider _toggleItem;
        /// <summary>
        /// Backs IsSelected, SelectionContainer and the three selection actions.
        /// </summary>
        private IUiaSelectionItemProvider _selectionItem;
        /// <summary>
        /// Backs ScrollIntoView, which calls it directly rather than through an Ext method.
        /// </summary>
        private IUiaScrollItemProvider _scrollItem;

        /// <summary>
        /// All providers are optional named parameters, so a caller can pass any subset by name.
        /// </summary>
        public UiaMenuItem(ISupportUia sourceItem, UiaItem uiaParent = null, Control rootControl = null, ISupportUiaContainer sourceContainer = null, IUiaExpandCollapseProvider expandCollapseItem = null, IUiaInvokeProvider invokeItem = null, IUiaScrollItemProvider scrollItem = null, IUiaToggleProvider toggleItem = null, IUiaSelectionItemProvider selectionItem = null, string uiaName = null, Control itemControl = null, object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            _expandCollapseItem = expandCollapseItem;
            _invokeItem = invokeItem;
            _toggleItem = toggleItem;
            _selectionItem = selectionItem;
            _scrollItem = scrollItem;
        }

        /// <inheritdoc />
        public override object GetPatternProvider(int patternId)
        {
            // Each check pairs a pattern id with a non-null provider; an entry built with no
            // providers answers null for every pattern, just like UiaMenu.
            if (patternId == ExpandCollapsePattern.Pattern.Id && _expandCollapseItem != null)
                return this;

            if (patternId == InvokePattern.Pattern.Id && _invokeItem != null)
                return this;

            if (patternId == TogglePattern.Pattern.Id && _toggleItem != null)
                return this;

            if (patternId == SelectionItemPattern.Pattern.Id && _selectionItem != null)
                return this;

            if (patternId == ScrollItemPattern.Pattern.Id && _scrollItem != null)
                return this;

            // Null marks the pattern as unsupported to UI Automation.
            return null;
        }

        #region ExpandCollapsePattern

        /// <inheritdoc />
        public ExpandCollapseState ExpandCollapseState => _expandCollapseItem.ExpandCollapseState;

        /// <inheritdoc />
        public void Collapse() => _expandCollapseItem.CollapseExt(this);

        /// <inheritdoc />
        public void Expand() => _expandCollapseItem.ExpandExt(this);

        #endregion

        #region InvokePattern

        /// <inheritdoc />
        public void Invoke() => _invokeItem.InvokeExt(this);

        #endregion

        #region TogglePattern

        /// <inheritdoc />
        public ToggleState ToggleState => _toggleItem.ToggleState;

        /// <inheritdoc />
        public void Toggle() => _toggleItem.ToggleExt(this);

        #endregion

        #region SelectionItemPattern

        /// <inheritdoc />
        public bool IsSelected => _selectionItem.IsSelected;

        /// <inheritdoc />
        public IRawElementProviderSimple SelectionContainer => _selectionItem.SelectionContainer;

        /// <inheritdoc />
        public void AddToSelection() => _selectionItem.AddToSelectionExt(this);

        /// <inheritdoc />
        public void RemoveFromSelection() => _selectionItem.RemoveFromSelectionExt(this);

        /// <inheritdoc />
        public void Select() => _selectionItem.SelectExt(this);

        #endregion

        #region ScrollItemPattern

        /// <inheritdoc />
        public void ScrollIntoView() => _scrollItem.ScrollIntoView();

        #endregion
    }
}
