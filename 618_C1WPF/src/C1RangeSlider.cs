using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using C1.Util.Licensing;

namespace C1.WPF
{
	/// <summary>
	/// Represents a slider control that enables the user to select a range by using the mouse or the arrow keys.
	/// The decrease and increase buttons beside the track behave according to <see cref="ScrollBehavior"/>:
	/// <para />1. they don't change the values (<see cref="RangeSliderScrollBehavior.None"/>);
	/// <para />2. they move the lower or the upper thumb on its own (<see cref="RangeSliderScrollBehavior.Thumb"/>); or
	/// <para />3. they move the lower and upper values together as a whole range (<see cref="RangeSliderScrollBehavior.Range"/>).
	/// </summary>
	[TemplatePart(Name = LowerThumbElementName, Type = typeof(Thumb))]
	[TemplatePart(Name = UpperThumbElementName, Type = typeof(Thumb))]
	[TemplatePart(Name = DecreaseRepeatButtonElementName, Type = typeof(RepeatButton))]
	[TemplatePart(Name = IncreaseRepeatButtonElementName, Type = typeof(RepeatButton))]
	[TemplatePart(Name = MiddleThumbElementName, Type = typeof(Thumb))]
	[TemplatePart(Name = VerticalLowerThumbElementName, Type = typeof(Thumb))]
	[TemplatePart(Name = VerticalUpperThumbElementName, Type = typeof(Thumb))]
	[TemplatePart(Name = VerticalMiddleThumbElementName, Type = typeof(Thumb))]
	[TemplatePart(Name = VerticalDecreaseRepeatButtonElementName, Type = typeof(RepeatButton))]
	[TemplatePart(Name = VerticalIncreaseRepeatButtonElementName, Type = typeof(RepeatButton))]
	[TemplatePart(Name = HorizontalTemplateElementName, Type = typeof(Grid))]
	[TemplatePart(Name = VerticalTemplateElementName, Type = typeof(Grid))]
	[TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
	[TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
	[TemplateVisualState(Name = "Valid", GroupName = "ValidationStatesStates")]
	[TemplateVisualState(Name = "InvalidUnfocused", GroupName = "ValidationStatesStates")]
	[TemplateVisualState(Name = "InvalidFocused", GroupName = "ValidationStatesStates")]
	[StyleTypedProperty(Property = nameof(ValidationDecoratorStyle), StyleTargetType = typeof(C1ValidationDecorator))]
	[LicenseProvider]
	public class C1RangeSlider : Control
	{
		#region declare internal variables
		double _dragValue;
		bool _isTrackUpdateAllowed;
		bool _isEventFiringAllowed;
		bool _isCoercingValue = false;
		bool _throwOrientationChanged = true;
		bool _throwIsMouseOverChanged = true;

		// MiddleThumb drag need to track middle thumb's drag value
		double _middleDragValue;
		internal bool _isLoaded;
		#endregion

		#region ControlTemplate parts
		internal Thumb _elementLowerThumb;
		internal const string LowerThumbElementName = "LowerThumb";

		internal Thumb _elementUpperThumb;
		internal const string UpperThumbElementName = "UpperThumb";

		internal RepeatButton _elementDecreaseRepeatButton;
		internal const string DecreaseRepeatButtonElementName = "DecreaseRepeatButton";

		internal RepeatButton _elementIncreaseRepeatButton;
		internal const string IncreaseRepeatButtonElementName = "IncreaseRepeatButton";

		internal Thumb _elementMiddleThumb;
		internal const string MiddleThumbElementName = "MiddleThumb";

		internal Thumb _elementVerticalLowerThumb;
		internal const string VerticalLowerThumbElementName = "VerticalLowerThumb";

		internal Thumb _elementVerticalUpperThumb;
		internal const string VerticalUpperThumbElementName = "VerticalUpperThumb";

		internal Thumb _elementVerticalMiddleThumb;
		internal const string VerticalMiddleThumbElementName = "VerticalMiddleThumb";

		internal RepeatButton _elementVerticalDecreaseRepeatButton;
		internal const string VerticalDecreaseRepeatButtonElementName = "VerticalDecreaseRepeatButton";

		internal RepeatButton _elementVerticalIncreaseRepeatButton;
		internal const string VerticalIncreaseRepeatButtonElementName = "VerticalIncreaseRepeatButton";

		internal Grid _elementHorizontalTemplate;
		internal const string HorizontalTemplateElementName = "HorizontalTemplate";

		internal Grid _elementVerticalTemplate;
		internal const string VerticalTemplateElementName = "VerticalTemplate";
		#endregion

		#region State management
		/// <summary>
		/// Change to the correct visual state for the control.
		/// </summary>
		/// <param name="useTransitions">
		/// True to use transitions when updating the visual state, false to
		/// snap directly to the new visual state.
		/// </param>
		protected void ChangeVisualStateCommon(bool useTransitions)
		{
			// Update the common state
			if (IsEnabled)
			{
				// Normal state, or in some cases, MouseOver state
				if (IsMouseOver || ForceMouseOver)
				{
					VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
				}
				else
				{
					VisualStateHelper.GoToState(this, "Normal", useTransitions);
				}
			}
			else // Disabled state
				VisualStateHelper.GoToState(this, "Disabled", useTransitions);
		}

		/// <summary>
		/// Change to the correct visual state for the control.
		/// </summary>
		/// <param name="useTransitions">
		/// True to use transitions when updating the visual state, false to
		/// snap directly to the new visual state.
		/// </param>
		protected void ChangeVisualStateFocus(bool useTransitions)
		{
			// Update the focus state
			if (IsFocused)
				VisualStateHelper.GoToState(this, "Focused", useTransitions);
			else
				VisualStateHelper.GoToState(this, "Unfocused", useTransitions);
		}
		#endregion

		#region Construction and initialization
		/// <summary>
		/// Initializes the <see cref="C1RangeSlider"/> class.
		/// </summary>
		static C1RangeSlider()
		{
			#region Register dependency properties.

			MaximumProperty = DependencyProperty.Register(
				"Maximum",
				typeof(double),
				typeof(C1RangeSlider),
				new PropertyMetadata((double)100.0, OnMaximumPropertyChanged));

			MinimumProperty = DependencyProperty.Register(
				"Minimum",
				typeof(double),
				typeof(C1RangeSlider),
				new PropertyMetadata((double)0.0, OnMinimumPropertyChanged));

			LowerValueProperty = DependencyProperty.Register(
				"LowerValue",
				typeof(double),
				typeof(C1RangeSlider),
				new PropertyMetadata((double)0.0, OnLowerValuePropertyChanged));

			UpperValueProperty = DependencyProperty.Register(
				"UpperValue",
				typeof(double),
				typeof(C1RangeSlider),
				new PropertyMetadata((double)100.0, OnUpperValuePropertyChanged));

			ValueChangeProperty = DependencyProperty.Register(
				"ValueChange",
				typeof(double),
				typeof(C1RangeSlider),
				new PropertyMetadata((double)(10.0)));

			#endregion

			#region RangeSlider specific dependency properties.

			DelayProperty = DependencyProperty.Register(
				"Delay",
				typeof(int),
				typeof(C1RangeSlider),
				new PropertyMetadata(300));

			IntervalProperty = DependencyProperty.Register(
				"Interval",
				typeof(int),
				typeof(C1RangeSlider),
				new PropertyMetadata(50));

			OrientationProperty = DependencyProperty.Register(
			"Orientation",
			typeof(Orientation),
			typeof(C1RangeSlider),
			new PropertyMetadata(
				Orientation.Horizontal,
				OnOrientationPropertyChanged));

			SmallValueChangeProperty = DependencyProperty.Register(
				"SmallValueChange",
				typeof(double),
				typeof(C1RangeSlider),
				new PropertyMetadata((double)0.1));

			RangeSliderBarVisibilityProperty = DependencyProperty.Register(
				"RangeSliderBarVisibility",
				typeof(Visibility),
				typeof(C1RangeSlider),
				new PropertyMetadata(Visibility.Visible));

			ScrollBehaviorProperty = DependencyProperty.Register(
				nameof(ScrollBehavior),
				typeof(RangeSliderScrollBehavior),
				typeof(C1RangeSlider),
				new PropertyMetadata(RangeSliderScrollBehavior.Thumb));

			ForceMouseOverProperty = DependencyProperty.Register(
				"ForceMouseOver",
				typeof(bool),
				typeof(C1RangeSlider),
				new PropertyMetadata(new PropertyChangedCallback(OnForceMouseOverPropertyChanged)));

			IsFocusedProperty = DependencyProperty.Register(
				"IsFocused",
				typeof(bool),
				typeof(C1RangeSlider),
				new PropertyMetadata(new PropertyChangedCallback(OnIsFocusedPropertyChanged)));

			ValidationDecoratorStyleProperty = DependencyProperty.Register(
				"ValidationDecoratorStyle",
				typeof(Style),
				typeof(C1RangeSlider),
				null);

			MouseOverBrushProperty = DependencyProperty.Register(
				"MouseOverBrush",
				typeof(System.Windows.Media.Brush),
				typeof(C1RangeSlider),
				null);

			PressedBrushProperty = DependencyProperty.Register(
				"PressedBrush",
				typeof(System.Windows.Media.Brush),
				typeof(C1RangeSlider),
				null);

			FocusBrushProperty = DependencyProperty.Register(
				"FocusBrush",
				typeof(System.Windows.Media.Brush),
				typeof(C1RangeSlider),
				null);
			#endregion

			DefaultStyleKeyProperty.OverrideMetadata(typeof(C1RangeSlider), new FrameworkPropertyMetadata(typeof(C1RangeSlider)));
		}

		/// <summary>
		/// Applies the license and sets up the default values and handlers of the <see cref="C1RangeSlider"/>.
		/// </summary>
		private void SetCustomDefaultValues()
		{
			LicenseHelper.License(typeof(C1RangeSlider), this);

			_isTrackUpdateAllowed = true;
			_isEventFiringAllowed = true;

			OrientationChanged += OnOrientationChanged;
			if (!PlatformIndependent.IsInDesignMode(this))
			{
				// Deferred through the dispatcher so the new size has settled before the track is
				// laid out.
				SizeChanged += (s, e) => PlatformIndependent.C1BeginInvoke(this, () => UpdateTrackLayout());
			}
		}

		private void InitializeDecreaseRepeatButtonPart()
		{
			this._elementDecreaseRepeatButton.Click += (s, e) =>
			{
				ChangeLowerValueByAmount(-ValueChange);
			};
			// Delay and Interval are copied once, when the template is applied, so changes made
			// later do not reach these buttons.
			this._elementDecreaseRepeatButton.Delay = this.Delay;
			this._elementDecreaseRepeatButton.Interval = this.Interval;
		}

		private void InitializeVerticalDecreaseRepeatButtonPart()
		{
			this._elementVerticalDecreaseRepeatButton.Click += (s, e) =>
			{
				ChangeLowerValueByAmount(-ValueChange);
			};
			this._elementVerticalDecreaseRepeatButton.Delay = this.Delay;
			this._elementVerticalDecreaseRepeatButton.Interval = this.Interval;
		}

		private void InitializeIncreaseRepeatButtonPart()
		{
			this._elementIncreaseRepeatButton.Click += (s, e) =>
			{
				ChangeUpperValueByAmount(ValueChange);
			};
			this._elementIncreaseRepeatButton.Delay = this.Delay;
			this._elementIncreaseRepeatButton.Interval = this.Interval;
		}

		private void InitializeVerticalIncreaseRepeatButtonPart()
		{
			this._elementVerticalIncreaseRepeatButton.Click += (s, e) =>
			{
				ChangeUpperValueByAmount(ValueChange);
			};
			this._elementVerticalIncreaseRepeatButton.Delay = this.Delay;
			this._elementVerticalIncreaseRepeatButton.Interval = this.Interval;
		}

		private void InitializeLowerThumbPart()
		{
			this._elementLowerThumb.DragStarted += (s, e) =>
			{
				OnThumbDragStarted(_elementLowerThumb, e, true);
			};
			this._elementLowerThumb.DragDelta += (s, e) =>
			{
				OnThumbDragDelta(e, true);
			};
			this._elementLowerThumb.KeyDown += _elementThumb_KeyDown;
			BindTabStop(this._elementLowerThumb);
		}

		private void InitializeVerticalLowerThumbPart()
		{
			this._elementVerticalLowerThumb.DragStarted += (s, e) =>
			{
				OnThumbDragStarted(_elementVerticalLowerThumb, e, true);
			};
			this._elementVerticalLowerThumb.DragDelta += (s, e) =>
			{
				OnThumbDragDelta(e, true);
			};
			this._elementVerticalLowerThumb.KeyDown += _elementThumb_KeyDown;
			BindTabStop(this._elementVerticalLowerThumb);
		}

		private void InitializeUpperThumbPart()
		{
			this._elementUpperThumb.DragStarted += (s, e) =>
			{
				OnThumbDragStarted(_elementUpperThumb, e, false);
			};
			this._elementUpperThumb.DragDelta += (s, e) =>
			{
				OnThumbDragDelta(e, false);
			};
			this._elementUpperThumb.KeyDown += _elementThumb_KeyDown;
			BindTabStop(this._elementUpperThumb);
		}

		private void InitializeVerticalUpperThumbPart()
		{
			this._elementVerticalUpperThumb.DragStarted += (s, e) =>
			{
				OnThumbDragStarted(_elementVerticalUpperThumb, e, false);
			};
			this._elementVerticalUpperThumb.DragDelta += (s, e) =>
			{
				OnThumbDragDelta(e, false);
			};
			this._elementVerticalUpperThumb.KeyDown += _elementThumb_KeyDown;
			BindTabStop(this._elementVerticalUpperThumb);
		}

		private void InitializeMiddleThumbPart()
		{
			this._elementMiddleThumb.DragStarted += (s, e) =>
			{
				this.Focus();
				// Dragging the middle thumb starts from the current lower value. Each drag delta
				// moves this value, and the whole range follows it.
				_middleDragValue = this.LowerValue;
			};
			this._elementMiddleThumb.DragDelta += (s, e) =>
			{
				OnMiddleThumbDragDelta(e);
			};
		}

		private void InitializeVerticalMiddleThumbPart()
		{
			this._elementVerticalMiddleThumb.DragStarted += (s, e) =>
			{
				this.Focus();
				_middleDragValue = this.LowerValue;
			};
			this._elementVerticalMiddleThumb.DragDelta += (s, e) =>
			{
				OnMiddleThumbDragDelta(e);
			};
		}


		// The thumb's IsTabStop follows the slider's own IsTabStop, so turning off tab stops on
		// the control also removes its thumbs from the tab order.
		private void BindTabStop(Control control)
		{
			System.Windows.Data.Binding isTabStopBinding
				= new System.Windows.Data.Binding().From(this, x => x.IsTabStop);

			control.SetBinding(Control.IsTabStopProperty, isTabStopBinding);
		}

		private void ChangeLowerValueByAmount(double amount)
		{
			if (ScrollBehavior == RangeSliderScrollBehavior.None)
				return;

			if (ScrollBehavior == RangeSliderScrollBehavior.Thumb)
			{
				this.LowerValue += amount;
			}
			else if (ScrollBehavior == RangeSliderScrollBehavior.Range)
			{
				// In Range mode the upper value moves by the amount the lower value really moved
				// after clamping, not by the requested amount, so the span stays the same. For
				// example, lower 5 with a step of 10 and Minimum 0 moves both by 5.
				double previousLower = this.LowerValue;
				this.LowerValue += amount;
				this.UpperValue += this.LowerValue - previousLower;
			}
		}

		private void ChangeUpperValueByAmount(double amount)
		{
			if (ScrollBehavior == RangeSliderScrollBehavior.None)
				return;

			if (ScrollBehavior == RangeSliderScrollBehavior.Thumb)
			{
				this.UpperValue += amount;
			}
			else if (ScrollBehavior == RangeSliderScrollBehavior.Range)
			{
				// In Range mode the lower value follows by how far the upper value really moved
				// after clamping, so the span is kept at the Maximum end.
				double previousUpper = this.UpperValue;
				this.UpperValue += amount;
				this.LowerValue += this.UpperValue - previousUpper;
			}
		}
		#endregion

		#region event handler
		/// <summary>
		/// Occurs when the UpperValue property changes.
		/// </summary>
		public event EventHandler UpperValueChanged;

		/// <summary>
		/// Raises the UpperValueChanged event
		/// </summary>
		/// <param name="e">EventArgs that contains the event data.</param>
		protected virtual void OnUpperValueChanged(EventArgs e)
		{
			if (this.UpperValueChanged != null)
			{
				this.UpperValueChanged(this, e);
			}
		}

		/// <summary>
		/// Occurs when the LowerValue property changes.
		/// </summary>
		public event EventHandler LowerValueChanged;

		/// <summary>
		/// Raises the LowerValueChanged event
		/// </summary>
		/// <param name="e">EventArgs that contains the event data.</param>
		protected virtual void OnLowerValueChanged(EventArgs e)
		{
			if (this.LowerValueChanged != null)
			{
				this.LowerValueChanged(this, e);
			}
		}

		/// <summary>
		/// Occurs when the LowerValue property or UpperValue property changes.
		/// </summary>
		public event EventHandler ValueChanged;

		/// <summary>
		/// Raises the ValueChanged event
		/// </summary>
		/// <param name="e">EventArgs that contains the event data.</param>
		protected virtual void OnValueChanged(EventArgs e)
		{
			if (this.ValueChanged != null)
			{
				this.ValueChanged(this, e);
			}
		}

		#endregion

		#region event helper

		void OnMiddleThumbDragDelta(DragDeltaEventArgs e)
		{
			double nonTrimmedAmount;

			if (this.Orientation == Orientation.Horizontal)
			{
				nonTrimmedAmount = PixelsToUnits(e.HorizontalChange);
			}
			else
			{
				// Screen Y grows downward while values grow upward in the vertical layout, so the
				// vertical change is negated.
				nonTrimmedAmount = PixelsToUnits(-e.VerticalChange);
			}

			if (!double.IsNaN(nonTrimmedAmount) && !double.IsInfinity(nonTrimmedAmount))
			{
				// The accumulator takes the unclamped drag position, so while the pointer is
				// beyond an end the range stays pinned and only follows again once the pointer
				// comes back past that point.
				_middleDragValue += nonTrimmedAmount;

				// The lower thumb may travel from Minimum to Maximum minus the current span, so
				// the whole range stays inside the track. For example, with Minimum 0, Maximum
				// 100, Lower 20 and Upper 50, lower is held between 0 and 70.
				double lower = this.Minimum;
				double upper = this.Maximum - (this.UpperValue - this.LowerValue);
				double trimmedAmount = Math.Min(upper, Math.Max(lower, _middleDragValue));

				if (trimmedAmount != this.LowerValue)
				{
					double distanceToMove = Math.Abs(this.LowerValue - trimmedAmount);

					// disable updating thumb's value immediatly
					_isEventFiringAllowed = _isTrackUpdateAllowed = false;

					// When moving down, lower goes first so it never passes below the old upper
					// bound; when moving up, upper goes first so lower is never clamped against
					// the old upper value. Swapping either order would shrink the range at the
					// edge of the move.
					if (trimmedAmount < this.LowerValue)
					{
						// Values are rounded to 10 decimals so repeated fractional steps do not
						// pile up float error that would change the span between the thumbs.
						this.LowerValue = Math.Round((this.LowerValue - distanceToMove), 10);
						this.UpperValue = Math.Round((this.UpperValue - distanceToMove), 10);
					}
					else
					{
						this.UpperValue = Math.Round((this.UpperValue + distanceToMove), 10);
						this.LowerValue = Math.Round((this.LowerValue + distanceToMove), 10);
					}

					// enable event firing and track update
					_isEventFiringAllowed = _isTrackUpdateAllowed = true;

					OnUpperValueChanged(EventArgs.Empty);
					OnLowerValueChanged(EventArgs.Empty);
					OnValueChanged(EventArgs.Empty);

					UpdateTrackLayout();
				}
			}
		}

		void OnThumbDragStarted(Thumb sender, DragStartedEventArgs e, bool lower)
		{
			sender.Focus();
			_dragValue = lower ? this.LowerValue : this.UpperValue;
		}

		void OnThumbDragDelta(DragDeltaEventArgs e, bool lower)
		{
			double nonTrimmedAmount;

			if (this.Orientation == Orientation.Horizontal)
			{
				nonTrimmedAmount = PixelsToUnits(e.HorizontalChange);
			}
			else
			{
				// Screen Y grows downward while values grow upward in the vertical layout, so the
				// vertical change is negated.
				nonTrimmedAmount = PixelsToUnits(-e.VerticalChange);
			}

			// PixelsToUnits gives NaN or infinity when the track has no room left after the
			// thumbs, for example before layout or when the control is narrower than both thumbs.
			// Such deltas are skipped.
			if (!double.IsNaN(nonTrimmedAmount) && !double.IsInfinity(nonTrimmedAmount))
			{
				// The drag is summed into an unclamped running value and then clamped, so a thumb
				// dragged past its bound does not resume moving until the pointer returns past
				// that bound.
				_dragValue += nonTrimmedAmount;

				// The lower thumb is held between Minimum and UpperValue, and the upper thumb
				// between LowerValue and Maximum, so the thumbs can meet but never cross.
				double lowerBound = lower ? this.Minimum : this.LowerValue;
				double upperBound = lower ? this.UpperValue : this.Maximum;

				double newValue = Math.Min(upperBound, Math.Max(lowerBound, _dragValue));
				if (lower && newValue != this.LowerValue)
				{
					this.LowerValue = newValue;

					// change middleDragValue with lower thumb's drag value
					_middleDragValue = newValue;

				}
				else if (!lower && newValue != this.UpperValue)
				{
					this.UpperValue = newValue;
				}
			}
		}
		#endregion

		#region Events
		void OnMaximumChanged(double oldValue)
		{
			if (Maximum != oldValue
				&& _isLoaded)
			{
				// If Maximum drops below Minimum, it is raised to Minimum. Both values are then
				// pulled down to the new Maximum. Setting Maximum inside this handler calls it
				// again, and that nested call finds nothing left to change.
				double maximum = Math.Max(Minimum, Maximum);

				// disable updating thumb's value immediatly
				_isTrackUpdateAllowed = false;

				if (Maximum != maximum)
					Maximum = maximum;

				// LowerValue is clamped before UpperValue. A lower value above the new Maximum
				// cannot be clamped against an upper value that is still larger.
				this.LowerValue = Math.Min(this.LowerValue, Maximum);
				this.UpperValue = Math.Min(UpperValue, Maximum);

				// enable track update
				_isTrackUpdateAllowed = true;

				UpdateTrackLayout();
			}
		}

		void OnMinimumChanged(double oldValue)
		{
			if (Minimum != oldValue
				&& _isLoaded)
			{
				// If Minimum rises above Maximum, it is lowered to Maximum. Both values are then
				// raised to at least the new Minimum.
				double minimum = Math.Min(Maximum, Minimum);

				// disable updating thumb's value immediatly
				_isTrackUpdateAllowed = false;

				if (Minimum != minimum)
					Minimum = minimum;

				// UpperValue is raised before LowerValue, the mirror of the Maximum case, so lower
				// is clamped against an upper value that is already valid.
				this.UpperValue = Math.Max(this.UpperValue, Minimum);
				this.LowerValue = Math.Max(this.LowerValue, Minimum);

				// enable track update
				_isTrackUpdateAllowed = true;

				UpdateTrackLayout();
			}
		}

		void OnLowerValueChanged(double oldValue)
		{
			if (!_isCoercingValue
				&& _isLoaded)
			{
				ValidateValueChanged(oldValue, this.LowerValue, true);
			}
		}

		void OnUpperValueChanged(double oldValue)
		{
			if (!_isCoercingValue
				&& _isLoaded)
			{
				ValidateValueChanged(oldValue, this.UpperValue, false);
			}
		}

		// A property left at its default raises no change callback, so each handler is called with
		// the default as the old value. That clamps whatever values were set before the template
		// existed.
		void OnAfterApplyTemplate()
		{
			// if property is not set with any value, default value should be used to update related components
			double minimum = (double)C1RangeSlider.MinimumProperty.GetMetadata(typeof(C1RangeSlider)).DefaultValue;
			double maximum = (double)C1RangeSlider.MaximumProperty.GetMetadata(typeof(C1RangeSlider)).DefaultValue;
			double lowerValue = (double)C1RangeSlider.LowerValueProperty.GetMetadata(typeof(C1RangeSlider)).DefaultValue;
			double upperValue = (double)C1RangeSlider.UpperValueProperty.GetMetadata(typeof(C1RangeSlider)).DefaultValue;

			// Minimum is handled first, then Maximum, then the two values, so the bounds are
			// settled before the values are clamped against them.
			OnMinimumChanged(minimum);
			OnMaximumChanged(maximum);
			OnLowerValueChanged(lowerValue);
			OnUpperValueChanged(upperValue);

			OnOrientationChanged(null, null);

			UpdateTrackLayout();
		}

		void OnOrientationChanged(object sender, PropertyChangedEventArgs<Orientation> e)
		{
			if (_isLoaded)
			{
				if (_elementHorizontalTemplate != null)
				{
					this._elementHorizontalTemplate.Visibility = this.Orientation == Orientation.Horizontal ? Visibility.Visible : Visibility.Collapsed;
				}

				if (_elementVerticalTemplate != null)
				{
					this._elementVerticalTemplate.Visibility = this.Orientation == Orientation.Horizontal ? Visibility.Collapsed : Visibility.Visible;
				}

				UpdateTrackLayout();
			}
		}

		/// <summary>
		/// Handles keyboard support.
		/// </summary>
		private void _elementThumb_KeyDown(object sender, KeyEventArgs e)
		{
			// The base handler runs first, so if it marks the key handled the range is left
			// unchanged.
			base.OnKeyDown(e);

			if (!e.Handled && IsEnabled)
			{
				bool lower = (sender == _elementLowerThumb || sender == _elementVerticalLowerThumb);
				bool upper = (sender == _elementUpperThumb || sender == _elementVerticalUpperThumb);

				if (e.Key == Key.Left || e.Key == Key.Down)
				{
					if (lower)
					{
						this.LowerValue -= this.SmallValueChange;
					}
					else if (upper)
					{
						this.UpperValue -= this.SmallValueChange;
					}

				}
				else if (e.Key == Key.Right || e.Key == Key.Up)
				{
					if (lower)
					{
						this.LowerValue += this.SmallValueChange;
					}
					else if (upper)
					{
						this.UpperValue += this.SmallValueChange;
					}
				}
				else if (e.Key == Key.Home)
				{
					if (lower)
					{
						this.LowerValue = this.Minimum;
					}
					else if (upper)
					{
						// Home sends the upper thumb toward Minimum, but it still cannot go below
						// LowerValue once the value is clamped.
						this.UpperValue = this.Minimum;
					}
				}
				else if (e.Key == Key.End)
				{
					if (lower)
					{
						// End sends the lower thumb toward Maximum, but it still cannot go above
						// UpperValue once the value is clamped.
						this.LowerValue = this.Maximum;
					}
					else if (upper)
					{
						this.UpperValue = this.Maximum;
					}
				}

				// mark event as handled for range keys only
				e.Handled = e.Key == Key.Left || e.Key == Key.Down || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Home || e.Key == Key.End;
			}
		}
		#endregion

		#region methods

		// Clamps a value that was just set and raises its events. The clamped value is written
		// back into the same property, which calls this handler again, so _isCoercingValue blocks
		// that nested call and lets the events fire only once.
		void ValidateValueChanged(double oldValue, double newValue, bool lower)
		{
			// set it to true so event UpperValueChanged is fired only once
			_isCoercingValue = true;

			double lowerBound = lower ? this.Minimum : this.LowerValue;
			double upperBound = lower ? this.UpperValue : this.Maximum;
			// Lower is held between Minimum and UpperValue, and upper between LowerValue and
			// Maximum. For example, setting LowerValue to 80 while UpperValue is 60 stores 60.
			double adjustedValue = Math.Min(upperBound, Math.Max(lowerBound, newValue));

			if (newValue != oldValue)
			{
				if (lower)
				{
					this.LowerValue = adjustedValue;

					UpdateTrackLayout();

					// No event is raised when clamping returns the old value, as when a key press
					// pushes a thumb that already sits at its bound.
					if (adjustedValue != oldValue && _isEventFiringAllowed)
					{
						OnLowerValueChanged(EventArgs.Empty);
						OnValueChanged(EventArgs.Empty);
					}
				}
				else
				{
					this.UpperValue = adjustedValue;

					UpdateTrackLayout();

					if (adjustedValue != oldValue && _isEventFiringAllowed)
					{
						OnUpperValueChanged(EventArgs.Empty);
						OnValueChanged(EventArgs.Empty);
					}
				}
			}
			_isCoercingValue = false;
		}

		private void UpdateHorizontalTrackLayout()
		{
			if (_elementHorizontalTemplate.ColumnDefinitions != null)
			{
				if (_elementHorizontalTemplate.ColumnDefinitions.Count == 5)
				{
					// Columns 0, 2 and 4 take star widths equal to the value spans below, between
					// and above the thumbs, and columns 1 and 3 hold the thumbs. For example,
					// 0..100 with 20..50 gives widths 20*, 30* and 50*. Any other column count is
					// left untouched.
					_elementHorizontalTemplate.ColumnDefinitions[0].Width = new GridLength(this.LowerValue - this.Minimum, GridUnitType.Star);
					_elementHorizontalTemplate.ColumnDefinitions[2].Width = new GridLength(this.UpperValue - this.LowerValue, GridUnitType.Star);
					_elementHorizontalTemplate.ColumnDefinitions[4].Width = new GridLength(this.Maximum - this.UpperValue, GridUnitType.Star);
				}
			}
		}

		private void UpdateVerticalTrackLayout()
		{
			if (_elementVerticalTemplate.RowDefinitions != null)
			{
				if (_elementVerticalTemplate.RowDefinitions.Count == 5)
				{
					// Rows run from the top, so row 4, at the bottom, takes the span below
					// LowerValue, and row 0 takes the span above UpperValue.
					_elementVerticalTemplate.RowDefinitions[4].Height = new GridLength(this.LowerValue - this.Minimum, GridUnitType.Star);
					_elementVerticalTemplate.RowDefinitions[2].Height = new GridLength(this.UpperValue - this.LowerValue, GridUnitType.Star);
					_elementVerticalTemplate.RowDefinitions[0].Height = new GridLength(this.Maximum - this.UpperValue, GridUnitType.Star);
				}
			}
		}

		/// <summary>
		/// Updates the track layout for the current <see cref="Orientation"/>.
		/// </summary>
		protected virtual void UpdateTrackLayout()
		{
			// Nothing is laid out before a template has loaded, or while a multi-step update has
			// layout turned off.
			if (_isLoaded && _isTrackUpdateAllowed)
			{
				if (Orientation == Orientation.Horizontal && _elementHorizontalTemplate != null)
				{
					UpdateHorizontalTrackLayout();
				}
				else if (this.Orientation == Orientation.Vertical && _elementVerticalTemplate != null)
				{
					UpdateVerticalTrackLayout();
				}
			}
		}

		/// <summary>
		/// Converts a distance in pixels to range units.
		/// </summary>
		/// <param name="pixels">
		/// A Double representing the width or height, in pixels, to convert to slider proportion.
		/// </param>
		/// <returns>
		/// A Double that represents the distance expressed in range units:
		/// pixels * (slider's Maximum - slider's Minimum) / (slider size - size of both thumbs).
		/// </returns>
		protected virtual double PixelsToUnits(double pixels)
		{
			double actualSize = Orientation == Orientation.Vertical ? ActualHeight : ActualWidth;
			// Only the horizontal lower and upper thumbs are used for horizontal sizes and only
			// the vertical ones for vertical sizes, so the thumbs for the current orientation must
			// be present when this runs.
			actualSize -= Orientation == Orientation.Vertical ? _elementVerticalLowerThumb.ActualHeight : _elementLowerThumb.ActualWidth;
			actualSize -= Orientation == Orientation.Vertical ? _elementVerticalUpperThumb.ActualHeight : _elementUpperThumb.ActualWidth;

			// The pixel span is the control's size minus both thumbs. For example, with width 220,
			// thumbs 10 each and range 0 to 100, 20 pixels give 20*100/200 = 10 units.
			return (pixels * (Maximum - Minimum)) / actualSize;
		}
		#endregion methods

		#region PropertyDefinitions
		/// <summary>
		/// Identifies the <see cref="Maximum"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaximumProperty;

		/// <summary>
		/// Gets or sets the maximum range value.
		/// </summary>
		/// <value></value>
		/// <returns>The maximum value of the range. The default is 100.</returns>
		public double Maximum
		{
			get
			{
				return (double)GetValue(MaximumProperty);
			}
			set
			{
				SetValue(MaximumProperty, value);
			}
		}

		private static void OnMaximumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1RangeSlider c = d as C1RangeSlider;
			Debug.Assert(c != null);

			double oldValue = (double)e.OldValue;
			c.OnMaximumChanged(oldValue);
		}

		/// <summary>
		/// Identifies the <see cref="Minimum"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MinimumProperty;

		/// <summary>
		/// Gets or sets the minimum range value.
		/// </summary>
		/// <value></value>
		/// <returns>The minimum value of the range. The default is 0</returns>
		public double Minimum
		{
			get
			{
				return (double)GetValue(MinimumProperty);
			}
			set
			{
				SetValue(MinimumProperty, value);
			}
		}

		private static void OnMinimumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1RangeSlider c = d as C1RangeSlider;
			Debug.Assert(c != null);

			double oldValue = (double)e.OldValue;
			c.OnMinimumChanged(oldValue);
		}

		/// <summary>
		/// Identifies the <see cref="LowerValue"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LowerValueProperty;

		/// <summary>
		/// Gets or sets the current lower value of the range.
		/// </summary>
		/// <value></value>
		/// <returns>The current lower value of the range. The default is 0</returns>
		public double LowerValue
		{
			get
			{
				return (double)GetValue(LowerValueProperty);
			}
			set
			{
				SetValue(LowerValueProperty, value);
			}
		}

		private static void OnLowerValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1RangeSlider c = d as C1RangeSlider;
			Debug.Assert(c != null);

			double oldValue = (double)e.OldValue;
			c.OnLowerValueChanged(oldValue);
		}

