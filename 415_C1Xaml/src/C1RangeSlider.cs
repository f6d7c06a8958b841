using System;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using System.Globalization;
using System.ComponentModel;
using Windows.UI.Xaml.Input;
using System.Linq.Expressions;
using Windows.System;

namespace C1.Xaml
{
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
	[TemplateVisualState(Name = "InvalidFocused", GroupName = "ValidationStatesStates")]
	[TemplateVisualState(Name = "InvalidUnfocused", GroupName = "ValidationStatesStates")]
	public class C1RangeSlider : Windows.UI.Xaml.Controls.Control
	{
		#region Template parts names

		internal const string LowerThumbElementName = "LowerThumb";
		internal const string UpperThumbElementName = "UpperThumb";
		internal const string DecreaseRepeatButtonElementName = "DecreaseRepeatButton";
		internal const string IncreaseRepeatButtonElementName = "IncreaseRepeatButton";
		internal const string MiddleThumbElementName = "MiddleThumb";
		internal const string VerticalLowerThumbElementName = "VerticalLowerThumb";
		internal const string VerticalUpperThumbElementName = "VerticalUpperThumb";
		internal const string VerticalMiddleThumbElementName = "VerticalMiddleThumb";
		internal const string VerticalDecreaseRepeatButtonElementName = "VerticalDecreaseRepeatButton";
		internal const string VerticalIncreaseRepeatButtonElementName = "VerticalIncreaseRepeatButton";
		internal const string HorizontalTemplateElementName = "HorizontalTemplate";
		internal const string VerticalTemplateElementName = "VerticalTemplate";
		#endregion

		// Unclamped running value of the current thumb drag, in value units.
		private double _dragValue;
		// While false, UpdateTrackLayout does nothing. It is cleared around multi-step value
		// changes.
		private bool _isTrackUpdateAllowed;
		// While false, ValidateValueChanged raises no change events. The middle drag clears it and
		// raises the events itself afterward.
		private bool _isEventFiringAllowed;
		private EventHandler _upperValueChanged;
		private EventHandler _lowerValueChanged;
		private EventHandler _valueChanged;

		internal bool _isLoaded;
		internal Thumb _elementLowerThumb;
		internal Thumb _elementUpperThumb;
		internal RepeatButton _elementDecreaseRepeatButton;
		internal RepeatButton _elementIncreaseRepeatButton;
		internal Thumb _elementMiddleThumb;
		internal Thumb _elementVerticalLowerThumb;
		internal Thumb _elementVerticalUpperThumb;
		internal Thumb _elementVerticalMiddleThumb;
		internal RepeatButton _elementVerticalDecreaseRepeatButton;
		internal RepeatButton _elementVerticalIncreaseRepeatButton;
		internal Grid _elementHorizontalTemplate;
		internal Grid _elementVerticalTemplate;
		private bool _throwOrientationChanged;
		private bool _throwIsMouseOverChanged;

		#region Initializations

		// Unclamped running LowerValue of the current middle-bar drag.
		private double _middleDragValue;

		// Delay and Interval are copied once, when the template is applied. A later change to
		// those properties does not reach the button.
		private void InitializeDecreaseRepeatButtonPart()
		{		
			_elementDecreaseRepeatButton.Click += (s, e) =>
			{
				// The decrease button widens the range downward by moving only the lower value.
				// The increase button below moves only the upper value.
				LowerValue -= ValueChange;
			};
			_elementDecreaseRepeatButton.Delay = Delay;
			_elementDecreaseRepeatButton.Interval = Interval;
		}

		private void InitializeVerticalDecreaseRepeatButtonPart()
		{
			_elementVerticalDecreaseRepeatButton.Click += (s, e) =>
			{
				LowerValue -= ValueChange;
			};
			_elementVerticalDecreaseRepeatButton.Delay = Delay;
			_elementVerticalDecreaseRepeatButton.Interval = Interval;
		}

		private void InitializeIncreaseRepeatButtonPart()
		{
			_elementIncreaseRepeatButton.Click += (s, e) =>
			{
				UpperValue += ValueChange;
			};
			_elementIncreaseRepeatButton.Delay = Delay;
			_elementIncreaseRepeatButton.Interval = Interval;
		}

		private void InitializeVerticalIncreaseRepeatButtonPart()
		{
			_elementVerticalIncreaseRepeatButton.Click += (s, e) =>
			{
				UpperValue += ValueChange;
			};
			_elementVerticalIncreaseRepeatButton.Delay = Delay;
			_elementVerticalIncreaseRepeatButton.Interval = Interval;
		}

		private void InitializeLowerThumbPart()
		{
			// Both translation axes are enabled so the thumb receives manipulation input in either
			// orientation.
			_elementLowerThumb.ManipulationMode = Windows.UI.Xaml.Input.ManipulationModes.TranslateX | Windows.UI.Xaml.Input.ManipulationModes.TranslateY;
			_elementLowerThumb.DragStarted += (s, e) =>
			{
				OnThumbDragStarted(_elementLowerThumb, e, true);
			};
			_elementLowerThumb.DragDelta += (s, e) =>
			{
				OnThumbDragDelta(e, true);
			};
			_elementLowerThumb.KeyDown += _elementThumb_KeyDown;
			BindTabStop(_elementLowerThumb);
		}

