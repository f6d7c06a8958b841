using System;
using System.ComponentModel;
using System.Globalization;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;


namespace C1.Xaml
{
	[TemplateVisualState(Name = "InvalidFocused", GroupName = "ValidationStatesStates")]
	[TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
	[TemplateVisualState(Name = "InvalidUnfocused", GroupName = "ValidationStatesStates")]
	[TemplatePart(Name = "ContentElement", Type = typeof(ScrollViewer))]
	[TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[TemplatePart(Name = "Watermark", Type = typeof(ContentControl))]
	[TemplatePart(Name = "RootElement", Type = typeof(FrameworkElement))]
	[TemplatePart(Name = "FocusVisual", Type = typeof(FrameworkElement))]
	[TemplateVisualState(Name = "Unwatermarked", GroupName = "WatermarkStates")]
	[TemplateVisualState(Name = "Watermarked", GroupName = "WatermarkStates")]
	[TemplateVisualState(Name = "Valid", GroupName = "ValidationStatesStates")]
	public partial class C1TextBoxBase : C1IMETextBox, INotifyPropertyChanged
	{

		#region Fields
		/// <summary>Identifies the <see cref="Watermark"/> XAML markup name.</summary>
		internal const string WatermarkElementName = "Watermark";

		/// <summary>Identifies the <see cref="ContentElement"/> XAML markup name.</summary>
		internal const string ContentElementElementName = "ContentElement";

		/// <summary>Identifies the <see cref="FocusVisual"/> XAML markup name.</summary>
		internal const string FocusVisualElementName = "FocusVisual";

		/// <summary>Identifies the <see cref="RootElement"/> XAML markup name.</summary>
		internal const string RootElementElementName = "RootElement";

		/// <summary>Caches the current transition that the visual state manager is using internally.</summary>
		internal Storyboard _currentState;

		/// <summary>
		/// Holds IsTabStop from the moment of disabling; it stays null until the control is
		/// disabled for the first time.
		/// </summary>
		private bool? _isTabStop;

		internal ContentControl _elementWatermark;
		internal ScrollViewer _elementContentElement;
		internal FrameworkElement _elementFocusVisual;
		internal FrameworkElement _elementRootElement;

		#endregion

		#region Variables
		/// <summary>
		/// IME composition state bits; see the Flags enum.
		/// </summary>
		private Flags _flags;
		#endregion

		#region Events
		/// <summary>
		/// Occurs when a key is pressed.
		/// </summary>
		public event KeyEventHandler KeyDown;
		#endregion

		#region Static members
		/// <summary>Identifies the <see cref="C1Text"/> dependency property. </summary>
		public static readonly DependencyProperty C1TextProperty =
			DependencyProperty.Register("C1Text", typeof(string), typeof(C1TextBoxBase), new PropertyMetadata("", OnTextChanged));
		private static readonly DependencyProperty InternalTextProperty =
			DependencyProperty.Register("InternalText", typeof(string), typeof(C1TextBoxBase), new PropertyMetadata("", (d, a)=> (d as C1TextBoxBase).OnTextChanged(a)));

		internal event EventHandler TextTranslation;

		/// <summary>
		/// Identifies the <see cref="Watermark"/> dependency property. </summary>
		public static readonly DependencyProperty WatermarkProperty =
			DependencyProperty.Register(WatermarkElementName, typeof(object), typeof(C1TextBoxBase),
				new PropertyMetadata(null, OnWatermarkPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="IsFocused"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsFocusedProperty =
			DependencyProperty.Register("IsFocused", typeof(bool), typeof(C1TextBoxBase),
				new PropertyMetadata(false, OnIsFocusedPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="CornerRadius"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CornerRadiusProperty =
			DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(C1TextBoxBase), null);

		/// <summary>
		/// Identifies the <see cref="SelectOnFocus"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectOnFocusProperty =
			DependencyProperty.Register("SelectOnFocus", typeof(SelectOnFocusCondition), typeof(C1TextBoxBase),
				new PropertyMetadata(SelectOnFocusCondition.OnDefaultSelection));

		/// <summary>
		/// Identifies the <see cref="FocusCuesVisibility"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FocusCuesVisibilityProperty =
			DependencyProperty.Register("FocusCuesVisibility", typeof(Visibility), typeof(C1TextBoxBase),
				new PropertyMetadata(Visibility.Visible));

		/// <summary>
		/// Identifies the <see cref="DisabledCuesVisibility"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DisabledCuesVisibilityProperty =
			DependencyProperty.Register("DisabledCuesVisibility", typeof(Visibility), typeof(C1TextBoxBase),
				new PropertyMetadata(Visibility.Visible));

		/// <summary>
		/// Identifies the <see cref="ValidationDecoratorStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ValidationDecoratorStyleProperty =
			DependencyProperty.Register("ValidationDecoratorStyle", typeof(Style), typeof(C1TextBoxBase), null);

		/// <summary>
		/// Identifies the <see cref="MouseOverBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MouseOverBrushProperty =
			DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1TextBoxBase), null);

		/// <summary>
		/// Identifies the <see cref="FocusBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FocusBrushProperty =
			DependencyProperty.Register("FocusBrush", typeof(Brush), typeof(C1TextBoxBase), null);

		static PropertyChangedCallback OnC1TextChanged;
		#endregion

		private void OnAfterApplyTemplate()
		{
			// Applies the tab-stop and hit-test rules to a watermark that was set before the
			// template existed, since the change callback does nothing while _elementWatermark is
			// null.
			OnWatermarkChanged(null);

			// InternalText follows Text through this binding, so every Text change reaches
			// OnTextChanged(e) and then C1Text and the watermark state.
			this.SetBinding(InternalTextProperty, new Windows.UI.Xaml.Data.Binding().From(this, x => x.Text));
			UpdateIsWatermarked();
		}

		#region Overridden members

		/// <summary>
		/// Gets or sets the text contents of a <see cref="C1TextBoxBase"/>.
		/// </summary>
		public string C1Text
		{
			get { return (string)this.GetValue(C1TextProperty); }
			set { this.SetValue(C1TextProperty, value); }
		}

		#endregion

		#region Public members

		/// <summary>
		/// Occurs when the value of a property changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the <see cref="PropertyChanged"/> event.
		/// </summary>
		/// <param name="propertyName">Name of the property whose value changed.</param>
		protected void RaisePropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Gets a value that determines whether the watermark is applied to the textbox.
		/// </summary>
		public virtual bool IsWatermarked
		{
			get
			{
				// A read-only box shows the watermark whenever Text is empty, even when it has
				// focus. An editable box hides it while focused so the caret has room.
				return IsReadOnly
					? string.IsNullOrEmpty(Text)
					: !IsFocused && string.IsNullOrEmpty(Text);
			}
		}

		#endregion

		#region Internal members

		/// <summary>
		/// Raises the <see cref="TextTranslation"/> event.
		/// </summary>
		internal virtual void OnTextTranslation()
		{
			if (TextTranslation != null)
				TextTranslation(this, EventArgs.Empty);
		}

		/// <summary>
		/// Selects text if needed
		/// </summary>
		internal virtual void DoSelectOnFocus()
		{
			// OnDefaultSelection selects all only when the caret is at 0 with nothing selected, so
			// a selection the user already made is kept. For example, a caret at 3 with length 0
			// keeps the caret.
			if (SelectOnFocus == SelectOnFocusCondition.Always ||
				(SelectOnFocus == SelectOnFocusCondition.OnDefaultSelection &&
				SelectionStart == 0 && SelectionLength == 0))
			{
				// Exceptions thrown by Select are swallowed, so a failed select-all never breaks
				// focus handling.
				try
				{
					this.Select(0, Text.Length);
				}
				catch (Exception)
				{ }
			}
		}

		#endregion

		#region ** OnXXXXChanged virtual methods

		/// <summary>
		/// Raises the IsFocusedChanged event.
		/// </summary>
		/// <param name="oldValue">Old value.</param>
		protected virtual void OnIsFocusedChanged(bool oldValue)
		{
			// Select-all runs only on gaining focus and only while enabled. Losing focus leaves
			// the selection unchanged.
			if (IsFocused && IsEnabled)
			{
				DoSelectOnFocus();
			}

			// external events are raised after standard event handler.
			// standard event handler changes visual state and watermark visibility.
			// descendants checking IsWatermarked in external events will get wrong values
			// so we have to update watermark here.
			UpdateIsWatermarked();
		}

		/// <summary>
		/// Raises the OnTextChanged event.
		/// </summary>
		/// <param name="e">Event data passed to the event handlers.</param>
		protected virtual void OnTextChanged(DependencyPropertyChangedEventArgs e)
		{
			// Mirrors Text into C1Text. The static C1Text callback then sees Text already equal to
			// the new value and does not write it back, which keeps the two properties from
			// looping.
			SetValue(C1TextProperty, e.NewValue);

			// we must update the visual state here because we cannot know
			// if user defined Text event handler (an external static/virtual OnTextChanged event handler)
			// changed the watermark or not
			UpdateIsWatermarked();
		}

		/// <summary>
		/// Updates IsWatermarked property.
		/// </summary>
		protected void UpdateIsWatermarked()
		{
			// Runs with transitions, so watermark changes after the template is applied animate,
			// while OnApplyTemplate snaps to the first state.
			ChangeVisualStateWatermark(true);
			RaisePropertyChanged("IsWatermarked");
		}

		/// <summary>
		/// Raises the <see cref="UIElement.KeyDown"/> event.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnKeyDown(KeyRoutedEventArgs e)
		{
			if (KeyDown != null)
				KeyDown(this, e);

			// Base key handling is skipped when a subscriber to the public KeyDown event marks the
			// event as handled.
			if (!e.Handled)
			{
				base.OnKeyDown(e);
			}
		}

		private void OnIsEnabledChanged(bool oldValue)
		{
			if (IsEnabled)
			{
				// IsTabStop is restored only if an earlier disable saved it; enabling a control
				// that was never disabled leaves IsTabStop unchanged.
				if (_isTabStop.HasValue)
				{
					IsTabStop = _isTabStop.Value;
				}
			}
			else
			{
				// remember IsTabStop
				_isTabStop = IsTabStop;
				// A disabled control is taken out of the tab order; the previous value is kept in
				// _isTabStop for re-enabling.
				IsTabStop = false;
			}
		}

		internal virtual void OnWatermarkChanged(object oldValue)
		{
			// The watermark content is changed only after the template has supplied the Watermark
			// part.
			if (_elementWatermark != null)
			{
				_elementWatermark.Content = Watermark;
				Control control = Watermark as Control;
				if (control != null)
				{
					// A watermark that is a Control must not take focus or pointer input;
					// otherwise clicks and Tab would land on it instead of the text box.
					control.IsTabStop = false;
					control.IsHitTestVisible = false;
				}
			}
		}

		private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The callback runs only for C1TextBoxBase instances, so the cast is not checked for
			// null.
			var me = d as C1TextBoxBase;
			var t = e.NewValue as string;
			// Only writes Text when it differs, which ends the round trip through the InternalText
			// binding. A null C1Text becomes an empty Text, so after that Text and C1Text can
			// differ, and each later null set writes "" to Text again.
			if (me.Text != t)
			{
				me.Text = t ?? "";
			}
		}

		#endregion

		#region Text Property
		void C1TextBoxBase_TextChanged(object sender, TextChangedEventArgs e)
		{
			ProcessTextChangedEvent(e);
		}

		void ProcessTextChangedEvent(TextChangedEventArgs e)
		{
			// While an IME replacement composition is in progress the intermediate Text changes
			// are not translated; TextInput clears this flag and runs the translation once.
			if (GetFlag(Flags.ImeReplaceStarted)) return;

			// A composition update with non-empty composition text marks the Text change as
			// provisional, so it is skipped until the composition is committed.
			if (GetFlag(Flags.ImeUpdated)) return;

			// The first Text change after a composition starts is translated once and clears
			// ImeStarted, so later changes go through the normal path.
			if (GetFlag(Flags.ImeStarted))
			{
				SetFlag(Flags.ImeStarted, false);
				OnTextTranslation();
				return;
			}

			OnTextTranslation();
		}

		void C1TextBoxBase_TextInputStart(object sender, TextCompositionEventArgs e)
		{
			// ImeReplaceStarted is set only when the composition already carries text at its
			// start; an empty composition leaves Text changes to be translated normally.
			SetFlag(Flags.ImeStarted, true);
			SetFlag(Flags.ImeReplaceStarted, !String.IsNullOrEmpty(e.TextComposition.CompositionText));
		}

		void C1TextBoxBase_TextInputUpdate(object sender, TextCompositionEventArgs e)
		{
			SetFlag(Flags.ImeUpdated, !String.IsNullOrEmpty(e.TextComposition.CompositionText));
		}

		void C1TextBoxBase_TextInput(object sender, TextCompositionEventArgs e)
		{
			// Both composition flags are cleared before translating, otherwise
			// ProcessTextChangedEvent would return early and the committed text would never be
			// translated.
			SetFlag(Flags.ImeReplaceStarted, false);
			SetFlag(Flags.ImeUpdated, false);
			ProcessTextChangedEvent(null);
			// C1Text is refreshed after the commit because the Text changes made during the
			// composition may have been skipped above.
			SetValue(C1TextProperty, Text);
		}

		bool GetFlag(Flags flag)
		{
			// All bits of flag must be set, so this works for single-bit values.
			return (_flags & flag) == flag;
		}

		void SetFlag(Flags flag, bool on)
		{
			if (on)
				_flags |= flag;
			else
				_flags &= ~flag;
		}

		enum Flags
		{
			/// <summary>
			/// Single-bit values that are combined in _flags. LASTCOMMON has the same value as
			/// IgnorePromptChange.
			/// </summary>
			ImeStarted = 0x00000004,
			ImeUpdated = 0x00000008,
			ImeReplaceStarted = 0x00000010,
			IgnorePromptChange = 0x00000020,
			LASTCOMMON = 0x00000020,       // The maximum of the common flags
			IsLoaded = 0x00000040,
		};
		#endregion

		#region ** Visual States

		/// <summary>
		/// Updates the current state of the control.
		/// </summary>
		/// <param name="useTransitions">
		/// True to use transitions when updating the visual state, false to
		/// snap directly to the new visual state.
		/// </param>
		protected void ChangeVisualStateWatermark(bool useTransitions)
		{
			// IsWatermarked is evaluated twice; exactly one state is chosen as long as Text and
			// IsFocused do not change between the two reads.
			if (IsWatermarked)
			{
				VisualStateHelper.GoToState(this, "Watermarked", useTransitions);
			}
			if (!IsWatermarked)
			{
				VisualStateHelper.GoToState(this, "Unwatermarked", useTransitions);
			}
		}

		/// <summary>
		/// Updates the current state of the control.
		/// </summary>
		/// <param name="useTransitions">
		/// True to use transitions when updating the visual state, false to
		/// snap directly to the new visual state.
		/// </param>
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

		#endregion

		#region Watermark Property

		/// <summary>
		/// Gets or sets the watermark visible when there is no text in the TextBox.
		/// </summary>
		public object Watermark
		{
			get
			{
				return GetValue(WatermarkProperty);
			}
			set
			{
				SetValue(WatermarkProperty, value);
			}
		}

		private static void OnWatermarkPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TextBoxBase c1TextBoxBase = d as C1TextBoxBase;
			object oldValue = (object)e.OldValue;
			c1TextBoxBase.OnWatermarkChanged(oldValue);
		}

		#endregion

		#region IsFocused Property

		/// <summary>
		/// Gets a value that determines whether the TextBox control has the focus.
		/// </summary>
		public bool IsFocused
		{
			get { return (bool)GetValue(IsFocusedProperty); }
			private set { SetValue(IsFocusedProperty, value); }
		}

		private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TextBoxBase c1TextBoxBase = d as C1TextBoxBase;
			bool oldValue = (bool)e.OldValue;
			// OnIsFocusedChanged runs before the focus visual state changes, so overrides see the
			// new IsFocused while the visual state still shows the old one.
			c1TextBoxBase.OnIsFocusedChanged(oldValue);
			c1TextBoxBase.ChangeVisualStateFocus(true);
		}

		#endregion

		#region CornerRadius Property

		/// <summary>
		/// Gets or sets the radius for the corners of the button's border.
		/// </summary>
		public CornerRadius CornerRadius
		{
			get { return (CornerRadius)GetValue(CornerRadiusProperty); }
			set { SetValue(CornerRadiusProperty, value); }
		}

		#endregion

		#region SelectOnFocus Property

		/// <summary>
		/// Gets or sets a value indicating whether all text is selected when the control gets the focus.
		/// </summary>
		public SelectOnFocusCondition SelectOnFocus
		{
			get { return (SelectOnFocusCondition)GetValue(SelectOnFocusProperty); }
			set
			{
				SetValue(SelectOnFocusProperty, value);
			}
		}

		#endregion

		#region FocusCuesVisibility Property

		/// <summary>
		/// Gets or sets the Visibility for the CuesFocused elements.
		/// </summary>
		public Visibility FocusCuesVisibility
		{
			get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
			set
			{
				SetValue(FocusCuesVisibilityProperty, value);
			}
		}

		#endregion

		#region DisabledCuesVisibility Property

		/// <summary>
		/// Gets or sets the Visibility for the CuesDisabled elements.
		/// </summary>
		public Visibility DisabledCuesVisibility
		{
			get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
			set
			{
				SetValue(DisabledCuesVisibilityProperty, value);
			}
		}

		#endregion

		#region ValidationDecoratorStyle Property

		/// <summary>
		/// Gets or sets the Style for the ValidationDecorator.
		/// </summary>
		public Style ValidationDecoratorStyle
		{
			get { return (Style)GetValue(ValidationDecoratorStyleProperty); }
			set { SetValue(ValidationDecoratorStyleProperty, value); }
		}

		#endregion

		#region MouseOverBrush Property

		/// <summary>
		/// Gets or sets the Brush for the UIElement the mouse is over.
		/// </summary>
		public Brush MouseOverBrush
		{
			get { return (Brush)GetValue(MouseOverBrushProperty); }
			set { SetValue(MouseOverBrushProperty, value); }
		}

		#endregion

		#region FocusBrush Property

		/// <summary>
		/// Gets or sets the Brush for the focused UIElement.
		/// </summary>
		public Brush FocusBrush
		{
			get { return (Brush)GetValue(FocusBrushProperty); }
			set { SetValue(FocusBrushProperty, value); }
		}

		#endregion

		#region Event handlers

		private void C1Control_LostFocus(object sender, RoutedEventArgs e)
		{
			IsFocused = false;
		}

		private void C1Control_GotFocus(object sender, RoutedEventArgs e)
		{
			IsFocused = true;
		}

		#endregion

		#region template party helpers

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="Windows.UI.Xaml.Controls.Control.ApplyTemplate()"/>. In simplest terms, this means the method is called just before a UI element displays in an application.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			string errors = string.Empty;

			base.OnApplyTemplate();

			// Watermark and FocusVisual are optional and ContentElement and RootElement are
			// required. The helper appends a message for a missing or mistyped part to errors.
			_elementWatermark = GetTemplateChild<ContentControl>(WatermarkElementName, false, ref errors);
			_elementContentElement = GetTemplateChild<ScrollViewer>(ContentElementElementName, true, ref errors);
			_elementFocusVisual = GetTemplateChild<FrameworkElement>(FocusVisualElementName, false, ref errors);
			_elementRootElement = GetTemplateChild<FrameworkElement>(RootElementElementName, true, ref errors);

			if (!string.IsNullOrEmpty(errors))
			{
				// Template errors are ignored when there is no template or in design mode.
				// Otherwise an invalid template throws, and the visual state setup and
				// InternalText binding below are skipped.
				if (Template == null || PlatformIndependent.IsInDesignMode(this)) return;
				throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1TextBoxBase.\nDetails: {0}", errors));
			}

			// The states are set without transitions so the first display shows the correct state
			// with no animation.
			ChangeVisualStateWatermark(false);
			ChangeVisualStateFocus(false);

			OnAfterApplyTemplate();
		}

