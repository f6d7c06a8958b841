/*
 * Builds the UI Automation tree elements by reusing the list classes. UiaTreeItem extends
 * UiaListItem with an optional Expand/Collapse pattern. UiaTree is a UiaList reporting the Tree
 * control type, with the same selection behaviour. For a tree item, GetPatternProvider checks
 * expand/collapse first and passes every other pattern id to the list item.
 */
using System.Runtime.Versioning;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using C1.Win.Accessibility.Items.BaseInterfaces;

namespace C1.Win.Accessibility.Items
{
    public class UiaTreeItem : UiaListItem, IExpandCollapseProvider
    {
        private IUiaExpandCollapseProvider _expandItem;

        protected override int UiaControlType => ControlType.TreeItem.Id;

        public UiaTreeItem(ISupportUia sourceItem, IUiaSelectionItemProvider selectItem, UiaItem uiaParent = null, ISupportUiaContainer sourceContainer = null, 
            Control rootControl = null, IUiaScrollItemProvider scrollItem = null, IUiaInvokeProvider invokeItem = null, IUiaExpandCollapseProvider expandItem = null,
            string uiaName = null, Control itemControl = null, object objectToCache = null)
            : base (sourceItem, selectItem, uiaParent, sourceContainer, rootControl, scrollItem, invokeItem, uiaName, itemControl, objectToCache)
        {
            // When null, GetPatternProvider does not offer Expand/Collapse, and Expand and
            // Collapse do nothing.
            _expandItem = expandItem;
        }
        public override object GetPatternProvider(int patternId)
        {
            // Checked before the base, so UiaListItem answers the invoke, scroll item and
            // selection item patterns.
            if (_expandItem != null && patternId == ExpandCollapsePatternIdentifiers.Pattern.Id)
                return this;
            return base.GetPatternProvider(patternId);
        }

        #region IExpandCollapseProvider
        public ExpandCollapseState ExpandCollapseState => _expandItem.ExpandCollapseState;

        /// <summary>
        /// The Ext methods receive this element so the source knows which tree node to expand or
        /// collapse.
        /// </summary>
        public void Collapse() => _expandItem?.CollapseExt(this);

        public void Expand() => _expandItem?.ExpandExt(this);
        #endregion
    }

    /// <summary>
    /// Tree container: selection comes from the selection source exactly as in UiaList, and only
    /// the control type differs.
    /// </summary>
    public class UiaTree : UiaList
    {
        protected override int UiaControlType => ControlType.Tree.Id;

        public UiaTree(ISupportUia sourceItem, ISupportUiaContainer sourceContainer, IUiaSelectionProvider selectItem,
            UiaItem uiaParent = null, Control rootControl = null, string uiaName = null, Control itemControl = null, object objectToCache = null)
            : base(sourceItem, sourceContainer, selectItem, uiaParent, rootControl, uiaName, itemControl, objectToCache)
        {
        }
    }
}