		private void InitializeVerticalLowerThumbPart()
		{
			_elementVerticalLowerThumb.ManipulationMode = Windows.UI.Xaml.Input.ManipulationModes.TranslateX | Windows.UI.Xaml.Input.ManipulationModes.TranslateY;
			_elementVerticalLowerThumb.DragStarted += (s, e) =>
			{
				OnThumbDragStarted(_elementVerticalLowerThumb, e, true);
			};
			_elementVerticalLowerThumb.DragDelta += (s, e) =>
			{
				OnThumbDragDelta(e, true);
			};
			_elementVerticalLowerThumb.KeyDown += _elementThumb_KeyDown;
			BindTabStop(_elementVerticalLowerThumb);
		}

		private void InitializeUpperThumbPart()
		{
			_elementUpperThumb.ManipulationMode = Windows.UI.Xaml.Input.ManipulationModes.TranslateX | Windows.UI.Xaml.Input.ManipulationModes.TranslateY;
			_elementUpperThumb.DragStarted += (s, e) =>
			{
				OnThumbDragStarted(_elementUpperThumb, e, false);
			};
			_elementUpperThumb.DragDelta += (s, e) =>
			{
				OnThumbDragDelta(e, false);
			};
			_elementUpperThumb.KeyDown += _elementThumb_KeyDown;
			BindTabStop(_elementUpperThumb);
		}

		private void InitializeVerticalUpperThumbPart()
		{
			_elementVerticalUpperThumb.ManipulationMode = Windows.UI.Xaml.Input.ManipulationModes.TranslateX | Windows.UI.Xaml.Input.ManipulationModes.TranslateY;
			_elementVerticalUpperThumb.DragStarted += (s, e) =>
			{
				OnThumbDragStarted(_elementVerticalUpperThumb, e, false);
			};
			_elementVerticalUpperThumb.DragDelta += (s, e) =>
			{
				OnThumbDragDelta(e, false);
			};
			_elementVerticalUpperThumb.KeyDown += _elementThumb_KeyDown;
			BindTabStop(_elementVerticalUpperThumb);
		}

		private void InitializeMiddleThumbPart()
		{
			_elementMiddleThumb.ManipulationMode = Windows.UI.Xaml.Input.ManipulationModes.TranslateX | Windows.UI.Xaml.Input.ManipulationModes.TranslateY;
			_elementMiddleThumb.DragStarted += (s, e) =>
			{
				// Dragging the bar focuses the slider itself, while a thumb drag focuses the
				// thumb. The drag starts from the current LowerValue.
				this.Focus();
				_middleDragValue = LowerValue;
			};
			_elementMiddleThumb.DragDelta += (s, e) =>
			{
				OnMiddleThumbDragDelta(e);
			};
		}

		private void InitializeVerticalMiddleThumbPart()
		{
			_elementVerticalMiddleThumb.ManipulationMode = Windows.UI.Xaml.Input.ManipulationModes.TranslateX | Windows.UI.Xaml.Input.ManipulationModes.TranslateY;
			_elementVerticalMiddleThumb.DragStarted += (s, e) =>
			{
				this.Focus();
				_middleDragValue = LowerValue;
			};
			_elementVerticalMiddleThumb.DragDelta += (s, e) =>
			{
				OnMiddleThumbDragDelta(e);
			};
		}

		// Binds the part's IsTabStop to the slider's own IsTabStop, so turning tab stops off on
		// the slider also removes the thumbs from tab order.
		private void BindTabStop(Control control)
		{
			Binding isTabStopBinding = new Binding().From(this, x => x.IsTabStop);
			control.SetBinding(Control.IsTabStopProperty, isTabStopBinding);
		}
		#endregion

		#region Custom events

		/// <summary>
		/// Occurs when the value of <see cref="UpperValue"/> is changed.
		/// </summary>
		public event EventHandler UpperValueChanged
		{
			add { _upperValueChanged += value; }
			remove { _upperValueChanged -= value; }
		}

		/// <summary>
		/// Raises the <see cref="E:UpperValueChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnUpperValueChanged(EventArgs e)
		{
			if (_upperValueChanged != null)
				_upperValueChanged(this, e);
		}

		/// <summary>
		/// Occurs when the value of <see cref="LowerValue"/> is changed.
		/// </summary>
		public event EventHandler LowerValueChanged
		{
			add { _lowerValueChanged += value; }
			remove { _lowerValueChanged -= value; }
		}

		/// <summary>
		/// Raises the <see cref="E:LowerValueChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnLowerValueChanged(EventArgs e)
		{
			if (_lowerValueChanged != null)
				_lowerValueChanged(this, e);
		}

		/// <summary>
		/// Occurs when either the value of <see cref="LowerValue"/> or <see cref="UpperValue"/> is changed.
		/// </summary>
		public event EventHandler ValueChanged
		{
			add { _valueChanged += value; }
			remove { _valueChanged -= value; }
		}

		/// <summary>
		/// Raises the <see cref="E:ValueChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnValueChanged(EventArgs e)
		{
			if (_valueChanged != null)
				_valueChanged(this, e);
		}

		#endregion

		#region Event handlers
		