		/// <summary>
		/// Identifies the <see cref="UpperValue"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UpperValueProperty;

		/// <summary>
		/// Gets or sets the current upper value of the range.
		/// </summary>
		/// <value></value>
		/// <returns>The current upper value of the range. The default is 100</returns>
		public double UpperValue
		{
			get
			{
				return (double)GetValue(UpperValueProperty);
			}
			set
			{
				SetValue(UpperValueProperty, value);
			}
		}

		private static void OnUpperValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1RangeSlider c = d as C1RangeSlider;
			Debug.Assert(c != null);

			double oldValue = (double)e.OldValue;
			c.OnUpperValueChanged(oldValue);
		}

		/// <summary>
		/// Identifies the <see cref="ValueChange" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty ValueChangeProperty;

		/// <summary>
		/// Gets or sets the value to add or subtract when decreasing or increasing the currnet value.
		/// </summary>
		public double ValueChange
		{
			get
			{
				return (double)GetValue(ValueChangeProperty);
			}
			set
			{
				SetValue(ValueChangeProperty, value);
			}
		}

		/// <summary>
		/// Identifies the <see cref="Delay" />dependency property.
		/// </summary>
		public static readonly DependencyProperty DelayProperty;

		/// <summary>
		/// Gets or sets the amount of time (in milliseconds) to wait before values begin to change.
		/// </summary>
		public int Delay
		{
			get
			{
				return (int)GetValue(DelayProperty);
			}
			set
			{
				SetValue(DelayProperty, value);
			}
		}

		/// <summary>
		/// Identifies the <see cref="Interval" />dependency property.
		/// </summary>
		public static readonly DependencyProperty IntervalProperty;

		/// <summary>
		/// Gets or sets the amount of time (in milliseconds) between repeated value changes while a button is held down.
		/// </summary>
		public int Interval
		{
			get
			{
				return (int)GetValue(IntervalProperty);
			}
			set
			{
				SetValue(IntervalProperty, value);
			}
		}

		/// <summary>
		/// Identifies the <see cref="Orientation"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty;

		/// <summary>
		/// The orientation of the <see cref="C1RangeSlider"/>.
		/// </summary>
		/// <value></value>
		/// <returns>A value of the enumeration. The default is Horizontal.</returns>
		public Orientation Orientation
		{
			get
			{
				return (Orientation)GetValue(OrientationProperty);
			}
			set
			{
				SetValue(OrientationProperty, value);
			}
		}

		/// <summary>
		/// Occurs when the <see cref="Orientation"/> property changes.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<Orientation>> OrientationChanged;

		private static void OnOrientationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1RangeSlider orientationTypeControl = d as C1RangeSlider;
			Debug.Assert(orientationTypeControl != null);

			// _throwOrientationChanged gates the public event. The constructor's own handler is
			// subscribed to that same event, so while the flag is false the visible template is
			// not switched either.
			if (orientationTypeControl.OrientationChanged != null && orientationTypeControl._throwOrientationChanged)
			{
				orientationTypeControl.OrientationChanged(orientationTypeControl, new PropertyChangedEventArgs<Orientation>
				{
					OldValue = (Orientation)e.OldValue,
					NewValue = (Orientation)e.NewValue
				});
			}
		}

		/// <summary>
		/// Identifies the <see cref="SmallValueChange"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SmallValueChangeProperty;

		/// <summary>
		/// Gets or sets the amount by which direction keys 
		/// will change the values of the control.
		/// </summary>
		/// <value></value>
		/// <returns>The amount by which keyboard presses 
		/// change values. The default is 0.1.
		/// </returns>
		public double SmallValueChange
		{
			get
			{
				return (double)GetValue(SmallValueChangeProperty);
			}
			set
			{
				SetValue(SmallValueChangeProperty, value);
			}
		}

		/// <summary>
		/// Identifies the <see cref="RangeSliderBarVisibility"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RangeSliderBarVisibilityProperty;

		/// <summary>
		/// Gets or sets whether or not the range slider between lower thumb and upper thumb is visible.
		/// Collapsed state is added to support only IncreaseRepeatButton and DecreaseRepeatButton.
		/// </summary>
		public Visibility RangeSliderBarVisibility
		{
			get
			{
				return (Visibility)GetValue(RangeSliderBarVisibilityProperty);
			}
			set
			{
				SetValue(RangeSliderBarVisibilityProperty, value);
			}
		}

		/// <summary>
		/// Identifies the <see cref="ScrollBehavior"/> property.
		/// </summary>
		public static readonly DependencyProperty ScrollBehaviorProperty;

		/// <summary>
		/// Gets or sets the scroll behavior.
		/// </summary>
		public RangeSliderScrollBehavior ScrollBehavior
		{
			get
			{
				return (RangeSliderScrollBehavior)GetValue(ScrollBehaviorProperty);
			}
			set
			{
				SetValue(ScrollBehaviorProperty, value);
			}
		}

		/// <summary>
		/// Occurs when IsMouseOver property changes.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

		private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1RangeSlider ctrl = d as C1RangeSlider;
			global::System.Diagnostics.Debug.Assert(ctrl != null);

			// The visual state is updated even when the event is not raised.
			if (ctrl.IsMouseOverChanged != null && ctrl._throwIsMouseOverChanged)
			{
				ctrl.IsMouseOverChanged(ctrl, new PropertyChangedEventArgs<bool>
				{
					OldValue = (bool)e.OldValue,
					NewValue = (bool)e.NewValue
				});
			}

			ctrl.ChangeVisualStateCommon(true);
		}

		/// <summary>
		/// Identifies the <see cref="ForceMouseOver"/> dependency property.
		/// </summary>
		internal static readonly DependencyProperty ForceMouseOverProperty;

		/// <summary>
		/// Gets or sets whether to force mouse over visual state.
		/// </summary>
		internal bool ForceMouseOver
		{
			get
			{
				return (bool)GetValue(ForceMouseOverProperty);
			}
			set
			{
				SetValue(ForceMouseOverProperty, value);
			}
		}

		private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1RangeSlider ctrl = d as C1RangeSlider;
			global::System.Diagnostics.Debug.Assert(ctrl != null);

			ctrl.ChangeVisualStateCommon(true);
		}

		/// <summary>
		/// Identifies the <see cref="IsFocused"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsFocusedProperty;

		/// <summary>
		/// Gets or sets whether the <see cref="C1RangeSlider"/> is focused.
		/// </summary>
		public bool IsFocused
		{
			get
			{
				return (bool)GetValue(IsFocusedProperty);
			}
			internal set
			{
				SetValue(IsFocusedProperty, value);
			}
		}

		private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1RangeSlider ctrl = d as C1RangeSlider;
			global::System.Diagnostics.Debug.Assert(ctrl != null);

			ctrl.ChangeVisualStateFocus(true);
		}

		/// <summary>
		/// Identifies the <see cref="ValidationDecoratorStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ValidationDecoratorStyleProperty;

		/// <summary>
		/// Gets or sets the style used to decorate C1ValidationDecorator.
		/// </summary>
		public Style ValidationDecoratorStyle
		{
			get
			{
				return (Style)GetValue(ValidationDecoratorStyleProperty);
			}
			set
			{
				SetValue(ValidationDecoratorStyleProperty, value);
			}
		}

		/// <summary>
		/// Identifies the <see cref="MouseOverBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MouseOverBrushProperty;

		/// <summary>
		/// Gets or sets the Brush to use when mouse is over the applied element.
		/// </summary>
		public System.Windows.Media.Brush MouseOverBrush
		{
			get
			{
				return (System.Windows.Media.Brush)GetValue(MouseOverBrushProperty);
			}
			set
			{
				SetValue(MouseOverBrushProperty, value);
			}
		}

		/// <summary>
		/// Identifies the <see cref="PressedBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PressedBrushProperty;

		/// <summary>
		/// Gets or sets the Brush to use when mouse is pressed over the applied element.
		/// </summary>
		public System.Windows.Media.Brush PressedBrush
		{
			get
			{
				return (System.Windows.Media.Brush)GetValue(PressedBrushProperty);
			}
			set
			{
				SetValue(PressedBrushProperty, value);
			}
		}

		/// <summary>
		/// Identifies the <see cref="FocusBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FocusBrushProperty;

		/// <summary>
		/// Gets or sets the Brush to use when the <see cref="C1RangeSlider"/> has focus.
		/// </summary>
		public System.Windows.Media.Brush FocusBrush
		{
			get
			{
				return (System.Windows.Media.Brush)GetValue(FocusBrushProperty);
			}
			set
			{
				SetValue(FocusBrushProperty, value);
			}
		}

		private void C1Control_LostFocus(object sender, RoutedEventArgs e)
		{
			IsFocused = false;
		}

		private void C1Control_GotFocus(object sender, RoutedEventArgs e)
		{
			IsFocused = true;
		}
		#endregion

		#region Constructor/OnApplyTemplate/GetTemplateChild

		/// <summary>
		/// Initializes a new instance of the <see cref="C1RangeSlider"/> class.
		/// </summary>
		public C1RangeSlider()
		{
			Loaded += (a, b) =>
			{
				ChangeVisualStateCommon(false);
				ChangeVisualStateFocus(false);
			};
			IsEnabledChanged += (s, a) =>
			{
				ChangeVisualStateCommon(true);
			};
			this.GotFocus += C1Control_GotFocus;
			this.LostFocus += C1Control_LostFocus;

			SetCustomDefaultValues();
		}

		/// <summary>
		/// Draws the control.
		/// </summary>
		public override void OnApplyTemplate()
		{
			string errors = string.Empty;

			base.OnApplyTemplate();

			// Set before the parts are looked up, so the change handlers and layout can run during
			// initialization. It is cleared again below if any required part is missing.
			_isLoaded = true;

			// Get the elements out of the template and verify that they'll work.
			_elementLowerThumb = GetTemplateChild<Thumb>(LowerThumbElementName, required: true, errors: ref errors);

			if (_elementLowerThumb != null)
				InitializeLowerThumbPart();

			_elementUpperThumb = GetTemplateChild<Thumb>(UpperThumbElementName, required: true, errors: ref errors);

			if (_elementUpperThumb != null)
				InitializeUpperThumbPart();

			_elementDecreaseRepeatButton = GetTemplateChild<RepeatButton>(DecreaseRepeatButtonElementName, required: true, errors: ref errors);

			if (_elementDecreaseRepeatButton != null)
				InitializeDecreaseRepeatButtonPart();

			_elementIncreaseRepeatButton = GetTemplateChild<RepeatButton>(IncreaseRepeatButtonElementName, required: true, errors: ref errors);

			if (_elementIncreaseRepeatButton != null)
				InitializeIncreaseRepeatButtonPart();

			_elementMiddleThumb = GetTemplateChild<Thumb>(MiddleThumbElementName, required: false, errors: ref errors);
			if (_elementMiddleThumb != null)
				InitializeMiddleThumbPart();

			_elementVerticalLowerThumb = GetTemplateChild<Thumb>(VerticalLowerThumbElementName, required: false, errors: ref errors);

			if (_elementVerticalLowerThumb != null)
				InitializeVerticalLowerThumbPart();

			_elementVerticalUpperThumb = GetTemplateChild<Thumb>(VerticalUpperThumbElementName, required: false, errors: ref errors);

			if (_elementVerticalUpperThumb != null)
				InitializeVerticalUpperThumbPart();

			_elementVerticalMiddleThumb = GetTemplateChild<Thumb>(VerticalMiddleThumbElementName, required: false, errors: ref errors);
			if (_elementVerticalMiddleThumb != null)
				InitializeVerticalMiddleThumbPart();

			_elementVerticalDecreaseRepeatButton = GetTemplateChild<RepeatButton>(VerticalDecreaseRepeatButtonElementName, required: false, errors: ref errors);

			if (_elementVerticalDecreaseRepeatButton != null)
				InitializeVerticalDecreaseRepeatButtonPart();

			_elementVerticalIncreaseRepeatButton = GetTemplateChild<RepeatButton>(VerticalIncreaseRepeatButtonElementName, required: false, errors: ref errors);

			if (_elementVerticalIncreaseRepeatButton != null)
				InitializeVerticalIncreaseRepeatButtonPart();

			_elementHorizontalTemplate = GetTemplateChild<Grid>(HorizontalTemplateElementName, required: true, errors: ref errors);
			_elementVerticalTemplate = GetTemplateChild<Grid>(VerticalTemplateElementName, required: false, errors: ref errors);

			// Missing parts are gathered into errors across every lookup, so one exception can
			// list them all.
			if (!string.IsNullOrEmpty(errors))
			{
				// Throw a helpful exception notifying the user of missing parts
				_isLoaded = false;

				// No exception without a template or in the designer
				if (Template == null)
					return;
				if (!PlatformIndependent.IsInDesignMode(this))
					throw new InvalidOperationException(
						string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1RangeSlider.\nDetails: {0}", errors));
			}
			else
			{
				// initialize visual state manager
				this.ChangeVisualStateCommon(false);
				this.ChangeVisualStateFocus(false);

				OnAfterApplyTemplate();
			}
		}

		private T GetTemplateChild<T>(string childName, bool required, ref string errors)
			where T : class
		{
			DependencyObject candidate = this.GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, candidate, required, ref errors);
			// Returns null when the part is missing or of the wrong type. VerifyTemplateChild
			// records the problem in errors.
			return candidate as T;
		}

		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
			where T : class
		{
			object candidate = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, candidate, required, ref errors);
			return candidate as T;
		}

		private static System.Windows.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<System.Windows.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
		}
		#endregion

		#region Property overrides
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			// IsMouseOver is not registered here, so its changes are picked up through the general
			// property change override.
			if (e.Property == UIElement.IsMouseOverProperty)
				OnIsMouseOverPropertyChanged(this, e);
		}
		#endregion
	}
}
