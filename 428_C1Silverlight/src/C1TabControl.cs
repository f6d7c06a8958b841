/*
 * Hosts a strip of tabs and shows the content of one selected tab, generating a C1TabItem
 * container for every item that is not already a tab and inserting those containers into a
 * templated C1TabPanel in item order. Selection is kept in two mirrored dependency properties,
 * SelectedItem and SelectedIndex, whose change callbacks set each other and reject unselectable or
 * out-of-range choices. A Ranking object maps item indices to display ranks, and the menu, the
 * scroll buttons, next/previous navigation and the fallback choice of a new selection all walk
 * ranks rather than raw indices. OnApplyTemplate unhooks the old parts, finds and wires the new
 * ones, then fills the panel and reconciles the selection. OnItemsChanged repeats that
 * reconciliation after each collection change unless BeginUpdate has suspended it. Closing a tab
 * raises a cancellable TabItemClosing, then either removes the item from the source list or only
 * hides it through Ranking, and then raises TabItemClosed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace C1.Silverlight
{
	/// <summary>
	/// The template is expected to supply the named parts and visual states listed here.
	/// OnApplyTemplate treats TabPanel, CloseButton, SelectedItemContent, PreviousButton and
	/// NextButton as required, and Menu and TabStripDropDown as optional.
	/// </summary>
	[TemplateVisualState(GroupName="TabStripPlacementStates", Name="TopTabStripPlacement")]
	[StyleTypedProperty(Property="ItemContainerStyle", StyleTargetType=typeof(C1TabItem))]
	[TemplatePart(Name="TabPanel", Type=typeof(C1TabPanel))]
	[TemplatePart(Name="CloseButton", Type=typeof(Button))]
	[TemplatePart(Name="SelectedItemContent", Type=typeof(ContentPresenter))]
	[TemplatePart(Name="PreviousButton", Type=typeof(ButtonBase))]
	[TemplatePart(Name="NextButton", Type=typeof(ButtonBase))]
	[TemplatePart(Name="Menu", Type=typeof(C1Menu))]
	[TemplatePart(Name="TabStripDropDown", Type=typeof(C1DropDownButton))]
	[TemplateVisualState(GroupName="TabStripPlacementStates", Name="LeftTabStripPlacement")]
	[TemplateVisualState(GroupName="TabStripPlacementStates", Name="RightTabStripPlacement")]
	[TemplateVisualState(GroupName="TabStripPlacementStates", Name="BottomTabStripPlacement")]
	[TemplateVisualState(GroupName="ShapeStates", Name="Rectangle")]
	[TemplateVisualState(GroupName="ShapeStates", Name="Rounded")]
	[TemplateVisualState(GroupName="ShapeStates", Name="Sloped")]
	[TemplateVisualState(GroupName="ShapeStates", Name="Ribbon")]
	[TemplateVisualState(GroupName="CommonStates", Name="MouseOver")]
	[TemplateVisualState(GroupName="CommonStates", Name="Disabled")]
	[TemplateVisualState(GroupName="CommonStates", Name="Normal")]
	public class C1TabControl : ItemsControl{
	
	
		
		#region ** fields
		// Template parts.
		
		internal const string TabPanelElementName = "TabPanel";
		
		/// <summary>
		/// OnApplyTemplate passes these part names as string literals rather than through the
		/// constants, so a name has to match in both places.
		/// </summary>
		internal const string CloseButtonElementName = "CloseButton";
		
		internal const string SelectedItemContentElementName = "SelectedItemContent";
		
		internal const string PreviousButtonElementName = "PreviousButton";
		
		internal const string NextButtonElementName = "NextButton";
		
		internal const string MenuElementName = "Menu";
		
		internal const string TabStripDropDownElementName = "TabStripDropDown";
		
		/// <summary>
		/// Set to true while OnApplyTemplate runs and set back to false when a required part is
		/// missing. UpdateCloseButtons does nothing until it is true, and in a design tool
		/// UpdateShowTabs waits for it as well.
		/// </summary>
		internal bool _isLoaded;
		
		/// <summary>
		/// Holds one generated or self-container tab per item, in the same order as Items.
		/// RemoveFromTabPanel removes children by item index and relies on that order.
		/// </summary>
		internal C1TabPanel _elementTabPanel;
		
		/// <summary>
		/// The global close button. UpdateCloseButtons shows it only when TabItemClose is
		/// GlobalClose and Ranking.Count is greater than zero.
		/// </summary>
		internal Button _elementCloseButton;
		
		/// <summary>
		/// Shows the selected content. In Collapsed mode its Content is a ContentGrid that holds
		/// one presenter per visited item.
		/// </summary>
		internal ContentPresenter _elementSelectedItemContent;
		
		internal ButtonBase _elementPreviousButton;
		
		internal ButtonBase _elementNextButton;
		
		internal C1Menu _elementMenu;
		
		internal C1DropDownButton _elementTabStripDropDown;

		/// <summary>
		/// Backing delegate for VisibleItemsChanged. It is changed only through the
		/// compare-and-swap loops in the event accessors.
		/// </summary>
		private EventHandler _visibleItemsChanged;
		/// <summary>
		/// Either null or a read-only wrapper over the last list passed to ChangeVisibleItems.
		/// </summary>
		private ReadOnlyCollection<object> _visibleItems;
		
		/// <summary>
		/// While this is true, OnSelectedItemChanged still updates the selection but does not raise
		/// SelectionChanged.
		/// </summary>
		internal bool IsPinnedChanging;
		
		#region ** visible items arrange (also used for ordering and keyboard navigation)

		/// <summary>
		/// Created in the constructor before any callback can use it. A RankFromIndex result of -1
		/// marks an item without a rank: such items are skipped by closing, by the pinned count and
		/// by UpdateSelection.
		/// </summary>
		internal Ranking Ranking;
		
		/// <summary>
		/// Recomputed by UpdatePinnedItemsCount as the number of ranked items whose tab reports
		/// ActualPinMode Pinned.
		/// </summary>
		internal int PinnedItemsCount;
		
		#endregion
		
		/// <summary>
		/// A one-shot handoff from OnSelectedIndexChanged to OnSelectedItemChanged. It carries the
		/// container at the chosen index when a lookup by value would resolve to a different index.
		/// For example, with Items [a, b, a] and SelectedIndex 2, looking up a can return the
		/// container at index 0. The callback consumes the field and clears it.
		/// </summary>
		private object tempItem;
		private SelectionChangedEventHandler _selectionChanged;
		
		/// <summary>
		/// While this is true, OnSelectionChanged raises nothing.
		/// </summary>
		internal bool reordering;
		
		private EventHandler<NotifyCollectionChangedEventArgs> _itemsChanged;
		
		/// <summary>
		/// Nesting depth of BeginUpdate calls. OnItemsChanged only runs the base handling while it
		/// is above zero.
		/// </summary>
		private int _updating;
		
		/// <summary>
		/// The rank of the selected index, starting at -1. UpdateSelection uses the value from
		/// before a change as the place to look for a replacement selection.
		/// </summary>
		private int SelectedRank;
		
		/// <summary>
		/// Remembers a SelectedIndex that was set past the end of Items so it can be applied once
		/// enough items exist, and is -1 when nothing is pending. Example: with 2 items, setting
		/// SelectedIndex 3 resets SelectedIndex to -1 and stores 3 here; after adds bring Count to
		/// 4, OnItemsChanged selects index 3.
		/// </summary>
		private int _desiredIndex;
		
		private EventHandler<SourcedEventArgs> _tabItemClosed;
		
		private EventHandler<CancelSourceEventArgs> _tabItemClosing;
		
		/// <summary>
		/// Starts as a no-op lambda from the constructor. The MouseLeftButtonUp handler added in
		/// SetCustomDefaultValues calls it unconditionally, so it must not be set to null.
		/// </summary>
		internal Action InternalMouseLeftButtonUp;

		private EventHandler<PropertyChangedEventArgs<bool>> _isMouseOverChanged;
		
		/// <summary>
		/// Gate for raising IsMouseOverChanged; the constructor sets it to true.
		/// </summary>
		private bool _throwIsMouseOverChanged;
		#endregion
		
		#region ** events
		/// <summary>
		/// Occurs when the set of visible tabs changes.
		/// </summary>
		public event EventHandler VisibleItemsChanged
		{
			// Lock-free subscription: read the current delegate, combine the handler into it, and
			// publish the result with CompareExchange. If another thread swapped the field in the
			// meantime, CompareExchange returns that newer value and the loop retries against it.
			// The other events of this class use the same pattern.
			add
			{
				EventHandler handler = _visibleItemsChanged;
				EventHandler test;
				do
				{
					test = handler;
					EventHandler newHandler = (EventHandler) Delegate.Combine(test, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref _visibleItemsChanged, newHandler, test);
				}
				while (handler != test);
			}
			// Removing a handler that was never added leaves Delegate.Remove returning the same
			// delegate, so the exchange succeeds and nothing changes.
			remove
			{
				EventHandler handler = _visibleItemsChanged;
				EventHandler test;
				do
				{
					test = handler;
					EventHandler newHandler = (EventHandler) Delegate.Remove(test, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref _visibleItemsChanged, newHandler, test);
				}
				while (handler != test);
			}
		}
		#endregion
		
		#region ** Visible Items Arranged
		
		/// <summary>
		/// Gets a read-only collection of all visible items.
		/// </summary>
		/// 
		/// <returns>
		/// A <see cref="T:System.Collections.ObjectModel.ReadOnlyCollection`1" /> of all visible items.
		/// </returns>
		public ReadOnlyCollection<object> VisibleItems
		{
			// Returns null until ChangeVisibleItems has stored a list, and again after it is given
			// null.
			get
			{
				return _visibleItems;
			}
		}

		/// <summary>
		/// Compares the new list with the current one and returns without notifying when they are
		/// the same. On a change it wraps the list with AsReadOnly, which wraps rather than copies,
		/// so later edits to the caller's list show through. It then tells the panel, raises
		/// VisibleItemsChanged and refreshes the close buttons. _elementTabPanel must be set
		/// whenever a change is detected.
		/// </summary>
		internal void ChangeVisibleItems(List<object> visualItems)
		{
			if (!CompareList(_visibleItems, visualItems))
			{
				if (visualItems == null)
				{
					_visibleItems = null;
				}
				else
				{
					_visibleItems = visualItems.AsReadOnly();
				}
				_elementTabPanel.OnVisibleItemsChanged();
				RaiseVisibleItemsChange();
				UpdateCloseButtons();
			}
		}

		/// <summary>
		/// Null and empty lists count as equal. Otherwise elements are compared by reference, in
		/// order. Examples: null and [] are equal; [x] and [x] are equal; [x, y] and [y, x] differ;
		/// two distinct boxed values that are equal still differ.
		/// </summary>
		private bool CompareList(IList<object> list1, IList<object> list2)
		{
			bool result = true;
			if ((list1 == null || list1.Count == 0) && (list2 == null || list2.Count == 0))
			{
				result = true;
			}
			else if (list1 == null || list2 == null)
			{
				result = false;
			}
			else if (list1.Count != list2.Count)
			{
				result = false;
			}
			else
			{
				for (int i = 0; i < list1.Count; i++)
				{
					if (list1[i] != list2[i])
					{
						result = false;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Passes a fresh EventArgs to each raise.
		/// </summary>
		private void RaiseVisibleItemsChange()
		{
			if (_visibleItemsChanged != null)
			{
				_visibleItemsChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// A C1TabItem placed directly in Items is its own container, matching
		/// IsItemItsOwnContainerOverride. For any other item the generator is asked, which gives
		/// null while no container has been generated for it.
		/// </summary>
		internal C1TabItem TabItemFromItem(object item)
		{
			C1TabItem tabItem = item as C1TabItem;
			if (tabItem != null)
			{
				return tabItem;
			}
			return (C1TabItem)base.ItemContainerGenerator.ContainerFromItem(item);
		}

		/// <summary>
		/// GetItemAtIndex returns null for an out-of-range index, so such an index falls through to
		/// the generator lookup.
		/// </summary>
		internal C1TabItem TabItemFromIndex(int index)
		{
			C1TabItem item = this.GetItemAtIndex(index) as C1TabItem;
			if (item != null)
			{
				return item;
			}
			return (C1TabItem)base.ItemContainerGenerator.ContainerFromIndex(index);
		}

		/// <summary>
		/// Returns -1 for null. A tab placed directly in Items is found by IndexOf; a generated
		/// container is mapped back through the generator.
		/// </summary>
		internal int IndexFromTabItem(C1TabItem item)
		{
			if (item == null)
			{
				return -1;
			}
			int result = Items.IndexOf(item);
			if (result != -1)
			{
				return result;
			}
			return base.ItemContainerGenerator.IndexFromContainer(item);
		}

		#endregion ** Visible Items Arranged
		
		#region ** TabStrip Shape

		/// <summary>
		/// Empty on purpose here: the shape callback changes the visual state itself through
		/// ChangeVisualStateShape.
		/// </summary>
		private void OnTabItemShapeChanged(C1TabItemShape oldValue)
		{
		}
		#endregion
		
		/// <summary>
		/// Pushes the current selection into the presenter as soon as the part is found.
		/// </summary>
		private void InitializeSelectedItemContentPart()
		{
			this.UpdateSelectedContent();
		}
		
		/// <summary>
		/// Detaches the handlers from the previous template's parts so they stop calling into this
		/// control, and empties the old panel and presenter. A tab container can have only one
		/// visual parent, so it must leave the old panel before OnAfterApplyTemplate inserts it
		/// into the new one.
		/// </summary>
		private void OnBeforeApplyTemplate()
		{
			if (_elementTabStripDropDown != null)
			{
				_elementTabStripDropDown.KeyDown -= this._elementTabStripDropDown_KeyDown;
			}
			
			if (_elementMenu != null)
			{
				_elementMenu.ItemClick -= this.OnMenuItemClicked;
				_elementMenu.Items.Clear();
			}
			
			if (_elementCloseButton != null)
			{
				_elementCloseButton.Click -= this.OnSelectedTabClosed;
			}

			if (_elementNextButton != null)
			{
				_elementNextButton.Click -= this.OnNextClicked;
			}
			
			if (_elementPreviousButton != null)
			{
				_elementPreviousButton.Click -= this.OnPreviousClicked;
			}
			
			if (_elementTabPanel != null)
			{
				_elementTabPanel.Children.Clear();
				_elementTabPanel.VisibleItemsChanged -= this.UpdateTabPanelScrollButtons;
			}

			if (_elementSelectedItemContent != null)
			{
				_elementSelectedItemContent.Content = null;
			}
		}
		
		/// <summary>
		/// Each Click handler added by these initializers is removed again in
		/// OnBeforeApplyTemplate, so each template application leaves one subscription per part.
		/// </summary>
		private void InitializeCloseButtonPart()
		{
			_elementCloseButton.Click += this.OnSelectedTabClosed;
		}
		
		private void InitializeNextButtonPart()
		{
			_elementNextButton.Click += this.OnNextClicked;
		}
		
		private void InitializePreviousButtonPart()

		{
			_elementPreviousButton.Click += this.OnPreviousClicked;
		}
		
		/// <summary>
		/// Gives the panel its owning control and refreshes the scroll buttons whenever the panel's
		/// visible set changes. The overlap settings are bound rather than copied, so later changes
		/// to TabStripOverlap and TabStripOverlapDirection reach the panel.
		/// </summary>
		private void InitializeTabPanelPart()
		{
			_elementTabPanel.TabControl = this;
			_elementTabPanel.VisibleItemsChanged += this.UpdateTabPanelScrollButtons;
			_elementTabPanel.SetBinding(C1TabPanel.OverlapDirectionProperty, new Binding().From<C1TabControl>(this, x => x.TabStripOverlapDirection));
			_elementTabPanel.SetBinding(C1TabPanel.OverlapProperty, new Binding().From<C1TabControl>(this, x => x.TabStripOverlap));
		}
		
		/// <summary>
		/// Fills the menu at once, because items may already exist when the template is applied.
		/// </summary>
		private void InitializeMenuPart()
		{
			_elementMenu.ItemClick += this.OnMenuItemClicked;
			UpdateMenuItems();
		}
		
		private void OnTabStripMenuVisibilityChanged(Visibility old)

		{
			UpdateMenuItems();
		}

		/// <summary>
		/// Rebuilds the menu from scratch with one entry per rank, in rank order, so an entry's
		/// position equals its rank. OnMenuItemClicked, UpdateIsSelected and
		/// PrepareContainerForItemOverride index the menu by rank and rely on this. When
		/// TabStripMenuVisibility is Collapsed the menu is left empty.
		/// </summary>
		internal void UpdateMenuItems()

		{
			if (_elementMenu == null)
			{
				return;
			}
			_elementMenu.Items.Clear();
			if (TabStripMenuVisibility == System.Windows.Visibility.Collapsed)
			{
				return;
			}
			for (int i = 0; i < Ranking.RankedCount; i++)
			{
				int index = Ranking.IndexFromRank(i);
				C1MenuItem item = new C1MenuItem();
				item.FontWeight = index == SelectedIndex ? FontWeights.Bold : FontWeights.Normal;
				ContentPresenter presenter = new ContentPresenter();
				item.Header = presenter;
				_elementMenu.Items.Add(item);
				C1TabItem tabItem = TabItemFromIndex(index);
				// No container exists yet, so the entry shows the raw data item through the
				// control's ItemTemplate.
				if (tabItem == null)
				{
					presenter.Content = this.Items[index];
					presenter.SetBinding(ContentPresenter.ContentTemplateProperty, new Binding().From(this, x => x.ItemTemplate));
				}
				else
				{
					// An entry for a tab that cannot be selected is hidden rather than left out,
					// so every later entry keeps its position equal to its rank.
					item.Visibility = tabItem.IsReallySelectable.ToVisibility();
					// A TextBlock header already sits in the tab's visual tree and cannot get a
					// second parent, so the entry binds to its Text instead of reusing the
					// element.
					if (tabItem.Header is TextBlock)
					{
						TextBlock tb = tabItem.Header as TextBlock;
						presenter.SetBinding(ContentPresenter.ContentProperty, new Binding().From(tb, x => x.Text));
					}
					else
					{
						presenter.SetBinding(ContentPresenter.ContentProperty, new Binding().From(tabItem, x => x.Header));
						presenter.SetBinding(ContentPresenter.ContentTemplateProperty, new Binding().From(tabItem, x => x.HeaderTemplate));
					}
				}
			}
		}
		
		/// <summary>
		/// Takes the container for the item at index from the generator and inserts it at the same
		/// index in the panel, which keeps panel order equal to item order. An existing child is
		/// not inserted twice. PrepareItemContainer leads to PrepareContainerForItemOverride, which
		/// styles the new tab and binds it to the control.
		/// </summary>
		private void InsertIntoTabPanel(int index)
		{
			if (_elementTabPanel == null)
			{
				return;
			}
			IItemContainerGenerator generator = this.ItemContainerGenerator;
			GeneratorPosition position = this.ItemContainerGenerator.GeneratorPositionFromIndex(index);
			bool flag;
			using (generator.StartAt(position, GeneratorDirection.Forward, true))
			{
				C1TabItem tabItem = (C1TabItem)generator.GenerateNext(out flag);
				if (!_elementTabPanel.Children.Contains(tabItem))
				{
					_elementTabPanel.Children.Insert(index, tabItem);
					generator.PrepareItemContainer(tabItem);
				}
			}
		}

		/// <summary>
		/// Assumes panel child positions still equal item indices.
		/// </summary>
		private void RemoveFromTabPanel(int index)
		{
			if (_elementTabPanel != null)
			{
				_elementTabPanel.Children.RemoveAt(index);
			}
		}

		private void ClearTabPanel()
		{
			if (_elementTabPanel != null)
			{
				_elementTabPanel.Children.Clear();
			}
		}

		/// <summary>
		/// Tabs added directly are used as they are; any other item gets a new C1TabItem from
		/// GetContainerForItemOverride.
		/// </summary>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return (item is C1TabItem);
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new C1TabItem();
		}

		/// <summary>
		/// Picks the header template by precedence; each later check overrides the earlier ones.
		/// Order: the tab's HeaderTemplate, then its ContentTemplate when DisplayMemberPath is set,
		/// then the control's ItemTemplateSelector, then the control's ItemTemplate. Only for a tab
		/// that is its own item do its HeaderTemplateSelector and then its HeaderTemplate finally
		/// win. Example: a data item with both ItemTemplateSelector and ItemTemplate set gets
		/// ItemTemplate.
		/// </summary>
		private DataTemplate GetItemHeaderDataTemplate(C1TabItem tabItem, object item)
		{
			object content = tabItem == item ? tabItem.Header : item;
			DataTemplate template = tabItem.HeaderTemplate;
			if (DisplayMemberPath != null)
			{
				template = tabItem.ContentTemplate;
			}
			if (this.ItemTemplateSelector != null)
			{
				template = this.ItemTemplateSelector.SelectTemplate(content, tabItem);
			}
			if (this.ItemTemplate != null)
			{
				template = this.ItemTemplate;
			}
			if (tabItem == item)
			{
				if (tabItem.HeaderTemplateSelector != null)
				{
					template = tabItem.HeaderTemplateSelector.SelectTemplate(content, tabItem);
				}
				if (tabItem.HeaderTemplate != null)
				{
					template = tabItem.HeaderTemplate;
				}
			}
			return template;
		}

		/// <summary>
		/// Same precedence scheme for content: the tab's ContentTemplate, then the control's
		/// ContentTemplateSelector, then the control's ContentTemplate. For a tab that is its own
		/// item, its own ContentTemplateSelector and then its ContentTemplate override those.
		/// </summary>
		private DataTemplate GetItemContentDataTemplate(C1TabItem tabItem, object item)
		{
			object content = tabItem == item ? tabItem.Content : item;
			DataTemplate template = tabItem.ContentTemplate;
			if (this.ContentTemplateSelector != null)
			{
				template = this.ContentTemplateSelector.SelectTemplate(content, tabItem);
			}
			if (this.ContentTemplate != null)
			{
				template = this.ContentTemplate;
			}
			if (tabItem == item)
			{
				if (tabItem.ContentTemplateSelector != null)
				{
					template = tabItem.ContentTemplateSelector.SelectTemplate(content, tabItem);
				}
				if (tabItem.ContentTemplate != null)
				{
					template = tabItem.ContentTemplate;
				}
			}
			return template;
		}

		/// <summary>
		/// Saves a local Content binding and the ContentTemplate before calling the base, because
		/// the base preparation can overwrite both. Restoring them keeps a binding set on a tab
		/// declared directly.
		/// </summary>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			C1TabItem tabItem = (C1TabItem)element;
			this.SetItemStyle(tabItem);
			Binding binding = null;
			if (((tabItem.ReadLocalValue(ContentControl.ContentProperty) is BindingExpressionBase)))
			{
				binding = ((BindingExpression)tabItem.ReadLocalValue(ContentControl.ContentProperty)).ParentBinding;
			}
			DataTemplate cache = tabItem.ContentTemplate;
			
			base.PrepareContainerForItemOverride(element, item);
			tabItem.ContentTemplate	= cache;
			if (binding != null)
			{
				tabItem.SetBinding(ContentControl.ContentProperty, binding);
				binding = null;
			}
			// The item index, computed once and used for the IsSelected flag, menu boldness and
			// mouse recapture.
			int nextIndexToRecapture = IndexFromTabItem(tabItem);
			tabItem._tabControlParent = this;
			this.BindInheritedProperties(tabItem);
			tabItem.UpdateVisualState();
			tabItem.UpdateCloseButton();
			// A data item with no header of its own shows the item itself as the header.
			if (item != tabItem && tabItem.Header == null)
			{
				tabItem.Header = item;
			}
			tabItem.HeaderTemplate = GetItemHeaderDataTemplate(tabItem, item);

			tabItem.ContentTemplate = GetItemContentDataTemplate(tabItem, item);
			// The selected item's container may only now exist, so the shown content is refreshed
			// here.
			this.UpdateSelectedContent();
			tabItem.IsSelected = nextIndexToRecapture == this.SelectedIndex;
			if (_elementMenu != null)
			{
				// Menu entries sit at rank positions; the bounds check covers a menu that is empty
				// or not yet rebuilt.
				int rank = Ranking.RankFromIndex(nextIndexToRecapture);
				if (rank != -1 && rank < _elementMenu.Items.Count)
				{
					(_elementMenu.Items[rank] as C1MenuItem).FontWeight = nextIndexToRecapture == this.SelectedIndex ? FontWeights.Bold : FontWeights.Normal;
				}
			}
			// When this container sits at the index marked for recapture, mouse capture moves from
			// the control to the new tab and the tab's own mouse handlers are attached, so mouse
			// tracking continues on the new container. The marker is cleared after each
			// preparation, so it applies to one container only.
			if (nextIndexToRecapture == this.IndexToRecapture)
			{
				ReleaseMouseCapture();
				if (tabItem.TryCaptureMouse())
				{
					tabItem.MouseMove += tabItem.C1TabItem_MouseMove;
					tabItem.LostMouseCapture += tabItem.C1TabItem_LostMouseCapture;
					tabItem.MouseLeftButtonUp += tabItem.C1TabItem_MouseLeftButtonUp;
				}
			}
			IndexToRecapture = -1;
		}

		/// <summary>
		/// Removes the back-reference set during preparation once the generator releases the
		/// container.
		/// </summary>
		protected override void ClearContainerForItemOverride(DependencyObject element, object item)
		{
			base.ClearContainerForItemOverride(element, item);
			C1TabItem tabItem = (C1TabItem)element;
			tabItem._tabControlParent = null;
		}

		#region ** SelectedItem & SelectedIndex & SelectionChanged DPs
		/// <summary>
		/// Identifies the SelectedItem dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(C1TabControl), new PropertyMetadata(OnSelectedItemChanged));

		/// <summary>
		/// Identifies the SelectedIndex dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register("SelectedIndex", typeof(int), typeof(C1TabControl), new PropertyMetadata(-1, OnSelectedIndexChanged));

		/// <summary>
		/// Setting it runs OnSelectedItemChanged. A value that is not in Items, or a tab that
		/// cannot be selected, is rejected and the old value comes back.
		/// </summary>
		public object SelectedItem
		{
			get
			{
				return base.GetValue(C1TabControl.SelectedItemProperty);
			}
			set
			{
				base.SetValue(C1TabControl.SelectedItemProperty, value);
			}
		}
		
		/// <summary>
		/// Resolves the container, preferring the tempItem handoff, and derives the index. A
		/// rejected value is undone by assigning the old value, which runs this callback again with
		/// that value. Setting SelectedIndex runs OnSelectedIndexChanged, which assigns
		/// SelectedItem again, but the property system raises no callback for an unchanged value,
		/// so the calls do not recurse forever.
		/// </summary>
		private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TabControl tbc = (C1TabControl)d;
			C1TabItem tabItem;
			if (tbc.tempItem != null)
			{
				tabItem = tbc.tempItem as C1TabItem;
				tbc.tempItem = null;
			}
			else
			{
				tabItem = tbc.TabItemFromItem(e.NewValue);
			}
			// Null maps to -1. A data item without a container is found with Items.IndexOf;
			// otherwise the container's own index is used.
			int newSelectedIndex = (e.NewValue == null) ? -1 : ((tabItem == null) ? tbc.Items.IndexOf(e.NewValue) : tbc.IndexFromTabItem(tabItem));
			if (e.NewValue != null)
			{
				if (newSelectedIndex == -1 || (tabItem != null && !tabItem.IsReallySelectable))
				{
					tbc.SelectedItem = e.OldValue;
					return;
				}
			}
			tbc.SelectedIndex = newSelectedIndex;
			tbc.UpdateSelectedContent();
			tbc.UpdateIsSelected();
			if (!tbc.IsPinnedChanging)
			{
				tbc.OnSelectionChanged(e.OldValue);
			}
			// The panel lays itself out again, since the tab chosen as selected affects how it is
			// arranged.
			if (tbc._elementTabPanel != null)
			{
				tbc._elementTabPanel.InvalidateArrange();
			}
		}
		
		/// <summary>
		/// Setting it runs OnSelectedIndexChanged, which clamps the value, records an index that is
		/// too large in _desiredIndex, and keeps SelectedItem in step.
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				return (int)base.GetValue(C1TabControl.SelectedIndexProperty);
			}
			set
			{
				base.SetValue(C1TabControl.SelectedIndexProperty, value);
			}
		}

		/// <summary>
		/// Occurs when the selected index is changed.
		/// </summary>
		public event SelectionChangedEventHandler SelectionChanged
		{
			add
			{
				SelectionChangedEventHandler handler = _selectionChanged;
				SelectionChangedEventHandler test;
				do
				{
					test = handler;
					SelectionChangedEventHandler newHandler = (SelectionChangedEventHandler) Delegate.Combine(test, value);
					handler = System.Threading.Interlocked.CompareExchange<SelectionChangedEventHandler>(ref _selectionChanged, newHandler, test);
				}
				while (handler != test);
			}
			remove
			{
				SelectionChangedEventHandler handler = _selectionChanged;
				SelectionChangedEventHandler test;
				do
				{
					test = handler;
					SelectionChangedEventHandler newHandler = (SelectionChangedEventHandler) Delegate.Remove(test, value);
					handler = System.Threading.Interlocked.CompareExchange<SelectionChangedEventHandler>(ref _selectionChanged, newHandler, test);
				}
				while (handler != test);
			}
		}

		/// <summary>
		/// Moves focus off the old tab's content, records the new rank, then branches. -1 clears
		/// SelectedItem and any pending index. A value below -1 is reset to -1. A value at or past
		/// Count is reset to -1 and kept in _desiredIndex; example: Count 2 and value 5 give
		/// SelectedIndex -1 and _desiredIndex 5. An in-range value sets SelectedItem. Finally, if
		/// the new tab cannot be selected, the old index is restored.
		/// </summary>
		private static void OnSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TabControl tbc = (C1TabControl)d;
			int oldSelectedIndex = (int)e.OldValue;
			tbc.TabItemContentLostFocus(oldSelectedIndex);
			tbc.SelectedRank = tbc.Ranking.RankFromIndex(tbc.SelectedIndex);
			if (tbc.SelectedIndex == -1)
			{
				tbc.SelectedItem = null;
				tbc._desiredIndex = -1;
			}
			else if (tbc.SelectedIndex < -1)
			{
				tbc.SelectedIndex = -1;
			}
			else if (tbc.SelectedIndex >= tbc.Items.Count)
			{
				int si = tbc.SelectedIndex;
				tbc.SelectedIndex = -1;
				tbc._desiredIndex = si;
			}
			else
			{
				// The value lookup resolves to another index, for example when the same value
				// appears earlier in Items, so the container at this exact index is passed to
				// OnSelectedItemChanged through tempItem.
				if (tbc.IndexFromTabItem(tbc.TabItemFromItem(tbc.Items[tbc.SelectedIndex])) != tbc.SelectedIndex)
				{
					tbc.tempItem = tbc.TabItemFromIndex(tbc.SelectedIndex);
				}
				tbc.SelectedItem = tbc.Items[tbc.SelectedIndex];
				tbc._desiredIndex = -1;
			}
			C1TabItem newItem = tbc.TabItemFromItem(tbc.SelectedItem);
			// A data item without a container counts as selectable.
			if (newItem == null || newItem.IsReallySelectable)
			{
				tbc.ScrollIntoView(tbc.SelectedItem);
			}
			else
			{
				tbc.SelectedIndex = oldSelectedIndex;
			}
		}

		/// <summary>
		/// Walks from the focused element up through visual or logical parents. If the old tab's
		/// content, the old tab itself or this control is found on the way, focus moves to the old
		/// tab, so that focus leaves content the selection change is about to swap out or collapse.
		/// Nothing happens in design mode or for an index outside Items.
		/// </summary>
		private void TabItemContentLostFocus(int index)
		{
			if (!PlatformIndependent.IsInDesignMode(this) && index > -1 && index < this.Items.Count)
			{
				C1TabItem tabItem = TabItemFromIndex(index);
				for (DependencyObject current = FocusManager.GetFocusedElement() as DependencyObject; current != null; current = current.GetVisualOrLogicalParent())
				{
					if (tabItem != null)
					{
						if (current == tabItem.Content || current == tabItem || current == this)
						{
							tabItem.Focus();
						}
					}
				}
			}
		}

		/// <summary>
		/// Changes StartRank only when the item's rank lies outside the shown window, from
		/// StartRank up to but not including StartRank plus VisibleItemsCount. Example: StartRank 2
		/// and VisibleItemsCount 3 show ranks 2 to 4; rank 6 moves StartRank to 6, while rank 3
		/// changes nothing.
		/// </summary>
		public void ScrollIntoView(object item)
		{
			if (this._elementTabPanel == null)
			{
				return;
			}
			int index = this.Items.IndexOf(item);
			if (index == -1)
			{
				return;
			}
			int rank = Ranking.RankFromIndex(index);
			if (rank < _elementTabPanel.StartRank || _elementTabPanel.StartRank + _elementTabPanel.VisibleItemsCount <= rank)
			{
				_elementTabPanel.StartRank = rank;
			}
		}

		/// <summary>
		/// A null old or new item becomes an empty array, so handlers never see null entries.
		/// Nothing is raised while reordering.
		/// </summary>
		internal void OnSelectionChanged(object oldItem)
		{
			if (_selectionChanged != null && !reordering)
			{
				object[] removedItems = (oldItem == null) ? new object[0] : new object[]
			{
				oldItem
			};
				object[] addedItems = (this.SelectedItem == null) ? new object[0] : new object[]
			{
				this.SelectedItem
			};
				SelectionChangedEventArgs e = new SelectionChangedEventArgs(removedItems, addedItems);
				_selectionChanged(this, e);
			}
		}

		/// <summary>
		/// Keeps each generated tab's IsSelected flag and its menu entry's boldness in step with
		/// SelectedIndex. Items with no container yet get their flag in
		/// PrepareContainerForItemOverride.
		/// </summary>
		private void UpdateIsSelected()
		{
			for (int i = 0; i < this.Items.Count; i++)
			{
				C1TabItem tab = this.TabItemFromIndex(i);
				if (tab != null)
				{
					tab.IsSelected = i == this.SelectedIndex;
					if (_elementMenu != null)
					{
						int rank = Ranking.RankFromIndex(i);
						if (rank != -1 && rank < _elementMenu.Items.Count)
						{
							(_elementMenu.Items[rank] as C1MenuItem).FontWeight = i == this.SelectedIndex ? FontWeights.Bold : FontWeights.Normal;
						}
					}
				}
			}
		}
		#endregion
		
		#region ** SelectedContent DP
		/// <summary>
		/// Identifies the SelectedContent dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedContentProperty = DependencyProperty.Register("SelectedContent", typeof(object), typeof(C1TabControl), null);

		/// <summary>
		/// Set only by UpdateSelectedContent, and set synchronously even when the presenter update
		/// is deferred.
		/// </summary>
		public object SelectedContent
		{
			get
			{
				return base.GetValue(C1TabControl.SelectedContentProperty);
			}
			internal set
			{
				base.SetValue(C1TabControl.SelectedContentProperty, value);
			}
		}

		/// <summary>
		/// Returns null for any index outside Items, including -1.
		/// </summary>
		private object GetItemAtIndex(int index)
		{
			if (index < 0 || index >= Items.Count)
				return null;

			return Items[index];
		}

		/// <summary>
		/// Takes the content and template from the selected container. A selected data item whose
		/// container does not exist yet gives null content. In design mode, FrameworkElement
		/// content is handed to the presenter later through the dispatcher instead of at once.
		/// </summary>
		internal void UpdateSelectedContent()
		{
			{
				object content = null;
				DataTemplate template = null;
				if (this.SelectedIndex == -1)
				{
					content = null;
					template = null;
				}
				else
				{
					C1TabItem tabItem = SelectedItem as C1TabItem;
					if (tabItem == null)
					{
						tabItem = TabItemFromItem(SelectedItem);
					}
					if (tabItem != null)
					{
						content = tabItem.Content;
						template = tabItem.ContentTemplate;
					}
				}
				this.SelectedContent = content;
				if (_elementSelectedItemContent != null)
				{
					if (content is FrameworkElement && PlatformIndependent.IsInDesignMode(this))
					{
						this.Dispatcher.BeginInvoke(() => this.HandleUnselectdContentMode(content, template));
						return;
					}
					this.HandleUnselectdContentMode(content, template);
				}
				
			}
		}
		
		/// <summary>
		/// OutsideVisualTree swaps the presenter's content, so only the selected content stays in
		/// the tree. Collapsed keeps a ContentGrid of ItemPresenters, one per item shown so far,
		/// and collapses every one except the selected one, so earlier content stays in the tree.
		/// For any other mode value the presenter is left alone.
		/// </summary>
		private void HandleUnselectdContentMode(object content, DataTemplate template)
		{
			if (this.UnselectedContentMode == UnselectedContentMode.OutsideVisualTree)
			{
				this._elementSelectedItemContent.Content = content;
				this._elementSelectedItemContent.ContentTemplate = template;
			}
			else if (UnselectedContentMode == UnselectedContentMode.Collapsed)
			{
				ContentGrid grid = _elementSelectedItemContent.Content as ContentGrid;
				if (grid == null)
				{
					grid = new ContentGrid();
					this._elementSelectedItemContent.Content = grid;
				}
				bool createNew = false;
				// The index only advances when no presenter was removed, because RemoveAt shifts
				// the next child into the current slot.
				for (int i = 0; i < grid.Children.Count; )
				{
					ItemPresenter presenter = (ItemPresenter)grid.Children[i];
					// Presenters whose item has left Items are emptied and dropped, so they do not
					// keep old content alive.
					if (!Items.Contains(presenter.Item))
					{
						presenter.Item = null;
						presenter.ContentTemplate = null;
						presenter.Content = null;
						grid.Children.RemoveAt(i);
					}
					else if (presenter.Item == SelectedItem)
					{
						presenter.Visibility = Visibility.Visible;
						presenter.Content = content;
						// The template is written only when one side is non-null, which avoids
						// assigning null over null.
						if (template != null || presenter.ContentTemplate != null)
						{
							presenter.ContentTemplate = template;
						}
						createNew = true;
						i++;
					}
					else
					{
						presenter.Visibility = Visibility.Collapsed;
						i++;
					}
				}
				// createNew ends true when an existing presenter already matched the selected
				// item, and only otherwise is a new presenter added. Example: selecting a and then
				// b leaves Pa collapsed and Pb visible; reselecting a shows Pa again without
				// creating a presenter.
				if (!createNew && SelectedItem != null)
				{
					ItemPresenter presenter = new ItemPresenter();
					presenter.Item = SelectedItem;
					presenter.Content = content;
					presenter.ContentTemplate = template;
					grid.Children.Add(presenter);
				}
			}
		}

		#endregion
		
		#region ** OnItemsChanged

		/// <summary>
		/// Occurs when items are changed inside <see cref="ItemsSource" />.
		/// </summary>
		public event EventHandler<NotifyCollectionChangedEventArgs> ItemsChanged
		{
			// Raised from OnItemsChanged after the base handling but before Ranking and the panel
			// are updated, so handlers still see the old ranks.
			add
			{
				EventHandler<NotifyCollectionChangedEventArgs> handler = this._itemsChanged;
				EventHandler<NotifyCollectionChangedEventArgs> test;
				do
				{
					test = handler;
					EventHandler<NotifyCollectionChangedEventArgs> newHandler = (EventHandler<NotifyCollectionChangedEventArgs>) Delegate.Combine(test, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<NotifyCollectionChangedEventArgs>>(ref this._itemsChanged, newHandler, test);
				}
				while (handler != test);
			}
			remove
			{
				EventHandler<NotifyCollectionChangedEventArgs> handler = this._itemsChanged;
				EventHandler<NotifyCollectionChangedEventArgs> test;
				do
				{
					test = handler;
					EventHandler<NotifyCollectionChangedEventArgs> newHandler = (EventHandler<NotifyCollectionChangedEventArgs>) Delegate.Remove(test, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<NotifyCollectionChangedEventArgs>>(ref this._itemsChanged, newHandler, test);
				}
				while (handler != test);
			}
		}
		/// <summary>
		/// Begins an update cycle on <see cref="ItemsSource" />.
		/// </summary>
		/// <remarks>
		/// Use <see cref="BeginUpdate" /> and <see cref="EndUpdate" /> together to avoid handling each change separately.
		/// </remarks>
		public void BeginUpdate()
		{
			// Calls can nest; only the matching outermost EndUpdate resumes processing.
			this._updating++;
		}
		/// <summary>
		/// Ends an update cycle on <see cref="ItemsSource" />.
		/// </summary>
		/// <remarks>
		/// Use <see cref="BeginUpdate" /> and <see cref="EndUpdate" /> together to avoid handling each change separately.
		/// </remarks>
		public void EndUpdate()
		{
			// When the depth reaches zero a single Reset rebuilds everything at once. Extra
			// EndUpdate calls clamp the depth at zero and each one triggers another Reset.
			this._updating--;
			if (this._updating <= 0)
			{
				this._updating = 0;
				this.OnItemsChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			}
		}
		
		/// <summary>
		/// The base always runs, but the rest is skipped during an update block. Afterwards it
		/// raises ItemsChanged, updates Ranking and the panel for the action, picks a selection for
		/// added or reset items, and then runs the common refresh.
		/// </summary>
		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
		{
			base.OnItemsChanged(e);
			if (this._updating > 0)
			{
				return;
			}
			EventHandler<NotifyCollectionChangedEventArgs> handler = this._itemsChanged;
			if (handler != null)
			{
				handler(this, e);
			}
			this.UpdateCloseButtons();
			int newSelectedIndex = -1;
			IList items = null;
			switch (e.Action)
			{
			case NotifyCollectionChangedAction.Add:
				this.Ranking.OnAdded(e.NewStartingIndex, e.NewItems.Count, Items.Count);
				items = e.NewItems;
				break;
			case NotifyCollectionChangedAction.Remove:
				// The panel syncs its start rank before Ranking drops the removed ranks.
				if (this._elementTabPanel != null)
				{
					this._elementTabPanel.SyncMeasureStartRank();
				}
				this.Ranking.OnRemoved(e.OldStartingIndex, e.OldItems.Count);
				for (int i = 0; i < e.OldItems.Count; i++)
				{
					this.RemoveFromTabPanel(e.OldStartingIndex + i);
				}
				if (this.UnselectedContentMode == UnselectedContentMode.Collapsed)
				{
					this.UpdateSelectedContent();
				}
				break;
			// Reset rebuilds the ranking and the panel, and treats every current item as new.
			case NotifyCollectionChangedAction.Reset:
				this.Ranking.OnReset(Items.Count);
				this.ClearTabPanel();
				items = base.Items;
				break;
			}
			// Replace and Move leave items null, so only the common refresh at the end runs for
			// them.
			if (items != null)
			{
				bool newIndexSelected = false;
				// Each new item's container is inserted into the panel. The first new tab already
				// flagged IsSelected wins, and no later candidate is taken after it. Otherwise a
				// SelectedItem that no longer matches the item at SelectedIndex is located again
				// by value, or a pending _desiredIndex that now fits is used.
				foreach (object item in items)
				{
					C1TabItem tabItem = this.TabItemFromItem(item);
					int index = Items.IndexOf(item);
					this.InsertIntoTabPanel(index);
					if (!newIndexSelected)
					{
						if (tabItem != null && tabItem.IsSelected)
						{
							newSelectedIndex = index;
							newIndexSelected = true;
						}
						else if (SelectedItem != this.GetItemAtIndex(SelectedIndex))
						{
							newSelectedIndex = this.Items.IndexOf(this.SelectedItem);
						}
						else if (_desiredIndex < this.Items.Count && _desiredIndex >= 0)
						{
							newSelectedIndex = this._desiredIndex;
							_desiredIndex = -1;
						}

					}
				}
				// With no candidate, a tab already flagged IsSelected leaves the selection alone.
				// If none is flagged, the index of SelectedItem is used, and failing that index 0.
				bool hasSelectedTab = false;
				if (newSelectedIndex == -1)
				{
					foreach (object item in Items)
					{
						C1TabItem tabItem = this.TabItemFromItem(item);
						if (tabItem != null && tabItem.IsSelected)
						{
							hasSelectedTab = true;
							break;
						}
					}
				}
				if (!hasSelectedTab)
				{
					if (newSelectedIndex == -1)
					{
						newSelectedIndex = Items.IndexOf(this.SelectedItem);
					}
					if (newSelectedIndex == -1)
					{
						newSelectedIndex = 0;
					}
					// The two assignments below run callbacks that overwrite _desiredIndex, so it
					// is saved and restored. Example: after a Reset to an empty list, index 0
					// gives a null SelectedItem, then SelectedIndex 0 is at or past Count, so the
					// callback sets -1 and stores 0. The restore puts back the earlier pending
					// value.
					int desiredIndex = _desiredIndex;
					this.SelectedItem = this.GetItemAtIndex(newSelectedIndex);
					this.SelectedIndex = newSelectedIndex;
					this._desiredIndex = desiredIndex;
				}
			}
			// UpdateSelection runs before SelectedRank is recomputed, so it still searches from
			// the rank the selection had before the change. Removing the selected tab at rank 2
			// therefore selects whatever now holds rank 2, or an earlier rank if nothing after it
			// can be selected.
			this.UpdatePinnedItemsCount();
			this.UpdateSelection();
			this.SelectedRank = this.Ranking.RankFromIndex(this.SelectedIndex);
			this.UpdateShowTabs();
			this.UpdateMenuItems();
			this.UpdateTabPanelScrollButtons(null, EventArgs.Empty);
			this.IndexToRecapture = -1;
		}
		#endregion

		#region ** ShowTabs and ShowSingleTab DP

		/// <summary>
		/// True while the strip should be shown; only UpdateShowTabs sets it.
		/// </summary>
		internal static readonly DependencyProperty ShowTabsProperty = DependencyProperty.Register("ShowTabs", typeof(bool), typeof(C1TabControl), new PropertyMetadata(true));

		internal bool ShowTabs
		{
			get
			{
				return (bool)base.GetValue(C1TabControl.ShowTabsProperty);
			}
			set
			{
				base.SetValue(C1TabControl.ShowTabsProperty, value);
			}
		}
		
		private void OnShowSingleTabChanged(bool oldValue)
		{
			UpdateShowTabs();
		}
		
		/// <summary>
		/// The strip shows when ShowSingleTab is set or there is more than one item; example: one
		/// item with ShowSingleTab false gives false. In a design tool it waits for the template to
		/// load, and a LayoutUpdated handler keeps it current there.
		/// </summary>
		private void UpdateShowTabs()
		{
			if (!DesignerProperties.IsInDesignTool || _isLoaded)
			{
				ShowTabs = (this.ShowSingleTab || this.Items.Count > 1);
			}
		}
		#endregion
		
		#region ** item style set

		/// <summary>
		/// Applies ItemContainerStyle only to a tab with no local Style, or to one this control
		/// styled before. A style set on an individual tab survives, while tabs the control styled
		/// follow later changes. A null container style clears the tab's style.
		/// </summary>
		internal void SetItemStyle(C1TabItem tabItem)
		{
			if (tabItem.ReadLocalValue(C1TabControl.StyleProperty) == DependencyProperty.UnsetValue || tabItem.IsStyleSetByTabControl)
			{
				if (tabItem.Style != this.ItemContainerStyle)
				{
					if (this.ItemContainerStyle == null)
					{
						tabItem.ClearValue(C1TabControl.StyleProperty);
					}
					else
					{
						tabItem.Style = this.ItemContainerStyle;
					}
				}
				tabItem.IsStyleSetByTabControl = true;
			}
		}

		#endregion

		#region ** binding when container generated

		/// <summary>
		/// Binds the tab's appearance to the control, so later changes to these brushes, borders
		/// and the shape reach every tab. Background and Foreground come from TabStripBackground
		/// and TabStripForeground.
		/// </summary>
		internal void BindInheritedProperties(C1TabItem tabItem)
		{
			tabItem.SetBinding<C1TabControl>(Control.BackgroundProperty, this, tc => tc.TabStripBackground);
			tabItem.SetBinding<C1TabControl>(Control.ForegroundProperty, this, tc => tc.TabStripForeground);
			
			tabItem.SetBinding<C1TabControl>(Control.BorderBrushProperty, this, tc => tc.BorderBrush);
			tabItem.SetBinding<C1TabControl>(Control.BorderThicknessProperty, this, tc => tc.BorderThickness);
			
			tabItem.SetBinding<C1TabControl>(C1TabItem.TabShapeProperty, this, tc => tc.TabItemShape);

			tabItem.SetBinding<C1TabControl>(C1TabItem.MouseOverBrushProperty, this, tc => tc.MouseOverBrush);
			tabItem.SetBinding<C1TabControl>(C1TabItem.PressedBrushProperty, this, tc => tc.PressedBrush);
			tabItem.SetBinding<C1TabControl>(C1TabItem.SelectedBackgroundProperty, this, tc => tc.SelectedBackground);
		}

		#endregion
		
		#region ** reordering

		/// <summary>
		/// -1 means none. It is consumed in PrepareContainerForItemOverride and cleared again by
		/// OnItemsChanged and on mouse button release.
		/// </summary>
		internal int IndexToRecapture = -1;
		
		/// <summary>
		/// Changes only the display order in Ranking; Items is left untouched. SelectedRank follows
		/// the selected index to its new rank.
		/// </summary>
		internal void VirtualMove(int oldIndex, int newIndex)
		{
			Ranking.VirtualMove(oldIndex, newIndex);
			SelectedRank = this.Ranking.RankFromIndex(SelectedIndex);
		}

		/// <summary>
		/// Hides the item through Ranking without touching Items. If the selected item is the one
		/// removed, its rank becomes -1 and the old SelectedRank is kept, so UpdateSelection picks
		/// a neighbour at that position.
		/// </summary>
		internal void VirtualRemove(int index)
		{
			Ranking.VirtualRemove(index);
			int rank = this.Ranking.RankFromIndex(SelectedIndex);
			if (rank != -1)
			{
				SelectedRank = rank;
			}
			UpdateSelection();
			UpdatePinnedItemsCount();
			if (_elementTabPanel != null)
			{
				_elementTabPanel.SyncMeasureStartRank();
			}
		}
		
		#endregion ** reordering

		#region ** selection fixing: called when Items.Count, SelectedIndex, or selected TabItem.IsReallySelectable changes
		
		/// <summary>
		/// _desiredIndex is restored in finally, because the SelectedIndex assignments overwrite
		/// it. The current selection is kept when it is ranked and selectable, which includes a
		/// data item without a container. Otherwise, when no container index can be found, a tab in
		/// Items flagged IsSelected is taken. Failing that, ranks are searched forward and then
		/// backward from SelectedRank.
		/// </summary>
		internal void UpdateSelection()
		{
			int oldIndex = _desiredIndex;
			try
			{
				int newSelectedIndex = this.IndexFromTabItem(TabItemFromItem(SelectedItem));
				if (newSelectedIndex != -1)
				{
					if (Ranking.RankFromIndex(newSelectedIndex) != -1)
					{
						C1TabItem selectedTabItem = TabItemFromIndex(newSelectedIndex);
						if (selectedTabItem == null || selectedTabItem.IsReallySelectable)
						{
							SelectedIndex = newSelectedIndex;
							return;
						}
					}
				}
				else
				{
					for (int j = 0; j < Items.Count; j++)
					{
						C1TabItem tabItem = Items[j] as C1TabItem;
						if (tabItem != null && tabItem.IsSelected)
						{
							SelectedIndex = j;
							SelectedItem = tabItem;
							return;
						}
					}
				}
				// Clamps the start rank into range. Example: RankedCount 5 and SelectedRank 7
				// search from rank 4 forward, then ranks 3 down to 0. With RankedCount 0 the clamp
				// gives 0, both loops are skipped, and the selection becomes -1.
				SelectedRank = Math.Max(0, Math.Min(this.Ranking.RankedCount - 1, SelectedRank));
				//find a new index for selection
				for (int i = SelectedRank; i < this.Ranking.RankedCount; i++)
				{
					newSelectedIndex = this.Ranking.IndexFromRank(i);
					C1TabItem selectedTabItem = TabItemFromIndex(newSelectedIndex);
					if (selectedTabItem == null || selectedTabItem.IsReallySelectable)
					{
						SelectedIndex = newSelectedIndex;
						SelectedItem = Items[newSelectedIndex];
						return;
					}
				}

				for (int i = SelectedRank; i > 0; i--)
				{
					newSelectedIndex = this.Ranking.IndexFromRank(i - 1);
					C1TabItem selectedTabItem = TabItemFromIndex(newSelectedIndex);
					if (selectedTabItem == null || selectedTabItem.IsReallySelectable)
					{
						SelectedIndex = newSelectedIndex;
						SelectedItem = Items[newSelectedIndex];
						return;
					}
				}
				this.SelectedIndex = -1;
			}
			finally
			{
				_desiredIndex = oldIndex;
			}
		}
		
		#endregion
		
		#region ** Template
		
		// tab strip additional stuff
		
		private void InitializeTabStripDropDownPart()

		{
			// Key presses on the drop-down are handed to the selected tab's keyboard navigation.
			_elementTabStripDropDown.KeyDown += _elementTabStripDropDown_KeyDown;
		}
		
		/// <summary>
		/// Runs only after every required part was found and wired, so the panel already knows its
		/// control. All containers are inserted in index order, the selected tab's rank becomes the
		/// panel's first visible rank, and then selection, content, menu, close buttons, states and
		/// scroll buttons are brought up to date.
		/// </summary>
		private void OnAfterApplyTemplate()
		{
			for (int i = 0; i < Items.Count; i++)
			{
				this.InsertIntoTabPanel(i);
			}
			if (this.SelectedIndex != -1)
			{
				this._elementTabPanel.StartRank = Ranking.RankFromIndex(SelectedIndex);
			}
			this.UpdateSelection();
			this.UpdateSelectedContent();
			this.UpdateMenuItems();
			this.UpdateCloseButtons();
			this.UpdateVisualState();
			this.UpdateTabPanelScrollButtons();
			
			if (_elementSelectedItemContent != null)
			{
				_elementSelectedItemContent.SizeChanged += this._elementSelectedItemContent_SizeChanged;
			}
		}

		private void _elementTabStripDropDown_KeyDown(object sender, KeyEventArgs e)
		{
			if (SelectedItem != null)
			{
				C1TabItem selectedTabItem = TabItemFromItem(SelectedItem);
				if (selectedTabItem != null)
					selectedTabItem.KeyBoardNavigate(e);
			}
		}

		/// <summary>
		/// Clips the presenter's parent to its own current size whenever the presenter resizes, so
		/// the content does not draw outside that area.
		/// </summary>
		private void _elementSelectedItemContent_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (_elementSelectedItemContent != null)
			{
				FrameworkElement parent = _elementSelectedItemContent.Parent as FrameworkElement;
				if (parent != null)
				{
					parent.Clip = new RectangleGeometry()
					{
						Rect = new Rect(0, 0, parent.ActualWidth, parent.ActualHeight)
					};
				}
			}
		}
		#region ** close button
		
		private void OnTabItemCloseChanged(C1TabItemCloseOptions oldValue)
		{
			this.UpdateCloseButtons();
		}

		/// <summary>
		/// Does nothing before a successful template application, because it uses the close button
		/// part directly. Each generated tab then decides about its own close button.
		/// </summary>
		private void UpdateCloseButtons()
		{
			if (_isLoaded)
			{
				_elementCloseButton.Visibility = (TabItemClose == C1TabItemCloseOptions.GlobalClose && Ranking.Count > 0).ToVisibility();

				for (int i = 0; i < this.Items.Count; i++)
				{
					C1TabItem tabItem = this.TabItemFromIndex(i);
					if (tabItem != null)
					{
						tabItem.UpdateCloseButton();
					}
				}
			}
		}

		/// <summary>
		/// The global button closes the selected tab through the same cancellable path as a tab's
		/// own close.
		/// </summary>
		private void OnSelectedTabClosed(object sender, RoutedEventArgs e)
		{
			if (SelectedIndex != -1)
			{
				this.OnTabItemClosing(this.SelectedIndex);
			}
		}
		#endregion

		#region ** tabStrip menu operations and next and previous button
		/// <summary>
		/// The clicked entry's Index is its menu position, which equals its rank because
		/// UpdateMenuItems adds entries in rank order.
		/// </summary>
		private void OnMenuItemClicked(object sender, SourcedEventArgs e)
		{
			C1MenuItem item = (C1MenuItem)e.Source;
			this.SelectedIndex = Ranking.IndexFromRank(item.Index);
			this.UpdateTabPanelScrollButtons(null, EventArgs.Empty);
			ScrollIntoView(SelectedItem);
			_elementTabPanel.InvalidateMeasure();
		}
		
		/// <summary>
		/// Moves the window one step, skips to the next visible tab, then refreshes the buttons and
		/// layout.
		/// </summary>
		private void OnNextClicked(object sender, RoutedEventArgs e)
		{
			this._elementTabPanel.StartRank++;
			SkipInvisible(true);
			this.UpdateTabPanelScrollButtons(null, EventArgs.Empty);
			_elementTabPanel.InvalidateMeasure();
		}

		private void OnPreviousClicked(object sender, RoutedEventArgs e)
		{
			this._elementTabPanel.StartRank--;
			SkipInvisible(false);
			this.UpdateTabPanelScrollButtons(null, EventArgs.Empty);
			_elementTabPanel.InvalidateMeasure();
		}

		/// <summary>
		/// Treats StartRank as a position in the panel's Children. Forward moves to the first
		/// visible child at or after it, backward to the last one at or before it. If none is
		/// found, StartRank keeps the value it had after the step.
		/// </summary>
		private void SkipInvisible(bool forward)
		{
			int i = _elementTabPanel.StartRank;
			if (forward)
			{
				for (int j = i; j < this._elementTabPanel.Children.Count; j++)
				{
					if (this._elementTabPanel.Children[j].Visibility == System.Windows.Visibility.Visible)
					{
						this._elementTabPanel.StartRank = j;
						break;
					}
				}
			}
			else
			{
				for (int j = i; j >= 0; j--)
				{
					if (this._elementTabPanel.Children[j].Visibility == System.Windows.Visibility.Visible)
					{
						this._elementTabPanel.StartRank = j;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Also returns true when Items is empty or no container has been generated.
		/// </summary>
		private bool IsAllItemsCollapsed()
		{
			foreach (object item in Items)
			{
				UIElement tabItem = base.ItemContainerGenerator.ContainerFromItem(item) as UIElement;
				if (tabItem != null && tabItem.Visibility != System.Windows.Visibility.Collapsed)
				{
					return false;
				}
			}
			return true;
		}
		#endregion
		
		private void UpdateTabPanelScrollButtons(object sender, EventArgs e)
		{
			UpdateTabPanelScrollButtons();
		}

		/// <summary>
		/// The buttons appear only when the panel shows fewer tabs than there are ranks and at
		/// least one container is not collapsed. Example: 8 ranks with 3 visible: at StartRank 0
		/// only Next is shown; at StartRank 5, 5 + 3 is not below 8, so only Previous is shown.
		/// Both button parts are required, so they exist whenever the panel does.
		/// </summary>
		private void UpdateTabPanelScrollButtons()
		{
			if (_elementTabPanel == null)
			{
				return;
			}
			if (_elementTabPanel.VisibleItemsCount < Ranking.RankedCount && !IsAllItemsCollapsed())
			{
				if (_elementTabPanel.StartRank > 0)
				{
					_elementPreviousButton.Visibility = Visibility.Visible;
					_elementPreviousButton.IsEnabled = true;
				}
				else
				{
					_elementPreviousButton.Visibility = Visibility.Collapsed;
					_elementPreviousButton.IsEnabled = false;
				}
				if (_elementTabPanel.StartRank + _elementTabPanel.VisibleItemsCount < Ranking.RankedCount)
				{
					_elementNextButton.Visibility = Visibility.Visible;
					_elementNextButton.IsEnabled = true;
				}
				else
				{
					_elementNextButton.Visibility = Visibility.Collapsed;
					_elementNextButton.IsEnabled = false;
				}
			}
			else
			{
				_elementPreviousButton.Visibility = Visibility.Collapsed;
				_elementNextButton.Visibility = Visibility.Collapsed;
				_elementPreviousButton.IsEnabled = false;
				_elementNextButton.IsEnabled = false;
			}
		}
		
		/// <summary>
		/// Unranked items are not counted, and neither are data items that have no container yet.
		/// </summary>
		internal void UpdatePinnedItemsCount()

		{
			PinnedItemsCount = 0;
			for (int i = 0; i < Items.Count; i++)
			{
				if (Ranking.RankFromIndex(i) != -1)
				{
					C1TabItem tab = null;
					if (Items[i] is C1TabItem)
					{
						tab = Items[i] as C1TabItem;
					}
					else
					{
						tab = TabItemFromIndex(i);
					}
					if (tab != null && tab.ActualPinMode == PinMode.Pinned)
					{
						PinnedItemsCount++;
					}
				}
			}
		}

		#endregion ** visible items arrange
		
		
		#region ** public properties
		
		/// <summary>
		/// Occurs after a tab item has been closed.
		/// </summary>
		/// <remarks>
		/// The Source of the event data is the closed item.
		/// </remarks>
		public event EventHandler<SourcedEventArgs> TabItemClosed
		{
			add
			{
				EventHandler<SourcedEventArgs> handler = this._tabItemClosed;
				EventHandler<SourcedEventArgs> test;
				do
				{
					test = handler;
					EventHandler<SourcedEventArgs> newHandler = (EventHandler<SourcedEventArgs>) Delegate.Combine(test, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<SourcedEventArgs>>(ref this._tabItemClosed, newHandler, test);
				}
				while (handler != test);
			}
			remove
			{
				EventHandler<SourcedEventArgs> handler = this._tabItemClosed;
				EventHandler<SourcedEventArgs> test;
				do
				{
					test = handler;
					EventHandler<SourcedEventArgs> newHandler = (EventHandler<SourcedEventArgs>) Delegate.Remove(test, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<SourcedEventArgs>>(ref this._tabItemClosed, newHandler, test);
				}
				while (handler != test);
			}
		}
		/// <summary>
		/// Occurs before a tab item is closed.
		/// </summary>
		/// <remarks>
		/// The Source of the event data is the closing item.
		/// </remarks>
		public event EventHandler<CancelSourceEventArgs> TabItemClosing
		{
			add
			{
				EventHandler<CancelSourceEventArgs> handler = this._tabItemClosing;
				EventHandler<CancelSourceEventArgs> test;
				do
				{
					test = handler;
					EventHandler<CancelSourceEventArgs> newHandler = (EventHandler<CancelSourceEventArgs>) Delegate.Combine(test, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<CancelSourceEventArgs>>(ref this._tabItemClosing, newHandler, test);
				}
				while (handler != test);
			}
			remove
			{
				EventHandler<CancelSourceEventArgs> handler = this._tabItemClosing;
				EventHandler<CancelSourceEventArgs> test;
				do
				{
					test = handler;
					EventHandler<CancelSourceEventArgs> newHandler = (EventHandler<CancelSourceEventArgs>) Delegate.Remove(test, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<CancelSourceEventArgs>>(ref this._tabItemClosing, newHandler, test);
				}
				while (handler != test);
			}
		}

		/// <summary>
		/// Returns the list that closing should remove from, or null when the tab should only be
		/// hidden through Ranking. With no ItemsSource, Items itself is used. A source is accepted
		/// only when it is a growable, writable IList that raises change notifications, so the
		/// removal comes back through OnItemsChanged. Example: an array is fixed size and gives
		/// null.
		/// </summary>
		internal IList SourceList()
		{
			if (!UpdateSourceCollection)
			{
				return null;
			}
			if (ItemsSource == null)
			{
				return Items;
			}
			IList source = this.ItemsSource as IList;
			if (source == null)
			{
				return null;
			}
			if (!(source is INotifyCollectionChanged))
			{
				return null;
			}
			if (source.IsFixedSize)
			{
				return null;
			}
			if (source.IsReadOnly)
			{
				return null;
			}
			return source;
		}

		/// <summary>
		/// index is an item index. Unranked items and tabs that forbid closing are ignored; a data
		/// item with no container can always close. TabItemClosing may cancel. Otherwise the item
		/// is removed from the source list, or hidden virtually with the menu rebuilt by hand. The
		/// TabItemClosed source is null for a data item that had no container.
		/// </summary>
		internal virtual void OnTabItemClosing(int index)
		{
			if (Ranking.RankFromIndex(index) == -1)
			{
				return;
			}
			C1TabItem tabItem = this.TabItemFromIndex(index);
			if (tabItem != null && !tabItem.CanUserClose)
			{
				return;
			}
			// Closing the selected last tab first moves focus to the tab before it, so focus
			// leaves the tab about to go away.
			if (index == this.Items.Count - 1 && index > 0 && tabItem != null && tabItem.IsSelected)
			{
				C1TabItem previousTabItem = this.TabItemFromIndex(index - 1);
				if (previousTabItem != null)
					previousTabItem.Focus();
			}
			UpdateCloseButtons();
			CancelSourceEventArgs e = new CancelSourceEventArgs()
			{
				Cancel = false,
				Source = tabItem
			};
			if (_tabItemClosing != null)
			{
				_tabItemClosing(this, e);
			}
			if (!e.Cancel)
			{
				IList source = this.SourceList();
				if (source != null)
				{
					source.RemoveAt(index);
				}
				else
				{
					VirtualRemove(index);
					UpdateMenuItems();
					_elementTabPanel.InvalidateMeasure();
				}
				if (_tabItemClosed != null)
				{
					_tabItemClosed(this, new SourcedEventArgs() { Source = tabItem });
					_elementTabPanel.InvalidateMeasure();
				}
			}
		}

		/// <summary>
		/// Identifies the ContentTemplateSelector dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentTemplateSelectorProperty = DependencyProperty.Register("ContentTemplateSelector", typeof(C1DataTemplateSelector), typeof(C1TabControl), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the ItemTemplateSelector dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemTemplateSelectorProperty = DependencyProperty.Register("ItemTemplateSelector", typeof(C1DataTemplateSelector), typeof(C1TabControl), new PropertyMetadata(null));
		
		/// <summary>
		/// Gets or sets the <see cref="C1.Silverlight.C1DataTemplateSelector" /> used for selecting a template from code.
		/// </summary>
		/// 
		/// <returns>
		/// The current <see cref="C1.Silverlight.C1DataTemplateSelector" />.
		/// </returns>

		public C1DataTemplateSelector ContentTemplateSelector
		{
			// Read only in GetItemContentDataTemplate while a container is prepared. The property
			// has no change callback, so existing tabs keep their template until they are prepared
			// again.
			get
			{
				return (C1DataTemplateSelector)base.GetValue(C1TabControl.ContentTemplateSelectorProperty);
			}
			set
			{
				base.SetValue(C1TabControl.ContentTemplateSelectorProperty, value);
			}
		}
		
		/// <summary>
		/// Gets or sets the <see cref="C1.Silverlight.C1DataTemplateSelector" /> used for selecting an item header template from code.
		/// </summary>
		/// 
		/// <returns>
		/// The current <see cref="C1.Silverlight.C1DataTemplateSelector" />.
		/// </returns>

		public C1DataTemplateSelector ItemTemplateSelector
		{
			// Read only in GetItemHeaderDataTemplate during container preparation, and a later
			// ItemTemplate overrides its choice.
			get
			{
				return (C1DataTemplateSelector)base.GetValue(C1TabControl.ItemTemplateSelectorProperty);
			}
			set
			{
				base.SetValue(C1TabControl.ItemTemplateSelectorProperty, value);
			}
		}
		#endregion
		
		#region ** constructor
		/// <summary>
		/// The control itself is not a tab stop. Releasing the left mouse button calls the internal
		/// hook, drops the control's capture and clears any pending recapture. In a design tool the
		/// strip visibility is refreshed on every layout pass.
		/// </summary>
		private void SetCustomDefaultValues()
		{
			this.IsTabStop = false;

			this.MouseLeftButtonUp += (sender, e) => 
			{
				this.InternalMouseLeftButtonUp();
				base.ReleaseMouseCapture();
				this.IndexToRecapture = -1;
			};
			if (DesignerProperties.IsInDesignTool)
			{
				this.LayoutUpdated += (sender, e) => 
				{
					UpdateShowTabs();
				};
			}
		}
		#endregion ** constructor


		#region next prev functions***

		/// <summary>
		/// Steps from startRank in direction and wraps at both ends, trying at most RankedCount
		/// ranks. Example: 4 ranks, start 3, direction +1 tries ranks 0, 1, 2 and 3. It returns the
		/// first selectable tab; an item without a container also gives null, the same as finding
		/// nothing.
		/// </summary>
		internal object FindNextItem(int startRank, int direction)
		{
			int i = startRank;
			for (int loop = 0; loop < Ranking.RankedCount; loop++) // no infinite loop
			{
				i += direction;
				if (i >= Ranking.RankedCount) 
				{
					i = 0;
				}
				else if (i < 0)
				{
					i = Ranking.RankedCount - 1;
				}
				C1TabItem tabItem = TabItemFromIndex(Ranking.IndexFromRank(i));
				if (tabItem == null || tabItem.IsReallySelectable)
				{
					return tabItem;
				}
			}
			return null;
		}

		private void OnTabStripPlacementChanged(Dock oldValue)
		{
			UpdateVisualState();
		}
		
		/// <summary>
		/// The visual state name is built from this value plus "TabStripPlacement"; for example
		/// Dock.Left becomes LeftTabStripPlacement, which matches the declared states.
		/// </summary>
		internal virtual Dock ActualTabStripPlacement
		{
			get
			{
				return TabStripPlacement;
			}
		}

		/// <summary>
		/// Sets the placement state on the control, then lets each tab in the panel refresh its own
		/// state.
		/// </summary>
		internal virtual void UpdateVisualState()
		{
			VisualStateHelper.GoToState(this, ActualTabStripPlacement + "TabStripPlacement", true);
			if (_elementTabPanel == null)
			{
				return;
			}
			foreach (UIElement element in _elementTabPanel.Children)
			{
				C1TabItem tabItem = element as C1TabItem;
				if (tabItem != null)
				{
					tabItem.UpdateVisualState();
				}
			}
		}

		/// <summary>
		/// Only tabs already in the panel are restyled; tabs generated later get the style during
		/// preparation.
		/// </summary>
		private void OnItemContainerStyleChanged(Style oldValue)
		{
			if (_elementTabPanel == null)
			{
				return;
			}
			foreach (UIElement element in _elementTabPanel.Children)
			{
				C1TabItem tabItem = element as C1TabItem;
				if (tabItem != null)
					SetItemStyle(tabItem);
			}
		}

		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new C1TabControlAutomationPeer(this);
		}
		
		/// <summary>
		/// Each shape value maps to the state of the same name; any other value leaves the shape
		/// state unchanged.
		/// </summary>
		protected void ChangeVisualStateShape(bool useTransitions)
		{
			if (TabItemShape == C1TabItemShape.Rectangle)
			{
				VisualStateHelper.GoToState(this, "Rectangle", useTransitions);
			}
			if (TabItemShape == C1TabItemShape.Rounded)
			{
				VisualStateHelper.GoToState(this, "Rounded", useTransitions);
			}
			if (TabItemShape == C1TabItemShape.Sloped)
			{
				VisualStateHelper.GoToState(this, "Sloped", useTransitions);
			}
			if (TabItemShape == C1TabItemShape.Ribbon)
			{
				VisualStateHelper.GoToState(this, "Ribbon", useTransitions);
			}
		}
		/// <summary>
		/// When enabled, the control goes to MouseOver first and then to Normal unless IsMouseOver
		/// or ForceMouseOver is set. Net result: MouseOver when enabled and either flag is set,
		/// Normal when enabled with neither, and Disabled otherwise.
		/// </summary>
		protected void ChangeVisualStateCommon(bool useTransitions)
		{
			if (IsEnabled)
			{
				VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
			}
			if (!IsEnabled)
			{
				VisualStateHelper.GoToState(this, "Disabled", useTransitions);
			}
			if (IsEnabled && !IsMouseOver && !ForceMouseOver)
			{
				VisualStateHelper.GoToState(this, "Normal", useTransitions);
			}
		}
		#endregion

		#region Control Properties
		/// <summary>
		/// Identifies the ShowSingleTab dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowSingleTabProperty = DependencyProperty.Register("ShowSingleTab", typeof(bool), typeof(C1TabControl), new PropertyMetadata(true, OnShowSingleTabPropertyChanged));
		/// <summary>
		/// Re-evaluates whether the strip shows.
		/// </summary>
		private static void OnShowSingleTabPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TabControl obj = d as C1TabControl;
			bool oldValue = (bool)e.OldValue;
			obj.OnShowSingleTabChanged(oldValue);
		}
		/// <summary>
		/// Gets or sets a value indicating whether a tab strip should be visible even if it contains only one item.
		/// </summary>
		public bool ShowSingleTab
		{
			get { return (bool)GetValue(ShowSingleTabProperty); }
			set { SetValue(ShowSingleTabProperty, value); }
		}

		/// <summary>
		/// Identifies the TabStripPlacement dependency property.
		/// </summary>
		public static readonly DependencyProperty TabStripPlacementProperty = DependencyProperty.Register("TabStripPlacement", typeof(Dock), typeof(C1TabControl), new PropertyMetadata(Dock.Bottom, OnTabStripPlacementPropertyChanged));
		/// <summary>
		/// Switches the placement visual state; the registered default placement is Bottom.
		/// </summary>
		private static void OnTabStripPlacementPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TabControl obj = d as C1TabControl;
			Dock oldValue = (Dock)e.OldValue;
			obj.OnTabStripPlacementChanged(oldValue);
		}
		/// <summary>
		/// Gets or sets the position of the tabs in relation to the content on <see cref="C1TabControl" />.
		/// </summary>
		public Dock TabStripPlacement
		{
			get { return (Dock)GetValue(TabStripPlacementProperty); }
			set { SetValue(TabStripPlacementProperty, value); }
		}
		/// <summary>
		/// Identifies the TabStripOverlap dependency property.
		/// </summary>
		public static readonly DependencyProperty TabStripOverlapProperty = DependencyProperty.Register("TabStripOverlap", typeof(int), typeof(C1TabControl), new PropertyMetadata(2));

		/// <summary>
		/// Gets or sets the width of the overlap region between two tabs.
		/// </summary>
		public int TabStripOverlap
		{
			// Reaches the panel through the binding made in InitializeTabPanelPart.
			get { return (int)GetValue(TabStripOverlapProperty); }
			set { SetValue(TabStripOverlapProperty, value); }
		}

		/// <summary>
		/// Identifies the TabStripOverlapDirection dependency property.
		/// </summary>
		public static readonly DependencyProperty TabStripOverlapDirectionProperty = DependencyProperty.Register("TabStripOverlapDirection", typeof(C1TabPanelOverlapDirection), typeof(C1TabControl), new PropertyMetadata(C1TabPanelOverlapDirection.Right));

		/// <summary>
		/// Gets or sets the overlap direction of the tabs.
		/// </summary>
		public C1TabPanelOverlapDirection TabStripOverlapDirection
		{
			get { return (C1TabPanelOverlapDirection)GetValue(TabStripOverlapDirectionProperty); }
			set { SetValue(TabStripOverlapDirectionProperty, value); }
		}

		/// <summary>
		/// Identifies the TabItemShape dependency property.
		/// </summary>
		public static readonly DependencyProperty TabItemShapeProperty = DependencyProperty.Register("TabItemShape", typeof(C1TabItemShape), typeof(C1TabControl), new PropertyMetadata(C1TabItemShape.Rectangle, OnTabItemShapePropertyChanged));
		/// <summary>
		/// Switches the shape visual state with transitions.
		/// </summary>
		private static void OnTabItemShapePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TabControl obj = d as C1TabControl;
			C1TabItemShape oldValue = (C1TabItemShape)e.OldValue;
			obj.OnTabItemShapeChanged(oldValue);
			obj.ChangeVisualStateShape(true);
		}
		/// <summary>
		/// Gets or sets shape of the tab items.
		/// </summary>
		public C1TabItemShape TabItemShape
		{
			get { return (C1TabItemShape)GetValue(TabItemShapeProperty); }
			set { SetValue(TabItemShapeProperty, value); }
		}

		/// <summary>
		/// Identifies the TabItemClose dependency property.
		/// </summary>
		public static readonly DependencyProperty TabItemCloseProperty = DependencyProperty.Register("TabItemClose", typeof(C1TabItemCloseOptions), typeof(C1TabControl), new PropertyMetadata(C1TabItemCloseOptions.None, OnTabItemClosePropertyChanged));
		/// <summary>
		/// Refreshes the global and per-tab close buttons.
		/// </summary>
		private static void OnTabItemClosePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TabControl obj = d as C1TabControl;
			C1TabItemCloseOptions oldValue = (C1TabItemCloseOptions)e.OldValue;
			obj.OnTabItemCloseChanged(oldValue);
		}
		/// <summary>
		/// Gets or sets how tabs are closed.
		/// </summary>
		public C1TabItemCloseOptions TabItemClose
		{
			get { return (C1TabItemCloseOptions)GetValue(TabItemCloseProperty); }
			set { SetValue(TabItemCloseProperty, value); }
		}

		/// <summary>
		/// Identifies the ItemContainerStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemContainerStyleProperty = DependencyProperty.Register("ItemContainerStyle", typeof(Style), typeof(C1TabControl), new PropertyMetadata(OnItemContainerStylePropertyChanged));
		/// <summary>
		/// Restyles the existing tabs through SetItemStyle.
		/// </summary>
		private static void OnItemContainerStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TabControl obj = d as C1TabControl;
			Style oldValue = (Style)e.OldValue;
			obj.OnItemContainerStyleChanged(oldValue);
		}
		/// <summary>
		/// Gets or sets the style that is applied to the container element for each item.
		/// </summary>
		public Style ItemContainerStyle
		{
			get { return (Style)GetValue(ItemContainerStyleProperty); }
			set { SetValue(ItemContainerStyleProperty, value); }
		}
		/// <summary>
		/// Identifies the TabStripMenuVisibility dependency property.
		/// </summary>
		public static readonly DependencyProperty TabStripMenuVisibilityProperty = DependencyProperty.Register("TabStripMenuVisibility", typeof(Visibility), typeof(C1TabControl), new PropertyMetadata(Visibility.Collapsed, OnTabStripMenuVisibilityPropertyChanged));
		/// <summary>
		/// Rebuilds the menu; the default Collapsed leaves the menu empty.
		/// </summary>
		private static void OnTabStripMenuVisibilityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TabControl obj = d as C1TabControl;
			Visibility oldValue = (Visibility)e.OldValue;
			obj.OnTabStripMenuVisibilityChanged(oldValue);
		}
		/// <summary>
		/// Gets or sets the visibility of the menu that allows the user to change the selected item.
		/// </summary>
		public Visibility TabStripMenuVisibility
		{
			get { return (Visibility)GetValue(TabStripMenuVisibilityProperty); }
			set { SetValue(TabStripMenuVisibilityProperty, value); }
		}

		/// <summary>
		/// Identifies the CanUserReorder dependency property.
		/// </summary>
		public static readonly DependencyProperty CanUserReorderProperty = DependencyProperty.Register("CanUserReorder", typeof(bool), typeof(C1TabControl), new PropertyMetadata(true));
		/// <summary>
		/// Gets or sets a value indicating whether the user can reorder the tabs.
		/// </summary>
		public bool CanUserReorder
		{
			get { return (bool)GetValue(CanUserReorderProperty); }
			set { SetValue(CanUserReorderProperty, value); }
		}

		/// <summary>
		/// Identifies the UpdateSourceCollection dependency property.
		/// </summary>
		public static readonly DependencyProperty UpdateSourceCollectionProperty = DependencyProperty.Register("UpdateSourceCollection", typeof(bool), typeof(C1TabControl), new PropertyMetadata(true));
		/// <summary>
		/// Gets or sets a value indicating whether closing tabs updates <see cref="ItemsSource" />.
		/// </summary>
		public bool UpdateSourceCollection
		{
			// Read by SourceList: when false, closing only hides tabs through Ranking.
			get { return (bool)GetValue(UpdateSourceCollectionProperty); }
			set { SetValue(UpdateSourceCollectionProperty, value); }
		}

		/// <summary>
		/// Identifies the TabStripHorizontalAlignment dependency property.
		/// </summary>
		public static readonly DependencyProperty TabStripHorizontalAlignmentProperty = DependencyProperty.Register("TabStripHorizontalAlignment", typeof(HorizontalAlignment), typeof(C1TabControl), new PropertyMetadata(HorizontalAlignment.Left));
		/// <summary>
		/// Gets or sets a value that indicates how the tab strip horizontally aligns its children.
		/// </summary>
		public HorizontalAlignment TabStripHorizontalAlignment
		{
			get { return (HorizontalAlignment)GetValue(TabStripHorizontalAlignmentProperty); }
			set { SetValue(TabStripHorizontalAlignmentProperty, value); }
		}

		/// <summary>
		/// Identifies the TabStripVerticalAlignment dependency property.
		/// </summary>
		public static readonly DependencyProperty TabStripVerticalAlignmentProperty = DependencyProperty.Register("TabStripVerticalAlignment", typeof(VerticalAlignment), typeof(C1TabControl), new PropertyMetadata(VerticalAlignment.Top));
		/// <summary>
		/// Gets or sets a value that indicates how the tab strip vertically aligns its children.
		/// </summary>
		public VerticalAlignment TabStripVerticalAlignment
		{
			get { return (VerticalAlignment)GetValue(TabStripVerticalAlignmentProperty); }
			set { SetValue(TabStripVerticalAlignmentProperty, value); }
		}

		/// <summary>
		/// Identifies the ContentTemplate dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentTemplateProperty = DependencyProperty.Register("ContentTemplate", typeof(DataTemplate), typeof(C1TabControl), null);
		/// <summary>
		/// Gets or sets the data template that is used to display the content of the <see cref="SelectedItem" />.
		/// </summary>
		public DataTemplate ContentTemplate
		{
			// Used by GetItemContentDataTemplate: it overrides the control's
			// ContentTemplateSelector, and is itself overridden by a tab's own selector or
			// template when the tab is its own item.
			get { return (DataTemplate)GetValue(ContentTemplateProperty); }
			set { SetValue(ContentTemplateProperty, value); }
		}

		/// <summary>
		/// Identifies the UnselectedContentMode dependency property.
		/// </summary>
		public static readonly DependencyProperty UnselectedContentModeProperty = DependencyProperty.Register("UnselectedContentMode", typeof(UnselectedContentMode), typeof(C1TabControl), new PropertyMetadata(UnselectedContentMode.OutsideVisualTree));
		/// <summary>
		/// Gets or sets how action will be taken on unselected contents.
		/// </summary>
		public UnselectedContentMode UnselectedContentMode
		{
			// Read whenever the selected content is refreshed. It has no change callback, so a new
			// mode takes effect at the next UpdateSelectedContent.
			get { return (UnselectedContentMode)GetValue(UnselectedContentModeProperty); }
			set { SetValue(UnselectedContentModeProperty, value); }
		}
		#endregion Control Properties

		
		#region   Brush properties
		
		/// <summary>
		/// Identifies the IsMouseOver dependency property.
		/// </summary>
		public static readonly DependencyProperty IsMouseOverProperty = DependencyProperty.Register("IsMouseOver", typeof(bool), typeof(C1TabControl), new PropertyMetadata(OnIsMouseOverPropertyChanged));
		/// <summary>
		/// Identifies the ForceMouseOver dependency property.
		/// </summary>
		internal static readonly DependencyProperty ForceMouseOverProperty = DependencyProperty.Register("ForceMouseOver", typeof(bool), typeof(C1TabControl), new PropertyMetadata(OnForceMouseOverPropertyChanged));
		/// <summary>
		/// Identifies the MouseOverBrush dependency property.
		/// </summary>
		public static readonly DependencyProperty MouseOverBrushProperty = DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1TabControl), null);
		/// <summary>
		/// Identifies the PressedBrush dependency property.
		/// </summary>
		public static readonly DependencyProperty PressedBrushProperty = DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(C1TabControl), null);
		/// <summary>
		/// Identifies the SelectedBackground dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedBackgroundProperty = DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(C1TabControl), null);
		/// <summary>
		/// Identifies the TabStripBackground dependency property.
		/// </summary>
		public static readonly DependencyProperty TabStripBackgroundProperty = DependencyProperty.Register("TabStripBackground", typeof(Brush), typeof(C1TabControl), null);
		/// <summary>
		/// Identifies the TabStripForeground dependency property.
		/// </summary>
		public static readonly DependencyProperty TabStripForegroundProperty = DependencyProperty.Register("TabStripForeground", typeof(Brush), typeof(C1TabControl), null);

		/// <summary>
		/// Gets a value indicating whether the mouse is over the control.
		/// </summary>
		public bool IsMouseOver
		{
			// Set by the MouseEnter and MouseLeave handlers, and cleared when the control becomes
			// disabled.
			get { return (bool)GetValue(IsMouseOverProperty); }
			internal set { SetValue(IsMouseOverProperty, value); }
		}

		/// <summary>
		/// Occurs when the <see cref="IsMouseOver" /> property changes.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged
		{
			add
			{
				EventHandler<PropertyChangedEventArgs<bool>> handler = this._isMouseOverChanged;
				EventHandler<PropertyChangedEventArgs<bool>> test;
				do
				{
					test = handler;
					EventHandler<PropertyChangedEventArgs<bool>> newHandler = (EventHandler<PropertyChangedEventArgs<bool>>) Delegate.Combine(test, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<PropertyChangedEventArgs<bool>>>(ref this._isMouseOverChanged, newHandler, test);
				}
				while (handler != test);
			}
			remove
			{
				EventHandler<PropertyChangedEventArgs<bool>> handler = this._isMouseOverChanged;
				EventHandler<PropertyChangedEventArgs<bool>> test;
				do
				{
					test = handler;
					EventHandler<PropertyChangedEventArgs<bool>> newHandler = (EventHandler<PropertyChangedEventArgs<bool>>) Delegate.Remove(test, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<PropertyChangedEventArgs<bool>>>(ref this._isMouseOverChanged, newHandler, test);
				}
				while (handler != test);
			}
		}

		/// <summary>
		/// Raises IsMouseOverChanged only while the gate field is set, but always updates the
		/// common visual state.
		/// </summary>
		private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TabControl obj = d as C1TabControl;

			if (obj._isMouseOverChanged != null && obj._throwIsMouseOverChanged)
			{
				PropertyChangedEventArgs<bool> evtArgs = new PropertyChangedEventArgs<bool>
				{
					OldValue = (bool)e.OldValue,
					NewValue = (bool)e.NewValue
				};
				obj._isMouseOverChanged(obj, evtArgs);
			}

			obj.ChangeVisualStateCommon(true);
		}
		
		/// <summary>
		/// When set, the control stays in the MouseOver state even while the pointer is elsewhere.
		/// </summary>
		internal bool ForceMouseOver
		{
			get { return (bool)GetValue(ForceMouseOverProperty); }
			set { SetValue(ForceMouseOverProperty, value); }
		}
		
		private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TabControl obj = d as C1TabControl;
			obj.ChangeVisualStateCommon(true);
		}
		/// <summary>
		/// Gets or sets the brush used to render the mouse over appearance of each tab.
		/// </summary>
		public Brush MouseOverBrush
		{
			// This brush, PressedBrush and SelectedBackground are bound into every tab by
			// BindInheritedProperties.
			get { return (Brush)GetValue(MouseOverBrushProperty); }
			set { SetValue(MouseOverBrushProperty, value); }
		}
		/// <summary>
		/// Gets or sets the brush used to render the pressed appearance of each tab.
		/// </summary>
		public Brush PressedBrush
		{
			get { return (Brush)GetValue(PressedBrushProperty); }
			set { SetValue(PressedBrushProperty, value); }
		}
		/// <summary>
		/// Gets or sets the brush used to render the selected appearance of each tab.
		/// </summary>
		public Brush SelectedBackground
		{
			get { return (Brush)GetValue(SelectedBackgroundProperty); }
			set { SetValue(SelectedBackgroundProperty, value); }
		}
		/// <summary>
		/// Gets or sets the brush used to render the background of the strip.
		/// </summary>
		public Brush TabStripBackground
		{
			get { return (Brush)GetValue(TabStripBackgroundProperty); }
			set { SetValue(TabStripBackgroundProperty, value); }
		}
		/// <summary>
		/// Gets or sets the brush used to render the foreground of the strip.
		/// </summary>
		public Brush TabStripForeground
		{
			get { return (Brush)GetValue(TabStripForegroundProperty); }
			set { SetValue(TabStripForegroundProperty, value); }
		}
		
		#endregion
		
		/// <summary>
		/// Only a pointer reported by GaldaZoEventArgs.GetPointerType as Mouse clears the hover
		/// flag; other pointer kinds leave it unchanged.
		/// </summary>
		private void C1Control_MouseLeave(object sender, MouseEventArgs e)
		{
			if (GaldaZoEventArgs.GetPointerType(e) == PointerType.Mouse)
			{
				IsMouseOver = false;
			}
		}
		
		private void C1Control_MouseEnter(object sender, MouseEventArgs e)
		{
			if (GaldaZoEventArgs.GetPointerType(e) == PointerType.Mouse)
			{
				IsMouseOver = true;
			}
		}
		/// <summary>
		/// A distinct type lets HandleUnselectdContentMode tell its own grid apart from user
		/// content that happens to be a Grid.
		/// </summary>
		private class ContentGrid : Grid
		{
		}

		/// <summary>
		/// Item records which entry of Items the presenter shows, so presenters can be matched to
		/// the selection or removed with their item.
		/// </summary>
		private class ItemPresenter : ContentPresenter
		{
			public object Item;
		}

		
		/// <summary>
		/// Ranking must exist before any items or property callback uses it. The mouse-up hook
		/// starts as a no-op so the handler can always call it. On Loaded, the shape and common
		/// states are set without transitions.
		/// </summary>
		public C1TabControl()
		{
			this.Ranking = new Ranking();
			IndexToRecapture = -1;
			_desiredIndex = -1;
			SelectedRank = -1;
			this.InternalMouseLeftButtonUp = () => 
			{
			};
			this._throwIsMouseOverChanged = true;
			DefaultStyleKey = typeof(C1TabControl);
			this.Loaded += (sender, e) =>
			{
				ChangeVisualStateShape(false);
				ChangeVisualStateCommon(false);
			};
			// Disabling the control clears the hover flag, so a re-enabled control does not start
			// in MouseOver.
			IsEnabledChanged += (s, a) =>
			{
				if (!IsEnabled)
				{
					IsMouseOver = false;
				}
				
				ChangeVisualStateCommon(true);
			};
			this.MouseEnter += this.C1Control_MouseEnter;
			this.MouseLeave += this.C1Control_MouseLeave;
			this.SetCustomDefaultValues();
		}
		#region ** apply template
		
		/// <summary>	
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application.			
		/// </summary>	
		public override void OnApplyTemplate()
		{
			// Unhooks the old parts first, then looks up each part and wires it. Missing required
			// parts are collected into one error string, which makes _isLoaded false again. With
			// no template the method returns quietly; in design mode it does not throw; otherwise
			// it throws with every missing part listed. Visual states and OnAfterApplyTemplate run
			// only on success.
			this.OnBeforeApplyTemplate();
			string templatePartErrors = string.Empty;
			base.OnApplyTemplate();
			this._isLoaded = true;
			this._elementTabPanel = this.GetTemplateChild<C1TabPanel>("TabPanel", true, ref templatePartErrors);
			if (this._elementTabPanel != null)
			{
				this.InitializeTabPanelPart();
			}
			this._elementCloseButton = this.GetTemplateChild<Button>("CloseButton", true, ref templatePartErrors);
			if (this._elementCloseButton != null)
			{
				this.InitializeCloseButtonPart();
			}
			this._elementSelectedItemContent = this.GetTemplateChild<ContentPresenter>("SelectedItemContent", true, ref templatePartErrors);
			if (this._elementSelectedItemContent != null)
			{
				this.InitializeSelectedItemContentPart();
			}
			this._elementPreviousButton = this.GetTemplateChild<ButtonBase>("PreviousButton", true, ref templatePartErrors);
			if (this._elementPreviousButton != null)
			{
				this.InitializePreviousButtonPart();
			}
			this._elementNextButton = this.GetTemplateChild<ButtonBase>("NextButton", true, ref templatePartErrors);
			if (this._elementNextButton != null)
			{
				this.InitializeNextButtonPart();
			}
			this._elementMenu = this.GetTemplateChild<C1Menu>("Menu", false, ref templatePartErrors);
			if (this._elementMenu != null)
			{
				this.InitializeMenuPart();
			}
			this._elementTabStripDropDown = this.GetTemplateChild<C1DropDownButton>("TabStripDropDown", false, ref templatePartErrors);
			if (this._elementTabStripDropDown != null)
			{
				this.InitializeTabStripDropDownPart();
			}
			if (!string.IsNullOrEmpty(templatePartErrors))
			{
				this._isLoaded = false;
				if (base.Template == null)
				{
					return;
				}
				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1TabControl.\nDetails: {0}", new object[]
					{
						templatePartErrors
					}));
				}
				return;
			}
			else
			{
				this.ChangeVisualStateShape(false);
				this.ChangeVisualStateCommon(false);
				this.OnAfterApplyTemplate();
				return;
			}
		}
#endregion
		
		/// <summary>
		/// A part that is missing or of the wrong type yields null through the as cast. The helper
		/// is given the required flag and the shared error string.
		/// </summary>
		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			DependencyObject templatePart = base.GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, templatePart, required, ref errors);
			return (templatePart as T);
		}
		
		/// <summary>
		/// Reads a named resource from root.Resources and checks it the same way as a template
		/// part.
		/// </summary>
		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			object resource = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
			return (resource as T);
		}
		
		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}
	}
}
