/*
 * Connects the freshly resolved template parts to the item. It puts Header into the header part,
 * wires the expand button, and attaches tap and hover handling on each load. It also sets up the
 * checkbox, applies the line and checkbox states, and replays property changes that were deferred.
 * FinalizeUI undoes the header placement so that OnApplyTemplate can run again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using C1.WPF.Core;

namespace C1.WPF.TreeView
{
    public partial class C1TreeViewItem
    {
        private void InitializeUI()
        {
            _elementHeader.IsTabStop = false;
            
            // Placing an element that already has a logical parent throws, so the catch detaches
            // the element and retries.
            try
            {
				_elementHeader.Content = Header;
            }
            catch (Exception)
            {
                FrameworkElement header = Header as FrameworkElement;
                if (header != null)
                {
                    header.RemoveFromParent();
					_elementHeader.Content = Header;
				}
			}

            if (IsUIInitialized)
            {
                ResetExpandButton();

                // Replays an EnsureVisible call that was made before the template existed.
                if (_ensureVisible)
                {
                    EnsureVisible();
                    _ensureVisible = false;
                }

                // HeaderPanelContainer is preferred as the hit target, with HeaderPanel as the
                // fallback.
                var headerContainer = (_elementHeaderPanelContainer ?? _elementHeaderPanel);

                Action initEvents = () =>
                {
                    _tapHelper = new C1TapHelper(headerContainer, true, false, true);
                    _tapHelper.Tapped += OnTapped;
                    _tapHelper.DoubleTapped += OnDoubleTapped;

                    headerContainer.MouseEnter += HeaderContainer_MouseEnter;
                    headerContainer.MouseLeave += HeaderContainer_MouseLeave;
                    headerContainer.TouchLeave += HeaderContainer_TouchLeave;
                };

                // If the item is already loaded, no Loaded event is pending, so the handlers are
                // attached right away; each later Loaded attaches them again after Unloaded has
                // removed them.
                if (IsLoaded)
                    initEvents();

                Loaded += (a, e) =>
                {
                    initEvents();
                };
                Unloaded += (a, e) =>
                {
                    headerContainer.MouseEnter -= HeaderContainer_MouseEnter;
                    headerContainer.MouseLeave -= HeaderContainer_MouseLeave;
                    headerContainer.TouchLeave -= HeaderContainer_TouchLeave;

                    if (_tapHelper != null)
                        _tapHelper.FinalizeHelper();
                    _tapHelper = null;
                };

                ShowCheckBox = TreeView != null && TreeView.ShowCheckboxes;
                if (_elementCheckBox != null)
                {
					_elementCheckBox.SetBinding(Control.HorizontalContentAlignmentProperty, BindingEx.From<C1TreeViewItem>(new Binding(), this, x => x.HorizontalContentAlignment, null));
					_elementCheckBox.SetBinding(Control.VerticalContentAlignmentProperty, BindingEx.From<C1TreeViewItem>(new Binding(), this, x => x.VerticalContentAlignment, null));

					// With selection turned off the checkbox is disabled, because
					// OnIsSelectedChanged copies IsSelected into IsChecked.
					if (TreeView != null && TreeView.SelectionMode == C1SelectionMode.None)
					{
						_elementCheckBox.IsEnabled = false;
					}
				}
            }

            ChangeVisualStateShowLines(false);
            UpdateCheckBoxState(false);

            // In design mode, MeasureOverride does this replay instead.
            if (!this.IsDesignTime())
            {
                InvokeDeferredProperties();
            }
        }

		private void FinalizeUI()
		{
			if (_elementHeader != null)
			{
				_elementHeader.Content = null;
			}
		}
	}
}
