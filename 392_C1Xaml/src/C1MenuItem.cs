/*
 * Implements one item of a C1Menu: a header that reacts to pointer, tap and key input, plus an
 * optional popup of child items that it generates as further C1MenuItem containers. Pointer and
 * key handling go to a MenuBehavior strategy object, and every open, close, click, check and
 * highlight is raised locally and then forwarded to the owning C1Menu. Opening and closing run
 * through cancelable OnSubmenuOpening/OnSubmenuClosing, which set IsSubmenuOpen; its change
 * callback then shows or hides the popup and raises the opened or closed event. Template parts are
 * fetched in OnApplyTemplate, and _isLoaded gates most state reactions until then. Items that
 * share a GroupName are kept registered with the menu so their check marks can be coordinated.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using Windows.ApplicationModel;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Input.Inking;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Text;
using Windows.UI.Xaml.Input;

namespace C1.Xaml
{
	/// <summary>
	/// Represents an individual item that is part of a C1.Xaml.C1Menu control.
	/// </summary>
	[TemplatePart(Name = HeaderPanelElementName, Type = typeof(Grid))]
	[TemplatePart(Name = ExpandIconElementName, Type = typeof(Shape))]
	[TemplatePart(Name = MenuIconElementName, Type = typeof(ContentControl))]
	[TemplatePart(Name = CheckIconElementName, Type = typeof(FrameworkElement))]
	[TemplatePart(Name = SubItemsPopupElementName, Type = typeof(Popup))]
	[TemplatePart(Name = SubItemsPresenterElementName, Type = typeof(ItemsPresenter))]
	[TemplatePart(Name = HExpandIconElementName, Type = typeof(Shape))]
	[TemplatePart(Name = VExpandIconElementName, Type = typeof(Shape))]
	[TemplateVisualState(Name = "Opened", GroupName = "OpenedStates")]
	[TemplateVisualState(Name = "Closed", GroupName = "OpenedStates")]
	[TemplateVisualState(Name = "Highlighted", GroupName = "HighlightedStates")]
	[TemplateVisualState(Name = "NonHighlighted", GroupName = "HighlightedStates")]
	public class C1MenuItem : C1HierarchicalPresenter
	{
		#region template parts
		/// <summary>
		/// Set to true at the start of OnApplyTemplate and back to false when template parts fail
		/// to verify; highlight, open/close and group-name reactions are skipped while it is false.
		/// </summary>
		internal bool _isLoaded;
		/// <summary>
		/// True only after every part verified without errors; OnAfterApplyTemplate does nothing
		/// otherwise.
		/// </summary>
		internal bool _templateLoadedProperly;

		/// <summary>
		/// Required part: it receives the pointer enter, exit and tap handlers, its hit-testing is
		/// switched off when the Command cannot execute, and its position and size form Bounds.
		/// </summary>
		internal Grid _elementHeaderPanel;
		internal const string HeaderPanelElementName = "HeaderPanel";
		internal Shape _elementExpandIcon;
		internal const string ExpandIconElementName = "ExpandIcon";
		internal ContentControl _elementMenuIcon;
		internal const string MenuIconElementName = "MenuIcon";
		internal FrameworkElement _elementCheckIcon;
		internal const string CheckIconElementName = "CheckIcon";
		/// <summary>
		/// Required part that hosts the child items; Close sets its IsOpen to false directly, while
		/// opening goes through MenuBehavior.
		/// </summary>
		internal Popup _elementSubItemsPopup;
		internal const string SubItemsPopupElementName = "SubItemsPopup";
		internal ItemsPresenter _elementSubItemsPresenter;
		internal const string SubItemsPresenterElementName = "SubItemsPresenter";
		/// <summary>
		/// Which of these two icons is synced in OnAfterApplyTemplate depends on Menu.Orientation:
		/// horizontal uses HExpandIcon, anything else uses VExpandIcon.
		/// </summary>
		internal Shape _elementHExpandIcon;
		internal const string HExpandIconElementName = "HExpandIcon";
		internal Shape _elementVExpandIcon;
		internal const string VExpandIconElementName = "VExpandIcon";
		#endregion

		#region default close methods

		#region visual states
		/// <summary>
		/// (CHANGE) Changes the visual state of the <see cref="C1.Xaml.C1MenuItem"/>.
		/// </summary>
		protected void ChangeVisualStateOpened(bool useTransitions)
		{
			// Driven by IsSubmenuOpenVisual rather than IsSubmenuOpen; the visual flag is
			// IsSubmenuOpen && HasItems, so an item with no children stays in the Closed state
			// even while flagged open.
			if (IsSubmenuOpenVisual)
			{
				VisualStateHelper.GoToState(this, "Opened", useTransitions);
			}
			else
			{
				VisualStateHelper.GoToState(this, "Closed", useTransitions);
			}
		}

		/// <summary>
		/// Mirrors IsHighlighted; called with transitions from the property callback and without
		/// transitions right after the template is applied.
		/// </summary>
		protected void ChangeVisualStateHighlighted(bool useTransitions)
		{
			if (IsHighlighted)
			{
				VisualStateHelper.GoToState(this, "Highlighted", useTransitions);
			}
			else
			{
				VisualStateHelper.GoToState(this, "NonHighlighted", useTransitions);
			}
		}
		#endregion

		/// <summary>
		/// Strategy object that receives pointer, tap and key input and shows the popup; containers
		/// generated here get a C1ContextMenuItemBehavior when this item uses one, otherwise a
		/// C1MenuItemNonFirstLevel. Pointer enter and exit return early while it is null, but tap
		/// and HandleKey call it without a check.
		/// </summary>
		internal C1MenuItemBehavior MenuBehavior { get; set; }

		/// <summary>
		/// Containers generated by PrepareContainerForItemOverride get false; GetFirstLevelMenu
		/// climbs ParentItem until it meets an item where this is true.
		/// </summary>
		internal bool IsFirstLevel { get; set; }

		/// <summary>
		/// Gets the <see cref="C1.Xaml.C1MenuItem"/> that contains the <i>this</i> C1MenuItem.
		/// If the <i>this</i> C1MenuItem is first level the ParentItem property will return null.
		/// </summary>
		/// <returns> A C1MenuItem that contains the <i>this</i> C1MenuItem; or null if the <i>this</i> C1MenuItem is first level.
		/// </returns>
		/// <exception cref="System.InvalidOperationException">The <i>this</i> C1MenuItem in not in the tree.</exception>
		public C1MenuItem ParentItem
		{
			get
			{
				// A null ParentPresenter means the item has not been placed in a presenter tree,
				// so this throws; a non-null parent that is not a C1MenuItem, such as the root
				// menu itself, yields null through the as cast.
				if (ParentPresenter != null)
				{
					return ParentPresenter as C1MenuItem;
				}
				else
				{
					throw new InvalidOperationException("C1MenuItem must be initialized in order to perform this action");
				}
			}
		}

		[Obsolete("The Parent property overload is obsolete, use the ParentItem property instead.")]
		public C1MenuItem Parent
		{
			get
			{
				return this.ParentItem;
			}
		}

		/// <summary>
		/// Gets the first level control that contains the <i>this</i> C1MenuItem.
		/// </summary>
		/// <returns> A C1Menu that contains the <i>this</i> C1MenuItem.
		/// </returns>
		/// <exception cref="System.InvalidOperationException">The <i>this</i> C1MenuItem in not in the tree.\-or-The <c>RootPresenter</c> is not a C1Menu control. The <i>this</i> C1MenuItem is not in the <c>Items</c> collection of a C1Menu.</exception>
		public C1Menu Menu
		{
			get
			{
				// Two different failures: no root at all (not initialized) versus a root that is
				// some other presenter type. Most event forwarding in this class goes through this
				// getter, so those paths throw when the item is not under a C1Menu.
				if (RootPresenter != null)
				{
					if (RootPresenter is C1Menu)
					{
						return (C1Menu) RootPresenter;
					}
					else
					{
						throw new InvalidOperationException("C1MenuItem must be child of a C1Menu control");
					}
				}
				else
				{
					throw new InvalidOperationException("C1MenuItem must be initialized in order to perform this action");
				}
			}
		}

		/// <summary>
		/// Builds a new list on every read by mapping each entry of Items to its container and
		/// keeping only C1MenuItem containers, so separators and entries with no generated
		/// container are left out. Because the list is a snapshot, callers may change child state
		/// while iterating it.
		/// </summary>
		internal IList<C1MenuItem> MenuItems
		{
			get
			{
				IList<C1MenuItem> result = new List<C1MenuItem>();
				foreach (object childItem in Items)
				{
					C1MenuItem container = GetContainer(childItem) as C1MenuItem;
					if (container != null)
					{
						result.Add(container);
					}
				}
				return result;
			}
		}
		#endregion

		#region dependency properties

		public static readonly DependencyProperty TextAlignmentProperty
			= DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(C1MenuItem),
			null);

		public static readonly DependencyProperty TextWrappingProperty
			= DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(C1MenuItem),
			null);

		public static readonly DependencyProperty IconProperty
			= DependencyProperty.Register("Icon", typeof(object), typeof(C1MenuItem),
			new PropertyMetadata(null, OnIconPropertyChanged));

		/// <summary>
		/// Changing this value runs OnIsSubmenuOpenChanged, which opens or closes the popup and
		/// raises SubmenuOpened or SubmenuClosed.
		/// </summary>
		public static readonly DependencyProperty IsSubmenuOpenProperty
			= DependencyProperty.Register("IsSubmenuOpen", typeof(bool), typeof(C1MenuItem),
			new PropertyMetadata(null, OnIsSubmenuOpenPropertyChanged));

		/// <summary>
		/// Internal visual flag set to IsSubmenuOpen &amp;&amp; HasItems; any change switches the
		/// Opened/Closed visual state.
		/// </summary>
		internal static readonly DependencyProperty IsSubmenuOpenVisualProperty
			= DependencyProperty.Register("IsSubmenuOpenVisual", typeof(bool), typeof(C1MenuItem),
			new PropertyMetadata(null, OnIsSubmenuOpenVisualPropertyChanged));

		public static readonly DependencyProperty IsCheckableProperty
			= DependencyProperty.Register("IsCheckable", typeof(bool), typeof(C1MenuItem),
			null);

		public static readonly DependencyProperty IsCheckedProperty
			= DependencyProperty.Register("IsChecked", typeof(bool), typeof(C1MenuItem),
			new PropertyMetadata(null, OnIsCheckedPropertyChanged));

		public static readonly DependencyProperty IsHighlightedProperty
			= DependencyProperty.Register("IsHighlighted", typeof(bool), typeof(C1MenuItem),
			new PropertyMetadata(null, OnIsHighlightedPropertyChanged));

		public static readonly DependencyProperty GroupNameProperty
			= DependencyProperty.Register("GroupName", typeof(string), typeof(C1MenuItem),
			new PropertyMetadata(null, OnGroupNamePropertyChanged));

		/// <summary>
		/// Defaults to positive infinity, so the popup height is unbounded unless set; generated
		/// child containers bind their own value to this item's value.
		/// </summary>
		public static readonly DependencyProperty SubMenuMaxHeightProperty
			= DependencyProperty.Register("SubMenuMaxHeight", typeof(double), typeof(C1MenuItem),
			new PropertyMetadata(Double.PositiveInfinity));

		/// <summary>
		/// A change rewires the CanExecuteChanged subscription and refreshes the enabled look at
		/// once.
		/// </summary>
		public static readonly DependencyProperty CommandProperty =
			DependencyProperty.Register("Command", typeof(ICommand), typeof(C1MenuItem),
			new PropertyMetadata(null, OnCommandPropertyChanged));

		public static readonly DependencyProperty CommandParameterProperty =
			DependencyProperty.Register("CommandParameter", typeof(object), typeof(C1MenuItem),
			new PropertyMetadata(null, OnCommandParameterPropertyChanged));

		public static readonly DependencyProperty FocusCuesVisibilityProperty =
			DependencyProperty.Register("FocusCuesVisibility", typeof(Visibility), typeof(C1MenuItem),
			new PropertyMetadata(Visibility.Visible));

		public static readonly DependencyProperty DisabledCuesVisibilityProperty =
			DependencyProperty.Register("DisabledCuesVisibility", typeof(Visibility), typeof(C1MenuItem),
			new PropertyMetadata(Visibility.Visible));

		public static readonly DependencyProperty HighlightedBackgroundProperty
			= DependencyProperty.Register("HighlightedBackground", typeof(Brush), typeof(C1MenuItem),
			null);

		public static readonly DependencyProperty OpenedBackgroundProperty
			= DependencyProperty.Register("OpenedBackground", typeof(Brush), typeof(C1MenuItem),
			null);

		public static readonly DependencyProperty HeaderBackgroundProperty =
			DependencyProperty.Register("HeaderBackground", typeof(Brush), typeof(C1MenuItem),
			null);

		public static readonly DependencyProperty HeaderForegroundProperty =
			DependencyProperty.Register("HeaderForeground", typeof(Brush), typeof(C1MenuItem),
			null);
		#endregion

		#region Public events
		/// <summary>
		/// Occurs when the <i>this</i> C1MenuItem receives a logical click.
		/// </summary>
		public event EventHandler<SourcedEventArgs> Click;

		/// <summary>
		/// Occurs when the submenu is opened.
		/// </summary>
		public event EventHandler<SourcedEventArgs> SubmenuOpened;

		/// <summary>
		/// Occurs when the submenu is closed.
		/// </summary>
		public event EventHandler<SourcedEventArgs> SubmenuClosed;

		/// <summary>
		/// Occurs when the submenu is opening. It precedes the <c>SubmenuOpened</c> event.
		/// It reports the value being set and provides a way to cancel the operation.
		/// </summary>
		public event EventHandler<CancelSourceEventArgs> SubmenuOpening;

		/// <summary>
		/// Occurs when the submenu is closing. It precedes the <c>SubmenuClosed</c> event.
		/// It reports the value being set and provides a way to cancel the operation.
		/// </summary>
		public event EventHandler<CancelSourceEventArgs> SubmenuClosing;

		/// <summary>
		/// Occurs when the IsChecked property has changed to true.
		/// </summary>
		public event EventHandler<SourcedEventArgs> Checked;

		/// <summary>
		/// Occurs when the IsChecked property has changed to false.
		/// </summary>
		public event EventHandler<SourcedEventArgs> Unchecked;
		#endregion

		#region EventHandlers
		/// <summary>
		/// (CHANGE) Invoke when the submenu is opened.
		/// </summary>
		/// <param name="e">
		/// The <c>SourcedEventArgs</c> instance containing the event data.
		/// </param>
		protected virtual void OnSubmenuOpened(SourcedEventArgs e)
		{
			// Local handlers run first, then the owning menu is told; the Menu getter throws if
			// the item is not under a C1Menu.
			SubmenuOpened?.Invoke(this, e);
			Menu.OnItemOpened(e);
		}

		/// <summary>
		/// (CHANGE) Invoke when submenu is closed.
		/// </summary>
		/// <param name="e">
		/// The <c>SourcedEventArgs</c> instance containing the event data.
		/// </param>
		protected virtual void OnSubmenuClosed(SourcedEventArgs e)
		{
			SubmenuClosed?.Invoke(this, e);
			Menu.OnItemClosed(e);
		}

		/// <summary>
		/// (CHANGE) Invoke when logical click occurred.
		/// </summary>
		/// <param name="e">
		/// The <c>SourcedEventArgs</c> instance containing the event data.
		/// </param>
		protected virtual void OnClick(SourcedEventArgs e)
		{
			// Click handlers and the menu are notified before the command runs, and the command
			// runs only when the item is enabled and CanExecute accepts the current
			// CommandParameter.
			Click?.Invoke(this, e);
			Menu.OnItemClick(e);
			if (Command != null && IsEnabled && Command.CanExecute(CommandParameter))
			{
				Command.Execute(CommandParameter);
			}
		}

		/// <summary>
		/// (CHANGE) Invoke when the submenu is closing.
		/// </summary>
		/// <param name="e">
		/// The <c>CancelSourceEventArgs</c> instance containing the event data.
		/// </param>
		protected internal virtual void OnSubmenuClosing(CancelSourceEventArgs e)
		{
			// Does nothing if the submenu is already closed or the designer is active. Open
			// children are asked to close first, depth first; if any child cancels, this item's
			// close is canceled too. The children's verdict overwrites whatever Cancel the caller
			// put in e, and only then do SubmenuClosing handlers and the menu see e and may still
			// change it. Children that did not cancel stay closed even when a sibling's cancel
			// keeps this item open.
			if (IsSubmenuOpen && !DesignMode.DesignModeEnabled)
			{
				bool cancel = false;
				foreach (C1MenuItem childItem in MenuItems)
				{
					CancelSourceEventArgs args = new CancelSourceEventArgs { Source = childItem, Cancel = false };
					childItem.OnSubmenuClosing(args);
					cancel = cancel || args.Cancel;
				}
				e.Cancel = cancel;

				SubmenuClosing?.Invoke(this, e);
				Menu.OnItemClosing(e);
				if (!e.Cancel)
				{
					IsSubmenuOpen = false;
				}
			}
		}

		/// <summary>
		/// (CHANGE) Invoke when the submenu is opening.
		/// </summary>
		/// <param name="e">
		/// The <c>CancelSourceEventArgs</c> instance containing the event data.
		/// </param>
		protected internal virtual void OnSubmenuOpening(CancelSourceEventArgs e)
		{
			// No-op when already open or in the designer. Handlers and the menu can set Cancel;
			// otherwise setting IsSubmenuOpen triggers OnIsSubmenuOpenChanged, which calls Open
			// and raises SubmenuOpened.
			if (!IsSubmenuOpen && !DesignMode.DesignModeEnabled)
			{
				SubmenuOpening?.Invoke(this, e);
				Menu.OnItemOpening(e);
				if (!e.Cancel)
				{
					IsSubmenuOpen = true;
				}
			}
		}

		/// <summary>
		/// (CHANGE) Invoke when the IsChecked property has changed to true.
		/// </summary>
		protected virtual void OnChecked(SourcedEventArgs e)
		{
			// Only reached from OnIsCheckedChanged, and only when the item is checkable and the
			// CheckIcon part exists.
			Checked?.Invoke(this, e);
			Menu.OnItemChecked(e);
		}

		/// <summary>
		/// (CHANGE) Invoke when the IsChecked property has changed to false.
		/// </summary>
		protected virtual void OnUnchecked(SourcedEventArgs e)
		{
			Unchecked?.Invoke(this, e);
			Menu.OnItemUnchecked(e);
		}
		#endregion

		#region non-standard WinRT

		#region internal methods

		#region parts initialization

		/// <summary>
		/// Called only after the MenuIcon part was found, so the Icon value set before the template
		/// existed is copied into it here.
		/// </summary>
		private void InitializeMenuIconPart()
		{
			_elementMenuIcon.Content = Icon;
		}

		/// <summary>
		/// Before the template is applied there is no part to update; the value waits in the
		/// dependency property until InitializeMenuIconPart copies it.
		/// </summary>
		private void OnIconChanged(object oldValue)
		{
			if (_elementMenuIcon != null)
				_elementMenuIcon.Content = Icon;
		}

		/// <summary>
		/// Brings the template parts in line with values set before the template existed. Expand
		/// icons show only when there are child items, and the check icon shows only when the item
		/// is both checkable and checked. Open and highlight changes are replayed with an old value
		/// of false so their handlers act. Reading Menu.Orientation throws when the item is not
		/// under a C1Menu.
		/// </summary>
		private void OnAfterApplyTemplate()
		{
			if (_templateLoadedProperly)
			{
				if (_elementExpandIcon != null)
					_elementExpandIcon.Visibility = HasItems ? Visibility.Visible : Visibility.Collapsed;

				if (Menu.Orientation == Orientation.Horizontal)
				{
					if (_elementHExpandIcon != null)
						_elementHExpandIcon.Visibility = HasItems ? Visibility.Visible : Visibility.Collapsed;
				}
				else
					if (_elementVExpandIcon != null)
						_elementVExpandIcon.Visibility = HasItems ? Visibility.Visible : Visibility.Collapsed;

				if (_elementCheckIcon != null)
					_elementCheckIcon.Visibility = IsCheckable && IsChecked ? Visibility.Visible : Visibility.Collapsed;

				// OnIsSubmenuOpenChanged had no effect while _isLoaded was false, so an item
				// created open is opened here.
				if (IsSubmenuOpen && !DesignMode.DesignModeEnabled)
					OnIsSubmenuOpenChanged(false);

				if (IsHighlighted)
					this.OnIsHighlightedChanged(false);
				// Stores the current IsEnabled as the value SetIsEnableFromMenu restores later.
				_isEnabled = IsEnabled;
			}
		}

		/// <summary>
		/// Sets the <see cref="Windows.UI.Xaml.Controls.Control.IsEnabled"/> property.
		/// </summary>
		internal void SetIsEnableFromMenu(bool isParentEnabled)
		{
			// Saves and restores the item's own enabled state around a parent's state. Example:
			// IsEnabled is true and the parent is disabled, so _isEnabled becomes true and
			// IsEnabled false; when the parent is enabled again, IsEnabled returns to true. An
			// item that was already false stays false after the parent is re-enabled.
			if (isParentEnabled)
			{
				IsEnabled = _isEnabled;
			}
			else
			{
				_isEnabled = IsEnabled;
				IsEnabled = false;
			}
		}
		#endregion

		#region events

		/// <summary>
		/// PoinerEntered event handler.
		/// </summary>
		protected internal virtual void OnPointerEntered(object sender, PointerRoutedEventArgs e)
		{
			// IsMouseOver is recorded before the null check so it holds even when no behavior is
			// attached; the behavior may change it, and the highlight then follows its final
			// value.
			IsMouseOver = true;
			if (MenuBehavior == null)
				return;
			MenuBehavior.OnPointerEntered(sender, e);
			IsHighlighted = IsMouseOver;
		}

		/// <summary>
		/// PoinerExited event handler.
		/// </summary>
		protected internal virtual void OnPointerExited(object sender, PointerRoutedEventArgs e)
		{
			// IsMouseOver is not cleared here; the behavior decides it, and IsHighlighted then
			// copies it.
			if (MenuBehavior == null)
				return;
			MenuBehavior.OnPointerExited(sender, e);
			IsHighlighted = IsMouseOver;
		}

		/// <summary>
		/// Ignore right tap to prevent default context menu
		/// </summary>
		protected override void OnRightTapped(RightTappedRoutedEventArgs e)
		{
			// Marking the event handled stops a right tap from bubbling to elements that would
			// open a context menu.
			base.OnRightTapped(e);
			e.Handled = true;
		}

		/// <summary>
		/// PoinerTapped event handler.
		/// </summary>
		protected internal virtual void OnPointerTapped(object sender, TappedRoutedEventArgs e)
		{
			// set value
			if (IsCheckable)
				IsChecked = !IsChecked;

			// behavior
			MenuBehavior.OnPointerTapped(sender, e);
			// Invoked from the header's Tapped event, and it also accepts a null e. The check mark
			// toggles first, so the behavior and Click handlers already see the new IsChecked
			// value.
			if (e != null)
				e.Handled = true;

			// Focus moves to the owning C1Menu rather than staying on the item.
			Menu.Focus();

			// event
			SourcedEventArgs args = new SourcedEventArgs();
			args.Source = this;
			OnClick(args);
		}
		#endregion

		#region dependency properties
		/// <summary>
		/// Only a false-to-true change on a loaded item updates Menu.HighlightedItem; losing the
		/// highlight leaves that value untouched.
		/// </summary>
		private void OnIsHighlightedChanged(bool oldValue)
		{
			if (_isLoaded && !oldValue && IsHighlighted)
				Menu.HighlightedItem = this;
		}

		/// <summary>
		/// Ignored before the template loads or in the designer; OnAfterApplyTemplate replays it
		/// later. ForceMouseOver keeps the hover look while an item with children is open. Open or
		/// Close runs before the matching opened or closed event is raised.
		/// </summary>
		private void OnIsSubmenuOpenChanged(bool oldValue)
		{
			if (_isLoaded && !DesignMode.DesignModeEnabled)
			{
				IsSubmenuOpenVisual = IsSubmenuOpen && HasItems;
				ForceMouseOver = IsSubmenuOpen && HasItems;
				if (IsSubmenuOpen)
				{
					Open();
					SourcedEventArgs args = new SourcedEventArgs();
					args.Source = this;
					OnSubmenuOpened(args);
				}
				else
				{
					Close();
					SourcedEventArgs args = new SourcedEventArgs();
					args.Source = this;
					OnSubmenuClosed(args);
				}
			}
		}

		/// <summary>
		/// Icon visibility and the Checked/Unchecked events depend on IsCheckable and on the
		/// CheckIcon part; the group update below runs in every case.
		/// </summary>
		private void OnIsCheckedChanged(bool oldValue)
		{
			if (IsCheckable)
			{
				if (_elementCheckIcon != null)
					if (IsChecked)
					{
						_elementCheckIcon.Visibility = Visibility.Visible;
						OnChecked(new SourcedEventArgs() { Source = this });
					}
					else
					{
						_elementCheckIcon.Visibility = Visibility.Collapsed;
						OnUnchecked(new SourcedEventArgs() { Source = this });
					}
			}

			// Uses an as cast instead of the Menu getter, so an item that is not under a C1Menu
			// skips the group update instead of throwing.
			C1Menu menu = RootPresenter as C1Menu;

			if (menu != null)
				menu.UpdateGroupChecks(this);
		}

		/// <summary>
		/// Ignored until loaded; a generated container is first registered in
		/// PrepareContainerForItemOverride, with String.Empty as its old group.
		/// </summary>
		private void OnGroupNameChanged(string oldGroup)
		{
			if (_isLoaded)
				this.UpdateGroupChecks(oldGroup, GroupName);
		}

		/// <summary>
		/// Moves the item's registration from the old group to the new one and then reapplies the
		/// group's check rules for it; throws through Menu when not under a C1Menu.
		/// </summary>
		internal void UpdateGroupChecks(string oldGroup, string newGroup)
		{
			this.Menu.MoveToGroupName(oldGroup, newGroup, this);
			this.Menu.UpdateGroupChecks(this);
		}

		/// <summary>
		/// The old command is unsubscribed before the new one is subscribed, so a replaced command
		/// no longer toggles this item; the refresh then applies the new command's state at once.
		/// </summary>
		private void OnCommandChanged(ICommand oldValue)
		{
			if (oldValue != null)
				oldValue.CanExecuteChanged -= RefreshCommandCanExecute;
			if (Command != null)
				Command.CanExecuteChanged += RefreshCommandCanExecute;
			RefreshCommandCanExecute(this, EventArgs.Empty);
		}

		private void OnCommandParameterChanged(object oldValue)
		{
			RefreshCommandCanExecute(this, EventArgs.Empty);
		}

		private void RefreshCommandCanExecute(object sender, EventArgs e)
		{
			RefreshCommandIsEnableProperty();
		}

		/// <summary>
		/// Three outcomes. Enabled with no command or an executable command gives a hit-testable
		/// header and the Normal state. Enabled with a command that cannot execute gives a header
		/// that is not hit-testable and the Disabled state. Not enabled gives the Disabled state
		/// and leaves header hit-testing as it was.
		/// </summary>
		private void RefreshCommandIsEnableProperty()
		{
			if (IsEnabled)
			{
				if (Command == null || Command.CanExecute(CommandParameter))
				{
					if (_elementHeaderPanel != null)
						_elementHeaderPanel.IsHitTestVisible = true;
					VisualStateHelper.GoToState(this, "Normal", true);
				}
				else
				{
					if (_elementHeaderPanel != null)
						_elementHeaderPanel.IsHitTestVisible = false;
					VisualStateHelper.GoToState(this, "Disabled", true);

				}
			}
			else
			{
				VisualStateHelper.GoToState(this, "Disabled", true);
			}
		}
		#endregion

		/// <summary>
		/// The handling of global keyboard event.
		/// </summary>
		/// <param name="e">Pressed <c>VirtualKey</c></param>
		internal C1MenuItem HandleKey(VirtualKey e)
		{
			// Returns whatever item the behavior returns for the key.
			return MenuBehavior.HandleKey(e);
		}

		#endregion

		#region template methods

		/// <summary>
		/// These handlers are the only way pointer input reaches the item, so an item without a
		/// HeaderPanel part does not respond to the pointer.
		/// </summary>
		private void InitializeHeaderPanelPart()
		{
			_elementHeaderPanel.PointerEntered += OnPointerEntered;
			_elementHeaderPanel.PointerExited += OnPointerExited;
			_elementHeaderPanel.Tapped += OnPointerTapped;
		}

		/// <summary>
		/// With boundary detection on, the behavior makes the popup relative before the layout
		/// handler is attached. Any exception here, including the one the Menu getter throws when
		/// the item is not under a C1Menu, is discarded, which can leave the popup without its
		/// LayoutUpdated handler.
		/// </summary>
		private void InitializeSubItemsPopupPart()
		{
			try
			{
				if (Menu.DetectBoundaries)
				{
					MenuBehavior.MakeRelative(_elementSubItemsPopup);
				}
				_elementSubItemsPopup.LayoutUpdated += (s, e) =>
					{
						// On every layout pass of the popup, sub-items are shown again while the
						// item is open, has children, is outside the designer and the popup is in
						// the visual tree.
						if (IsSubmenuOpen && HasItems && !PlatformIndependent.IsInDesignMode(this) && PlatformIndependent.IsInVisualTree(_elementSubItemsPopup))
						{
							MenuBehavior.ShowSubItems();
						}
					};
			}
			catch { }
		}
		#endregion

		#region internal

		/// <summary>
		/// The header panel's top-left corner is transformed into the menu's coordinates, and its
		/// actual size is used. Example: a header at (120, 0) in the menu, measuring 80 by 30,
		/// gives Rect(120, 0, 80, 30). Requires the HeaderPanel part.
		/// </summary>
		internal Rect Bounds
		{
			get
			{
				FrameworkElement root = this.Menu;
				Point point = _elementHeaderPanel.C1TransformToVisual(root).Transform(new Point(0, 0));
				return new Rect(
					point.X,
					point.Y,
					_elementHeaderPanel.ActualWidth,
					_elementHeaderPanel.ActualHeight);
			}
		}

		/// <summary>
		/// Siblings are asked to close first, so at most one submenu per level stays open unless a
		/// sibling cancels. For an item with children, the parent is asked to open as well; that
		/// request is a no-op if the parent is already open and otherwise climbs further up the
		/// chain. After that, the auto-close areas are shown and the popup is displayed if it is
		/// not already open.
		/// </summary>
		private void Open()
		{
			this.CollapseSibling();
			if (this.HasItems)
			{
				if (ParentItem != null)
				{
					// ParentItem throws when the item has no ParentPresenter.
					ParentItem.OnSubmenuOpening(new CancelSourceEventArgs { Source = ParentItem, Cancel = false });
				}

				Menu.ShowAutoCloseAreas();

				if (_isLoaded)
				{
					if (!_elementSubItemsPopup.IsOpen)
					{
						MenuBehavior.ShowSubItems();
					}
				}
			}
		}

		/// <summary>
		/// Children lose highlight and mouse-over state, but their own IsSubmenuOpen values are not
		/// changed here; nested closing goes through OnSubmenuClosing. The auto-close areas are
		/// hidden even for items without children.
		/// </summary>
		private void Close()
		{
			foreach (C1MenuItem child in MenuItems)
			{
				child.IsHighlighted = false;
				child.IsMouseOver = false;
			}

			if (this.HasItems)
			{
				if (_isLoaded)
					_elementSubItemsPopup.IsOpen = false;
			}

			Menu.HideAutoCloseAreas();
		}

		/// <summary>
		/// Each container at the same level except this one receives a cancelable close request.
		/// </summary>
		internal void CollapseSibling()
		{
			foreach (C1MenuItem sibling in this.GetParentContainers<C1MenuItem>())
			{
				if (sibling != this)
				{
					sibling.OnSubmenuClosing(new CancelSourceEventArgs { Source = sibling, Cancel = false });
				}
			}
		}
		#endregion

		#region ItemsControl virtual members

		/// <summary>
		/// C1MenuItem and C1Separator instances serve as their own containers; any other data item
		/// is wrapped in a new C1MenuItem from GetContainerForItemOverride.
		/// </summary>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return (item is C1MenuItem || item is C1Separator);
		}

		/// <summary>
		/// A non-null ItemTemplate overrides whatever the selector chose; returns null when neither
		/// is set.
		/// </summary>
		private DataTemplate GetItemDataTemplate(C1MenuItem menuItem, Object dataItem)
		{
			DataTemplate result = null;
			if (this.ItemTemplateSelector != null)
			{
				result = this.ItemTemplateSelector.SelectTemplate(dataItem, menuItem);
			}
			if (this.ItemTemplate != null)
			{
				result = this.ItemTemplate;
			}
			return result;
		}

		/// <summary>
		/// Skipped in the designer. The menu's NonFirstLevelStyle is applied only when the
		/// container has no style yet, and it is set before the base call.
		/// </summary>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			C1MenuItem itemContainer = element as C1MenuItem;
			if (itemContainer != null && !PlatformIndependent.IsInDesignMode(this))
			{
				itemContainer.IsFirstLevel = false;

				if (itemContainer.Style == null && Menu.NonFirstLevelStyle != null)
					itemContainer.Style = Menu.NonFirstLevelStyle;
				base.PrepareContainerForItemOverride(element, item);

				// A context-menu behavior is passed on to every generated level; otherwise
				// children get the non-first-level behavior.
				if (this.MenuBehavior is C1ContextMenuItemBehavior)
					itemContainer.MenuBehavior = new C1ContextMenuItemBehavior(itemContainer);
				else
					itemContainer.MenuBehavior = new C1MenuItemNonFirstLevel(itemContainer);

				// bindings NonFirstLevelStyle properties
				itemContainer.SetBinding<C1MenuItem>(C1MenuItem.FontFamilyProperty, this, m => m.FontFamily);
				itemContainer.SetBinding<C1MenuItem>(C1MenuItem.FontSizeProperty, this, m => m.FontSize);
				itemContainer.SetBinding<C1MenuItem>(C1MenuItem.FontStretchProperty, this, m => m.FontStretch);
				itemContainer.SetBinding<C1MenuItem>(C1MenuItem.FontStyleProperty, this, m => m.FontStyle);
				itemContainer.SetBinding<C1MenuItem>(C1MenuItem.FontWeightProperty, this, m => m.FontWeight);
				itemContainer.SetBinding<C1MenuItem>(C1MenuItem.BackgroundProperty, this, m => m.Background);
				itemContainer.SetBinding<C1MenuItem>(C1MenuItem.ForegroundProperty, this, m => m.Foreground);
				// The header brushes of a child are bound to this item's Background and
				// Foreground, not to its HeaderBackground or HeaderForeground.
				itemContainer.SetBinding<C1MenuItem>(C1MenuItem.HeaderBackgroundProperty, this, m => m.Background);
				itemContainer.SetBinding<C1MenuItem>(C1MenuItem.HeaderForegroundProperty, this, m => m.Foreground);
				itemContainer.SetBinding<C1MenuItem>(C1MenuItem.BorderBrushProperty, this, m => m.BorderBrush);
				itemContainer.SetBinding<C1MenuItem>(C1MenuItem.OpacityProperty, this, m => m.Opacity);
				itemContainer.SetBinding<C1MenuItem>(C1MenuItem.HighlightedBackgroundProperty, this, m => m.HighlightedBackground);
				itemContainer.SetBinding<C1MenuItem>(C1MenuItem.OpenedBackgroundProperty, this, m => m.OpenedBackground);
				itemContainer.SetBinding<C1MenuItem>(C1MenuItem.SubMenuMaxHeightProperty, this, m => m.SubMenuMaxHeight);
				// Through this binding, disabling an item disables every container generated
				// beneath it.
				itemContainer.SetBinding<C1MenuItem>(IsEnabledProperty, this, m => m.IsEnabled);

				// Registers the new container in its group, with String.Empty as the previous
				// group.
				itemContainer.UpdateGroupChecks(String.Empty, itemContainer.GroupName);
			}
			// The check uses the data item rather than the container. Separators get Horizontal
			// orientation, the menu's SeparatorStyle and a Background bound to this item.
			C1Separator separator = item as C1Separator;
			if (separator != null)
			{
				separator.Orientation = Orientation.Horizontal;
				separator.Style = Menu.SeparatorStyle;
				// bindings Separators properties
				separator.SetBinding<C1MenuItem>(C1MenuItem.BackgroundProperty, this, m => m.Background);
			}
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new C1MenuItem();
		}

		/// <summary>
		/// Mirror of PrepareContainerForItemOverride: the container's group registration is moved
		/// to String.Empty after the base cleanup.
		/// </summary>
		protected override void ClearContainerForItemOverride(DependencyObject element, object item)
		{
			base.ClearContainerForItemOverride(element, item);
			C1MenuItem itemContainer = element as C1MenuItem;
			if (itemContainer != null && !PlatformIndependent.IsInDesignMode(this))
			{
				itemContainer.UpdateGroupChecks(itemContainer.GroupName, String.Empty);
			}
		}

		/// <summary>
		/// After the base update, every entry in the Items collection read before the call is
		/// re-initialized with this item as its parent presenter. Each C1MenuItem and each of its
		/// descendants is then re-registered under its unchanged group name and has its group
		/// checks reapplied. The group step is skipped when the root is not a C1Menu, while the
		/// presenter initialization still runs.
		/// </summary>
		protected override void OnItemsChanged(object e)
		{
			IList<object> oldItems = this.Items;
			base.OnItemsChanged(e);
			if (oldItems != null && !PlatformIndependent.IsInDesignMode(this))
			{
				// update group names
				C1Menu menu = RootPresenter as C1Menu;
				foreach (object obj in oldItems)
				{
					C1HierarchicalPresenter presenter = obj as C1HierarchicalPresenter;
					if (presenter != null)
					{
						presenter.InitializePresenter(null, this);
					}
					C1MenuItem item = obj as C1MenuItem;
					if (item != null && menu != null)
					{
						menu.MoveToGroupName(item.GroupName, item.GroupName, item);
						menu.UpdateGroupChecks(item);

						// update child items
						foreach (C1MenuItem child in item.ToList<C1MenuItem>())
						{
							menu.MoveToGroupName(child.GroupName, child.GroupName, child);
							menu.UpdateGroupChecks(child);
						}
					}
				}
			}
		}
		#endregion

		#endregion

		#region public properties

		/// <summary>
		/// Gets the current index of a C1MenuItem within its parent item
		/// or <see cref="C1.Xaml.C1Menu"/> owner.
		/// </summary>
		public int Index
		{
			// Position among the containers at the same level, found by searching that list for
			// this instance.
			get
			{
				return GetParentContainers<C1MenuItem>().IndexOf(this);
			}
		}

		internal C1MenuItem FirstLevelMenu
		{
			get
			{
				return GetFirstLevelMenu(this);
			}
		}

		/// <summary>
		/// Recursive climb through ParentItem; it expects an item with IsFirstLevel set somewhere
		/// above, because a null ParentItem reached first would be dereferenced.
		/// </summary>
		private C1MenuItem GetFirstLevelMenu(C1MenuItem currentItem)
		{
			if (currentItem.IsFirstLevel)
				return currentItem;
			else
				return GetFirstLevelMenu(currentItem.ParentItem);
		}
		#endregion

		#region ** object model
		/// <summary>
		/// Gets or sets the horizontal alignment of a given <see cref="C1.Xaml.C1MenuItem"/>.
		/// </summary>
		public TextAlignment TextAlignment
		{
			get
			{
				return (TextAlignment)GetValue(TextAlignmentProperty);
			}
			set
			{
				SetValue(TextAlignmentProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets text wrapping for a given <see cref="C1.Xaml.C1MenuItem"/>.
		/// </summary>
		public TextWrapping TextWrapping
		{
			get
			{
				return (TextWrapping)GetValue(TextWrappingProperty);
			}
			set
			{
				SetValue(TextWrappingProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the icon shown by the item.
		/// </summary>
		public object Icon
		{
			get { return GetValue(IconProperty); }
			set { SetValue(IconProperty, value); }
		}
		/// <summary>
		/// Static callbacks like this one cast the sender and forward the old value to the matching
		/// instance handler.
		/// </summary>
		private static void OnIconPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1MenuItem item = d as C1MenuItem;
			object oldValue = (object) e.OldValue;
			item.OnIconChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets a value indicating whether the submenu is open.
		/// </summary>
		public bool IsSubmenuOpen
		{
			get
			{
				return (bool)GetValue(IsSubmenuOpenProperty);
			}
			set
			{
				SetValue(IsSubmenuOpenProperty, value);
			}
		}
		private static void OnIsSubmenuOpenPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1MenuItem item = d as C1MenuItem;
			bool oldValue = (bool)e.OldValue;
			item.OnIsSubmenuOpenChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets a value indicating whether the submenu is open.
		/// </summary>
		internal bool IsSubmenuOpenVisual
		{
			get
			{
				return (bool)GetValue(IsSubmenuOpenVisualProperty);
			}
			set
			{
				SetValue(IsSubmenuOpenVisualProperty, value);
			}
		}
		/// <summary>
		/// Any change, in either direction, updates the Opened/Closed visual state with
		/// transitions.
		/// </summary>
		private static void OnIsSubmenuOpenVisualPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1MenuItem item = d as C1MenuItem;
			item.ChangeVisualStateOpened(true);
		}

		/// <summary>
		/// Gets or sets a value indicating whether the item can set check.
		/// </summary>
		public bool IsCheckable
		{
			get
			{
				return (bool)GetValue(IsCheckableProperty);
			}
			set
			{
				SetValue(IsCheckableProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the item is checked.
		/// </summary>
		public bool IsChecked
		{
			get
			{
				return (bool)GetValue(IsCheckedProperty);
			}
			set
			{
				SetValue(IsCheckedProperty, value);
			}
		}
		private static void OnIsCheckedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1MenuItem item = d as C1MenuItem;
			bool oldValue = (bool)e.OldValue;
			item.OnIsCheckedChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets a value indicating whether the item is highlighted.
		/// </summary>
		public bool IsHighlighted
		{
			get
			{
				return (bool)GetValue(IsHighlightedProperty);
			}
			set
			{
				SetValue(IsHighlightedProperty, value);
			}
		}
		/// <summary>
		/// The menu is notified before the visual state changes.
		/// </summary>
		private static void OnIsHighlightedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1MenuItem item = d as C1MenuItem;
			bool oldValue = (bool)e.OldValue;
			item.OnIsHighlightedChanged(oldValue);
			item.ChangeVisualStateHighlighted(true);
		}

		/// <summary>
		/// Gets or sets the group name.
		/// </summary>
		public string GroupName
		{
			get
			{
				return (string)GetValue(GroupNameProperty);
			}
			set
			{
				SetValue(GroupNameProperty, value);
			}
		}
		private static void OnGroupNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1MenuItem item = d as C1MenuItem;
			string oldValue = (string)e.OldValue;
			item.OnGroupNameChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the maximum height of the SubMenuPopup.
		/// </summary>
		public double SubMenuMaxHeight
		{
			get
			{
				return (double)GetValue(SubMenuMaxHeightProperty);
			}
			set
			{
				SetValue(SubMenuMaxHeightProperty, value);
			}
		}

		public ICommand Command
		{
			get
			{
				return (ICommand)this.GetValue(CommandProperty);
			}
			set
			{
				this.SetValue(CommandProperty, value);
			}
		}
		private static void OnCommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1MenuItem item = d as C1MenuItem;
			ICommand oldValue = (ICommand)e.OldValue;
			item.OnCommandChanged(oldValue);
		}

		public object CommandParameter
		{
			get
			{
				return this.GetValue(CommandParameterProperty);
			}
			set
			{
				this.SetValue(CommandParameterProperty, value);
			}
		}
		private static void OnCommandParameterPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1MenuItem item = d as C1MenuItem;
			object oldValue = (object)e.OldValue;
			item.OnCommandParameterChanged(oldValue);
		}

		public Visibility FocusCuesVisibility
		{
			get
			{
				return (Visibility)this.GetValue(FocusCuesVisibilityProperty);
			}
			set
			{
				this.SetValue(FocusCuesVisibilityProperty, value);
			}
		}

		public Visibility DisabledCuesVisibility
		{
			get
			{
				return (Visibility)this.GetValue(DisabledCuesVisibilityProperty);
			}
			set
			{
				this.SetValue(DisabledCuesVisibilityProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the background brush when the <see cref="C1.Xaml.C1MenuItem"/> is highlighted.
		/// </summary>
		public Brush HighlightedBackground
		{
			get
			{
				return (Brush)GetValue(HighlightedBackgroundProperty);
			}
			set
			{
				SetValue(HighlightedBackgroundProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the background brush when the <see cref="C1.Xaml.C1MenuItem"/> is opened.
		/// </summary>
		public Brush OpenedBackground
		{
			get
			{
				return (Brush)GetValue(OpenedBackgroundProperty);
			}
			set
			{
				SetValue(OpenedBackgroundProperty, value);
			}
		}

		public Brush HeaderBackground
		{
			get
			{
				return (Brush)this.GetValue(HeaderBackgroundProperty);
			}
			set
			{
				this.SetValue(HeaderBackgroundProperty, value);
			}
		}

		public Brush HeaderForeground
		{
			get
			{
				return (Brush)this.GetValue(HeaderForegroundProperty);
			}
			set
			{
				this.SetValue(HeaderForegroundProperty, value);
			}
		}
		#endregion
		
		#region ** ctor
		/// <summary>
		/// The item's own enabled state, kept so SetIsEnableFromMenu can restore it; starts at true
		/// and is refreshed after the template applies.
		/// </summary>
		private bool _isEnabled = true;
		public C1MenuItem()
		{
			this.DefaultStyleKey = typeof(C1MenuItem);
			this.SetCustomDefaultValues();
		}
		#endregion

		#region ApplyTemplate

		/// <summary>
		/// Detaches the Icon from the previous template's MenuIcon part before new parts are
		/// fetched, so an element used as the Icon can be placed in the new part; a XAML element
		/// can have only one parent.
		/// </summary>
		private void OnBeforeApplyTemplate()
		{
			if (_elementMenuIcon != null)
				_elementMenuIcon.Content = null;
		}

		/// <summary>
		/// Parts are fetched and verified, and each part's initializer runs as soon as that part is
		/// found. Any verification error marks the template as not loaded and then returns or
		/// throws; success sets the initial visual states and syncs the parts with the current
		/// property values.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			OnBeforeApplyTemplate();
			
			// Collects messages from VerifyTemplateChild for missing or mistyped parts; an empty
			// string means every part passed.
			string errors = string.Empty;

			base.OnApplyTemplate();
			_isLoaded = true;

			// bind default part
			_elementHeaderPanel = GetTemplateChild<Grid>(HeaderPanelElementName, true, ref errors);
			// HeaderPanel, SubItemsPopup and SubItemsPresenter are fetched as required; the other
			// parts are optional and may be null.
			if (_elementHeaderPanel != null) 
				InitializeHeaderPanelPart();
			
			// optional parts
			_elementExpandIcon = GetTemplateChild<Shape>(ExpandIconElementName, false, ref errors);
			_elementMenuIcon = GetTemplateChild<ContentControl>(MenuIconElementName, false, ref errors);
			if (_elementMenuIcon != null)
				InitializeMenuIconPart();
			_elementCheckIcon = GetTemplateChild<FrameworkElement>(CheckIconElementName, false, ref errors);
			_elementSubItemsPopup = GetTemplateChild<Popup>(SubItemsPopupElementName, true, ref errors);
			if (_elementSubItemsPopup != null) 
				InitializeSubItemsPopupPart();

			_elementSubItemsPresenter = GetTemplateChild<ItemsPresenter>(SubItemsPresenterElementName, true, ref errors);

			_elementHExpandIcon = GetTemplateChild<Shape>(HExpandIconElementName, false, ref errors);
			_elementVExpandIcon = GetTemplateChild<Shape>(VExpandIconElementName, false, ref errors);
			
			// Errors with no template return silently; in the designer they are tolerated;
			// otherwise an InvalidOperationException lists the details.
			if (!String.IsNullOrEmpty(errors))
			{
				// report error
				_templateLoadedProperly = false;
				_isLoaded = false;
				if (Template == null)
					return;

				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, 
						"Template cannot be applied to C1MenuItem.\nDetails: {0}", errors));
				}
			}
			else
			{
				// Visual states are set without transitions so the first appearance does not
				// animate.
				_templateLoadedProperly = true;
				this.ChangeVisualStateOpened(false);
				this.ChangeVisualStateHighlighted(false);
				OnAfterApplyTemplate();
			}
		}

		/// <summary>
		/// Looks up the named child, records an error if it is required and absent or of the wrong
		/// type, and returns it cast to T, which gives null when it is missing or mistyped.
		/// </summary>
		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			DependencyObject child = base.GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return child as T;
		}

		/// <summary>
		/// Same verification as GetTemplateChild, but for an entry in the root element's Resources,
		/// labeled as a resource in error messages.
		/// </summary>
		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			object resource = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
			return resource as T;
		}

		/// <summary>
		/// Shortcut for fetching a Storyboard resource.
		/// </summary>
		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}
		#endregion
	}
}
