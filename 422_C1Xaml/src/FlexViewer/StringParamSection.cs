/*
 * Edits a string parameter in a TextBox whose MaxLength comes from Parameter.MaxLength. A
 * parameter that is both nullable and allows blanks gets a check box header: checked stores the
 * text, even when empty, and unchecked stores null. Without that box, empty text becomes an empty
 * string, null or no change, depending on AllowBlank and Nullable. _chkBox stays null unless
 * CreateHeader built it, and each member that reads it outside CreateHeader tests it for null
 * first.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.FlexViewer
{
	internal class StringParamSection : BaseParamSection
	{
		internal override void Focus()
		{
			if (_chkBox != null)
			{
				if (!_chkBox.IsChecked.Value)
				{
					_chkBox.Focus(FocusState.Programmatic);
					return;
				}
			}

			base.Focus();
		}
	
		TextBox TextBox => (TextBox)_inputElement;
		CheckBox _chkBox;

		internal override UIElement CreateHeader()
		{
			// The box appears only when both flags are set, and with just one of them set, the
			// text alone decides the value.
			if (!_p.Nullable || !_p.AllowBlank)
				return base.CreateHeader();

			_chkBox = new CheckBox()
			{
				Style = (Style)_pView.Resources["rpNullablePromptText"],
				Content = _p.Prompt ?? _p.Name,
			};
			_chkBox.Unchecked += (sender, e) => TextBox.IsEnabled = false;
			_chkBox.Checked += (sender, e) => TextBox.IsEnabled = true;
			return _chkBox;
		}

		internal override FrameworkElement CreateInputElement()
		{
			var textBox = new TextBox()
			{
				MaxLength = (int)Parameter.MaxLength,
				Style = (Style)_pView.Resources["rpTextCombo"]
			};
			textBox.TextChanged += (sender, e) => HideErrText();

			return textBox;
		}

		internal override void InternalCopyValueToSection()
		{
			// A non-string value is shown as empty, just like null, and when the box is present
			// only an actual string checks it.
			string s = _p.Value as string;
			TextBox.Text = s ?? string.Empty;

			if (_chkBox != null)
			{
				_chkBox.IsChecked = s != null;
				TextBox.IsEnabled = s != null;
			}
		}

		internal override bool IsNull
		{
			get
			{
				// With AllowBlank but no box, the parameter is never null, since empty text is a
				// valid empty string.
				if (_p.AllowBlank)
				{
					if (_chkBox != null)
						return ! _chkBox.IsChecked.Value;

					return false;
				}

				// IsNullOrEmpty is used here, so text of spaces only counts as a value, unlike in
				// the numeric sections.
				return _p.Nullable && string.IsNullOrEmpty(TextBox.Text);
			}
		}

		internal override bool InternalCheckValue(ref string errMsg)
		{
			// Note: AllowBlank and Nullable are provided by CheckBox
			if (! _p.Nullable && ! _p.AllowBlank && string.IsNullOrEmpty(TextBox.Text))
				errMsg = C1.Xaml.FlexViewer.Resources.C1_UWP_FlexViewer.EmptyNotValid;

			return true;
		}

		internal override void CopyValueToParameter()
		{
			if (_chkBox != null)
			{
				if (_chkBox.IsChecked.Value)
					_p.Value = TextBox.Text;
				else
					_p.Value = null;
			}
			else
			{
				string s = TextBox.Text;
				// The order matters: AllowBlank wins over Nullable, and a parameter with neither
				// flag keeps its old value when the text is empty.
				if (! string.IsNullOrEmpty(s))
					_p.Value = s;
				else if (_p.AllowBlank)
					_p.Value = string.Empty;
				else if (_p.Nullable)
					_p.Value = null;
			}
		}
	}
}
