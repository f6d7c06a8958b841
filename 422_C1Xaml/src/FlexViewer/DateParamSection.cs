/*
 * Edits a date-only parameter through a DatePicker. A nullable parameter also gets a check box
 * header, and leaving that box unchecked means null. CreateHeader must run before Focus, IsNull
 * and InternalCopyValueToSection on a nullable parameter, because they read _chkBox and only
 * CreateHeader assigns it. Values go from _p.Value into the picker in InternalCopyValueToSection
 * and back in CopyValueToParameter.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.FlexViewer
{
	internal class DateParamSection : BaseParamSection
	{
		internal override void Focus()
		{
			// An unchecked box means null, so focus goes to the box, which the user must check
			// before the date can be given.
			if (_p.Nullable && !_chkBox.IsChecked.Value)
			{
				_chkBox.Focus(FocusState.Programmatic);
				return;
			}

			base.Focus();
		}

		private CheckBox _chkBox;

		private DatePicker DatePicker => (DatePicker)_inputElement;

		internal override UIElement CreateHeader()
		{
			if (!_p.Nullable)
				return base.CreateHeader();

			_chkBox = new CheckBox()
			{
				Style        = (Style)_pView.Resources["rpNullablePromptText"],
				Content      = _p.Prompt ?? _p.Name,
			};
			// Unchecking disables the picker so a null choice cannot be edited, and checking
			// enables it again.
			_chkBox.Unchecked += (sender, e) => DatePicker.IsEnabled = false;
			_chkBox.Checked   += (sender, e) => DatePicker.IsEnabled = true;

			return _chkBox;
		}

		internal override FrameworkElement CreateInputElement()
		{
			var datePicker = new DatePicker()
			{
				Style = (Style)_pView.Resources["rpTextCombo"]
			};
			datePicker.DateChanged += (sender, e) => HideErrText();
			return datePicker;
		}

		internal override void InternalCopyValueToSection()
		{
			bool defaultToNow = false;
			DateTimeOffset dtValue;
			// Any value that is not a DateTime, null included, shows the current date and, for a
			// nullable parameter, starts with the box unchecked.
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
				DatePicker.IsEnabled = !defaultToNow;
			}

			// Only the date part is kept, so a stored value at 14:30 on some day shows as that day
			// at midnight.
			DatePicker.Date = dtValue.Date;
		}

		internal override bool IsNull => _p.Nullable && !_chkBox.IsChecked.Value;

		internal override bool InternalCheckValue(ref string errMsg)
		{
			// It is always OK: the existence of DatePicker guarantees the valid date.
			return true;
		}

		internal override void CopyValueToParameter()
		{
			if (!IsNull)
				_p.Value = DatePicker.Date.DateTime;
			else
				_p.Value = null;
		}
	}
}
