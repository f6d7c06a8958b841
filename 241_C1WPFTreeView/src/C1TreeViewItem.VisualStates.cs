/*
 * Moves the item into the Expanded or Collapsed visual state according to IsExpanded;
 * OnApplyTemplate calls it without transitions and the IsExpanded change handler calls it with
 * them.
 */
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Core;

namespace C1.WPF.TreeView
{
    public partial class C1TreeViewItem
    {
        protected void ChangeVisualStateExpandedStates(bool useTransitions)
        {
            if (IsExpanded)
                VisualStateManagerEx.GoToState(this, "Expanded", useTransitions);
            else
                VisualStateManagerEx.GoToState(this, "Collapsed", useTransitions);
        }
    }
}
