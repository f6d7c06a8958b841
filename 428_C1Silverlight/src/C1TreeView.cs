using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Automation.Provider;
using System.Windows.Threading;

namespace C1.Silverlight
{
	/// <summary>
	/// Displays hierarchical data as an expandable tree of <see cref="C1TreeViewItem"/> nodes.
	/// </summary>
	[TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
	[System.Windows.TemplateVisualState(Name = "InvalidUnfocused", GroupName = "ValidationStatesStates")]
	[StyleTypedProperty(Property = "ScrollBarStyle", StyleTargetType = typeof(System.Windows.Controls.Primitives.ScrollBar))]
	[System.Windows.TemplateVisualState(Name = "InvalidFocused", GroupName = "ValidationStatesStates")]
	[TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
	[TemplatePart(Name = "Scroll", Type = typeof(ScrollViewer))]
	[System.Windows.TemplateVisualState(Name = "Valid", GroupName = "ValidationStatesStates")]
	[TemplatePart(Name = "Root", Type = typeof(Grid))]
	[StyleTypedProperty(Property = "ValidationDecoratorStyle", StyleTargetType = typeof(C1ValidationDecorator))]
	public class C1TreeView : C1HierarchicalPresenter
	{
		internal const string ScrollElementName = "Scroll";
		internal const string RootElementName = "Root";
		AutomationPeer _peer;

		/// <summary>
		/// Create automapation peer
		/// </summary>
		/// <returns>AutomationPeer</returns>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			// The peer is created once and reused. When the factory supplies none, the base peer
			// is used.
			if (_peer == null)
			{
				_peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1TreeView));
			}

			if (_peer == null)
			{
				return base.OnCreateAutomationPeer();
			}

			return _peer;
		}

		/// <summary>
		/// Gets control that indicates drop target for valid move operation.
		/// </summary>
		/// <remarks>
		/// If you want to use your own marker, just declare it in template 
		/// with name 'DropArrow'.
		/// Element should be implementation of <see cref="FrameworkElement"/> 
		/// class.
		/// </remarks>
		public FrameworkElement DragDropArrowMarker { get { return _dropArrow; } }
		/// <summary>
		/// Gets control that indicates move position for valid move operation.
		/// </summary>
		/// <remarks>
		/// If you want to use your own marker, just declare it in template 
		/// with name 'DropLine'.
		/// Element should be implementation of <see cref="FrameworkElement"/> 
		/// class.
		/// </remarks>
		public FrameworkElement DragDropLineMarker { get { return _dropLine; } }

		long _lastKeyTicks;
		string _searchBuffer;

		C1DragDropManager _dragDropManager;
		C1RangeSelectionManager _selectionManager;

		/// <summary>
		/// Gets TreeViewPanel
		/// </summary>
		protected internal C1TreeViewPanel Panel
		{
			get
			{
				if (_panel == null)
				{
					// Resolved lazily because the items host exists only after the template and
					// panel are generated. The first successful lookup also triggers a measure.
					_panel = this.GetItemsHost(true) as C1TreeViewPanel;
					if (_panel != null)
					{
						UpdateViewport();
					}
				}

				return _panel;
			}
		}

		/// <summary>
		/// Identifies the <see cref="IsVirtualizing"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsVirtualizingProperty =
			DependencyProperty.Register("IsVirtualizing", typeof(bool),
				typeof(C1TreeView), new PropertyMetadata(false));

		/// <summary>
		/// Gets or sets property to apply or remove virtual loading of treeview items. 
		/// </summary>
		/// <remarks>
		/// Default value is false.
		/// </remarks>
		public bool IsVirtualizing
		{
			get { return (bool)GetValue(IsVirtualizingProperty); }
			set { SetValue(IsVirtualizingProperty, value); }
		}

		/// <summary>
		/// Wires events and the drag and selection managers once, from the constructor and before
		/// any template is applied.
		/// </summary>
		private void SetCustomDefaultValues()
		{
			this.IsTabStop = true;

			// add events
			KeyDown += (s, e) =>
			{
				HandleKey(new C1KeyEventArgs(e));
			};

			MouseEnter += (s, e) =>
			{
				ForceMouseOver = IsMouseOver = true;
			};

			MouseLeave += (s, e) =>
			{
				ForceMouseOver = IsMouseOver = false;
			};

			// init drag and drop
			_dragDropManager = new C1DragDropManager();
			_dragDropManager.RegisterDropTarget(this, true);
			_dragDropManager.DragOver += OnDragOver;
			_dragDropManager.DragDrop += OnDragDrop;
			this.DragOver += HandleDragOver;
			this.DragDrop += HandleDragDrop;

			// init selection
			SelectedItems = new List<C1TreeViewItem>();
			SelectionMode = C1SelectionMode.Single;
			_selectionManager = new C1RangeSelectionManager();
			_selectionManager.SelectionChanged += new EventHandler<SelectionChangedEventArgs<int>>(_selectionManager_SelectionChanged);
			SelectionModeChanged += OnSelectionModeChanged;

			// expand mode
			_expandedItems = new List<WeakReference>();

			InitializePresenter(this, null);
		}

		void OnSelectionModeChanged(object sender, PropertyChangedEventArgs<C1SelectionMode> e)
		{
			this._selectionManager.SelectionMode = SelectionMode;
			// Any edit in progress is committed without moving focus when the selection mode
			// changes.
			FinishEditing(false, false);
		}

		void _selectionManager_SelectionChanged(object sender, SelectionChangedEventArgs<int> e)
		{
			// Any edit in progress is committed without moving focus before the selection changes.
			FinishEditing(false, false);
			
			// Starts with every previously selected item. Each one still selected is taken out
			// below, so what remains at the end is exactly the deselected set.
			IList removedItems = new List<C1TreeViewItem>(SelectedItems);
			IList addedItems = new List<C1TreeViewItem>();
			SelectedItems.Clear();

			foreach (int index in _selectionManager.SelectedItems)
			{
				// Indexes from the range manager can outlast a shorter item list. Indexes past the
				// end are ignored, and since the loop breaks, so is every later one.
				if (index >= _itemList.Count)
				{
					break;
				}
				
				// Remove returns false only for items that were not selected before, so those are
				// the newly added ones.
				if (!((List<C1TreeViewItem>)removedItems).Remove(_itemList[index]))
				{
                    _itemList[index].IsSelected = true;
					addedItems.Add(_itemList[index]);
				}
				
				SelectedItems.Add(_itemList[index]);
			}

			foreach (C1TreeViewItem item in removedItems)
			{
				item.IsSelected = false;
			}

			// SelectedItem follows the manager's current index, which is not necessarily the first
			// of SelectedItems.
			SelectedItem = _selectionManager.SelectedItem.HasValue ? _itemList[_selectionManager.SelectedItem.Value] : null;

			if (SelectedItem != null)
				SelectedItem.EnsureVisible();

			// raise public event
			if (this.SelectionChanged != null)
			{
				this.SelectionChanged(this, new SelectionChangedEventArgs(removedItems, addedItems));
			}
		}

		private void OnAfterApplyTemplate()
		{
			// In virtualizing mode any earlier panel is discarded, so the panel template is
			// recreated and the scroll offsets are bound again.
			if (IsVirtualizing)
			{
				if (_panel != null)
				{
					_panel = null;
					ItemsPanel = null;
				}

				this.InitializeScrollViewerPart();
				this.CreateItemsPanelTemplate(this);
			}

			// set drag markers
			_dropLine = GetTemplateChild("DropLine") as FrameworkElement;
			_dropArrow = GetTemplateChild("DropArrow") as FrameworkElement;

			_searchTextBox = new TextBox();
			// Registered with handledEventsToo set to true, so text input still arrives after the
			// TextBox has marked it handled.
			_searchTextBox.AddHandler(TextBox.TextInputEvent, new System.Windows.Input.TextCompositionEventHandler(OnSearchTextBoxTextInput), true);

			// A zero-size, unstyled TextBox only serves as a focus target that receives text for
			// type-ahead search. It is never visible.
			_searchTextBox.Width = _searchTextBox.Height = _searchTextBox.MinWidth = _searchTextBox.MinHeight = 0;
			_searchTextBox.Style = null;

			_elementRoot.Children.Add(_searchTextBox);

			if (_dropLine != null)
			{
				// The markers are moved from the template into the drag manager's canvas, because
				// drag positions are computed relative to that canvas.
				_dropLine.RemoveFromParent();
				_dragDropManager.Canvas.Children.Add(_dropLine);
			}

			if (_dropArrow != null)
			{
				_dropArrow.RemoveFromParent();
				_dragDropManager.Canvas.Children.Add(_dropArrow);
			}
		}

		private void OnSearchTextBoxTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
		{
			SearchAndNaigation(this._searchTextBox.Text);
		}

