// Written from its callers (241's C1TreeViewItem and its lines, 187's ExpandMode): the tree view, the root presenter of
// a hierarchy of C1TreeViewItem containers. It selects items by the selection mode (one, several, or ranges with
// Shift and Ctrl), moves the selection and expands or collapses with the keyboard, collapses an item's expanded
// siblings in the single expand mode, raises the items' expand, collapse and click events at the tree level, lets
// the user drag an item onto another one (when AllowDragDrop is set) and gives its top-level items the position
// their connecting lines follow. The licence check runs in its constructor as in the items.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using C1.Util.Licensing;
using C1.WPF.Core;

namespace C1.WPF.TreeView
{
    /// <summary>Shows a hierarchy of items that the user expands, collapses and selects.</summary>
    [TemplatePart(Name = "ScrollViewer", Type = typeof(ScrollViewer))]
    [TemplatePart(Name = "SearchBox", Type = typeof(TextBox))]
    public class C1TreeView : C1HierarchicalPresenter
    {
        private readonly List<C1TreeViewItem> _selectedItems = new List<C1TreeViewItem>();
        private readonly List<C1TreeViewItem> _expandedItems = new List<C1TreeViewItem>();
        private C1TreeViewItem _anchor;
        private Point? _dragStart;
        private TextBox _elementSearchBox;

        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(
            nameof(SelectionMode), typeof(C1SelectionMode), typeof(C1TreeView), new PropertyMetadata(C1SelectionMode.Single,
                (d, e) => ((C1TreeView)d).ClearSelection()));

        public static readonly DependencyProperty ExpandModeProperty = DependencyProperty.Register(
            nameof(ExpandMode), typeof(ExpandMode), typeof(C1TreeView), new PropertyMetadata(ExpandMode.Multiple));

        public static readonly DependencyProperty ExpandOnClickProperty = DependencyProperty.Register(
            nameof(ExpandOnClick), typeof(bool), typeof(C1TreeView), new PropertyMetadata(false));

        public static readonly DependencyProperty ShowCheckboxesProperty = DependencyProperty.Register(
            nameof(ShowCheckboxes), typeof(bool), typeof(C1TreeView), new PropertyMetadata(false));

        public static readonly DependencyProperty IsVirtualizingProperty = DependencyProperty.Register(
            nameof(IsVirtualizing), typeof(bool), typeof(C1TreeView), new PropertyMetadata(false));

        public static readonly DependencyProperty AutoScrollModeProperty = DependencyProperty.Register(
            nameof(AutoScrollMode), typeof(AutoScrollMode), typeof(C1TreeView), new PropertyMetadata(AutoScrollMode.VetricalOnly));

        public static readonly DependencyProperty EditTemplateProperty = DependencyProperty.Register(
            nameof(EditTemplate), typeof(DataTemplate), typeof(C1TreeView), null);

        public static readonly DependencyProperty AllowDragDropProperty = DependencyProperty.Register(
            nameof(AllowDragDrop), typeof(bool), typeof(C1TreeView), new PropertyMetadata(false));

