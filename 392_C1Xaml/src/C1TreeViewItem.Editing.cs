// C1TreeViewItem's OnAfterApplyTemplate, ResetExpandButton, StartEditing and FinishEditing, which its template code
// and C1TreeView call, stand in no C1.Xaml part; joined from the WPF copy of the class (618_C1WPF, C1TreeViewItem.cs)
// onto UWP's pointer events, tap helper and focus. Its generated SetCustomDefaultValues, which the constructor calls,
// is written as its base's (C1HierarchicalPresenter's, in the first commit) is: the item's defaults are in its
// properties' metadata.
using System.ComponentModel;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml
{
    public partial class C1TreeViewItem
    {
        private void SetCustomDefaultValues()
        {
        }

        private void OnAfterApplyTemplate()
        {
            if (!_templateLoadedProperly)
            {
                return;
            }
            if (!PlatformIndependent.IsInDesignMode(this))
            {
                InvokeDeferredProperties();
            }
            ResetExpandButton();

            // EnsureVisible may have been called before the template was applied: it only set the flag then
            if (_ensureVisible)
            {
                EnsureVisible();
                _ensureVisible = false;
            }

            // taps and hovering are followed on the header's container, else on the header panel
            FrameworkElement headerContainer = (FrameworkElement)_elementHeaderPanelContainer ?? _elementHeaderPanel;
            if (headerContainer == null)
            {
                return;
            }
            if (_tapHelper != null)
            {
                _tapHelper.FinalizeHelper();
            }
            _tapHelper = new C1TapHelper(headerContainer, true);
            _tapHelper.Tapped += OnTapped;
            _tapHelper.DoubleTapped += OnDoubleTapped;
            headerContainer.PointerEntered -= HeaderContainer_PointerEntered;
            headerContainer.PointerExited -= HeaderContainer_PointerExited;
            headerContainer.PointerEntered += HeaderContainer_PointerEntered;
            headerContainer.PointerExited += HeaderContainer_PointerExited;
        }

        private void ResetExpandButton()
        {
            if (_elementExpandButton != null)
            {
                // handlers are removed before they are added, so repeated calls never subscribe twice
                _elementExpandButton.Checked -= ExpandButton_CheckedChanged;
                _elementExpandButton.Unchecked -= ExpandButton_CheckedChanged;
                if (Items != null && Items.Count > 0)
                {
                    _elementExpandButton.Checked += ExpandButton_CheckedChanged;
                    _elementExpandButton.Unchecked += ExpandButton_CheckedChanged;
                    _elementExpandButton.Visibility = Visibility.Visible;
                }
                else
                {
                    _elementExpandButton.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void ExpandButton_CheckedChanged(object sender, RoutedEventArgs e)
        {
            OnExpandButtonClick();
        }

        internal void StartEditing()
        {
            var template = ActualEditTemplate;
            if (template != null)
            {
                var item = Header;
                _elementHeader.ContentTemplate = template;

                // the edit goes through the parent's editable view when it has one, else through the item
                var cv = ParentPresenter == null ? null : ParentPresenter.ItemsSource as IEditableCollectionView;
                var obj = item as IEditableObject;
                if (cv != null && cv.CurrentEditItem != item)
                {
                    cv.EditItem(item);
                }
                else if (obj != null)
                {
                    obj.BeginEdit();
                }

                LostFocus += C1TreeViewItem_LostFocus;
                this.C1BeginInvoke(ActivateEditor);
                _isEditing = true;
            }
        }

        internal void FinishEditing(bool cancel)
        {
            LostFocus -= C1TreeViewItem_LostFocus;
            if (_isEditing)
            {
                var item = Header;
                var cv = ParentPresenter == null ? null : ParentPresenter.ItemsSource as IEditableCollectionView;
                var obj = item as IEditableObject;
                if (cancel)
                {
                    if (cv != null && cv.CurrentEditItem == item && cv.CanCancelEdit)
                    {
                        cv.CancelEdit();
                    }
                    else if (obj != null)
                    {
                        obj.CancelEdit();
                    }
                }
                else
                {
                    if (cv != null && cv.CurrentEditItem == item)
                    {
                        cv.CommitEdit();
                    }
                    else if (obj != null)
                    {
                        obj.EndEdit();
                    }
                }
                _elementHeader.ContentTemplate = HeaderTemplate;
                _isEditing = false;
                Focus(FocusState.Programmatic);
            }
        }
    }
}
