using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility.Items.BaseInterfaces;

namespace C1.Win.Accessibility.Items
{
    #region ProviderExt - helper class
    /// <summary>
    /// Some useful extension methods for control pattern providers.
    /// </summary>
    public static class ProviderExt
    {
        /// <summary>
        /// Collapses a control and raises patterns event.
        /// </summary>
        public static void CollapseExt(this IUiaExpandCollapseProvider expandCollapseItem, UiaItem uiaItem)
        {
            // Already collapsed means no call and no event; any other state, including partially
            // expanded, gets collapsed.
            if (expandCollapseItem.ExpandCollapseState == ExpandCollapseState.Collapsed)
                return;

            // The state is read before the action because the event needs both the old value and
            // the value reported afterward.
            var prevValue = expandCollapseItem.ExpandCollapseState;
            expandCollapseItem.Collapse();
            uiaItem.RaiseUiaEvent(
                new AutomationPropertyChangedEventArgs(ExpandCollapsePatternIdentifiers.ExpandCollapseStateProperty, prevValue,
                    expandCollapseItem.ExpandCollapseState));
        }

        /// <summary>
        /// Expands a control and raises patterns event.
        /// </summary>
        public static void ExpandExt(this IUiaExpandCollapseProvider expandCollapseItem, UiaItem uiaItem)
        {
            // Only a fully collapsed item is expanded; expanded, partially expanded and leaf-node
            // states are left unchanged with no event.
            if (expandCollapseItem.ExpandCollapseState != ExpandCollapseState.Collapsed)
                return;

            var prevValue = expandCollapseItem.ExpandCollapseState;
            expandCollapseItem.Expand();
            uiaItem.RaiseUiaEvent(
                new AutomationPropertyChangedEventArgs(ExpandCollapsePatternIdentifiers.ExpandCollapseStateProperty, prevValue,
                    expandCollapseItem.ExpandCollapseState));
        }

        /// <summary>
        /// Invokes a control and raises patterns event.
        /// </summary>
        public static void InvokeExt(this IUiaInvokeProvider invokeItem, UiaItem uiaItem)
        {
            // The event is raised only after Invoke returns, so a throwing Invoke raises nothing.
            invokeItem.Invoke();
            uiaItem.RaiseUiaEvent(InvokePatternIdentifiers.InvokedEvent);
        }

        /// <summary>
        /// Toggles a control and raises patterns event.
        /// </summary>
        public static void ToggleExt(this IUiaToggleProvider toggleItem, UiaItem uiaItem)
        {
            // The new state is read back after Toggle rather than computed, so three-state cycles
            // are reported as the source gives them.
            var prevValue = toggleItem.ToggleState;
            toggleItem.Toggle();
            uiaItem.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(TogglePatternIdentifiers.ToggleStateProperty, prevValue, toggleItem.ToggleState));
        }

        /// <summary>
        /// Adds an item to selection and raises patterns event.
        /// </summary>
        public static void AddToSelectionExt(this IUiaSelectionItemProvider selectionItem, UiaItem uiaItem)
        {
            // The event is raised unconditionally, even if the item was already selected.
            selectionItem.AddToSelection();
            uiaItem.RaiseUiaEvent(SelectionItemPattern.ElementAddedToSelectionEvent);
        }

        /// <summary>
        /// Removes an item from selection and raises patterns event.
        /// </summary>
        public static void RemoveFromSelectionExt(this IUiaSelectionItemProvider selectionItem, UiaItem uiaItem)
        {
            selectionItem.RemoveFromSelection();
            uiaItem.RaiseUiaEvent(SelectionItemPattern.ElementRemovedFromSelectionEvent);
        }

        /// <summary>
        /// Selects an item and raises patterns event.
        /// </summary>
        public static void SelectExt(this IUiaSelectionItemProvider selectionItem, UiaItem uiaItem)
        {
            selectionItem.Select();
            uiaItem.RaiseUiaEvent(SelectionItemPattern.ElementSelectedEvent);
        }
    }
    #endregion
}
