/*
 * Numeric entry control that keeps a double Value and the text of a templated text box in step.
 * UpdateFormat turns Format into an edit-time format (_format), a fraction-digit limit and a scale
 * factor. While the box has focus the text is shown in the edit-time format, and otherwise in
 * Format. Every Value change goes through OnValueChanged, which defaults, reverts or clamps the
 * value and then re-renders the text through UpdateTextFromValue. User edits arrive in
 * ElementText_TextTranslation, which compares the new text with the last accepted symbols, parses
 * it with TryParseValue and writes Value back, restoring the last good text when parsing fails. A
 * counter with a deferred release keeps the control's own text writes from being treated as user
 * input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media.Animation;
using System.Globalization;
using System.Windows.Input;
using RepeatButton = Windows.UI.Xaml.Controls.Primitives.RepeatButton;

namespace C1.Xaml
{
	/// <summary>
	/// Represents a control that allows the user to enter numeric values.
	/// </summary>
	[TemplateVisualState(Name = "ShowButtons", GroupName = "ButtonsVisibilityStates")]
	[TemplateVisualState(Name = "HideButtons", GroupName = "ButtonsVisibilityStates")]
	[TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
	[TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
	[TemplateVisualState(Name = "Valid", GroupName = "ValidationStatesStates")]
	[TemplateVisualState(Name = "InvalidUnfocused", GroupName = "ValidationStatesStates")]
	[TemplateVisualState(Name = "InvalidFocused", GroupName = "ValidationStatesStates")]
	[TemplatePart(Name = TextElementName, Type = typeof(C1TextBoxBase))]
	[TemplatePart(Name = IncreaseElementName, Type = typeof(RepeatButton))]
	[TemplatePart(Name = DecreaseElementName, Type = typeof(RepeatButton))]
	public partial class C1NumericBox : Control
	{
		/// <summary>
		/// Matches an exponent indicator at the current position of a custom format: E or e, an
		/// optional sign, then one or more zeros, as in "E+00".
		/// </summary>
		private static readonly System.Text.RegularExpressions.Regex ExpFormatRegex = new System.Text.RegularExpressions.Regex(@"^(e|E)(\+|\-)?0+");

		/// <summary>
		/// These culture symbols are cached by OnCultureChanged. Several checks compare only their
		/// first character against single characters of the text.
		/// </summary>
		private string _numberGroupSeparator;
		private string _numberDecimalSeparator;
		private string _percentSymbol;
		private string _perMilleSymbol;
		private string _currencySymbol;

		/// <summary>
		/// Edit-time format used while focused. It is empty for G, R and empty formats, which all
		/// render with the default ToString.
		/// </summary>
		private string _format;
		/// <summary>
		/// Number of fraction digits kept when parsing. A value of -1 means parsed fractions are
		/// never truncated.
		/// </summary>
		private int _decimals;
		/// <summary>
		/// Ratio between the number shown and Value, 10^(2·percent + 3·(per-mille − scaling
		/// commas)). For example, "P2" gives 100: Value 0.25 shows as 25, typing 30 stores 0.3, and
		/// key and button steps are divided by it.
		/// </summary>
		private double _valueScale;

		/// <summary>
		/// Nesting depth of text writes made by the control itself. While it is above zero,
		/// ElementText_TextTranslation ignores text changes.
		/// </summary>
		private int _textUpdateCounter;

		private bool _isHex;
		private bool _isDecimal;
		/// <summary>
		/// IsTabStop saved on focus and restored on lost focus, because Shift+Tab clears it for the
		/// time the text box is focused.
		/// </summary>
		private bool _isTabStopInternal;
		/// <summary>
		/// Symbol list of the last text accepted as valid. Edits are diffed against it, and it is
		/// put back when input cannot be parsed.
		/// </summary>
		private IList<string> _lastCorrectSymbols;
		/// <summary>
		/// Set only during a text translation for exponential or empty formats, so that
		/// UpdateTextFromValue keeps a separator the user just typed even though the number has no
		/// fraction yet.
		/// </summary>
		private bool _retainDecimalSeparator;
		/// <summary>
		/// Key from the latest KeyDown. The next text translation reads it once and then resets it
		/// to None.
		/// </summary>
		private VirtualKey _lastInputKey;

		/// <summary>
		/// Identifies the <see cref="Culture"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CultureProperty = DependencyProperty.Register("Culture", typeof(CultureInfo), typeof(C1NumericBox), new PropertyMetadata(CultureInfo.CurrentCulture, new PropertyChangedCallback(OnCulturePropertyChanged)));
		/// <summary>
		/// True only inside ElementText_LostFocus, letting the final parse run after focus has
		/// already left the text box.
		/// </summary>
		private bool _textTranslationNoMatterFocus;

		/// <summary>
		/// OnCultureChanged calls UpdateFormat again once the culture symbols are cached, so custom
		/// formats that append percent or per-mille symbols pick up the right ones.
		/// </summary>
		private void SetCustomDefaultValues()
		{
			C1.Util.Licensing.LicenseHelper.License(typeof(C1NumericBox), this);
			UpdateFormat(Format);
			OnCultureChanged(Culture);
			InputScope = new InputScope();
			InputScope.Names.Add(new Windows.UI.Xaml.Input.InputScopeName() { NameValue = InputScopeNameValue.Number });
		}

		internal C1TextBoxBase _elementText;

		internal const string TextElementName = "Text";

		/// <summary>
		/// Identifies the <see cref="Format"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FormatProperty = DependencyProperty.Register(
				"Format",
				typeof(string),
				typeof(C1NumericBox),
				new PropertyMetadata(
						"F0",
						new PropertyChangedCallback(OnFormatPropertyChanged)));
		/// <summary>
		/// Identifies the <see cref="Maximum"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
				"Maximum",
				typeof(double),
				typeof(C1NumericBox),
				new PropertyMetadata(
						double.PositiveInfinity,
						new PropertyChangedCallback(OnMaximumPropertyChanged)));
		/// <summary>
		/// Identifies the <see cref="Minimum"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
				"Minimum",
				typeof(double),
				typeof(C1NumericBox),
				new PropertyMetadata(
						double.NegativeInfinity,
						new PropertyChangedCallback(OnMinimumPropertyChanged)));
		/// <summary>
		/// Identifies the <see cref="Increment"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
				"Increment",
				typeof(double),
				typeof(C1NumericBox),
				new PropertyMetadata(
						1.0));
		/// <summary>
		/// Identifies the <see cref="Value"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
				"Value",
				typeof(double),
				typeof(C1NumericBox),
				new PropertyMetadata(
						0.0,
						new PropertyChangedCallback(OnValuePropertyChanged)));
		/// <summary>
		/// Identifies the <see cref="ShowButtons"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowButtonsProperty = DependencyProperty.Register(
				"ShowButtons",
				typeof(bool),
				typeof(C1NumericBox),
				new PropertyMetadata(
						true,
						new PropertyChangedCallback(OnShowButtonsPropertyChanged)));
		/// <summary>
		/// Identifies the <see cref="IsReadOnly"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
				"IsReadOnly",
				typeof(bool),
				typeof(C1NumericBox),
				new PropertyMetadata(
						null,
						new PropertyChangedCallback(OnIsReadOnlyPropertyChanged)));
		/// <summary>
		/// Identifies the <see cref="TextAlignment"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register(
				"TextAlignment",
				typeof(TextAlignment),
				typeof(C1NumericBox),
				new PropertyMetadata(TextAlignment.Right));

		/// <summary>
		/// Registered under the name "Text". The Text getter reads the text box directly instead of
		/// this property.
		/// </summary>
		internal static readonly DependencyProperty TextProperty = DependencyProperty.Register(
				TextElementName,
				typeof(String),
				typeof(C1NumericBox),
				null);
		/// <summary>
		/// Identifies the <see cref="SelectionStart"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectionStartProperty =
				DependencyProperty.Register(
				"SelectionStart",
				typeof(int),
				typeof(C1NumericBox),
				new PropertyMetadata(0));
		/// <summary>
		/// Identifies the <see cref="SelectionLength"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectionLengthProperty =
				DependencyProperty.Register(
				"SelectionLength",
				typeof(int),
				typeof(C1NumericBox),
				new PropertyMetadata(0));

		/// <summary>
		/// Identifies the <see cref="AllowNull"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AllowNullProperty =
				DependencyProperty.Register(
				"AllowNull",
				typeof(bool),
				typeof(C1NumericBox),
				new PropertyMetadata(false));

		/// <summary>
		/// Identifies the <see cref="Delay"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DelayProperty =
				DependencyProperty.Register(
				"Delay",
				typeof(int),
				typeof(C1NumericBox),
				new PropertyMetadata(300));
		/// <summary>
		/// Identifies the <see cref="Interval"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IntervalProperty =
				DependencyProperty.Register(
				"Interval",
				typeof(int),
				typeof(C1NumericBox),
				new PropertyMetadata(
						50,
						new PropertyChangedCallback(OnIntervalPropertyChanged)));
		/// <summary>
		/// Identifies the <see cref="InputScope"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty InputScopeProperty = DependencyProperty.Register(
				"InputScope",
				typeof(InputScope),
				typeof(C1NumericBox),
				null);
		/// <summary>
		/// Identifies the <see cref="Watermark"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(
				"Watermark",
				typeof(object),
				typeof(C1NumericBox),
				null);
		/// <summary>
		/// Identifies the <see cref="HandleUpDownKeys"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HandleUpDownKeysProperty =
				DependencyProperty.Register(
				"HandleUpDownKeys",
				typeof(bool),
				typeof(C1NumericBox),
				new PropertyMetadata(true));

		/// <summary>
		/// Identifies the <see cref="RangeValidationMode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RangeValidationModeProperty =
				DependencyProperty.Register(
				"RangeValidationMode",
				typeof(RangeValidationMode),
				typeof(C1NumericBox),
				new PropertyMetadata(RangeValidationMode.OnLostFocus));

		private void OnIntervalChanged(int oldValue)
		{
		}

		/// <summary>
		/// When UpdateFormat reports failure, Format is restored before throwing. The restore
		/// re-enters this handler with the previous format.
		/// </summary>
		private void OnFormatChanged(string oldValue)
		{
			if (!UpdateFormat(Format))
			{
				var newFormat = Format;
				Format = oldValue;
				throw new ArgumentException(string.Format("Invalid format {0}", newFormat));
			}
		}

		/// <summary>
		/// While true, OnValueChanged skips NaN defaulting and clamping. SetValue raises it only
		/// around the assignment that bypasses range checks.
		/// </summary>
		private bool AllowOutOfRangeValues { get; set; }

		/// <summary>
		/// Value in range closest to zero. Minimum 5 gives 5, Maximum −3 gives −3, and the range
		/// [−10, 10] gives 0.
		/// </summary>
		private double DefaultValue
		{
			get { return Minimum > 0.0 ? Minimum : Maximum < 0.0 ? Maximum : 0.0; }
		}

		/// <summary>
		/// With checkRange set, an out-of-range value is assigned normally so that OnValueChanged
		/// corrects it. Otherwise the value is stored as is, even when outside the range, until a
		/// later range-checked SetValue such as the one made on lost focus.
		/// </summary>
		internal void SetValue(double value, bool checkRange)
		{
			if (checkRange && !IsInRange(value))
			{
				// In order to continue we need to recheck whether the value was valid or it was changed in OnValueChanged
				var oldValue = Value;
				Value = value;
				// If the correction lands on the old value, the property system raises no change,
				// so the text is re-rendered here directly. Example: Maximum 10, Value 10, the
				// user types 15; the value is clamped to 10 and "15" is replaced by "10".
				if (Value == oldValue)
					OnValueChanged(oldValue);
				return;
			}

			AllowOutOfRangeValues = true;
			Value = value;
			AllowOutOfRangeValues = false;
		}

		/// <summary>
		/// In Always mode an out-of-range value reverts to oldValue, and in other modes it is
		/// clamped. Example: with range [0, 10], old value 4 and new value 12, Always gives 4 and
		/// the other modes give 10.
		/// </summary>
		private void OnValueChanged(double oldValue)
		{
			var value = Value;
			// Ensure that values inside range for all cases
			if (!AllowOutOfRangeValues)
			{
				if (double.IsNaN(value))
				{
					if (!AllowNull)
						value = DefaultValue;
				}
				else
				{
					if (RangeValidationMode == RangeValidationMode.Always && !IsInRange(value))
						value = oldValue;
					if (value < Minimum)
						value = Minimum;
					if (value > Maximum)
						value = Maximum;
				}
			}

			// A corrected value is written back, which re-enters this method, and returning here
			// stops the rejected value from being rendered or reported. Both sides are checked for
			// NaN because NaN != NaN would otherwise keep writing NaN forever.
			if ((!double.IsNaN(value) || !double.IsNaN(Value)) && value != Value)
			{
				SetValue(ValueProperty, value);
				return;
			}

			UpdateTextFromValue();

			OnValueChanged(new PropertyChangedEventArgs<double>() { OldValue = oldValue, NewValue = Value });
		}

		/// <summary>
		/// A Maximum below Minimum is snapped to Minimum, and the assignment re-enters this
		/// handler. Outside OnLostFocus mode, a Value that is out of range is moved to Maximum at
		/// once.
		/// </summary>
		private void OnMaximumChanged(double oldValue)
		{
			if (Maximum < Minimum)
			{
				Maximum = Minimum;
				return;
			}

			if (RangeValidationMode != Xaml.RangeValidationMode.OnLostFocus && !IsInRange(Value))
				Value = Maximum;
		}

		/// <summary>
		/// Mirror of OnMaximumChanged: the bound is snapped to Maximum, and an out-of-range Value
		/// moves to Minimum.
		/// </summary>
		private void OnMinimumChanged(double oldValue)
		{
			if (Minimum > Maximum)
			{
				Minimum = Maximum;
				return;
			}

			if (RangeValidationMode != Xaml.RangeValidationMode.OnLostFocus && !IsInRange(Value))
				Value = Minimum;
		}

		/// <summary>
		/// NaN counts as in range only when AllowNull is set. Otherwise both comparisons are false
		/// for NaN, so it is out of range.
		/// </summary>
		private bool IsInRange(double value)
		{
			return (AllowNull && double.IsNaN(value)) || (value >= Minimum && value <= Maximum);
		}

		/// <summary>
		/// A null culture is rejected by restoring the previous one. The format is recomputed
		/// because decimal digit counts and appended symbols depend on the culture.
		/// </summary>
		private void OnCultureChanged(CultureInfo oldValue)
		{
			if (Culture == null)
			{
				Culture = oldValue;
				return;
			}

			var nfi = Culture.NumberFormat;
			_numberGroupSeparator = nfi.NumberGroupSeparator;
			_numberDecimalSeparator = nfi.NumberDecimalSeparator;
			_percentSymbol = nfi.PercentSymbol;
			_perMilleSymbol = nfi.PerMilleSymbol;
			_currencySymbol = nfi.CurrencySymbol;

			if (Format != null)
				UpdateFormat(Format);
		}

		private void OnAfterApplyTemplate()
		{
			HandleIsReadOnlyProperty();
		}

		/// <summary>
		/// Gets or sets culture info for this <see cref="C1NumericBox"/>.
		/// </summary>
		public CultureInfo Culture
		{
			get { return (CultureInfo)GetValue(CultureProperty); }
			set { SetValue(CultureProperty, value); }
		}

		private static void OnCulturePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var nb = d as C1NumericBox;
			var oldCulture = (CultureInfo)e.OldValue;
			nb.OnCultureChanged(oldCulture);
		}

		/// <summary>
		/// Reads the templated text box directly, so it needs the template to have been applied.
		/// </summary>
		private string GetTextValue() { return _elementText.Text; }

		/// <summary>
		/// Occurs when property Value changed.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<double>> ValueChanged;

		/// <summary>
		/// Raises the ValueChanged event.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected virtual void OnValueChanged(PropertyChangedEventArgs<double> e)
		{
			if (ValueChanged != null)
				ValueChanged(this, e);
		}

		/// <summary>
		/// Returns true, meaning handled, for the four step keys when HandleUpDownKeys is set, even
		/// when Increment is 0 and nothing changes. Page keys step ten times Increment. A NaN Value
		/// jumps to DefaultValue instead of stepping.
		/// </summary>
		private bool ProcessInputKey(VirtualKey key)
		{
			switch (key)
			{
				case VirtualKey.Up:
				case VirtualKey.Down:
				case VirtualKey.PageUp:
				case VirtualKey.PageDown:
					if (!HandleUpDownKeys)
						return false;
					break;
				default:
					return false;
			}

			if (Increment != 0.0)
			{
				double delta = 0.0;

				switch (key)
				{
					case VirtualKey.Up:
						delta = Increment;
						break;
					case VirtualKey.PageUp:
						delta = Increment * 10.0;
						break;
					case VirtualKey.Down:
						delta = -Increment;
						break;
					case VirtualKey.PageDown:
						delta = -Increment * 10.0;
						break;
				}

				if (delta != 0.0)
				{
					// The step is in displayed units. With "P0", Increment 1 adds 0.01 to Value,
					// which shows as one percent more.
					delta /= _valueScale;

					if (double.IsNaN(Value))
						SetValue(DefaultValue, true);
					else
						SetValue(Value + delta, true);
					SelectDefaultText();
				}
			}

			return true;
		}

		private int GetCursorPositionWithoutSymbols(string text, int position)
		{
			int counter = 0;
			for (var i = 0; i < position; i++)
			{
				var ch = text[i];
				if (char.IsDigit(ch) || ch == '-' || ch == _numberDecimalSeparator[0])
					counter++;
			}
			return counter;
		}

		private int GetDecimalSeparatorPosition(out bool afterDecimalSeparator)
		{
			var text = _elementText.Text;
			afterDecimalSeparator = text.IndexOf(_numberDecimalSeparator) + 1 == SelectionStart;
			return GetCursorPositionWithoutSymbols(text, text.IndexOf(_numberDecimalSeparator));
		}

		private void SetCursorPosition(int position, bool beforeThousandSeparator)
		{
			int counter = 0;
			var text = _elementText.Text;
			if (!string.IsNullOrEmpty(text))
				text = text.TrimEnd(_percentSymbol[0]);
			_elementText.SelectionLength = 0;
			int i;
			for (i = 0; i < text.Length; i++)
			{
				var ch = text[i];
				if (char.IsDigit(ch) || ch == '-' || ch == _numberDecimalSeparator[0])
				{
					counter++;
					if (counter > position)
					{
						_elementText.SelectionStart = i;
						return;
					}
				}
				if (counter == position && beforeThousandSeparator && ch == _numberGroupSeparator[0])
				{	// Cut group separator ',' when cursor position leave input is typing separator.
					_elementText.SelectionStart = i;
					return;
				}
			}
			_elementText.SelectionStart = text.Length; // normal move cursor to rightmost when typing additional numbers in C1Numericbox.
		}

		/// <summary>
		/// Writes are wrapped in suspend and resume so that the control's own text change is not
		/// parsed as input. Read-only or unfocused boxes use Format, and a focused editable box
		/// uses the edit-time _format.
		/// </summary>
		private void UpdateTextFromValue()
		{
			SuspendTextUpdate();

			try
			{
				if (_elementText != null)
				{
					var isFocused = (PlatformIndependent.C1GetLogicalFocusedElement(this) == _elementText) && !IsReadOnly;
					var retainDecimalSeparator = _retainDecimalSeparator && isFocused;
					var format = isFocused ? _format : Format;
					string value;
					// NaN renders as empty text. X and D formats accept only integers, so the
					// value is truncated to long first.
					if (double.IsNaN(Value))
						value = "";
					else
						value = (_isHex || _isDecimal)
												?
																				((long)Value).ToString(format, Culture.NumberFormat)
												:
																				Value.ToString(format, Culture.NumberFormat);
					if (isFocused)
					{
						if (IsExponential(value))
							value = ProcessExponential();
						// Drops a lone leading zero before the separator while editing, so "0.50"
						// shows as ".50".
						if (!retainDecimalSeparator && value.Length > 1 && char.IsDigit(value[0]) && char.GetNumericValue(value[0]) == 0 && value[1] == _numberDecimalSeparator[0])
							value = value.Substring(1);
						if (retainDecimalSeparator)
						{
							if (_elementText.Text.Contains(_numberDecimalSeparator) || _elementText.Text.Contains(".")) /* only when number have decimal part (safety issue) */
							{
								if (!value.Contains(_numberDecimalSeparator)) /* only when Decimal lost the decimal part. */
									value += _numberDecimalSeparator;
							}
						}
						// Keeps the user's own text when it differs from the new one only by
						// leading zeros or group separators. Typing "007" keeps "007" instead of
						// showing "7".
						if (!Format.StartsWith("X") && !Format.StartsWith("D") && IsLeadingZero(value))
							value = _elementText.Text;

						// The text is recorded as the last accepted text only while focused.
						// Unfocused renders in the display format are never used as a diff base.
						_lastCorrectSymbols = CompositeTextUtils.ConvertToSymbolList(value);
					}
					_elementText.Text = value;

					UpdateSelection();
				}
			}
			finally
			{
				ResumeTextUpdate();
			}
		}

		/// <summary>
		/// True when stripping leading zeros and group separators from the current text, one
		/// character at a time, reaches newText. For example, "007" becomes "07" and then "7",
		/// which matches "7". Texts that start with the separator always give false.
		/// </summary>
		private bool IsLeadingZero(string newText)
		{
			if (newText.StartsWith(_numberDecimalSeparator))// sample: when newText as '.56', maybe user changed existing value.
				return false;

			var elementText = RemoveSymbols(_elementText.Text);
			newText = RemoveSymbols(newText);

			if (!elementText.StartsWith(_numberGroupSeparator) || elementText.IndexOf("0") == 1)
			{ // number group separator will be remove properly if existing value is in hundreds, i.e. 100,xxx,xxx...
				while (elementText.StartsWith("0") || elementText.StartsWith(_numberGroupSeparator))
				{
					elementText = elementText.Substring(1);
					if (elementText.Equals(newText))
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Repeatedly strips a leading currency symbol, minus sign or "(" and then one trailing
		/// ")". With "$" as the currency symbol, "($1,000)" becomes "1,000".
		/// </summary>
		private string RemoveSymbols(string text)
		{
			while (text.Length > 0 && (text.StartsWith(_currencySymbol, StringComparison.Ordinal) || text.StartsWith("-") || text.StartsWith("(")))
				text = text.Substring(1);
			if (text.EndsWith(")"))
				text = text.Substring(0, text.Length - 1);
			return text;
		}

		private string ProcessExponential()
		{
			// Renders without an exponent by using 99 fixed decimals and trimming trailing zeros,
			// so 1.5E−05 becomes "0.000015" and 1E+20 loses its now-dangling separator. Zero
			// returns "0".
			var format = Value.ToString("F99", Culture.NumberFormat).TrimEnd('0');
			if (Value != 0)
			{
				if (format[format.Length - 1].ToString() == _numberDecimalSeparator)
					return format.Replace(_numberDecimalSeparator, string.Empty);
				return format;
			}

			return "0";
		}

		/// <summary>
		/// The Format check keeps hexadecimal digits such as "E" from being treated as an exponent.
		/// </summary>
		private bool IsExponential(string text) { return text.ToUpperInvariant().Contains("E") && (Format.ToUpperInvariant().Contains("E") || Format.ToUpperInvariant().Contains("G")); }
		private bool NeedLeadingZeroOffset { get; set; }

		/// <summary>
		/// On lost focus, this remembers the caret and whether the edit text began with '0'.
		/// SetSelectionForExponential moves the caret back by one in that case on the next focus.
		/// </summary>
		private void SaveSelectionForExponential()
		{
			var value = _isHex || _isDecimal ? ((long)Value).ToString(Format, Culture.NumberFormat) : Value.ToString(Format, Culture.NumberFormat);
			if (IsExponential(value))
			{
				if (_elementText.Text != string.Empty)
					NeedLeadingZeroOffset = _elementText.Text[0] == '0';
				PreviousSelection = _elementText.SelectionStart;
			}
		}

		private void SetSelectionForExponential()
		{
			var value = _isHex || _isDecimal ? ((long)Value).ToString(Format, Culture.NumberFormat) : Value.ToString(Format, Culture.NumberFormat);
			if (IsExponential(value))
			{
				var position = NeedLeadingZeroOffset ? PreviousSelection - 1 : PreviousSelection;
				SelectionStart = position;
			}
		}

		private int PreviousSelection { get; set; }

		/// <summary>
		/// Writes text as given, without formatting, and makes it the new last accepted text.
		/// </summary>
		private void UpdateText(string newText)
		{
			if (_elementText == null)
				return;
			SuspendTextUpdate();

			try
			{
				_elementText.Text = newText;
				_lastCorrectSymbols = CompositeTextUtils.ConvertToSymbolList(newText);
			}
			finally
			{
				ResumeTextUpdate();
			}
		}

		/// <summary>
		/// Handles three shapes of format. An empty format renders with the default ToString. A
		/// standard specifier takes its digits from the culture or from the explicit precision. A
		/// custom pattern is reduced to a simpler edit-time pattern that keeps its grouping,
		/// fraction length, exponent and percent or per-mille scaling.
		/// </summary>
		private bool UpdateFormat(string format)
		{
			_format = "0";
			_isHex = false;
			_isDecimal = false;

			var percentCount = 0;
			var perMilleCount = 0;
			var scaleCount = 0;
			const string decimalPattern = @"^(F|N|C|P|D|E|G|R|X)\d{0,2}$";

			if (format.Length == 0)
			{
				_decimals = -1;
				_format = string.Empty;
			}
			else if (System.Text.RegularExpressions.Regex.IsMatch(format, decimalPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
			{
				var specifier = char.ToUpper(format[0]);
				switch (specifier)
				{
					case 'C':
						_decimals = Culture.NumberFormat.CurrencyDecimalDigits;
						break;
					case 'P':
						_decimals = Culture.NumberFormat.PercentDecimalDigits;
						percentCount = 1;
						break;
					case 'E':
						_decimals = 6;
						break;
					case 'G':
					case 'R':
						_decimals = -1;
						format = string.Empty;
						break;
					case 'N':
					default:
						_decimals = Culture.NumberFormat.NumberDecimalDigits;
						break;
				}

				if (format.Length > 1 && char.IsDigit(format[1]))
				{
					try
					{
						_decimals = int.Parse(format.Substring(1));
					}
					catch
					{
						//ignored
					}
				}

				if (specifier == 'E')
					format = (_decimals > 0 ? "#." + new string('0', _decimals) : "0") + format[0] + "0";

				//For 'X' or 'D' format specifier
				_isHex = (specifier == 'X');
				_isDecimal = (specifier == 'D');

				_format = format;
			}
			else
			{
				_decimals = 0;

				var thousands = false;
				string indicator = null;
				bool esc = false, inDecimals = false, inExponent = false, havePlaceholder = false;
				var commaCount = 0;

				var skip = 1;
				for (var i = 0; i < format.Length; i += skip)
				{
					skip = 1;
					if (esc)
					{
						esc = false;
						continue;
					}

					var ch = format[i];
					switch (ch)
					{
						// Only the first section of the format is read; the sections for negative
						// and zero values are ignored.
						case ';':
							i = format.Length;
							continue;
						// Sets a flag so that the next character is skipped as an escaped literal.
						case '\\':
							esc = true;
							continue;
						case '#':
						case '0':
							if (inExponent)
								continue;
							if (inDecimals)
								_decimals++;
							else if (havePlaceholder)
							{
								// A comma between digit placeholders turns on thousands grouping.
								// Commas directly before the decimal point scale by 1000 each
								// instead; that count is taken at '.', at the exponent or at the end.
								if (commaCount > 0)
								{
									thousands = true;
									commaCount = 0;
								}
							}
							else
								havePlaceholder = true;
							continue;
						case '.':
							if (inDecimals || inExponent)
								continue;
							scaleCount = commaCount;

							inDecimals = true;
							continue;
						case ',':
							commaCount++;
							continue;
						case '%':
							percentCount++;
							continue;
						case '‰':
							perMilleCount++;
							continue;
						// An 'e' that does not start a valid exponent falls through as literal
						// text.
						case 'E':
						case 'e':
							if (inExponent)
								continue;
							{
								var m = ExpFormatRegex.Match(format.Substring(i));
								if (!m.Success)
									break;
								if (!inDecimals)
									scaleCount = commaCount;
								indicator = m.Value;
								skip = indicator.Length;
								inExponent = true;
							}
							break;
					}
				}


				// Commas right before the end scale the value as well. For "0,," scaleCount is 2,
				// the edit format is "0,,", and the scale is 10^−6, so Value 5,000,000 shows as 5.
				if (!inDecimals && !inExponent)
					scaleCount = commaCount;
				var digitFormat = _decimals == 0;
				// Thousands grouping is dropped whenever the pattern has an exponent.
				thousands = thousands && indicator == null;
				// For "#,##0.00 %", thousands is set and _decimals is 2, so the result is "#,#.00"
				// followed by the culture percent symbol, with a scale of 100.
				var output = new System.Text.StringBuilder(digitFormat && !thousands ? "0" : "#");
				if (thousands)
					output.Append(digitFormat ? ",0" : ",#");
				if (scaleCount > 0)
					output.Append(',', scaleCount);
				if (!digitFormat)
				{
					output.Append('.');
					output.Append('0', _decimals);
				}
				if (indicator != null)
					output.Append(indicator);

				if (percentCount > 0)
					output.Insert(output.Length, _percentSymbol, percentCount);
				if (perMilleCount > 0)
					output.Insert(output.Length, _perMilleSymbol, perMilleCount);

				_format = output.ToString();
			}

			var adjust = percentCount * 2 + (perMilleCount - scaleCount) * 3;
			_valueScale = (adjust == 0) ? 1.0 : Math.Pow(10, adjust);

			// Re-renders the current Value with the new format state.
			UpdateTextFromValue();

			return true;
		}

		/// <summary>
		/// Selects the whole text, so the next keystroke replaces it.
		/// </summary>
		internal void SelectDefaultText()
		{
			SelectionStart = 0;
			SelectionLength = _elementText.Text.Length;
			UpdateSelection();
		}

		/// <summary>
		/// Selects a range of text within the control.
		/// </summary>
		/// <param name="start">The zero-based character index of the first character in the selection.</param>
		/// <param name="length">The number of characters to include in the selection. Pass 0 to set an insertion point without selection.</param>
		public void Select(int start, int length)
		{
			SelectionStart = start;
			SelectionLength = length;
			UpdateSelection();
		}

		/// <summary>
		/// Pushes the selection to the text box only when it differs, and skips negative starts.
		/// </summary>
		private void UpdateSelection()
		{
			if (_elementText != null)
			{
				if (_elementText.SelectionStart != SelectionStart || _elementText.SelectionLength != SelectionLength)
					if (SelectionStart >= 0)
						_elementText.Select(SelectionStart, SelectionLength);
			}
		}

		private void C1NumericBox_PointerEntered(object sender, PointerRoutedEventArgs e)
		{
			IsMouseOver = true;
		}

		private void C1NumericBox_PointerExited(object sender, PointerRoutedEventArgs e)
		{
			IsMouseOver = false;
		}

		/// <summary>
		/// Focuses the control when the text box is not focused yet. The control's GotFocus then
		/// forwards focus to the text box.
		/// </summary>
		private void _elementText_PointerPressed(object sender, PointerRoutedEventArgs e)
		{
			if (!_elementText.IsFocused)
				this.Focus();
		}

		private void C1NumericBox_GotFocus(object sender, RoutedEventArgs e)
		{
			_isTabStopInternal = IsTabStop;
			IsFocused = true;
			// Forwards focus only when the control itself received it, not when focus arrived
			// through a child.
			if (e.OriginalSource == this && _elementText != null && !IsReadOnly)
				_elementText.Focus();
		}

		private void C1NumericBox_LostFocus(object sender, RoutedEventArgs e)
		{
			IsFocused = false;
		}

		private void ElementText_KeyDown(object sender, KeyRoutedEventArgs e)
		{
			// Read-only mode swallows every key, so neither stepping nor typing happens.
			if (IsReadOnly)
			{
				e.Handled = true;
				return;
			}

			// Clears IsTabStop so that Shift+Tab from the text box does not land on the control
			// itself, whose GotFocus would send focus straight back. ElementText_LostFocus
			// restores it.
			if (KeyboardUtil.Shift && e.Key == VirtualKey.Tab)
			{
				_isTabStopInternal = IsTabStop;
				IsTabStop = false;
			}

			_lastInputKey = e.Key;
			e.Handled = ProcessInputKey(e.Key);
		}

		private void ElementText_TextTranslation(object sender, EventArgs e)
		{
			// The key is consumed once, so a later translation that is not caused by a key sees
			// None.
			var lastKey = _lastInputKey;
			_lastInputKey = VirtualKey.None;

			if (IsTextUpdateSuspended)
				return;

			// Edits are handled only while the text box has logical focus, except during the final
			// parse on lost focus.
			if (!_textTranslationNoMatterFocus && PlatformIndependent.C1GetLogicalFocusedElement(this) != _elementText)
				return;

			// Try to take value from text box

			double val;

			var newText = _elementText.Text;

			// Text such as "-0" or "-0.00" is a negative number still being typed. It is left as
			// it is until a nonzero digit arrives.
			if (System.Text.RegularExpressions.Regex.IsMatch(newText, @"^-0*(\.|\" + _numberDecimalSeparator + ")?0*$"))
			{
				// Negative zero case.
				// The number -0.000 handling should be skipped till next digit would typed.
				_lastCorrectSymbols = CompositeTextUtils.ConvertToSymbolList(newText);
				return;
			}

			// A second separator typed into a negative zero is collapsed to one, and the caret
			// goes right after it.
			if (System.Text.RegularExpressions.Regex.IsMatch(newText, @"^-0*(\" + _numberDecimalSeparator + @"\" + _numberDecimalSeparator + @")?0*$"))
			{
				// Prevent adding by hand double decimal separator when negative zero.
				// If one separator exists, inserting the other strips duplicated one.
				_elementText.Text = newText.Replace(_numberDecimalSeparator + _numberDecimalSeparator, _numberDecimalSeparator);
				var newPos = _elementText.Text.IndexOf(_numberDecimalSeparator) + 1;
				Select(newPos, 0);
				return;
			}

			var lastCorrectText = CompositeTextUtils.ConvertSymbolListToString(_lastCorrectSymbols);
			var exponential = _format == "" || IsExponential(_format);
			var latestSymbols = CompositeTextUtils.ConvertToSymbolList(newText);
			// Compares the last accepted symbols with the new ones to get the offset and the added
			// and removed lengths of the edit.
			var change = CompositeTextUtils.GetTextChange(_lastCorrectSymbols, latestSymbols, _elementText.SelectionStart);

			_retainDecimalSeparator = exponential;
			var checkRange = RangeValidationMode != Xaml.RangeValidationMode.OnLostFocus;

			try
			{
				string[] newSelectionPoints = null;

				// When Delete or Backspace removes the separator under a non-exponential format,
				// the text is restored and the caret jumps over the separator instead: to before
				// it for Backspace and to after it for Delete.
				if (!exponential && change.AddedLength == 0 && change.RemovedLength == 1 && _lastCorrectSymbols[change.Offset] == _numberDecimalSeparator)
				{
					// Deleting the decimal separator restores the text and puts the caret beside the separator.
					if (lastKey == VirtualKey.Delete || lastKey == VirtualKey.Back)
					{
						UpdateTextFromValue();
						Select(Text.IndexOf(_numberDecimalSeparator) + (lastKey == VirtualKey.Back ? 0 : 1), 0);
						return;
					}
				}

				// The whole text is just the separator, as after selecting everything and typing
				// it. Value becomes 0, and the caret goes after the separator, before an exponent,
				// or at the end.
				if (IsDecimalSeparatorTyped(newText, lastKey))
				{
					if (Value == 0)
						UpdateTextFromValue();
					else
						SetValue(0, checkRange);

					var newPos = _elementText.Text.IndexOf(_numberDecimalSeparator);
					if (newPos >= 0)
						newPos++;
					else
					{
						newPos = _elementText.Text.IndexOfAny(new[] { 'E', 'e' });
						if (newPos < 0)
							newPos = _elementText.Text.Length;
					}
					Select(newPos, 0);

					return;
				}

				// A single typed separator, or an 'e' outside hexadecimal formats, moves the caret
				// to the matching character in the reformatted text. Non-exponential formats stop
				// here, so typing "." inside "12.5" just moves the caret after the existing
				// separator.
				if (change.AddedLength == 1)
				{
					var addedSymbol = latestSymbols[change.Offset];
					if (IsDecimalSeparatorTyped(addedSymbol, lastKey))
						newSelectionPoints = new[] { _numberDecimalSeparator };
					else if (!_isHex) // added to support hex format
					{
						if (addedSymbol.ToLower() == "e" || lastKey == VirtualKey.E)
							newSelectionPoints = new[] { "E", "e" };
					}

					if (newSelectionPoints != null)
					{
						if (exponential && newSelectionPoints[0] == _numberDecimalSeparator && !_lastCorrectSymbols.Contains(newSelectionPoints[0]) && (addedSymbol == "."))
							newText = newText.Replace(".", _numberDecimalSeparator); // Temporarily handle to type decimal separator for property which is exponential format.

						UpdateTextFromValue();

						foreach (var selectionPoint in newSelectionPoints)
						{
							var pos = _lastCorrectSymbols.IndexOf(selectionPoint);
							if (pos >= 0)
							{
								Select(pos + 1, 0);
								break;
							}
						}
						if (exponential)
						{
							if (newText == _numberDecimalSeparator) // when typed Decimal, added as new string on Text change event.
								newText = lastCorrectText + _numberDecimalSeparator;
						}
						else
							return;
					}
				}

				// Exponential formats are parsed here only while the text has no exponent
				// character. Otherwise control falls through and the last accepted text is
				// restored.
				if (!exponential || newText.IndexOfAny(new[] { 'e', 'E' }) < 0)
				{
					if (TryParseValue(newText, out val))
					{
						if (double.IsNaN(val))
						{
							if (!AllowNull)
								val = DefaultValue;
						}

						if (!val.Equals(Value))
						{
							var originalText = newText;
							var prevPosition = _elementText.SelectionStart;

							SetValue(val, checkRange);

							// A checked value that is out of range has already been corrected and
							// re-rendered by SetValue, so the caret is left alone.
							if (checkRange && !IsInRange(val))
								return;

							int newPosition;
							if (exponential && newSelectionPoints != null && newSelectionPoints[0] == _numberDecimalSeparator)
								// we typed decimal separator, after we moved to TextUpdate leading zero will be skipped and cursor should be placed after decimal separator
								newPosition = _elementText.Text.IndexOf(_numberDecimalSeparator) + 1;
							else
								// otherwise we mush keep our cursor in same place and take leading zero offset into account
								newPosition = GetTranslatedCursorPosition(originalText, _elementText.Text, prevPosition);
							Select(newPosition, 0);
							return;
						}

						// If the parsed value is unchanged, exponential formats keep the user's
						// text with leading zeros collapsed. Other formats re-render and put the
						// caret back, except after a typed group separator.
						if (exponential)
						{
							UpdateText(NormalizeEmptyFormatText(newText));
							return;
						}
						var caretPosition = _elementText.SelectionStart;
						UpdateTextFromValue();
						if (change.AddedLength == 1 && change.Offset < latestSymbols.Count && latestSymbols[change.Offset] == _numberGroupSeparator)
						{
							return; // Don't bother restoring our original cursor position. We'll probably insert grouping numbers in 3 chars or more later.
						}

						Select(caretPosition, 0);
						return;
					}
				}

				// Parse failure: the last good text comes back, either verbatim or re-rendered
				// from Value.
				if (exponential)
				{
					UpdateText(lastCorrectText);
					UpdateSelection();
				}
				else // Restore old values when we parsed a number with non exponential format
					UpdateTextFromValue();
			}
			finally
			{
				_retainDecimalSeparator = false;
			}
		}

		internal void ElementIncrease_Click(object sender, RoutedEventArgs e)
		{
			// Focusing first makes the re-render use the edit-time format. The step is divided by
			// _valueScale, as in ProcessInputKey.
			this.Focus();
			if (double.IsNaN(Value))
				SetValue(DefaultValue, true);
			else
				SetValue(Value + (Increment / _valueScale), true);
			SelectDefaultText();
		}

		internal void ElementDecrease_Click(object sender, RoutedEventArgs e)
		{
			this.Focus();
			if (double.IsNaN(Value))
				SetValue(DefaultValue, true);
			else
				SetValue(Value - (Increment / _valueScale), true);
			SelectDefaultText();
		}

		/// <summary>
		/// Mirrors the text box selection into the control's properties, so UpdateSelection sees
		/// nothing to push.
		/// </summary>
		private void ElementText_SelectionChanged(object sender, RoutedEventArgs e)
		{
			SelectionStart = _elementText.SelectionStart;
			SelectionLength = _elementText.SelectionLength;
		}

		/// <summary>
		/// Restores the caret saved at lost focus and re-renders in the edit-time format. The whole
		/// text is selected if SelectOnFocus is Always, or if it is OnDefaultSelection and there is
		/// no prior selection.
		/// </summary>
		private void ElementText_GotFocus(object sender, RoutedEventArgs e)
		{
			SetSelectionForExponential();
			UpdateTextFromValue();

			if (SelectOnFocus == SelectOnFocusCondition.Always ||
					(SelectOnFocus == SelectOnFocusCondition.OnDefaultSelection && SelectionStart == 0 && SelectionLength == 0))
				SelectDefaultText();
		}

		private void ElementText_LostFocus(object sender, RoutedEventArgs e)
		{
			_textTranslationNoMatterFocus = true;
			try
			{
				// The counter is reset so that deferred resumes still pending cannot block the
				// final parse.
				_textUpdateCounter = 0;
				ElementText_TextTranslation(_elementText, EventArgs.Empty);
			}
			finally { _textTranslationNoMatterFocus = false; }
			SaveSelectionForExponential();
			// Applies the range check that OnLostFocus mode postpones, then renders in the display
			// format.
			SetValue(Value, true);
			UpdateTextFromValue();

			IsTabStop = _isTabStopInternal;
		}

		private void OnIsReadOnlyChanged(bool oldValue)
		{
			HandleIsReadOnlyProperty();
		}

		/// <summary>
		/// Each part is checked for null, because this also runs from the property callback before
		/// a template is applied.
		/// </summary>
		private void HandleIsReadOnlyProperty()
		{
			if (_elementDecrease != null)
				_elementDecrease.IsEnabled = !IsReadOnly;
			if (_elementIncrease != null)
				_elementIncrease.IsEnabled = !IsReadOnly;
			if (_elementText != null)
				_elementText.IsReadOnly = IsReadOnly;
		}

		private void SuspendTextUpdate()
		{
			_textUpdateCounter++;
		}

		private void ResumeTextUpdate()
		{
			// The decrement waits for a later dispatcher turn, so text-change notifications raised
			// by the write still find the counter above zero.
			PlatformIndependent.C1BeginInvoke(this, ResumeTextUpdateImpl);
		}

		private void ResumeTextUpdateImpl()
		{
			if (_textUpdateCounter > 0)
				_textUpdateCounter--;
			// Once no write is pending, any text that no longer matches the last accepted symbols
			// was edited during suspension and is translated now.
			if (_textUpdateCounter == 0 && _elementText != null && CompositeTextUtils.ConvertSymbolListToString(_lastCorrectSymbols) != _elementText.Text)
				ElementText_TextTranslation(_elementText, EventArgs.Empty);
		}

		private bool IsTextUpdateSuspended { get { return _textUpdateCounter > 0; } }

		/// <summary>
		/// Empty text parses to NaN, and a lone separator parses to 0. X and D formats parse as
		/// long integers, and all other formats parse as double with extra fraction digits
		/// truncated. Every successful result is divided by _valueScale.
		/// </summary>
		private bool TryParseValue(string value, out double result)
		{
			result = 0;

			value = PrepareForParsing(value);

			bool fSuccess;
			if (string.IsNullOrEmpty(value))
			{
				fSuccess = true;
				result = double.NaN;
			}
			else if (_isHex)
			{
				long valueHex;
				fSuccess = long.TryParse(value, System.Globalization.NumberStyles.AllowHexSpecifier | System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite, Culture.NumberFormat, out valueHex);
				if (fSuccess)
					result = valueHex;
			}
			else if (_isDecimal)
			{
				long valueDec;
				fSuccess = long.TryParse(value, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign, Culture.NumberFormat, out valueDec);
				if (fSuccess)
					result = valueDec;
			}
			else if (value == _numberDecimalSeparator)
			{
				fSuccess = true;
				result = 0;
			}
			else
			{
				fSuccess = double.TryParse(value, System.Globalization.NumberStyles.Any, Culture.NumberFormat, out result);

				if (fSuccess)
				{
					// Cut decimal numbers
					var formattedValue = CutDecimals(value);
					if (value == "")
					{
						result = 0;
					}
					else
					{
						double newResult;
						// The re-parse drops the digits beyond _decimals. With 2 decimals,
						// "3.14159" becomes 3.14.
						if (double.TryParse(formattedValue, System.Globalization.NumberStyles.Any, Culture.NumberFormat, out newResult))
						{
							result = newResult;
						}
					}
				}
			}

			if (fSuccess)
				result = result / _valueScale;

			return fSuccess;
		}

		/// <summary>
		/// Strips the percent, per-mille, currency and group symbols, maps '.' to the culture
		/// separator and maps other Unicode decimal digits to ASCII. "-.5" becomes "-0.5".
		/// </summary>
		private string PrepareForParsing(string value)
		{
			if (string.IsNullOrEmpty(value) || value == " ")
				return value;

			value = value
					.Replace(_percentSymbol, "")
					.Replace(_perMilleSymbol, "")
					.Replace(_currencySymbol, "")
					.Replace(_numberGroupSeparator, "")
					.Replace(".", _numberDecimalSeparator);

			if (value.Equals(" "))
				value = string.Empty;
			value = ConvertToInvariantNumber(value);

			if (value.StartsWith("-" + _numberDecimalSeparator)) // sample: when value as "-.123", type new value "0".
				value = value.Insert(1, "0");

			return value;
		}

		/// <summary>
		/// Truncates without rounding and keeps anything after the first non-digit, such as an
		/// exponent. The separator is written only with the first kept digit, so "5." becomes "5".
		/// </summary>
		private string CutDecimals(string value)
		{
			if (string.IsNullOrEmpty(value) || _decimals < 0)
				return value;

			value = value.Trim();

			var indexOfDecimalSeparator = value.IndexOf(_numberDecimalSeparator);
			if (indexOfDecimalSeparator < 0)
				return value;

			var res = new System.Text.StringBuilder(value.Length);
			res.Append(value.Substring(0, indexOfDecimalSeparator));
			var decimalCounter = _decimals;
			var curDecimal = 0;
			for (var i = indexOfDecimalSeparator + _numberDecimalSeparator.Length; i < value.Length; i++)
			{
				var ch = value[i];
				if (char.IsDigit(ch))
				{
					curDecimal++;
					if (curDecimal <= decimalCounter)
					{
						if (curDecimal == 1)
							res.Append(_numberDecimalSeparator);
						res.Append(ch);
					}
				}
				else
				{
					res.Append(value.Substring(i));
					break;
				}
			}

			return res.ToString();
		}

		private string ConvertToInvariantNumber(string str)
		{
			if (string.IsNullOrEmpty(str))
				return str;

			var res = new System.Text.StringBuilder(str.Length);

			foreach (var ch in str)
			{
				// char.IsDigit is true for any Unicode decimal digit, and GetNumericValue supplies
				// its value, so Arabic-Indic or full-width digits become '0'–'9'.
				res.Append((char.IsDigit(ch) && ch > '9') ? (char)(48 + (int)char.GetNumericValue(ch)) : ch);
			}

			return res.ToString();
		}

		/// <summary>
		/// Compares substr with the equally long slice of str that starts at idx.
		/// </summary>
		private static bool SubstrEqual(string substr, string str, int idx)
		{
			return String.Compare(substr, 0, str, idx, substr != null ? substr.Length : 0) == 0;
		}

		/// <summary>
		/// Maps the caret from the typed text to the reformatted text by counting significant
		/// digits. Example: in "1234" with the caret after "12", the character after the caret is
		/// the third digit. In "1,234" that digit is at index 3, so the caret stays after "1,2".
		/// The position is left unchanged for hexadecimal formats, position 0, or an exponent that
		/// appears or disappears.
		/// </summary>
		private int GetTranslatedCursorPosition(string originalText, string translatedText, int originalPosition)
		{
			if (string.IsNullOrEmpty(originalText) || string.IsNullOrEmpty(translatedText) || originalPosition == 0 || _isHex)
				return originalPosition;

			var newPosition = originalPosition;

			var expChar = translatedText.ToUpper().IndexOf("E");
			var hasExpBeforeTransl = originalText.ToUpper().IndexOf("E") >= 0;
			var hasExpAfterTransl = expChar >= 0;
			if (hasExpBeforeTransl != hasExpAfterTransl)
				return originalPosition;

			originalText = originalText.Trim();
			translatedText = translatedText.Trim();
			var atEnd = originalPosition == originalText.Length;
			var sIdx = Math.Min(originalPosition + 1, originalText.Length);
			originalText = originalText.Substring(0, sIdx);
			var lastChar = originalText[sIdx - 1];

			if (originalText.ToUpper().IndexOf("E") < 0) // no exp symbol -> so we must check bi the leading zero offset
			{
				// A caret right before a sign lands after the sign when the new text starts with
				// one, and otherwise at 0.
				if (IsSign(lastChar))
				{
					return IsSign(translatedText[0]) ? 1 : 0;
				}

				int originalDigitCount;
				int originalDigitIdx;
				CalculateDigits(originalText, true, -1, out originalDigitCount, out originalDigitIdx);
				if (originalDigitCount > 0)
				{
					int translatedDigitCount;
					int translatedDigitIdx;
					CalculateDigits(translatedText, true, originalDigitCount, out translatedDigitCount, out translatedDigitIdx);
					if (translatedDigitIdx >= 0)
					{
						newPosition = translatedDigitIdx;
						// The caret goes after the matched digit when it was at the end, before a
						// non-digit, or when the new text has fewer digits.
						if (atEnd || !char.IsDigit(lastChar) || translatedDigitCount < originalDigitCount)
							newPosition++;
					}
				}
			}

			return newPosition;
		}

		private static bool IsSign(char ch)
		{
			return ch == '+' || ch == '-';
		}

		/// <summary>
		/// Index of the first separator or nonzero digit. "00.5" gives 2, "007" gives 2, and "000"
		/// gives 3.
		/// </summary>
		private int SkipLeadingZeros(string str)
		{
			if (string.IsNullOrEmpty(str))
				return 0;

			for (var i = 0; i < str.Length; i++)
			{
				if (SubstrEqual(_numberDecimalSeparator, str, i) || SubstrEqual(".", str, i))
					return i;
				var ch = str[i];
				if (char.IsDigit(ch) && char.GetNumericValue(ch) != 0)
					return i;
			}

			return str.Length;
		}

		/// <summary>
		/// digitIdx is the index of the last counted digit, and counting stops once
		/// stopAtDigitCount digits are seen, if that is positive.
		/// </summary>
		private void CalculateDigits(string str, bool skipLeadingZeros, int stopAtDigitCount, out int digitCount, out int digitIdx)
		{
			digitCount = 0;
			digitIdx = -1;

			if (string.IsNullOrEmpty(str))
				return;

			var startPos = 0;
			if (skipLeadingZeros)
				startPos = SkipLeadingZeros(str);

			for (var i = startPos; i < str.Length; i++)
			{
				if (char.IsDigit(str[i]))
				{
					digitCount++;
					digitIdx = i;
					if (stopAtDigitCount > 0 && digitCount == stopAtDigitCount)
						return;
				}
			}
		}

		/// <summary>
		/// Collapses leading zeros to one and keeps a leading minus, then copies the rest from the
		/// first nonzero digit or separator. "000.5" becomes "0.5" and "0000" becomes "0".
		/// </summary>
		private string NormalizeEmptyFormatText(string strVal)
		{
			if (string.IsNullOrEmpty(strVal))
				return strVal;

			strVal = strVal.Trim();

			var res = new System.Text.StringBuilder(strVal.Length);
			var compressedZero = false;
			var isAlreadyEmpty = true;

			for (var i = 0; i < strVal.Length && isAlreadyEmpty; i++)
			{
				var ch = strVal[i];
				if (i == 0 && ch == '-')
				{
					isAlreadyEmpty = true;
					res.Append(ch);
				}
				else if (char.IsDigit(ch))
				{
					isAlreadyEmpty = char.GetNumericValue(ch) == 0;
					if (isAlreadyEmpty && !compressedZero)
					{
						res.Append(ch);
						compressedZero = true;
					}
				}
				else if (ch == _numberDecimalSeparator[0])
					isAlreadyEmpty = false;
				if (!isAlreadyEmpty)
				{
					res.Append(strVal.Substring(i));
				}
			}

			return res.ToString();
		}

		/// <summary>
		/// True only when the given text equals the culture's decimal separator.
		/// </summary>
		private bool IsDecimalSeparatorTyped(string symbol, VirtualKey lastKey)
		{
			return symbol == _numberDecimalSeparator;
		}
	}
}
