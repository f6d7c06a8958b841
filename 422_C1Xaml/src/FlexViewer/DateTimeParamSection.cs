/*
 * Edits a date-and-time parameter with a DatePicker and a TimePicker side by side in a horizontal
 * panel. A nullable parameter also gets a check box header, whose unchecked state means null.
 * CreateInputElement fills _datePicker and _timePicker, and CreateHeader fills _chkBox only when
 * the parameter is nullable. The handlers, Focus and the copy methods read these fields, so both
 * creators must run first. InternalCopyValueToSection splits the value across the two pickers, and
 * CopyValueToParameter joins them back.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.FlexViewer
{
	internal class DateTimeParamSection : BaseParamSection
	{
		internal override void Focus()
		{
			if (_p.Nullable && !_chkBox.IsChecked.Value)
			{
				_chkBox.Focus(FocusState.Programmatic);
				return;
			}

			_datePicker.Focus(FocusState.Programmatic);
		}

		CheckBox _chkBox;
		DatePicker _datePicker;
		TimePicker _timePicker;

		internal override UIElement CreateHeader()
		{
			if (!_p.Nullable)
				return base.CreateHeader();

			_chkBox = new CheckBox()
			{
				Style   = (Style)_pView.Resources["rpNullablePromptText"],
				Content = _p.Prompt ?? _p.Name,
			};
			// Both pickers follow the box together, so a null choice locks the whole value.
			_chkBox.Unchecked += (sender, e) => {
				_datePicker.IsEnabled = false;
				_timePicker.IsEnabled = false;
			};
			_chkBox.Checked += (sender, e) => {
				_datePicker.IsEnabled = true;
				_timePicker.IsEnabled = true;
			};

			return _chkBox;
		}

		internal override FrameworkElement CreateInputElement()
		{
			var panel = new StackPanel()
			{
				Orientation = Orientation.Horizontal
			};

			_datePicker = new DatePicker()
			{
				Style = (Style)_pView.Resources["rpTextCombo"]
			};
			_datePicker.DateChanged += (sender, e) => HideErrText();
			panel.Children.Add(_datePicker);

			_timePicker = new TimePicker()
			{
				Style = (Style)_pView.Resources["rpTextCombo"]
			};
			_timePicker.TimeChanged += (sender, e) => HideErrText();
			panel.Children.Add(_timePicker);

			return panel;
		}

		internal override void InternalCopyValueToSection()
		{
			bool defaultToNow = false;
			DateTimeOffset dtValue;
			// A missing or non-DateTime value falls back to the current moment and, for a nullable
			// parameter, leaves the box unchecked.
			if (_p.Value is DateTime)
				dtValue = (DateTime)_p.Value;
			else
			{
				defaultToNow = true;
				dtValue = DateTime.Now;
			}

			if (_p.Nullable)
			{
				_chkBox.IsChecked = !defaultToNow;
				_datePicker.IsEnabled = !defaultToNow;
				_timePicker.IsEnabled = !defaultToNow;
			}

			// The value is split: a stored 14:30 on some day sets the date picker to that day and
			// the time picker to 14:30.
			_datePicker.Date = dtValue.Date;
			_timePicker.Time = dtValue.TimeOfDay;
		}

		internal override bool IsNull => _p.Nullable && !_chkBox.IsChecked.Value;

		internal override bool InternalCheckValue(ref string errMsg)
		{
			// It is always OK: the existence of DatePicker & TimePicker guarantee the valid value.
			return true;
		}

		internal override void CopyValueToParameter()
		{
			// Unless the value is null, the picker's date at midnight plus the picked TimeSpan
			// rebuilds it, so that day plus 14:30 gives that day at 14:30.
			if (!IsNull)
				_p.Value = _datePicker.Date.DateTime.Add(_timePicker.Time);
			else
				_p.Value = null;
		}
	}
}
