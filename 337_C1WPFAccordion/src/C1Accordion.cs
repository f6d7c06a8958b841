using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Core;
using C1.WPF.Accordion;
using C1.Util.Licensing;

namespace C1.WPF.Accordion
{
	/// <summary>
	///  Represents a set of collapsible items, organized under headers that can be interactively opened or closed by clicking, tapping, or pressing a hotkey.
	/// </summary>
	[StyleTypedProperty(Property = "ItemContainerStyle", StyleTargetType = typeof(C1Expander))]
	[StyleTypedProperty(Property = "HeaderStyle", StyleTargetType = typeof(ExpanderButton))]
	[StyleTypedProperty(Property = "ExpandIconStyle", StyleTargetType = typeof(ContentControl))]
	public class C1Accordion : C1HeaderedItemsControl
	{
		#region Dependency Properties

		#region Fill
		/// <summary>
		/// Identifies the <see cref="Fill"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FillProperty =
			DependencyPropertyEx.Register<C1Accordion, bool>(nameof(Fill),
			false,
			null,
			(c,o,n) => c.OnFillPropertyChanged(o, n));
		#endregion Fill

		#region ExpandDirection
		/// <summary>
		/// Identifies the <see cref="ExpandDirection"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpandDirectionProperty =
			DependencyPropertyEx.Register<C1Accordion, ExpandDirection>(nameof(ExpandDirection),
			ExpandDirection.Down,
			null,
			(c, o, n) => c.OnExpandDirectionPropertyChanged(o, n));
		#endregion ExpandDirection

		#region ExpandMode
		/// <summary>
		/// Identifies the <see cref="ExpandMode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpandModeProperty =
			DependencyPropertyEx.Register<C1Accordion, ExpandMode>(nameof(ExpandMode),
			ExpandMode.One,
			null,
			(c, o, n) => c.OnExpandModePropertyChanged(o, n));

		#endregion ExpandMode

		#region HeaderStyle
		// Identifies the <see cref="HeaderStyle"/> dependency property.
		public static readonly DependencyProperty HeaderStyleProperty =
			DependencyPropertyEx.Register<C1Accordion, Style>(nameof(HeaderStyle),
			null,
			null,
			(c, o, n) => c.OnHeaderStylePropertyChanged(o, n));
		#endregion HeaderStyle

		#region CornerRadius
		// Identifies the <see cref="CornerRadius"/> dependency property.
		public static readonly DependencyProperty CornerRadiusProperty =
			DependencyPropertyEx.Register<C1Accordion, CornerRadius>(nameof(CornerRadius),
			new CornerRadius(0),
			null,
			(c, o, n) => c.OnCornerRadiusPropertyChanged(o, n));
		#endregion CornerRadius

		#region ExpandIconStyle
		public static readonly DependencyProperty ExpandIconStyleProperty =
			DependencyPropertyEx.Register<C1Accordion, Style>(nameof(ExpandIconStyle),
			null,
			null,
			(c, o, n) => c.OnExpandIconStylePropertyChanged(o, n));
		#endregion ExpandIconStyle

		#region ExpandIconTemplate
		public static readonly DependencyProperty ExpandIconTemplateProperty =
			DependencyPropertyEx.Register<C1Accordion, C1IconTemplate>(nameof(ExpandIconTemplate),
			C1IconTemplate.ChevronDown,
			null,
			(c, o, n) => c.OnExpandIconTemplatePropertyChanged(o, n));
		#endregion ExpandIconTemplate

		#region ExpandIconAlignment
		public static readonly DependencyProperty ExpandIconAlignmentProperty =
			DependencyPropertyEx.Register<C1Accordion, ExpanderIconAlignment>(nameof(ExpandIconAlignment),
			ExpanderIconAlignment.Right,
			null,
			(c, o, n) => c.OnExpandIconAlignmentPropertyChanged(o, n));
		#endregion ExpandIconAlignment

		#endregion Dependency Properties

		#region static

