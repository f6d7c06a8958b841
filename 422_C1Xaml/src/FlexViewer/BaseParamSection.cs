/*
 * Builds and drives the input block for one report parameter in a parameters view. The block is a
 * vertical panel holding a prompt header, an error line that starts hidden, and an input control
 * that the subclass creates. The subclass moves the value between that control and the Parameter
 * through three members: InternalCopyValueToSection fills the control, InternalCheckValue
 * validates it, and CopyValueToParameter writes it back. CopyValueToSection and CheckValue wrap
 * these calls with a shared updating flag and handle the error line. CreateContainer needs the
 * Parameter and ParametersView to be set first, because it reads the prompt and the view's named
 * styles. Helpers format values with the UI culture, parse text according to the parameter's data
 * type, and coerce numbers so that comparisons match.
 */
using System;
using System.Globalization;
using Windows.Globalization.NumberFormatting;
using Windows.UI.Xaml;
using Style = Windows.UI.Xaml.Style;
using Windows.UI.Xaml.Controls;
using C1.Xaml.Document;

namespace C1.Xaml.FlexViewer
{
    internal abstract partial class BaseParamSection
    {
        /// <summary>
        /// Height given to the multi-line text box of the multi-value section.
        /// </summary>
        protected const int MultiValueHeight = 100;

        /// <summary>
        /// _p supplies the prompt, data type, nullability and value; _pView supplies the named
        /// styles that every created element uses.
        /// </summary>
        protected Parameter _p;
        protected C1FlexViewer _fv;
        protected Views.ParametersView _pView;

        /// <summary>
        /// Set by CreateContainer from CreateInputElement, and null until then; subclasses cast it
        /// back to their own control type.
        /// </summary>
        protected FrameworkElement _inputElement;
        StackPanel _container;
        TextBlock _errTextBlock;
        int _index;

        internal abstract FrameworkElement CreateInputElement();


        /// <summary>
        /// _updating is true only while CopyValueToSection runs; _isErr records whether the error
        /// line is showing.
        /// </summary>
        bool _updating, _isErr;

        /// <summary>
        /// Subclass contract: fill the control from the Parameter, report whether the input stands
        /// for no value, validate it, and write it back; validation returns whether the value may
        /// be copied and sets errMsg to any text to show.
        /// </summary>
        internal abstract void InternalCopyValueToSection();
        internal abstract bool IsNull { get; }
        internal abstract bool InternalCheckValue(ref string errMsg);
        internal abstract void CopyValueToParameter();

        internal StackPanel Container
        {
            get
            {
                return _container;
            }
        }

		internal Parameter Parameter
		{
			get
			{
				return _p;
			}
			set
			{
				_p = value;
			}
		}

        internal C1FlexViewer Viewer
        {
            get
            {
                return _fv;
            }
            set
            {
                _fv = value;
            }
        }

        internal Views.ParametersView ParametersView
        {
            get
            {
                return _pView;
            }
            set
            {
                _pView = value;
            }
        }

        /// <summary>
        /// Always yields CultureInfo.CurrentUICulture, which formats values and is the first
        /// culture tried when parsing numbers.
        /// </summary>
        internal CultureInfo Locale
        {
            get
            {
                CultureInfo locale = null;
                if (locale == null)
                {
                    locale = CultureInfo.CurrentUICulture;
                }
                return (locale);
            }
        }

        internal bool IsError
        {
            get
            {
                return _isErr;
            }
        }

        internal int Index
        {
            get
            {
                return (_index);
            }
            set
            {
                _index = value;
            }
        }

        /// <summary>
        /// The header is created before the input element, so a header's event handlers can reach
        /// the input control only when they run, not while the header is being built. Each call
        /// builds a new panel and replaces the stored error block and input element.
        /// </summary>
        internal void CreateContainer()
        {
            StackPanel container = new StackPanel();
            container.Style = (Style)_pView.Resources["rpContainer"];

            container.Children.Add(CreateHeader());
            _errTextBlock = CreateErrTextBlock();
            container.Children.Add(_errTextBlock);

            _inputElement = CreateInputElement();
            container.Children.Add(_inputElement);

            _container = container;
        }