		private void OnMiddleThumbDragDelta(DragDeltaEventArgs e)
		{
			double value;
			if (Orientation == Orientation.Horizontal)
				value = PixelsToUnits(e.HorizontalChange);
			else
				value = PixelsToUnits(-e.VerticalChange);

			// PixelsToUnits returns NaN or infinity when the usable track length is zero, for
			// example before layout. Such deltas are ignored.
			if (double.IsNaN(value) || double.IsInfinity(value))
				return;

			// The drag is accumulated unclamped. Dragging the pointer past an end and back only
			// starts moving the range again once the pointer crosses the limit again.
			_middleDragValue += value;

			double minimumValue = Minimum;
			// The lower value's ceiling keeps the span fixed while the bar is dragged. For
			// example, with Minimum 0, Maximum 100, LowerValue 20 and UpperValue 50, the span is
			// 30, so the lower value may go up to 70.
			double maximumValue = Maximum - (UpperValue - LowerValue);
			double newValue = Math.Min(maximumValue, Math.Max(minimumValue, _middleDragValue));

			if (newValue != LowerValue)
			{
				var valueChange = Math.Abs(LowerValue - newValue);
				// Events and track updates are held off while both values move, so handlers never
				// see a half-moved range in which only one thumb has shifted.
				_isTrackUpdateAllowed = _isEventFiringAllowed = false;
			
				// The order of the two assignments matters. Each value is clamped against the
				// other in ValidateValueChanged: the lower value cannot rise above UpperValue, and
				// the upper value cannot fall below LowerValue. Moving down, the lower value goes
				// first so the upper one has room to follow. Moving up, the upper value goes first
				// so the lower one is not capped at the old UpperValue.
				if (newValue < LowerValue)
				{
					// Values are rounded to 10 decimals so repeated pixel-to-unit fractions do not
					// build up floating-point noise in the bound values.
					LowerValue = Math.Round(LowerValue - valueChange, 10);
					UpperValue = Math.Round(UpperValue - valueChange, 10);
				}
				else
				{
					UpperValue = Math.Round(UpperValue + valueChange, 10);
					LowerValue = Math.Round(LowerValue + valueChange, 10);
				}

				// The three change events are raised once, together, after both values have
				// settled. The layout is then refreshed a single time.
				_isTrackUpdateAllowed = _isEventFiringAllowed = true;
				OnUpperValueChanged(EventArgs.Empty);
				OnLowerValueChanged(EventArgs.Empty);
				OnValueChanged(EventArgs.Empty);
				UpdateTrackLayout();
			}
		}

		// Focus goes to the dragged thumb, and the drag starts from the current value of the side
		// it controls.
		private void OnThumbDragStarted(Thumb sender, DragStartedEventArgs e, bool lower)
		{
			sender.Focus();
			_dragValue = lower ? LowerValue : UpperValue;
		}

		private void OnThumbDragDelta(DragDeltaEventArgs e, bool lower)
		{
			double value;
			if (Orientation == Orientation.Horizontal)
				value = PixelsToUnits(e.HorizontalChange);
			else
				value = PixelsToUnits(-e.VerticalChange);

			if (double.IsNaN(value) || double.IsInfinity(value))
				return;

			// Like the middle drag, each thumb accumulates its raw drag value. The clamped result
			// is derived from it on every delta.
			_dragValue += value;

			// The lower thumb is bounded by Minimum and UpperValue, and the upper thumb by
			// LowerValue and Maximum, so the thumbs can meet but never cross.
			double minimumValue = lower ? Minimum : LowerValue;
			double maximumValue = lower ? UpperValue : Maximum;
			double newValue = Math.Min(maximumValue, Math.Max(minimumValue, _dragValue));
			
			if (lower && newValue != LowerValue)
			{
				LowerValue = newValue;

				// Keeps the middle bar's drag origin in step with the lower value, so a following
				// bar drag starts from where the thumb was left.
				_middleDragValue = newValue;
				return;
			}

			if (!lower && newValue != UpperValue)
			{
				UpperValue = newValue;
			}
		}
		#endregion

		#region Property change handlers

		// Keeps Maximum at or above Minimum and pulls both values down under a new Maximum. The
		// track layout is held until all of them are consistent.
		private void OnMaximumChanged(double oldValue)
		{
			if (Maximum != oldValue && _isLoaded)
			{
				double validMaximum = Math.Max(Minimum, Maximum);

				_isTrackUpdateAllowed = false;

				// Writing Maximum here re-enters this handler with a changed value. That nested
				// call finds the value already valid.
				if (Maximum != validMaximum)
					Maximum = validMaximum;

				// The lower value is lowered first, so the upper value's own validation, which is
				// bounded below by LowerValue, sees the already reduced lower value.
				LowerValue = Math.Min(LowerValue, Maximum);
				UpperValue = Math.Min(UpperValue, Maximum);
				_isTrackUpdateAllowed = true;
				UpdateTrackLayout();
			}
		}

		// Mirrors OnMaximumChanged: keeps Minimum at or below Maximum and raises both values to at
		// least the new Minimum.
		private void OnMinimumChanged(double oldValue)
		{
			if (Minimum != oldValue && _isLoaded)
			{
				double validMinimum = Math.Min(Maximum, Minimum);

				_isTrackUpdateAllowed = false;

				if (Minimum != validMinimum)
					Minimum = validMinimum;

				// The upper value is raised first, so the lower value's clamp, which is bounded
				// above by UpperValue, allows the new minimum.
				UpperValue = Math.Max(UpperValue, Minimum);
				LowerValue = Math.Max(LowerValue, Minimum);
				_isTrackUpdateAllowed = true;
				UpdateTrackLayout();
			}
		}

		private void OnLowerValueChanged(double oldValue)
		{
			// _isCoercingValue is true while ValidateValueChanged writes the clamped value back.
			// That write re-enters this callback, and the flag stops it from validating again.
			// Before the template is loaded, values are stored unchecked and validated later in
			// OnAfterApplyTemplate.
			if (!_isCoercingValue && _isLoaded)
			{
				ValidateValueChanged(oldValue, LowerValue, true);
			}
		}

		private void OnUpperValueChanged(double oldValue)
		{
			if (!_isCoercingValue && _isLoaded)
			{
				ValidateValueChanged(oldValue, UpperValue, false);
			}
		}

