using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Linq.Expressions;
using System.Collections.Specialized;
using System.Globalization;

namespace C1.Silverlight
{    
    /// <summary>
	/// Represents an item in the C1Menu control.
	/// </summary>
    [TemplateVisualState(Name = "Highlighted", GroupName = "HighlightedStates")]
    [TemplateVisualState(Name = "Opened", GroupName = "OpenedStates")]
    [TemplateVisualState(Name = "Closed", GroupName = "OpenedStates")]
	[TemplatePart(Name = "SubItemsPresenter", Type = typeof(ItemsPresenter))]
	[TemplatePart(Name = "HeaderPanel", Type = typeof(Grid))]
	[TemplatePart(Name = "ExpandIcon", Type = typeof(Shape))]
	[TemplatePart(Name = "MenuIcon", Type = typeof(ContentControl))]
	[TemplatePart(Name = "CheckIcon", Type = typeof(FrameworkElement))]
	[TemplatePart(Name = "SubItemsPopup", Type = typeof(Popup))]
	[TemplateVisualState(Name = "NonHighlighted", GroupName = "HighlightedStates")]
	[TemplatePart(Name = "HExpandIcon", Type = typeof(Shape))]
	[TemplatePart(Name = "VExpandIcon", Type = typeof(Shape))]
    public class C1MenuItem : C1HierarchicalPresenter
    {
		internal bool _isLoaded = false;
		internal bool _templateLoadedProperly = false;

		internal const string HeaderPanelElementName = "HeaderPanel";
		internal const string ExpandIconElementName = "ExpandIcon";
		internal const string MenuIconElementName = "MenuIcon";
		internal const string CheckIconElementName = "CheckIcon";
		internal const string SubItemsPopupElementName = "SubItemsPopup";
		internal const string SubItemsPresenterElementName = "SubItemsPresenter";
		internal const string HExpandIconElementName = "HExpandIcon";
		internal const string VExpandIconElementName = "VExpandIcon";

		internal Grid _elementHeaderPanel = null;
		internal Shape _elementExpandIcon = null;
		internal ContentControl _elementMenuIcon = null;
		internal FrameworkElement _elementCheckIcon = null;
		internal Popup _elementSubItemsPopup = null;
		internal ItemsPresenter _elementSubItemsPresenter = null;
		internal Shape _elementHExpandIcon = null;
		internal Shape _elementVExpandIcon = null;

        #region ** properties
        
