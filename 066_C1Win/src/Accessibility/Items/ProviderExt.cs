/*
 * Extension methods that run a UI Automation provider action and then raise the matching
 * automation event through the given UiaItem. Expand, collapse and toggle save the old state, run
 * the action, and report the old and new values in a property-changed event. Invoke and the
 * selection actions raise their fixed event after the call.
 */
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility.Items.BaseInterfaces;

namespace C1.Win.Accessibility.Items {
    public static class ProviderExt {
        public static void CollapseExt(this IUiaExpandCollapseProvider expandCollapseItem, UiaItem uiaItem) {
            // Only Collapsed is skipped, so an expanded, partially expanded or leaf-node item
            // still has Collapse called and an event raised.
            if (expandCollapseItem.ExpandCollapseState == ExpandCollapseState.Collapsed) {
                return;
            }

            // The old state must be read before Collapse runs, or the event would report the new
            // state twice.
            ExpandCollapseState tempState = expandCollapseItem.ExpandCollapseState;
            expandCollapseItem.Collapse();
            uiaItem.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(ExpandCollapsePattern.ExpandCollapseStateProperty, tempState, expandCollapseItem.ExpandCollapseState));
        }

        public static void ExpandExt(this IUiaExpandCollapseProvider expandCollapseItem, UiaItem uiaItem) {
            // Any state other than Collapsed, including LeafNode, counts as already expanded and
            // raises nothing.
            if (expandCollapseItem.ExpandCollapseState != ExpandCollapseState.Collapsed) {
                return;
            }

            ExpandCollapseState tempState = expandCollapseItem.ExpandCollapseState;
            expandCollapseItem.Expand();
            uiaItem.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(ExpandCollapsePattern.ExpandCollapseStateProperty, tempState, expandCollapseItem.ExpandCollapseState));
        }

        public static void InvokeExt(this IUiaInvokeProvider invokeItem, UiaItem uiaItem) {
            invokeItem.Invoke();
            uiaItem.RaiseUiaEvent(InvokePatternIdentifiers.InvokedEvent);
        }

        public static void ToggleExt(this IUiaToggleProvider toggleItem, UiaItem uiaItem) {
            // There is no early return here, so every call raises an event, for example with On as
            // the old value and Off as the new one.
            ToggleState tempState = toggleItem.ToggleState;
            toggleItem.Toggle();
            uiaItem.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(TogglePatternIdentifiers.ToggleStateProperty, tempState, toggleItem.ToggleState));
        }

        public static void AddToSelectionExt(this IUiaSelectionItemProvider selectionItem, UiaItem uiaItem) {
            // The event is raised without checking whether the item was already selected.
            selectionItem.AddToSelection();
            uiaItem.RaiseUiaEvent(SelectionItemPattern.ElementAddedToSelectionEvent);
        }

        public static void RemoveFromSelectionExt(this IUiaSelectionItemProvider selectionItem, UiaItem uiaItem) {
            selectionItem.RemoveFromSelection();
            uiaItem.RaiseUiaEvent(SelectionItemPattern.ElementRemovedFromSelectionEvent);
        }

        public static void SelectExt(this IUiaSelectionItemProvider selectionItem, UiaItem uiaItem) {
            selectionItem.Select();
            uiaItem.RaiseUiaEvent(SelectionItemPattern.ElementSelectedEvent);
        }
    }
}
