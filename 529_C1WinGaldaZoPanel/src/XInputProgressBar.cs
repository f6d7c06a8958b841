/*
 * Wraps a framework progress bar element in an input element, so the host sees one non-focusable
 * item whose Value, Minimum and Maximum are stored on the inner bar. The property setters keep
 * Minimum <= Value <= Maximum whenever a bound moves, and the component's ValueChanged event is
 * raised only for real value changes. Appearance comes from ApplyStyleSet for custom style sets or
 * ApplyTheme for themes. OnStateChanged re-runs the theme when the enabled state flips, and clicks
 * on the inner bar are forwarded to the component.
 */
using System;

namespace C1.Win.GaldaZoPanel
{
	#region XInputProgressBar

	internal class XInputProgressBar : XInputElement
	{
		#region fields

		C1.Framework.ProgressBarElement _progressBar;
		int _step = 10;

		#endregion

		#region ctors

		internal XInputProgressBar(InputProgressBar inputProgressBar)
			: base(inputProgressBar)
		{ }

		/// <summary>
		/// Initializes this element.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			Focusable = false;
			// The inner bar starts at range 0..100 with value 0; set the range before Value,
			// because the Value setter checks against these bounds.
			_progressBar = new InputProgressBarElement(this);
			_progressBar.Maximum = 100;
			_progressBar.Minimum = 0;
			_progressBar.Value = 0;
			Children.Add(_progressBar);
		}

		#endregion

		#region properties

		internal int Value
		{
			get { return _progressBar.Value; }
			set
			{
				// Assigning the current value does nothing and raises no event. The new value goes
				// through the constraint helpers before it is stored, and ValueChanged fires after
				// the store.
				if (_progressBar.Value != value)
				{
					if (value < _progressBar.Minimum)
						InputUtil.ConstraintGE(value, _progressBar.Minimum, "InputProgressBar.Value");
					if (value > _progressBar.Maximum)
						InputUtil.ConstraintLE(value, _progressBar.Maximum, "InputProgressBar.Value");
					_progressBar.Value = value;
					InputProgressBar.RaiseValueChanged();
				}
			}
		}

		internal int Minimum
		{
			get { return _progressBar.Minimum; }
			set
			{
				if (_progressBar.Minimum != value)
				{
					// Raising Maximum first keeps the range non-empty. Example: range 0..100 with
					// value 50, set Minimum=150: Maximum becomes 150, then Minimum becomes 150,
					// and Value is pulled up to 150, which raises ValueChanged.
					if (_progressBar.Maximum < value)
						Maximum = value;
					_progressBar.Minimum = value;
					if (_progressBar.Value < value)
						Value = value;
				}
			}
		}

		internal int Maximum
		{
			get { return _progressBar.Maximum; }
			set
			{
				if (_progressBar.Maximum != value)
				{
					// Mirror of the Minimum setter: Minimum drops first when the new maximum is
					// below it, and Value is clamped down afterwards.
					if (_progressBar.Minimum > value)
						Minimum = value;
					_progressBar.Maximum = value;
					if (_progressBar.Value > value)
						Value = value;
				}
			}
		}

		internal int Step
		{
			get { return _step; }
			set { _step = value; }
		}

		internal override int ElementHeight
		{
			// -1 reports that the bar sizes itself automatically in this direction.
			get { return _progressBar.AutoHeight ? -1 : _progressBar.Height; }
			set { _progressBar.Height = value; }
		}

		internal override int ElementWidth
		{
			get { return _progressBar.AutoWidth ? -1 : _progressBar.Width; }
			set { _progressBar.Width = value; }
		}

		internal override C1.Framework.Element ContentElement
		{
			get { return _progressBar; }
		}

		#endregion

		#region overrides

		protected override bool UpdateStyle(C1.Framework.DynamicStyle ds, C1.Framework.Element te)
		{
			InputStyle inputStyle = ((XStyleSet)ds.Owner).InputStyle;
			StyleColorSet cs = inputStyle.ColorSet;
			// Only the inner frame and the filled part are styled here; returning false signals
			// that any other style name is not handled.
			switch (ds.Name)
			{
				case "ProgressBarInner":
					ds.Border = new C1.Framework.Thickness(1);
					if (!IsEnabled)
					{
						ds.BorderBrush = cs.GetBrush(StyleColor.ProgressBarDisabledBorder);
						ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxDisabledBackground);
					}
					else
					{
						ds.BorderBrush = cs.GetBrush(StyleColor.ProgressBarBorder);
						ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxBackground);
					}
					break;
				case "ProgressBarProgress":
					if (!IsEnabled)
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ProgressBarDisabled);
					else
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ProgressBar);
					break;
				default:
					return false;
			}
			return true;
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			UpdateHW();
			InputStyle inputStyle = xss.InputStyle;
			CustomStyle cs = InputComponent.Style;
			Style = cs.GetElementStyle(this, xss[XElementStyles.ProgressBarOuter]);
			_progressBar.Style = xss[XElementStyles.ProgressBarInner];
			_progressBar.ProgressStyle = xss[XElementStyles.ProgressBarProgress];
		}

		internal override void ApplyTheme(InputTheme.StyleSet tss)
		{
			UpdateHW();
			CustomStyle cs = InputComponent.Style;
			Style = cs.CustomizeStyle(tss[CoreStyles.ProgressBar]);
			UpdatePadding();
			_progressBar.Style = tss[CoreStyles.ProgressBarElement];
			_progressBar.ProgressStyle = tss[CoreStyles.ProgressBarProgress];
			// Theme styles provide Disabled variants, so both inner styles are swapped after the
			// normal ones are assigned.
			if (!IsEnabled)
			{
				_progressBar.Style = _progressBar.Style.Disabled;
				_progressBar.ProgressStyle = _progressBar.ProgressStyle.Disabled;
			}
		}

		protected override void OnStateChanged(C1.Framework.Element.ElementFlags oldFlags)
		{
			// The bar is created in Initialize, so a state change arriving earlier is ignored.
			if (_progressBar != null)
			{
				// The XOR is true only when the current Enabled differs from the Enabled bit in
				// the old flags, so the theme is reapplied only on an enabled/disabled flip.
				if ((Enabled ^ (((int)oldFlags & (int)C1.Framework.Element.ElementFlags.Enabled) == (int)C1.Framework.Element.ElementFlags.Enabled)))
					ReapplyTheme();
			}
		}

		#endregion

		#region private

		InputProgressBar InputProgressBar
		{
			get { return (InputProgressBar)InputComponent; }
		}

		#endregion

		#region nested

		private class InputProgressBarElement : C1.Framework.ProgressBarElement
		{
			XInputProgressBar _owner;
			internal InputProgressBarElement(XInputProgressBar owner)
			{
				_owner = owner;
				// Made hit-testable so that it receives clicks, which it turns into the
				// component's click event.
				HitTestable = true;
			}
			public override void OnClick(EventArgs e)
			{
				_owner.InputComponent.RaiseClick(true);
			}
		}
		#endregion
	}

	#endregion
}