		private bool _isCoercingValue;

		// Property changes made before the template loaded skipped validation because _isLoaded
		// was false. Each handler is replayed here with the registered default as the old value. A
		// property still equal to its default is treated as unchanged and skipped.
		private void OnAfterApplyTemplate()
		{
			// forceable properties
			double minimum = (Double)MinimumProperty.GetMetadata(typeof(C1RangeSlider)).DefaultValue;
			double maximum = (Double)MaximumProperty.GetMetadata(typeof(C1RangeSlider)).DefaultValue;
			double lowerValue = (Double)LowerValueProperty.GetMetadata(typeof(C1RangeSlider)).DefaultValue;
			double upperValue = (Double)UpperValueProperty.GetMetadata(typeof(C1RangeSlider)).DefaultValue;

			// Minimum and Maximum go first, so the values are then clamped against final bounds.
			OnMinimumChanged(minimum);
			OnMaximumChanged(maximum);
			OnLowerValueChanged(lowerValue);
			OnUpperValueChanged(upperValue);
			// Shows the grid matching the current Orientation and hides the other one.
			OnOrientationChanged(null, null);

			UpdateTrackLayout();
		}

		private void OnOrientationChanged(object sender, PropertyChangedEventArgs<Orientation> e)
		{
			if (_isLoaded)
			{
				if (_elementHorizontalTemplate != null)
					_elementHorizontalTemplate.Visibility = Orientation == Orientation.Horizontal ? Visibility.Visible : Visibility.Collapsed;
				if (_elementVerticalTemplate != null)
					_elementVerticalTemplate.Visibility = Orientation == Orientation.Horizontal ? Visibility.Collapsed : Visibility.Visible;

				UpdateTrackLayout();
			}
		}
		#endregion

		#region Key down event handler

		// OnKeyDown runs first, so a subclass override can mark the key handled and suppress the
		// built-in stepping.
		private void _elementThumb_KeyDown(object sender, KeyRoutedEventArgs e)
		{
			OnKeyDown(e);

			if (e.Handled || !IsEnabled)
				return;

			var isOnLowerThumb = sender == _elementLowerThumb || sender == _elementVerticalLowerThumb;
			var isOnUpperThumb = sender == _elementUpperThumb || sender == _elementVerticalUpperThumb;

			// Left and Down decrease, and Right and Up increase, in both orientations. Each step
			// is SmallValueChange, and ValidateValueChanged clamps the result.
			if (e.Key == VirtualKey.Left || e.Key == VirtualKey.Down)
			{
				if (isOnLowerThumb)
				{
					LowerValue -= SmallValueChange;
				}
				else if (isOnUpperThumb)
				{
					UpperValue -= SmallValueChange;
				}
			}
			else if (e.Key == VirtualKey.Right || e.Key == VirtualKey.Up)
			{
				if (isOnLowerThumb)
				{
					LowerValue += SmallValueChange;
				}
				else if (isOnUpperThumb)
				{
					UpperValue += SmallValueChange;
				}
			}
			else if (e.Key == VirtualKey.Home)
			{
				if (isOnLowerThumb)
				{
					LowerValue = Minimum;
				}
				else if (isOnUpperThumb)
				{
					UpperValue = Minimum;
				}
			}
			else if (e.Key == VirtualKey.End)
			{
				if (isOnLowerThumb)
				{
					LowerValue = Maximum;
				}
				else if (isOnUpperThumb)
				{
					UpperValue = Maximum;
				}
			}
		}
		#endregion

		#region Private functions

		// Clamps a freshly set lower or upper value into its allowed range and writes it back. The
		// events are raised only when the stored value actually differs from the old one and event
		// firing is allowed.
		private void ValidateValueChanged(double oldValue, double newValue, bool lower)
		{
			_isCoercingValue = true;

			double minimumValue = lower ? Minimum : LowerValue;
			double maximumValue = lower ? UpperValue : Maximum;
			// For example, with Minimum 0 and UpperValue 50, setting LowerValue to 80 is forced to
			// 50, and setting it to -5 is forced to 0.
			double forcedValue = Math.Min(maximumValue, Math.Max(minimumValue, newValue));

			if (newValue != oldValue)
			{
				if (lower)
				{
					LowerValue = forcedValue;
					UpdateTrackLayout();

					// A set that is clamped straight back to the old value raises no event.
					if (forcedValue != oldValue && _isEventFiringAllowed)
					{
						OnLowerValueChanged(EventArgs.Empty);
						OnValueChanged(EventArgs.Empty);
					}
				}
				else
				{
					UpperValue = forcedValue;
					UpdateTrackLayout();

					if (forcedValue != oldValue && _isEventFiringAllowed)
					{
						OnUpperValueChanged(EventArgs.Empty);
						OnValueChanged(EventArgs.Empty);
					}
				}
			}

			_isCoercingValue = false;
		}

		// The five-column grid is laid out as space, lower thumb, bar, upper thumb, space. The
		// star widths of columns 0, 2 and 4 are set proportional to the value gaps. For example,
		// with range 0..100, LowerValue 20 and UpperValue 50, the stars are 20, 30 and 50. Any
		// other column count is left alone.
		private void UpdateHorizontalTrackLayout()
		{
			if (_elementHorizontalTemplate.ColumnDefinitions != null && _elementHorizontalTemplate.ColumnDefinitions.Count == 5)
			{
				_elementHorizontalTemplate.ColumnDefinitions[0].Width = new GridLength(LowerValue - Minimum, GridUnitType.Star);
				_elementHorizontalTemplate.ColumnDefinitions[2].Width = new GridLength(UpperValue - LowerValue, GridUnitType.Star);
				_elementHorizontalTemplate.ColumnDefinitions[4].Width = new GridLength(Maximum - UpperValue, GridUnitType.Star);
			}
		}

