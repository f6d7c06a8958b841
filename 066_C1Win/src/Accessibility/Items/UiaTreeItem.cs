/*
 * Exposes a tree node to UI Automation as a UiaListItem with the TreeItem control type and an
 * added, optional ExpandCollapse pattern. Pattern lookup checks ExpandCollapse first and hands
 * every other id to UiaListItem, so selection, scroll and invoke behave as they do for a list
 * item.
 */
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Represents a tree item (in C1TreeView<T>, for example)
    /// </summary>
    public class UiaTreeItem : UiaListItem, IExpandCollapseProvider
    {
        /// <inheritdoc />
        protected override int UiaControlType => ControlType.TreeItem.Id;

        /// <summary>
        /// When null, Expand and Collapse do nothing, while ExpandCollapseState reads it directly.
        /// </summary>
        private IUiaExpandCollapseProvider _expandCollapseItem;

        /// <summary>
        /// Only expandItem is kept here; every other argument goes to UiaListItem in that class's
        /// parameter order.
        /// </summary>
        public UiaTreeItem(ISupportUia sourceItem, IUiaSelectionItemProvider selectItem, UiaItem uiaParent = null, ISupportUiaContainer sourceContainer = null, Control rootControl = null, IUiaScrollItemProvider scrollItem = null, IUiaInvokeProvider invokeItem = null, IUiaExpandCollapseProvider expandItem = null, string uiaName = null, Control itemControl = null, object objectToCache = null) : base(sourceItem, selectItem, uiaParent, sourceContainer, rootControl, scrollItem, invokeItem, uiaName, itemControl, objectToCache)
        {
            _expandCollapseItem = expandItem;
        }

        /// <inheritdoc />
        public override object GetPatternProvider(int patternId)
        {
            // Checked before the base lookup so this derived pattern is added without altering the
            // list item's own checks.
            if (patternId == ExpandCollapsePatternIdentifiers.Pattern.Id && _expandCollapseItem != null)
                return this;

            // Falls back to the list item's checks for Invoke, ScrollItem and SelectionItem.
            return base.GetPatternProvider(patternId);
        }

        #region ExpandCollapsePattern

        /// <inheritdoc />
        public ExpandCollapseState ExpandCollapseState => _expandCollapseItem.ExpandCollapseState;

        /// <inheritdoc />
        public void Collapse() => _expandCollapseItem?.CollapseExt(this);

        /// <inheritdoc />
        public void Expand() => _expandCollapseItem?.ExpandExt(this);

        #endregion
    }
}