        static C1TreeView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TreeView), new FrameworkPropertyMetadata(typeof(C1TreeView)));
        }

        public C1TreeView()
        {
            LicenseHelper.Validate(typeof(C1TreeView), this);
        }

        #region properties

        /// <summary>How many items may be selected, and how.</summary>
        public C1SelectionMode SelectionMode
        {
            get { return (C1SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>Whether expanding an item collapses its expanded siblings (Single).</summary>
        public ExpandMode ExpandMode
        {
            get { return (ExpandMode)GetValue(ExpandModeProperty); }
            set { SetValue(ExpandModeProperty, value); }
        }

        /// <summary>Whether a click on an item expands or collapses it (else a double click does).</summary>
        public bool ExpandOnClick
        {
            get { return (bool)GetValue(ExpandOnClickProperty); }
            set { SetValue(ExpandOnClickProperty, value); }
        }

        /// <summary>Whether the items show check boxes.</summary>
        public bool ShowCheckboxes
        {
            get { return (bool)GetValue(ShowCheckboxesProperty); }
            set { SetValue(ShowCheckboxesProperty, value); }
        }

        /// <summary>Whether each item's children are hosted by a <see cref="C1TreeViewPanel"/> created for it.</summary>
        public bool IsVirtualizing
        {
            get { return (bool)GetValue(IsVirtualizingProperty); }
            set { SetValue(IsVirtualizingProperty, value); }
        }

        /// <summary>Along which axes the tree scrolls to show the focused item.</summary>
        public AutoScrollMode AutoScrollMode
        {
            get { return (AutoScrollMode)GetValue(AutoScrollModeProperty); }
            set { SetValue(AutoScrollModeProperty, value); }
        }

        /// <summary>The template an item edits its header in, unless the item has its own.</summary>
        public DataTemplate EditTemplate
        {
            get { return (DataTemplate)GetValue(EditTemplateProperty); }
            set { SetValue(EditTemplateProperty, value); }
        }

        /// <summary>Whether the user may drag an item onto another one to move it there.</summary>
        public bool AllowDragDrop
        {
            get { return (bool)GetValue(AllowDragDropProperty); }
            set { SetValue(AllowDragDropProperty, value); }
        }

        /// <summary>The item selected last, or null.</summary>
        public C1TreeViewItem SelectedItem => _selectedItems.LastOrDefault();

        /// <summary>The selected items, in the order they were selected.</summary>
        public IList<C1TreeViewItem> SelectedItems => _selectedItems.AsReadOnly();

        /// <summary>The items that are expanded.</summary>
        public IList<C1TreeViewItem> ExpandedItems => _expandedItems.AsReadOnly();

        internal ScrollViewer ScrollViewer { get; private set; }

        internal C1TreeViewPanel Panel => ItemsControlEx.GetItemsHost(this, true) as C1TreeViewPanel;

        #endregion

        #region events

        public event EventHandler<SourcedEventArgs> ItemExpanding;
        public event EventHandler<SourcedEventArgs> ItemExpanded;
        public event EventHandler<SourcedEventArgs> ItemCollapsing;
        public event EventHandler<SourcedEventArgs> ItemCollapsed;
        public event EventHandler<SourcedEventArgs> ItemClick;
        public event EventHandler<ItemPreparedEventArgs> ItemPrepared;
        public event EventHandler<ItemPreparedEventArgs> ItemCleared;

        /// <summary>Occurs when an item is selected or unselected.</summary>
        public event EventHandler SelectionChanged;

        internal void OnItemExpanding(SourcedEventArgs e) => ItemExpanding?.Invoke(this, e);
        internal void OnItemExpanded(SourcedEventArgs e) => ItemExpanded?.Invoke(this, e);
        internal void OnItemCollapsing(SourcedEventArgs e) => ItemCollapsing?.Invoke(this, e);
        internal void OnItemCollapsed(SourcedEventArgs e) => ItemCollapsed?.Invoke(this, e);
        internal void OnItemClick(SourcedEventArgs e) => ItemClick?.Invoke(this, e);

        protected internal override void OnItemPrepared(ItemPreparedEventArgs e)
        {
            base.OnItemPrepared(e);
            if (e.Element is C1TreeViewItem item && ItemsControlFromItemContainer(item) == this)
                UpdateTopLevelPositions();
            ItemPrepared?.Invoke(this, e);
        }

        protected internal override void OnItemCleared(ItemPreparedEventArgs e)
        {
            base.OnItemCleared(e);
            if (e.Element is C1TreeViewItem item)
            {
                _selectedItems.Remove(item);
                _expandedItems.Remove(item);
            }
            ItemCleared?.Invoke(this, e);
        }

        #endregion

        #region selection

        /// <summary>A click or key asks to select (or unselect) the item, with Shift and Ctrl as pressed.</summary>
        internal void HandleSelectionChanging(C1TreeViewItem item, bool select, bool shift, bool ctrl)
        {
            switch (SelectionMode)
            {
                case C1SelectionMode.None:
                    return;
                case C1SelectionMode.Single:
                    item.IsSelected = true;
                    break;
                case C1SelectionMode.Multiple:
                    item.IsSelected = select;
                    break;
                case C1SelectionMode.Extended:
                    if (shift && _anchor != null)
                    {
                        var visible = VisibleItems().ToList();
                        int from = visible.IndexOf(_anchor), to = visible.IndexOf(item);
                        if (from < 0 || to < 0)
                        {
                            item.IsSelected = true;
                            break;
                        }
                        var anchor = _anchor;
                        foreach (var other in _selectedItems.ToList())
                            other.IsSelected = false;
                        for (int i = Math.Min(from, to); i <= Math.Max(from, to); i++)
                            visible[i].IsSelected = true;
                        _anchor = anchor;
                    }
                    else if (ctrl)
                    {
                        item.IsSelected = select;
                    }
                    else
                    {
                        foreach (var other in _selectedItems.Where(i => i != item).ToList())
                            other.IsSelected = false;
                        item.IsSelected = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// An item's IsSelected changed: the selection takes it in or leaves it out; selecting one item in the single
        /// mode, or without Ctrl in the extended mode, unselects the others.
        /// </summary>
        internal void HandleSelectionChange(C1TreeViewItem item, bool isSelected, bool ctrl, bool shift)
        {
            if (isSelected)
            {
                if (SelectionMode == C1SelectionMode.None)
                {
                    item.IsSelected = false;
                    return;
                }
                if (SelectionMode == C1SelectionMode.Single || (SelectionMode == C1SelectionMode.Extended && !ctrl && !shift))
                {
                    foreach (var other in _selectedItems.Where(i => i != item).ToList())
                        other.IsSelected = false;
                }
                if (_selectedItems.Contains(item))
                    return;
                _selectedItems.Add(item);
                if (!shift)
                    _anchor = item;
            }
            else if (!_selectedItems.Remove(item))
            {
                return;
            }
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Unselects every item.</summary>
        public void ClearSelection()
        {
            foreach (var item in _selectedItems.ToList())
                item.IsSelected = false;
            _selectedItems.Clear();
            _anchor = null;
        }

        #endregion

        #region expanding

        /// <summary>An item expanded; in the single expand mode its expanded siblings collapse.</summary>
        internal void RegisterExpandedItem(C1TreeViewItem item)
        {
            if (ExpandMode == ExpandMode.Single)
            {
                foreach (var sibling in _expandedItems.Where(i => i != item && i.ParentItem == item.ParentItem).ToList())
                    sibling.IsExpanded = false;
            }
            if (!_expandedItems.Contains(item))
                _expandedItems.Add(item);
        }

        internal void UnRegisterExpandedItem(C1TreeViewItem item)
        {
            _expandedItems.Remove(item);
        }

        /// <summary>Gives an item its own <see cref="C1TreeViewPanel"/> to host its children.</summary>
        internal void CreateItemsPanelTemplate(C1TreeViewItem container)
        {
            container.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(C1TreeViewPanel)));
        }

        #endregion

        #region keyboard

        /// <summary>
        /// Moves the selection with Up and Down (Home and End: to the first and last item that shows), expands with
        /// Right (or moves to the first child of an expanded item) and collapses with Left (or moves to the parent).
        /// </summary>
        internal void OnKeyDown(C1KeyEventArgs e)
        {
            var current = SelectedItem;
            var visible = VisibleItems().ToList();
            if (visible.Count == 0)
                return;
            int index = current == null ? -1 : visible.IndexOf(current);
            C1TreeViewItem target = null;
            switch (e.Key)
            {
                case Key.Down:
                    target = visible[Math.Min(index + 1, visible.Count - 1)];
                    break;
                case Key.Up:
                    target = visible[Math.Max(index - 1, 0)];
                    break;
                case Key.Home:
                    target = visible[0];
                    break;
                case Key.End:
                    target = visible[visible.Count - 1];
                    break;
                case Key.Right:
                    if (current == null || !current.HasItems)
                        return;
                    if (!current.IsExpanded)
                        current.IsExpanded = true;
                    else
                        target = ChildContainers(current).FirstOrDefault();
                    e.Handled = true;
                    break;
                case Key.Left:
                    if (current == null)
                        return;
                    if (current.IsExpanded)
                        current.IsExpanded = false;
                    else
                        target = current.ParentItem;
                    e.Handled = true;
                    break;
                default:
                    return;
            }
            if (target != null)
            {
                bool shift = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
                HandleSelectionChanging(target, true, shift, false);
                target.EnsureVisible();
                e.Handled = true;
            }
        }

        /// <summary>Moves the focus to the search box when the template holds one that shows.</summary>
        internal void SetSearchTextBoxFocus()
        {
            if (_elementSearchBox != null && _elementSearchBox.IsVisible)
                _elementSearchBox.Focus();
        }

        #endregion

        #region drag and drop

        /// <summary>Lets the item be dragged (while AllowDragDrop is set) and dropped on.</summary>
        internal void RegisterDragSource(C1TreeViewItem item)
        {
            if (item == null)
                return;
            item.AllowDrop = true;
            item.PreviewMouseLeftButtonDown += OnDragSourceMouseDown;
            item.PreviewMouseMove += OnDragSourceMouseMove;
            item.Drop += OnItemDrop;
        }

        internal void UnregisterDragSource(C1TreeViewItem item)
        {
            if (item == null)
                return;
            item.PreviewMouseLeftButtonDown -= OnDragSourceMouseDown;
            item.PreviewMouseMove -= OnDragSourceMouseMove;
            item.Drop -= OnItemDrop;
        }

        private void OnDragSourceMouseDown(object sender, MouseButtonEventArgs e)
        {
            _dragStart = e.GetPosition(this);
        }

        private void OnDragSourceMouseMove(object sender, MouseEventArgs e)
        {
            if (!AllowDragDrop || _dragStart == null || e.LeftButton != MouseButtonState.Pressed)
                return;
            var moved = e.GetPosition(this) - _dragStart.Value;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;
            _dragStart = null;
            var item = (C1TreeViewItem)sender;
            DragDrop.DoDragDrop(item, new DataObject(typeof(C1TreeViewItem), item), DragDropEffects.Move);
            e.Handled = true;
        }

        /// <summary>Moves the dragged item (one that is its own container) under the item it is dropped on.</summary>
        private void OnItemDrop(object sender, DragEventArgs e)
        {
            var target = (C1TreeViewItem)sender;
            var source = e.Data.GetData(typeof(C1TreeViewItem)) as C1TreeViewItem;
            if (!AllowDragDrop || source == null || source == target || source.IsAncestorOf(target))
                return;
            var owner = ItemsControlFromItemContainer(source);
            if (owner == null || !owner.Items.Contains(source) || owner.ItemsSource != null || target.ItemsSource != null)
                return;
            e.Handled = true;
            owner.Items.Remove(source);
            target.Items.Add(source);
            target.IsExpanded = true;
        }

        #endregion

        #region layout

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ScrollViewer = GetTemplateChild("ScrollViewer") as ScrollViewer;
            _elementSearchBox = GetTemplateChild("SearchBox") as TextBox;
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (e.Action == NotifyCollectionChangedAction.Reset)
                ClearSelection();
            UpdateTopLevelPositions();
        }

        /// <summary>The only top-level item is Exclusive; of several, the first is Root and the last Last.</summary>
        private void UpdateTopLevelPositions()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (!(ItemContainerGenerator.ContainerFromIndex(i) is C1TreeViewItem item))
                    continue;
                item.Position = Items.Count == 1 ? ItemPosition.Exclusive
                    : i == 0 ? ItemPosition.Root
                    : i == Items.Count - 1 ? ItemPosition.Last
                    : ItemPosition.Normal;
            }
        }

        /// <summary>The containers that show (top-level items and the children of expanded items), top to bottom.</summary>
        private IEnumerable<C1TreeViewItem> VisibleItems()
        {
            var stack = new Stack<C1TreeViewItem>(TopContainers(this).Reverse());
            while (stack.Count > 0)
            {
                var item = stack.Pop();
                yield return item;
                if (item.IsExpanded)
                    foreach (var child in ChildContainers(item).Reverse())
                        stack.Push(child);
            }
        }

        private static IEnumerable<C1TreeViewItem> TopContainers(ItemsControl owner)
        {
            for (int i = 0; i < owner.Items.Count; i++)
                if (owner.ItemContainerGenerator.ContainerFromIndex(i) is C1TreeViewItem item)
                    yield return item;
        }

        private static IEnumerable<C1TreeViewItem> ChildContainers(C1TreeViewItem item) => TopContainers(item);

        #endregion
    }
}
