using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using C1.CodeGeneration;
using C1.Util.Licensing;
using C1.WPF.Core;
using SmartAssembly.Attributes;

namespace C1.WPF.TabControl
{
	/// <summary>
	/// Represents a selectable item inside a <see cref="C1TabControl"/>.
	/// </summary>
	[C1Control(NeedsInitializeStatic = true, GenerateCommonApi = true)]
	[C1TemplatePart(Name = "CloseButton", Type = typeof(C1Button))]
	[C1TemplatePart(Name = "HeaderPresenter", Type = typeof(ContentPresenter))]
	[C1TemplatePart(Name = "PinButton", Type = typeof(C1Button))]
	[C1TemplatePart(Name = "UnpinButton", Type = typeof(C1Button))]
	[C1TemplatePart(Name = "StackPanelPinButtons", Type = typeof(FrameworkElement))]
	[C1VisualState(Name = "Pinned", GroupName = "PinMode", Condition = "ActualPinMode == PinMode.Pinned")]
	[C1VisualState(Name = "Unpinned", GroupName = "PinMode")]
	[StyleTypedProperty(Property = "CloseIconStyle", StyleTargetType = typeof(ContentControl))]
	[StyleTypedProperty(Property = "CloseButtonStyle", StyleTargetType = typeof(C1Button))]
	[StyleTypedProperty(Property = "PinIconStyle", StyleTargetType = typeof(ContentControl))]
	[StyleTypedProperty(Property = "PinButtonStyle", StyleTargetType = typeof(C1Button))]
	[StyleTypedProperty(Property = "UnpinIconStyle", StyleTargetType = typeof(ContentControl))]
	[StyleTypedProperty(Property = "UnpinButtonStyle", StyleTargetType = typeof(C1Button))]
	[StyleTypedProperty(Property = "TabHeaderStyle", StyleTargetType = typeof(C1TabItemPresenter))]
	[StyleTypedProperty(Property = "SelectedTabHeaderStyle", StyleTargetType = typeof(C1TabItemPresenter))]
	[TemplateVisualState(Name = "Selected", GroupName = "SelectionStates")]
	[TemplateVisualState(Name = "Unselected", GroupName = "SelectionStates")]
	[TemplateVisualState(Name = "LeftTabStripPlacement", GroupName = "TabStripPlacementStates")]
	[TemplateVisualState(Name = "TopTabStripPlacement", GroupName = "TabStripPlacementStates")]
	[TemplateVisualState(Name = "RightTabStripPlacement", GroupName = "TabStripPlacementStates")]
	[TemplateVisualState(Name = "BottomTabStripPlacement", GroupName = "TabStripPlacementStates")]

	#region Template Parts backup declarations
	[TemplatePart(Name = "CloseButton", Type = typeof(C1Button))]
	[TemplatePart(Name = "HeaderPresenter", Type = typeof(ContentPresenter))]
	[TemplatePart(Name = "PinButton", Type = typeof(C1Button))]
	[TemplatePart(Name = "UnpinButton", Type = typeof(C1Button))]
	[TemplatePart(Name = "StackPanelPinButtons", Type = typeof(FrameworkElement))]
	#endregion Template Parts backup declarations