		/// <summary>
		/// Gets or sets the text alignment.
		/// </summary>
		public TextAlignment TextAlignment
		{
			get { return (TextAlignment)GetValue(TextAlignmentProperty); }
			set { SetValue(TextAlignmentProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="TextAlignment"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TextAlignmentProperty =
			DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(C1MenuItem), null);

		/// <summary>
		/// Gets or sets the text decorations.
		/// </summary>
		public TextDecorationCollection TextDecorations
		{
			get { return (TextDecorationCollection)GetValue(TextDecorationsProperty); }
			set { SetValue(TextDecorationsProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="TextDecorations"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TextDecorationsProperty =
			DependencyProperty.Register("TextDecorations", typeof(TextDecorationCollection), typeof(C1MenuItem), null);
		
		/// <summary>
		/// Gets or sets the text wrapping.
		/// </summary>
		public TextWrapping TextWrapping
		{
			get { return (TextWrapping)GetValue(TextWrappingProperty); }
			set { SetValue(TextWrappingProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="TextWrapping"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TextWrappingProperty =
			DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(C1MenuItem), null);


        internal C1MenuItemBehavior MenuBehavior
        {
            get;            
            set;
        }
        /// <summary>
        /// Gets the parent menu item.
        /// </summary>
        public C1MenuItem ParentItem
        {
            get
            {
				// If ParentPresenter is set but is not a C1MenuItem, such as the C1Menu at the
				// root, the result is null instead of an exception.
				if (ParentPresenter != null)
					return ParentPresenter as C1MenuItem;

				throw new InvalidOperationException ("C1MenuItem must be initialized in order to perform this action");                
            }
        }        

        /// <summary>
		/// Gets the parent menu item. 
		/// Please replace this property with "ParentItem"
		/// </summary>
		[Obsolete("The Parent property overload is obsolete, use the ParentItem property instead.")]
        public C1MenuItem Parent
        {
            get
            {
                return ParentItem;
            }            
        }

		/// <summary>
		/// Gets the menu this item belongs to.
		/// </summary>
		public C1Menu Menu
		{
			get
			{
				// The root must be a C1Menu. A different root, or none at all, throws, and so does
				// every member that reads Menu.
				if (RootPresenter != null)
				{
					if (RootPresenter is C1Menu)
						return (C1Menu)RootPresenter;

					throw new InvalidOperationException("C1MenuItem must be child of a C1Menu control");
				}

				throw new InvalidOperationException("C1MenuItem must be initialized in order to perform this action");
			}
		}
				
		/// <summary>
		/// Gets or sets the icon of the item.
		/// </summary>
		public object Icon
		{
			get { return GetValue(IconProperty); }
			set { SetValue(IconProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="Icon"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IconProperty =
			DependencyProperty.Register("Icon", typeof(object), typeof(C1MenuItem), new PropertyMetadata((d, e) =>
			{
				C1MenuItem source = d as C1MenuItem;
				object oldValue = (object)e.OldValue;
				source.OnIconChanged(       oldValue);
			}));

		private void OnIconChanged(object oldValue)
		{
			if (_elementMenuIcon != null)
				_elementMenuIcon.Content = this.Icon;
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the submenu is open.
		/// </summary>
		public bool IsSubmenuOpen
		{
			get { return (bool)GetValue(IsSubmenuOpenProperty); }
			set { SetValue(IsSubmenuOpenProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="IsSubmenuOpen"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsSubmenuOpenProperty =
			DependencyProperty.Register("IsSubmenuOpen", typeof(bool), typeof(C1MenuItem), new PropertyMetadata(false, (d, e) =>
			{
				C1MenuItem source = d as C1MenuItem;
				bool oldValue = (bool)e.OldValue;
				source.OnIsSubmenuOpenChanged(       oldValue);
			}));
		private void OnIsSubmenuOpenChanged(bool oldValue)
		{
			// Before the template is loaded no parts exist, so open and close are skipped;
			// OnAfterApplyTemplate replays the change with oldValue false once the parts are
			// found.
			if (_isLoaded)
			{
				// The open visual state and the forced mouse-over follow IsSubmenuOpen only when
				// there are sub items, so an empty item set open never shows as opened.
				IsSubmenuOpenVisual = this.ForceMouseOver = IsSubmenuOpen && HasItems;
				if (IsSubmenuOpen)
				{					
					Open();
					SourcedEventArgs se = new SourcedEventArgs();
					se.Source = this;
					OnSubmenuOpened(se);
				}
				else
				{					
					Close();
					SourcedEventArgs se = new SourcedEventArgs();
					se.Source = this;
					OnSubmenuClosed(se);
				}
			}
		}

		// ChangeVisualStateOpened method must be called whenever OpenedStates change.
		internal bool IsSubmenuOpenVisual
		{
			get { return (bool)GetValue(IsSubmenuOpenVisualProperty); }
			set { SetValue(IsSubmenuOpenVisualProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="IsSubmenuOpenVisual"/> dependency property.
		/// </summary>
		internal static readonly DependencyProperty IsSubmenuOpenVisualProperty =
			DependencyProperty.Register("IsSubmenuOpenVisual", typeof(bool), typeof(C1MenuItem), new PropertyMetadata(false, (d, e) =>
			{
				C1MenuItem source = d as C1MenuItem;
				source.ChangeVisualStateOpened(true);
			}));

		/// <summary>Gets or sets a value that indicates whether is checkable.</summary>
		/// <value>True if is checkable; otherwise, false.</value>
		public bool IsCheckable
		{
			get { return (bool)GetValue(IsCheckableProperty); }
			set { SetValue(IsCheckableProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="IsCheckable"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsCheckableProperty =
			DependencyProperty.Register("IsCheckable", typeof(bool), typeof(C1MenuItem), null);

		/// <summary>Gets or sets a value that indicates whether is checked.</summary>
		/// <value>True if is checked; otherwise, false.</value>
		public bool IsChecked
		{
			get { return (bool)GetValue(IsCheckedProperty); }
			set { SetValue(IsCheckedProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="IsChecked"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsCheckedProperty =
			DependencyProperty.Register("IsChecked", typeof(bool), typeof(C1MenuItem), new PropertyMetadata(false, (d, e) =>
			{
				C1MenuItem source = d as C1MenuItem;
				bool oldValue = (bool)e.OldValue;
				source.OnIsCheckedChanged(       oldValue);
			}));
		private void OnIsCheckedChanged(bool oldValue)
		{
			// The check icon and the Checked and Unchecked events depend on IsCheckable and a
			// loaded check icon; without the template part a change raises no event.
			if (IsCheckable && _elementCheckIcon != null)
			{
				if (IsChecked)
				{
					_elementCheckIcon.Visibility = Visibility.Visible;
					this.OnChecked(new SourcedEventArgs() { Source = this });
				}
				else
				{
					_elementCheckIcon.Visibility = Visibility.Collapsed;
					this.OnUnchecked(new SourcedEventArgs() { Source = this });
				}
			}

			// Group checks are refreshed on every change, including for items that are not
			// checkable or have no check icon, so other items in the group stay in step.
			var menu = this.RootPresenter as C1Menu;
			if (menu != null)
				menu.UpdateGroupChecks(this);
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the item is highlighted.
		/// </summary>
		public bool IsHighlighted
		{
			get { return (bool)GetValue(IsHighlightedProperty); }
			set { SetValue(IsHighlightedProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="IsHighlighted"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsHighlightedProperty =
			DependencyProperty.Register("IsHighlighted", typeof(bool), typeof(C1MenuItem), new PropertyMetadata(false, (d, e) =>
			{
				C1MenuItem source = d as C1MenuItem;
				bool oldValue = (bool)e.OldValue;
				source.OnIsHighlightedChanged(               oldValue);
				source.ChangeVisualStateHighlighted(true);
			}));

		private void OnIsHighlightedChanged(bool oldValue)
		{
			// Only a change from false to true on a loaded item takes the menu's highlight;
			// clearing the highlight leaves the menu's HighlightedItem as it is.
			if (_isLoaded && !oldValue && IsHighlighted)
			{
				this.Menu.HighlightedItem = this;
			}
		}

		/// <summary>Gets or sets the group name.</summary>
		/// <value>The group name.</value>
		public string GroupName
		{
			get { return (string)GetValue(GroupNameProperty); }
			set { SetValue(GroupNameProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="GroupName"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty GroupNameProperty =
			DependencyProperty.Register("GroupName", typeof(string), typeof(C1MenuItem), new PropertyMetadata((d, e) =>
			{
				C1MenuItem source = d as C1MenuItem;
				string oldGroup = (string)e.OldValue;
				source.OnGroupNameChanged(       oldGroup);
			}));
		private void OnGroupNameChanged(string oldGroup)
		{
			// Before loading, group membership is left alone; PrepareContainerForItemOverride and
			// OnItemsChanged register the group later.
			if (_isLoaded)
				UpdateGroupChecks(oldGroup, this.GroupName);
		}
		internal void UpdateGroupChecks(string oldGroup, string newGroup)
		{
			this.Menu.MoveToGroupName(oldGroup, newGroup, this);
			this.Menu.UpdateGroupChecks(this);
		}
		
		/// <summary>
		/// Gets or sets the maximum height of the submenu.
		/// </summary>
		public double SubMenuMaxHeight
		{
			get { return (double)GetValue(SubMenuMaxHeightProperty); }
			set { SetValue(SubMenuMaxHeightProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="SubMenuMaxHeight"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SubMenuMaxHeightProperty =
			DependencyProperty.Register("SubMenuMaxHeight", typeof(double), typeof(C1MenuItem), new PropertyMetadata(double.PositiveInfinity));

		/// <summary>
		/// Gets or sets the command executed when the item is clicked.
		/// </summary>
		public ICommand Command
		{
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="Command"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CommandProperty =
			DependencyProperty.Register("Command", typeof(ICommand), typeof(C1MenuItem), new PropertyMetadata((d, e) =>
			{
				C1MenuItem source = d as C1MenuItem;
				ICommand oldValue = (ICommand)e.OldValue;
				source.OnCommandChanged(oldValue);
			}));

		private void OnCommandChanged(ICommand oldValue)
		{
			// The handler moves from the old command to the new one, so a replaced command no
			// longer holds this item through CanExecuteChanged.
			if (oldValue != null)
				oldValue.CanExecuteChanged -= new EventHandler(this.RefreshCommandCanExecute);

			if (this.Command != null)
				this.Command.CanExecuteChanged += new EventHandler(this.RefreshCommandCanExecute);

			this.RefreshCommandCanExecute(this, EventArgs.Empty);
		}

		/// <summary>
		/// Gets or sets the parameter passed to the command.
		/// </summary>
		public object CommandParameter
		{
			get { return GetValue(CommandParameterProperty); }
			set { SetValue(CommandParameterProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="CommandParameter"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CommandParameterProperty =
			DependencyProperty.Register("CommandParameter", typeof(object), typeof(C1MenuItem), new PropertyMetadata((d, e) =>
			{
				C1MenuItem source = d as C1MenuItem;
                object oldValue = (object)e.OldValue;
                source.OnCommandParameterChanged(oldValue);
			}));

        private void OnCommandParameterChanged(object oldValue)
        {
            this.RefreshCommandCanExecute(this, EventArgs.Empty);
        }
		/// <summary>
		/// Gets or sets the visibility of the focus cues.
		/// </summary>
		public Visibility FocusCuesVisibility
		{
			get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
			set { SetValue(FocusCuesVisibilityProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="FocusCuesVisibility"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FocusCuesVisibilityProperty =
			DependencyProperty.Register("FocusCuesVisibility", typeof(Visibility), typeof(C1MenuItem), new PropertyMetadata(Visibility.Visible));

		/// <summary>
		/// Gets or sets the visibility of the disabled cues.
		/// </summary>
		public Visibility DisabledCuesVisibility
		{
			get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
			set { SetValue(DisabledCuesVisibilityProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="DisabledCuesVisibility"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DisabledCuesVisibilityProperty =
			DependencyProperty.Register("DisabledCuesVisibility", typeof(Visibility), typeof(C1MenuItem), new PropertyMetadata(Visibility.Visible));

		/// <summary>
		/// Gets or sets the background brush used when the item is highlighted.
		/// </summary>
		public Brush HighlightedBackground
		{
			get { return (Brush)GetValue(HighlightedBackgroundProperty); }
			set { SetValue(HighlightedBackgroundProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="HighlightedBackground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HighlightedBackgroundProperty =
			DependencyProperty.Register("HighlightedBackground", typeof(Brush), typeof(C1MenuItem), null);

		/// <summary>
		/// Gets or sets the background brush used when the submenu is open.
		/// </summary>
		public Brush OpenedBackground
		{
			get { return (Brush)GetValue(OpenedBackgroundProperty); }
			set { SetValue(OpenedBackgroundProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="OpenedBackground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OpenedBackgroundProperty =
			DependencyProperty.Register("OpenedBackground", typeof(Brush), typeof(C1MenuItem), null);

		/// <summary>
		/// Gets or sets the background brush of the header.
		/// </summary>
		public Brush HeaderBackground
		{
			get { return (Brush)GetValue(HeaderBackgroundProperty); }
			set { SetValue(HeaderBackgroundProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="HeaderBackground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderBackgroundProperty =
			DependencyProperty.Register("HeaderBackground", typeof(Brush), typeof(C1MenuItem), null);

		/// <summary>
		/// Gets or sets the foreground brush of the header.
		/// </summary>
		public Brush HeaderForeground
		{
			get { return (Brush)GetValue(HeaderForegroundProperty); }
			set { SetValue(HeaderForegroundProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="HeaderForeground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderForegroundProperty =
			DependencyProperty.Register("HeaderForeground", typeof(Brush), typeof(C1MenuItem), null);
		private void RefreshCommandCanExecute(object sender, EventArgs e)
		{
			this.RefreshCommandIsEnableProperty();
		}
		private void RefreshCommandIsEnableProperty()
		{
			// A disabled item always goes to the Disabled state. An enabled item goes to Disabled
			// while its command cannot run, and its header stops taking hits in that case as well.
			if (this.IsEnabled)
			{
				// With no command the item counts as able to run.
				bool commandCanExecute = this.Command == null ? true : this.Command.CanExecute(this.CommandParameter);
				if (commandCanExecute)
				{
                    if (this._elementHeaderPanel != null)
						this._elementHeaderPanel.IsHitTestVisible = true;
					VisualStateHelper.GoToState(this, "Normal", true);
				}
				else
				{
                    if (this._elementHeaderPanel != null)
						this._elementHeaderPanel.IsHitTestVisible = false;
					VisualStateHelper.GoToState(this, "Disabled", true);
				}
			}
			else
				VisualStateHelper.GoToState(this, "Disabled", true);
		}

		/// <summary>Gets the bounds.</summary>
		/// <value>The bounds.</value>
		internal Rect Bounds
		{
			get
			{
				FrameworkElement relativeToElement = this.Menu;
				// This needs the header panel part and a Menu root; before the template is loaded
				// the panel is null and the call throws.
				Point pos = this._elementHeaderPanel.C1TransformToVisual(relativeToElement).Transform(new Point(0, 0));
				return new Rect(pos.X, pos.Y, this._elementHeaderPanel.ActualWidth, this._elementHeaderPanel.ActualHeight);
			}
		}

		/// <summary>Gets or sets a value indicating whether this item belongs to the first level of the menu.</summary>
		/// <value>True if this is a first level item; otherwise, false.</value>
		internal bool IsFirstLevel
		{
			get;
			set;
		}

		/// <summary>Gets the first level menu this submenu is hanging from.</summary>
		/// <value>The first level menu this submenu is hanging from.</value>
		internal C1MenuItem FirstLevelMenu
		{
			get
			{
				return this.GetFirstLevelMenu(this);
			}
		}
		/// <summary>
		/// This recurses through ParentItem until it reaches an item flagged IsFirstLevel.
		/// ParentItem throws when an item has no parent presenter, so an item detached before
		/// reaching the first level fails there.
		/// </summary>
		private C1MenuItem GetFirstLevelMenu(C1MenuItem currentItem)
		{
			if (currentItem.IsFirstLevel)
				return currentItem;
			else
				return GetFirstLevelMenu(currentItem.ParentItem);
		}
		#endregion

		#region ** fields
		private void SetCustomDefaultValues()
		{
			MouseEnter += new MouseEventHandler(this.OnMouseEnter);
            this.MouseLeave += (s, e) =>
            {
                this.IsMouseOver = false;
            };
			// Menu items are kept out of tab order; the menu itself takes focus for keyboard
			// handling.
			this.IsTabStop = false;
			this.Loaded += (sender, e) =>
			{
				this.RefreshCommandIsEnableProperty();
			};
		}
		#endregion

		#region ** events
		/// <summary>
		/// Occurs when the menu item is clicked.
		/// </summary>
		public event EventHandler<SourcedEventArgs> Click;
		/// <summary>
		/// Occurs after the submenu of this menu item is displayed.
		/// </summary>
		public event EventHandler<SourcedEventArgs> SubmenuOpened;
		/// <summary>
		/// Occurs when the sub menu of this menu item closes.
		/// </summary>
		public event EventHandler<SourcedEventArgs> SubmenuClosed;
		/// <summary>
		/// Occurs before the submenu of this menu item is displayed, allowing the action to be cancelled.
		/// </summary>
		public event EventHandler<CancelSourceEventArgs> SubmenuOpening;
		/// <summary>
		/// Occurs before the submenu of this menu item is closed, allowing the action to be cancelled.
		/// </summary>
		public event EventHandler<CancelSourceEventArgs> SubmenuClosing;
		/// <summary>
		/// Occurs when the menu item is checked.
		/// </summary>
		public event EventHandler<SourcedEventArgs> Checked;
		/// <summary>
		/// Occurs when the menu item is unchecked.
		/// </summary>
		public event EventHandler<SourcedEventArgs> Unchecked;

		#endregion

		#region ** private and internal behavior
		/// <summary>
		/// Raises the <see cref="SubmenuOpened"/> event.
		/// Indicates that the submenu of this menu item has been displayed.
		/// </summary>
		/// <param name="e">A <see cref="SourcedEventArgs"/> that contains the event data.</param>
		protected virtual void OnSubmenuOpened(SourcedEventArgs e)
		{
			if (this.SubmenuOpened != null)
			{
				this.SubmenuOpened(this, e);
			}
			this.Menu.OnItemOpened(e);
		}
		/// <summary>
		/// Raises the <see cref="SubmenuClosed"/> event.
		/// Indicates that the submenu of this menu item is now closed.
		/// </summary>
		/// <param name="e">A <see cref="SourcedEventArgs"/> that contains the event data.</param>
		protected virtual void OnSubmenuClosed(SourcedEventArgs e)
		{
			if (this.SubmenuClosed != null)
			{
				this.SubmenuClosed(this, e);
			}
			this.Menu.OnItemClosed(e);
		}
		/// <summary>
		/// Raises the <see cref="Click"/> event.
		/// </summary>
		/// <param name="e">A <see cref="SourcedEventArgs"/> that contains the event data.</param>
		protected virtual void OnClick(SourcedEventArgs e)
		{
			// Click handlers and the menu run before the command, and the command is checked again
			// at that point, so a handler may disable it first.
			if (this.Click != null)
			{
				this.Click(this, e);
			}

			this.Menu.OnItemClick(e);

			// Command
			if (this.Command != null && this.IsEnabled && this.Command.CanExecute(this.CommandParameter))
			{
				this.Command.Execute(this.CommandParameter);
			}
		}

		/// <summary>
		/// Raises the <see cref="SubmenuClosing"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CancelSourceEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnSubmenuClosing(CancelSourceEventArgs e)
		{
			// Closing runs depth first: every child is asked to close its own submenu before this
			// item, and one cancelling child is enough to cancel this close too.
			if (this.IsSubmenuOpen)
			{
				bool isCancel = false;
				foreach (var item in this.MenuItems)
				{
					var cse = new CancelSourceEventArgs() { Source = item, Cancel = false };
					item.OnSubmenuClosing(cse);
					isCancel = (isCancel || cse.Cancel);
				}
				// The child result is written before this item's handlers run, so a SubmenuClosing
				// handler sees a cancel raised by a child and may still clear it.
				e.Cancel = isCancel;

				if (this.SubmenuClosing != null)
				{
					this.SubmenuClosing(this, e);
				}
				this.Menu.OnItemClosing(e);

				// IsSubmenuOpen is set only after the item handlers and the menu have had their
				// say; setting it runs Close and raises SubmenuClosed.
				if (!e.Cancel)
				{
					this.IsSubmenuOpen = false;
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="SubmenuOpening"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CancelSourceEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnSubmenuOpening(CancelSourceEventArgs e)
		{
			// When the submenu is already open nothing runs, so a repeated open request raises no
			// second SubmenuOpening.
			if (!this.IsSubmenuOpen)
			{
				if (this.SubmenuOpening != null)
				{
					this.SubmenuOpening(this, e);
				}
				this.Menu.OnItemOpening(e);

				if (!e.Cancel)
				{
					this.IsSubmenuOpen = true;
				}

				// truncate long lists dropped down
				if (this.GetTemplateChild("_contentControl") is ContentControl contentControl
                    && contentControl.GetBindingExpression(FrameworkElement.MaxHeightProperty) == null
                    && contentControl.MaxHeight > this.SubMenuMaxHeight)
				{
					contentControl.MaxHeight = this.SubMenuMaxHeight;
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="Checked"/> event.
		/// </summary>
		/// <param name="e">A <see cref="SourcedEventArgs"/> that contains the event data.</param>
		protected virtual void OnChecked(SourcedEventArgs e)
		{
			if (this.Checked != null)
			{
				this.Checked(this, e);
			}

			this.Menu.OnItemChecked(e);
		}

		/// <summary>
		/// Raises the <see cref="Unchecked"/> event.
		/// </summary>
		/// <param name="e">A <see cref="SourcedEventArgs"/> that contains the event data.</param>
		protected virtual void OnUnchecked(SourcedEventArgs e)
		{
			if (this.Unchecked != null)
			{
				this.Unchecked(this, e);
			}

			this.Menu.OnItemUnchecked(e);
		}		

		/// <summary>
		/// Initializes the Menu Icon part.
		/// </summary>
		private void InitializeMenuIconPart()
		{
			this._elementMenuIcon.Content = this.Icon;
		}


		private void OnBeforeApplyTemplate()
		{
			if (_elementMenuIcon != null)
				_elementMenuIcon.Content = null;
		}
		private void OnAfterApplyTemplate()
		{
			if (this._templateLoadedProperly)
			{
				if (this._elementExpandIcon != null)
					this._elementExpandIcon.Visibility = this.HasItems ? Visibility.Visible : Visibility.Collapsed;

				if (this._elementCheckIcon != null)
					this._elementCheckIcon.Visibility = this.IsCheckable && this.IsChecked ? Visibility.Visible : Visibility.Collapsed;

				// update IsSubmenuOpenVisual-related states
				if (this.IsSubmenuOpen)
					this.OnIsSubmenuOpenChanged(false);

				// update IsHighlighted-related states
				if (this.IsHighlighted)
					this.OnIsHighlightedChanged(false);
			}
		}

		/// <summary>
		/// This is used internally. Do not use.
		/// Handles the MouseEnter event.
		/// </summary>
		/// <remarks>
		/// This is used by inherited classes.
		/// </remarks>
		/// <param name="sender">Sender object.</param>
		/// <param name="e">Event arguments.</param>
		protected internal virtual void OnMouseEnter(object sender, MouseEventArgs e)
		{
			this.IsMouseOver = true;

			// With no behavior the item is marked as under the mouse but is not highlighted.
			if (this.MenuBehavior == null)
				return;

			this.MenuBehavior.OnMouseEnter(sender, e);

			// Change state to highlighted
            this.IsHighlighted = this.IsMouseOver;
		}

		/// <summary>
		/// This is used internally. Do not use.
		/// Handles the MouseLeave event.
		/// </summary>
		/// <remarks>
		/// This is used by inherited classes.
		/// </remarks>
		/// <param name="sender">Sender object.</param>
		/// <param name="e">Event arguments.</param>
		protected internal virtual void OnMouseLeave(object sender, MouseEventArgs e)
		{
			if (this.MenuBehavior == null)
				return;

			this.MenuBehavior.OnMouseLeave(sender, e);

            this.IsHighlighted = this.IsMouseOver;
		}

        /// <summary>
        /// This is used internally.
        /// Handles the MouseRightButtonDown event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonDown(e);

            // The right button is marked handled, so the press does not reach elements outside the
            // item.
            e.Handled = true;
        }

		/// <summary>
		/// This is used internally. Do not use.
		/// Handles a click or tap on the item header.
		/// </summary>
		/// <remarks>
		/// This is used by inherited classes.
		/// </remarks>
		/// <param name="sender">Sender object.</param>
		/// <param name="e">Event arguments.</param>
		protected internal virtual void OnMouseClick(object sender, MouseEventArgs e)
		{
			if (this.IsCheckable)
			{
				// The check flips before the behavior and Click run, so Click handlers already see
				// the new IsChecked.
				this.IsChecked = !this.IsChecked;
			}
            // MenuBehavior is not null-checked here, unlike the mouse enter and leave handlers.
            this.MenuBehavior.OnMouseClick(sender, e);

			// focus this control for accessibility (keyboard support)
			this.Menu.Focus();

			SourcedEventArgs se = new SourcedEventArgs();
			se.Source = this;
			this.OnClick(se);
		}

		#region ** "Check" behavior

		internal void CollapseSibling()
		{
			var menu = this.GetParentContainers<C1MenuItem>();
			foreach (var item in menu)
			{
				if (item != this)
				{
					item.OnSubmenuClosing(new CancelSourceEventArgs() { Source = item, Cancel = false });
				}
			}
		}
		#endregion

		#endregion

		#region ** visual states helpers

		// Invokes all the state change methods.
		protected void ChangeVisualStateOpened(bool useTransitions)
		{
			if (this.IsSubmenuOpenVisual)
				VisualStateHelper.GoToState(this, "Opened", useTransitions);

			if (!this.IsSubmenuOpenVisual)
				VisualStateHelper.GoToState(this, "Closed", useTransitions);
		}

		// Invokes all the state change methods.
		protected void ChangeVisualStateHighlighted(bool useTransitions)
		{
			if (this.IsHighlighted)
				VisualStateHelper.GoToState(this, "Highlighted", useTransitions);

			if (!this.IsHighlighted)
				VisualStateHelper.GoToState(this, "NonHighlighted", useTransitions);
		}



		#endregion

		#region ** constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="C1MenuItem"/> class.
		/// </summary>
		public C1MenuItem()
		{
			this.DefaultStyleKey = typeof(C1MenuItem);
			this.Loaded += (sender, e) =>
			{
				this.ChangeVisualStateOpened(false);
				this.ChangeVisualStateHighlighted(false);
			};

			SetCustomDefaultValues();
		}
		#endregion

		#region ** OnApplyTemplate
        /// <summary>
        /// Looks up the template parts and initializes them after the template has been applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The icon content is cleared before the new template is read, so the old icon part
            // lets go of Icon before the new part takes it.
            this.OnBeforeApplyTemplate();

            string errorMessage = string.Empty;

            base.OnApplyTemplate();
            // _isLoaded is set before the parts are looked up because popup setup and the replayed
            // states depend on it; it is reset when a required part is missing.
            _isLoaded = true;
            _elementHeaderPanel = this.GetTemplateChild<Grid>(HeaderPanelElementName, true, ref errorMessage);
            if (_elementHeaderPanel != null)
                InitializeHeaderPanelPart();

            _elementExpandIcon = this.GetTemplateChild<Shape>(ExpandIconElementName, false, ref errorMessage);
            _elementMenuIcon = this.GetTemplateChild<ContentControl>(MenuIconElementName, false, ref errorMessage);
            if (_elementMenuIcon != null)
                InitializeMenuIconPart();

            _elementCheckIcon = this.GetTemplateChild<FrameworkElement>(CheckIconElementName, false, ref errorMessage);
            _elementSubItemsPopup = this.GetTemplateChild<Popup>(SubItemsPopupElementName, true, ref errorMessage);
            if (_elementSubItemsPopup != null)
                InitializeSubItemsPopupPart();

            _elementSubItemsPresenter = this.GetTemplateChild<ItemsPresenter>(SubItemsPresenterElementName, true, ref errorMessage);
            _elementHExpandIcon = this.GetTemplateChild<Shape>(HExpandIconElementName, false, ref errorMessage);
            _elementVExpandIcon = this.GetTemplateChild<Shape>(VExpandIconElementName, false, ref errorMessage);
            // HeaderPanel, SubItemsPopup and SubItemsPresenter are required. When one is missing
            // the item stays unloaded and, outside the designer, a non-null template throws.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                // If required GetTemplateChild return null errorMessage is not empty string
                _templateLoadedProperly = false;
                _isLoaded = false;
                if (this.Template != null)
                { 
                    if (!PlatformIndependent.IsInDesignMode(this))
                        throw new InvalidOperationException(
                            string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1MenuItem.\nDetails: {0}", errorMessage));
                }
            }
            else
            {
                _templateLoadedProperly = true;
                this.ChangeVisualStateOpened(false);
                this.ChangeVisualStateHighlighted(false);
                this.OnAfterApplyTemplate();
            }
        }
        #endregion

        #region ** Methods to work with template

        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {

            var child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            var resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;

        }
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
		
		#endregion		
		#region ** FrameworkElements

		/// <summary>
		/// Gets the index.
		/// </summary>
		/// <value>The index.</value>
		public int Index
		{
			// The value is -1 when this item is not among the parent's containers.
			get { return this.GetParentContainers<C1MenuItem>().IndexOf(this); }
		}
		#endregion

		#region ** Logic

		/// <summary>
		/// Handles the Key event. Used internally.
		/// </summary>
		/// <remarks>
		/// This method is executed every time a key is pressed
		/// when this <see cref="C1MenuItem"/> is the focused item
		/// or when one of its children is.
		/// </remarks>
		/// <param name="e">Indicates the event arguments from the source element.</param>
		/// <returns>The focused item.</returns>
		internal C1MenuItem HandleKey(Key e)
		{
			return this.MenuBehavior.HandleKey(e);
		}

		private void InitializeHeaderPanelPart()
		{
			this._elementHeaderPanel.MouseEnter += this.OnMouseEnter;
            this._elementHeaderPanel.MouseLeave += this.OnMouseLeave;

            C1TapHelper touchHelper = new C1TapHelper(this._elementHeaderPanel, false);
            touchHelper.Tapped += (s, e) =>
            {
				this.OnMouseClick(s, e.OriginalEventArgs as MouseEventArgs);
            };
		}

		private void InitializeSubItemsPopupPart()
		{
            // Any exception here is swallowed, so a popup part that cannot be wired is left
            // without relocation handling and the template still loads.
            try
            {
                // make first-level items' internal popups close correctly when main popup relocated
                if (this.Menu.DetectBoundaries)
                {
                    this.MenuBehavior.MakeRelative(this._elementSubItemsPopup);
                }

                this._elementSubItemsPopup.LayoutUpdated += (s, e) =>
                {
                    // LayoutUpdated fires often; sub items are placed again only while this
                    // submenu is open, outside the designer, and while the owning menu is in the
                    // application's visual tree and has items.
                    if (this.IsSubmenuOpen && this.HasItems && !PlatformIndependent.IsInDesignMode(this)
                        && this.MenuBehavior.MenuItem != null
                        && this.MenuBehavior.MenuItem.Menu != null
                        && this.IsInVisualTree(this.MenuBehavior.MenuItem.Menu, Application.Current.RootVisual)
                        && this.MenuBehavior.MenuItem.Menu.Items.Count > 0)
                    {
						// a context menu that is not open shows no sub items
						var contextMenu = this.MenuBehavior.MenuItem.Menu as C1ContextMenu;
						if (contextMenu != null && !contextMenu.IsOpen)
							return;

						this.MenuBehavior.ShowSubItems();                        
                    }
                };
            }
            catch
            {
            }
		}

		/// <summary>
		/// This is a depth-first search from root down to target. It visits each element once but
		/// walks the whole tree when the target is missing.
		/// </summary>
		private bool IsInVisualTree(DependencyObject target, DependencyObject root)
		{
			if (target == root)
				return true;

            for(int childIndex = 0; childIndex < VisualTreeHelper.GetChildrenCount(root); childIndex++)
            {
                if (this.IsInVisualTree(target, VisualTreeHelper.GetChild(root, childIndex)))
                    return true;
            }

			return false;
		}		

        private void Open()
        {
            // Sibling submenus are asked to close first, so on one level at most one submenu stays
            // open unless a sibling cancels its close.
            this.CollapseSibling();
            if (this.HasItems)
            {
                // The parent's submenu is opened too, so opening a nested item from code also
                // opens the chain above it; the parent's guard on IsSubmenuOpen stops this once it
                // reaches an open level.
                if (this.ParentItem != null)
                    this.ParentItem.OnSubmenuOpening(new CancelSourceEventArgs() { Source = this.ParentItem, Cancel = false });

                this.Menu.Focus();
                this.Menu.ShowAutoCloseAreas();

                // The popup is shown only when it is not open yet, so a repeated open does not
                // position the sub items again.
                if (this._isLoaded && !this._elementSubItemsPopup.IsOpen)
                    this.MenuBehavior.ShowSubItems();                
            }
        }
        private void Close()
        {
            // Children lose their highlight and mouse-over state before the popup hides, so
            // reopening does not show an old highlight.
            foreach (var item in MenuItems)
            {
                item.IsHighlighted = false;
                item.IsMouseOver = false;
            }

            if (this.HasItems && this._isLoaded)
                this._elementSubItemsPopup.IsOpen = false;

            this.Menu.HideAutoCloseAreas();
        }

		/// <summary>
		/// Gets the list of items on the current submenu.
		/// </summary>
		/// <value>Collection of menu items on the current level.</value>
		internal IList<C1MenuItem> MenuItems
        {
            get
            {
                // A new list is built on each read, from the realized containers only; data items
                // without a generated container are left out.
                IList<C1MenuItem> menuItems = new List<C1MenuItem>();
                foreach (object dataItem in base.Items)
                {
                    DependencyObject container = GetContainer(dataItem);
                    var item = container as C1MenuItem;
                    if (item != null)
                        menuItems.Add(item);
                }
                return menuItems;
            }
        }
		#endregion

		#region ** overrides

		/// <summary>
		/// Indicates whether the specified item is its own container (if true it must be a container).
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns>True if the item is its own container; otherwise, false.</returns>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return (item is C1MenuItem || item is C1Separator);
		}

		/// <summary>
		/// Gets the item data template.
		/// </summary>
		/// <param name="menuItem">The menu item.</param>
		/// <param name="dataItem">The data item.</param>
		/// <returns>The item data template.</returns>
		private DataTemplate GetItemDataTemplate(C1MenuItem menuItem, object dataItem)
		{
			DataTemplate itemTemplate = null;

			if (this.ItemTemplateSelector != null)
			{
				itemTemplate = this.ItemTemplateSelector.SelectTemplate(dataItem, menuItem);
			}

			// When both are set, ItemTemplate wins over the selector's choice.
			if (this.ItemTemplate != null)
			{
				itemTemplate = this.ItemTemplate;
			}
			return itemTemplate;
		}

		/// <summary>
		/// Prepares the container a menu item.
		/// </summary>
		/// <param name="element">Menu item container.</param>
		/// <param name="item">Data item.</param>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			C1MenuItem container = element as C1MenuItem;
			if (container != null && !PlatformIndependent.IsInDesignMode(this))
			{
                // An item that is its own container has no data item and gets no hierarchical
                // binding.
                if (container != item)
                {
                    //Set Binding of submenu items
                    DataTemplate itemTemplate = GetItemDataTemplate(container, item);
                    if (itemTemplate is HierarchicalDataTemplate)
                    {
                        HierarchicalDataTemplate template = itemTemplate as HierarchicalDataTemplate;
                        container.SetBinding(C1MenuItem.ItemsSourceProperty, template.ItemsSource);
                        // A hierarchical template without its own item template passes this item's
                        // template down to the next level.
                        if (template.ItemTemplate == null)
                            container.ItemTemplate = this.ItemTemplate;
                        else
                            container.ItemTemplate = template.ItemTemplate;
                    }
                }

				container.IsFirstLevel = false;

				// Set Styles
				if (container.Style == null && this.Menu.NonFirstLevelStyle != null)
					container.Style = this.Menu.NonFirstLevelStyle;

				base.PrepareContainerForItemOverride(element, item);

				// Behaviors
                if (this.MenuBehavior is C1ContextMenuItemBehavior)
                    container.MenuBehavior = new C1ContextMenuItemBehavior(container);
                else
                    container.MenuBehavior = new C1MenuItemNonFirstLevel(container);

				#region ** Styling
				container.SetBinding<C1MenuItem>(Control.FontFamilyProperty, this, m => m.FontFamily);
				container.SetBinding<C1MenuItem>(Control.FontSizeProperty, this, m => m.FontSize);
				container.SetBinding<C1MenuItem>(Control.FontStretchProperty, this, m => m.FontStretch);
				container.SetBinding<C1MenuItem>(Control.FontStyleProperty, this, m => m.FontStyle);
				container.SetBinding<C1MenuItem>(Control.FontWeightProperty, this, m => m.FontWeight);
				container.SetBinding<C1MenuItem>(Control.BackgroundProperty, this, m => m.Background);
				container.SetBinding<C1MenuItem>(Control.ForegroundProperty, this, m => m.Foreground);
				// Child header brushes are bound to this item's Background and Foreground, not to
				// its header brushes.
				container.SetBinding<C1MenuItem>(C1MenuItem.HeaderBackgroundProperty, this, m => m.Background);
				container.SetBinding<C1MenuItem>(C1MenuItem.HeaderForegroundProperty, this, m => m.Foreground);
				container.SetBinding<C1MenuItem>(Control.BorderBrushProperty, this, m => m.BorderBrush);
				container.SetBinding<C1MenuItem>(UIElement.OpacityProperty, this, m => m.Opacity);
				container.SetBinding<C1MenuItem>(C1MenuItem.HighlightedBackgroundProperty, this, m => m.HighlightedBackground);
				container.SetBinding<C1MenuItem>(C1MenuItem.OpenedBackgroundProperty, this, m => m.OpenedBackground);
				container.SetBinding<C1MenuItem>(C1MenuItem.SubMenuMaxHeightProperty, this, m => m.SubMenuMaxHeight);
				container.SetBinding<C1MenuItem>(Control.IsEnabledProperty, this, m => m.IsEnabled);
				#endregion
				// Register group
				container.UpdateGroupChecks(string.Empty, container.GroupName);
			}

			// Separators follow the menu's separator style and this item's background and always
			// lie horizontally.
			C1Separator sep = item as C1Separator;
			if (sep != null)
			{
				sep.Orientation = Orientation.Horizontal;
				sep.Style = Menu.SeparatorStyle;
				sep.SetBinding<C1MenuItem>(Control.BackgroundProperty, this, m => m.Background);

			}
		}

		/// <summary>
		/// Gets container of the item.
		/// </summary>
		/// <returns>Container of the item.</returns>
		protected override DependencyObject GetContainerForItemOverride()
		{
			return new C1MenuItem();
		}

		/// <summary>
		/// Clears the container for item.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <param name="item">The item.</param>
		protected override void ClearContainerForItemOverride(DependencyObject element, object item)
		{
			base.ClearContainerForItemOverride(element, item);

			C1MenuItem container = element as C1MenuItem;
			if (container != null && !PlatformIndependent.IsInDesignMode(this))
				container.UpdateGroupChecks(container.GroupName, string.Empty);
		}
		/// <summary>
		/// Called when the collection of items changes.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
		{
			// The Reset case carries no NewItems, so the whole Items collection is taken as new;
			// it is read before base.OnItemsChanged runs so the same list is walked whether or not
			// the base call regenerates containers.
			IList newItems = (e.Action == NotifyCollectionChangedAction.Reset) ? this.Items : e.NewItems;

			base.OnItemsChanged(e);

			if (newItems != null && !PlatformIndependent.IsInDesignMode(this))
			{
				var menu = this.RootPresenter as C1Menu;
				foreach (var item in newItems)
				{
					// A new hierarchical child is linked to this item as its parent presenter.
					var childItem = item as C1HierarchicalPresenter;
					if (childItem != null)
						childItem.InitializePresenter(null, this);

					// register check/group handling for new items
					var menuItem = item as C1MenuItem;
					if (menuItem != null && menu != null)
					{
						// register for check handling
						menu.MoveToGroupName(menuItem.GroupName, menuItem.GroupName, menuItem);
						menu.UpdateGroupChecks(menuItem);

						// register child items
						foreach (C1MenuItem child in menuItem.ToList<C1MenuItem>())
						{
							menu.MoveToGroupName(child.GroupName, child.GroupName, child);
							menu.UpdateGroupChecks(child);
						}
					}
				}
			}
		}
		#endregion
    }
}
