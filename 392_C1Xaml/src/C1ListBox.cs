using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
	/// <summary>
	/// Represents a control that presents a list of items.
	/// </summary>
	[ContentProperty(Name = "Items")]
	public class C1ListBox : C1ListViewer
	{
		public static readonly DependencyProperty SelectionModeProperty;
		public static readonly DependencyProperty SelectedItemProperty;
		public static readonly DependencyProperty SelectedItemsProperty;
		public static readonly DependencyProperty SelectedBackgroundProperty;
		public static readonly DependencyProperty MouseOverBrushProperty;

		/// <summary>
		/// Initializes static resources for the <see cref="C1ListBox"/> class.
		/// </summary>
		static C1ListBox()
		{
			SelectionModeProperty = DependencyProperty.Register("SelectionMode", typeof(C1SelectionMode), typeof(C1ListBox), new PropertyMetadata((C1SelectionMode)C1SelectionMode.Multiple, new PropertyChangedCallback(OnSelectionModePropertyChanged)));
			SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(C1ListBox), new PropertyMetadata(null, new PropertyChangedCallback(OnSelectedItemPropertyChanged)));
			SelectedItemsProperty = DependencyProperty.Register("SelectedItems", typeof(IEnumerable), typeof(C1ListBox), new PropertyMetadata(null, new PropertyChangedCallback(OnSelectedItemsPropertyChanged)));
			SelectedBackgroundProperty = DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(C1ListBox), null);
			MouseOverBrushProperty = DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1ListBox), null);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ListBox"/> class.
		/// </summary>
		public C1ListBox()
		{
			DefaultStyleKey = typeof(C1ListBox);

			// Set default values of custom properties
			SetCustomDefaultValues();
		}
		/// <summary>
		/// Sets the default values of custom properties.
		/// </summary>
		private void SetCustomDefaultValues()
		{
			_selectedItems = new List<object>();
			_selectionManager = new C1RangeSelectionManager();
			_selectionManager.SelectionMode = C1SelectionMode.Multiple;
			_selectionManager.SelectionChanged += _selectionManager_SelectionChanged;
		}

		#region Initialize and Destroy visuals

		/// <summary>
		/// Initializes visual children.
		/// </summary>
		protected override void InitializePanel()
		{
			base.InitializePanel();

			// Re-running InitializePanel would otherwise leave the old helper attached to the
			// previous panel.
			if (_dragHelper != null)
			{
				_dragHelper.FinalizeHelper();
			}

			// Horizontal and vertical drags plus taps are all tracked, so a swipe across the list
			// axis can be told apart from a scroll along it; GESTURE_THRESHOLD (10) is passed in
			// as the drag threshold.
			_dragHelper = new C1DragHelper(Panel, C1DragHelperMode.Horizontal | C1DragHelperMode.Vertical | C1DragHelperMode.Tap, GESTURE_THRESHOLD, true, true, true, false);
			_dragHelper.DragStarted +=OnDragStarted;
			_dragHelper.DragDelta +=OnDragDelta;
			_dragHelper.DragCompleted +=OnDragCompleted;

			
			// Called after the panel exists, because UpdatePanelInteraction does nothing while
			// Panel is null.
			UpdatePanelInteraction();
		}
		#endregion

		#region Public events

		/// <summary>
		/// Happens when the selection changes. 
		/// </summary>
		public event EventHandler<SelectionChangedEventArgs<int>> SelectionChanged;

		#endregion

		#region Protected methods

		/// <summary>
		/// Determines whether the specified item is (or is eligible to be) its own container.
		/// </summary>
		/// <param name="item">The specified item.</param>
		/// <returns>true if the item is its own container; otherwise, false.</returns>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return (item is C1ListBoxItem);
		}

		/// <summary>
		/// Creates a or identifies the element that is used to display the given item.
		/// </summary>
		/// <returns>The element that is used to display the given item.</returns>
		protected override DependencyObject GetContainerForItemOverride()
		{
			C1ListBoxItem itemContainer = new C1ListBoxItem();
			itemContainer.SetBinding(C1ListBoxItem.StyleProperty, new Binding().From(this, x => x.ItemStyle));
			return itemContainer;
		}

		/// <summary>
		/// Prepares the specified element to display the specified item.
		/// </summary>
		/// <param name="element">The element that is used to display the given item.</param>
		/// <param name="item">The specified item.</param>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			base.PrepareContainerForItemOverride(element, item);

			C1ListBoxItem listBoxItem = element as C1ListBoxItem;

			// restore selection styles
			int index = ItemContainerGenerator.IndexFromContainer(element);
			// Containers are recycled and created lazily, so IsSelected is taken from the
			// index-based selection manager rather than kept on the container.
			listBoxItem.IsSelected = _selectionManager.Contains(index);

			// bind selection colors
			listBoxItem.SetBinding(C1ListBoxItem.MouseOverBrushProperty, this, x => x.MouseOverBrush);
			listBoxItem.SetBinding(C1ListBoxItem.SelectedBackgroundProperty, this, x => x.SelectedBackground);
		}

		/// <summary>
		/// Called when the generator's items collection has changed.
		/// </summary>
		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
		{
			base.OnItemsChanged(e);

			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					// Selection is stored by index, so an insert moves every selected index at or
					// after the insertion point.
					_selectionManager.Shift(e.NewStartingIndex);
					break;
				case NotifyCollectionChangedAction.Remove:
					// A removal likewise pulls later selected indices back so that they still name
					// the same items.
					_selectionManager.Shrink(e.OldStartingIndex);
					break;
				case NotifyCollectionChangedAction.Reset:
					// After a reset no stored index is meaningful any more, so the whole selection
					// is dropped.
					_selectionManager.ClearSelection();
					break;
				default:
					break;
			}
			// Runs for every action, so SelectedItem and SelectedItems follow the index changes
			// above.
			SyncSelectedItems();
		}

		#endregion


		#region Interaction

		private void OnDragStarted(object sender, C1DragStartedEventArgs e)
		{
			if (e.PointerDeviceType == C1PointerDeviceType.Touch && CrossSlideEnabled)
			{
				_dragDirection = e.Direction;

				// Only a drag across the scroll axis selects; a drag along it is left to
				// scrolling.
				if (IsCrossSlide)
				{
					_draggedItem = Panel.HitTest(e.Origin).FirstOrDefault(elem => elem is C1ListBoxItem) as C1ListBoxItem;

					if (_draggedItem != null)
					{
						_draggedItemIndex = ItemContainerGenerator.IndexFromContainer(_draggedItem);
						// The selection state at drag start is the reference point; the swipe
						// toggles relative to it, not to the live state.
						_draggedItemIsSelected = _selectionManager.Contains(_draggedItemIndex);
					}

					e.Handled = true;
				}
			}
		}

		private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
		{
			if (e.PointerDeviceType == C1PointerDeviceType.Touch && CrossSlideEnabled && IsCrossSlide && _draggedItem != null)
			{
				bool newIsSelected = _draggedItemIsSelected;
				
				// A fling ends the gesture at once and always toggles the item, whatever the
				// distance.
				if (e.IsInertial)
				{
					e.Complete();
					newIsSelected = !_draggedItemIsSelected;

					if (_draggedItem.IsSelected != newIsSelected)
					{
						_selectionManager.HandleSelectionChange(_draggedItemIndex, newIsSelected);
					}
				}
				else
				{
					BringToFront(_draggedItem);

					// In a vertical list the cross direction is X, in a horizontal list Y.
					double translationOffset = Orientation == Windows.UI.Xaml.Controls.Orientation.Vertical
						? e.CumulativeTranslation.X
						: e.CumulativeTranslation.Y;

					// The toggle only holds while the offset is at least 20; swiping back under it
					// returns the item to its starting state.
					if (Math.Abs(translationOffset) >= C1ListBox.HINTING_THRESHOLD)
					{
						newIsSelected = !_draggedItemIsSelected;
					}

					_draggedItem.Hinting(
						this.Orientation == Windows.UI.Xaml.Controls.Orientation.Vertical ? Windows.UI.Xaml.Controls.Orientation.Horizontal : Windows.UI.Xaml.Controls.Orientation.Vertical, 
						translationOffset
					);

					// Comparing first avoids repeat selection events on every delta while the
					// state stays the same.
					if (_draggedItem.IsSelected != newIsSelected)
					{
						_selectionManager.HandleSelectionChange(_draggedItemIndex, newIsSelected);
					}
				}

				e.Handled = true;
			}
		}

		private bool IsCrossSlide
		{
			get
			{
				// True when the drag runs perpendicular to the list orientation.
				return Orientation == Windows.UI.Xaml.Controls.Orientation.Vertical && _dragDirection == C1DragDirection.Horizontal
					|| Orientation == Windows.UI.Xaml.Controls.Orientation.Horizontal && _dragDirection == C1DragDirection.Vertical;
			}
		}

		private void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
		{
			if (e.PointerDeviceType == C1PointerDeviceType.Touch && CrossSlideEnabled && _draggedItem != null)
			{
				_draggedItem.StopHinting();
			}
		}

		/// <summary>
		/// Occurs when the user raises and releases a finger on a list box item to select it.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="C1TappedEventArgs"/> that contains the event data.</param>
		protected override void OnItemTapped(object sender, C1TappedEventArgs e)
		{
			base.OnItemTapped(sender, e);

			if (!e.Handled)
			{
				C1ListBoxItem listBoxItem = sender as C1ListBoxItem;
				if (listBoxItem != null)
				{
					int index = ItemContainerGenerator.IndexFromContainer(listBoxItem);
					// The tap toggles, so tapping a selected item deselects it.
					_selectionManager.HandleSelectionChange(index, !listBoxItem.IsSelected);
					// the right mouse button click shall not mark the event as handled
					// so that non-visual entities such as context menus get a chance to handle the event
					if (!(e.IsRightTapped))
					{
						e.Handled = true;
					}
				}
			}
		}
		
		#endregion

		private void BringToFront(C1ListBoxItem listBoxItem)
		{
			foreach (UIElement item in Panel.Children)
			{
				// Raises the dragged item above its neighbours so its hint offset is drawn on top.
				Canvas.SetZIndex(item, (item == listBoxItem) ? 1 : 0);
			}
		}

		private void OnSelectionModeChanged(C1SelectionMode oldValue)
		{
			UpdateSelectionInteraction();
			UpdatePanelInteraction();
			_selectionManager.SelectionMode = this.SelectionMode;
		}

		private void UpdatePanelInteraction()
		{
			if (this.Panel != null)
			{
				if (CrossSlideEnabled)
				{
					if (Orientation == Windows.UI.Xaml.Controls.Orientation.Vertical)
					{
						// TranslateX plus System lets the panel take the horizontal swipe while
						// the system keeps vertical scrolling.
						Panel.ManipulationMode = ManipulationModes.TranslateX | ManipulationModes.System;
					}
					else
					{
						Panel.ManipulationMode = ManipulationModes.TranslateY | ManipulationModes.System;
					}
				}
				else
				{
					Panel.ManipulationMode = ManipulationModes.System;
				}
			}
		}

		private void UpdateSelectionInteraction()
		{
			switch (this.SelectionMode)
			{
				case C1SelectionMode.None:
					ClearSelection();
					break;
				case C1SelectionMode.Single:
					// Captured before clearing, because ClearSelection resets SelectedItem through
					// SyncSelectedItems.
					object item = this.SelectedItem;

					ClearSelection();
					// A null SelectedItem becomes a one-element array holding null, which matches
					// no item index and selects nothing.
					this.SelectedItems = new[] { item };
					break;
			}
		}

		private bool CrossSlideEnabled
		{
			get
			{
				// With no selection allowed, swiping has nothing to do and is switched off.
				return IsSwipeEnabled && SelectionMode != C1SelectionMode.None;
			}
		}

		/// <summary>
		/// Allow to clear selection.
		/// </summary>
		public void ClearSelection()
		{
			// The flag keeps each SelectionChanged callback from syncing; one sync runs once
			// clearing ends.
			_updatingSelectionManager = true;
			_selectionManager.ClearSelection();
			_updatingSelectionManager = false;
			SyncSelectedItems();
		}

		// method is called when SelectedItem property is updated
		private void OnSelectedItemChanged(object oldValue)
		{
			// Ignored while SyncSelectedItems writes the property, otherwise the write would
			// rebuild the selection it came from.
			if (!_updatingSelectionDP)
			{
				_updatingSelectionManager = true;
				_selectionManager.ClearSelection();
				if (this.SelectedItem != null)
				{
					// Only the first matching index is selected when the item occurs more than
					// once in Items.
					int index = this.Items.IndexOf(this.SelectedItem);
					if (index >= 0)
					{
						_selectionManager.HandleSelectionChange(index, true);
					}
				}
				_updatingSelectionManager = false;
				SyncSelectedItems();
			}
		}

		// method is called when SelectedItems DP is updated
		private void OnSelectedItemsChanged(IEnumerable oldValue)
		{
			if (!_updatingSelectionDP)
			{
				// A null value counts as empty; duplicates are removed so each item is handled
				// once.
				List<object> items = new List<object>((SelectedItems ?? new object[0]).Cast<object>().Distinct());

				_updatingSelectionManager = true;
				_selectionManager.ClearSelection();
				foreach (var item in items)
				{
					int index = this.Items.IndexOf(item);
					// Items not in the list are ignored without error.
					if (index != -1)
						_selectionManager.HandleSelectionChange(index, true);
				}
				_updatingSelectionManager = false;

				SyncSelectedItems();
			}
		}

		// called, when internal selection changed
		private void _selectionManager_SelectionChanged(object sender, SelectionChangedEventArgs<int> e)
		{
			// Only realized containers are updated; the rest pick up their state in
			// PrepareContainerForItemOverride.
			foreach (int increment in e.RemovedItems)
			{
				if (ItemContainerGenerator.ContainerFromIndex(increment) is C1ListBoxItem item)
					item.IsSelected = false;
			}
			foreach (int increment in e.AddedItems)
			{
				if (ItemContainerGenerator.ContainerFromIndex(increment) is C1ListBoxItem item)
					item.IsSelected = true;
			}

			// Batch updates sync once at the end instead of once per change.
			if (!_updatingSelectionManager)
				SyncSelectedItems();

			OnSelectionChanged(this, e);
		}

		// sync SelectionItems
		private void SyncSelectedItems()
		{
			var oldSelectedItems = _selectedItems.ToArray();

			_selectedItems.Clear();
			// Items are collected in the manager's order, so SelectedItem becomes the first one it
			// reports.
			foreach (int index in _selectionManager.SelectedItems)
				_selectedItems.Add(this.Items[index]);

			// Properties are only written on a real change, or when SelectedItems has never been
			// set, which avoids change loops.
			if (this.SelectedItems == null || !_selectedItems.SequenceEqual(oldSelectedItems))
			{
				_updatingSelectionDP = true;
				object newSelectedItem = _selectedItems.FirstOrDefault();
				if (this.SelectedItem != newSelectedItem)
					this.SelectedItem = newSelectedItem;

				// A null SelectedItems stays null while nothing is selected; otherwise a fresh
				// array is assigned so the property change callback fires.
				if (this.SelectedItems != null || _selectedItems.Count != 0)
					this.SelectedItems = _selectedItems.ToArray();
				_updatingSelectionDP = false;
			}
		}

		/// <summary>
		/// Provides a handler for the <see cref="SelectionChanged"/> event.
		/// </summary>
		protected virtual void OnSelectionChanged(object sender, SelectionChangedEventArgs<int> e)
		{
			if (SelectionChanged != null)
				SelectionChanged(this, e);
		}
		#region Public properties

		public C1SelectionMode SelectionMode
		{
			get { return (C1SelectionMode)GetValue(SelectionModeProperty); }
			set { SetValue(SelectionModeProperty, value); }
		}

		private static void OnSelectionModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var listBox = d as C1ListBox;
			C1SelectionMode oldValue = (C1SelectionMode)e.OldValue;
			listBox.OnSelectionModeChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the first selected item.
		/// </summary>
		/// <remarks>Returns <see langword="Null"/> when there are no selected items or when the first one is null.</remarks>
		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}

		private static void OnSelectedItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var listBox = d as C1ListBox;
			var oldValue = e.OldValue;
			listBox.OnSelectedItemChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the sequence of the selected items.
		/// </summary>
		public IEnumerable SelectedItems
		{
			get { return (IEnumerable)GetValue(SelectedItemsProperty); }
			set { SetValue(SelectedItemsProperty, value); }
		}

		private static void OnSelectedItemsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var listBox = d as C1ListBox;
			var oldValue = (IEnumerable)e.OldValue;
			listBox.OnSelectedItemsChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets a brush that describes the background color of a selected list box item.
		/// </summary>
		/// <remarks>This property has no effect unless the <see cref="SelectionMode"/> property is 
		/// set to something other than None.</remarks>
		public Brush SelectedBackground
		{
			get { return (Brush)GetValue(SelectedBackgroundProperty); }
			set { SetValue(SelectedBackgroundProperty, value); }
		}

		/// <summary>
		/// Gets or sets a brush that describes the background color when the mouse is placed over the list box item.
		/// </summary>
		public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

		#endregion

		#region Internal properties
		internal C1RangeSelectionManager SelectionManager
		{
			get { return _selectionManager; }
		}

		#endregion

		#region private fields

		private C1RangeSelectionManager _selectionManager;
		private List<object> _selectedItems;

		private bool _updatingSelectionDP;
		private bool _updatingSelectionManager;

		C1DragDirection _dragDirection;
		C1ListBoxItem _draggedItem = null;
		int _draggedItemIndex;
		bool _draggedItemIsSelected;
		private C1DragHelper _dragHelper;
		internal const double GESTURE_THRESHOLD = 10.0;
		internal const double HINTING_THRESHOLD = 20.0;
		internal bool _isLoaded;
		#endregion // private fields
	}
}