	#region Visual States backup declarations
	[TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Focused", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Pinned", GroupName = "PinModeStates")]
	[TemplateVisualState(Name = "Unpinned", GroupName = "PinModeStates")]
	#endregion Visual States backup declarations

	public class C1TabItem : ContentControl, IDisposable
	{
		#region ** Class Constructor

		[C1DependencyProperty]
		private C1TabItemShape _tabShape;

		[C1DependencyProperty]
		private bool _canUserClose = true;

		[C1DependencyProperty]
		private bool _isSelectable = true;

		[C1DependencyProperty]
		internal PinMode _actualPinMode;

		[C1DependencyProperty]
		private bool _canUserPin;

		[C1DependencyProperty]
		private UnselectedContentMode _unselectedContentMode;

		[C1DependencyProperty]
		private Style _closeIconStyle;

		[C1DependencyProperty]
		private C1IconTemplate _closeIconTemplate;

		[C1DependencyProperty]
		private Style _closeButtonStyle;

		[C1DependencyProperty]
		private Style _pinIconStyle;

		[C1DependencyProperty]
		private C1IconTemplate _pinIconTemplate;

		[C1DependencyProperty]
		private Style _pinButtonStyle;

		[C1DependencyProperty]
		private Style _unpinIconStyle;

		[C1DependencyProperty]
		private C1IconTemplate _unpinIconTemplate;

		[C1DependencyProperty]
		private Style _unpinButtonStyle;

		[C1DependencyProperty]
		private Style _tabHeaderStyle;

		[C1DependencyProperty]
		private Style _selectedTabHeaderStyle;

		[C1DependencyProperty]
		private Brush _mouseOverBrush;

		[C1DependencyProperty]
		private Brush _pressedBrush;

		private bool _rootIsVisible = true;

		private bool _isCloneItems;

		private bool _updatePinModeVisual = true;

		private C1Button _elementCloseButton;

		private ContentPresenter _elementHeaderPresenter;

		private C1Button _elementPinButton;

		private C1Button _elementUnpinButton;

		private FrameworkElement _elementStackPanelPinButtons;

		static C1TabItem()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TabItem), new FrameworkPropertyMetadata(typeof(C1TabItem)));
			InitializeStatic();
		}

		/// <summary>
		/// Create a new instance of the <see cref="C1TabItem"/> class.
		/// </summary>
		public C1TabItem()
		{
			LicenseHelper.Validate(typeof(C1TabItem), this);
			IsEnabledChanged += (s, e) => { ChangeVisualStateCommon(true); };
			MouseEnter += (s, e) => { ChangeVisualStateCommon(true); };
			MouseLeave += (s, e) => { ChangeVisualStateCommon(true); };
			GotFocus += (s, e) => { IsFocused = true; ChangeVisualStateCommon(true); };
			LostFocus += (s, e) => { IsFocused = false; ChangeVisualStateCommon(true); };

			InitializeModel();
		}

		~C1TabItem()
		{
			Dispose(false);
		}

		#endregion ** Class Constructor

		#region ** Sets/Resets Header

		private void SetHeader()
		{
			if (_elementHeaderPresenter != null)
			{
				FrameworkElement frameworkElement = Header as FrameworkElement;
				if (frameworkElement != null)
				{
					// The header is taken out of the logical tree before it is handed to the
					// presenter, because an element can have only one logical parent.
					RemoveLogicalChild(frameworkElement);
				}

				_elementHeaderPresenter.Content = Header;
			}
		}

		private void ResetHeader()
		{
			if (_elementHeaderPresenter != null)
			{
				_elementHeaderPresenter.Content = null;
			}
		}
		#endregion Sets/Resets Header

		#region ** BindRotationAngle
		internal void BindRotationAngle()
		{
			var presenter = GetTemplateChild("C1TabItemPresenter") as C1TabItemPresenter;
			if (presenter != null && TabControlParent != null)
			{
				presenter.SetBinding(C1TabItemPresenter.RotationAngleProperty, TabControlParent, "TabItemRotation", BindingMode.Default);
				presenter.SetBinding(C1TabItemPresenter.TabStripPlacementProperty, TabControlParent, "TabStripPlacement", BindingMode.Default);
			}
		}
		#endregion

		#region ** Dependency Properties

		/// <summary>
		/// Identifies the <see cref="Header"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderProperty =
			DependencyProperty.Register("Header", typeof(object), typeof(C1TabItem), new PropertyMetadata(
				(object s, DependencyPropertyChangedEventArgs e) =>
				{
					var ob = (C1TabItem)s;
					ob.SetHeader();
					// Old and new header values are moved in the logical tree so the header
					// inherits resources and data context from the tab.
					ob.RemoveLogicalChild(e.OldValue);
					ob.AddLogicalChild(e.NewValue);
				}));

		/// <summary>
		/// Gets or sets the header shown on the object in the tab bar.
		/// </summary>
		public object Header
		{
			get { return GetValue(HeaderProperty); }
			set { SetValue(HeaderProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="HeaderTemplateSelector"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderTemplateSelectorProperty =
			DependencyProperty.Register("HeaderTemplateSelector", typeof(DataTemplateSelector), typeof(C1TabItem), new UIPropertyMetadata(null));

		/// <summary>
		/// Gets or sets the data template selector for the header.
		/// </summary>
		public DataTemplateSelector HeaderTemplateSelector
		{
			get { return (DataTemplateSelector)GetValue(HeaderTemplateSelectorProperty); }
			set { SetValue(HeaderTemplateSelectorProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="HeaderTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderTemplateProperty =
			DependencyProperty.Register("HeaderTemplate", typeof(DataTemplate), typeof(C1TabItem), new PropertyMetadata(
				(s, e) => { ((C1TabItem)s).OnHeaderTemplatePropertyChanged(); }));

		/// <summary>
		/// Gets or sets the data template to use for display of the header content.
		/// </summary>
		public DataTemplate HeaderTemplate
		{
			get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
			set { SetValue(HeaderTemplateProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="TabShape"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TabShapeProperty =
			DependencyPropertyEx.Register<C1TabItem, C1TabItemShape>("TabShape", C1TabItemShape.Rectangle);

		/// <summary>
		/// Gets or sets the shape of the tab header.
		/// </summary>
		public C1TabItemShape TabShape
		{
			get { return (C1TabItemShape)GetValue(TabShapeProperty); }
			set { SetValue(TabShapeProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="CanUserClose"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CanUserCloseProperty =
			DependencyPropertyEx.Register<C1TabItem, bool>("CanUserClose", true, null,
			(c, o, n) => { c.OnCanUserCloseChanged(); });

		/// <summary>
		/// Gets or sets a Boolean value indicating whether the user is allowed to close this tab.
		/// </summary>
		public bool CanUserClose
		{
			get { return (bool)GetValue(CanUserCloseProperty); }
			set { SetValue(CanUserCloseProperty, value); }
		}

		private void OnCanUserCloseChanged()
		{
			UpdateCloseButton();
		}

		/// <summary>
		/// Identifies the <see cref="IsSelectable"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsSelectableProperty =
			DependencyPropertyEx.Register<C1TabItem, bool>("IsSelectable", true);

		/// <summary>
		/// Gets or sets a Boolean value indicating whether a tab can be selected or not.
		/// </summary>
		public bool IsSelectable
		{
			get { return (bool)GetValue(IsSelectableProperty); }
			set { SetValue(IsSelectableProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="IsSelected"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty =
			DependencyProperty.Register("IsSelected", typeof(bool), typeof(C1TabItem), new PropertyMetadata(OnIsSelectedChanged));

		/// <summary>
		/// Gets or sets a value indicating whether a <see cref="C1TabItem"/> is selected.
		/// </summary>
		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TabItem ob = (C1TabItem)d;
			var newValue = (bool)e.NewValue;
			RoutedEventArgs routedEventArgs = new RoutedEventArgs();
			if (newValue)
			{
				ob.OnSelected(routedEventArgs);
			}
			else
			{
				ob.OnUnselected(routedEventArgs);
			}

			// Only the selected tab is a tab stop, so Tab moves into the strip at the selected
			// tab.
			ob.IsTabStop = newValue;
			ob.UpdateVisualState();
		}

		/// <summary>
		/// Identifies the <see cref="ActualPinMode"/> dependency property.
		/// For internal use only.
		/// </summary>
		internal static readonly DependencyProperty ActualPinModeProperty =
			DependencyPropertyEx.Register<C1TabItem, PinMode>("ActualPinMode", PinMode.Unpinned,
			null,
			(c, o, n) => { c.OnActualPinModeChanged(); });

		internal PinMode ActualPinMode
		{
			get { return (PinMode)GetValue(ActualPinModeProperty); }
			set { SetValue(ActualPinModeProperty, value); }
		}

		private void OnActualPinModeChanged()
		{
			// A false flag here means this change was made by another tab's pin move to mirror its
			// new position, so the flag is reset and the move is skipped; without it the mirrored
			// item would try to move itself again.
			if (!_updatePinModeVisual)
			{
				_updatePinModeVisual = true;
				return;
			}
			UpdateVisualState();

			var parent = TabControlParent;
			if (parent == null)
			{
				return;
			}

			// Move the item to the boundary of the pinned items
			try
			{
				parent.IsPinnedChanging = true;
				int currentItemIndex = parent.IndexFromTabItem(this);
				int selectedIndex = parent.SelectedIndex;
				int targetPosition = -1;
				if (ActualPinMode == PinMode.Pinned)
				{
					// Pinning places the item just after the current pinned group; the count is
					// read before this item is counted, so with 2 pinned items the target is index
					// 2.
					targetPosition = parent.PinnedItemsCount;
				}
				else
				{
					// Unpinning places the item at the last pinned slot, which becomes the first
					// unpinned slot once this item leaves the group; with 3 pinned items the
					// target is index 2.
					targetPosition = parent.PinnedItemsCount - 1;
				}

				bool isVirtual = false;
				object item = parent.Items[currentItemIndex];
				var sourceList = parent.SourceList();
				var pcv = CollectionViewSource.GetDefaultView(sourceList);
				// Pinning is refused while the source view is sorted, since the sort would undo
				// any move; the mode is set back to Unpinned, which re-enters this handler.
				if (pcv != null && pcv.SortDescriptions != null && pcv.SortDescriptions.Count > 0)
				{
					ActualPinMode = PinMode.Unpinned;
					return;
				}

				// With no source list and a data item rather than this tab in Items, the control
				// is virtualised, so positions are ranks that must be mapped to item indexes
				// before moving.
				isVirtual = sourceList == null && item != this;
				if (isVirtual)
				{
					targetPosition = parent.IndexFromRank(targetPosition);
				}

				if (currentItemIndex != targetPosition)
				{
					if (isVirtual)
					{
						parent.VirtualMove(currentItemIndex, targetPosition);
					}
					else
					{
						if (item == this)
						{
							parent.Items.Remove(this);
							parent.Items.Insert(targetPosition, this);
						}
						else
						{
							// For bound data, the data object is moved in the source list and the
							// tab generated at the target takes over this pin mode; its flag is
							// cleared first so that the handler it raises does not move it again.
							object o = sourceList[currentItemIndex];
							sourceList.RemoveAt(currentItemIndex);
							sourceList.Insert(targetPosition, o);
							var tabItem = parent.TabItemFromIndex(targetPosition);
							if (tabItem.ActualPinMode != ActualPinMode)
							{
								tabItem._updatePinModeVisual = false;
								tabItem.ActualPinMode = ActualPinMode;
							}
						}
					}
				}

				// The pinned count must be refreshed after the move and before selection is fixed,
				// so later reads see the new group boundary.
				parent.UpdatePinnedItemsCount();

				if (!isVirtual)
				{
					// The selected index is corrected for the shift caused by the move. Example:
					// moving from 5 to 2 with selection at 3 shifts selection to 4; moving from 1
					// to 4 with selection at 3 shifts it to 2; a selected moved item follows to
					// its target.
					int newSelectedIndex = selectedIndex;
					if (currentItemIndex == selectedIndex)
					{
						newSelectedIndex = targetPosition;
					}
					else if (targetPosition > currentItemIndex)
					{
						if (selectedIndex > currentItemIndex && selectedIndex <= targetPosition)
						{
							newSelectedIndex = selectedIndex - 1;
						}
					}
					else if (currentItemIndex > targetPosition && selectedIndex >= targetPosition && selectedIndex <= currentItemIndex)
					{
						newSelectedIndex = selectedIndex + 1;
					}
					parent.SelectedIndex = newSelectedIndex;
					if (parent.SelectedItem != null)
					{
						C1TabItem item1 = null;
						if (parent.SelectedItem is C1TabItem tabItem)
						{
							item1 = tabItem;
						}
						else
						{
							item1 = parent.TabItemFromItem(parent.SelectedItem);
						}

						// Focus goes to the selected tab so keyboard navigation carries on from
						// the right place after the move.
						item1?.Focus();
					}

					if (newSelectedIndex != selectedIndex)
					{
						// The selection change is raised only when the index really changed.
						parent.OnSelectionChanged(currentItemIndex);
					}
				}
			}
			finally
			{
				// The flag is always cleared and the pin visual state applied, also on the early
				// return for a sorted view.
				parent.IsPinnedChanging = false;
				ChangeVisualStatePinMode(true);
			}
		}

		/// <summary>
		/// Identifies the <see cref="CanUserPin"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CanUserPinProperty =
			DependencyPropertyEx.Register<C1TabItem, bool>("CanUserPin", false,
			null,
			(c, o, n) => { c.OnCanUserPinChanged(); });

		/// <summary>
		/// Gets or sets a Boolean value indicating whether the tab item can be pinned.
		/// </summary>
		public bool CanUserPin
		{
			get { return (bool)GetValue(CanUserPinProperty); }
			set { SetValue(CanUserPinProperty, value); }
		}

		private void OnCanUserPinChanged()
		{
			UpdateStackPanelPinButtonsVisibility();
		}

		/// <summary>
		/// Identifies the <see cref="UnselectedContentMode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UnselectedContentModeProperty =
			DependencyPropertyEx.Register<C1TabItem, UnselectedContentMode>("UnselectedContentMode", TabControl.UnselectedContentMode.Default);

		/// <summary>
		/// Gets or sets the unselected content of the <see cref="C1TabItem"/>.
		/// </summary>
		public UnselectedContentMode UnselectedContentMode
		{
			get { return (UnselectedContentMode)GetValue(UnselectedContentModeProperty); }
			set { SetValue(UnselectedContentModeProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="CloseIconStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CloseIconStyleProperty =
			DependencyPropertyEx.Register<C1TabItem, Style>("CloseIconStyle", null);

		/// <summary>
		/// Gets or sets the close button icon style.
		/// </summary>
		public Style CloseIconStyle
		{
			get { return (Style)GetValue(CloseIconStyleProperty); }
			set { SetValue(CloseIconStyleProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="CloseIconTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CloseIconTemplateProperty =
		DependencyPropertyEx.Register<C1TabItem, C1IconTemplate>("CloseIconTemplate", null);

		/// <summary>
		/// Gets or sets the close button icon template.
		/// </summary>
		public C1IconTemplate CloseIconTemplate
		{
			get { return (C1IconTemplate)GetValue(CloseIconTemplateProperty); }
			set { SetValue(CloseIconTemplateProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="CloseButtonStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CloseButtonStyleProperty =
			DependencyPropertyEx.Register<C1TabItem, Style>("CloseButtonStyle", null);

		/// <summary>
		/// Gets or sets the close button style.
		/// </summary>
		public Style CloseButtonStyle
		{
			get { return (Style)GetValue(CloseButtonStyleProperty); }
			set { SetValue(CloseButtonStyleProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="PinIconStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PinIconStyleProperty =
			DependencyPropertyEx.Register<C1TabItem, Style>("PinIconStyle", null);

		/// <summary>
		/// Gets or sets the pin button icon style.
		/// </summary>
		public Style PinIconStyle
		{
			get { return (Style)GetValue(PinIconStyleProperty); }
			set { SetValue(PinIconStyleProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="PinIconTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PinIconTemplateProperty =
			DependencyPropertyEx.Register<C1TabItem, C1IconTemplate>("PinIconTemplate", null);

		/// <summary>
		/// Gets or sets the pin button icon template.
		/// </summary>
		public C1IconTemplate PinIconTemplate
		{
			get { return (C1IconTemplate)GetValue(PinIconTemplateProperty); }
			set { SetValue(PinIconTemplateProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="PinButtonStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PinButtonStyleProperty =
			DependencyPropertyEx.Register<C1TabItem, Style>("PinButtonStyle", null);

		/// <summary>
		/// Gets or sets the button style for the button 
		/// that pins the <see cref="C1TabItem"/> 
		/// in the <see cref="C1TabControl"/>.
		/// </summary>
		public Style PinButtonStyle
		{
			get { return (Style)GetValue(PinButtonStyleProperty); }
			set { SetValue(PinButtonStyleProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="UnpinIconStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UnpinIconStyleProperty =
			DependencyPropertyEx.Register<C1TabItem, Style>("UnpinIconStyle", null);

		/// <summary>
		/// Gets or sets the unpin button icon style.
		/// </summary>
		public Style UnpinIconStyle
		{
			get { return (Style)GetValue(UnpinIconStyleProperty); }
			set { SetValue(UnpinIconStyleProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="UnpinIconTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UnpinIconTemplateProperty =
			DependencyPropertyEx.Register<C1TabItem, C1IconTemplate>("UnpinIconTemplate", null);

		/// <summary>
		/// Gets or sets the unpin button icon template.
		/// </summary>
		public C1IconTemplate UnpinIconTemplate
		{
			get { return (C1IconTemplate)GetValue(UnpinIconTemplateProperty); }
			set { SetValue(UnpinIconTemplateProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="UnpinButtonStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UnpinButtonStyleProperty =
			DependencyPropertyEx.Register<C1TabItem, Style>("UnpinButtonStyle", null);

		/// <summary>
		/// Gets or sets the style for the button 
		/// that unpins the <see cref="C1TabItem"/> 
		/// in the <see cref="C1TabControl"/>.
		/// </summary>
		public Style UnpinButtonStyle
		{
			get { return (Style)GetValue(UnpinButtonStyleProperty); }
			set { SetValue(UnpinButtonStyleProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="TabHeaderStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TabHeaderStyleProperty =
			DependencyPropertyEx.Register<C1TabItem, Style>("TabHeaderStyle", null);

		/// <summary>
		/// Gets or sets the Tab header element style.
		/// </summary>
		public Style TabHeaderStyle
		{
			get { return (Style)GetValue(TabHeaderStyleProperty); }
			set { SetValue(TabHeaderStyleProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="SelectedTabHeaderStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedTabHeaderStyleProperty =
			DependencyPropertyEx.Register<C1TabItem, Style>("SelectedTabHeaderStyle", null);

		/// <summary>
		/// Gets or sets the selected Tab header element style.
		/// </summary>
		public Style SelectedTabHeaderStyle
		{
			get { return (Style)GetValue(SelectedTabHeaderStyleProperty); }
			set { SetValue(SelectedTabHeaderStyleProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="MouseOverBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MouseOverBrushProperty =
			DependencyPropertyEx.Register<C1TabItem, Brush>("MouseOverBrush", null);

		/// <summary>
		/// Gets or sets the brush that will be used for the background
		/// when the mouse is over the <see cref="C1TabItem"/>.
		/// </summary>
		public Brush MouseOverBrush
		{
			get { return (Brush)GetValue(MouseOverBrushProperty); }
			set { SetValue(MouseOverBrushProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="PressedBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PressedBrushProperty =
			DependencyPropertyEx.Register<C1TabItem, Brush>("PressedBrush", null);

		/// <summary>
		/// Gets or sets the brush that will be used for the background
		/// when the <see cref="C1TabItem"/> is pressed.
		/// </summary>
		public Brush PressedBrush
		{
			get { return (Brush)GetValue(PressedBrushProperty); }
			set { SetValue(PressedBrushProperty, value); }
		}

		#endregion ** Dependency Properties

		#region ** Style change event

		/// <summary>
		/// Protected override method that is fired when the <see cref="C1TabItem"/> Style changes.
		/// </summary>
		/// <param name="oldStyle">The old Style.</param>
		/// <param name="newStyle">The new Style.</param>
		protected override void OnStyleChanged(Style oldStyle, Style newStyle)
		{
			var parent = TabControlParent;
			// With no parent the inherited properties cannot be bound, and the base handler is not
			// called either.
			if (parent == null)
			{
				return;
			}

			parent.BindInheritedProperties(this);

			base.OnStyleChanged(oldStyle, newStyle);
		}

		#endregion ** Style change event

		#region ** Template content change event

		/// <summary>
		/// Protected override method that is fired when the <see cref="C1TabItem"/> 
		/// ItemTemplate changes.
		/// </summary>
		/// <param name="oldContentTemplate">The old Template.</param>
		/// <param name="newContentTemplate">The new Template.</param>
		protected override void OnContentTemplateChanged(DataTemplate oldContentTemplate, DataTemplate newContentTemplate)
		{
			if (TabControlParent != null)
			{
				TabControlParent.UpdateSelectedContent();
			}

			base.OnContentTemplateChanged(oldContentTemplate, newContentTemplate);
		}

		#endregion ** Template content change event

		#region ** Internal Methods

		private void C1TabItem_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			OnIsReallySelectableChanged();
			UpdateVisualState();
		}

		#endregion ** Internal Methods

		#region ** Bubbled events

		/// <summary>
		/// Protected override method that is fired the content 
		/// of the <see cref="C1TabItem"/> changes.
		/// </summary>
		/// <param name="oldContent">The old content.</param>
		/// <param name="newContent">The new content.</param>
		protected override void OnContentChanged(object oldContent, object newContent)
		{
			base.OnContentChanged(oldContent, newContent);

			if (TabControlParent != null)
			{
				TabControlParent.UpdateSelectedContent();
			}
		}

		[DoNotObfuscate]
		internal virtual void OnHeaderTemplatePropertyChanged()
		{
		}
		#endregion ** Bubbled events

		#region ** Mouse events

		/// <summary>
		/// Protected override method that is fired when the KeyDown event occurs on the <see cref="C1TabItem"/>.
		/// </summary>
		/// <param name="e"> Event parameters.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled)
				return;

			// Keys are passed to the parent only while this tab has focus, so a key in the content
			// does not move between tabs.
			if (TabControlParent == null || !IsFocused)
			{
				return;
			}

			TabControlParent.KeyBoardNavigate(this, e);
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			if (!IsReallySelectable)
			{
				return;
			}

			C1TabControl c1TabControl = TabControlParent;
			if (c1TabControl == null)
			{
				return;
			}

			if (e.Handled)
			{
				return;
			}

			IsSelected = true;
			IsTabStop = true;
			// Focus is taken only when not already focused, and the event is marked handled only
			// if focus succeeded.
			if (!IsFocused)
			{
				e.Handled = Focus();
			}
		}

		#endregion ** Mouse events

		#region ** Internal properties

		private FrameworkElement _rootElement;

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
					_rootElement.Visibility = _rootIsVisible ? Visibility.Visible : Visibility.Collapsed;
				}
			}
		}

		internal bool IsCloneItems
		{
			get { return _isCloneItems; }
			set { _isCloneItems = value; }
		}

		#endregion ** Internal properties

		#region ** methods

		[DoNotObfuscate]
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

			if (IsEnabled)
			{
				VisualStateManager.GoToState(this, "Normal", IsLoaded);
				// we need to re-evaluate the focused/mouse over/regular states
				ChangeVisualStateCommon(IsLoaded);
			}
			else
			{
				VisualStateManager.GoToState(this, "Disabled", false);
			}

			// The state name is built from the enum name, so a placement or pin mode value needs a
			// matching visual state in the template.
			VisualStateManager.GoToState(this, ActualTabStripPlacement + "TabStripPlacement", false);
			VisualStateManager.GoToState(this, ActualPinMode + "PinMode", false);
		}

		internal C1TabControl TabControlParent
		{
			get
			{
				if (_tabControlParent != null)
				{
					return _tabControlParent;
				}

				if (Parent is C1TabControl)
				{
					return Parent as C1TabControl;
				}

				return null;
			}
			set { _tabControlParent = value; }
		}

		private Dock ActualTabStripPlacement
		{
			get
			{
				if (TabControlParent == null)
				{
					return Dock.Left;
				}

				return TabControlParent.ActualTabStripPlacement;
			}
		}
		#endregion ** methods

		#region ** Selection Methods

		/// <summary>
		/// Protected virtual method that is fired when the the <see cref="C1TabItem.IsSelected"/>
		/// property is set to true.
		/// </summary>
		/// <param name="e">Event argumnets.</param>
		protected virtual void OnSelected(RoutedEventArgs e)
		{
			// An unselectable tab rejects selection by clearing the flag, which re-enters the
			// handler as an unselect.
			if (!IsReallySelectable)
			{
				IsSelected = false;
				return;
			}

			if (TabControlParent != null && IsSelected)
			{
				TabControlParent.SelectedIndex = TabControlParent.IndexFromTabItem(this);
			}
		}

		internal bool IsReallySelectable
		{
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

				if (TabControlParent == null)
				{
					return true;
				}

				bool isEnabled = IsEnabled;
				// A disabled parent does not make the item unselectable here; only an item
				// disabled on its own under an enabled parent is excluded.
				if (TabControlParent.IsEnabled && !isEnabled)
				{
					// An item whose IsEnabled is false only through coercion, while the parent is
					// enabled, is still treated as selectable.
					isEnabled = DependencyPropertyHelper.GetValueSource(this, IsEnabledProperty).IsCoerced;
				}

				if (TabControlParent.IsEnabled && !isEnabled)
				{
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Protected virtual method that is fired when the the <see cref="C1TabItem.IsSelected"/>
		/// property is set to false.
		/// </summary>
		/// <param name="e">Event argumnets.</param>
		protected virtual void OnUnselected(RoutedEventArgs e)
		{
			// Clears the parent selection only when it still points to this tab, so deselecting
			// after another tab was selected does not clear that one.
			if (TabControlParent != null && TabControlParent.SelectedItem == this)
			{
				TabControlParent.SelectedIndex = -1;
			}
		}

		private void OnIsReallySelectableChanged()
		{
			var parent = TabControlParent;
			if (parent != null)
			{
				parent.UpdateSelection();
				parent.UpdateMenuItems(this);
			}
		}

		internal void C1TabItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			ReleaseMouseCapture();
		}

		internal void C1TabItem_MouseMove(object sender, MouseEventArgs e)
		{
			Point point = e.GetPosition(null);
			var parent = TabControlParent;
			// Pinned tabs are never dragged, and the same guard in Reorder keeps unpinned tabs
			// from being dropped onto pinned ones.
			if (parent == null || ActualPinMode == PinMode.Pinned)
			{
				return;
			}

			var hits = parent.HitTestProjectionWorkaround(point);

			foreach (var hit in hits)
			{
				Reorder(hit, e);
			}
		}

		internal void C1TabItem_LostMouseCapture(object sender, MouseEventArgs e)
		{
			MouseMove -= new MouseEventHandler(C1TabItem_MouseMove);
			LostMouseCapture -= new MouseEventHandler(C1TabItem_LostMouseCapture);
			MouseLeftButtonUp -= new MouseButtonEventHandler(C1TabItem_MouseLeftButtonUp);
		}
		private bool dragHeader;

		private void OnDragStarted(object sender, C1DragStartedEventArgs e)
		{
			// Drag state is set only when the press hit this tab or one of its visual descendants,
			// so drags starting on other tabs are ignored.
			if (!TabControlParent.CanUserReorder)
			{
				return;
			}

			foreach (var hit in UnderMouse(e).ToList())
			{
				if (this == hit)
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

			Point point = e.GetPosition(null);
			var parent = TabControlParent;
			if (parent == null || ActualPinMode == PinMode.Pinned)
			{
				return;
			}

			var hits = parent.HitTestProjectionWorkaround(point);

			foreach (var hit in hits)
			{
				Reorder(hit, e.OriginalEventArgs as MouseEventArgs);
			}
		}

		private void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
		{
			if (dragHeader)
			{
				dragHeader = false;
			}
		}

		private C1TabControl _tabControlParent;

		private IEnumerable<UIElement> UnderMouse(C1DragEventArgs e)
		{
			FrameworkElement origin = null;
			if (origin == null)
			{
				DependencyObject ancestor = TabControlParent;
				// The walk ends at the visual root so the drag position is taken in root
				// coordinates, matching the hit test.
				for (DependencyObject o = TabControlParent; o != null; o = VisualTreeHelper.GetParent(o))
				{
					ancestor = o;
				}

				origin = ancestor as FrameworkElement;
			}

			Point pt = e.GetPosition(origin);
			var hits = TabControlParent.HitTestProjectionWorkaround(pt);
			UIElement element = hits.FirstOrDefault();
			if (element == null)
			{
				yield break;
			}

			// Yields the hit element and then each visual ancestor, so a hit on a child inside the
			// header still finds this tab.
			do
			{
				yield return element;
				element = VisualTreeHelper.GetParent(element) as UIElement;
			}
			while (element != null);
		}

		[DoNotObfuscate]
		internal void Reorder(UIElement element, MouseEventArgs e)
		{
			var hitTabItem = element as C1TabItem;
			var parent = TabControlParent;
			if (parent == null)
			{
				return;
			}

			if (hitTabItem == null)
			{
				return;
			}

			if (hitTabItem == this)
			{
				return;
			}

			if (hitTabItem.TabControlParent != parent)
			{
				return;
			}

			if (hitTabItem.ActualPinMode == PinMode.Pinned)
			{
				return;
			}

			var list = parent.SourceList();

			var orientation = parent.ActualTabStripPlacement.GetOrientation().Opposite();
			var itemPoint = e.GetPosition(hitTabItem);
			var itemSize = this.ActualSize();
			var hitSize = hitTabItem.ActualSize();

			// A tab with no size yet has not been laid out, so the midpoint test below cannot be
			// made and no move is done.
			if (itemSize.Width == 0 && itemSize.Height == 0)
			{
				return;
			}

			int currentItemIndex = parent.IndexFromTabItem(this);
			object item = parent.Items[currentItemIndex];
			int targetItemIndex = parent.IndexFromTabItem(hitTabItem);
			double iw = itemSize.Width;
			double hw = hitSize.Width;
			double ip = itemPoint.X;
			if (orientation == Orientation.Vertical)
			{
				iw = itemSize.Height;
				hw = hitSize.Height;
				ip = itemPoint.Y;
			}

			// The dragged tab takes the hit tab's slot only once the pointer passes far enough
			// into it. Example: dragging a 50 wide tab right over a 120 wide tab, it stays before
			// it while 50 < 120 - x, that is until x reaches 70.
			var newItemIndex = targetItemIndex;
			if (currentItemIndex < targetItemIndex)
			{
				if (iw < hw - ip)
				{
					newItemIndex = targetItemIndex - 1;
				}
			}
			else
			{
				// Dragging left, the tab goes after the hit tab while the pointer is at least the
				// dragged tab's width into it, so a small move back does not swap them again.
				if (iw <= ip)
				{
					newItemIndex = targetItemIndex + 1;
				}
			}

			if (list == null)
			{
				parent.VirtualMove(currentItemIndex, newItemIndex);
				return;
			}

			// For a generated container, removing its item from the list discards this container,
			// so capture is handed to the parent and the target index kept so a new container can
			// retake it.
			if (item != this)
			{
				ReleaseMouseCapture();
				parent.TryCaptureMouse();
			}

			// The reordering flag brackets the remove and insert so the parent can treat them as
			// one move rather than a deletion and addition.
			parent.reordering = true;
			list.Remove(item);
			if (item != this)
			{
				parent.IndexToRecapture = newItemIndex;
			}

			list.Insert(newItemIndex, item);
			// The moved tab stays selected at its new index.
			parent.SelectedIndex = newItemIndex;
			parent.reordering = false;
		}

		internal void UpdateCloseButton()
		{
			if (TabControlParent == null)
			{
				return;
			}

			if (_elementCloseButton != null)
			{
				if (TabControlParent.TabItemClose == C1TabItemCloseOptions.InEachTab && CanUserClose)
				{
					_elementCloseButton.Visibility = Visibility.Visible;
					return;
				}

				_elementCloseButton.Visibility = Visibility.Collapsed;
			}
		}

		internal void UpdateStackPanelPinButtonsVisibility()
		{
			if (TabControlParent == null)
			{
				return;
			}

			if (_elementStackPanelPinButtons != null)
			{
				if (CanUserPin)
				{
					_elementStackPanelPinButtons.Visibility = Visibility.Visible;
					return;
				}

				_elementStackPanelPinButtons.Visibility = Visibility.Collapsed;
			}
		}
		#endregion ** Selection Methods

		#region ** Drag Model

		private void InitializeModel()
		{
			var drag = new C1DragHelper(this, C1DragHelperMode.Reordering, null, false, true, false, false, false);
			drag.DragStarted += OnDragStarted;
			drag.DragDelta += OnDragDelta;
			drag.DragCompleted += OnDragCompleted;
		}

		#endregion ** Drag Model

		#region ** Template methods

		/// <summary>
		/// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>.
		///  In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// A reapplied template first detaches from the old parts so handlers and bindings are
			// not left on discarded elements.
			if (IsUIInitialized)
			{
				FinalizeUI();
			}

			base.OnApplyTemplate();
			IsUIInitialized = true;

#region Template Parts Wiring
			// Get a reference to each part and wire things up, if there is a destination.
			_elementCloseButton = GetTemplateChild("CloseButton") as C1Button;
			_elementHeaderPresenter = GetTemplateChild("HeaderPresenter") as ContentPresenter;
			_elementPinButton = GetTemplateChild("PinButton") as C1Button;
			_elementUnpinButton = GetTemplateChild("UnpinButton") as C1Button;
			_elementStackPanelPinButtons = GetTemplateChild("StackPanelPinButtons") as FrameworkElement;
#endregion Template Parts Wiring
			ChangeVisualStateCommon(false);
			ChangeVisualStatePinMode(false);
			InitializeUI();
		}

		/// <summary>
		/// Gets a value indicating whether this instance is disposed.
		/// </summary>
		public bool IsDisposed { get; private set; }

		/// <summary>
		/// Disposes the object.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (!IsDisposed)
			{
				if (disposing)
				{
#region Template Parts Cleanup
					// Template parts are released only when disposing from code; the finalizer
					// path touches no other objects.
					if (IsUIInitialized)
					{
						FinalizeUI();
						IsUIInitialized = false;
					}
					if (_elementCloseButton != null)
					{
						_elementCloseButton.Dispose();
					}
					if (_elementPinButton != null)
					{
						_elementPinButton.Dispose();
					}
					if (_elementUnpinButton != null)
					{
						_elementUnpinButton.Dispose();
					}
				  _elementCloseButton = null;
				  _elementHeaderPresenter = null;
				  _elementPinButton = null;
				  _elementUnpinButton = null;
				  _elementStackPanelPinButtons = null;
#endregion Template Parts Cleanup
				}

				IsDisposed = true;
			}
		}


		/// <summary>
		/// Initializes the control the first time it is used.
		/// </summary>
		private static void InitializeStatic()
		{
			// Arrow keys stay inside the tab and Tab cycles locally, keeping navigation within its
			// content.
			KeyboardNavigation.DirectionalNavigationProperty.OverrideMetadata(typeof(C1TabItem), new FrameworkPropertyMetadata(KeyboardNavigationMode.Contained));
			KeyboardNavigation.TabNavigationProperty.OverrideMetadata(typeof(C1TabItem), new FrameworkPropertyMetadata(KeyboardNavigationMode.Local));
		}

		private bool IsUIInitialized { get; set; }

		private void InitializeUI()
		{
			SetHeader();
			_rootElement = VisualTreeHelper.GetChildrenCount(this) > 0 ? VisualTreeHelper.GetChild(this, 0) as FrameworkElement : null;
			RootIsVisible = _rootIsVisible;

			if (_elementPinButton != null)
			{
				_elementPinButton.Click += delegate { ActualPinMode = PinMode.Pinned; };
			}
			if (_elementUnpinButton != null)
			{
				_elementUnpinButton.Click += delegate { ActualPinMode = PinMode.Unpinned; };
			}
			UpdateStackPanelPinButtonsVisibility();
			UpdateVisualState();

			UpdateCloseButton();

			if (_elementCloseButton != null)
			{
				_elementCloseButton.Click += (s, a) =>
					{
						var tab = TabControlParent;
						if (tab != null)
						{
							tab.OnTabItemClosing(tab.IndexFromTabItem(this));
							if (!DesignerProperties.GetIsInDesignMode(this))
							{
								tab.Focus();
							}
						}
					};
			}

			IsEnabledChanged += C1TabItem_IsEnabledChanged;
			IsVisibleChanged += C1TabItem_IsEnabledChanged;
		}

		private void FinalizeUI()
		{
			ResetHeader();
			// By OnApplyTemplate the first visual child is already the new template's root; it is
			// given the stored visibility here and taken up again in InitializeUI, so RootIsVisible
			// keeps working across template changes.
			_rootElement = VisualTreeHelper.GetChild(this, 0) as FrameworkElement;
			if (_rootElement != null)
			{
				_rootElement.Visibility = _rootIsVisible ? Visibility.Visible : Visibility.Collapsed;
			}

			IsEnabledChanged -= C1TabItem_IsEnabledChanged;
			IsVisibleChanged -= C1TabItem_IsEnabledChanged;
			var presenter = GetTemplateChild("C1TabItemPresenter") as C1TabItemPresenter;
			if (presenter != null)
			{
				presenter.ClearValue(C1TabItemPresenter.RotationAngleProperty);
				presenter.ClearValue(C1TabItemPresenter.TabStripPlacementProperty);
			}
		}

#endregion ** template methods

		#region ** IsFocused

		/// <summary>
		/// Indicate whether the item received focus or not.
		/// </summary>
		public new bool IsFocused { get; private set; }
		#endregion

#region ** Color States
		/// <summary>
		/// Change to the correct visual state for the control.
		/// </summary>
		/// <param name="useTransitions">true to use transitions when updating the visual state, false to snap directly to the new visual state.</param>
		protected void ChangeVisualStateCommon(bool useTransitions)
		{
			if (!IsEnabled)
				VisualStateManagerEx.GoToState(this, "Disabled", useTransitions);
			else if (IsFocused)
				VisualStateManagerEx.GoToState(this, "Focused", useTransitions);
			else if (IsMouseOver)
				VisualStateManagerEx.GoToState(this, "MouseOver", useTransitions);
			else
				VisualStateManagerEx.GoToState(this, "Normal", useTransitions);
		}
		/// <summary>
		/// Change to the correct visual state for the control.
		/// </summary>
		/// <param name="useTransitions">true to use transitions when updating the visual state, false to snap directly to the new visual state.</param>
		protected void ChangeVisualStatePinMode(bool useTransitions)
		{
			if (ActualPinMode == PinMode.Pinned)
				VisualStateManagerEx.GoToState(this, "Pinned", useTransitions);
			else
				VisualStateManagerEx.GoToState(this, "Unpinned", useTransitions);
		}
#endregion ** Color States
	}
}
