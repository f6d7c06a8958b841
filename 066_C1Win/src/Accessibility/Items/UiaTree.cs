/*
 * Exposes a tree container to UI Automation. It reuses UiaList, including its always-advertised
 * Selection pattern, and only changes the control type to Tree.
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
    public class UiaTree : UiaList
    {
        /// <inheritdoc />
        protected override int UiaControlType => ControlType.Tree.Id;

        /// <summary>
        /// Forwards every argument to UiaList unchanged and adds no state.
        /// </summary>
        public UiaTree(ISupportUia sourceItem, ISupportUiaContainer sourceContainer, IUiaSelectionProvider selectItem, UiaItem uiaParent = null, Control rootControl = null, string uiaName = null, Control itemControl = null, object objectToCache = null) : base(sourceItem, sourceContainer, selectItem, uiaParent, rootControl, uiaName, itemControl, objectToCache)
        {
        }
    }
}