        internal virtual UIElement CreateHeader()
        {
            TextBlock prompt = new TextBlock();
            prompt.Style = (Style)_pView.Resources["rpPromptText"];
            // Falls back to the parameter name when no prompt is set.
            prompt.Text = _p.Prompt != null ? _p.Prompt : _p.Name;
            return (prompt);
        }

        internal void CopyValueToSection()
        {
            // While this flag is raised, CheckValue returns false without copying, so filling the
            // control cannot write a half-filled value back into the parameter.
            _updating = true;
            InternalCopyValueToSection();
            _updating = false;
        }

		/// <summary>
		/// The message and the copy are decided separately. Any errMsg is shown, and no message
		/// hides the line. The value is copied whenever InternalCheckValue returns true, even when
		/// a message is also shown. Returns true only when the value was copied.
		/// </summary>
		internal bool CheckValue()
		{
			if (!_updating)
			{
				string errMsg = null;
				bool rs = InternalCheckValue(ref errMsg);
				if (errMsg != null)
				{
					ShowErrText(errMsg);
				}
				else
				{
					HideErrText();
				}
				if (rs)
				{
					CopyValueToParameter();
					return (true);
				}
			}
			return (false);
		}

        /// <summary>
        /// Focus moves only when the input element is a Control.
        /// </summary>
        internal virtual void Focus()
        {
            Control c = _inputElement as Control;
            if (c != null)
            {
                c.Focus(FocusState.Programmatic);
            }
        }

        TextBlock CreateErrTextBlock()
        {
            TextBlock et = new TextBlock();
            et.Style = (Style)_pView.Resources["rpErrText"];
            et.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
            return (et);
        }

        /// <summary>
        /// Passing focus lets a caller both show the message and move focus to the input it
        /// concerns.
        /// </summary>
        internal void ShowErrText(string errMessage, bool focus = false)
        {
            _errTextBlock.Visibility = Windows.UI.Xaml.Visibility.Visible;
            _errTextBlock.Text = errMessage;
            if (focus)
            {
                Focus();
            }
            _isErr = true;
        }

        internal void HideErrText()
        {
            // Does nothing unless an error is showing.
            if (_isErr)
            {
                _errTextBlock.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                _errTextBlock.Text = string.Empty;
                _isErr = false;
            }
        }

        /// <summary>
        /// Null stays null and strings pass through unchanged. The listed value types are formatted
        /// with Locale, so under a culture whose decimal separator is a comma, 1.5 becomes "1,5".
        /// Any other type uses its plain ToString().
        /// </summary>
        protected string ValueToString(object value)
        {
            if (value == null)
            {
                return (null);
            }

            string strv = value as string;
            if (strv != null)
            {
                return (strv);
            }

            CultureInfo locale = Locale;

            if (value is Int32)
            {
                return (((Int32)value).ToString(locale));
            }
            if (value is Double)
            {
                return (((Double)value).ToString(locale));
            }
            if (value is Int64)
            {
                return (((Int64)value).ToString(locale));
            }
            if (value is Decimal)
            {
                return (((Decimal)value).ToString(locale));
            }
            if (value is Single)
            {
                return (((Single)value).ToString(locale));
            }
            if (value is Boolean)
            {
                return (((Boolean)value).ToString(locale));
            }
            if (value is DateTimeOffset)
            {
                return (((DateTimeOffset)value).ToString(locale));
            }
            if (value is SByte)
            {
                return (((SByte)value).ToString(locale));
            }
            if (value is Byte)
            {
                return (((Byte)value).ToString(locale));
            }
            if (value is Int16)
            {
                return (((Int16)value).ToString(locale));
            }
            if (value is UInt16)
            {
                return (((UInt16)value).ToString(locale));
            }
            if (value is UInt32)
            {
                return (((UInt32)value).ToString(locale));
            }
            if (value is UInt64)
            {
                return (((UInt64)value).ToString(locale));
            }
            if (value is DateTime)
            {
                return (((DateTime)value).ToString(locale));
            }
            return (value.ToString());
        }