		/// <summary>
		/// Verifies if specified template part is existing in the visual template of the control and is of expected type.
		/// </summary>
		/// <typeparam name="T">Expected type of the template part.</typeparam>
		/// <param name="childName">Name of the template part.</param>
		/// <param name="required">Gets a value indicating whether existence of the template part is <b>required</b>
		/// or just <b>recommended</b>. This parameter is used to decide whether to throw an exception
		/// or not and to concatenate appropriate message to the <c>errors</c> parameter.</param>
		/// <param name="errors">The errors - concatenation of verification results for all template parts <b>required</b> and/or <b>recommended</b></param>
		/// <returns>Instance of type <c>T</c> representing template part. In case when template part normally should exist
		/// but is not defined in the template or it's not of expected type, the return value is <c>null</c> and
		/// the <c>errors</c> is concatenated with appropriate message.</returns>
		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			DependencyObject templateChild = GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, templateChild, required, ref errors);
			return templateChild as T;
		}

		/// <summary>
		/// Verifies if specified template part is existing in the visual template of the control and is of expected type.
		/// </summary>
		/// <typeparam name="T">Expected type of the template part.</typeparam>
		/// <param name="root">FrameworkElement object containing resource with specified name.</param>
		/// <param name="resourceName">Name of the template resource.</param>
		/// <param name="required">Gets a value indicating whether existence of the template part is <b>required</b>
		/// or just <b>recommended</b>. This parameter is used to decide whether to throw an exception
		/// or not and to concatenate appropriate message to the <c>errors</c> parameter.</param>
		/// <param name="errors">The errors - concatenation of verification results for all template parts <b>required</b> and/or <b>recommended</b></param>
		/// <returns>Instance of type <c>T</c> representing template part. In case when template part normally should exist
		/// but is not defined in the template or it's not of expected type, the return value is <c>null</c> and
		/// the <c>errors</c> is concatenated with appropriate message.</returns>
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

		#region Internal event handlers

		void RefreshTextWrapping(object s, RoutedEventArgs e)
		{
			// Setting Wrap and then NoWrap again re-applies the wrapping setting. It runs only
			// when the current value is NoWrap, and the final value is unchanged.
			if (TextWrapping == TextWrapping.NoWrap)
			{
				TextWrapping = TextWrapping.Wrap;
				TextWrapping = TextWrapping.NoWrap;
			}
		}

		void SyncC1Text(object s, TextChangedEventArgs e)
		{
			SetValue(C1TextProperty, Text);
		}
		#endregion
	}
}
