/*
 * Acts as a ListView menu of tool items that, when loaded, finds its enclosing SplitView and the
 * C1FlexViewer above it by walking up the visual tree. It watches the SplitView's pane state to
 * resize its items panel. It opens the matching tool panel on the viewer when an item is clicked
 * or activated with Enter or Space. It also replaces arrow and Tab handling so focus moves item by
 * item and then leaves the menu.
 */
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.FlexViewer
{
    /// <summary>
    /// Represents the tool menu for the <see cref="C1FlexViewer"/> applications.
    /// </summary>
    public class ToolMenu : ListView
    {
        /// <summary>
        /// Nearest SplitView ancestor, set by the Loaded handler; while null, HideOverlay does
        /// nothing and no pane tracking is registered.
        /// </summary>
        private SplitView _rootSplitView;
        /// <summary>
        /// First C1FlexViewer found above the SplitView; while null, item invocation and the
        /// selection reset do nothing.
        /// </summary>
        private C1FlexViewer _fv;

        /// <summary>
        /// Gets the containing SplitView for the host.
        /// </summary>
        internal SplitView RootSplitView
        {
            get
            {
                return _rootSplitView;
            }
        }

        /// <summary>
        /// Hides the tool menu overlay if it is open or visible.
        /// </summary>
        internal void HideOverlay()
        {
            var splitView = _rootSplitView;
            if (splitView != null)
            {
                var mode = splitView.DisplayMode;
                // Only the overlay display modes are closed; an open pane in Inline or
                // CompactInline mode is left as is.
                if (splitView.IsPaneOpen && (mode == SplitViewDisplayMode.CompactOverlay || mode == SplitViewDisplayMode.Overlay))
                {
                    splitView.IsPaneOpen = false;
                }
            }
        }

        /// <summary>
        /// Called only after _rootSplitView has been found, so it is not null-checked here.
        /// </summary>
        private void HandlePaneToggled()
        {
            var root = this.ItemsPanelRoot;
            if (root != null)
            {
                if(_rootSplitView.IsPaneOpen)
                {
                    // Clearing the local values lets the panel fall back to its styled width and
                    // alignment when the pane is open.
                    root.ClearValue(Panel.WidthProperty);
                    root.ClearValue(Panel.HorizontalAlignmentProperty);
                }
                else
                {
                    var mode = _rootSplitView.DisplayMode;
                    // A closed compact pane shows only a strip, so the panel is pinned left at
                    // that width; for example, CompactPaneLength 48 gives a 48-wide panel. Closed
                    // non-compact modes keep whatever values are already set.
                    if (mode == SplitViewDisplayMode.CompactOverlay || mode == SplitViewDisplayMode.CompactInline)
                    {
                        root.SetValue(Panel.WidthProperty, _rootSplitView.CompactPaneLength);
                        root.SetValue(Panel.HorizontalAlignmentProperty, HorizontalAlignment.Left);
                    }
                }
            }
        }

        private void InvokeItem(ToolMenuItem item)
        {
            if(item != null && _fv != null)
            {
                _fv.ShowToolPanel(item.Tool, true);
            }
        }

        private void ToolMenu_Loaded(object sender, RoutedEventArgs e)
        {
            DependencyObject cont = this;
            do
            {
                // Climbs one parent per pass until a SplitView is found or the root returns null.
                cont = VisualTreeHelper.GetParent(cont);
                _rootSplitView = cont as SplitView;
            } while (_rootSplitView == null && cont != null);

            if (_rootSplitView != null)
            {
                // The search continues from the SplitView itself, so only a viewer above the
                // SplitView is found, never one between the menu and the SplitView.
                do
                {
                    cont = VisualTreeHelper.GetParent(cont);
                    _fv = cont as C1FlexViewer;
                } while (_fv == null && cont != null);

                // Re-runs the panel sizing on every IsPaneOpen change; the direct call below
                // applies it once for the current state.
                _rootSplitView.RegisterPropertyChangedCallback(SplitView.IsPaneOpenProperty, (DependencyObject s, DependencyProperty args) =>
                {
                    HandlePaneToggled();
                }
                );
                HandlePaneToggled();
            }
        }

        private void ToolMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                if (_fv != null)
                {
                    // With no active tool, a new selection is dropped at once, so the list shows
                    // no selected item.
                    if (_fv.ActiveTool == FlexViewerTool.None)
                    {
                        this.SelectedIndex = -1;
                    }
                }
            }
        }

        protected override void OnKeyDown(KeyRoutedEventArgs e)
        {
            var fe = FocusManager.GetFocusedElement();
            var focusedItem = fe as ListViewItem;
            switch (e.Key)
            {
                case Windows.System.VirtualKey.Up:
                    TryMoveFocus(FocusNavigationDirection.Up);
                    e.Handled = true;
                    return;
                case Windows.System.VirtualKey.Down:
                    TryMoveFocus(FocusNavigationDirection.Down);
                    e.Handled = true;
                    return;
                case Windows.System.VirtualKey.Tab:
                    var upperKey = CoreWindow.GetForCurrentThread().GetKeyState(Windows.System.VirtualKey.Shift);
                    // Shift held reverses Tab so that it moves upward through the items.
                    var shiftPressed = (upperKey & Windows.UI.Core.CoreVirtualKeyStates.Down) == Windows.UI.Core.CoreVirtualKeyStates.Down;

                    if (focusedItem != null)
                    {
                        var itemIndex = this.IndexFromContainer(focusedItem);
                        // With 5 items, Tab on index 4 leaves the menu through Next, while Tab on
                        // index 2 moves Down to index 3.
                        var isLastItem = itemIndex == this.Items.Count - 1;
                        var isFirstItem = itemIndex == 0;
                        if (!shiftPressed)
                        {
                            if (isLastItem)
                            {
                                TryMoveFocus(FocusNavigationDirection.Next);
                            }
                            else
                            {
                                TryMoveFocus(FocusNavigationDirection.Down);
                            }
                        }
                        else
                        {
                            if (isFirstItem)
                            {
                                TryMoveFocus(FocusNavigationDirection.Previous);
                            }
                            else
                            {
                                TryMoveFocus(FocusNavigationDirection.Up);
                            }
                        }
                    }
                    else if (fe is Control)
                    {
                        if (!shiftPressed)
                        {
                            TryMoveFocus(FocusNavigationDirection.Down);
                        }
                        else
                        {
                            TryMoveFocus(FocusNavigationDirection.Up);
                        }
                    }
                    // Tab is marked handled even when focus is neither an item nor a control, so
                    // the base ListView never processes it.
                    e.Handled = true;
                    return;
                case Windows.System.VirtualKey.Enter:
                case Windows.System.VirtualKey.Space:
                    if (focusedItem != null)
                    {
                        var item = this.ItemFromContainer(focusedItem) as ToolMenuItem;
                        if (item != null)
                        {
                            this.InvokeItem(item);
                            e.Handled = true;
                            return;
                        }
                    }
                    // Enter or Space on anything other than a ToolMenuItem container falls through
                    // to the base handling.
                    break;
            }

            base.OnKeyDown(e);
        }

        private void TryMoveFocus(FocusNavigationDirection direction)
        {
            // Next and Previous follow tab order out of the menu; the directional case focuses the
            // found element only if it is a Control and otherwise does nothing.
            if (direction == FocusNavigationDirection.Previous || direction == FocusNavigationDirection.Next)
            {
                FocusManager.TryMoveFocus(direction);
            }
            else
            {
                var nextElement = FocusManager.FindNextFocusableElement(direction) as Control;
                nextElement?.Focus(FocusState.Programmatic);
            }
        }

        private void ToolMenu_ItemClick(object s, ItemClickEventArgs e)
        {
            // A clicked item that is not a ToolMenuItem becomes null, which InvokeItem ignores.
            InvokeItem(e.ClickedItem as ToolMenuItem);
        }
    }
}