		internal void SetSearchTextBoxFocus()
		{
			if (AutoSearch && _currentEditItem == null && _searchTextBox != null)
				_searchTextBox.Focus();
		}

		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return (item is C1TreeViewItem);
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new C1TreeViewItem();
		}

		protected override void ClearContainerForItemOverride(DependencyObject element, object item)
		{
			base.ClearContainerForItemOverride(element, item);

			// un register item
			UnregisterDragSource(element as C1TreeViewItem);

			if(element is C1TreeViewItem)
				(element as C1TreeViewItem).IsPrepared = false;
			// remove from selection list
			ClearSelection(element);
		}

		private DataTemplate GetItemDataTemplate(C1TreeViewItem tItem, object dataItem)
		{
			DataTemplate selected = null;
			if (ItemTemplateSelector != null)
			{
				selected = ItemTemplateSelector.SelectTemplate(dataItem, tItem);
			}

			// An explicit ItemTemplate takes precedence over anything the selector returned.
			if (ItemTemplate != null)
			{
				selected = ItemTemplate;
			}

			return selected;
		}

		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			base.PrepareContainerForItemOverride(element, item);

			// tree node
			C1TreeViewItem tItem = element as C1TreeViewItem;

			// register item
			RegisterDragSource(tItem);

			if (IsVirtualizing && tItem.IsNullOfPanel())
				CreateItemsPanelTemplate(tItem);
			// frame element
			FrameworkElement flmt = element as FrameworkElement;
			if (flmt != null)
			{
				// header template
				DataTemplate header;

				// set templates:
				// * determine if hierarchy needed
                if(tItem != item)
                {
                    // Items that are their own containers skip template selection and keep their
                    // own hierarchy.
                    header = GetItemDataTemplate(tItem, item);
                    if (header is HierarchicalDataTemplate)
                    {
                        // hierarchical template
                        HierarchicalDataTemplate t = header as HierarchicalDataTemplate;
						flmt.SetBinding(C1TreeViewItem.ItemsSourceProperty, t.ItemsSource);
                        // set item template
                        if (t.ItemTemplate == null)
                        {
                            tItem.ItemTemplate = ItemTemplate;
                        }
                        else
                        {
                            tItem.ItemTemplate = t.ItemTemplate;
                        }
                    }
                }

				// apply binding
				flmt.SetBinding<C1TreeView>(FontFamilyProperty, this, tv => tv.FontFamily);
				flmt.SetBinding<C1TreeView>(FontSizeProperty, this, tv => tv.FontSize);
				flmt.SetBinding<C1TreeView>(FontStretchProperty, this, tv => tv.FontStretch);
				flmt.SetBinding<C1TreeView>(FontStyleProperty, this, tv => tv.FontStyle);
				flmt.SetBinding<C1TreeView>(FontWeightProperty, this, tv => tv.FontWeight);
				flmt.SetBinding<C1TreeView>(ForegroundProperty, this, tv => tv.Foreground);
				flmt.SetBinding<C1TreeView>(C1TreeViewItem.SelectedBackgroundProperty, this, tv => tv.SelectedBackground);
				flmt.SetBinding<C1TreeView>(C1TreeViewItem.MouseOverBrushProperty, this, tv => tv.MouseOverBrush);
				flmt.SetBinding<C1TreeView>(C1TreeViewItem.EditTemplateProperty, this, tv => tv.EditTemplate);
				
				// apply lines
				C1TreeViewItem treeItem = flmt as C1TreeViewItem;
				if (treeItem != null)
				{
					treeItem.SetBinding<C1TreeView>(C1TreeViewItem.ShowLinesProperty, this, x => x.ShowLines);
					treeItem.SetBinding<C1TreeView>(C1TreeViewItem.LineStrokeProperty, this, x => x.LineStroke);
					treeItem.SetBinding<C1TreeView>(C1TreeViewItem.LineThicknessProperty, this, x => x.LineThickness);
					treeItem.SetBinding<C1TreeView>(C1TreeViewItem.LineDashArrayProperty, this, x => x.LineDashArray);

					// set position
					treeItem.Position = GetItemPositionFromItem(item);
					// A new last item changes the previous last item's position from Last to
					// Normal (or Root), so its connecting line is redrawn.
					if (treeItem.Position == ItemPosition.Last && Items.Count > 1)
					{
						C1TreeViewItem beforeItem = TreeViewItemFromIndex(Items.Count - 2);
						if (beforeItem != null)
						{
							beforeItem.Position = GetItemPositionFromIndex(Items.Count - 2);
						}
					}
				}
			}
		}

		/// <summary>
		/// Occurs when item drag operation is started.
		/// </summary>
		public event DragDropEventHandler DragStart;

		/// <summary>
		/// Called when dragging of item is starting
		/// </summary>
		/// <param name="source">Source of event</param>
		/// <param name="e">Drag and drop arguments</param>
		protected virtual void OnDragStart(object source, DragDropEventArgs e)
		{
			if (!AllowDragDrop)
			{
				e.Effect = DragDropEffect.None;
				return;
			}
			if (this.DragStart != null)
			{
				this.DragStart(source, e);
			}
		}

		/// <summary>
		/// Occurs when item drag operation is in progress.
		/// </summary>
		public event DragDropEventHandler DragOver;

		/// <summary>
		/// Called when element is dragged over <see cref="C1TreeView"/>
		/// </summary>
		/// <param name="source">Source of event</param>
		/// <param name="e">Drag and drop parameters</param>
		protected virtual void OnDragOver(object source, DragDropEventArgs e)
		{
			if (!AllowDragDrop)
			{
				e.Effect = DragDropEffect.None;
				return;
			}
			if (this.DragOver != null)
			{
				this.DragOver(source, e);
			}
		}

		/// <summary>
		/// Occurs when dragged item were dropped.
		/// </summary>
		public event DragDropEventHandler DragDrop;

		/// <summary>
		/// Called when the dragging of items is completed.
		/// </summary>
		/// <remarks>
		/// Normally you don't have to do anything here.
		/// Default handling is done in <see cref="C1TreeView"/>.
		/// </remarks>
		/// <param name="source">Source of event</param>
		/// <param name="e">Drag and drop parameters</param>
		protected virtual void OnDragDrop(object source, DragDropEventArgs e)
		{
			if (!AllowDragDrop)
			{
				e.Effect = DragDropEffect.None;
				return;
			}
			if (this.DragDrop != null)
			{
				this.DragDrop(source, e);
			}
		}

		/// <summary>
		/// Occurs when the selected item has been changed.
		/// </summary>
		public event SelectionChangedEventHandler SelectionChanged;

		/// <summary>
		/// Occurs when before tree view selection has been changed
		/// </summary>
		public event SelectionChangingEventHandler SelectionChanging;

		/// <summary>
		/// Occurs when user clicked on item.
		/// </summary>
		public event EventHandler<SourcedEventArgs> ItemClick;

		/// <summary>
		/// Called when user click item.
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected internal virtual void OnItemClick(SourcedEventArgs e)
		{
			if (this.ItemClick != null)
			{
				this.ItemClick(this, e);
			}
		}

		/// <summary>
		/// Occurs when item begins to expand
		/// </summary>
		public event EventHandler<SourcedEventArgs> ItemExpanding;

		/// <summary>
		/// Called when item in <see cref="C1TreeView"/> is being expanded
		/// </summary>
		/// <param name="e">Base event args</param>
		protected internal virtual void OnItemExpanding(SourcedEventArgs e)
		{
			if (this.ItemExpanding != null)
			{
				this.ItemExpanding(this, e);
			}
		}
		/// <summary>
		/// Occurs when item has expanded
		/// </summary>
		public event EventHandler<SourcedEventArgs> ItemExpanded;

		/// <summary>
		/// Called when item in <see cref="C1TreeView"/> has been expanded
		/// </summary>
		/// <param name="e">Base event args</param>
		protected internal virtual void OnItemExpanded(SourcedEventArgs e)
		{
			if (this.ItemExpanded != null)
			{
				this.ItemExpanded(this, e);
			}
		}

		/// <summary>
		/// Occurs when item begins to collapse
		/// </summary>
		public event EventHandler<SourcedEventArgs> ItemCollapsing;

		/// <summary>
		/// Called when item in <see cref="C1TreeView"/> is being collapsed
		/// </summary>
		/// <param name="e">Base event args</param>
		protected internal virtual void OnItemCollapsing(SourcedEventArgs e)
		{
			if (this.ItemCollapsing != null)
			{
				this.ItemCollapsing(this, e);
			}
		}

		/// <summary>
		/// Occurs when item has collapsed
		/// </summary>
		public event EventHandler<SourcedEventArgs> ItemCollapsed;

		/// <summary>
		/// Called when item in <see cref="C1TreeView"/> has been collapsed
		/// </summary>
		/// <param name="e">Base event args</param>
		protected internal virtual void OnItemCollapsed(SourcedEventArgs e)
		{
			if (this.ItemCollapsed != null)
			{
				this.ItemCollapsed(this, e);
			}
		}

		/// <summary>
		/// Identifies the <see cref="AutoSearchResetDelay"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AutoSearchResetDelayProperty =
			DependencyProperty.Register("AutoSearchResetDelay",
			typeof(int),
			typeof(C1TreeView),
			new PropertyMetadata(400));

		void SetAutoSearchResetDelayValue(int value)
		{
			// Negative delays are stored as 0, which makes every key press start a fresh search.
			SetValue(AutoSearchResetDelayProperty, Math.Max(0, value));
		}

		// for auto search
		int _selectedItemIndex;

		/// <summary>
		/// Gets or sets the numbers that reset delay.
		/// </summary>
		/// <remarks>
		/// Default value is 400.
		/// </remarks>
		public int AutoSearchResetDelay
		{
			get { return (int)GetValue(AutoSearchResetDelayProperty); }
			set { SetAutoSearchResetDelayValue(value); }
		}

		/// <summary>
		/// Occurs when AutoSearchBuffer is diffrent from previous.
		/// </summary>
		public event EventHandler<AutoSearchBufferChangedEventArgs> AutoSearchBufferChanged;

		/// <summary>
		/// Called when AutoSearchBuffer is diffrent from previous.
		/// </summary>
		/// <param name="e">The <see cref="AutoSearchBufferChangedEventArgs"/> instance containing the event data.</param>
		protected internal virtual void OnAutoSearchBufferChanged(AutoSearchBufferChangedEventArgs e)
		{
			if (this.AutoSearchBufferChanged != null && AutoSearch)
			{
				this.AutoSearchBufferChanged(this, e);
			}
		}

		/// <summary>
		/// Called when the collection of items changes.
		/// </summary>
		/// <remarks>
		/// This implementation insures that all the items in the collection
		/// are represented as <see cref="C1TreeViewItem"/> controls.
		/// </remarks>
		/// <param name="e">Notify collection changed event arguments</param>
		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
		{
			base.OnItemsChanged(e);

			if(!PlatformIndependent.IsInDesignMode(this))
				ResetSelection();

			// set position
			if (e.Action == NotifyCollectionChangedAction.Remove)
			{
				// After a removal, first, last and only items may change, so every realized
				// sibling's position is recomputed.
				for (int i = 0; i < Items.Count; i++)
				{
					C1TreeViewItem item = TreeViewItemFromIndex(i);
					if (item != null)
					{
						item.Position = GetItemPositionFromIndex(i);
					}
				}
			}

			if (e.NewItems != null)
			{
				foreach (object item in e.NewItems)
				{
					C1HierarchicalPresenter control = item as C1HierarchicalPresenter;
					if (control != null)
					{
						control.InitializePresenter(this, this);
					}
				}
			}

			if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				ClearSelection();
			}
		}

		internal void ResetSelection()
		{
			if (_selectionManager != null && _selectionManager.SelectedItems.Count != 0)
				ClearSelection();
		}

		internal void OnKeyDown(C1KeyEventArgs e)
		{
			if (!KeyboardUtil.Ctrl && !KeyboardUtil.Shift)
			{
				if (AutoSearch && _currentEditItem == null)
				{
					// auto search
					long currentTicks = DateTime.Now.Ticks;
					// The time since the previous key press, measured in ticks. A pause of at
					// least AutoSearchResetDelay milliseconds (400 by default) starts a new search
					// word.
					TimeSpan span = new TimeSpan(currentTicks - _lastKeyTicks);

					_lastKeyTicks = currentTicks;
					if (span.TotalMilliseconds >= AutoSearchResetDelay) // reset key buffer
					{
						_searchBuffer = string.Empty;
					}
				}
				HandleKey(e);
			}
		}

		bool _isSearched; //If a specified character is searched.

		private void SearchAndNaigation(string keyString)
		{
			_isSearched = false;
			if (!AutoSearch)
				return;
			bool searched = false;
			// Typed characters accumulate, so typing "ab" quickly searches for "ab" rather than
			// for "b".
			_searchBuffer = _searchBuffer + keyString;
			AutoSearchBufferChangedEventArgs args = new AutoSearchBufferChangedEventArgs(_searchBuffer);
			OnAutoSearchBufferChanged(args);
			List<int> searchedIndexes = args.Indexes;
			// With no client handler and virtualization on, matches come from the item data,
			// because containers for off-screen items may not exist.
			if (AutoSearchBufferChanged == null && IsVirtualizing)
				searchedIndexes = SearchTextFromPrimaryData(_searchBuffer);
			else
				searchedIndexes = args.Indexes;
			searched = PerformAutoSearch(_searchBuffer, searchedIndexes);
			// An unsuccessful buffer is dropped, so the next character starts over.
			if (!searched)
				_searchBuffer = string.Empty;
			// The hidden box is emptied after every keystroke, so each TextInput event carries
			// only the newly typed text.
			this._searchTextBox.Text = string.Empty;
		}

		private void HandleKey(C1KeyEventArgs e)
		{
			if (KeyboardNavigation)
			{
				bool handled = false;
				C1TreeViewItem node = SelectedItem;
				if (node != null && node.IsEnabled && node.Visibility == Visibility.Visible)
				{
					switch (e.Key)
					{
						case Key.Down:
							node = node.NextVisibleNode;
							handled = true;
							break;
						case Key.Up:
							node = node.PrevVisibleNode;
							handled = true;
							break;
						case Key.Right:
							// Right expands a collapsed parent and keeps the selection on it.
							// Otherwise Right moves to the next visible node.
							if (!node.IsExpanded && node.Items.Count > 0)
							{
								node.Expand();
								node = null;
							}
							else
							{
								node = node.NextVisibleNode;
							}
							handled = true;
							break;
						case Key.Add:
							if (!node.IsExpanded && node.Items.Count > 0)
							{
								node.Expand();
								node = null;
							}
							handled = true;
							break;
						case Key.Left:
							// Left collapses an expanded node. Otherwise Left moves to the parent.
							if (node.IsExpanded)
							{
								node.Collapse();
								node = null;
							}
							else
							{
								node = node.ParentItem;
							}
							handled = true;
							break;
						case Key.Subtract:
							if (node.IsExpanded)
							{
								node.Collapse();
								node = null;
							}
							handled = true;
							break;
						case Key.Home:
							if (IsVirtualizing)
							{
								HandleHomeKey();
								handled = true;
								return;
							}
							
							for (C1TreeViewItem tmp = node.PrevVisibleNode; tmp != null; tmp = tmp.PrevVisibleNode)
							{
								node = tmp;
							}
							handled = true;
							break;
						case Key.End:
							if (IsVirtualizing)
							{
								HandleEndKey();
								handled = true;
								return;
							}

							for (C1TreeViewItem tmp = node.NextVisibleNode; tmp != null; tmp = tmp.NextVisibleNode)
							{
								node = tmp;
							}
							handled = true;
							break;
						case Key.PageUp:
						case Key.PageDown:
							Rect rect = node.Bounds;
							double height = rect.Height;
							
							double viewportHeight = _elementScroll.ViewportHeight;
							// Moves one item at a time until adding the next row would exceed the
							// viewport height. With 20-pixel rows and a 100-pixel viewport, that
							// is a jump of 4 rows.
							while (true)
							{
								C1TreeViewItem tmp = e.Key == Key.PageUp ? node.PrevVisibleNode : node.NextVisibleNode;
								if (tmp == null) break;
								if (height + tmp.Bounds.Height > viewportHeight) break;
								height += tmp.Bounds.Height;
								node = tmp;
							}
							
							handled = true;
							break;
						case Key.F2:
							StartEditing(node);
							handled = true;
							break;
						case Key.Escape:
							FinishEditing(true, true);
							handled = true;
							break;
						case Key.Enter:
							FinishEditing(false, true);
							handled = true;
							break;
						// Keys not listed here are not marked handled.
						default:
							return;
					}
					if (IsVirtualizing)
					{
						if (node != null)
						{
							// Selection is deferred in virtualizing mode, so the panel can realize
							// and arrange the target container first.
							this.Dispatcher.BeginInvoke(new Action(() =>
								{
									node.IsSelected = true;
								}));
						}
					}
					else
					{
						if (node != null)
						{
							node.IsSelected = true;
						}
					}
						
					e.Handled = handled;
				}
			}
		}

		/// <summary>
		/// Starts editing on selected node
		/// </summary>
		public void StartEditing()
		{
			StartEditing(SelectedItem);
		}

		/// <summary>
		/// Starts editing on specified node
		/// </summary>
		/// <param name="item"></param>
		public void StartEditing(C1TreeViewItem item)
		{
			// Only one node is edited at a time. A previous edit is committed first, and nothing
			// starts without an EditTemplate.
			FinishEditing(false, false);

			if (EditTemplate != null && item != null)
			{
				_currentEditItem = item;
				_currentEditItem.StartEditing();
			}
		}

		/// <summary>
		/// Finishes editing on the node
		/// </summary>
		public void FinishEditing()
		{
			FinishEditing(false, true);
		}

		/// <summary>
		/// Finishes editing on the node
		/// </summary>
		/// <param name="cancel">if true - new data are canceled</param>
		/// <param name="focusElement">if true - focus on the item's main element</param>
		public void FinishEditing(bool cancel, bool focusElement)
		{
			if (_currentEditItem != null)
			{
				_currentEditItem.FinishEditing(cancel);
				if (focusElement)
				{
					// Focus returns to the edited item only when requested. Escape and Enter
					// request it.
					_currentEditItem.Focus();
				}
				_currentEditItem = null;
			}
		}

		private bool PerformAutoSearch(string search, List<int> indexes)
		{
			if (AutoSearchBufferChanged != null && indexes != null && indexes.Count != 0)
			{
				return FindItem(indexes);
			}
			else
			{
				if (IsVirtualizing)
				{
					if (indexes == null || indexes.Count == 0)
						return false;
					FindVirtualizationItem(indexes);
					_searchBuffer = string.Empty;
					return true;
				}


				// The search starts after the selected node and wraps to the first node. It stops
				// on returning to the start, so every visible node is tested once.
				C1TreeViewItem start = this.SelectedItem;
				C1TreeViewItem item = start;
				if (item != null)
				{
					item = item.NextVisibleNode;
					if (item == null)
					{
						item = GetFirstNode(true);
					}
					while (item != null && item != start)
					{
						string text = item.Header != null ? GetHeaderText(item) : "";
						if (!string.IsNullOrEmpty(search) && !string.IsNullOrEmpty(text) && text.StartsWith(search, StringComparison.InvariantCultureIgnoreCase))
						{
							// An exact full match clears the buffer, so the next key press begins
							// a new word.
							if (text == search)
							{
								_searchBuffer = string.Empty;
							}
							item.IsSelected = true;
							return true;
						}
						item = item.NextVisibleNode;
						if (item == null)
						{
							item = GetFirstNode(true);
						}
					}
					if (!item._elementHeader.Focus())
					{
						item.Focus();
					}
				}

				return false;
			}
		}

		private C1TreeViewItem GetFirstNode(bool visible)
		{
			C1TreeViewItem firstNode = (C1TreeViewItem)GetContainer(Items[0]);
			// next node
			while (firstNode != null && (!firstNode.IsEnabled || (visible && firstNode.Visibility != Visibility.Visible)))
			{
				firstNode = visible ? firstNode.NextVisibleNode : firstNode.NextNode;
			}
			return firstNode;
		}

		private string GetHeaderText(C1TreeViewItem item)
		{
			return ItemConverter.ConvertToString(item);
		}

		/// <summary>
		/// Finds first item in tree view with specified text.
		/// </summary>
		/// <param name="text">Text of header of item</param>
		/// <returns>Proper tree view item</returns>
		public C1TreeViewItem FindItem(string text)
		{
			return First(CompareItem, text, this) as C1TreeViewItem;
		}

		private bool CompareItem(C1HierarchicalPresenter item, object text)
		{
			// An exact, case-sensitive comparison of the converted text, unlike auto search, which
			// uses a case-insensitive prefix.
			string str = ItemConverter == null ? item.ToString() : ItemConverter.ConvertToString(item);
			return (str.CompareTo(text) == 0);
		}

		/// <summary>
		/// Returns the node located at specified location
		/// </summary>
		/// <param name="position"></param>
		/// <returns></returns>
		public C1TreeViewItem GetNode(Point position)
		{
			return GetNode(null, this, position);
		}

		private C1TreeViewItem GetNode(C1TreeViewItem nearest, C1HierarchicalPresenter currentNode, Point position)
		{
			C1TreeViewItem result = nearest;
			try
			{
				UIElement root = UIElementEx.C1GetRootVisual(this);

				foreach (object item in currentNode.Items)
				{
					C1TreeViewItem node = (C1TreeViewItem)currentNode.GetContainer(item);
					// In virtualizing mode, containers that are not realized have no position and
					// are skipped.
					if (IsVirtualizing && (node == null || !node.IsPrepared))
						continue;
					Point point = node.TransformToVisual(root).Transform(new Point());
					double dy = position.Y - point.Y;
					// Children are in top-to-bottom order, so the first child whose top lies below
					// the point ends the scan. The last child above the point is the candidate,
					// refined through its expanded descendants.
					if (dy <= 0)
					{
						break;
					}
					result = node;
					if (node.IsExpanded && node.Items.Count > 0)
					{
						result = GetNode(result, node, position);
					}
				}
			}
			catch
			{
			}
			return result;
		}

		internal void HandleSelectionChange(C1TreeViewItem item)
		{
			HandleSelectionChange(item, true);
		}

		//Stores last selected item. Needed for shift operation.
		private int __rangeSelectedItem;

		internal void HandleSelectionChanging(C1TreeViewItem item)
		{
			HandleSelectionChanging(item, item.IsSelected);
		}

		internal void HandleSelectionChanging(C1TreeViewItem item, bool isSelected)
		{
			// Rebuilt on every call, so indexes always refer to the current flattened order of the
			// tree.
			_itemList = this.ToList<C1TreeViewItem>();
			if (_itemList.Count > 0 && _itemList.IndexOf(item) >= 0)
			{
				IList addItems = new List<C1TreeViewItem>();
				IList removeItems = new List<C1TreeViewItem>();

				switch (this.SelectionMode)
				{
					case C1SelectionMode.Multiple:
						HandleMultipleRangeSelection(addItems, removeItems, item);
						break;
					case C1SelectionMode.Single:
						HandleSingleSelection(addItems, removeItems, item);
						break;
					case C1SelectionMode.Extended:
						HandleExtendedSelection(addItems, removeItems, item);
						break;
				}

				// Handlers may set Cancel to veto the change. In that case the range manager is
				// never told, and the selection stays as it was.
				SelectionChangingEventArgs e = new SelectionChangingEventArgs(removeItems, addItems);

				if (SelectionChanging != null)
				{
					SelectionChanging(this, e);
				}

				if (!e.Cancel)
				{
					HandleSelectionChange(item, true);
				}
			}
		}

		private void HandleSingleSelection(IList addItems, IList removeItems, C1TreeViewItem item)
		{
			foreach (C1TreeViewItem selectedItem in this.SelectedItems.ToList())
			{
				removeItems.Add(selectedItem);
			}

			// The anchor for later Shift-range selections becomes the clicked item.
			__rangeSelectedItem = _itemList.IndexOf(item);

			addItems.Add(item);
		}

		private void HandleNonConsecutiveSelection(IList addItems, IList removeItems, C1TreeViewItem item)
		{
			if (this.SelectedItems.Contains(item))
			{
				removeItems.Add(item);
			}
			else
			{
				addItems.Add(item);

				__rangeSelectedItem = _itemList.IndexOf(item);
			}
		}

		/// <summary>
		/// Selects the inclusive range between the anchor and the clicked item, in either
		/// direction. With anchor 2 and a click on 5, indexes 2 to 5 are added unless already
		/// selected.
		/// </summary>
		private void HandleConsecutiveSelection(IList addItems, IList removeItems, C1TreeViewItem item)
		{
			int first;
			int last = 0;
			if (_itemList.IndexOf(item) > __rangeSelectedItem)
			{
				first = __rangeSelectedItem;
				last = _itemList.IndexOf(item);
			}
			else
			{
				first = _itemList.IndexOf(item);
				last = __rangeSelectedItem;
			}

			removeItems = this.SelectedItems.ToList();

			for (int index = first; index <= last; index++)
			{
				// Stops at the end of the flattened list if the range runs past it.
				if (index >= _itemList.Count)
					return;

				if (!this.SelectedItems.Contains(_itemList[index]))
				{
					addItems.Add(_itemList[index]);
				}
			}
		}

		private void HandleMultipleRangeSelection(IList addItems, IList removeItems, C1TreeViewItem item)
		{
			HandleConsecutiveSelection(addItems, removeItems, item);

			// After a Ctrl+Shift or Multiple-mode range, the clicked item becomes the new anchor,
			// so the next range starts from it.
			__rangeSelectedItem = _itemList.IndexOf(item);
		}

		private void HandleExtendedSelection(IList addItems, IList removeItems, C1TreeViewItem item)
		{
			// Extended mode picks the behaviour from the modifier keys: Ctrl+Shift gives a range
			// with a moved anchor, Ctrl toggles one item, Shift gives a range from the fixed
			// anchor, and no modifier gives a single selection.
			if (KeyboardUtil.Ctrl && KeyboardUtil.Shift)
			{
				HandleMultipleRangeSelection(addItems, removeItems, item);
			}
			else if (KeyboardUtil.Ctrl)
			{
				HandleNonConsecutiveSelection(addItems, removeItems, item);
			}
			else if (KeyboardUtil.Shift)
			{
				HandleConsecutiveSelection(addItems, removeItems, item);
			}
			else
			{
				HandleSingleSelection(addItems, removeItems, item);
			}
		}

		//Hold flag when processing selection
		bool _isProcessingSelection;
		IList<C1TreeViewItem> _itemList;

		internal void HandleSelectionChange(C1TreeViewItem item, bool isSelected)
		{
			// Guards against re-entry. Setting IsSelected on items inside the manager's callback
			// would otherwise call back into this method.
			if (_isProcessingSelection)
				return;

			_isProcessingSelection = true;
			// build item list
			_itemList = this.ToList<C1TreeViewItem>();
			if (_itemList.Count > 0 && _itemList.IndexOf(item) >= 0)
				_selectionManager.HandleSelectionChange(_itemList.IndexOf(item), isSelected);

			_isProcessingSelection = false;
		}

		internal void ClearSelection(object item)
		{
			if (_isProcessingSelection)
				return;

			_isProcessingSelection = true;

			var toDelItem = item as C1TreeViewItem;
			// The whole selection is cleared when any selected container is being recycled, not
			// only that one item.
			if (toDelItem != null && SelectedItems.Contains(toDelItem))
				_selectionManager.ClearSelection();

			_isProcessingSelection = false;
		}

		internal void ClearSelection()
		{
			if (_isProcessingSelection)
				return;

			_isProcessingSelection = true;
			_selectionManager.ClearSelection();
			// Resets the range anchor to the first item.
			__rangeSelectedItem = 0;
			_isProcessingSelection = false;
		}

		C1TreeViewItem _currentEditItem;

		// Provides a simple text input control.
		TextBox _searchTextBox;

		C1TreeViewPanel _panel;

		internal Size? ItemSize;

		/// <summary>
		/// Gets or sets the currently selected item in tree view.
		/// </summary>
		public C1TreeViewItem SelectedItem
		{
			get { return (C1TreeViewItem)GetValue(SelectedItemProperty); }
			private set { SetValue(SelectedItemProperty, value); }
		}

		/// <summary>
		/// Gets or sets property to allow/prevent user from dragging and dropping items in the tree view.
		/// </summary>
		public bool AllowDragDrop
		{
			get { return (bool)GetValue(AllowDragDropProperty); }
			set { SetValue(AllowDragDropProperty, value); }
		}

		/// <summary>
		/// Gets or sets property to allow/prevent user from auto tracking the items in the tree view.
		/// </summary>
		public bool AutoSearch
		{
			get { return (bool)GetValue(AutoSearchProperty); }
			set { SetValue(AutoSearchProperty, value); }
		}

		/// <summary>
		/// Gets or sets if keyboard navigation with arrow keys is available.
		/// </summary>
		public bool KeyboardNavigation
		{
			get { return (bool)GetValue(KeyboardNavigationProperty); }
			set { SetValue(KeyboardNavigationProperty, value); }
		}

		/// <summary>
		/// Gets or sets the selection mode
		/// </summary>
		public C1SelectionMode SelectionMode
		{
			get { return (C1SelectionMode)GetValue(SelectionModeProperty); }
			set { SetValue(SelectionModeProperty, value); }
		}

		private bool _throwSelectionModeChanged = true;
		/// <summary>
		/// Occurs when the SelectionMode is changed.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<C1SelectionMode>> SelectionModeChanged;

		private static void OnSelectionModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var c1Tree = d as C1TreeView;
			// The public event is raised only while _throwSelectionModeChanged is true. The
			// constructor's own handler also depends on this event to update the range manager.
			if (c1Tree.SelectionModeChanged != null && c1Tree._throwSelectionModeChanged)
			{
				c1Tree.SelectionModeChanged(c1Tree, new PropertyChangedEventArgs<C1SelectionMode>()
				{
					OldValue = (C1SelectionMode)e.OldValue,
					NewValue = (C1SelectionMode)e.NewValue
				});
			}
		}

		/// <summary>
		/// Gets or sets the selected items in collection
		/// </summary>
		public IList<C1TreeViewItem> SelectedItems
		{
			get { return (IList<C1TreeViewItem>)GetValue(SelectedItemsProperty); }
			private set { SetValue(SelectedItemsProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether a node should expanded by clicking on it.
		/// </summary>
		public bool ExpandOnClick
		{
			get { return (bool)GetValue(ExpandOnClickProperty); }
			set { SetValue(ExpandOnClickProperty, value); }
		}

		/// <summary>
		/// Gets or sets the way tree view should expand and collapse nodes.
		/// </summary>
		public ExpandMode ExpandMode
		{
			get { return (ExpandMode)GetValue(ExpandModeProperty); }
			set { SetValue(ExpandModeProperty, value); }
		}

		private static void OnExpandModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var treeView = d as C1TreeView;
			var oldMode = (ExpandMode)e.OldValue;
			treeView.OnExpandModeChanged(oldMode);
		}

		/// <summary>
		/// Style of scroll bars.
		/// </summary>
		public Style ScrollBarStyle
		{
			get { return (Style)GetValue(ScrollBarStyleProperty); }
			set { SetValue(ScrollBarStyleProperty, value); }
		}

		/// <summary>
		/// Automatic scrolling available options.
		/// </summary>
		public AutoScrollMode AutoScrollMode
		{
			get { return (AutoScrollMode)GetValue(AutoScrollModeProperty); }
			set { SetValue(AutoScrollModeProperty, value); }
		}

		/// <summary>
		/// Gets or sets a DataTemplate used to display item when it has
		/// been put to edit mode.
		/// </summary>
		public DataTemplate EditTemplate
		{
			get { return (DataTemplate)GetValue(EditTemplateProperty); }
			set { SetValue(EditTemplateProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="LineThickness"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LineThicknessProperty =
			DependencyProperty.Register("LineThickness",
								 typeof(double),
								 typeof(C1TreeView),
								 new PropertyMetadata(1.0));

		/// <summary>
		/// Gets or sets thicknes of lines.
		/// </summary>
		public double LineThickness
		{
			get { return (double)GetValue(LineThicknessProperty); }
			set { SetValue(LineThicknessProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="LineStroke"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LineStrokeProperty =
			DependencyProperty.Register("LineStroke", typeof(Brush), typeof(C1TreeView), new PropertyMetadata(new SolidColorBrush(Colors.Black)));

		/// <summary>
		/// Gets or sets the Brush that paints lines.
		/// </summary>
		public Brush LineStroke
		{
			get { return (Brush)GetValue(LineStrokeProperty); }
			set { SetValue(LineStrokeProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ShowLines"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowLinesProperty =
			DependencyProperty.Register("ShowLines", typeof(bool), typeof(C1TreeView), new PropertyMetadata(false));

		/// <summary>
		/// Gets or sets show lines property.
		/// </summary>
		public bool ShowLines
		{
			get { return (bool)GetValue(ShowLinesProperty); }
			set { SetValue(ShowLinesProperty, value); }
		}

		/// <summary>
		/// Identifies the LineDashArray dependency property.
		/// </summary>
		public static readonly DependencyProperty LineDashArrayProperty =
			DependencyProperty.Register("LineDashArray", typeof(DoubleCollection), typeof(C1TreeView), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets line dash.
		/// </summary>
		public DoubleCollection LineDashArray
		{
			get { return (DoubleCollection)GetValue(LineDashArrayProperty); }
			set { SetValue(LineDashArrayProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="FocusCuesVisibility"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FocusCuesVisibilityProperty =
			DependencyProperty.Register("FocusCuesVisibility", typeof(System.Windows.Visibility), typeof(C1TreeView), new PropertyMetadata(System.Windows.Visibility.Visible));

		/// <summary>
		/// Gets or sets the visibility of the focus cues when the editor retains input focus.
		/// </summary>
		public System.Windows.Visibility FocusCuesVisibility
		{
			get { return (System.Windows.Visibility)GetValue(FocusCuesVisibilityProperty); }
			set { SetValue(FocusCuesVisibilityProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="DisabledCuesVisibility"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DisabledCuesVisibilityProperty =
			DependencyProperty.Register("DisabledCuesVisibility", typeof(System.Windows.Visibility), typeof(C1TreeView), new PropertyMetadata(System.Windows.Visibility.Visible));

		/// <summary>
		/// Gets or sets the visibility of editor's cues when it is disabled. 
		/// </summary>
		public System.Windows.Visibility DisabledCuesVisibility
		{
			get { return (System.Windows.Visibility)GetValue(DisabledCuesVisibilityProperty); }
			set { SetValue(DisabledCuesVisibilityProperty, value); }
		}

		#region Focus

		/// <summary>
		/// Identifies the <see cref="IsFocused"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsFocusedProperty =
			DependencyProperty.Register("IsFocused", typeof(bool), typeof(C1TreeView), new PropertyMetadata(OnIsFocusedPropertyChanged));

		/// <summary>
		/// Gets whether the control has focus.
		/// </summary>
		public bool IsFocused
		{
			get { return (bool)GetValue(IsFocusedProperty); }
			internal set { SetValue(IsFocusedProperty, value); }
		}

		private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var c1Tree = d as C1TreeView;
			c1Tree.ChangeVisualStateFocus(true);
		}

		#endregion Focus

		#region Validation

		/// <summary>
		/// Identifies <see cref="ValidationDecoratorStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ValidationDecoratorStyleProperty =
			DependencyProperty.Register("ValidationDecoratorStyle", typeof(Style), typeof(C1TreeView), null);

		/// <summary>
		/// Gets or sets style of validation decorator.
		/// </summary>
		public Style ValidationDecoratorStyle
		{
			get { return (Style)GetValue(ValidationDecoratorStyleProperty); }
			set { SetValue(ValidationDecoratorStyleProperty, value); }
		}

		#endregion Validation

		#region Drag and drop

		IList<WeakReference> _expandedItems;
		FrameworkElement _dropArrow;
		FrameworkElement _dropLine;

		internal void RegisterExpandedItem(C1TreeViewItem item)
		{
			// In SingleUseBranchCollapse mode, expanding a node first collapses every tracked
			// branch that is not its ancestor, so only one path stays open.
			if (ExpandMode == ExpandMode.SingleUseBranchCollapse)
			{
				CollapseBranches(item);
				// Weak references keep tracked items from being held alive after they leave the
				// tree.
				_expandedItems.Add(new WeakReference(item));
			}
		}


		private bool _isUpdatingExpandedItems;
		internal void UnRegisterExpandedItem(C1TreeViewItem item)
		{
			if (ExpandMode == ExpandMode.SingleUseBranchCollapse && !_isUpdatingExpandedItems)
			{
				for (int i = 0; i < _expandedItems.Count; i++)
					if (_expandedItems[i].IsAlive && _expandedItems[i].Target == item)
					{
						_expandedItems.RemoveAt(i);
						break;
					}
			}
		}

		private void CollapseBranches(C1TreeViewItem itemToExpand)
		{
			if (ExpandMode == ExpandMode.SingleUseBranchCollapse)
			{
				_isUpdatingExpandedItems = true;
				// A copy is iterated because entries are removed from _expandedItems inside the
				// loop. The flag stops UnRegisterExpandedItem from editing the list at the same
				// time.
				List<WeakReference> expandedItems = _expandedItems.ToList();
				for (int i = 0; i < expandedItems.Count; i++)
				{
					if (expandedItems[i].IsAlive)
					{
						if (!(expandedItems[i].Target as C1TreeViewItem).IsAncestorOf(itemToExpand))
						{
							((expandedItems[i].Target as C1TreeViewItem).IsExpanded = false);
							_expandedItems.Remove(expandedItems[i]);
						}

					}
				}
				_isUpdatingExpandedItems = false;
			}
		}

		private void OnExpandModeChanged(ExpandMode oldValue)
		{
			// Switching back to Multiple forgets the tracked branches, and nothing is collapsed.
			if (ExpandMode == ExpandMode.Multiple)
			{
				_expandedItems.Clear();
			}
		}

		bool _isAppendAction;

		private void HandleDragOver(object source, DragDropEventArgs e)
		{
			// Default handling runs only while this control's own handler is the sole subscriber
			// to DragOver. Once a client attaches a handler, the markers and the drop effect are
			// left entirely to that client.
			if (DragOver.GetInvocationList().Length == 1)
			{
				// hide line element
				_dropLine.Visibility = Visibility.Collapsed;
				_dropArrow.Visibility = Visibility.Collapsed;

				// set base effect
				e.Effect = DragDropEffect.None;
				_isAppendAction = false;

				// get node
				C1TreeViewItem item = GetNode(e.GetPosition(null));

				// update line
				if (item != null && IsValidTarget(e.DragSource as C1HierarchicalPresenter, item))
				{
					// line_default position
					Point point = item.TransformToVisual(_dragDropManager.Canvas).Transform(new Point());
					Point pointCursor = e.GetPosition(item);

					// top of quarter
					double quarter = item.RenderSize.Height / 4;
					// current element
					FrameworkElement currentElement = _dropLine;

					// between 25-75% range
					if (pointCursor.Y > quarter && pointCursor.Y < (quarter * 3))
					{
						currentElement = _dropArrow;
						point.Y += (quarter * 2);
						// Remembered so that HandleDragDrop inserts the dragged item as the first
						// child instead of as a sibling.
						_isAppendAction = true;
					}
					// more then 75%
					else if (pointCursor.Y >= (quarter * 3))
					{
						point.Y = point.Y + item.RenderSize.Height;
					}

					// align to middle
					point.Y -= (currentElement.RenderSize.Height / 2);

					// set position
					currentElement.SetValue(Canvas.LeftProperty, (double)point.X);
					currentElement.SetValue(Canvas.TopProperty, (double)point.Y);
					currentElement.Visibility = Visibility.Visible;

					// return move for valid target
					e.Effect = DragDropEffect.Move;
				}
			}
		}

		private void HandleDragDrop(object source, DragDropEventArgs e)
		{
			// As in HandleDragOver, the built-in move is done only when no client handler is
			// attached to DragDrop.
			if (DragDrop.GetInvocationList().Length == 1)
			{
				if (e.Effect != DragDropEffect.None)
				{
					// get drag node
					C1TreeViewItem startItem = e.DragSource as C1TreeViewItem;
					if (startItem != null)
					{
						// get drop node
						C1TreeViewItem endItem = GetNode(e.GetPosition(null));
						if (endItem != null)
						{
							int startPostion = startItem.Index;
							int endPosition = endItem.Index;

							// When the parent is bound through ItemsSource, the bound list is
							// edited instead of Items. If the source is not an IList, the
							// collection becomes null and the move is skipped below.
							IList startItemCollection = startItem.ParentPresenter.Items;
							if (startItem.ParentPresenter.ItemsSource != null)
								startItemCollection = startItem.ParentPresenter.ItemsSource as IList;

							IList endItemCollection = endItem.ParentPresenter.Items;
							if (endItem.ParentPresenter.ItemsSource != null)
								endItemCollection = endItem.ParentPresenter.ItemsSource as IList;

							if (_isAppendAction)
							{
								endItemCollection = endItem.Items;
								if (endItem.ItemsSource != null)
									endItemCollection = endItem.ItemsSource as IList;

								endPosition = 0;
							}
							else
							{
								// Dropping on the lower half of a row inserts after that row.
								if (e.GetPosition(endItem).Y > (endItem.RenderSize.Height / 2))
								{
									endPosition++;
								}

								// list was changed
								if ((startItemCollection == endItemCollection) && (startPostion < endPosition))
								{
									endPosition--;
								}
							}

							// move if valid
							if (startItemCollection != null && endItemCollection != null && !startItemCollection.IsReadOnly && !endItemCollection.IsReadOnly)
							{
								// set data
								object data = startItemCollection.IndexOf(startItem) == (-1) ? startItem.Header : (object)startItem;

								// remove
								startItemCollection.Remove(data);

								// add to end position
								try
								{
									endItemCollection.Insert(endPosition, data);
								}
								catch
								{
									// If the list rejects the raw object, it is wrapped in a
									// ContentPresenter and inserted again.
									endItemCollection.Insert(endPosition, new ContentPresenter() { Content = data });
								}
							}
						}
					}
				}
			}
		}

		private bool IsValidTarget(C1HierarchicalPresenter source, C1HierarchicalPresenter target)
		{
			if (source == null || target == null)
				return false;

			// A node cannot be dropped onto itself or onto any of its own descendants.
			return !source.IsAncestorOf(target) && (source != target);
		}
		#endregion Drag and drop

		/// <summary>
		/// Gets or sets the brush used to highlight TreeViewItem while mouse over.
		/// </summary>
		public Brush MouseOverBrush
		{
			get { return (Brush)GetValue(MouseOverBrushProperty); }
			set { SetValue(MouseOverBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the background color of the selected item.
		/// </summary>
		public Brush SelectedBackground
		{
			get { return (Brush)GetValue(SelectedBackgroundProperty); }
			set { SetValue(SelectedBackgroundProperty, value); }
		}

		/// <summary>
		/// Need to create container before panel. 
		/// So I can set all neccesary properties for container from my own panel.
		/// </summary>
		internal void CreateItemsPanelTemplate(ItemsControl control)
		{
			ItemsPanelTemplate panelTemplate = (ItemsPanelTemplate)XamlReader.Load(@"<ItemsPanelTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:c1=""http://schemas.veltenor.com/winfx/2006/xaml"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""> <c1:C1TreeViewPanel /> </ItemsPanelTemplate>");

			// A panel template already set by the user or by an earlier call is kept.
			if (control.ItemsPanel == null)
			{
				control.ItemsPanel = panelTemplate;
			}
		}

		private void InitializeScrollViewerPart()
		{
			SetBinding(HorizontalOffsetProperty, new Binding() { Path = new PropertyPath("HorizontalOffset"), Source = _elementScroll });
			SetBinding(VerticalOffsetProperty, new Binding() { Path = new PropertyPath("VerticalOffset"), Source = _elementScroll });

			// Viewport size changes remeasure the virtualizing panel, just as offset changes do.
			_elementScroll.SizeChanged += new SizeChangedEventHandler(OnScrollViewerSizeChanged);
		}

		internal void RegisterDragSource(C1TreeViewItem item)
		{
			if (item != null)
			{
				_dragDropManager.RegisterDragSource(item, DragDropEffect.Move, ModifierKeys.None);
			}
		}

		internal void UnregisterDragSource(C1TreeViewItem item)
		{
			if (item != null)
			{
				// Passing DragDropEffect.None stops the recycled container from acting as a drag
				// source.
				_dragDropManager.RegisterDragSource(item, DragDropEffect.None, ModifierKeys.None);
			}
		}

		/// <summary>
		/// Get TreeViewItme by index
		/// </summary>
		/// <param name="index"> Index of node in ItemCollection</param>
		/// <returns>TreeViewItem</returns>
		private C1TreeViewItem TreeViewItemFromIndex(int index)
		{
			if (index >= Items.Count || index < 0)
			{
				return null;
			}

			object item = Items[index];
			return TreeViewItemFromItem(item);
		}

		/// <summary>
		/// Get TreeViewItem by business object
		/// </summary>
		/// <param name="item">
		/// A business object, at runtime the data presents in the TreeViewItem,
		/// or the TreeViewItem itself.
		/// </param>
		/// <returns>TreeViewItem</returns>
		private C1TreeViewItem TreeViewItemFromItem(object item)
		{
			C1TreeViewItem item2 = item as C1TreeViewItem;
			if (item2 != null)
			{
				return item2;
			}

			return (C1TreeViewItem)ItemContainerGenerator.ContainerFromItem(item);
		}

		/// <summary>
		/// Get item position
		/// </summary>
		/// <param name="itemIndex">
		/// Index of item in NodesCollection
		/// </param>
		/// <returns>ItemPosition</returns>
		private ItemPosition GetItemPositionFromIndex(int itemIndex)
		{
			ItemPosition position = ItemPosition.Normal;
			// A single item is Exclusive, index 0 is Root, the final index is Last, and any other
			// index is Normal. With 3 items the positions are Root, Normal, Last.
			if (Items.Count == 1)
			{
				position = ItemPosition.Exclusive;
			}
			else if (itemIndex == 0)
			{
				position = ItemPosition.Root;
			}
			else if (itemIndex == Items.Count - 1)
			{
				position = ItemPosition.Last;
			}

			return position;
		}

		/// <summary>
		/// Get item position from item.
		/// </summary>
		/// <param name="item">
		/// A business object, at runtime the data presents in the TreeViewItem,
		/// or the TreeViewItem itself.
		/// </param>
		/// <returns>ItemPosition</returns>
		private ItemPosition GetItemPositionFromItem(object item)
		{
			return GetItemPositionFromIndex(Items.IndexOf(item));
		}

		private bool FindItem(List<int> indexes)
		{
			int count = indexes.Count;
			int i = 0;
			ItemsControl control = this;
			if (IsVirtualizing)
			{
				FindVirtualizationItem(indexes);
				_searchBuffer = string.Empty;
				return true;
			}

			for (; i < count && control != null; i++)
			{
				// Walks down one level per index. Indexes [2, 0] means child 0 of top-level item
				// 2.
				control = control.ItemContainerGenerator.ContainerFromIndex(indexes[i]) as ItemsControl;
			}
			C1TreeViewItem control2 = control as C1TreeViewItem;



			if (control2 != null)
			{
				C1TreeViewItem parent = control2.ParentItem;
				if (parent == null || parent.IsExpanded)
				{
					control2.IsSelected = true;
					return true;
				}
				else
				{
					return true;
				}
			}

			return false;
		}

		internal Size Viewport
		{
			get
			{
				return (ScrollViewer != null) ? new Size(ScrollViewer.ViewportWidth, ScrollViewer.ViewportHeight) : new Size();
			}
		}

		internal ScrollViewer ScrollViewer { get { return _elementScroll; } }

		#region Virtualization

		private void HandleHomeKey()
		{
			FindVirtualizationItem(new List<int>() { 0 });
		}

		private void HandleEndKey()
		{
			if (!HasItems)
				return;

			List<int> indexes = new List<int>();
			int lastIndex = Items.Count - 1;
			indexes.Add(lastIndex);

			// Follows the last child down through expanded, enabled levels, so End reaches the
			// deepest visible last node.
			C1TreeViewItem item = Panel.ContainerFromIndex(lastIndex);
			while (item != null && item.HasItems && item.IsExpanded && item.IsEnabled)
			{
				int childIndex = item.Items.Count - 1;
				indexes.Add(childIndex);
				item = item.Panel.ContainerFromIndex(childIndex);
			}

			FindVirtualizationItem(indexes);
		}

		private bool FindVirtualizationItem(List<int> indexes)
		{
			C1TreeViewItem lastItem = null;
			if (indexes == null || indexes.Count == 0)
				return false;
			int count = indexes.Count;

			BringIndexesIntoView(indexes, ref lastItem);

			if (lastItem == null)
				return false;

			// A parent panel with ScrollingDirection None means the target is already in view, so
			// only the selection and the offset are applied.
			if (lastItem.ParentItem != null && lastItem.ParentItem.Panel != null && lastItem.ParentItem.Panel.ScrollingDirection == ScrollingDirection.None)
			{
				lastItem.IsSelected = true;
				ScrollViewer.ScrollToVerticalOffset(GetOffset(indexes, false));
				return true;
			}

			if (lastItem.ParentPresenter is C1TreeView)
			{
				lastItem.IsSelected = true;
				if (Panel != null && Panel.ScrollingDirection == ScrollingDirection.None)
				{
					Panel.IsBringIntoView = false;
					Panel.InvalidateMeasure();
					Panel.InvalidateArrange();
					return true;
				}
			}

			// The target's total vertical offset is summed down the index path, then converted to
			// a scroll position based on the scrolling direction.
			double offset = GetOffset(indexes, true);
			ScrollingDirection direction = count == 1 ? Panel.ScrollingDirection : lastItem.ParentItem.Panel.ScrollingDirection;
			ScrollViewer.ScrollToVerticalOffset(Math.Max(0, GetOffset(offset, direction)));
			this.Dispatcher.BeginInvoke(new Action(() =>
				{
					// The deferred call rechecks the offset after layout has realized the new
					// containers.
					ResetBringIntoViewSymbol(offset, indexes, lastItem);
				}));
			return true;
		}

		private void ResetBringIntoViewSymbol(double offset, List<int> indexes, C1TreeViewItem treeViewItem)
		{
			double newOffset = GetOffset(indexes, false);
			if (treeViewItem != null && !treeViewItem.IsSelected)
			{
				treeViewItem.IsSelected = true;
			}

			// Layout can change row offsets after realization. This method keeps rescheduling
			// itself until two successive offsets agree, and then forces a final measure and
			// arrange.
			if (offset != newOffset)
			{
				ScrollViewer.ScrollToVerticalOffset(GetOffset(newOffset, treeViewItem.ParentItem.Panel.ScrollingDirection));
				this.Dispatcher.BeginInvoke(new Action(() =>
					{
						ResetBringIntoViewSymbol(newOffset, indexes, treeViewItem);
					}));
				return;
			}

			Panel.InvalidateMeasure();
			Panel.InvalidateArrange();
		}

		private double GetOffset(List<int> indexes, bool isBringIntoView)
		{
			double offset = 0;
			int count = indexes.Count;
			ItemsControl control = this;
			for (int i = 0; i < count; i++)
			{
				C1TreeView tree = control as C1TreeView;
				if (tree != null)
				{
					// Row offsets come from each panel's scrolling table. Nested levels add the
					// parent row's own height, because children start below the header.
					offset += tree.Panel.ScrollingTable.FindByIndex(indexes[i]).Offset;
					control = tree.Panel.ContainerFromIndex(indexes[i]);
					if (!isBringIntoView)
					{
						tree.Panel.IsBringIntoView = isBringIntoView;
					}
				}
				else
				{
					C1TreeViewItem item = control as C1TreeViewItem;
					if (item != null)
					{
						// Ancestors along the path are expanded and laid out synchronously, so
						// their panels exist before their offsets are read.
						item.IsExpanded = true;
						UpdateLayout();
						if (item.Panel == null)
							break;

						offset = offset + item.Panel.ScrollingTable.FindByIndex(indexes[i]).Offset + item.Panel.DefaultItemSize.Value.Height;
						control = item.Panel.ContainerFromIndex(indexes[i]);
						if (!isBringIntoView)
						{
							item.Panel.IsBringIntoView = isBringIntoView;
						}
					}
				}
			}
			return offset;
		}

		private double GetOffset(double offset, ScrollingDirection scrollingDirection)
		{
			switch (scrollingDirection)
			{
				case ScrollingDirection.Down:
					// Scrolling down puts the target at the bottom edge. With an offset of 500, a
					// viewport of 200 and rows of 20, the scroll position is 320. Scrolling up
					// puts the target at the top, and any other direction returns 0.
					return offset - Viewport.Height + Panel.DefaultItemSize.Value.Height;
				case ScrollingDirection.Up:
					return offset;
				default:
					return 0;
			}
		}

		private void BringIndexIntoView(int index)
		{
			if (index > -1 && index < Items.Count && Panel != null)
			{
				Panel.BringIntoView(index);
			}
		}

		private List<int> FindVirtualizationItem(string searchBuffer, C1TreeViewItem item, bool forward)
		{
			List<int> indexes = new List<int>();
			FindItemFromDataSource(item, searchBuffer, ref indexes, forward);

			string text = item.Header != null ? GetHeaderText(item) : "";
			if (text.StartsWith(searchBuffer, StringComparison.InvariantCultureIgnoreCase) && !item.IsSelected)
			{
				// A forward search accepts only items after the current selection. The backward
				// pass accepts any item, which wraps the search around.
				if (!forward || _itemList == null || _itemList.IndexOf(item) > _selectedItemIndex)
				{
					indexes.Clear();
					indexes.Add(Items.IndexOf(item));
					return indexes;
				}
			}

			if (indexes.Count != 0)
			{
				indexes.Add(Items.IndexOf(item));
			}

			// Indexes are collected deepest-first during recursion, so they are reversed into
			// root-to-leaf order.
			return Reverse(indexes);
		}

		private void FindItemFromDataSource(C1TreeViewItem item, string searchBuffer, ref List<int> searchedIndexes, bool forward)
		{
			for (int i = 0; i < item.Items.Count; i++)
			{
				C1TreeViewItem child = item.Items[i] as C1TreeViewItem;
				if (child == null || child.IsSelected)
					continue;

				if (forward && _itemList != null && _itemList.IndexOf(child) <= _selectedItemIndex)
					continue;

				string text = item.Header != null ? GetHeaderText(child) : "";
				if (text.StartsWith(searchBuffer, StringComparison.InvariantCultureIgnoreCase))
				{
					_isSearched = true;
					searchedIndexes.Add(i);
					// The recursion stops at the first match. _isSearched tells each caller level
					// to record its own index and return.
					return;
				}

				FindItemFromDataSource(child, searchBuffer, ref searchedIndexes, forward);
				if (_isSearched)
				{
					searchedIndexes.Add(i);
					return;
				}
			}
		}

		private List<int> Reverse(List<int> list)
		{
			List<int> reversed = new List<int>();
			for (int i = list.Count - 1; i >= 0; i--)
			{
				reversed.Add(list[i]);
			}
			return reversed;
		}

		private List<int> SearchTextFromPrimaryData(string search)
		{
			List<int> indexes = new List<int>();
			if (string.IsNullOrEmpty(DisplayMemberPath))
			{
				if (Items.Count != 0)
				{
					if (SelectedItem != null)
					{
						_selectedItemIndex = _itemList.IndexOf(SelectedItem);
					}
					else
					{
						_selectedItemIndex = 0;
					}

					foreach (object dataItem in Items)
					{
						C1TreeViewItem item = dataItem as C1TreeViewItem;
						if (item != null)
						{
							List<int> found = FindVirtualizationItem(search, item, true);
							if (found.Count != 0)
								return found;
						}
					}

					foreach (object dataItem in Items)
					{
						C1TreeViewItem item = dataItem as C1TreeViewItem;
						if (item != null)
						{
							List<int> found = FindVirtualizationItem(search, item, false);
							if (found.Count != 0)
								return found;
						}
					}
				}
				return indexes;
			}

			C1TreeViewItem selected = SelectedItem;
			int selectedIndex = selected != null ? Items.IndexOf(selected.Header) : -1;
			// Searches forward from the item after the selection, then wraps to the items before
			// it. When nothing is selected, only the forward pass over all items runs.
			for (int i = Math.Max(0, selectedIndex + 1); i < Items.Count; i++)
			{
				object value = GetPropertyValue(Items[i]);
				if (!string.IsNullOrEmpty(search) && value.ToString().StartsWith(search, StringComparison.InvariantCultureIgnoreCase))
				{
					indexes.Add(i);
					break;
				}
			}

			if (indexes.Count == 0)
			{
				for (int i = 0; i < selectedIndex; i++)
				{
					object value = GetPropertyValue(Items[i]);
					if (!string.IsNullOrEmpty(search) && value.ToString().StartsWith(search, StringComparison.InvariantCultureIgnoreCase))
					{
						indexes.Add(i);
						break;
					}
				}
			}

			return indexes;
		}

		private object GetPropertyValue(object item)
		{
			// Reads DisplayMemberPath through reflection as a single property name on the item's
			// runtime type.
			PropertyInfo property = item.GetType().GetProperty(DisplayMemberPath);
			return property.GetValue(item, null);
		}

		private void BringIndexesIntoView(List<int> indexes, ref C1TreeViewItem lastItem)
		{
			int count = indexes.Count;
			ItemsControl control = this;
			for (int i = 0; i < count; i++)
			{
				C1TreeViewItem item = control as C1TreeViewItem;
				if (item != null)
				{
					item.BringIndexIntoView(indexes[i]);
					item.IsExpanded = true;
					UpdateLayout();
					if (item.Panel == null)
						break;

					control = item.Panel.ContainerFromIndex(indexes[i]);
					// Intermediate levels are expanded so the next index can be realized. The last
					// item is left as it is.
					if (i < indexes.Count - 1 && control is C1TreeViewItem)
					{
						((C1TreeViewItem)control).IsExpanded = true;
					}
				}
				else
				{
					C1TreeView tree = control as C1TreeView;
					if (tree != null)
					{
						tree.BringIndexIntoView(indexes[i]);
						// At the root level the tree's own panel supplies the container.
						control = tree.Panel.ContainerFromIndex(indexes[i]);
						if (i < indexes.Count - 1 && control is C1TreeViewItem)
						{
							((C1TreeViewItem)control).IsExpanded = true;
						}
					}
				}
			}

			lastItem = control as C1TreeViewItem;
		}

		internal void UpdateViewport()
		{
			if (Panel != null)
			{
				Panel.InvalidateMeasure();
			}
		}

		private void OnVerticalOffsetChanged()
		{
			UpdateViewport();
		}

		private void OnHorizontalOffsetChanged()
		{
			UpdateViewport();
		}

		private void OnScrollViewerSizeChanged(object sender, SizeChangedEventArgs e)
		{
			UpdateViewport();
		}

		#endregion Virtualization

		/// <summary>
		/// Handles the Unfocused state logic
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void C1Control_LostFocus(object sender, RoutedEventArgs e)
		{
			IsFocused = false;
		}

		/// <summary>
		/// Handles the Focused state logic
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void C1Control_GotFocus(object sender, RoutedEventArgs e)
		{
			IsFocused = true;
		}

		internal bool _isLoaded;


		/// <summary>
		/// Creates a new instance of C1TreeView.
		/// </summary>
		public C1TreeView()
		{
			_searchBuffer = string.Empty;
			DefaultStyleKey = typeof(C1TreeView);
			// Puts the control into its initial focus state without animation once it is loaded.
			this.Loaded += (param0, param1) => ChangeVisualStateFocus(false);
			this.GotFocus += C1Control_GotFocus;
			this.LostFocus += C1Control_LostFocus;

			// set up needed objects and variables
			SetCustomDefaultValues();
		}

		/// <summary>
		/// Reapplies the template to the control and runs its code.
		/// </summary>
		public override void OnApplyTemplate()
		{
			string errors = string.Empty;

			base.OnApplyTemplate();

			_isLoaded = true;
			//control parts
			_elementScroll = GetTemplateChild<ScrollViewer>(ScrollElementName, true, ref errors);
			_elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref errors);

			// A missing required part is fatal at run time. In design mode, or when no template is
			// set, the failure is tolerated silently.
			if (!string.IsNullOrEmpty(errors))
			{
				// not success
				_isLoaded = false;
				// No template means there is nothing to apply yet, so no exception is raised.
				if (base.Template == null) return;
				if (!PlatformIndependent.IsInDesignMode(this))
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1TreeView.\nDetails: {0}", errors));
			}
			else
			{
				ChangeVisualStateFocus(false);
				OnAfterApplyTemplate();
			}
		}

		/// <summary>
		/// Returns strong-typed template part, or null.
		/// If the element is not found or has wrong type,
		/// throws exception or adds information to the 'errors' string,
		/// depending on the value of 'required' flag.
		/// </summary>
		T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			DependencyObject child = GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return child as T;
		}

		/// <summary>
		/// Returns strong-typed template resource, or null.
		/// If the resource is not found or has wrong type,
		/// throws exception or adds information to the 'errors' string,
		/// depending on the value of 'required' flag.
		/// </summary>
		static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			object resource = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
			return resource as T;
		}

		/// <summary>
		/// Returns strong-typed template resource, or null.
		/// </summary>
		static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}

		#region ** template parts & state names

		internal ScrollViewer _elementScroll;
		internal Grid _elementRoot;

		#endregion ** template parts & state names

		/// <summary>
		/// Moves the control to the visual state matching its focus.
		/// </summary>
		/// <param name="useTransitions">Whether to use transitions.</param>
		protected void ChangeVisualStateFocus(bool useTransitions)
		{
			if (IsFocused)
			{
				VisualStateHelper.GoToState(this, "Focused", useTransitions);
			}
			if (!IsFocused)
			{
				VisualStateHelper.GoToState(this, "Unfocused", useTransitions);
			}
		}

		#region ** dependency properties

		/// <summary>
		/// Identifies the <see cref="VerticalOffset"/> DependencyProperty.
		/// </summary>
		/// <remarks>Just stay it internal because I don't want a designer to use that.</remarks>
		internal static readonly DependencyProperty VerticalOffsetProperty = DependencyProperty.Register("VerticalOffset", typeof(double),
			typeof(C1TreeView), new PropertyMetadata(0.0, (d, a) => (d as C1TreeView).OnVerticalOffsetChanged()));

		/// <summary>
		/// Identifies the <see cref="HorizontalOffset"/> DependencyProperty.
		/// </summary>
		/// <remarks>Just stay it internal because I don't want a designer to use that.</remarks>
		internal static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.Register("HorizontalOffset", typeof(double),
			typeof(C1TreeView), new PropertyMetadata(0.0, (d, a) => (d as C1TreeView).OnHorizontalOffsetChanged()));

		/// <summary>
		/// Identifies the <see cref="SelectedItem"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedItemProperty =
			DependencyProperty.Register("SelectedItem",
								 typeof(C1TreeViewItem),
								 typeof(C1TreeView),
								 null);

		/// <summary>
		/// Identifies the <see cref="AllowDragDrop"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AllowDragDropProperty =
			DependencyProperty.Register("AllowDragDrop",
								 typeof(bool),
								 typeof(C1TreeView),
								 null);

		/// <summary>
		/// Identifies the <see cref="AutoSearch"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AutoSearchProperty =
			DependencyProperty.Register("AutoSearch",
			typeof(bool),
			typeof(C1TreeView),
			new PropertyMetadata(true));

		/// <summary>
		/// Identifies the <see cref="KeyboardNavigation"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty KeyboardNavigationProperty =
			DependencyProperty.Register("KeyboardNavigation",
			typeof(bool),
			typeof(C1TreeView),
			new PropertyMetadata(true));

		/// <summary>
		/// Identifies the <see cref="SelectionMode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectionModeProperty =
			DependencyProperty.Register("SelectionMode",
								 typeof(C1SelectionMode),
								 typeof(C1TreeView), new PropertyMetadata(C1SelectionMode.Single, OnSelectionModePropertyChanged));

		/// <summary>
		/// Identifies the <see cref="SelectedItems"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedItemsProperty =
			DependencyProperty.Register("SelectedItems",
								 typeof(IList<C1TreeViewItem>),
								 typeof(C1TreeView),
								 null);

		/// <summary>
		/// Identifies the <see cref="ExpandOnClick"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpandOnClickProperty =
			DependencyProperty.Register("ExpandOnClick",
								 typeof(bool),
								 typeof(C1TreeView),
								 null);

		/// <summary>
		/// Identifies the <see cref="ExpandModeProperty"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpandModeProperty =
			DependencyProperty.Register("ExpandMode",
								 typeof(ExpandMode),
								 typeof(C1TreeView),
								 new PropertyMetadata(ExpandMode.Multiple, OnExpandModePropertyChanged));

		/// <summary>
		/// Identifies the <see cref="ScrollBarStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScrollBarStyleProperty =
			DependencyProperty.Register("ScrollBarStyle",
			typeof(Style),
			typeof(C1TreeView),
			null);

		/// <summary>
		/// Identifies the <see cref="AutoScrollMode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AutoScrollModeProperty =
			DependencyProperty.Register("AutoScrollMode",
			typeof(AutoScrollMode),
			typeof(C1TreeView),
			new PropertyMetadata(AutoScrollMode.Both));

		/// <summary>
		/// Identifies the <see cref="EditTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty EditTemplateProperty =
			DependencyProperty.Register("EditTemplate",
			typeof(DataTemplate),
			typeof(C1TreeView),
			null);

		/// <summary>
		/// Identifies the <see cref="MouseOverBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MouseOverBrushProperty =
			DependencyProperty.Register("MouseOverBrush",
								 typeof(Brush),
								 typeof(C1TreeView),
								 null);

		/// <summary>
		/// Identifies the <see cref="SelectedBackground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedBackgroundProperty =
			DependencyProperty.Register("SelectedBackground",
			typeof(Brush),
			typeof(C1TreeView),
			null);

		#endregion ** dependency properties
	} // class C1TreeView
} // namespace C1.Silverlight
