using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using SmartAssembly.Attributes;
using C1.Util.Licensing;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Windows.Automation.Peers;
using System.Windows.Threading;
using System.Linq.Expressions;
using System.Collections.ObjectModel;

namespace C1.WPF
{
	/// <summary>
	/// Represents a control that contains multiple items which share the same space on the screen.
	/// </summary>
	[LicenseProvider]
	[TemplatePart(Name = "TabPanel", Type = typeof(C1TabPanel))]
	[TemplatePart(Name = "CloseButton", Type = typeof(Button))]
	[TemplatePart(Name = "SelectedItemContent", Type = typeof(ContentPresenter))]
	[TemplatePart(Name = "PreviousButton", Type = typeof(ButtonBase))]
	[TemplatePart(Name = "NextButton", Type = typeof(ButtonBase))]
	[TemplatePart(Name = "Menu", Type = typeof(C1Menu))]
	[TemplatePart(Name = "TabStripDropDown", Type = typeof(C1DropDownButton))]
	#region Template visual states
	// Visual states follow a standard naming convention. To define visual states, use the TemplateVisualStateAttribute 
	// attribute, which is defined in the System.Windows namespace. 
	// The first parameter is the visual state name, and the second is the name of the group. 
	// Multiple states are defined by multiple attributes on the class.

	// Information about naming convention for Silverlight controls:
	// http://msdn.microsoft.com/en-us/library/cc903971(VS.95).aspx
	// http://msdn.microsoft.com/en-us/library/cc838148(VS.95).aspx	
	#region StateGroup: "TabStripPlacementStates" //used in the method 'UpdateVisualState'. 		
	// Name of the state put into display when TabStripPlacement is Left.
	[TemplateVisualState(Name = "LeftTabStripPlacement", GroupName = "TabStripPlacementStates")]
	// Name of the state put into display when TabStripPlacement is Top.
	[TemplateVisualState(Name = "TopTabStripPlacement", GroupName = "TabStripPlacementStates")]
	// Name of the state put into display when TabStripPlacement is Right.
	[TemplateVisualState(Name = "RightTabStripPlacement", GroupName = "TabStripPlacementStates")]
	// Name of the state put into display when TabStripPlacement is Bottom:
	[TemplateVisualState(Name = "BottomTabStripPlacement", GroupName = "TabStripPlacementStates")]
	#endregion
	#region StateGroup: "ShapeStates"
	/// <summary>
	/// Visual state to be displayed when the <see cref="C1TabControl.TabItemShape"/> is "Rectangle".
	/// </summary>
	[TemplateVisualState(Name = "Rectangle", GroupName = "ShapeStates")]
	/// <summary>
	/// Visual state to be displayed when the <see cref="C1TabControl.TabItemShape"/> is "Rounded".
	/// </summary>
	[TemplateVisualState(Name = "Rounded", GroupName = "ShapeStates")]
	/// <summary>
	/// Visual state to be displayed when the <see cref="C1TabControl.TabItemShape"/> is "Sloped".
	/// </summary>
	[TemplateVisualState(Name = "Sloped", GroupName = "ShapeStates")]
	/// <summary>
	/// Visual state to be displayed when the <see cref="C1TabControl.TabItemShape"/> is "Ribbon".
	/// </summary>
	[TemplateVisualState(Name = "Ribbon", GroupName = "ShapeStates")]	
	#endregion
	#region StateGroup: "CommonStates"
	/// <summary>
	/// MouseOver state to be set when IsMouseOver is set to true.
	/// </summary>
	[TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
	/// <summary>
	/// Disabled state to be set when IsEnabled is set to false.
	/// </summary>
	[TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
	/// <summary>
	/// Normal state to be set when there is no interaction against this item.
	/// </summary>
	[TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]	
	#endregion
	#endregion Template visual states
	[StyleTypedProperty(Property = "ItemContainerStyle", StyleTargetType = typeof(C1TabItem))]
	public partial class C1TabControl : System.Windows.Controls.ItemsControl
	{
		/// <summary>
		/// Identifies the <see cref="SelectedItem"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(C1TabControl), new PropertyMetadata(new PropertyChangedCallback(OnSelectedItemChanged)));

		// The peer is created once and cached, so every later request returns the same instance;
		// when the factory yields nothing, the base peer is used instead.
		private AutomationPeer _peer;
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			// Create corresponding AutomationPeer on first needed.
			if (_peer == null)
			{
				_peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1TabControl));
			}
			return _peer != null ? _peer : base.OnCreateAutomationPeer();
		}

		#region Control states

		// Maps TabItemShape onto the "ShapeStates" group. A value outside the four known shapes
		// leaves the current state unchanged.
		protected void ChangeVisualStateShape(bool useTransitions)
		{
			switch (TabItemShape)
			{
				case C1TabItemShape.Rectangle:
					VisualStateHelper.GoToState(this, "Rectangle", useTransitions);
					break;
				case C1TabItemShape.Rounded:
					VisualStateHelper.GoToState(this, "Rounded", useTransitions);
					break;
				case C1TabItemShape.Sloped:
					VisualStateHelper.GoToState(this, "Sloped", useTransitions);
					break;
				case C1TabItemShape.Ribbon:
					VisualStateHelper.GoToState(this, "Ribbon", useTransitions);
					break;
				default:
					//do nothing
					break;
			}			
		}

