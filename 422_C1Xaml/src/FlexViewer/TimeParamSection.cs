// Written from its caller (ParametersView.xaml.cs, a Time parameter): the FlexViewer's section for a time parameter,
// on the viewer's BaseParamSection as DateParamSection is (540's TimeParamSection is the SSRS viewer's, on its own
// base). A TimePicker edits the time of day; the parameter's date is kept.
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.FlexViewer
{
	internal class TimeParamSection : BaseParamSection
	{
		private CheckBox _chkBox;
		// the value's date, under the picked time
		private DateTime _date;

		private TimePicker TimePicker => (TimePicker)_inputElement;

		internal override void Focus()
		{
			if (_p.Nullable && !_chkBox.IsChecked.Value)
				_chkBox.Focus(FocusState.Programmatic);
			else
				base.Focus();
		}

		internal override UIElement CreateHeader()
		{
			if (!_p.Nullable)
				return base.CreateHeader();
			_chkBox = new CheckBox()
			{
				Style = (Style)_pView.Resources["rpNullablePromptText"],
				Content = _p.Prompt ?? _p.Name,
			};
			_chkBox.Unchecked += (sender, e) => TimePicker.IsEnabled = false;
			_chkBox.Checked += (sender, e) => TimePicker.IsEnabled = true;
			return _chkBox;
		}

		internal override FrameworkElement CreateInputElement()
		{
			var picker = new TimePicker()
			{
				Style = (Style)_pView.Resources["rpTextCombo"]
			};
			picker.TimeChanged += (sender, e) => HideErrText();
			return picker;
		}

		internal override void InternalCopyValueToSection()
		{
			bool none = !(_p.Value is DateTime);
			DateTime value = none ? DateTime.Now : (DateTime)_p.Value;
			_date = value.Date;
			if (_p.Nullable)
			{
				_chkBox.IsChecked = !none;
				TimePicker.IsEnabled = !none;
			}
			TimePicker.Time = value.TimeOfDay;
		}

		internal override bool IsNull => _p.Nullable && !_chkBox.IsChecked.Value;

		// the picker gives only valid times
		internal override bool InternalCheckValue(ref string errMsg) => true;

		internal override void CopyValueToParameter()
		{
			_p.Value = IsNull ? (object)null : _date + TimePicker.Time;
		}
	}
}
