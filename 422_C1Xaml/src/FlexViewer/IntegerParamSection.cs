/*
 * Edits an integer parameter as numeric-scoped text, in the same way as the floating-point section
 * but with Int32 conversion and parsing. Values are formatted with Locale into the box, checked
 * with TryStringToInt32 and parsed back into an int for the parameter.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.FlexViewer
{
	internal class IntegerParamSection : BaseParamSection
	{
		TextBox TextBox => (TextBox)_inputElement;

		internal override FrameworkElement CreateInputElement()
		{
			TextBox textBox = new TextBox()
			{
				Style = (Style)_pView.Resources["rpTextCombo"]
			};
			textBox.InputScope = new InputScope() { Names = { new InputScopeName(InputScopeNameValue.Number) } };
			textBox.TextChanged += (sender, e) => {
				HideErrText();
			};
			return textBox;
		}

		internal override void InternalCopyValueToSection()
		{
			var value = _p.Value;
			// Convert.ToInt32 rounds ties to the nearest even integer, so 2.5 shows as "2" and 3.5
			// as "4". It throws OverflowException for values outside the Int32 range.
			if (value != null && ! (value is DBNull))
				TextBox.Text = Convert.ToInt32(value).ToString(Locale);
			else
				TextBox.Text = string.Empty;
		}

		internal override bool IsNull => _p.Nullable && string.IsNullOrWhiteSpace(TextBox.Text);

		internal override bool InternalCheckValue(ref string errMsg)
		{
			bool bOK = true;

			string s = TextBox.Text;
			// Only non-blank text is parsed, and a failure puts the offending text into the
			// ErrorParsingInt message and returns false.
			if (! string.IsNullOrWhiteSpace(s))
			{
				int dummy;
				if (! TryStringToInt32(s, out dummy))
				{
					errMsg = string.Format(C1.Xaml.FlexViewer.Resources.C1_UWP_FlexViewer.ErrorParsingInt, s);
					bOK = false;
				}
			}
			else if (! _p.Nullable)
				errMsg = C1.Xaml.FlexViewer.Resources.C1_UWP_FlexViewer.EmptyNotValid;

			return bOK;
		}

		internal override void CopyValueToParameter()
		{
			string s = TextBox.Text;
			// Whitespace-only text is treated as blank and becomes null for a nullable parameter.
			// Otherwise, as with unparsable text, _p.Value is left unchanged.
			if (! string.IsNullOrWhiteSpace(s))
			{
				int val;
				if (TryStringToInt32(s, out val))
					_p.Value = val;
			}
			else if (_p.Nullable)
				_p.Value = null;
		}
	}
}
