using System;
using System.ComponentModel;
using System.Linq.Expressions;
using C1.UWP.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Data;

namespace C1.UWP.Input
{
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public class C1TextBoxBase : TextBox, INotifyPropertyChanged
    {
        private void C1TextBoxBase_Loaded(object sender, RoutedEventArgs e)
		{
			LicenseManager.Validate();
		}

		#region ** fields

		internal ContentControl _elementWatermark;
		internal Storyboard _currentState;
		/// <summary>
		/// Stays null until the control is first disabled.
		/// </summary>
		private bool? _isTabStop = null;
		private Flags _flags;

		internal const string WatermarkElementName = "Watermark";

		internal FrameworkElement _elementFocusVisual;
		internal const string FocusVisualElementName = "FocusedVisualElement";

		internal FrameworkElement _elementRootElement;
		internal const string RootElementElementName = "RootElement";

		#endregion

		#region ** dependency properties

		public static readonly DependencyProperty WatermarkProperty = DependencyPropertyEx.Register<C1TextBoxBase, object>(p => p.Watermark, null, null, (d, oldValue, newValue) => d.OnWatermarkChanged(oldValue));
		public static readonly DependencyProperty WatermarkColorProperty = DependencyPropertyEx.Register<C1TextBoxBase, object>(p => p.WatermarkColor, null, null, (d, oldValue, newValue) => d.OnWatermarkColorChanged((Brush)newValue));
		public static readonly DependencyProperty IsFocusedProperty = DependencyPropertyEx.Register<C1TextBoxBase, bool>(p => p.IsFocused, false, null, (d, oldValue, newValue) => d.OnIsFocusedPropertyChanged(d, oldValue));
		public static readonly DependencyProperty SelectOnFocusProperty = DependencyPropertyEx.Register<C1TextBoxBase, SelectOnFocusCondition>(p => p.SelectOnFocus, SelectOnFocusCondition.OnDefaultSelection, null, null);

		public static readonly DependencyProperty DisabledCuesVisibilityProperty = DependencyPropertyEx.Register<C1TextBoxBase, Visibility>(p => p.DisabledCuesVisibility, Visibility.Visible, null, null);
		public static readonly DependencyProperty FocusCuesVisibilityProperty = DependencyPropertyEx.Register<C1TextBoxBase, Visibility>(p => p.FocusCuesVisibility, Visibility.Visible, null, null);

		public static readonly DependencyProperty MouseOverBrushProperty = DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1TextBoxBase), null);
		public static readonly DependencyProperty FocusBrushProperty = DependencyProperty.Register("FocusBrush", typeof(Brush), typeof(C1TextBoxBase), null);

		public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(C1TextBoxBase), null);

		public static readonly DependencyProperty ValidationDecoratorStyleProperty = DependencyProperty.Register("ValidationDecoratorStyle", typeof(Style), typeof(C1TextBoxBase), null);

		//new dependency properties
		public static readonly DependencyProperty C1TextProperty =
			DependencyProperty.Register("C1Text", typeof(String), typeof(C1TextBoxBase),
					new PropertyMetadata("", new PropertyChangedCallback(OnTextChanged)));

		private static readonly DependencyProperty InternalTextProperty =
			DependencyProperty.Register("InternalText", typeof(String), typeof(C1TextBoxBase),
					new PropertyMetadata("", (d, a) =>{
					(d as C1TextBoxBase).OnTextChanged(a);
				}));
		#endregion

		#region ** ctor

		/// <summary>
		/// Initializes the <see cref="C1TextBoxBase"/> class.
		/// </summary>
		static C1TextBoxBase()
		{
		}

		private void SetCustomDefaultValues()
		{
			// enable the control
			IsEnabled = true;
			this.TextWrapping =TextWrapping.Wrap;

			UpdateIsWatermarked();
			//set and apply value of newly introduced string to original text  property
			this.TextChanged += (s, e) =>
			{
				// C1Text is kept equal to Text after every text change.
				SetValue(C1TextProperty, this.Text);
			};


			// notify the user of IsWatermarked changes
			TextChanged += C1TextBoxBase_TextChanged;

			// handle IME related events
			TextCompositionStarted += C1TextBoxBase_TextCompositionStarted;
			TextCompositionChanged += C1TextBoxBase_TextCompositionChanged;
			TextCompositionEnded += C1TextBoxBase_TextCompositionEnded;
		}
		#endregion

		/// <summary>
		/// Builds the visual tree for the control when a new template is applied.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// watermark element
			_elementWatermark = GetTemplateChild(WatermarkElementName) as ContentControl;

			// keyboard focus visual element
			_elementFocusVisual = GetTemplateChild(FocusVisualElementName) as FrameworkElement;

			// root element
			_elementRootElement = GetTemplateChild(RootElementElementName) as FrameworkElement;

			// set visual state
			ChangeVisualStateWatermark(false);
			// No transitions are used while the template is applied, so the initial states appear
			// immediately.
			ChangeVisualStateFocus(false);

			// take actions after the template has been applied
			OnAfterApplyTemplate();
		}

		/// <summary>
		/// Takes actions after the template has been applied.
		/// </summary>
		private void OnAfterApplyTemplate()
		{
			// The watermark part is null until the template is applied. The current Watermark and
			// WatermarkColor are applied again here for that reason.
			OnWatermarkChanged(null);
			// Binding Text into InternalText gives this control a property-changed callback for
			// every Text change, which leads to OnTextChanged(e).
			SetBinding(InternalTextProperty, new Binding().From(this, p => p.Text, null));
			UpdateIsWatermarked();
			if (WatermarkColor != null)
			{
				OnWatermarkColorChanged(WatermarkColor);
			}
		}

		#region ** public properties

		/// <summary>
		/// Gets or sets the watermark, which defines the text to be shown along with its style.
		/// </summary>
		/// <remarks>
		/// Use <see cref="WatermarkColor"/> to change the color of the text.
		/// </remarks>
		public object Watermark
		{
			get { return GetValue(WatermarkProperty); }
			set { SetValue(WatermarkProperty, value); }
		}

		/// <summary>
		/// Gets or sets the color of the Watermark.
		/// </summary>
		public Brush WatermarkColor
		{
			get { return (Brush)GetValue(WatermarkColorProperty); }
			set { SetValue(WatermarkColorProperty, value); }
		}

		/// <summary>
		/// Gets a value indicating whether the control is focused.
		/// </summary>
		public bool IsFocused
		{
			get { return (bool)GetValue(IsFocusedProperty); }
			private set { SetValue(IsFocusedProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating when text of the control is selected.
		/// </summary>
		public SelectOnFocusCondition SelectOnFocus
		{
			get { return (SelectOnFocusCondition)GetValue(SelectOnFocusProperty); }
			set { SetValue(SelectOnFocusProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether focus visual cues are visible.
		/// </summary>
		public Visibility FocusCuesVisibility
		{
			get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
			set { SetValue(FocusCuesVisibilityProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether disabled visual cues are visible.
		/// </summary>
		public Visibility DisabledCuesVisibility
		{
			get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
			set { SetValue(DisabledCuesVisibilityProperty, value); }
		}

		/// <summary>
		/// Occurs when key is pressed down.
		/// </summary>
		public event KeyEventHandler KeyDown;

		/// <summary>
		/// New property wrapper for C1Text.
		/// </summary>
		public String C1Text
		{
			get { return (String)GetValue(C1TextProperty); }
			set { SetValue(C1TextProperty, value); }
		}

		#endregion

		/// <summary>
		/// Occurs when property value has changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the property changed event.
		/// </summary>
		/// <param name="propertyName">The name of the property that changed.</param>
		protected void RaisePropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Gets a value that indicates whether the owner control contains any text.
		/// </summary>
		public virtual bool IsWatermarked
		{
			get
			{
				// A read-only box cannot be typed into, so focus is ignored and the watermark
				// shows whenever the text is empty. An editable box hides it while focused.
				if (IsReadOnly)
				{
					return string.IsNullOrEmpty(Text);
				}

				return !IsFocused && string.IsNullOrEmpty(Text);
			}
		}

		#region ** Internal Events

		/// <summary>
		/// Occurs when text translation is made.
		/// </summary>
		internal event EventHandler TextTranslation;

		#endregion

		#region ** Event methods

		/// <summary>
		/// Fires the <see cref="TextTranslation"/> event.
		/// </summary>
		internal virtual void OnTextTranslation()
		{
			if (TextTranslation != null)
			{
				TextTranslation(this, EventArgs.Empty);
			}
		}

		#endregion

		#region ** Internal Methods

		/// <summary>
		/// Causes currently typed text to be selected when the control is focused.
		/// </summary>
		internal virtual void DoSelectOnFocus()
		{
			// && binds tighter than ||. OnDefaultSelection therefore selects all only when there
			// is no selection and the caret is at 0. Always selects all regardless.
			if (SelectOnFocus == SelectOnFocusCondition.Always
				|| SelectOnFocus == SelectOnFocusCondition.OnDefaultSelection && SelectionStart == 0 && SelectionLength == 0)
			{
				try
				{
				Select(0, Text.Length);
				}
				catch (Exception)
				{
					
				}
			}
		}

		/// <summary>
		/// Takes actions when the IsFocused property has changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		protected virtual void OnIsFocusedChanged(bool oldValue)
		{
			// select text if necessary when keyboard focus arrives
			// only do this when the control is enabled
			if (IsFocused && (IsEnabled == true))
			{
				// A disabled control never selects its text on focus.
				DoSelectOnFocus();
			}

			// update watermarking state
			UpdateIsWatermarked();
		}

		/// <summary>
		/// Updates the watermarking state.
		/// </summary>
		protected void UpdateIsWatermarked()
		{
			// The visual state is updated before listeners are told that IsWatermarked may have
			// changed.
			ChangeVisualStateWatermark(true);
			RaisePropertyChanged("IsWatermarked");
		}

		/// <summary>
		/// The selection and watermark update runs first, then the focus visual state is applied.
		/// </summary>
		private void OnIsFocusedPropertyChanged(DependencyObject d, bool oldValue)
		{
			(d as C1TextBoxBase).OnIsFocusedChanged(oldValue);

			(d as C1TextBoxBase).ChangeVisualStateFocus(true);
		}
		#endregion


		/// <summary>
		/// Changes the visual focus indicator state.
		/// </summary>
		/// <param name="useTransitions">
		/// a value indicating whether to use transitions when updating the visual state.
		/// </param>
		protected void ChangeVisualStateFocus(bool useTransitions)
		{
			// Exactly one of Focused or Unfocused is applied.
			if (IsFocused)
			{
				this.GoToState("Focused", useTransitions);
			}

			if (!IsFocused)
			{
				this.GoToState("Unfocused", useTransitions);
			}
		}

		/// <summary>
		/// Changes the watermarked state of the display.
		/// </summary>
		/// <param name="useTransitions">
		/// a value indicating whether to use transitions when updating the visual state.
		/// </param>
		protected void ChangeVisualStateWatermark(bool useTransitions)
		{
			// update the visual state of the control when it's template is changed
			if (IsWatermarked)
			{
				// Exactly one of Watermarked or Unwatermarked is applied.
				this.GoToState("Watermarked", useTransitions);
			}
			if (!IsWatermarked)
			{
				this.GoToState("Unwatermarked", useTransitions);
			}
		}


		/// <summary>
		/// Takes actions when the text has changed.
		/// </summary>
		/// <param name="e">
		/// A <see cref="DependencyPropertyChangedEventArgs"/> that contains the event data.
		/// </param>
		protected virtual void OnTextChanged(DependencyPropertyChangedEventArgs e)
		{
			// This check stops the round trip. Setting C1Text assigns Text, and that change comes
			// back here through InternalText. Once the two values are equal, nothing is set again.
			if (((string)e.NewValue) != (string)(GetValue(C1TextProperty)))
			{
				SetValue(C1TextProperty, e.NewValue);
			}

			// update watermarking state
			UpdateIsWatermarked();
		}

		#region ** overrides

		protected override void OnKeyDown(KeyRoutedEventArgs e)
		{
			if (KeyDown != null)
			{
				KeyDown(this, e);
			}

			// A KeyDown subscriber that sets Handled stops the base TextBox from processing the
			// key.
			if (!e.Handled)
			{
				base.OnKeyDown(e);
			}
		}

		#endregion

		#region ** new properties

		/// <summary>
		/// Gets or sets the mouse over brush.
		/// </summary>
		public Brush MouseOverBrush
		{
			get { return (Brush)GetValue(MouseOverBrushProperty); }
			set { SetValue(MouseOverBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the focus brush.
		/// </summary>
		public Brush FocusBrush
		{
			get { return (Brush)GetValue(FocusBrushProperty); }
			set { SetValue(FocusBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets the corner radius of the control.
		/// </summary>
		public CornerRadius CornerRadius
		{
			get { return (CornerRadius)GetValue(CornerRadiusProperty); }
			set { SetValue(CornerRadiusProperty, value); }
		}

		/// <summary>
		/// Gets or sets the validation decorator style.
		/// </summary>
		public Style ValidationDecoratorStyle
		{
			get { return (Style)GetValue(ValidationDecoratorStyleProperty); }
			set { SetValue(ValidationDecoratorStyleProperty, value); }
		}
		#endregion

		#region ** IME composition events

		private void C1TextBoxBase_TextCompositionStarted(object sender, TextCompositionStartedEventArgs e)
		{
			SetFlag(Flags.ImeStarted, true);
			// Suppression from the start of composition applies only when text already exists. A
			// composition that begins in an empty box is held back only once ImeUpdated is set.
			SetFlag(Flags.ImeReplaceStarted, !(String.IsNullOrEmpty(Text)));
		}

		private void C1TextBoxBase_TextCompositionChanged(object sender, TextCompositionChangedEventArgs e)
		{
			// Set again on every composition change, so it follows whether the box is empty at
			// that moment.
			SetFlag(Flags.ImeUpdated, !(String.IsNullOrEmpty(Text)));
		}

		private void C1TextBoxBase_TextCompositionEnded(object sender, TextCompositionEndedEventArgs e)
		{
			SetFlag(Flags.ImeReplaceStarted, false);
			SetFlag(Flags.ImeUpdated, false);

			// Both flags must be cleared before this call, or it would return without translating.
			// The argument is never read, so null is accepted.
			ProcessTextChangedEvent(null);

			// Brings C1Text in line with the final composed text.
			SetValue(C1TextProperty, Text);
		}

		#endregion

		#region ** OnIsEnabledChanged

		private void OnIsEnabledChanged(bool oldValue)
		{
			if (IsEnabled)
			{
				if (_isTabStop.HasValue)
				{
					IsTabStop = _isTabStop.Value;
				}
			}
			else
			{
				// IsTabStop is saved before it is switched off, so enabling the control can
				// restore it. While _isTabStop is null, enabling leaves IsTabStop unchanged.
				_isTabStop = IsTabStop;
				IsTabStop = false;
			}
		}
		#endregion

		#region ** OnWatermarkChanged

		internal virtual void OnWatermarkChanged(object oldValue)
		{
			// apply new watermark
			if (_elementWatermark != null)
			{
				_elementWatermark.Content = Watermark;
				Control c = Watermark as Control;
				if (c != null)
				{
					// A watermark that is itself a Control is kept out of tab order and hit
					// testing, so clicks and Tab reach the text box.
					c.IsTabStop = false;
					c.IsHitTestVisible = false;
				}
			}
		}
		#endregion

		#region ** OnWatermarkColorChanged

		private void OnWatermarkColorChanged(Brush newValue)
		{
			if (_elementWatermark != null)
			{
				_elementWatermark.Foreground = newValue;
			}
		}
		#endregion

		#region new code for Win8.1

		private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TextBoxBase textBox = d as C1TextBoxBase;
			string newValue = e.NewValue as string;

			// Skipping equal values avoids raising a TextChanged that would write C1Text back.
			if (textBox.Text != newValue)
			{
				// A null C1Text is stored in Text as an empty string.
				textBox.Text = newValue ?? "";
			}
		}


		#region ** text change event handler

		private void C1TextBoxBase_TextChanged(object sender, TextChangedEventArgs e)
		{
			ProcessTextChangedEvent(e);
		}

		private void UpdateC1Text(object s, TextChangedEventArgs e)
		{
			SetValue(C1TextProperty, Text);
		}
		#endregion

		#region ** ProcessTextChangedEvent
		/// <summary>
		/// Text changes made while an input-method composition is in progress are ignored here. The
		/// translation runs once, when composition ends and both suppressing flags have been
		/// cleared.
		/// </summary>
		private void ProcessTextChangedEvent(TextChangedEventArgs e)
		{
			//don't do anything if we're inside the IME cycle
			if (GetFlag(Flags.ImeReplaceStarted))
			{
				return;
			}

			//don't do anything if the text is being updated by the IME
			if (GetFlag(Flags.ImeUpdated))
			{
				return;
			}

			//if we're out of the IME cycle, finish the processing
			if (GetFlag(Flags.ImeStarted))
			{
				// ImeStarted is cleared so it does not stay set once the composition has been
				// fully processed. OnTextTranslation runs in either branch.
				SetFlag(Flags.ImeStarted, false);
				OnTextTranslation();
			}
			else
			{
				OnTextTranslation();
			}
		}
		#endregion

		#region ** flag manager

		private bool GetFlag(Flags flag)
		{
			// This is true only when every bit of flag is set.
			return ((_flags & flag) == flag);
		}

		private void SetFlag(Flags flag, bool on)
		{
			if (on)
				_flags |= flag;
			else
				_flags = (Flags)((int)_flags & ~(int)flag);
		}

		/// <summary>
		/// Every member except LASTCOMMON is a separate bit. LASTCOMMON shares 32 with
		/// IgnorePromptChange, so testing one tests the other.
		/// </summary>
		private enum Flags : int
		{
			ImeStarted = 4,
			ImeUpdated = 8,
			ImeReplaceStarted = 16,
			IgnorePromptChange = 32,
			LASTCOMMON = 32,
			TextChangedTriggered = 64,
			CallbackTriggered = 128,
		}
		#endregion

		#endregion
	}
}