		/// <summary>
		/// Update the current visual state of the C1TabControl.
		/// </summary>
		/// <param name="useTransitions">
		/// True to use transitions when updating the visual state, false to
		/// snap directly to the new visual state.
		/// </param>
		protected void ChangeVisualStateCommon(bool useTransitions)
		{
			// Disabled takes precedence over both mouse-over and ForceMouseOver, so a disabled
			// control never shows the MouseOver state.
			if (IsEnabled)
			{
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
		#endregion 

		#region Visible items property
		/// <summary>
		/// Gets the C1TabItems whose rank fall into the visible range of 
		/// the TabPanel.
		/// </summary>
		private ReadOnlyCollection<object> _visibleItems = null;
		/// <summary>
		/// Occurs when the visible tab items changed.
		/// </summary>
		public event EventHandler VisibleItemsChanged;
		public ReadOnlyCollection<object> VisibleItems
		{
			get { return _visibleItems; }
		}

		// The panel is notified and the event raised only when the list really differs, so
		// repeated layout passes reporting the same items cause no extra work or events.
		internal void ChangeVisibleItems(List<object> visualItems)
		{
			if (!CompareList(_visibleItems, visualItems))
			{
				if (visualItems == null) _visibleItems = null;
				else _visibleItems  = visualItems.AsReadOnly();
				_elementTabPanel.OnVisibleItemsChanged();
				RaiseVisibleItemsChange();
				// Update the close buttons for all the items.
				UpdateCloseButtons();
			}
		}

		// Null and empty lists count as equal, so switching between them raises nothing. Items are
		// compared by reference and in order: the same items in a different order count as a
		// change.
		private bool CompareList(IList<object> list1, IList<object> list2)
		{
			bool isEqual = true;
			if ((list1 == null || list1.Count == 0) && (list2 == null || list2.Count == 0))
			{
				isEqual = true;
			}
			else if (list1 == null || list2 == null)
			{
				isEqual = false;
			}
			else if (list1.Count != list2.Count)
			{
				isEqual = false;
			}
			else
			{
				for (int i = 0; i < list1.Count; i++)
				{
					if (list1[i] != list2[i])
					{
						isEqual = false;
						break;
					}
				}
			}
			return isEqual;
		}

		/// <summary>
		/// Raises the <see cref="VisibleItemsChanged"/> event.
		/// </summary>
		private void RaiseVisibleItemsChange()
		{
			if (VisibleItemsChanged != null)
				VisibleItemsChanged(this, new EventArgs());
		}
		#endregion 

		#region Items handling
		// An item that is itself a C1TabItem is its own container; otherwise the generated
		// container is looked up, which is null while the container does not exist.
		internal C1TabItem TabItemFromItem(object item)
		{
			C1TabItem result = item as C1TabItem;
			if (result != null)
				return result;
			return (C1TabItem)ItemContainerGenerator.ContainerFromItem(item);
		}

		internal C1TabItem TabItemFromIndex(int index)
		{
			C1TabItem result = GetItemAtIndex(index) as C1TabItem;
			if (result != null)
				return result;
			return (C1TabItem)ItemContainerGenerator.ContainerFromIndex(index);
		}

		// Returns -1 for null. The item is first looked up directly in Items, which covers tabs
		// added as items; generated containers are found through the generator.
		internal int IndexFromTabItem(C1TabItem item)
		{
			if (item == null)
				return -1;
			int result = Items.IndexOf(item);
			if (result != -1)
				return result;
			return ItemContainerGenerator.IndexFromContainer(item);
		}

		private void OnTabItemShapeChanged(C1TabItemShape oldValue)
		{
		 
		}
		#endregion 

		#region Template parts
		/// <summary>
		/// A private internal bool field recording whether the TabControl is under the Loaded event.
		/// </summary>
		internal bool _isLoaded;

		/// <summary>
		/// Gets or sets a reference to the C1TabPanel element created in the control template.
		/// </summary>
		internal C1TabPanel _elementTabPanel;
		/// <summary>
		/// A const string of template part name of <see cref="P:_elementTabPanel"/>. 
		/// </summary>
		internal const string TabPanelElementName = "TabPanel";

		// The panel must act as items host before the generator can place containers in it, and
		// must know its owner before the overlap bindings are evaluated.
		private void InitializeTabPanelPart()
		{
			if (!_elementTabPanel.IsItemsHost)
				_elementTabPanel.IsItemsHost = true;
			_elementTabPanel.TabControl = this;
			_elementTabPanel.VisibleItemsChanged += UpdateTabPanelScrollButtons;
			_elementTabPanel.SetBinding(C1TabPanel.OverlapDirectionProperty, new Binding().From(this, x => x.TabStripOverlapDirection));
			_elementTabPanel.SetBinding(C1TabPanel.OverlapProperty, new Binding().From(this, x => x.TabStripOverlap));
		}

		private void InitializeSelectedItemContentPart()
		{
			UpdateSelectedContent();
		}

		/// <summary>
		/// Gets or sets a reference to the Button element created in the control template.
		/// </summary>
		internal Button _elementCloseButton;
		/// <summary>
		/// A const string of template part name of <see cref="P:_elementCloseButton"/>. 
		/// </summary>
		internal const string CloseButtonElementName = "CloseButton";

		private void InitializeCloseButtonPart()
		{
			_elementCloseButton.Click += OnSelectedTabClosed;
		}

		/// <summary>
		/// Gets or sets a reference to the ContentPresenter element created in the control template.
		/// </summary>
		internal ContentPresenter _elementSelectedItemContent;
		/// <summary>
		/// A string template part name of <see cref="P:_elementSelectedItemContent"/>.
		/// </summary>
		internal const string SelectedItemContentElementName = "SelectedItemContent";
	

		/// <summary>
		/// Gets or sets a reference to the ButtonBase element created in the control template.
		/// </summary>
		internal ButtonBase _elementPreviousButton;
		/// <summary>
		/// A const string of template part name of <see cref="P:_elementPreviousButton"/>. 
		/// </summary>
		internal const string PreviousButtonElementName = "PreviousButton";

		private void InitializePreviousButtonPart()
		{
			_elementPreviousButton.Click += OnPreviousClicked;
		}
		
		/// <summary>
		/// Gets or sets a reference to the ButtonBase element created in the control template.
		/// </summary>
		internal ButtonBase _elementNextButton;
		/// <summary>
		/// A const string of template part name of <see cref="P:_elementNextButton"/>. 
		/// </summary>
		internal const string NextButtonElementName = "NextButton";

		private void InitializeNextButtonPart()
		{
			_elementNextButton.Click += OnNextClicked;
		}

		/// <summary>
		/// Gets or sets a reference to the C1Menu element created in the control template.
		/// </summary>
		internal C1Menu _elementMenu;
		/// <summary>
		/// A const string of template part name of <see cref="P:_elementMenu"/>. 
		/// </summary>
		internal const string MenuElementName = "Menu";

		/// <summary>
		/// Gets or sets a reference to the C1DropDownButton element created in the control template.
		/// </summary>
		internal C1DropDownButton _elementTabStripDropDown;
		/// <summary>
		/// A const string of template part name of <see cref="P:_elementTabStripDropDown"/>. 
		/// </summary>
		internal const string TabStripDropDownElementName = "TabStripDropDown";

		private void InitializeMenuPart()
		{
			_elementMenu.ItemClick += OnMenuItemClicked;
			UpdateMenuItems();
		}

		private void OnTabStripMenuVisibilityChanged(Visibility old)
		{
			UpdateMenuItems();
		}

		/// <summary>
		/// Update the menu items of the "Menu" element in the template so that each of them displays their disambiguated
		/// headers.
		/// </summary>
		internal void UpdateMenuItems()
		{
			// Menu element in the template is specified in the XAML as ItemsSource="{TemplateBinding HiddenItems}".
			// But since it is a common way to remove items to make room and then add after making room, there may be cases
			// where the update of the Items collection and the HiddenItems make the PropertyChanged handler triggered after
			// the first action removing items only, which leaves a big gap after the empty hidden items so that the tabs
			// cannot scroll to the end. So we are not going to make the items source template bound anymore; instead every
			// time we make HiddenItems changed, we do the same changes to the Items collection in the Menu element.
			if (_elementMenu == null)
				return;
			_elementMenu.Items.Clear();
			if (TabStripMenuVisibility == Visibility.Collapsed)
				return;

			// One menu entry is built per ranked item, in rank order, so the menu index of an
			// entry equals its rank; OnMenuItemClicked relies on this mapping to turn a click back
			// into an item index.
			for (int r = 0; r < Ranking.RankedCount; r++)
			{
				int index = Ranking.IndexFromRank(r);
				C1MenuItem menuItem = new C1MenuItem();
				menuItem.FontWeight = (index == SelectedIndex) ? FontWeights.Bold : FontWeights.Normal;
				ContentPresenter cp = new ContentPresenter();
				menuItem.Header = cp;
				_elementMenu.Items.Add(menuItem);
				// Without a container, the raw data item is shown through ItemTemplate; with one,
				// the entry follows the tab header so that it stays in step with later header
				// changes.
				C1TabItem tabItem = TabItemFromIndex(index);
				if (tabItem == null)
				{
					cp.Content = Items[index];
					cp.SetBinding(ContentPresenter.ContentTemplateProperty, new Binding().From(this, x => x.ItemTemplate));
				}
				else
				{
					// t49591, Here we assume that the tab panel receives an updated hidden item list and removes one of 
					// the tabs and makes it hidden, and then C1TabControl.SelectedIndex gets updated to that new index,
					// temporarily tab panel doesn't know there is a hidden tab now, but C1TabControl has already known 
					// it and starts changing the selected visual state, the proper thing to do is therefore to show the 
					// items whose Visibility is not changed yet.
					menuItem.Visibility = tabItem.IsReallySelectable.ToVisibility();
					// A TextBlock header is a visual element, and one element can have only one
					// visual parent, so its Text is bound instead of reusing the element in the
					// menu.
					if (tabItem.Header is TextBlock)
					{
						TextBlock tbPrev = (tabItem.Header as TextBlock);
						cp.SetBinding(ContentPresenter.ContentProperty, new Binding().From(tbPrev, x => x.Text));
					}
					else
					{
						cp.SetBinding(ContentPresenter.ContentProperty, new Binding().From(tabItem, x => x.Header));
						cp.SetBinding(ContentPresenter.ContentTemplateProperty, new Binding().From(tabItem, x => x.HeaderTemplate));
					}
				}
			}
		}
		#endregion Template parts

		#region Template
		/// <summary>
		/// Initializes a new instance of the <see cref="C1TabControl"/> class.
		/// </summary>
		public C1TabControl()
		{
			// Template parts may already exist before Loaded, so the shape and common states are
			// applied again here without transitions.
			Loaded += (s, a) =>
			{
				ChangeVisualStateShape(false);
				ChangeVisualStateCommon(false);
			};
			IsEnabledChanged += (s, a) =>
			{
				ChangeVisualStateCommon(true);
			};
			SetCustomDefaultValues();
		}

		// Makes WPF look up the default style keyed by C1TabControl rather than the one for
		// ItemsControl.
		static C1TabControl()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TabControl), new FrameworkPropertyMetadata(typeof(C1TabControl)));
		}

		/// <summary>
		/// Detaches the handlers from the template parts of the previous template.
		/// </summary>
		private void OnBeforeApplyTemplate()
		{
			// Undoes every hookup made by the Initialize*Part methods, so a re-applied template
			// does not leave handlers on old parts, and the old panel no longer hosts items before
			// the new one takes over.
			if (_elementTabStripDropDown != null)
			{
				_elementTabStripDropDown.KeyDown -= _elementTabStripDropDown_KeyDown;
			}
			if (_elementMenu != null)
			{
				_elementMenu.ItemClick -= OnMenuItemClicked;
				_elementMenu.Items.Clear();
			}
			if (_elementCloseButton != null)
			{
				_elementCloseButton.Click -= OnSelectedTabClosed;
			}
			if (_elementNextButton != null)
			{
				_elementNextButton.Click -= OnNextClicked;
			}
			if (_elementPreviousButton != null)
			{
				_elementPreviousButton.Click -= OnPreviousClicked;
			}
			if (_elementTabPanel != null)
			{
				_elementTabPanel.IsItemsHost = false;
				_elementTabPanel.Children.Clear();
				_elementTabPanel.VisibleItemsChanged -= UpdateTabPanelScrollButtons;
			}
			if (_elementSelectedItemContent != null)
			{
				_elementSelectedItemContent.Content = null;
			}
		}

		/// <summary>
		/// Builds the visual tree for the <see cref="C1TabControl"/> when a new template is applied.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// Old parts must be detached before the new ones are fetched, because the fields are
			// overwritten below.
			OnBeforeApplyTemplate();
			string errors = string.Empty;
			base.OnApplyTemplate();
			// Set before the parts are fetched so that code triggered during initialization treats
			// the control as loaded; it is cleared again when a required part is missing.
			_isLoaded = true;

			_elementTabPanel = GetTemplateChild<C1TabPanel>(TabPanelElementName, true, ref errors);
			if (_elementTabPanel != null)
				InitializeTabPanelPart();
			_elementCloseButton = GetTemplateChild<Button>(CloseButtonElementName, true, ref errors);
			if (_elementCloseButton != null)
				InitializeCloseButtonPart();
			_elementSelectedItemContent = GetTemplateChild<ContentPresenter>(SelectedItemContentElementName, true, ref errors);
			if (_elementSelectedItemContent != null)
				InitializeSelectedItemContentPart();
			_elementPreviousButton = GetTemplateChild<ButtonBase>(PreviousButtonElementName, true, ref errors);
			if (_elementPreviousButton != null)
				InitializePreviousButtonPart();
			_elementNextButton = GetTemplateChild<ButtonBase>(NextButtonElementName, true, ref errors);
			if (_elementNextButton != null)
				InitializeNextButtonPart();
			_elementMenu = GetTemplateChild<C1Menu>(MenuElementName, false, ref errors);
			if (_elementMenu != null)
				InitializeMenuPart();
			_elementTabStripDropDown = GetTemplateChild<C1DropDownButton>(TabStripDropDownElementName, false, ref errors);
			if (_elementTabStripDropDown != null)
				InitializeTabStripDropDownPart();

			// A template with missing or wrong parts throws at run time but is tolerated in the
			// designer. A null Template only resets _isLoaded and does not throw.
			if (!string.IsNullOrEmpty(errors))
			{
				_isLoaded = false;
				if (Template == null)
					return;
				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1TabControl.\nDetails: {0}", errors));
				}
			}
			else
			{
				ChangeVisualStateShape(false);
				ChangeVisualStateCommon(false);
				OnAfterApplyTemplate();
			}
		}

		// Each missing required part, or each part of the wrong type, appends to errors instead of
		// throwing, so all problems are reported together.
		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			DependencyObject child = base.GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return child as T;
		}

		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			object resource = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
			return resource as T;
		}

		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			if (e.Property == UIElement.IsMouseOverProperty)
				OnIsMouseOverPropertyChanged(this, e);
		}
		#endregion

		#region Tab panel handling
		private void InsertIntoTabPanel(int index)
		{
		}

		private void RemoveFromTabPanel(int index)
		{
		}

		private void ClearTabPanel()
		{
		}
		#endregion 

		#region ItemsControl handling
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is C1TabItem;
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new C1TabItem { TabControlParent = this };
		}

		// Header template precedence, lowest to highest: the item's own HeaderTemplate, the
		// control's ItemTemplateSelector, then ItemTemplate. When the item is its own container,
		// its HeaderTemplateSelector and then its HeaderTemplate win over both.
		private DataTemplate GetItemHeaderDataTemplate(C1TabItem tabItem, object item)
		{
			object objectToBeUsedForSelectorEvaluation = tabItem == item ? tabItem.Header : item;
			DataTemplate dataTemplate = tabItem.HeaderTemplate;
			if (ItemTemplateSelector != null)
				dataTemplate = ItemTemplateSelector.SelectTemplate(objectToBeUsedForSelectorEvaluation, tabItem);
			if (ItemTemplate != null)
				dataTemplate = ItemTemplate;
			if (tabItem == item)
			{
				if (tabItem.HeaderTemplateSelector != null)
					dataTemplate = tabItem.HeaderTemplateSelector.SelectTemplate(objectToBeUsedForSelectorEvaluation, tabItem);
				if (tabItem.HeaderTemplate != null)
					dataTemplate = tabItem.HeaderTemplate;
			}
			return dataTemplate;
		}

		// Same precedence as for headers, using the content template properties: the control-level
		// selector, then ContentTemplate, then the tab's own selector and template when the item
		// is its own container.
		private DataTemplate GetItemContentDataTemplate(C1TabItem tabItem, object item)
		{
			object objectToBeUsedForSelectorEvaluation = tabItem == item ? tabItem.Content : item;
			DataTemplate dataTemplate = tabItem.ContentTemplate;
			if (ContentTemplateSelector != null)
				dataTemplate = ContentTemplateSelector.SelectTemplate(objectToBeUsedForSelectorEvaluation, tabItem);
			if (ContentTemplate != null)
				dataTemplate = ContentTemplate;
			if (tabItem == item)
			{
				if (tabItem.ContentTemplateSelector != null)
					dataTemplate = tabItem.ContentTemplateSelector.SelectTemplate(objectToBeUsedForSelectorEvaluation, tabItem);
				if (tabItem.ContentTemplate != null)
					dataTemplate = tabItem.ContentTemplate;
			}
			return dataTemplate;
		}

		// Order matters here. The style is applied before base preparation; a Content binding is
		// saved first and re-applied after the base call, so preparing the container does not
		// leave it without its binding.
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			C1TabItem tabItem = (C1TabItem)element;
			// Apply default style from C1TabControl
			SetItemStyle(tabItem);

			//Temporary store the binding applied on tabItem to restore it later
			//so that the 'content' part of the binding system can be rebuilt
			BindingBase itemBinding = null;
			if (tabItem.ReadLocalValue(ContentControl.ContentProperty) is BindingExpressionBase)
			{
				itemBinding = ((BindingExpressionBase)tabItem.ReadLocalValue(ContentControl.ContentProperty)).ParentBindingBase;
			}

			base.PrepareContainerForItemOverride(element, item);

			//Re-apply the saved binding
			if (itemBinding != null)
			{
				tabItem.SetBinding(ContentControl.ContentProperty, itemBinding);
				itemBinding = null;
			}

			int index = IndexFromTabItem(tabItem);
			tabItem.TabControlParent = this;
			BindInheritedProperties(tabItem);
			tabItem.UpdateVisualState();
			tabItem.UpdateCloseButton();
			// For a data item, the item becomes the header only when no header was set, so a
			// header from ItemContainerStyle or markup is kept.
			if (item != tabItem)
			{
				if (tabItem.Header == null)
				{
					tabItem.Header = item;
				}
			}
			tabItem.HeaderTemplate = GetItemHeaderDataTemplate(tabItem, item);
			tabItem.ContentTemplate = GetItemContentDataTemplate(tabItem, item);

			UpdateSelectedContent();
			// SelectedItem check if it is being invoked within UpdateSelection method.
			// SelectedIndex check if it is being invoked when new items added to a tab control
			// with calling SelectedItem property before any items added to collection.
			// i.e () :- C1TabControl.Items.Add(tabItem); C1TabControl.SelectedItem = tabItem;
			if (SelectedIndex == -1)
			{
				tabItem.IsSelected = index == SelectedIndex;

			}
			else
			{
				tabItem.IsSelected = index == Items.CurrentPosition;
			}

			// Update Menu items for newly added items
			if (_elementMenu != null)
			{
				int rank = Ranking.RankFromIndex(index);
				if (rank != -1 && rank < _elementMenu.Items.Count)
					(_elementMenu.Items[rank] as C1MenuItem).FontWeight = (index == SelectedIndex) ? FontWeights.Bold : FontWeights.Normal;
			}

			// When TabControl reorders, capture the mouse on the item
			if (index == IndexToRecapture)
			{
				ReleaseMouseCapture();
				if (UIElementEx.TryCaptureMouse(tabItem))
				{
					tabItem.MouseMove += new MouseEventHandler(tabItem.C1TabItem_MouseMove);
					tabItem.LostMouseCapture += new MouseEventHandler(tabItem.C1TabItem_LostMouseCapture);
					tabItem.MouseLeftButtonUp += new MouseButtonEventHandler(tabItem.C1TabItem_MouseLeftButtonUp);
				}
			}
			// The recapture request applies to a single container preparation only.
			IndexToRecapture = -1;
		}

		protected override void ClearContainerForItemOverride(DependencyObject element, object item)
		{
			base.ClearContainerForItemOverride(element, item);
			C1TabItem tabItem = (C1TabItem)element;
			tabItem.TabControlParent = null;
		}
		#endregion 

		#region Selected Item
		/// <summary>
		/// Indicates whether the items are being reordered; no selection change is raised meanwhile.
		/// </summary>
		internal bool reordering;

		/// <summary>
		/// Indicates whether only the pinned state of an item is changing.
		/// </summary>
		internal bool IsPinnedChanging = false;

		/// <summary>
		/// Index of the item which should capture the mouse once its container is prepared.
		/// </summary>
		internal int IndexToRecapture = -1;

		private object tempItem = null;
		private int _desiredIndex = -1;

		/// <summary>
		/// Gets or sets the currently selected item.
		/// This is a dependency property.
		/// </summary>
		/// <returns>The currently selected item. The default is null.</returns>
		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}

		// Reverts to the old value when the new item is not in Items or cannot be selected. The
		// nested SelectedItem assignment re-enters this callback, so only valid values reach the
		// synchronization branch.
		private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TabControl owner = (C1TabControl)d;
			if (e.NewValue != null)
			{
				// only move current to the selected item if it is not null, preventing the exception caused by it
				if (owner.SourceList() != null)
				{
					owner.Items.MoveCurrentTo(e.NewValue);
				}
			}

			// Compute new SelectedIndex.
			C1TabItem tabItem;
			// tempItem is left by OnSelectedIndexChanged when a stale duplicate container exists.
			// It is consumed once so that the index comes from the correct container.
			if (owner.tempItem != null)
			{
				tabItem = owner.tempItem as C1TabItem;
				owner.tempItem = null;
			}
			else
			{
				tabItem = owner.TabItemFromItem(e.NewValue); //for M4H
			}

			int newIndex = e.NewValue == null ? -1 : 
				tabItem == null ? owner.Items.IndexOf(e.NewValue) : owner.IndexFromTabItem(tabItem);
            // TFS #45453 do not select tab if it is not selectable
			if (e.NewValue != null && (newIndex == -1 || (tabItem != null && !tabItem.IsReallySelectable)))
			{
				// If the SelectedItem was explicitly set to something that is
				// not in the items list, don't change the value.
				owner.SelectedItem = e.OldValue;
			}
			else
			{
				// Synchronize SelectedIndex.
				owner.SelectedIndex = newIndex;

				// Update SelectedContent.
				owner.UpdateSelectedContent();

				// Update individual item's IsSelected property.
				owner.UpdateIsSelected();

				// If this is just a pinned prop updating, don't raise the event
                if (!owner.IsPinnedChanging) owner.OnSelectionChanged(e.OldValue);

				// Adjust the arrange position for tabitems.
				if (owner._elementTabPanel != null)
				{
					owner._elementTabPanel.InvalidateArrange();
				}
			}
		}

		/// <summary>
		/// Identifies the <see cref="SelectedIndex"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register("SelectedIndex", typeof(int), typeof(C1TabControl), new PropertyMetadata(-1, new PropertyChangedCallback(OnSelectedIndexChanged)));

		/// <summary>
		/// Gets or sets the index of the currently selected item. The selected
		/// item is null if the selected index is equal to -1.
		/// This is a dependency property.
		/// </summary>
		public int SelectedIndex
		{
			get { return (int)GetValue(SelectedIndexProperty); }
			set { SetValue(SelectedIndexProperty, value); }
		}

		public event SelectionChangedEventHandler SelectionChanged;

		// SelectedIndex callback. Negative values are coerced to -1. An out-of-range index, or any
		// index while nothing is ranked, is remembered in _desiredIndex and the selection cleared,
		// so that OnItemsChanged can apply it once items arrive.
		private static void OnSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TabControl owner = (C1TabControl)d;

			int oldIndex = (int)e.OldValue;
			owner.TabItemContentLostFocus(oldIndex);

			// Update SelectedRank
			owner.SelectedRank = owner.Ranking.RankFromIndex(owner.SelectedIndex);

			// Coerce SelectedIndex.
			if (owner.SelectedIndex == -1)
			{
				// No selection.
				owner.SelectedItem = null;
				owner._desiredIndex = -1;
			}
			else if (owner.SelectedIndex < -1)
			{
				// Coerce the value of SelectedIndex to the minimum value of the selectable
				// range, and try again.
				owner.SelectedIndex = -1;
			}
			else if (owner.SelectedIndex >= owner.Items.Count
				||(owner.Ranking.RankedCount == 0 && owner.SelectedIndex >= owner.Ranking.RankedCount))
			{
				int desiredIndex = owner.SelectedIndex;
				// If the SelectedIndex was explicitly set to a value that is
				// either out of range or currently disabled or not visible, don't
				// change the value, but remember the desired index.
				owner.SelectedIndex = -1;
				// A pending desired index must not already exist, because this overwrites it.
				System.Diagnostics.Debug.Assert(owner._desiredIndex == -1);
				owner._desiredIndex = desiredIndex;
			}
			else
			{
				// If the C1TabItem is updated by moving an existant C1TabItem to a new
				// place, an old, invalid copy of the C1TabItem may linger for a while.
				// By the time the old copy is removed, the data item may be moved to
				// a valid index. The index will appear as still selected. This code
				// ensures the newly created old tab item does not change the selection
				// before it is removed.
				if (owner.IndexFromTabItem(owner.TabItemFromItem(owner.Items[owner.SelectedIndex])) != owner.SelectedIndex)
				{
					owner.tempItem = owner.TabItemFromIndex(owner.SelectedIndex);
				}

				// Find the SelectedItem.
				owner.SelectedItem = owner.Items[owner.SelectedIndex];
				owner._desiredIndex = -1;
			}

			// if the item is not visible or selectable, revert to old value.
			// TFS #35631, only do this when it is not visible/selectable.
			C1TabItem tabItem = owner.TabItemFromItem(owner.SelectedItem);
			if (tabItem == null || tabItem.IsReallySelectable)
			{
				owner.ScrollIntoView(owner.SelectedItem);
			}
			else
			{
				owner.SelectedIndex = oldIndex;
			}
		}

		// When focus lies inside the tab that is losing selection, focus moves to its header, so
		// focus does not remain in content that is about to be hidden.
		private void TabItemContentLostFocus(int index)
		{
			if (!PlatformIndependent.IsInDesignMode(this) && index > -1 && index < Items.Count)
			{
				C1TabItem tabItem = TabItemFromIndex(index);
				DependencyObject focusedElement = FocusManager.GetFocusedElement(this) as DependencyObject; //for M4H
				while (focusedElement != null)
				{
					if (tabItem != null && (!(focusedElement != tabItem.Content && focusedElement != tabItem) || focusedElement == this))
					{
						tabItem.Focus();
					}					
					focusedElement = focusedElement.GetVisualOrLogicalParent();
				}
			}
		}

		/// <summary>
		/// If an item is not currently selectable or visible, scroll non-visible items into view.
		/// </summary>
		/// <param name="item"></param>
		public void ScrollIntoView(object item)
		{
			if (_elementTabPanel == null)
				return;

			int index = Items.IndexOf(item);
			if (index == -1)
				return;
			int rank = this.Ranking.RankFromIndex(index);

			// Items are not visible only if they fall outside the visible range of tab panel.
			if (rank < _elementTabPanel.StartRank || (!(_elementTabPanel.StartRank + _elementTabPanel.VisibleItemsCount > rank)))
			{
				_elementTabPanel.StartRank = rank;
			}
		}

		#region SelectionChanged
		// No event is raised during a reorder, because selection then only moves along with the
		// item. The removed and added arrays hold at most one item each.
		internal void OnSelectionChanged(object oldItem)
		{
			if (SelectionChanged != null && !reordering)
			{
				var removed = oldItem == null ? new object[0] : new object[] { oldItem };
				var added = SelectedItem == null ? new object[0] : new object[] { SelectedItem };
				var e = new SelectionChangedEventArgs(
				   Selector.SelectionChangedEvent, removed, added);
				SelectionChanged(this, e);
			}
		}
		#endregion 

		// Update the IsSelected property of each C1TabItem to reflect the
		// currently selected C1TabItem.
		private void UpdateIsSelected()
		{
			for (int index = 0; index < Items.Count; index++)
			{
				//Get the associated container,
				//support both virtualized and non-virtualized panel
				C1TabItem tabItem = TabItemFromIndex(index);
				if (tabItem == null) continue;
				tabItem.IsSelected = (index == SelectedIndex);
				// Update MenuItem Bold displays
				if (_elementMenu != null)
				{
					int rank = this.Ranking.RankFromIndex(index);
					if (rank != -1 && rank < _elementMenu.Items.Count)
						(_elementMenu.Items[rank] as C1MenuItem).FontWeight = (index == SelectedIndex) ? FontWeights.Bold : FontWeights.Normal;
				}
			}
		}

		/// <summary>
		/// Gets the content of the selected item. This is a dependency property..
		/// </summary>
		public object SelectedContent
		{
			get { return GetValue(SelectedContentProperty); }
			internal set { SetValue(SelectedContentProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="SelectedContent"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedContentProperty = DependencyProperty.Register("SelectedContent", typeof(object), typeof(C1TabControl), null);

		/// <summary>
		/// Gets the item defined or load at the specific position. 
		/// If the C1TabItem is not defined or load for the specific position and data of the items is defined then 
		/// get item from the data, else return null.
		/// </summary>
		/// <param name="index">The position for which item is to be searched.</param>
		/// <returns>Item defined or load the specific position.</returns>
		private object GetItemAtIndex(int index)
		{
			if (index < 0 || !(index < Items.Count))
			{
				return null;
			}
			return Items[index];
		}

		/// <summary>
		/// Updates the Content and ContentTemplate properties of the selected
		/// item.
		/// </summary>
		internal void UpdateSelectedContent()
		{
			object content = null;
			DataTemplate contentTemplate = null;

			if (SelectedIndex == -1)
			{
				// No selection - use default template and no content
				content = null;
				contentTemplate = null;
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
                    contentTemplate = tabItem.ContentTemplate;
                }
			}

			SelectedContent = content;
			if (_elementSelectedItemContent != null)
			{ HandleUnselectdContentMode(content, contentTemplate); }
		}

		// Keeps one ItemPresenter per visited item inside a ContentGrid. The selected presenter is
		// shown and the others are collapsed. Presenters whose item left Items are dropped. A
		// presenter whose mode resolves to OutsideVisualTree (Default falls back to the
		// control-wide mode, whose own Default counts as OutsideVisualTree) is removed, so its
		// content leaves the visual tree. Only the last such presenter found in one pass is
		// removed.
		private void HandleUnselectdContentMode(object content,  DataTemplate template)
		{
			ContentGrid grid = _elementSelectedItemContent.Content as ContentGrid;
			if (grid == null)
			{
				grid = new ContentGrid();
				_elementSelectedItemContent.Content = grid;
			}

			// And finally have to apply the content to the ContentPresenter used to render the items
			// This handles the case where someone supplies a DataTemplate for our UnselectedContentMode = OutsideVisualTree
			bool hasItemPresenter = false;
			ItemPresenter removedPresenter = null;
			for (int i = 0; i < grid.Children.Count; i++ )
			{
				ItemPresenter itemPresenter = (ItemPresenter)grid.Children[i];
				if (!Items.Contains(itemPresenter.Item))
				{
					itemPresenter.Item = null;
					itemPresenter.ContentTemplate = null;
					itemPresenter.Content = null;
					grid.Children.RemoveAt(i);
					// Steps back after RemoveAt so that the element shifted into slot i is not
					// skipped.
					i--;
					continue;
				}
				if (itemPresenter.Item == SelectedItem)
				{
					hasItemPresenter = true;
					itemPresenter.Visibility = Visibility.Visible;
					itemPresenter.Content = content;
					itemPresenter.ContentTemplate = template;
				}
				else
				{
					// This maintains the default behavior of TabControl where we always use the data item but don't allow
					// a ContentPresenter to fall outside of the Visual Tree
					C1TabItem tabItem = itemPresenter.Item as C1TabItem;
					if (tabItem != null)
					{
						if (tabItem.UnselectedContentMode == UnselectedContentMode.OutsideVisualTree || (tabItem.UnselectedContentMode == UnselectedContentMode.Default &&
							(UnselectedContentMode == UnselectedContentMode.OutsideVisualTree || UnselectedContentMode == UnselectedContentMode.Default)))
							removedPresenter = itemPresenter;
					}
					itemPresenter.Visibility = Visibility.Collapsed;
				}
			}

			if (removedPresenter != null)
			{ grid.Children.Remove(removedPresenter); }

			if (!hasItemPresenter && SelectedItem != null)
			{
				ItemPresenter newItemPresenter = new ItemPresenter();
				newItemPresenter.Item = SelectedItem;
				newItemPresenter.Content = content;
				newItemPresenter.ContentTemplate = template;
				grid.Children.Add(newItemPresenter);
			}
		}


		private class ItemPresenter : ContentPresenter
		{
			public object Item;
		}

		private class ContentGrid : Grid
		{

		}
		#endregion 

		#region Items
		public event EventHandler<NotifyCollectionChangedEventArgs> ItemsChanged;

		private int _updating = 0;

		// Calls nest. Each BeginUpdate needs a matching EndUpdate, and one Reset is raised when
		// the count returns to zero. Extra EndUpdate calls are clamped at zero and raise a Reset
		// each time.
		public void BeginUpdate()
		{
			_updating++;
		}

		public void EndUpdate()
		{
			_updating--;
			if (_updating <= 0)
			{
				_updating = 0;
				OnItemsChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			}
		}

		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
		{
			base.OnItemsChanged(e);
			// The base class still processes each change while updating; only this control's
			// bookkeeping is deferred to the Reset raised by EndUpdate.
			if (_updating > 0)
				return;
			EventHandler<NotifyCollectionChangedEventArgs> handler = ItemsChanged;
			if (handler != null)
			{
				handler(this, e);
			}
			UpdateCloseButtons();

			int indexOfNewSelectedTabItem = -1;
			IList affectedList = null;
			// Ranking must follow every structural change before any rank lookups below. Replace
			// leaves ranks unchanged.
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Reset:
					Ranking.OnReset(Items.Count);
					ClearTabPanel();
					affectedList = Items;
					break;
				case NotifyCollectionChangedAction.Add:
					Ranking.OnAdded(e.NewStartingIndex, e.NewItems.Count, Items.Count);
					affectedList = e.NewItems;
					break;
				case NotifyCollectionChangedAction.Remove:
                    if (_elementTabPanel != null) _elementTabPanel.SyncMeasureStartRank();
					Ranking.OnRemoved(e.OldStartingIndex, e.OldItems.Count);
					for (int index = 0; index < e.OldItems.Count; index++)
					{
						RemoveFromTabPanel(e.OldStartingIndex + index);
					}
					break;
				case NotifyCollectionChangedAction.Replace:
					break;
				default:
					break;
			} // end of switch

			// Selection precedence after items are added or reset: the first new tab already
			// marked IsSelected, then the index of SelectedItem when SelectedItem and
			// SelectedIndex disagree, then a pending _desiredIndex within range. Failing these, an
			// existing IsSelected tab is kept; otherwise SelectedItem's index or 0 is used.
			if (affectedList != null)
			{
				bool foundAnIncumbent = false;
				foreach (object item in affectedList)
				{
					C1TabItem tabItem = TabItemFromItem(item);
					int index = Items.IndexOf(item);
					InsertIntoTabPanel(index);
					// Preserved C1TabItem.IsSelected by resetting SelectedIndex.
					if (foundAnIncumbent)
						continue;
					else if (tabItem != null && tabItem.IsSelected)
					{
						indexOfNewSelectedTabItem = index;
						foundAnIncumbent = true;
					}
					else if (SelectedItem != GetItemAtIndex(SelectedIndex))
					{
						// not preserving. SelectedItem and SelectedIndex should be in agreement
						indexOfNewSelectedTabItem = Items.IndexOf(SelectedItem);
					}
					else if (_desiredIndex < Items.Count && _desiredIndex >= 0)
					{
						// Populate Items before binding to SelectedIndex
						indexOfNewSelectedTabItem = _desiredIndex;
						_desiredIndex = -1;
					}
				}

				// if no C1TabItem has IsSelected true explicitly, search for it from newly Items
				bool isSelectedPreserved = false;
				if (indexOfNewSelectedTabItem == -1)
				{
					foreach (object item in Items)
					{
						C1TabItem tabItem = TabItemFromItem(item);
						if (tabItem != null && tabItem.IsSelected)
						{
							isSelectedPreserved = true;
							break;
						}
					}
				}

				if (!isSelectedPreserved)
				{
					if (indexOfNewSelectedTabItem == -1)
					{
						indexOfNewSelectedTabItem = Items.IndexOf(SelectedItem);
					}
					if (indexOfNewSelectedTabItem == -1)
					{
						indexOfNewSelectedTabItem = 0;
					}
					// Setting SelectedItem and SelectedIndex can clear _desiredIndex through their
					// callbacks, so it is saved and restored here.
					int restoredDesiredIndex = _desiredIndex;

					SelectedItem = GetItemAtIndex(indexOfNewSelectedTabItem);
					SelectedIndex = indexOfNewSelectedTabItem;
					// Remember desired index. Coercion via binding SelectedIndex may clear _desiredIndex
					// when GetItemAtIndex(SelectedIndex) trims SelectedIndex due to SelectedItem != SelectedIndex
					_desiredIndex = restoredDesiredIndex;
				}
			}

			UpdatePinnedItemsCount();
			UpdateSelection();
			SelectedRank = this.Ranking.RankFromIndex(SelectedIndex);
			// Any changes should trigger recalculation of _elementTabPanel.Children
			UpdateShowTabs();
			UpdateMenuItems();
			UpdateTabPanelScrollButtons(null, EventArgs.Empty);
			IndexToRecapture = -1;
		}
		#endregion 

		#region ShowTabs
		internal bool ShowTabs
		{
			get { return (bool)GetValue(ShowTabsProperty); }
			set { SetValue(ShowTabsProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ShowTabs"/> dependency property.
		/// </summary>
		internal static readonly DependencyProperty ShowTabsProperty = DependencyProperty.Register("ShowTabs", typeof(bool), typeof(C1TabControl), new PropertyMetadata(true));

		private void OnShowSingleTabChanged(bool oldValue)
		{
			UpdateShowTabs();
		}

		// Tabs are hidden only for a single item (or none) when ShowSingleTab is false. Before
		// Loaded nothing changes; the Loaded handler recomputes it.
		private void UpdateShowTabs()
		{
            if (IsLoaded)
            {
                ShowTabs = ShowSingleTab || Items.Count > 1;
            }
		}
		#endregion

		// The control's ItemContainerStyle is applied only to tabs without a local style, or to
		// tabs whose style came from here earlier, so a style set by the user is never replaced.
		internal void SetItemStyle(C1TabItem tabItem)
		{
			// Apply default style from C1TabControl if 
			// 1) The item has never had a style set OR
			// 2) The item has one of our styles applied
			if (tabItem.ReadLocalValue(FrameworkElement.StyleProperty) == DependencyProperty.UnsetValue ||
				tabItem.IsStyleSetByTabControl)
			{
				if (tabItem.Style != ItemContainerStyle)
				{
					if (ItemContainerStyle == null)
					{
						tabItem.ClearValue(FrameworkElement.StyleProperty);
					}
					else
					{
						tabItem.Style = ItemContainerStyle;
					}
				}
				tabItem.IsStyleSetByTabControl = true;
			}
		}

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

		#region Selection
		/// <summary>
		/// Gets the rank of the item as judged from the visual appearance order, which is
		/// the same rank in _elementTabPanel.
		/// </summary>
		internal Ranking Ranking = new Ranking(); 
		private int SelectedRank = -1;

		/// <summary>
		/// Number of the ranked items which are pinned.
		/// </summary>
		internal int PinnedItemsCount = 0;

		// Reorders ranks without touching Items, then recomputes SelectedRank because the selected
		// item's rank may have moved.
		internal void VirtualMove(int oldIndex, int newIndex)
		{
			// Update the rank first.
			Ranking.VirtualMove(oldIndex, newIndex);
			SelectedRank = Ranking.RankFromIndex(SelectedIndex);
		}

		// Removes an item from the ranking only (a close with no writable source). Items keeps it
		// but it no longer shows. Selection and the pinned count are then recomputed.
		internal void VirtualRemove(int index)
		{
			Ranking.VirtualRemove(index);

			int rank = Ranking.RankFromIndex(SelectedIndex);
			if (rank != -1)
			{
				SelectedRank = rank;
			}

			UpdateSelection();
			// removing of tabitem may also cause some pinned tabitem to unpinned.
			// so we need to update the pinned items count in this case also.
			UpdatePinnedItemsCount();

			// After the logical changes, visual changes to the TabPanel children are necessary which
			// is indicated by the following method.
			if (_elementTabPanel != null)
				_elementTabPanel.SyncMeasureStartRank();
		}

		// Selection fallback order: keep the current item if it is ranked and selectable;
		// otherwise search forward from SelectedRank, then backward; otherwise select nothing.
		// _desiredIndex is restored on every exit path, because the SelectedIndex setter may clear
		// it.
		internal void UpdateSelection()
		{
			// Temporarily preserve the _desiredIndex for future use.
			int preservedDesiredIndex = _desiredIndex;

			try
			{
				// Update SelectedIndex. First try to select the current item. 
				// If the item is now disabled, find the next/previous item to select.

				// Try to select the current item.
				int selection = IndexFromTabItem(TabItemFromItem(SelectedItem));
				if (selection != -1)
				{
					if (Ranking.RankFromIndex(selection) != -1)
					{
						C1TabItem tabItem = TabItemFromIndex(selection);
						if (tabItem == null || tabItem.IsReallySelectable) // Virtualization
						{
							SelectedIndex = selection;
							return;
						}
					}
				}
				else // If the item has been detached, find if the IsSelected is inherited by others and select them
				{
					for (int i = 0; i < Items.Count; i++)
					{
						C1TabItem tabItem = Items[i] as C1TabItem;
						if (tabItem != null && tabItem.IsSelected)
						{
							SelectedIndex = i;
							SelectedItem = tabItem;
							return;
						}
					}
				}

				// Try to select the next item to the current item hidden
				SelectedRank = Math.Max(0, Math.Min(Ranking.RankedCount - 1, SelectedRank));
				for (int r = SelectedRank; r < Ranking.RankedCount; r++)
				{
					selection = Ranking.IndexFromRank(r);
					C1TabItem tabItem = TabItemFromIndex(selection); // Virtualization
					if ((tabItem == null || tabItem.IsReallySelectable) && selection < Items.Count)
					{
						SelectedIndex = selection;
						SelectedItem = Items[selection];
						return;
					}
				}

				// Try to select the previous item to the current item hidden
				for (int r = SelectedRank; r > 0; r--)
				{
					selection = Ranking.IndexFromRank(r - 1);
					C1TabItem tabItem = TabItemFromIndex(selection);
					if ((tabItem == null || tabItem.IsReallySelectable) && selection < Items.Count)
					{
						SelectedIndex = selection;
						SelectedItem = Items[selection];
						return;
					}
				}

				// Try to select nothing
				SelectedIndex = -1;
			}
			finally
			{
				// Restore _desiredIndex
				_desiredIndex = preservedDesiredIndex;
			}
		}

		/// <summary>
		/// Counts the ranked items whose actual pin mode is pinned.
		/// </summary>
		internal void UpdatePinnedItemsCount()
		{
			// Only ranked items count. Items removed with VirtualRemove are excluded even though
			// they remain in Items.
			PinnedItemsCount = 0;
			for (int index = 0; index < Items.Count; index++)
			{
				if (Ranking.RankFromIndex(index) == -1)
					continue;
				C1TabItem tabItem = Items[index] as C1TabItem;
				if (tabItem == null)
					tabItem = TabItemFromIndex(index);
				if (tabItem != null && tabItem.ActualPinMode == PinMode.Pinned)
				{
					PinnedItemsCount++;
				}
			}
		}
		#endregion 

		private void InitializeTabStripDropDownPart()
		{
			_elementTabStripDropDown.KeyDown += _elementTabStripDropDown_KeyDown;
		}

		/// <summary>
		/// Completes the initialization once all the template parts have been found.
		/// This method is called at the end of the OnApplyTemplate method.
		/// </summary>
		private void OnAfterApplyTemplate()
		{
			for (int index = 0; index < Items.Count; index++)
			{
				InsertIntoTabPanel(index);
			}

			// Retaining the StartRank of TabPanel even though we are scrolled. 
			if (SelectedIndex != -1)
			{
				// Keeps the selected tab as the first visible one after the template is
				// re-applied.
				_elementTabPanel.StartRank = Ranking.RankFromIndex(SelectedIndex);
			}

			UpdateSelection();
			// Update SelectedContent
			UpdateSelectedContent();
			// template parts may change the Menu items.
			UpdateMenuItems();
			// Update close buttons based on the close option
			UpdateCloseButtons();
			UpdateVisualState();
			UpdateTabPanelScrollButtons();
		}

		// Keyboard input on the drop-down is passed on to the selected tab's navigation.
		void _elementTabStripDropDown_KeyDown(object sender, KeyEventArgs e)
		{
			if (SelectedItem != null)
			{
				C1TabItem selectedTabItem = TabItemFromItem(SelectedItem);
				if (selectedTabItem != null)
					selectedTabItem.KeyBoardNavigate(e);
			}
		}

		void _elementSelectedItemContent_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (_elementSelectedItemContent != null)
			{
				FrameworkElement element = _elementSelectedItemContent.Parent as FrameworkElement;
				if (element != null)
				{
					element.Clip = new RectangleGeometry
					{
						Rect = new Rect { Width = element.ActualWidth, Height = element.ActualHeight }
					};
				}
			}
		}

		#region Close button handling
		/// <summary>
		/// Called when the <see cref="TabItemClose"/> property changed.
		/// </summary>
		/// <param name="oldValue">Old value of the <see cref="TabItemClose"/> property.</param>
		private void OnTabItemCloseChanged(C1TabItemCloseOptions oldValue)
		{
			UpdateCloseButtons();
		}

		// Updates the close buttons of the TabControl
		private void UpdateCloseButtons()
		{
			if (_isLoaded)
			{
				// Update whether the global close button is visible
				_elementCloseButton.Visibility = (TabItemClose == C1TabItemCloseOptions.GlobalClose && Ranking.Count > 0).ToVisibility();
				// Update each item (Items may be in virtualization mode thus we have to do it in two steps)
				for (int i = 0; i < Items.Count; i++)
				{
					C1TabItem tabItem = TabItemFromIndex(i);
					if (tabItem == null) continue;
					tabItem.UpdateCloseButton();
				}

			}
		}

		private void OnSelectedTabClosed(object sender, RoutedEventArgs e)
		{
			if (SelectedIndex != -1)
			{
				OnTabItemClosing(SelectedIndex);
			}
		}
		#endregion

		#region Scrolling
		// The menu index equals the rank, because UpdateMenuItems builds the entries in rank
		// order.
		private void OnMenuItemClicked(object sender, SourcedEventArgs e)
		{
			C1MenuItem menuItem = (C1MenuItem)e.Source;
			SelectedIndex = Ranking.IndexFromRank(menuItem.Index);
			UpdateTabPanelScrollButtons(null, EventArgs.Empty);
			ScrollIntoView(SelectedItem);
			_elementTabPanel.InvalidateMeasure();
		}

		private void OnNextClicked(object sender, RoutedEventArgs e)
		{
			_elementTabPanel.StartRank += 1;
			SkipInvisible(true);
			UpdateTabPanelScrollButtons(null, EventArgs.Empty);
			_elementTabPanel.InvalidateMeasure();
		}

		private void OnPreviousClicked(object sender, RoutedEventArgs e)
		{
			_elementTabPanel.StartRank -= 1;
			SkipInvisible(false);
			UpdateTabPanelScrollButtons(null, EventArgs.Empty);
			_elementTabPanel.InvalidateMeasure();
		}

		/// <summary>
		/// Moves the start rank of the tab panel to the nearest visible child in the given direction.
		/// </summary>
		private void SkipInvisible(bool forward)
		{
			int startRank = _elementTabPanel.StartRank;
			if (forward)
			{
				for (int rank = startRank; rank < _elementTabPanel.Children.Count; rank++)
				{
					if (_elementTabPanel.Children[rank].Visibility == Visibility.Visible)
					{
						_elementTabPanel.StartRank = rank;
						break;
					}
				}
			}
			else
			{
				for (int rank = startRank; rank >= 0; rank--)
				{
					if (_elementTabPanel.Children[rank].Visibility == Visibility.Visible)
					{
						_elementTabPanel.StartRank = rank;
						break;
					}
				}
			}
		}

		private bool IsAllItemsCollapsed()
		{
			foreach (object item in Items)
			{
				UIElement container = ItemContainerGenerator.ContainerFromItem(item) as UIElement;
				if (container != null && container.Visibility != Visibility.Collapsed)
					return false;
			}
			return true;
		}

		private void UpdateTabPanelScrollButtons(object sender, EventArgs e)
		{
			UpdateTabPanelScrollButtons();
		}

		private void UpdateTabPanelScrollButtons()
		{
			if (_elementTabPanel == null)
				return;

			// Scroll buttons appear only when some ranked tabs do not fit and at least one
			// container is not collapsed. Previous shows while StartRank > 0; Next shows while
			// StartRank + VisibleItemsCount < RankedCount. For example, with 10 ranked items,
			// StartRank 7 and 3 visible, Next is hidden.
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
		#endregion

		#region Closing
		#region TabItemClosed
		/// <summary>
		/// Occurs when a tab item has been closed.
		/// </summary>
		public event EventHandler<SourcedEventArgs> TabItemClosed;
		#endregion

		#region TabItemClosing
		/// <summary>
		/// Occurs when a tabitem is about to close.
		/// </summary>
		public event EventHandler<CancelSourceEventArgs> TabItemClosing;
		#endregion

		/// <summary>
		/// Gets the items collection used to generate the content of the C1TabControl.
		/// </summary>
		internal System.Collections.IList SourceList()
		{
			// Returns the list to edit when tabs are closed, or null when the control must not or
			// cannot write to it: updates disabled, a non-IList or non-notifying source, fixed
			// size, or read-only.
			if (!UpdateSourceCollection)
			{
				// Users don't want to update their source collection at all
				return null;
			}
			else if (ItemsSource == null)
			{
				// We are in self-populating mode
				return this.Items;
			}
			else
			{
				// We are in bounding mode, check whether the source collection is valid
				IList list = ItemsSource as IList;
				if (list == null) return null; // ItemsControl allows IEnumerable as items source, but we require IList here
				if (!(list is INotifyCollectionChanged)) return null; // We need this so that ItemsControl know the delta of the items collection
				if (list.IsFixedSize) return null; // The user must not want us to change the item source by using api such as RemoveAt
				if (list.IsReadOnly) return null; // The items source is read-only
				return list;
			}
		}

		// Closing flow: ignore unranked or uncloseable tabs, raise TabItemClosing (which may
		// cancel), then remove the tab from the source list, or only from the ranking when no
		// writable source exists, then raise TabItemClosed.
		internal virtual void OnTabItemClosing(int index)
		{
			if (Ranking.RankFromIndex(index) == -1)
				return;

			C1TabItem changingTabItem = this.TabItemFromIndex(index);

			if (changingTabItem != null && !changingTabItem.CanUserClose)
				return;

			// BreadCrumb
			if (index == Items.Count - 1 && index > 0 && changingTabItem != null && changingTabItem.IsSelected)
			{
				// #38490 - current focused tab item is now the previous selected
				// one
				C1TabItem previousTabItem = TabItemFromIndex(index - 1);
				if (previousTabItem != null)
					previousTabItem.Focus();
			}

			UpdateCloseButtons(); // Close button may be switched based on Items.Count

			// Step 1. Fire up the event
			// Always remove a tab item using the remove command.
			CancelSourceEventArgs e = new CancelSourceEventArgs
			{
				Cancel = false,
				Source = changingTabItem
			};
			if (TabItemClosing != null)
			{
				TabItemClosing(this, e);
			}

			// Step 2. Remove the tab item
			if (!e.Cancel)
			{
				IList src = SourceList();
				if (src != null)
				{
					// Update the data source if the user allows it
					src.RemoveAt(index);
				}
				else
				{
					// When programmed by the user, find the C1TabItem with the index and remove
					// it from the visible list.
					VirtualRemove(index);
					UpdateMenuItems();
					_elementTabPanel.InvalidateMeasure();
				}

				if (TabItemClosed != null)
				{
					TabItemClosed(this, new SourcedEventArgs { Source = changingTabItem });
					_elementTabPanel.InvalidateMeasure();
				}
			}
		}

		#endregion

		#region ContentTemplateSelector
		/// <summary>
		/// Gets or sets the template selector that is used by the <see cref="C1TabControl" /> when a template for a <see cref="Content"/> is being chosen.
		/// This is a dependency property.
		/// </summary>
		/// <value></value>
		/// <returns>The template selector that is chosen. The default is null.</returns>
		public DataTemplateSelector ContentTemplateSelector
		{
			get { return (DataTemplateSelector)GetValue(ContentTemplateSelectorProperty); }
			set { SetValue(ContentTemplateSelectorProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ContentTemplateSelector"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentTemplateSelectorProperty = DependencyProperty.Register("ContentTemplateSelector", typeof(DataTemplateSelector), typeof(C1TabControl), new UIPropertyMetadata(null));
		#endregion

		#region Defaults

		/// <summary>
		/// Checks the license, applies the default values and hooks up the handlers
		/// the control relies on.
		/// </summary>
		private void SetCustomDefaultValues()
		{
			// Check licensing
			LicenseHelper.License(typeof(C1TabControl), this);
			
			// Looks like IsTabStop is false by default.
			IsTabStop = false;
			// A mouse-up ends any drag: capture is released and any pending recapture cancelled.
			MouseLeftButtonUp += (a, b) =>
			{
				InternalMouseLeftButtonUp();
				ReleaseMouseCapture();
				IndexToRecapture = -1;
			};
			LayoutUpdated += new EventHandler(C1TabControl_LayoutUpdated);
			Items.CurrentChanged += new EventHandler(Items_CurrentChanged);
			Loaded += new RoutedEventHandler(C1TabControl_Loaded);
		}

		// Keeps selection in step with the collection view's current item. A current item without
		// a container clears the selection.
		void Items_CurrentChanged(object sender, EventArgs e)
		{
			var tabItem = TabItemFromItem(Items.CurrentItem);
            if (tabItem == null)
                SelectedIndex = -1;
            else
                tabItem.IsSelected = true;
		}

		void C1TabControl_Loaded(object sender, RoutedEventArgs e)
		{
			UpdateShowTabs();
		}

		// Resets the content of the selected item so that a content which is not loaded gets its bindings rebuilt.
		void C1TabControl_LayoutUpdated(object sender, EventArgs e)
		{
			if(IsLoaded && _elementSelectedItemContent != null && _elementSelectedItemContent.IsLoaded)
			{
				Dispatcher.BeginInvoke(new Action(() =>
					{
						FrameworkElement content = SelectedContent as FrameworkElement;
						if (content != null && !content.IsLoaded)
						{
							C1TabItem item = SelectedItem as C1TabItem;
							if (item != null && item.IsLoaded)
							{
								item.Content = null;
								item.Content = content;
							}
						}
					}));
			}		
		}		

		/// <summary>
		/// Find the next selectable item starting from <paramref name="startRank"/> in the given <paramref name="direction"/>.
		/// </summary>
		/// <param name="startRank">The start rank to search.</param>
		/// <param name="direction">The direction of the search, increasing or decreasing.</param>
		/// <returns>The next selectable tab item, or null when none is found.</returns>
		internal object FindNextItem(int startRank, int direction)
		{
			Debug.Assert(direction != 0, "The direction should not be zero!");

			int potential = startRank;
			for (int i = 0; i < this.Ranking.RankedCount; i++)
			{
				potential += direction;
				if (!(potential < this.Ranking.RankedCount))
				{
					potential = 0; // Post: 0 <= potential < Ranking.RankedCount
				}
				else if (potential < 0)
				{
					potential = this.Ranking.RankedCount - 1; // Post: 0 <= potential < Ranking.RankedCount
				}
				C1TabItem tabItem = TabItemFromIndex(this.Ranking.IndexFromRank(potential));
				if (tabItem == null || tabItem.IsReallySelectable)
				{
					return tabItem;
				}// else continue repeating with Post: 0 <= potential < Ranking.RankedCount
			}// for(repeat = 0 to Ranking.RankedCount)
			return null;
		}

		#region TabStripPlacement
		private void OnTabStripPlacementChanged(Dock oldValue)
		{
			UpdateVisualState();
		}

		[DoNotObfuscate]
		internal virtual Dock ActualTabStripPlacement
		{
			get
			{
				return TabStripPlacement;
			}
		}

		[DoNotObfuscate]
		internal virtual void UpdateVisualState()
		{
			// The state name is the Dock value followed by "TabStripPlacement", so it must match
			// the state names declared on the class.
			VisualStateHelper.GoToState(this, ActualTabStripPlacement.ToString() + "TabStripPlacement", true);

			if (_elementTabPanel == null) return; // It is null in designtime
			foreach (object item in _elementTabPanel.Children)
			{
				C1TabItem tabItem = item as C1TabItem;
				if (tabItem == null) continue; // Splitter is cool here
				// FF3, list box items may be null at designtime, we do not need to accomodate
				// this condition since _elementTabPanel IsNullOrEmpty is covered above.
				tabItem.UpdateVisualState();
			}
		}

		/// <summary>
		/// Called when the <see cref="ItemContainerStyle"/> property changed.
		/// </summary>
		/// <param name="oldValue">Old value of the <see cref="ItemContainerStyle"/> property.</param>
		private void OnItemContainerStyleChanged(Style oldValue)
		{
			if (_elementTabPanel == null)
				return;
			// Panel children that are not C1TabItem, such as a splitter, are skipped.
			foreach (object child in _elementTabPanel.Children)
			{
				C1TabItem item = child as C1TabItem;
				if (item != null)
					SetItemStyle(item);
			}			
		}
		
		#endregion
		#endregion
	}
}