		// Rows run top to bottom, so the lower value's gap goes in the last row and the upper
		// value's gap in the first, putting the minimum at the bottom.
		private void UpdateVerticalTrackLayout()
		{
			if (_elementVerticalTemplate.RowDefinitions != null && _elementVerticalTemplate.RowDefinitions.Count == 5)
			{
				_elementVerticalTemplate.RowDefinitions[4].Height = new GridLength(LowerValue - Minimum, GridUnitType.Star);
				_elementVerticalTemplate.RowDefinitions[2].Height = new GridLength(UpperValue - LowerValue, GridUnitType.Star);
				_elementVerticalTemplate.RowDefinitions[0].Height = new GridLength(Maximum - UpperValue, GridUnitType.Star);
			}
		}

		/// <summary>
		/// Adjusts the Track height/width that indicates the position of the thumb(s).
		/// </summary>
		protected virtual void UpdateTrackLayout()
		{
			// Nothing is laid out before the template loads, or while a multi-step change holds
			// _isTrackUpdateAllowed false.
			if(_isLoaded && _isTrackUpdateAllowed)
			{
				if (Orientation == Orientation.Horizontal && _elementHorizontalTemplate != null)
				{
					UpdateHorizontalTrackLayout();
					return;
				}

				if(Orientation == Orientation.Vertical && _elementVerticalTemplate != null)
					UpdateVerticalTrackLayout();
			}
		}

		// Converts a pointer delta in pixels to value units over the track length left after
		// subtracting both thumbs. For example, with width 300, thumbs 20 wide each and range
		// 0..100: 260 pixels span 100 units, so 1 pixel is about 0.385 units.
		private double PixelsToUnits(double pixels)
		{
			double size = Orientation == Orientation.Vertical ? ActualHeight : ActualWidth;
			size -= (Orientation == Orientation.Vertical ? _elementVerticalLowerThumb.ActualHeight : _elementLowerThumb.ActualWidth);
			size -= (Orientation == Orientation.Vertical ? _elementVerticalUpperThumb.ActualHeight : _elementUpperThumb.ActualWidth);
			// A zero or negative size gives infinity, NaN or a reversed sign. The drag handlers
			// drop NaN and infinity.
			return pixels * (this.Maximum - this.Minimum) / size;
		}
		#endregion

		/// <summary>
		/// Change to the correct visual state for the RangeSlider.
		/// </summary>
		/// <param name="useTransitions">
		/// true to use transitions when updating the visual state, false to snap directly to the new visual state.
		/// </param>
		protected void ChangeVisualStateCommon(bool useTransitions)
		{
			// Handle the Common states
			if (IsEnabled)
			{
				VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
			}

			if (!IsEnabled)
			{
				VisualStateHelper.GoToState(this, "Disabled", useTransitions);
			}

			// Normal is entered after MouseOver, so an enabled control that is neither hovered nor
			// forced into hover ends in Normal.
			if (IsEnabled && !IsMouseOver && !ForceMouseOver)
			{
				VisualStateHelper.GoToState(this, "Normal", useTransitions);
			}
		}

		/// <summary>
		/// Change to the correct visual state for the RangeSlider.
		/// </summary>
		/// <param name="useTransitions">
		/// true to use transitions when updating the visual state, false to snap directly to the new visual state.
		/// </param>
		protected void ChangeVisualStateFocus(bool useTransitions)
		{
			// Handle the Focused states
			if (IsFocused)
			{
				VisualStateHelper.GoToState(this, "Focused", useTransitions);
			}

			if (!IsFocused)
			{
				VisualStateHelper.GoToState(this, "Unfocused", useTransitions);
			}
		}

		#region Dependency properties

		/// <summary>
		/// Identifies the <see cref="Maximum"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(C1RangeSlider), new PropertyMetadata(100d, new PropertyChangedCallback(OnMaximumPropertyChanged)));
		/// <summary>
		/// Gets or sets the maximum value of the range.
		/// This dependency property indicates the maximum value of the range.
		/// Default maximum is 100.
		/// </summary>
		/// <value>A <see cref="Double"/> indicating the maximum value of the range.</value>
		public double Maximum
		{
			get { return (double)GetValue(MaximumProperty); }
			set { SetValue(MaximumProperty, value); }
		}

		private static void OnMaximumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var target = d as C1RangeSlider;
			double oldValue = (double)e.OldValue;
			target.OnMaximumChanged(oldValue);
		}

		/// <summary>
		/// Identifies the <see cref="Minimum"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(C1RangeSlider), new PropertyMetadata(0d, new PropertyChangedCallback(OnMinimumPropertyChanged)));
		/// <summary>
		/// Gets or sets the minimum value of the range.
		/// This dependency property indicates the minimum value of the range.
		/// Default minimum is 0.
		/// </summary>
		/// <value>A <see cref="Double"/> indicating the minimum value of the range.</value>
		public double Minimum
		{
			get { return (double)GetValue(MinimumProperty); }
			set { SetValue(MinimumProperty, value); }
		}

