/*
 * A ListView that shows a combo box's item list and defers item rendering to its owner. Key
 * presses go to the owning combo box, and clicks become item selections by index in the combo
 * box's collection view. Each item's content is built in two steps:
 * PrepareContainerForItemOverride parks the item in the container's Tag, and the Content callback
 * registered in GetContainerForItemOverride then swaps in the combo box's own item view. ComboBox
 * must be set before any key, click or content event arrives.
 */
using C1.CollectionView;
using C1.Core;
using C1.UWP.CollectionView;
using C1.UWP.Core;
using System;
using System.Linq.Expressions;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.UWP.Input
{
  internal class ComboBoxDropDownView : ListView
  {
    /// <summary>
    /// Gets or sets a value indicating the <see cref="C1ComboBox"/> owner of the <see cref="ComboBoxDropDownView"/>.
    /// </summary>
    internal C1ComboBox ComboBox { get; set; }

    /// <summary>
    /// Gets or sets the value indicating the text color.
    /// </summary>
    internal Brush TextColor { get; set; }

    /// <summary>
    /// The base ListView gets no key handling, so list navigation is left entirely to the combo
    /// box.
    /// </summary>
    protected override void OnKeyDown(KeyRoutedEventArgs e)
    {
      ComboBox.ProcessKeyboardHandling(e.Key);
    }
    internal void SetTextColor(Windows.UI.Xaml.Media.Brush color)
    {
      TextColor = color;
    }

    /// <summary>
    /// A null view clears ItemsSource; otherwise the view is wrapped before binding.
    /// </summary>
    internal void SetSource(ICollectionView<object> collectionView)
    {
      this.ItemsSource = collectionView != null ? new C1CollectionView<object>(collectionView) : null;
    }

    private void OnDropDownViewLoaded(object sender, RoutedEventArgs e)
    {
      ComboBox.ShowDropdownViewSelectedItem();
      if (!ComboBox.IsEditable || !ComboBox.IsFocused)
        Focus();
    }

    protected override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      // Clearing the transitions stops item containers from animating in.
      this.ItemContainerTransitions.Clear();
    }

    private void OnDropDownViewItemClick(object sender, ItemClickEventArgs e)
    {
      // The flag lets the header's TextChanged handler skip the text change that this selection
      // causes. It resets the flag when it sees it.
      ComboBox.DropDownListItemClicked = true;
      ComboBox.OnItemSelected(ComboBox.CollectionView.IndexOf(e.ClickedItem), true);
    }

    protected override DependencyObject GetContainerForItemOverride()
    {
      var container = new ListViewItem();
      container.RegisterPropertyChangedCallback(ListViewItem.ContentProperty, new DependencyPropertyChangedCallback(ContentPropertyChanged));
      return container;
    }

    /// <summary>
    /// A non-null Tag marks a container just prepared. Tag is cleared before Content is replaced
    /// because that assignment fires this callback again, and the null Tag ends it there.
    /// </summary>
    private void ContentPropertyChanged(DependencyObject o, DependencyProperty e)
    {
      ListViewItem container = o as ListViewItem;
      if (container.Tag != null)
      {
        // Rebind pressed items color
        RebindPressedBackgroundColor(container);

        object item = container.Tag;
        container.Tag = null;
        container.Content = ComboBox.GetItemView(item);
      }
    }

    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
      ListViewItem itemContainer = element as ListViewItem;
      base.PrepareContainerForItemOverride(element, item);
      // The template is dropped so that the combo box's item view, not a template, renders the
      // item.
      itemContainer.ContentTemplate = null;
      itemContainer.Tag = item;
    }

    private void RebindPressedBackgroundColor(ListViewItem listItem)
    {
      DependencyObject itemHostPanel = VisualTreeHelper.GetChild(listItem, 0);
      if (itemHostPanel != null && itemHostPanel is ListViewItemPresenter)
      {
        ListViewItemPresenter lvip = itemHostPanel as ListViewItemPresenter;        
        // Colours are rebound only when the combo box uses a selected background other than the
        // theme header default.
        if(lvip != null && ComboBox.SelectedBackgroundColor != ColorEx.ThemeHeaderBackgroundColor)
        {           
          lvip.SetBinding(ListViewItemPresenter.PressedBackgroundProperty, ComboBox, x => x.SelectedBackgroundColor);
          lvip.SetBinding(ListViewItemPresenter.SelectedBackgroundProperty, ComboBox, x => x.SelectedBackgroundColor);
        }
      }
    }
  }
}
