using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml
{
	/// <summary>
	/// Represents an item in the control.
	/// </summary>
	[TemplatePart(Name = "CloseButton", Type = typeof(Button))]
	[TemplatePart(Name = "HeaderPresenter", Type = typeof(ContentPresenter))]
	[TemplatePart(Name = "PinButton", Type = typeof(Button))]
	[TemplatePart(Name = "UnpinButton", Type = typeof(Button))]
	[TemplatePart(Name = "StackPanelPinButtons", Type = typeof(FrameworkElement))]
	[TemplatePart(Name = "C1TabItemPresenter", Type = typeof(C1TabItemPresenter))]
	[TemplateVisualState(Name = "Selected", GroupName = "SelectionStates")]
	[TemplateVisualState(Name = "Unselected", GroupName = "SelectionStates")]
	[TemplateVisualState(Name = "LeftTabStripPlacement", GroupName = "TabStripPlacementStates")]
	[TemplateVisualState(Name = "TopTabStripPlacement", GroupName = "TabStripPlacementStates")]
	[TemplateVisualState(Name = "RightTabStripPlacement", GroupName = "TabStripPlacementStates")]
	[TemplateVisualState(Name = "BottomTabStripPlacement", GroupName = "TabStripPlacementStates")]
	[TemplateVisualState(Name = "Pinned", GroupName = "PinModeStates")]
	[TemplateVisualState(Name = "Unpinned", GroupName = "PinModeStates")]
	[TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
	public partial class C1TabItem : ContentControl
	{
		private AutomationPeer _peer;

		internal bool IsStyleSetByTabControl;

		private bool dragHeader;

		/// <summary>
		/// Identifies the <see cref="Header"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderProperty =
			DependencyProperty.Register("Header", typeof(object), typeof(C1TabItem),
				new PropertyMetadata(null, (s, e) =>
				{
					var c1ti = (C1TabItem)s;
					if (c1ti._elementHeaderPresenter != null)
					{
						c1ti._elementHeaderPresenter.Content = c1ti.Header;
					}
				}));

		/// <summary>
		/// Identifies the <see cref="HeaderTemplateSelector"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderTemplateSelectorProperty =
			DependencyProperty.Register("HeaderTemplateSelector", typeof(C1DataTemplateSelector), typeof(C1TabItem), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="ContentTemplateSelector"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentTemplateSelectorProperty =
			DependencyProperty.Register("ContentTemplateSelector", typeof(C1DataTemplateSelector), typeof(C1TabItem), new PropertyMetadata(null));

		/// <summary>
		/// Called when automation is triggered on an item.
		/// </summary>
		/// <returns>
		/// An item automation peer for C1TabItem.
		/// </returns>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			// The peer is created once and cached. If the factory returns null, the base peer is
			// used each time.
			if (_peer == null)
			{
				_peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1TabItem), TabControlParent);
			}

			if (_peer == null)
			{
				return base.OnCreateAutomationPeer();
			}
			else
			{
				return _peer;
			}
		}
		/// <summary>
		/// Changes item's visual state per the PinMode property.
		/// </summary>
		/// <param name="useTransitions">A value indicating whether to use transitions when updating the visual state.</param>
		protected void ChangeVisualStatePinMode(bool useTransitions)
		{
			if (ActualPinMode == PinMode.Pinned)
			{
				VisualStateHelper.GoToState(this, "Pinned", useTransitions);
			}
			else
			{
				VisualStateHelper.GoToState(this, "Unpinned", useTransitions);
			}
		}

		/// <summary>
		/// Changes item's visual state per the main properties values.
		/// </summary>
		/// <param name="useTransitions">A value indicating whether to use transitions when updating the visual state.</param>
		protected void ChangeVisualStateCommon(bool useTransitions)
		{
			if (IsEnabled)
			{
				// ForceMouseOver lets the owner show the hover state without the pointer being
				// over the tab.
				if (IsMouseOver || ForceMouseOver)
				{
					VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
				}
				else
				{
					VisualStateHelper.GoToState(this, "Normal", useTransitions);
				}
			}
			else
			{
				VisualStateHelper.GoToState(this, "Disabled", useTransitions);
			}
		}

		/// <summary>
		/// Called when the value of the System.Windows.Controls.ContentControl.Content
		/// property changes.
		/// </summary>
		/// <param name="oldContent">
		/// Old value of content.
		/// </param>
		/// <param name="newContent">
		/// New value of content.
		/// </param>
		protected override void OnContentChanged(object oldContent, object newContent)
		{
			base.OnContentChanged(oldContent, newContent);
			// The owner shows the selected tab's content elsewhere, so content changes are pushed
			// to it.
			if (TabControlParent != null)
			{
				TabControlParent.UpdateSelectedContent();
			}
		}

		/// <summary>
		/// Gets or sets the object header.
		/// </summary>
		/// <value>
		/// Object used as header.
		/// </value>
		public object Header
		{
			get
			{
				return GetValue(HeaderProperty);
			}

			set
			{
				SetValue(HeaderProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the header template selector.
		/// </summary>
		/// <value>
		/// The header template selector.
		/// </value>
		public C1DataTemplateSelector HeaderTemplateSelector
		{
			get
			{
				return (C1DataTemplateSelector)GetValue(HeaderTemplateSelectorProperty);
			}

			set
			{
				SetValue(HeaderTemplateSelectorProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the content template selector.
		/// </summary>
		/// <value>
		/// The content template selector.
		/// </value>
		public C1DataTemplateSelector ContentTemplateSelector
		{
			get
			{
				return (C1DataTemplateSelector)GetValue(ContentTemplateSelectorProperty);
			}

			set
			{
				SetValue(ContentTemplateSelectorProperty, value);
			}
		}
	}

	public partial class C1TabItem : ContentControl
	{
		private FrameworkElement _rootElement;
		private bool _rootIsVisible;

		/// <summary>
		/// Identifies the <see cref="HeaderTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderTemplateProperty =
			DependencyProperty.Register("HeaderTemplate", typeof(DataTemplate), typeof(C1TabItem),
				new PropertyMetadata(null, (s, e) => ((C1TabItem)s).OnHeaderTemplatePropertyChanged()));

		/// <summary>
		/// Gets or sets a template that defines the visual representation for the tab.
		/// </summary>
		public DataTemplate HeaderTemplate
		{
			get
			{
				return (DataTemplate)GetValue(HeaderTemplateProperty);
			}

			set
			{
				SetValue(HeaderTemplateProperty, value);
			}
		}

		private C1TabControl _tabControlParent;

		/// <summary>
		/// Identifies the <see cref="IsSelected"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty =
			DependencyProperty.Register("IsSelected", typeof(bool), typeof(C1TabItem),
				new PropertyMetadata(null, OnIsSelectedChanged));

		/// <summary>
		/// The shadow properties below are bound to this item's own Style, ContentTemplate,
		/// IsEnabled and Visibility in SetCustomDefaultValues. Their change callbacks act as change
		/// notifications for those inherited properties.
		/// </summary>
		private static readonly DependencyProperty StyleShadowProperty =
			DependencyProperty.Register("StyleShadow", typeof(Style), typeof(C1TabItem),
				new PropertyMetadata(null, (s, e) =>
				{
					C1TabItem item = (C1TabItem)s;
					// A style set from outside clears the flag, and the tab control then reapplies
					// its item style and inherited bindings.
					item.IsStyleSetByTabControl = false;
					C1TabControl tabcontrol = item.TabControlParent;
					if (tabcontrol == null) return;
					tabcontrol.SetItemStyle(item);
					tabcontrol.BindInheritedProperties(item);
				}));

		private static readonly DependencyProperty ContentTemplateShadowProperty =
			DependencyProperty.Register("ContentTemplateShadow", typeof(DataTemplate), typeof(C1TabItem),
				new PropertyMetadata(null, (s, e) =>
				{
					C1TabItem item = (C1TabItem)s;
					if (item.TabControlParent != null)
						item.TabControlParent.UpdateSelectedContent();
				}));

		/// <summary>
		/// Changes to IsEnabled or Visibility can change IsReallySelectable. They therefore re-run
		/// the selection update and menu visibility.
		/// </summary>
		private static readonly DependencyProperty IsEnabledShadowProperty =
			DependencyProperty.Register("IsEnabledShadow", typeof(bool), typeof(C1TabItem),
				new PropertyMetadata(null, (s, e) => ((C1TabItem)s).OnIsReallySelectableChanged()));

		private static readonly DependencyProperty VisibilityShadowProperty =
			DependencyProperty.Register("VisibilityShadow", typeof(Visibility), typeof(C1TabItem),
				new PropertyMetadata(null, (s, e) => ((C1TabItem)s).OnIsReallySelectableChanged()));

		#region template

		private bool _updatePinModeVisaul;
		internal bool _isLoaded;

		#region close button

		internal Button _elementCloseButton;
		internal const string CloseButtonElementName = "CloseButton";

		#endregion

		#region header presenter

		internal ContentPresenter _elementHeaderPresenter;
		internal const string HeaderPresenterElementName = "HeaderPresenter";

		#endregion

		#region pin button

		internal Button _elementPinButton;
		internal const string PinButtonElementName = "PinButton";

		#endregion

		#region unpin button

		internal Button _elementUnpinButton;
		internal const string UnpinButtonElementName = "UnpinButton";

		#endregion

		#region stack panel pin buttons

		internal FrameworkElement _elementStackPanelPinButtons;
		internal const string StackPanelPinButtonsElementName = "StackPanelPinButtons";

		#endregion

		#region C1TabItemPresenter

		internal C1TabItemPresenter _elementC1TabItemPresenter;

		internal const string C1TabItemPresenterElementName = "C1TabItemPresenter";
		#endregion

		#endregion
		/// <summary>
		/// Identifies the <see cref="TabShape"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TabShapeProperty =
			DependencyProperty.Register("TabShape", typeof(C1TabItemShape), typeof(C1TabItem), null);

		/// <summary>
		/// Identifies the <see cref="CanUserClose"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CanUserCloseProperty =
			DependencyProperty.Register("CanUserClose", typeof(bool), typeof(C1TabItem),
				new PropertyMetadata(true, OnCanUserClosePropertyChanged));

		/// <summary>
		/// Identifies the <see cref="IsSelectable"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsSelectableProperty =
			DependencyProperty.Register("IsSelectable", typeof(bool), typeof(C1TabItem),
				new PropertyMetadata(true));

		/// <summary>
		/// Identifies the <see cref="ActualPinMode"/> dependency property.
		/// </summary>
		internal static readonly DependencyProperty ActualPinModeProperty =
			DependencyProperty.Register("ActualPinMode", typeof(PinMode), typeof(C1TabItem),
				new PropertyMetadata(PinMode.Unpinned, OnActualPinModePropertyChanged));

		/// <summary>
		/// Identifies the <see cref="CanUserPin"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CanUserPinProperty =
			DependencyProperty.Register("CanUserPin", typeof(bool), typeof(C1TabItem),
				new PropertyMetadata(false, OnCanUserPinPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="UnselectedContentMode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UnselectedContentModeProperty =
			DependencyProperty.Register("UnselectedContentMode", typeof(UnselectedContentMode), typeof(C1TabItem),
				new PropertyMetadata(UnselectedContentMode.Default));

		/// <summary>
		/// Identifies the <see cref="IsMouseOver"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsMouseOverProperty =
			DependencyProperty.Register("IsMouseOver", typeof(bool), typeof(C1TabItem),
				new PropertyMetadata(false, OnIsMouseOverPropertyChanged));

		private bool _throwIsMouseOverChanged;
		/// <summary>
		/// Occurs when <see cref="C1.Xaml.C1TabItem.IsMouseOver"/> property has been changed.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

		private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var tabItem = d as C1TabItem;
			// The event is raised only when _throwIsMouseOverChanged is set. The visual state
			// updates either way.
			if (tabItem.IsMouseOverChanged != null && tabItem._throwIsMouseOverChanged)
			{
				tabItem.IsMouseOverChanged(tabItem, new PropertyChangedEventArgs<bool> { OldValue = (bool)e.OldValue, NewValue = (bool)e.NewValue });
			}
			tabItem.ChangeVisualStateCommon(true);
		}
		internal static readonly DependencyProperty ForceMouseOverProperty =
				DependencyProperty.Register("ForceMouseOver", typeof(bool), typeof(C1TabItem),
					new PropertyMetadata(false, OnForceMouseOverPropertyChanged));
		/// <summary>
		/// Identifies the <see cref="MouseOverBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MouseOverBrushProperty =
			DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1TabItem), null);

		/// <summary>
		/// Identifies the <see cref="PressedBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PressedBrushProperty =
			DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(C1TabItem), null);

		/// <summary>
		/// Identifies the <see cref="SelectedBackground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedBackgroundProperty =
			DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(C1TabItem), null);
	}

	// parts
	partial class C1TabItem
	{
		private void InitializeHeaderPresenterPart()
		{
			// The placeholder presenter is replaced at once by Header, so the resulting content is
			// always Header.
			if (_elementHeaderPresenter.Content == null)
			{
				_elementHeaderPresenter.Content = new ContentPresenter();
			}
			_elementHeaderPresenter.Content = Header;
		}

		/// <summary>
		/// The getter reads the live root when one exists, and otherwise returns true. The setter
		/// stores the value even without a root, so OnBeforeApplyTemplate can apply it later.
		/// </summary>
		internal bool RootIsVisible
		{
			get
			{
				bool result = true;
				if (_rootElement != null)
				{
					result = _rootElement.Visibility == Visibility.Visible;
				}
				return result;
			}
			set
			{
				_rootIsVisible = value;
				if (_rootElement != null)
				{
					_rootElement.Visibility = (_rootIsVisible == true) ? Visibility.Visible : Visibility.Collapsed;
				}
			}
		}

		internal virtual void OnHeaderTemplatePropertyChanged()
		{
		}

		internal virtual void UpdateVisualState()
		{
			if (IsSelected)
			{
				VisualStateManager.GoToState(this, "Selected", false);
			}
			else
			{
				VisualStateManager.GoToState(this, "Unselected", false);
			}

			if (_elementC1TabItemPresenter != null)
			{
				_elementC1TabItemPresenter.TabStripPlacement = ActualTabStripPlacement;
			}
			// The pin state name has "PinMode" appended to the enum name.
			VisualStateManager.GoToState(this, ActualPinMode.ToString() + "PinMode", false);
		}

		/// <summary>
		/// The logical parent wins when it is a C1TabControl. Otherwise the value assigned by the
		/// owner is used, such as for generated containers.
		/// </summary>
		internal C1TabControl TabControlParent
		{
			get
			{
				if (Parent is C1TabControl)
				{
					return Parent as C1TabControl;
				}

				return _tabControlParent;
			}
			set
			{
				_tabControlParent = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether a <see cref="C1.Xaml.C1TabItem"/> is selected.
		/// </summary>
		/// <value>
		///     <c>true</c> if selected; otherwise, <c>false</c>.
		/// </value>
		public bool IsSelected
		{
			get
			{
				return (bool)GetValue(IsSelectedProperty);
			}

			set
			{
				SetValue(IsSelectedProperty, value);
			}
		}

		private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TabItem tabItem = (C1TabItem)d;

			bool isSelected = (bool)e.NewValue;

			RoutedEventArgs args = new RoutedEventArgs();
			if (isSelected)
			{
				tabItem.OnSelected(args);
			}
			else
			{
				tabItem.OnUnselected(args);
			}

			// Only the selected tab is a tab stop. Keyboard focus enters the strip on the selected
			// tab, and arrows move within it.
			tabItem.IsTabStop = isSelected;

			tabItem.UpdateVisualState();
		}

		/// <summary>
		/// Called when the item becomes selected.
		/// </summary>
		/// <param name="e">
		/// Event data for the event.
		/// </param>
		protected virtual void OnSelected(RoutedEventArgs e)
		{
			// Force only a selectable item to be selected
			if (!IsReallySelectable)
			{
				IsSelected = false;
			}
			else if (TabControlParent != null)
			{
				// The control's SelectedIndex is kept in step with this flag.
				TabControlParent.SelectedIndex = TabControlParent.IndexFromTabItem(this);
			}
		}

		internal bool IsReallySelectable
		{
			// A disabled item is still selectable when the whole control is disabled. It is only
			// excluded when the control itself is enabled.
			get
			{
				if (!IsSelectable)
				{
					return false;
				}

				if (Visibility != Visibility.Visible)
				{
					return false;
				}

				if (TabControlParent != null && TabControlParent.IsEnabled && !IsEnabled)
				{
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Called when the item becomes unselected.
		/// </summary>
		/// <param name="e">
		/// Event data for the event.
		/// </param>
		protected virtual void OnUnselected(RoutedEventArgs e)
		{
			// SelectedIndex is cleared only if this item is the current selection, so unselecting
			// a tab that is not current leaves the other selection intact.
			if (TabControlParent != null && TabControlParent.SelectedItem == this)
			{
				TabControlParent.SelectedIndex = -1;
			}
		}

		/// <summary>
		/// Called before the KeyDown event occurs.
		/// </summary>
		/// <param name="e">
		/// Event data for the event.
		/// </param>
		protected override void OnKeyDown(KeyRoutedEventArgs e)
		{
			base.OnKeyDown(e);

			if (e.Handled || TabControlParent == null)
			{
				return;
			}

			KeyBoardNavigate(e);
		}

		/// <summary>
		/// Keyboard navigation works by rank (display order), not by item index. Arrow keys move
		/// one step. Home and End start just outside the range so that the first or last selectable
		/// item is found. Ctrl+Tab and Ctrl+Shift+Tab move forward and back.
		/// </summary>
		internal void KeyBoardNavigate(KeyRoutedEventArgs e)
		{
			object item = null;
			int direction = 0;
			int start = TabControlParent.Ranking.RankFromIndex(TabControlParent.IndexFromTabItem(this));

			switch (e.Key)
			{
				case Windows.System.VirtualKey.Right:
				case Windows.System.VirtualKey.Down:
					direction = 1;
					break;
				case Windows.System.VirtualKey.Left:
				case Windows.System.VirtualKey.Up:
					direction = -1;
					break;
				case Windows.System.VirtualKey.Home:
					direction = 1;
					// Start at rank -1 so that searching forward begins at rank 0.
					start = -1;
					break;
				case Windows.System.VirtualKey.End:
					direction = -1;
					// Start one past the last rank so that searching backward begins at the last
					// one.
					start = TabControlParent.Ranking.RankedCount;
					break;
				case Windows.System.VirtualKey.Tab:
					if (KeyboardUtil.Ctrl)
					{
						if (KeyboardUtil.Shift)
						{
							direction = -1;
						}
						else
						{
							direction = 1;
						}
					}
					else
					{
						// A plain Tab is left unhandled so that normal focus traversal still
						// works.
						return;
					}
					break;
				default:
					// We aren't interested in this input
					return;
			}

			// In right-to-left layouts the direction is reversed, so Right still moves visually
			// right.
			item = TabControlParent.FindNextItem(start, FlowDirection == FlowDirection.LeftToRight
				? direction
				: -direction);
			// The key is marked handled only when navigation actually lands on a different item.
			if (item != null && item != TabControlParent.SelectedItem)
			{
				e.Handled = true;

				int newSelectedIndex = TabControlParent.IndexFromTabItem(item as C1TabItem);
				if (newSelectedIndex >= 0 && newSelectedIndex < TabControlParent.Items.Count)
				{
					TabControlParent.SelectedItem = TabControlParent.Items[newSelectedIndex];

					// The container is focused after selection. Focus also sets IsTabStop through
					// IsSelected, so the new tab stays in the tab sequence.
					C1TabItem tabItem = TabControlParent.TabItemFromItem(item);
					if (tabItem != null)
					{
						tabItem.Focus();
					}
				}
			}
		}

		/// <summary>
		/// Refreshes the owner's selection and shows or hides the matching menu entry. The menu is
		/// indexed by rank, so the rank is bounds-checked against the menu's item count first.
		/// </summary>
		private void OnIsReallySelectableChanged()
		{
			C1TabControl tabControl = TabControlParent;

			if (tabControl != null)
			{
				tabControl.UpdateSelection();

				// it is a created tab item
				if (tabControl._elementMenu != null)
				{
					int rank = tabControl.Ranking.RankFromIndex(tabControl.IndexFromTabItem(this));
					if ((rank != -1) && (rank < tabControl._elementMenu.Items.Count))
					{
						(tabControl._elementMenu.Items[rank] as C1MenuItem).Visibility = IsReallySelectable.ToVisibility();
					}
				}
			}
		}

		private void SetCustomDefaultValues()
		{
			SetBinding(StyleShadowProperty,
				new Binding().From(this, x => x.Style));

			SetBinding(ContentTemplateShadowProperty,
				new Binding().From(this, x => x.ContentTemplate));

			SetBinding(IsEnabledShadowProperty,
				new Binding().From(this, x => x.IsEnabled));

			SetBinding(VisibilityShadowProperty,
				new Binding().From(this, x => x.Visibility));

			// Dragging is wired on every item, but OnDragStarted only arms a reorder when the
			// owner allows it and the press is over this tab.
			var dragHelper = new C1DragHelper(this, C1DragHelperMode.TranslateXY, 1.0, false, true, false, false);
			dragHelper.DragStarted += OnDragStarted;
			dragHelper.DragDelta += OnDragDelta;
			dragHelper.DragCompleted += OnDragCompleted;
		}

		private void OnDragStarted(object sender, C1DragStartedEventArgs e)
		{
			var c1TabControl = TabControlParent;
			if (!c1TabControl.CanUserReorder)
			{
				return;
			}

			// Check position
			foreach (var element in UnderMouse(e).ToList())
			{
				// Tab is hit only when mouse is over the header
				if (this == element)
				{
					dragHeader = true;

					return;
				}
			}
		}

		private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
		{
			if (!dragHeader)
			{
				return;
			}

			// A null target gives window coordinates, matching the coordinates
			// HitTestProjectionWorkaround is given here.
			var position = e.GetPosition(null);

			var owner = TabControlParent;
			// Pinned tabs cannot be dragged.
			if (owner == null || ActualPinMode == PinMode.Pinned)
			{
				return;
			}

			foreach (var element in owner.HitTestProjectionWorkaround(position))
			{
				Reorder(element, e);
			}
		}

		private void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
		{
			if (dragHeader)
			{
				dragHeader = false;
			}
		}

		/// <summary>
		/// Yields the element hit at the pointer, followed by each of its visual ancestors up to
		/// the root. Hit testing is done in the coordinates of the topmost visual ancestor of the
		/// tab control. The result is lazy and empty when nothing is hit.
		/// </summary>
		private IEnumerable<UIElement> UnderMouse(C1DragEventArgs e)
		{
			C1TabControl c1TabControl = TabControlParent;

			UIElement root = null;

			// This branch always runs, because root starts null.
			if (root == null)
			{
				DependencyObject top = c1TabControl;

				for (DependencyObject parent = c1TabControl; parent != null; parent = VisualTreeHelper.GetParent(parent))
				{
					top = parent;
				}

				root = top as UIElement;
			}

			var position = e.GetPosition(root);

			UIElement element = c1TabControl.HitTestProjectionWorkaround(position).FirstOrDefault();

			if (element == null)
			{
				yield break;
			}

			yield return element;

			UIElement a = element;

			while (true)
			{
				a = VisualTreeHelper.GetParent(a) as UIElement;
				if (a == null)
				{
					yield break;
				}

				yield return a;
			}
		}

		private void OnAfterApplyTemplate()
		{
			UpdateVisualState();
			UpdateCloseButton();
			if (_elementCloseButton != null)
			{
				// A click asks the owner to close this item by its current index. Without an
				// owner, the click does nothing.
				_elementCloseButton.Click += (s, e) =>
				{
					var tabControl = TabControlParent;
					tabControl?.OnTabItemClosing(tabControl.IndexFromTabItem(this));
				};
			}
		}

		/// <summary>
		/// Moves this dragged tab to the slot of the tab under the pointer. Nothing happens when
		/// the target is not a tab, is this tab, belongs to another control, or is pinned. Pinned
		/// tabs therefore keep their block at the front.
		/// </summary>
		internal void Reorder(UIElement element, C1DragDeltaEventArgs e)
		{
			var element1 = element as C1TabItem;
			var owner = TabControlParent;
			if (owner == null)
			{
				return;
			}

			if (element1 == null)
			{
				return;
			}

			if (element1 == this)
			{
				return;
			}

			if (element1.TabControlParent != owner)
			{
				return;
			}

			if (element1.ActualPinMode == PinMode.Pinned)
			{
				return;
			}

			// Actually perform the reordering. Look for our container
			var c = owner.SourceList();
			var opposite = owner.ActualTabStripPlacement.GetOrientation().Opposite();

			var localPosition = e.GetPosition(element1);
			var size = this.ActualSize();
			var size2 = element1.ActualSize();
			// A tab that has not been laid out yet (zero size) is not reordered.
			if (size.Width == 0 && size.Height == 0)
			{
				return;
			}

			// Source
			var from = owner.IndexFromTabItem(this);

			if (from < 0)
			{
				return;
			}

			var p1 = owner.Items[from];

			// Target is item directly under mouse
			var to = owner.IndexFromTabItem(element1);

			// With a source list, the data item is moved in that list. Without one, only the
			// visual order is changed through VirtualMove.
			if (c != null)
			{
				// When Items holds data items rather than this container, moving the data
				// regenerates the container. Pointer capture is therefore handed to the tab
				// control, and IndexToRecapture records where the drag should resume.
				if(p1 != this)
				{
					this.ReleasePointerCaptures();
					if(e.OriginalEventArgs is PointerRoutedEventArgs)
					{
						owner.TryCaptureMouse((PointerRoutedEventArgs)e.OriginalEventArgs);
					}
				}
				
				// The reordering flag is set around the Remove and Insert so that the tab control
				// can tell this transient removal from a real one.
				owner.reordering = true;
				c.Remove(p1);
				if (p1 != this)
				{
					owner.IndexToRecapture = to;
				}
				c.Insert(to, p1);
				// The dragged tab stays selected at its new position.
				owner.SelectedIndex = to;
				owner.reordering = false;
			}
			else
			{
				// Just move them around
				owner.VirtualMove(from, to);
				// The panel is remeasured and the menu rebuilt, because VirtualMove alone does not
				// change the collection that drives layout.
				owner._elementTabPanel.InvalidateMeasure();
				owner.UpdateMenuItems();
			}
		}

		/// <summary>
		/// Called when a pointer is pressed on the item.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnPointerPressed(PointerRoutedEventArgs e)
		{
			// Pressing selects and focuses the tab only if it is selectable, owned, and not
			// already handled. The press counts as handled only when focus succeeded.
			base.OnPointerPressed(e);

			var tabControl = TabControlParent;

			if (!IsReallySelectable)
			{
				return;
			}

			if (tabControl == null)
			{
				return;
			}

			if (e.Handled)
			{
				return;
			}

			IsSelected = true;
			IsTabStop = true;
			e.Handled = Focus();
		}


		#region horizontal and vertical TabStripPlacement

		private Dock ActualTabStripPlacement
		{
			get
			{
				var tabControl = TabControlParent;
				// Without an owner, the placement is reported as Left.
				return tabControl == null ? Dock.Left : tabControl.ActualTabStripPlacement;
			}
		}
		#endregion

		private static void OnCanUserClosePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var c1TabItem = d as C1TabItem;
			var oldValue = (bool)e.OldValue;
			c1TabItem.OnCanUserCloseChanged(oldValue);
		}

		private void OnCanUserCloseChanged(bool oldValue)
		{
			UpdateCloseButton();
		}

		/// <summary>
		/// The close button shows only when the owner puts one in each tab and this item allows
		/// closing. Without an owner, the template's default is left unchanged.
		/// </summary>
		internal void UpdateCloseButton()
		{
			var owner = TabControlParent;
			if (owner == null)
			{
				return;
			}

			if (_elementCloseButton != null)
			{
				if (owner.TabItemClose == C1TabItemCloseOptions.InEachTab && CanUserClose)
				{
					_elementCloseButton.Visibility = Visibility.Visible;
				}
				else
				{
					_elementCloseButton.Visibility = Visibility.Collapsed;
				}
			}
		}

		/// <summary>
		/// Removes the element from its parent and cleans up the parents as necessary.
		/// </summary>
		/// <param name="element">The element to orphan.</param>
		private static void Orphan(FrameworkElement element)
		{
			// Removes the element from nested ItemsControls. It climbs only while each parent
			// becomes empty, and stops at one with a Name, because template bindings may still
			// refer to it.
			while (true)
			{
				var itemsControl = element.Parent as ItemsControl;
				// Climb up the tree until finding an element whose parent isn't an ItemsControl
				if (itemsControl == null)
				{
					break;
				}

				itemsControl.Items.Remove(element);

				// If the parent is an ItemsControl and is now empty (because the ItemsControl is purely 
				// an implementation detail), remove that too.
				if (itemsControl.Items.Count > 0 ||
					itemsControl.Name.Length > 0 /* retain ItemsControls w/ XNames for TemplateBindings */ )
				{
					break;
				}

				// and continue climbing the tree
				element = itemsControl;
			}
		}

		private void InitializePinButtonPart()
		{
			_elementPinButton.Click += (a, b) =>
			{
				this.ActualPinMode = PinMode.Pinned;
			};
		}

		private void InitializeUnpinButtonPart()
		{
			_elementUnpinButton.Click += (a, b) =>
			{
				this.ActualPinMode = PinMode.Unpinned;
			};
		}

		private void OnActualPinModeChanged(PinMode oldValue)
		{
			// The first change of ActualPinMode is consumed here without moving the item: the flag
			// starts false, so only the second and later changes reposition the tab. The visual
			// state still updates, because the static callback calls ChangeVisualStatePinMode
			// after this returns.
			if (!_updatePinModeVisaul)
			{
				_updatePinModeVisaul = true;
				return;
			}
			this.UpdateVisualState();

			// IsPinnedChanging stays true while the items are removed and reinserted. It is
			// cleared on both branches below, so every path that reaches this line resets it.
			this.TabControlParent.IsPinnedChanging = true;

			C1TabControl owner = TabControlParent;
			int oldIndex = owner.IndexFromTabItem(this);
			int oldSelectedIndex = owner.SelectedIndex;

			int newIndex = -1;
			if (ActualPinMode == PinMode.Pinned)
			{
				// A newly pinned item goes just after the existing pinned block. With two items
				// already pinned, it lands at index 2.
				newIndex = owner.PinnedItemsCount;
				// A read-only Items (bound to ItemsSource) cannot be edited in place. The list is
				// copied, the item moved in the copy, and the copy assigned as the new
				// ItemsSource.
				if (owner.Items.IsReadOnly)
				{
					var undo = new C1ObservableCollection<Object>();
					for (int i = 0; i < owner.Items.Count; i++)
					{
						undo.Add(owner.Items[i]);
					}
					undo.RemoveAt(oldIndex);
					undo.Insert(newIndex, this);
					owner.ItemsSource = undo;
				}
				else
				{
					owner.Items.Remove(this);
					owner.Items.Insert(newIndex, this);
				}
			}
			else
			{
				// An unpinned item goes to the last slot of the pinned block. PinnedItemsCount
				// still counts this item here, because UpdatePinnedItemsCount runs only after the
				// move. With three pinned, it lands at index 2.
				newIndex = owner.PinnedItemsCount - 1;
				if (owner.Items.IsReadOnly)
				{
					var targetIndex = owner.IndexFromTabItem(this);

					var undo = new C1ObservableCollection<Object>();
					for (int i = 0; i < owner.Items.Count; i++)
					{
						undo.Add(owner.Items[i]);
					}
					undo.RemoveAt(targetIndex);
					undo.Insert(newIndex, this);
					owner.ItemsSource = undo;
				}
				else
				{
					owner.Items.Remove(this);
					owner.Items.Insert(newIndex, this);
				}
			}

			int unpinnedCount = 0;

			// This must run after the move so that PinnedItemsCount reflects the new layout.
			owner.UpdatePinnedItemsCount();

			// reselect item
			if (unpinnedCount == 0)
			{
				// The selection follows the moved item if it was selected. Otherwise it shifts by
				// one when it lay in the range the item crossed. Example: pinning moves index 4 to
				// 1 while index 2 is selected; 2 is within [1,4], so the selection becomes 3.
				int newSelectedIndex = oldSelectedIndex;
				if (oldIndex == oldSelectedIndex)
				{
					newSelectedIndex = newIndex;
				}
				else if (newIndex > oldIndex)
				{
					// When moving forward, items between the old and new slots shift back by one.
					// Example: unpinning moves index 0 to 2 while index 1 is selected, so the
					// selection becomes 0.
					if ((oldSelectedIndex > oldIndex) && (oldSelectedIndex <= newIndex))
					{
						newSelectedIndex = oldSelectedIndex - 1;
					}
				}
				else if (oldIndex > newIndex)
				{
					if ((oldSelectedIndex >= newIndex) && (oldSelectedIndex <= oldIndex))
					{
						newSelectedIndex = oldSelectedIndex + 1;
					}
				}
				owner.SelectedIndex = newSelectedIndex;

				// SelectedItem may be a data item rather than a container, so the container is
				// resolved before focusing it.
				if (owner.SelectedItem != null)
				{
					C1TabItem selectedTabItem = null;
					if (owner.SelectedItem is C1TabItem)
					{
						selectedTabItem = owner.SelectedItem as C1TabItem;
					}
					else
					{
						selectedTabItem = owner.TabItemFromItem(owner.SelectedItem);
					}

					selectedTabItem?.Focus();
				}

				owner.IsPinnedChanging = false;

				// The selection-changed notification is raised only after IsPinnedChanging is
				// cleared, and only when the index actually moved.
				if (newSelectedIndex != oldSelectedIndex)
				{
					owner.OnSelectionChanged(oldIndex);
				}
			}
			else
			{
				owner.IsPinnedChanging = false;
			}
		}

		#region stack panel pin buttons

		private void InitializeStackPanelPinButtonsPart()
		{
			UpdateStackPanelPinButtonsVisibility();
		}

		/// <summary>
		/// Without an owner, the pin button panel keeps its template visibility.
		/// </summary>
		internal void UpdateStackPanelPinButtonsVisibility()
		{
			var owner = TabControlParent;
			if (owner == null)
			{
				return;
			}

			if (_elementStackPanelPinButtons != null)
			{
				if (CanUserPin)
				{
					_elementStackPanelPinButtons.Visibility = Visibility.Visible;
				}
				else
				{
					_elementStackPanelPinButtons.Visibility = Visibility.Collapsed;
				}
			}
		}

		private void OnCanUserPinChanged(bool oldValue)
		{
			UpdateStackPanelPinButtonsVisibility();
		}

		#endregion

		#region external access

		/// <summary>
		/// Gets or sets <see cref="T:C1TabItemShape"/> object  determining the shape of the tab item of this C1TabItem.
		/// </summary>
		public C1TabItemShape TabShape
		{
			get
			{
				return (C1TabItemShape)GetValue(TabShapeProperty);
			}
			set
			{
				SetValue(TabShapeProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the tab item can be closed by the user.
		/// </summary>
		/// <value>
		///     <c>true</c> if the user can close it; otherwise, <c>false</c>.
		/// </value>
		public bool CanUserClose
		{
			get
			{
				return (bool)GetValue(CanUserCloseProperty);
			}

			set
			{
				SetValue(CanUserCloseProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether a  <see cref="C1.Xaml.C1TabItem"/> can be selected by the user.
		/// </summary>
		/// <value>
		///     <c>true</c> if this C1TabItem can be selected; otherwise, <c>false</c>.
		/// </value>
		public bool IsSelectable
		{
			get
			{
				return (bool)GetValue(C1TabItem.IsSelectableProperty);
			}

			set
			{
				SetValue(C1TabItem.IsSelectableProperty, value);
			}
		}

		internal PinMode ActualPinMode
		{
			get
			{
				return (PinMode)GetValue(C1TabItem.ActualPinModeProperty);
			}

			set
			{
				SetValue(C1TabItem.ActualPinModeProperty, value);
			}
		}

		private static void OnActualPinModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var tabItem = d as C1TabItem;
			var oldValue = (PinMode)e.OldValue;
			tabItem.OnActualPinModeChanged(oldValue);
			tabItem.ChangeVisualStatePinMode(true);
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the <see cref="C1.Xaml.C1TabItem"/> can be pinned.
		/// </summary>
		/// <c>true</c> if the <see cref="C1.Xaml.C1TabItem"/> can be pinned; otherwise, <c>false</c>.
		public bool CanUserPin
		{
			get
			{
				return (bool)GetValue(C1TabItem.CanUserPinProperty);
			}

			set
			{
				SetValue(C1TabItem.CanUserPinProperty, value);
			}
		}

		private static void OnCanUserPinPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var tabItem = d as C1TabItem;
			var oldValue = (bool)e.OldValue;
			tabItem.OnCanUserPinChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets a value that indicates <see cref="T:C1UnselectedContentMode"/> 
		/// for this <see cref="C1.Xaml.C1TabItem"/>.
		/// </summary>
		public UnselectedContentMode UnselectedContentMode
		{
			get
			{
				return (UnselectedContentMode)GetValue(C1TabItem.UnselectedContentModeProperty);
			}

			set
			{
				SetValue(C1TabItem.UnselectedContentModeProperty, value);
			}
		}

		#endregion

		#region mouse

		/// <summary>
		/// Gets a value indicating whether the mouse pointer is over the <see cref="C1.Xaml.C1TabItem"/> header.
		/// </summary>
		/// <value>
		/// <c>true</c> if mouse pointer is over the header; otherwise, <c>false</c>.
		/// </value>
		public bool IsMouseOver
		{
			get
			{
				return (bool)GetValue(C1TabItem.IsMouseOverProperty);
			}
			internal set
			{
				SetValue(C1TabItem.IsMouseOverProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the <see cref="C1.Xaml.C1TabItem"/>
		/// mouse over action is forced.
		/// </summary>
		/// <value>
		/// <c>true</c> if the forseMouseOver is forced; otherwise, <c>false</c>.
		/// </value>
		internal bool ForceMouseOver
		{
			get
			{
				return (bool)GetValue(C1TabItem.ForceMouseOverProperty);
			}
			set
			{
				SetValue(C1TabItem.ForceMouseOverProperty, value);
			}
		}

		private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var c1ti = (d as C1TabItem);
			c1ti.ChangeVisualStateCommon(true);
		}

		/// <summary>
		/// Gets or sets a <see cref="T:Windows.UI.Xaml.Media.Brush"/> used for 
		/// formatting  <see cref="C1.Xaml.C1TabItem"/> header when it has mouse over.
		/// </summary>
		/// <value>
		/// The <see cref="T:Windows.UI.Xaml.Media.Brush"/> used for formatting 
		/// <see cref="C1.Xaml.C1TabItem"/>. The default value is <c>null</c>.
		/// </value>
		public Brush MouseOverBrush
		{
			get
			{
				return (Brush)GetValue(C1TabItem.MouseOverBrushProperty);
			}

			set
			{
				SetValue(C1TabItem.MouseOverBrushProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="T:Windows.UI.Xaml.Media.Brush"/> used for formatting 
		///  <see cref="C1.Xaml.C1TabItem"/> header when it is pressed.
		/// </summary>
		/// <value>
		/// The <see cref="T:Windows.UI.Xaml.Media.Brush"/> used for formatting 
		/// <see cref="C1.Xaml.C1TabItem"/>. The default value is <c>null</c>.
		/// </value>
		public Brush PressedBrush
		{
			get
			{
				return (Brush)GetValue(C1TabItem.PressedBrushProperty);
			}

			set
			{
				SetValue(C1TabItem.PressedBrushProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="T:Windows.UI.Xaml.Media.Brush"/> used for formatting 
		///  <see cref="C1.Xaml.C1TabItem"/> header when it is selected.
		/// </summary>
		/// <value>
		/// The <see cref="T:Windows.UI.Xaml.Media.Brush"/> used for formatting 
		/// <see cref="C1.Xaml.C1TabItem"/>. The default value is <c>null</c>.
		/// </value>
		public Brush SelectedBackground
		{
			get
			{
				return (Brush)GetValue(C1TabItem.SelectedBackgroundProperty);
			}

			set
			{
				SetValue(C1TabItem.SelectedBackgroundProperty, value);
			}
		}

		#endregion

		/// <summary>
		/// Clears the old header content and reapplies the stored root visibility. RootIsVisible
		/// may have been set before the template existed, and the new root element needs that
		/// value.
		/// </summary>
		private void OnBeforeApplyTemplate()
		{
			if (_elementHeaderPresenter != null)
			{
				_elementHeaderPresenter.Content = null;
			}

			// This assumes the template root is child 0. If there is no visual child yet,
			// _rootElement stays null and RootIsVisible reports true.
			_rootElement = VisualTreeHelper.GetChild(this, 0) as FrameworkElement;
			if (_rootElement != null)
			{
				_rootElement.Visibility = (_rootIsVisible == true) ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code
		/// or internal processes (such as a rebuilding layout pass) call
		/// this.OnApplyTemplate(). In simplest terms, this means the method is called just before a UI element displays in an application.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			// This must run before base.OnApplyTemplate, while the previous header presenter is
			// still referenced.
			OnBeforeApplyTemplate();
			string errors = String.Empty;

			base.OnApplyTemplate();
			_isLoaded = true;

			_elementCloseButton = GetTemplateChild<Button>(CloseButtonElementName, false, ref errors);
			_elementHeaderPresenter = GetTemplateChild<ContentPresenter>(HeaderPresenterElementName, false, ref errors);
			if (_elementHeaderPresenter != null)
			{
				InitializeHeaderPresenterPart();
			}
			_elementPinButton = GetTemplateChild<Button>(PinButtonElementName, false, ref errors);
			if (_elementPinButton != null)
			{
				InitializePinButtonPart();
			}
			_elementUnpinButton = GetTemplateChild<Button>(UnpinButtonElementName, false, ref errors);
			if (_elementUnpinButton != null)
			{
				InitializeUnpinButtonPart();
			}
			_elementStackPanelPinButtons = GetTemplateChild<FrameworkElement>(StackPanelPinButtonsElementName, false, ref errors);
			if (_elementStackPanelPinButtons != null)
			{
				InitializeStackPanelPinButtonsPart();
			}
			// Only the C1TabItemPresenter part is required. Missing optional parts only leave
			// their features inactive.
			_elementC1TabItemPresenter = GetTemplateChild<C1TabItemPresenter>(C1TabItemPresenterElementName, true, ref errors);

			// With missing required parts, the item is marked not loaded. It throws outside the
			// designer, but with no template at all it stays silent.
			if (!string.IsNullOrEmpty(errors))
			{
				_isLoaded = false;
				if (Template == null)
				{
					// There is no template, Do Nothing
					return;
				}

				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1TabItem.\nDetails: {0}", errors));
				}
			}
			else
			{
				// Initial states are set without transitions, so the first display does not
				// animate.
				ChangeVisualStatePinMode(false);
				ChangeVisualStateCommon(false);
				OnAfterApplyTemplate();
			}
		}

		private T GetTemplateChild<T>(string childName, bool required, ref string errors)
			where T : class
		{
			DependencyObject child = base.GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return child as T;
		}

		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
			where T : class
		{
			object resource = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
			return resource as T;
		}

		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}
	}

	#region Event handlers

	partial class C1TabItem
	{
		/// <summary>
		/// Fired on the "CloseButton" Button when clicked
		/// </summary>
		/// <param name="s">Source of the event.</param>
		/// <param name="e">Event data for the event.</param>
		private void OnCloseButtonClick(object s, RoutedEventArgs e)
		{
			C1TabControl c1TabControl = TabControlParent;

			if (c1TabControl != null)
			{
				c1TabControl.OnTabItemClosing(c1TabControl.IndexFromTabItem(this));
			}
		}

		/// <summary>
		/// Fired on the Pin Button when clicked
		/// </summary>
		/// <param name="sender">Source of the event.</param>
		/// <param name="e">Event data for the event.</param>
		private void OnPinButtonClick(object sender, RoutedEventArgs e)
		{
			ActualPinMode = PinMode.Pinned;
		}

		/// <summary>
		/// Fired on the Unpin Button when clicked
		/// </summary>
		/// <param name="sender">Source of the event.</param>
		/// <param name="e">Event data for the event.</param>
		private void OnUnpinButtonClick(object sender, RoutedEventArgs e)
		{
			ActualPinMode = PinMode.Unpinned;
		}

		/// <summary>
		/// Hover is cleared when the item is disabled, so re-enabling it does not show a stale
		/// MouseOver state.
		/// </summary>
		private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs a)
		{
			if (!IsEnabled)
			{
				IsMouseOver = false;
			}
			ChangeVisualStateCommon(true);
		}
		#endregion
	}
}