		private static void OnMinimumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var target = d as C1RangeSlider;
			double oldValue = (double)e.OldValue;
			target.OnMinimumChanged(oldValue);
		}

		/// <summary>
		/// Identifies the <see cref="LowerValue"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LowerValueProperty = DependencyProperty.Register("LowerValue", typeof(double), typeof(C1RangeSlider), new PropertyMetadata(0d, new PropertyChangedCallback(OnLowerValuePropertyChanged)));
		/// <summary>
		/// Gets or sets the left value considered as active.
		/// This dependency property indicates the left value.
		/// Default lower value is 0.
		/// </summary>
		/// <value>A <see cref="Double"/> indicating the left value.</value>
		public double LowerValue
		{
			get { return (double)GetValue(LowerValueProperty); }
			set { SetValue(LowerValueProperty, value); }
		}

		private static void OnLowerValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var target = d as C1RangeSlider;
			double oldValue = (double)e.OldValue;
			target.OnLowerValueChanged(oldValue);
		}

		/// <summary>
		/// Identifies the <see cref="UpperValue"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UpperValueProperty = DependencyProperty.Register("UpperValue", typeof(double), typeof(C1RangeSlider), new PropertyMetadata(100d, new PropertyChangedCallback(OnUpperValuePropertyChanged)));
		/// <summary>
		/// Gets or sets the right value considered as active.
		/// This dependency property indicates the right value.
		/// Default upper value is 100.
		/// </summary>
		/// <value>A <see cref="Double"/> indicating the right value.</value>
		public double UpperValue
		{
			get { return (double)GetValue(UpperValueProperty); }
			set { SetValue(UpperValueProperty, value); }
		}

		private static void OnUpperValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var target = d as C1RangeSlider;
			double oldValue = (double)e.OldValue;
			target.OnUpperValueChanged(oldValue);
		}

		/// <summary>
		/// Identifies the <see cref="ValueChange"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ValueChangeProperty = DependencyProperty.Register("ValueChange", typeof(double), typeof(C1RangeSlider), new PropertyMetadata(10d));
		/// <summary>
		/// Gets or sets a value indicating by how much <see cref="LowerValue"/> and <see cref="UpperValue"/> properties will change when their increase/decrease buttons are clicked.
		/// This dependency property indicates the value change by which properties will change when their increase/decrease buttons are clicked.
		/// Default value change is 10.
		/// </summary>
		/// <value>A <see cref="Double"/> indicating the value change by which <seealso cref="LowerValue"/> and <see cref="UpperValue"/> properties will change when their increase/decrease buttons are clicked.</value>
		public double ValueChange
		{
			get { return (double)GetValue(ValueChangeProperty); }
			set { SetValue(ValueChangeProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="Delay"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DelayProperty = DependencyProperty.Register("Delay", typeof(int), typeof(C1RangeSlider), new PropertyMetadata(300, null));
		/// <summary>
		/// Gets or sets the amount of time, in milliseconds, to wait as a mouse button is held down before automatically firing.
		/// This dependency property indicates the amount of time, in milliseconds, to wait as a mouse button is held down before automatically firing.
		/// Default value is 300 milliseconds.
		/// </summary>
		/// <value>
		/// A <see cref="Int32"/> indicating the amount of time, in milliseconds, to wait as a mouse button is held down on a value buttons in control before automatically firing.
		/// </value>
		/// <remarks>This property is used by the <see cref="RepeatButton"/> class.</remarks>
		public int Delay
		{
			get { return (int)GetValue(DelayProperty); }
			set { SetValue(DelayProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="Interval"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register("Interval", typeof(int), typeof(C1RangeSlider), new PropertyMetadata(50, null));
		/// <summary>
		/// Gets or sets the period of repeater operation.
		/// This dependency property indicates The period of repeater operation.
		/// Default value is 50.
		///</summary>
		/// <value>
		/// A <see cref="Int32"/> indicating the amount of time, in milliseconds, to wait between repeated actions as a mouse button is held down on a value button in the control.
		/// </value>
		/// <remarks>This property is used by the <see cref="RepeatButton"/> class.</remarks>
		public int Interval
		{
			get { return (int)GetValue(IntervalProperty); }
			set { SetValue(IntervalProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="Orientation"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(C1RangeSlider), new PropertyMetadata(Orientation.Horizontal, new PropertyChangedCallback(OnOrientationPropertyChanged)));

		/// <summary>
		/// Gets or sets the direction in which the control moves when its value changes: <see cref="Orientation.Horizontal"/> or <see cref="Orientation.Vertical"/>.
		/// This dependency property indicates the direction in which the control moves when its value changes.
		/// Default value is <see cref="Orientation.Horizontal"/>.
		/// </summary>
		/// <value>
		/// An <see cref="Orientation"/> value that represents the orientation of the range slider.
		/// </value>
		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		/// <summary>
		/// Occurs when the value of the <see cref="Orientation"/> property changes.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<Orientation>> OrientationChanged;

		private static void OnOrientationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = d as C1RangeSlider;
			// The event is raised only while _throwOrientationChanged is set. The layout is not
			// updated from this callback.
			if (control.OrientationChanged != null && control._throwOrientationChanged)
			{
				control.OrientationChanged(control, new PropertyChangedEventArgs<Orientation>()
				{
					OldValue = (Orientation)e.OldValue,
					NewValue = (Orientation)e.NewValue
				});
			}
		}

		/// <summary>
		/// Identifies the <see cref="SmallValueChange"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SmallValueChangeProperty
			= DependencyProperty.Register("SmallValueChange",
				typeof(double),
				typeof(C1RangeSlider),
				new PropertyMetadata(0.1));

		/// <summary>
		/// Gets or sets a value indicating by how much <see cref="LowerValue"/> and <see cref="UpperValue"/> properties will change on key down (Left, Right, Up, Down, Home, End).
		/// This dependency property indicates the value change by which properties will change on key down.
		/// Default small value change is 0.1.
		/// </summary>
		/// <value>A <see cref="Double"/> indicating the value change by which <see cref="LowerValue"/> and <see cref="UpperValue"/> properties will change on key down.</value>
		public double SmallValueChange
		{
			get { return (double)GetValue(SmallValueChangeProperty); }
			set { SetValue(SmallValueChangeProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="RangeSliderBarVisibility"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RangeSliderBarVisibilityProperty
			= DependencyProperty.Register("RangeSliderBarVisibility",
				typeof(Visibility),
				typeof(C1RangeSlider),
				new PropertyMetadata(Visibility.Visible));

		/// <summary>
		/// Gets or sets a value indicating whether the range slider bar (track) is visible.
		/// </summary>
		/// <value>One of <see cref="Visibility"/> values.</value>
		public Visibility RangeSliderBarVisibility
		{
			get { return (Visibility)GetValue(RangeSliderBarVisibilityProperty); }
			set { SetValue(RangeSliderBarVisibilityProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="IsMouseOver"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsMouseOverProperty = DependencyProperty.Register("IsMouseOver", typeof(bool), typeof(C1RangeSlider), new PropertyMetadata(false, OnIsMouseOverPropertyChanged));

		/// <summary>
		/// Gets whether the mouse is placed over the control.
		/// This dependency property indicates whether the mouse is placed over the control.
		/// </summary>
		/// <value>A <see cref="Boolean"/> value indicating whether the mouse is placed over the control.</value>
		public bool IsMouseOver
		{
			get { return (bool)GetValue(IsMouseOverProperty); }
			internal set { SetValue(IsMouseOverProperty, value); }
		}

		/// <summary>
		/// Occurs when the <see cref="IsMouseOver"/> property value changes.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

		// The visual state is refreshed on every change, whether or not the event is raised.
		private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var target = d as C1RangeSlider;
			if (target.IsMouseOverChanged != null && target._throwIsMouseOverChanged)
			{
				target.IsMouseOverChanged(target, new PropertyChangedEventArgs<bool>()
				{
					OldValue = (bool)e.OldValue,
					NewValue = (bool)e.NewValue
				});
			}

			// Transitions are used here, since this is a live state change rather than initial
			// setup.
			target.ChangeVisualStateCommon(true);
		}

		/// <summary>
		/// Identifies the <see cref="ForceMouseOver"/> dependency property.
		/// </summary>
		internal static readonly DependencyProperty ForceMouseOverProperty = DependencyProperty.Register("ForceMouseOver", typeof(bool), typeof(C1RangeSlider), new PropertyMetadata(false, OnForceMouseOverPropertyChanged));

		/// <summary>
		/// Gets or sets whether the control keeps its mouse over visual state.
		/// </summary>
		/// <value>A <see cref="Boolean"/> value indicating whether the control keeps its mouse over visual state.</value>
		internal bool ForceMouseOver
		{
			get { return (bool)GetValue(ForceMouseOverProperty); }
			set { SetValue(ForceMouseOverProperty, value); }
		}
		private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var target = d as C1RangeSlider;
			target.ChangeVisualStateCommon(true);
		}

		/// <summary>
		/// Identifies the <see cref="IsFocused"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsFocusedProperty = 
            DependencyProperty.Register("IsFocused", typeof(bool), typeof(C1RangeSlider), new PropertyMetadata(false, OnIsFocusedPropertyChanged));
		/// <summary>
		/// Gets whether the control has focus.
		/// This dependency property indicates whether the control has focus.
		/// </summary>
		/// <value>A <see cref="Boolean"/> value indicating whether the control has focus.</value>
		public bool IsFocused
		{
			get { return (bool)GetValue(IsFocusedProperty); }
			internal set { SetValue(IsFocusedProperty, value); }
		}
		private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var target = d as C1RangeSlider;
			target.ChangeVisualStateFocus(true);
		}

		#region Misc

		#region ValidationDecoratorStyle

		/// <summary>
		/// Identifies the <see cref="ValidationDecoratorStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ValidationDecoratorStyleProperty = DependencyProperty.Register("ValidationDecoratorStyle", typeof(Style), typeof(C1RangeSlider), null);
		/// <summary>
		/// Gets or sets a custom Style to apply to the ValidationDecorator template part.
		/// This dependency property indicates a custom Style to apply to the ValidationDecorator template part.
		/// </summary>
		/// <value>
		/// The Style to apply to the ValidationDecorator template part.
		/// </value>
		public Style ValidationDecoratorStyle
		{
			get { return (Style)GetValue(ValidationDecoratorStyleProperty); }
			set { SetValue(ValidationDecoratorStyleProperty, value); }
		}
		#endregion ValidationDecoratorStyle

		/// <summary>
		/// Identifies the <see cref="MouseOverBrush" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty MouseOverBrushProperty = DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1RangeSlider), null);
		/// <summary>
		/// Gets or sets the brush that is used to render borders when the mouse is over the control.
		/// This dependency property indicates the brush that is used to render borders when the mouse is over the control.
		/// </summary>
		/// <value>
		/// The Brush to apply to the borders when the mouse is over the control.
		/// </value>
		public Brush MouseOverBrush
		{
			get { return (Brush)GetValue(MouseOverBrushProperty); }
			set { SetValue(MouseOverBrushProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="PressedBrush" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty PressedBrushProperty = DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(C1RangeSlider), null);
		/// <summary>
		/// Gets or sets the brush that is used to render borders when the mouse button is pressed on the control.
		/// This dependency property indicates the brush that is used to render borders when the mouse button is pressed on the control.
		/// </summary>
		/// <value>
		/// The Brush that is used to render borders when the mouse button is pressed on the control.
		/// </value>
		public Brush PressedBrush
		{
			get { return (Brush)GetValue(PressedBrushProperty); }
			set { SetValue(PressedBrushProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="FocusBrush" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty FocusBrushProperty = 
			DependencyProperty.Register("FocusBrush", typeof(Brush), typeof(C1RangeSlider), null);
		
		/// <summary>
		/// Gets of sets the brush that is used to render borders when the control has focus.
		/// This dependency property indicates the brush that is used to render borders when the control has focus.
		/// </summary>
		/// <value>
		/// The brush that is used to render borders when the control has focus.
		/// </value>
		public Brush FocusBrush
		{
			get { return (Brush)GetValue(FocusBrushProperty); }
			set { SetValue(FocusBrushProperty, value); }
		}

		#endregion

		#endregion

		#region Platform specific code

		private void C1Control_LostFocus(object sender, RoutedEventArgs e)
		{
			IsFocused = false;
		}

		private void C1Control_GotFocus(object sender, RoutedEventArgs e)
		{
			IsFocused = true;
		}

		protected override void OnApplyTemplate()
		{
			string errors = string.Empty;

			base.OnApplyTemplate();

			// The control is marked loaded before the parts are wired up. It is reset below if any
			// required part is missing.
			_isLoaded = true;

			_elementLowerThumb = GetTemplateChild<Thumb>(LowerThumbElementName, true, ref errors);
			if (_elementLowerThumb != null)
			{
				InitializeLowerThumbPart();
			}

			_elementUpperThumb = GetTemplateChild<Thumb>(UpperThumbElementName, true, ref errors);
			if (_elementUpperThumb != null)
			{
				InitializeUpperThumbPart();
			}

			_elementDecreaseRepeatButton = GetTemplateChild<RepeatButton>(DecreaseRepeatButtonElementName, true, ref errors);
			if (_elementDecreaseRepeatButton != null)
			{
				InitializeDecreaseRepeatButtonPart();
			}

			_elementIncreaseRepeatButton = GetTemplateChild<RepeatButton>(IncreaseRepeatButtonElementName, true, ref errors);
			if (_elementIncreaseRepeatButton != null)
			{
				InitializeIncreaseRepeatButtonPart();
			}


			// Only the horizontal lower thumb, upper thumb, both horizontal repeat buttons and the
			// horizontal grid are required. The middle bar and every vertical part may be absent,
			// so their fields can stay null.
			_elementMiddleThumb = GetTemplateChild<Thumb>(MiddleThumbElementName, false, ref errors);
			if (_elementMiddleThumb != null)
			{
				InitializeMiddleThumbPart();
			}

			_elementVerticalLowerThumb = GetTemplateChild<Thumb>(VerticalLowerThumbElementName, false, ref errors);
			if (_elementVerticalLowerThumb != null)
			{
				InitializeVerticalLowerThumbPart();
			}

			_elementVerticalUpperThumb = GetTemplateChild<Thumb>(VerticalUpperThumbElementName, false, ref errors);
			if (_elementVerticalUpperThumb != null)
			{
				InitializeVerticalUpperThumbPart();
			}

			_elementVerticalMiddleThumb = GetTemplateChild<Thumb>(VerticalMiddleThumbElementName, false, ref errors);
			if (_elementVerticalMiddleThumb != null)
			{
				InitializeVerticalMiddleThumbPart();
			}

			_elementVerticalDecreaseRepeatButton = GetTemplateChild<RepeatButton>(VerticalDecreaseRepeatButtonElementName, false, ref errors);
			if (_elementVerticalDecreaseRepeatButton != null)
			{
				InitializeVerticalDecreaseRepeatButtonPart();
			}

			_elementVerticalIncreaseRepeatButton = GetTemplateChild<RepeatButton>(VerticalIncreaseRepeatButtonElementName, false, ref errors);
			if (_elementVerticalIncreaseRepeatButton != null)
			{
				InitializeVerticalIncreaseRepeatButtonPart();
			}

			_elementHorizontalTemplate = GetTemplateChild<Grid>(HorizontalTemplateElementName, true, ref errors);
			_elementVerticalTemplate = GetTemplateChild<Grid>(VerticalTemplateElementName, false, ref errors);

			// A missing required part leaves the control unloaded. It throws only at run time, and
			// outside design mode.
			if (!string.IsNullOrEmpty(errors))
			{
				_isLoaded = false;

				if (this.Template == null)
				{
					// Without a proper Template, it may not be possible to open the page in Design mode.
					return;
				}
				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1RangeSlider.\nDetails: {0}", errors));
				}
			}
			else
			{
				// ensure the control is in a proper state
				ChangeVisualStateCommon(false);
				ChangeVisualStateFocus(false);
				OnAfterApplyTemplate();
			}
		}

		// Fetches a named template part and adds a message to errors when it is required and
		// missing, or of the wrong type. A part of the wrong type comes back as null.
		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			var childObject = base.GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, childObject, required, ref errors);
			return childObject as T;
		}

		// Looks a resource up by key in the root's Resources. It reports into errors in the same
		// way as GetTemplateChild.
		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			var resourceObject = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resourceObject, required, ref errors);
			return resourceObject as T;
		}

		private static Storyboard GetTemplateChildResource(FrameworkElement root,
		                                                   string resourceName,
		                                                   bool required,
		                                                   ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}
		#endregion
	}
}
