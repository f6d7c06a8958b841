using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using C1.Util.Licensing;
using C1.WPF.Core;
using C1.CodeGeneration;

namespace C1.WPF.Accordion
{
	/// <summary>
	/// Represents a set of expandable and collapsible panels that make up an accordion control. 
	/// </summary>
	[C1Control]
	[StyleTypedProperty(Property = "HeaderStyle", StyleTargetType = typeof(ExpanderButton))]
	[StyleTypedProperty(Property = "ItemContainerStyle", StyleTargetType = typeof(C1Expander))]
	public class C1Accordion : C1HeaderedItemsControl, System.ComponentModel.IComponent, IDisposable
	{
		#region Fill DependencyProperty
		/// <summary>
		/// Identifies the <see cref="Fill"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FillProperty = DependencyPropertyEx.Register<C1Accordion, bool>("Fill", false,
			null, (c, o, n) => { });
		[C1DependencyProperty]
		private bool _fill;

		#endregion Fill DependencyProperty
		#region ExpandDirection DependencyProperty

		/// <summary>
		/// Identifies the <see cref="ExpandDirection"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpandDirectionProperty = DependencyPropertyEx.Register<C1Accordion, ExpandDirection>("ExpandDirection", ExpandDirection.Down,
			null, (c, o, n) => { });
		[C1DependencyProperty]
		private ExpandDirection _expandDirection;

		#endregion ExpandDirection DependencyProperty
		#region ExpandMode DependencyProperty
		/// <summary>
		///	The mode of expansion.
		/// </summary>
		public static readonly DependencyProperty ExpandModeProperty = DependencyPropertyEx.Register<C1Accordion, ExpandMode>("ExpandMode", ExpandMode.One,
			null, (c, o, n) => c.OnExpandModeChanged());

		[C1DependencyProperty]
		private ExpandMode _expandMode;

		private void OnExpandModeChanged()
		{
			if (this.ExpandMode == ExpandMode.Any)
				_expanded = null;
			else
			{
                // Entering One mode keeps the open item; with none, the first expanded container, or
                // else the first container, is the open one. Collapsible mode keeps the current _expanded, which may be null.
                if (this.ExpandMode == ExpandMode.One && (_expanded == null || !_expanded.IsExpanded))
                {
                    var children = Panel != null ? Panel.Children.OfType<C1Expander>() : this.Items.OfType<C1Expander>();
                    _expanded = children.FirstOrDefault(c => c.IsExpanded) ?? children.FirstOrDefault();
                }
            }
			// Re-sync the containers so that only _expanded stays open in the One and Collapsible
			// modes.
			this.UpdateAccordionItemsIsExpanded();
		}
		#endregion ExpandMode DependencyProperty
		#region ExpandIconButtonStyle DependencyProperty
		/// <summary>
		///	The style of expansion.
		/// </summary>
		public static readonly DependencyProperty ExpandIconStyleProperty = DependencyPropertyEx.Register<C1Accordion, Style>("ExpandIconStyle", null,
			null, (c, o, n) => { });

		[C1DependencyProperty]
		private Style _expandIconStyle;
		#endregion ExpandIconButtonStyle DependencyProperty
		#region ExpandIconTemplate DependencyProperty
		/// <summary>
		///	The template of expansion.
		/// </summary>
		public static readonly DependencyProperty ExpandIconTemplateProperty = DependencyPropertyEx.Register<C1Accordion, C1IconTemplate>("ExpandIconTemplate", C1IconTemplate.ChevronDown,
			null, (c, o, n) => { });

		[C1DependencyProperty]
		private C1IconTemplate _expandIconTemplate= C1IconTemplate.ChevronDown;
		#endregion ExpandIconTemplate DependencyProperty
		#region ExpandIconAlignment DependencyProperty
		/// <summary>
		///	The alignment of expansion.
		/// </summary>
		public static readonly DependencyProperty ExpandIconAlignmentProperty = DependencyPropertyEx.Register<C1Accordion, ExpanderIconAlignment>("ExpandIconAlignment", ExpanderIconAlignment.Right,
			null, (c, o, n) => { });

		[C1DependencyProperty]
		private ExpanderIconAlignment _expandIconAlignment = ExpanderIconAlignment.Right;
		#endregion ExpandIconAlignment DependencyProperty
		#region HeaderStyle DependencyProperty
		/// <summary>
		///	The style of expansion.
		/// </summary>
		public static readonly DependencyProperty HeaderStyleProperty = DependencyPropertyEx.Register<C1Accordion, Style>("HeaderStyle", null,
			null, (c, o, n) => { });

		[C1DependencyProperty]
		private Style _headerStyle;
		#endregion HeaderStyle DependencyProperty
		#region override

		/// <summary>
		/// This tracks the open container in the One and Collapsible modes. In Any mode it is the
		/// last item that changed state, whether it opened or closed.
		/// </summary>
		private C1Expander _expanded;

		/// <summary>
		/// The expanded item if existed.
		/// </summary>
		public object ExpandedItem
        {
            get
            {
				if (_expanded == null || Panel == null)
				{
					return null;
				}
				// The container's index in the panel is mapped to the same index in Items. This
				// assumes the panel children and Items share one order.
				var idx = Panel.Children.IndexOf(_expanded);
				if (idx >= 0 && this.Items.Count > idx)
				{
					return Items[idx];
				}
				return null;
            }
		}
		/// <summary>
		/// Raised when an item is expanded or collapsed.
		/// </summary>
		public event EventHandler IsItemExpandedChanged;
		private void OnIsItemExpandedChanged(object sender, PropertyChangedEventArgs<bool> e)
		{
			// The accordion applies its mode rules before outside handlers are notified.
			OnItemIsExpandedChanged(sender as C1Expander);
			if (IsItemExpandedChanged != null)
				IsItemExpandedChanged(sender, e);
		}

		internal void OnItemIsExpandedChanged(C1Expander sender)
		{
			// Changing IsExpanded on other items below fires this handler again. The flag stops
			// that re-entry, so one user change is resolved in a single pass.
			if (_updating)
				return;
			_updating = true;
			if (ExpandMode == ExpandMode.One || ExpandMode == ExpandMode.Collapsible)
			{
				if (sender.IsExpanded)
				{
					if (_expanded != null && _expanded != sender)
					{
						// The previously open item is collapsed, so at most one stays open.
						_expanded.IsExpanded = false;
					}
					_expanded = sender;
				}
				else if (sender == _expanded && ExpandMode == ExpandMode.One)
				{
                    // In One mode, the only open item cannot be closed, so it is reopened at once.
                    _expanded.IsExpanded = true;
                }
				else if (sender == _expanded)
				{
					// Collapsible: the open item was closed, so no item is open.
					_expanded = null;
				}
			}
			else
			{
				_expanded = sender;
			}
			_updating = false;
		}

		private void UpdateAccordionItemsIsExpanded()
		{
			// Any mode is left alone, because any combination of items may be open.
			if (ExpandMode == ExpandMode.One || ExpandMode == ExpandMode.Collapsible)
			{
				if (Panel != null)
				{
					foreach (C1Expander item in Panel.Children)
						item.IsExpanded = (item == _expanded);

				}
			}
		}
		/// <summary>
		/// Determines whether an object can be its own item container.
		/// </summary>
		/// <param name="item">The item being evaluated.</param>
		/// <returns></returns>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is C1Expander;
		}

		/// <summary>
		/// Overridden to creates the container element used to display the specified item.
		/// </summary>
		/// <returns>The container element used to display the specified item.</returns>
		protected override DependencyObject GetContainerForItemOverride()
		{
			return new C1Expander();
		}

		/// <summary>
		/// Overridden to prepares the specified element to display the specified item.
		/// </summary>
		/// <param name="element">Element used to display the specified item.</param>
		/// <param name="item">Specified item.</param>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			// The panel is read here even though it is not used later. Reading Panel resolves and
			// binds the items host on first access.
			var container = element as C1Expander;
			var panel = this.Panel;

			base.PrepareContainerForItemOverride(element, item);
			container.ExpandDirection = ExpandDirection;
			// This subscription is removed in ClearContainerForItemOverride, so reused containers
			// are not subscribed twice.
			container.IsExpandedChanged += OnIsItemExpandedChanged;
			BindingEx.SetBinding(container, C1Expander.StyleProperty, this, "ItemContainerStyle", BindingMode.Default, null, false);
			BindingEx.SetBinding(container, C1Expander.BackgroundProperty, this, "Background", BindingMode.Default, null, false);
			BindingEx.SetBinding(container, C1Expander.ExpandIconStyleProperty, this, "ExpandIconStyle", BindingMode.Default, null, false);
			BindingEx.SetBinding(container, C1Expander.ExpandIconTemplateProperty, this, "ExpandIconTemplate", BindingMode.Default, null, false);
			BindingEx.SetBinding(container, C1Expander.ExpandIconAlignmentProperty, this, "ExpandIconAlignment", BindingMode.Default, null, false);
			BindingEx.SetBinding(container, C1Expander.HeaderStyleProperty, this, "HeaderStyle", BindingMode.Default, null, false);
			BindingEx.SetBinding(container, C1Expander.HeaderTemplateProperty, this, "HeaderTemplate", BindingMode.Default, null, false);
			BindingEx.SetBinding(container, C1Expander.ExpandIconAlignmentProperty, this, "ExpandIconAlignment", BindingMode.Default, null, false);
			// The first container prepared while nothing is tracked starts expanded. This gives a
			// newly filled accordion one open item.
			if (_expanded == null)
			{
				container.IsExpanded = true;
			}
			// The new container goes through the mode rules. An expanded container may therefore
			// close the previously open one.
			this.OnItemIsExpandedChanged(container);
		}

		/// <summary>
		/// Overridden to cleans up any settings that you might have changed in <see cref="C1Accordion.PrepareContainerForItemOverride"/>.
		/// </summary>
		/// <param name="element">Specified element.</param>
		/// <param name="item">Specified item.</param>
		protected override void ClearContainerForItemOverride(DependencyObject element, object item)
		{
			var container = element as C1Expander;
			container.IsExpandedChanged -= this.OnIsItemExpandedChanged;
			DependencyObject target = container;
			base.ClearContainerForItemOverride(element, item);
			target.ClearValue(StyleProperty);
			target.ClearValue(Control.BackgroundProperty);
			target.ClearValue(C1Accordion.HeaderStyleProperty);
			target.ClearValue(C1Accordion.HeaderTemplateProperty);
			target.ClearValue(C1Accordion.ExpandIconAlignmentProperty);
			target.ClearValue(C1Accordion.ExpandIconStyleProperty);
			target.ClearValue(C1Accordion.ExpandIconTemplateProperty);
			target.ClearValue(C1Accordion.ExpandIconAlignmentProperty);
			// When a container is cleared, the remaining items are checked. If none is expanded,
			// the first other expander is opened, so the panel is not left fully collapsed.
			if (Panel != null)
			{
				C1Expander expanded = null;
				foreach (UIElement item1 in Panel.Children)
				{
					if (item1 is C1Expander itemExpander)
					{
						if (element != itemExpander)
						{
							if (itemExpander.IsExpanded)
							{
								// Another item is already open, so no item needs to be opened.
								return;
							}
							else if (expanded == null)
							{
								expanded = itemExpander;
							}
						}
					}
				}
				if (expanded != null)
				{
					expanded.IsExpanded = true;
				}
			}
		}
		private bool _updating;
		private AccordionPanel _panel;
		/// <summary>
		/// <see cref="AccordionPanel"/> object that represents the container for the accordion's children.
		/// </summary>
		public AccordionPanel Panel
		{
			get
			{
				if (_panel == null)
				{
					// The host is resolved lazily and cached. It stays null until the template has
					// produced an AccordionPanel, so callers must handle null.
					_panel = ItemsControlEx.GetItemsHost(this, true) as AccordionPanel;
					if (_panel != null)
					{
						InitializePanel();
					}
				}
				return _panel;
			}
		}

		private void InitializePanel()
		{
			// Fill and ExpandDirection are forwarded to the panel by binding, because the
			// accordion's own change callbacks do nothing.
			BindingEx.SetBinding(Panel, AccordionPanel.FillProperty, this, "Fill", BindingMode.Default, null, true);
			BindingEx.SetBinding(Panel, AccordionPanel.ExpandDirectionProperty, this, "ExpandDirection", BindingMode.Default, null, true);
		}

		#endregion override
		#region ** IComponent/IDispose implementation

		/// <summary>
		/// Gets a value indicating whether <see cref="C1Accordion"/> has been disposed of.
		/// </summary>
		public bool IsDisposed
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the site of the <see cref="C1Accordion"/>.
		/// </summary>
		public System.ComponentModel.ISite Site
		{
			get;
			set;
		}

		/// <summary>
		/// Occurs when the Dispose method is called.
		/// </summary>
		public event EventHandler Disposed;

		private bool IsUIInitialized { get; set; }

        #region ** UI theme support
        internal ThemeEx Theme { get; set; }
        #endregion

        static C1Accordion()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1Accordion), new FrameworkPropertyMetadata(typeof(C1Accordion)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Accordion"/> class.
        /// </summary>
        public C1Accordion()
        {
            Theme = ThemeEx.ForContext(this);
            LicenseHelper.Validate(typeof(C1Accordion), this);

            InitializeModel();
        }

        /// <summary>
        /// Builds the visual tree for the <see cref="C1Accordion"/> control when a new template is applied. 
        /// </summary>
        public override void OnApplyTemplate()
        {
            // A re-applied template may hold a new items host, so the cached panel is dropped and
            // resolved again.
            if (IsUIInitialized)
                FinalizeUI();
            // call OnApplyTemplate before any deriving control does anything with the template...
            base.OnApplyTemplate();

            IsUIInitialized = true;
        }

        /// <summary>
        /// Releases all resources used by the <see cref="C1Accordion"/>.
        /// </summary>
        public void Dispose()
        {
            if (IsUIInitialized)
            {
                // The cached panel reference is dropped before the base class and the theme are
                // disposed.
                FinalizeUI();
                IsUIInitialized = false;
            }
            base.Dispose();
            if (Theme != null)
            {
                Theme.Dispose();
                Theme = null;
            }
            // Disposed is raised only after the theme has been released.
            if (Disposed != null)
                Disposed(this, new EventArgs());
        }

        private void InitializeModel()
        {
        }

        private void FinalizeUI()
        {
            if (_panel!=null)
            _panel = null;
        }

        /// <summary> 
        /// Gets or sets a value indicating whether the Accordion should expand its items to fill all available space.
        /// </summary>
        public bool Fill
        {
            get { return (bool)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        /// <summary> 
        /// Gets or sets the direction that the Accordion will use to expand its items.
        /// </summary>
        public ExpandDirection ExpandDirection
        {
            get { return (ExpandDirection)GetValue(ExpandDirectionProperty); }
            set { SetValue(ExpandDirectionProperty, value); }
        }

        /// <summary>
		/// Gets or sets the mode of expansion.
		/// </summary>
		public ExpandMode ExpandMode
		{
			get { return (ExpandMode)GetValue(ExpandModeProperty); }
			set { SetValue(ExpandModeProperty, value); }
		}
        /// <summary>
		/// Gets or sets the style of the <see cref="C1IconButton"/> when used to display a <see cref="C1Accordion"/>'s children.
		/// </summary>
		public Style ExpandIconStyle
		{
			get { return (Style)GetValue(ExpandIconStyleProperty); }
			set { SetValue(ExpandIconStyleProperty, value); }
		}
        /// <summary>
		/// Gets or sets the <see cref="C1IconTemplate" /> used to display an Expander's children.
		/// </summary>
		public C1IconTemplate ExpandIconTemplate
		{
			get { return (C1IconTemplate)GetValue(ExpandIconTemplateProperty); }
			set { SetValue(ExpandIconTemplateProperty, value); }
		}
        /// <summary>
		/// Gets or sets the <see cref="ExpanderIconAlignment" />
		/// that indicates where an Expander's content should appear.
		/// </summary>
		public ExpanderIconAlignment ExpandIconAlignment
		{
			get { return (ExpanderIconAlignment)GetValue(ExpandIconAlignmentProperty); }
			set { SetValue(ExpandIconAlignmentProperty, value); }
		}
        /// <summary>
		/// Gets or sets the key to use to reference the style for an Expander the part.
		/// </summary>
		public Style HeaderStyle
		{
			get { return (Style)GetValue(HeaderStyleProperty); }
			set { SetValue(HeaderStyleProperty, value); }
		}
		#endregion
	}
}