		static C1Accordion()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(C1Accordion), new FrameworkPropertyMetadata(typeof(C1Accordion)));
		}

		#endregion static

		#region fields

		/// <summary>
		/// In One and Collapsible modes this holds the only expanded container. In Any mode it
		/// holds whichever container changed last.
		/// </summary>
		C1Expander _expanded;
		/// <summary>
		/// Reentrancy guard. Setting IsExpanded on another expander inside the handler raises this
		/// handler again, and the nested call must not overwrite _expanded.
		/// </summary>
		bool _updating = false;
		AccordionPanel _panel;

		internal bool _isLoaded;

		#endregion fields

		#region ctor

		///<summary>Raises license validation.</summary>
		public C1Accordion()
		{
			LicenseHelper.Validate(typeof(C1Accordion), this);

			InitializeModel();
		}

		void InitializeModel()
		{
		}

		#endregion ctor
		#region Properties

		/// <summary>
		/// Gets the item in <see cref="ItemsControl.Items"/> that corresponds to the single expanded element,
		/// or <b>null</b> if no element has expanded.
		/// </summary>
		public object ExpandedItem
		{
			get
			{
				// Panel stays null until the template provides an items host, and then no item can
				// be resolved.
				if (_expanded == null || Panel == null) { return null; }

				int index = Panel.Children.IndexOf(_expanded);
				// this can happen if an item was removed but panel not updated yet
				if (index >= 0 && Items.Count > index)
					return Items[index];

				return null;
			}
		}

		/// <summary>
		/// An event that is raised when the <see cref="C1Expander.IsExpanded"/> property of an item has changed.
		/// The sender is the <see cref="C1Expander"/> that raised the original event.
		/// </summary>
		public event EventHandler IsItemExpandedChanged;

		/// <summary>
		/// The items host is looked up lazily and cached. Its Fill and ExpandDirection bindings are
		/// set up only the first time it is found.
		/// </summary>
		public AccordionPanel Panel
		{
			get
			{
				if (_panel == null)
				{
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
			_panel.SetBinding(AccordionPanel.FillProperty, this, x => x.Fill, null);
			_panel.SetBinding(AccordionPanel.ExpandDirectionProperty, this, x => x.ExpandDirection, null);
		}
		#endregion

		#region event handlers

		private void OnIsItemExpandedChanging(object sender, PropertyChangingEventArgs<bool> e)
		{
		}

		private void OnIsItemExpandedChanged(object sender, PropertyChangedEventArgs<bool> e)
		{
			OnItemIsExpandedChanged(sender as C1Expander);

			if (IsItemExpandedChanged != null)
				IsItemExpandedChanged(sender, e);
		}

		/// <summary>
		/// Enforces the expand mode. One keeps exactly one item open and reopens the current one if
		/// it is collapsed. Collapsible allows at most one open item and lets it close. Any allows
		/// any number open.
		/// </summary>
		internal void OnItemIsExpandedChanged(C1Expander sender)
		{
			if (_updating) return;
			_updating = true;

			if (ExpandMode == ExpandMode.One || ExpandMode == ExpandMode.Collapsible)
			{
				if (sender.IsExpanded)
				{
					if (_expanded != null && _expanded != sender)
					{
						// Collapsing the previous item raises this handler again, but _updating
						// makes that nested call return at once.
						_expanded.IsExpanded = false;
					}
					_expanded = sender;
				}
				else if (sender == _expanded && ExpandMode == ExpandMode.One)
				{
					// do not allow to collapse the active expanded head.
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

		/// <summary>
		/// Makes the open state match _expanded. In One and Collapsible modes this leaves every
		/// other item collapsed, or all of them collapsed if _expanded is null.
		/// </summary>
		private void UpdateAccordionItemsIsExpanded()
		{
			if (ExpandMode == ExpandMode.One || ExpandMode == ExpandMode.Collapsible)
			{
				if (Panel != null)
				{
					foreach (C1Expander item in Panel.Children)
						item.IsExpanded = (item == _expanded);
				}
			}
		}

		#endregion

		#region overrides

		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is C1Expander;
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new C1Expander();
		}

		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			var expander = element as C1Expander;
			// Read before the container is prepared so the items host is found and its bindings
			// are set up before the first item is measured.
			var panel = Panel;

			base.PrepareContainerForItemOverride(element, item);
			expander.ExpandDirection = this.ExpandDirection;

			expander.IsExpandedChanging += OnIsItemExpandedChanging;
			expander.IsExpandedChanged += OnIsItemExpandedChanged;

			expander.SetBinding(ForegroundProperty, this, (acc) => acc.Foreground, null);
			expander.SetBinding(BackgroundProperty, this, (acc) => acc.Background, null);

			// Expander binding
			expander.SetBinding(C1Expander.ExpandIconStyleProperty, this, (acc) => acc.ExpandIconStyle, null);
			expander.SetBinding(C1Expander.ExpandIconTemplateProperty, this, (acc) => acc.ExpandIconTemplate, null);
			expander.SetBinding(C1Expander.ExpandIconAlignmentProperty, this, (acc) => acc.ExpandIconAlignment, null);
			expander.SetBinding(StyleProperty, this, (acc) => acc.ItemContainerStyle, null);
			expander.SetBinding(C1Expander.HeaderStyleProperty, this, (acc) => acc.HeaderStyle, null);

			// The first container prepared while nothing is expanded is opened, so the accordion
			// starts with one open item.
			if (_expanded == null) expander.IsExpanded = true;

			// Called directly because a container that starts expanded raises no change event.
			// This registers it as _expanded or collapses the previous one in single-expand modes.
			OnItemIsExpandedChanged(expander);
		}

		/// <summary>
		/// Unhooks the handlers so a removed container no longer drives the expansion logic.
		/// </summary>
		protected override void ClearContainerForItemOverride(DependencyObject element, object item)
		{
			var expander = element as C1Expander;
			expander.IsExpandedChanging -= OnIsItemExpandedChanging;
			expander.IsExpandedChanged -= OnIsItemExpandedChanged;

			base.ClearContainerForItemOverride(element, item);

			// At least one should be expanded
			if (Panel != null)
			{
				C1Expander inner = null;
				foreach (UIElement current in Panel.Children)
				{
					C1Expander currentExpander = current as C1Expander;
					if (currentExpander != null && element != currentExpander)
					{
						if (currentExpander.IsExpanded)
						{
							inner = null;
							break;
						}
						// Remembers the first other collapsed expander. It is opened only if no
						// remaining expander is already open.
						if (inner == null) inner = currentExpander;
					}
				}
				if (inner != null) inner.IsExpanded = true;
			}
		}

		#endregion overrides

		#region Properties
		/// <summary>
		/// Gets/sets the value which determines whether the expanded item should occupy all the free space.
		/// </summary>
		public bool Fill
		{
			get { return (bool)GetValue(FillProperty); }
			set { SetValue(FillProperty, value); }
		}
		private void OnFillPropertyChanged(bool oldValue, bool newValue)
		{
		}

		/// <summary>
		/// Gets or sets the value of expand direction.
		/// </summary>
		public ExpandDirection ExpandDirection
		{
			get { return (ExpandDirection)GetValue(ExpandDirectionProperty); }
			set { SetValue(ExpandDirectionProperty, value); }
		}
		private void OnExpandDirectionPropertyChanged(ExpandDirection oldValue, ExpandDirection newValue)
		{
			OnExpandDirectionChanged(oldValue);
		}
		private void OnExpandDirectionChanged(ExpandDirection oldValue)
		{
			if (Panel != null)
			{
				foreach (C1Expander child in Panel.Children)
					child.ExpandDirection = this.ExpandDirection;
			}
		}

		/// <summary>
		/// Gets/sets the value which determines the total number of items that can be expanded and the
		/// way expanding/collapsing works for them.
		/// </summary>
		public ExpandMode ExpandMode
		{
			get { return (ExpandMode)GetValue(ExpandModeProperty); }
			set { SetValue(ExpandModeProperty, value); }
		}
		private void OnExpandModePropertyChanged(ExpandMode oldValue, ExpandMode newValue)
		{
			OnExpandModeChanged(oldValue);
		}
		private void OnExpandModeChanged(ExpandMode oldValue)
		{
			// Switching to Any drops the single-item tracking. Switching to One keeps the open item;
			// with none, it picks the first expanded container, or else the first container.
			// Collapsible keeps the current _expanded.
			if (ExpandMode == ExpandMode.Any)
				_expanded = null;
			else if (ExpandMode == ExpandMode.One && (_expanded == null || !_expanded.IsExpanded))
			{
				var children = Panel != null ? Panel.Children.OfType<C1Expander>() : Items.OfType<C1Expander>();
				_expanded = children.FirstOrDefault(c => c.IsExpanded) ?? children.FirstOrDefault();
			}

			// Runs for every mode change, but the helper itself skips Any mode.
			UpdateAccordionItemsIsExpanded();
		}

		/// <summary>
		/// Gets/sets the style used for headers.
		/// </summary>
		public Style HeaderStyle
		{
			get { return (Style)GetValue(HeaderStyleProperty); }
			set { SetValue(HeaderStyleProperty, value); }
		}
		private void OnHeaderStylePropertyChanged(Style oldValue, Style newValue)
		{
		}

		/// <summary>
		/// Gets or sets the corner radius of items.
		/// </summary>
		public CornerRadius CornerRadius
		{
			get { return (CornerRadius)GetValue(CornerRadiusProperty); }
			set { SetValue(CornerRadiusProperty, value); }
		}
		private void OnCornerRadiusPropertyChanged(CornerRadius oldValue, CornerRadius newValue)
		{
		}

		public Style ExpandIconStyle
		{
			get { return (Style)GetValue(ExpandIconStyleProperty); }
			set { SetValue(ExpandIconStyleProperty, value); }
		}

		private void OnExpandIconStylePropertyChanged(Style oldValue, Style newValue)
		{
		}

		public C1IconTemplate ExpandIconTemplate
		{
			get { return (C1IconTemplate)GetValue(ExpandIconTemplateProperty); }
			set { SetValue(ExpandIconTemplateProperty, value); }
		}

		private void OnExpandIconTemplatePropertyChanged(C1IconTemplate oldValue, C1IconTemplate newValue)
		{
		}

		public ExpanderIconAlignment ExpandIconAlignment
		{
			get { return (ExpanderIconAlignment)GetValue(ExpandIconAlignmentProperty); }
			set { SetValue(ExpandIconAlignmentProperty, value); }
		}

		private void OnExpandIconAlignmentPropertyChanged(ExpanderIconAlignment oldValue, ExpanderIconAlignment newValue)
		{
		}

#endregion Properties

		#region load/unload
		void InitializeUI()
		{
		}

		/// <summary>
		/// Drops the cached items host so the Panel getter finds the new one after the template is
		/// applied again.
		/// </summary>
		void FinalizeUI()
		{
			if (_panel != null)
			{
				_panel = null;
			}
		}

		public override void OnApplyTemplate()
		{
			// When the template is applied again, the state from the previous template is released
			// before the new one is built.
			if (_isLoaded) { _isLoaded = false; FinalizeUI(); }

			string templateError = string.Empty;

			base.OnApplyTemplate();

			_isLoaded = true;

			if (!string.IsNullOrEmpty(templateError))
			{
				_isLoaded = false;

				// in Blend, template class application will fail, and we want to keep the default template in this case.
				if (this.Template == null) return;

				if (!this.IsDesignTime())
				{
					throw new InvalidOperationException(
						string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1Accordion.\nDetails: {0}", templateError));
				}
			}
			else
			{
				InitializeUI();
			}
		}
		#endregion load/unload
	}
}