        /// <summary>
        /// Returns an error message, or null on success, and puts the parsed value in v. Null or
        /// empty text is not an error and yields a null value. For a data type without a case here,
        /// no error is returned and v stays null.
        /// </summary>
        protected string GetValue(string s, out object v)
        {
            v = null;
            if (string.IsNullOrEmpty(s))
            {
                return (null);
            }

            switch (Parameter.DataType)
            {
                case ParameterType.Boolean:
                    bool bv;
                    if (Boolean.TryParse(s, out bv))
                    {
                        v = bv;
                        return (null);
                    }
                    return (string.Format(C1.Xaml.FlexViewer.Resources.C1_UWP_FlexViewer.ErrorParsingBool, s));

                case ParameterType.DateTime:
                // Date and time parameters both parse to a DateTimeOffset, using CurrentCulture
                // rather than Locale.
                case ParameterType.Time:
                    DateTimeOffset dv;
                    if (DateTimeOffset.TryParse(s, CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out dv))
                    {
                        v = dv;
                        return (null);
                    }
                    return (string.Format(C1.Xaml.FlexViewer.Resources.C1_UWP_FlexViewer.ErrorParsingDate, s));

                case ParameterType.Float:
                    double dbv;
                    if (TryStringToDouble(s, out dbv))
                    {
                        v = dbv;
                        return (null);
                    }
                    return (string.Format(C1.Xaml.FlexViewer.Resources.C1_UWP_FlexViewer.ErrorParsingFloat, s));

                case ParameterType.Integer:
                    Int32 iv;
                    if (TryStringToInt32(s, out iv))
                    {
                        v = iv;
                        return (null);
                    }
                    return (string.Format(C1.Xaml.FlexViewer.Resources.C1_UWP_FlexViewer.ErrorParsingInt, s));

                case ParameterType.String:
                    // Text is taken exactly as typed, spaces included.
                    v = s;
                    break;

                default:
                    break;
            }
            return (null);
        }

        /// <summary>
        /// Tries Locale first, then the invariant culture, so "1.5" is still accepted under a
        /// culture whose decimal separator is a comma.
        /// Group separators are read only when neither culture reads the text without them (else
        /// "1.5" would be 15 where the dot groups thousands).
        /// </summary>
        internal bool TryStringToDouble(string s, out double value)
        {
            // Example under a culture with "." for groups and "," for decimals: "1.234,5" fails
            // both attempts without groups, then the Locale attempt with groups gives 1234.5.
            const NumberStyles noGroups = NumberStyles.Any & ~NumberStyles.AllowThousands;
            if (Double.TryParse(s, noGroups, Locale, out value) || Double.TryParse(s, noGroups, CultureInfo.InvariantCulture, out value))
            {
                return (true);
            }
            if (Double.TryParse(s, NumberStyles.Any, Locale, out value))
            {
                return (true);
            }
            return (Double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out value));
        }

        /// <summary>
        /// Uses the same two-culture order as TryStringToDouble, but group separators are allowed
        /// from the start, so "1,000" under en-US gives 1000. NumberStyles.Any also admits a
        /// decimal point, but a non-zero fraction such as "1.5" still fails.
        /// </summary>
        internal bool TryStringToInt32(string s, out int value)
        {
            if (Int32.TryParse(s, NumberStyles.Any, Locale, out value))
            {
                return (true);
            }
            return (Int32.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out value));
        }

        /// <summary>
        /// Brings a value to the type its data type implies, so that Equals comparisons between
        /// allowed values and the current value can match. For example, a boxed long 5 never equals
        /// a boxed int 5, so an Integer parameter turns the long into an int. DBNull becomes null
        /// and arrays are returned untouched. Convert throws for values it cannot convert.
        /// </summary>
        internal object CoerceValue(object value)
        {
            if (value != null)
            {
                if (value is DBNull)
                {
                    return (null);
                }
                if (value is object[])
                {
                    return (value);
                }
                if (_p.DataType == ParameterType.Float)
                {
                    return (Convert.ToDouble(value));
                }
                if (_p.DataType == ParameterType.Integer)
                {
                    return (Convert.ToInt32(value));
                }
            }
            return (value);
        }
    }
}
