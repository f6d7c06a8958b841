using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using C1.Xaml.Document;
using Windows.Security.Credentials;
using Windows.Storage.Pickers;
using Windows.Storage.Streams;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Imaging;
using Style = Windows.UI.Xaml.Style;

namespace C1.Xaml.SsrsViewer
{
	/// <summary>
	/// One report parameter's prompt, error text and input control, stacked in a single panel.
	/// </summary>
	internal abstract partial class BaseParamSection
	{
		#region fields

		protected const int InputFieldWidth = 300;
		protected const int MultiValueHeight = 100;

		protected Parameter _p;
		protected C1SsrsViewer _viewer;
		private StackPanel _container;
		protected Control _inputElement;
		private TextBlock _errTextBlock;
		private int _index;
		private bool _updating;
		private bool _isErr;
		#endregion

		#region abstract methods

		internal abstract Control CreateInputElement();
		internal abstract void InternalCopyValueToSection();
		internal abstract bool IsNull { get; }
		internal abstract bool InternalCheckValue(ref string errMsg);
		internal abstract void CopyValueToParameter();

		#endregion

		#region properties

		internal StackPanel Container
		{
			get { return _container; }
		}

		internal Parameter Parameter
		{
			get { return _p; }
			set { _p = value; }
		}

		internal C1SsrsViewer Viewer
		{
			get { return _viewer; }
			set { _viewer = value; }
		}

		internal CultureInfo Locale
		{
			get
			{
				// Falls back to the UI culture when no viewer, source or language is set.
				var culture = _viewer?.SsrsDocumentSource?.Language;

				return culture ?? CultureInfo.CurrentUICulture;
			}
		}

		internal bool IsError
		{
			get { return _isErr; }
		}

		internal int Index
		{
			get { return _index; }
			set { _index = value; }
		}

		#endregion

		#region main events

		internal void CreateContainer()
		{
			StackPanel panel = new StackPanel();
			// The styles are looked up in the parameters control, so _viewer must be set before
			// this runs.
			panel.Style = (Style)(_viewer._parametersControl.Resources["rpContainer"]);
			panel.Children.Add(CreateHeader());

			_errTextBlock = CreateErrTextBlock();
			panel.Children.Add(_errTextBlock);

			// Error text goes above the input; the derived class builds the input control.
			_inputElement = CreateInputElement();
			panel.Children.Add(_inputElement);
			_container = panel;
		}

		internal virtual UIElement CreateHeader()
		{
			TextBlock header = new TextBlock();
			header.Style = (Style)(_viewer._parametersControl.Resources["rpPromptText"]);
			// Uses the parameter name when the prompt is null.
			header.Text = _p.Prompt ?? _p.Name;
			return header;
		}

#if SSRS_VIEWER_A // the first version's refresh of the dependent sections through its document source (GetDependents, RefreshParameterAsync); the built one is in BaseParamSection.ValueChanged.cs
		internal async Task OnValueChanged()
		{
			// Refreshes parameters that depend on this one after its value changes.
			List<BaseParamSection> dependents = _viewer.SsrsDocumentSource.GetDependents(this);
			if (dependents != null)
			{
				bool refresh = false;
				foreach (BaseParamSection s in dependents)
				{
					s.InternalCopyValueToSection();
					// Only the first dependent whose refresh succeeds triggers a server refresh;
					// later ones only copy their values, and dependents with null values are never
					// refreshed.
					if (!refresh && !s.IsNull)
					{
						if (await _viewer.SsrsDocumentSource.RefreshParameterAsync(s.Parameter))
						{
							refresh = true;
						}
					}
				}
			}
		}
#endif

		internal void CopyValueToSection()
		{
			// Flag makes CheckValue ignore the change events raised while the section is filled
			// from the parameter.
			_updating = true;
			InternalCopyValueToSection();
			_updating = false;
		}

		/// <summary>
		/// Shows or clears the error text, and writes to the parameter only when the value really
		/// changed; returns that result.
		/// </summary>
		internal bool CheckValue()
		{
			if (!_updating)
			{
				string errMsg = null;
				bool valueChanged = InternalCheckValue(ref errMsg);
				// An error message and a changed value are independent, so both cases are handled.
				if (errMsg != null)
				{
					ShowErrText(errMsg);
				}
				else
				{
					HideErrText();
				}
				if (valueChanged)
				{
					CopyValueToParameter();
					return true;
				}
			}

			return false;
		}

		internal virtual void Focus()
		{
			_inputElement.Focus(FocusState.Programmatic);
		}

		#endregion

		#region Error handling

		private TextBlock CreateErrTextBlock()
		{
			TextBlock tb = new TextBlock();
			tb.Style = (Style)_viewer._parametersControl.Resources["rpErrText"];
			tb.Visibility = Visibility.Collapsed;
			return tb;
		}

		internal void ShowErrText(string errMessage, bool focus = false)
		{
			TextBlock tb = _errTextBlock;
			tb.Visibility = Visibility.Visible;
			tb.Text = errMessage;
			if (focus)
				_inputElement.Focus(FocusState.Programmatic);
			_isErr = true;
		}

		internal void HideErrText()
		{
			// Does nothing when no error is shown, which avoids needless UI updates.
			if (_isErr)
			{
				TextBlock tb = _errTextBlock;
				tb.Visibility = Visibility.Collapsed;
				tb.Text = string.Empty;
				_isErr = false;
			}
		}
		#endregion

		#region utilities

		protected string ValueToString(object value)
		{
			// Null stays null rather than becoming an empty string.
			if (value == null)
				return null;
			if (value is string)
				return (string)value;

			// Numbers and dates are formatted in the report's culture so they parse back the same
			// way in GetValue.
			var locale = Locale;

			if (value is int)
				return ((int)value).ToString(locale);
			else if (value is double)
				return ((double)value).ToString(locale);
			else if (value is long)
				return ((long)value).ToString(locale);
			else if (value is decimal)
				return ((decimal)value).ToString(locale);
			else if (value is float)
				return ((float)value).ToString(locale);
			else if (value is bool)
				return ((bool)value).ToString(locale);
			else if (value is DateTimeOffset)
				return ((DateTimeOffset)value).ToString(locale);
			else if (value is sbyte)
				return ((sbyte)value).ToString(locale);
			else if (value is byte)
				return ((byte)value).ToString(locale);
			else if (value is short)
				return ((short)value).ToString(locale);
			else if (value is ushort)
				return ((ushort)value).ToString(locale);
			else if (value is uint)
				return ((uint)value).ToString(locale);
			else if (value is ulong)
				return ((ulong)value).ToString(locale);
			else if (value is DateTime)
				return ((DateTime)value).ToString(locale);
			else
				return value.ToString();
		}

		/// <summary>
		/// Returns an error message, or null on success, with the parsed value in v; empty input
		/// gives null for both.
		/// </summary>
		protected string GetValue(string s, out object v)
		{
			v = null;
			if (string.IsNullOrEmpty(s))
				return null;
			switch (Parameter.DataType)
			{
				case ParameterType.Boolean:
					bool bv;
					if (bool.TryParse(s, out bv))
					{
						v = bv;
						return null;
					}
					else
						return string.Format(Silverlight.SsrsViewer.Resources.C1_SsrsViewer.ErrorParsingBool, s);
				case ParameterType.DateTime:
				case ParameterType.Time:
					DateTimeOffset dtv;
					// Dates parse with the current culture, not Locale, unlike the numeric types.
					if (DateTimeOffset.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out dtv))
					{
						v = dtv;
						return null;
					}
					else
						return string.Format(Silverlight.SsrsViewer.Resources.C1_SsrsViewer.ErrorParsingDate, s);
				case ParameterType.Float:
					double dbv;
					if (TryStringToDouble(s, out dbv))
					{
						v = dbv;
						return null;
					}
					else
						return string.Format(Silverlight.SsrsViewer.Resources.C1_SsrsViewer.ErrorParsingFloat, s);
				case ParameterType.Integer:
					int iv;
					if (TryStringToInt32(s, out iv))
					{
						v = iv;
						return null;
					}
					else
						return string.Format(Silverlight.SsrsViewer.Resources.C1_SsrsViewer.ErrorParsingInt, s);
				case ParameterType.String:
					v = s;
					break;
			}

			return null;
		}

		internal bool TryStringToDouble(string s, out double value)
		{
			// Tries the report culture first, then invariant, so "1.5" still parses where the
			// comma is the decimal separator; group separators are read only when neither culture
			// reads the text without them (else "1.5" would be 15 where the dot groups thousands).
			const NumberStyles noGroups = NumberStyles.Any & ~NumberStyles.AllowThousands;
			if (double.TryParse(s, noGroups, Locale, out value) || double.TryParse(s, noGroups, CultureInfo.InvariantCulture, out value))
				return true;
			if (double.TryParse(s, NumberStyles.Any, Locale, out value))
				return true;
			return double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
		}

		internal bool TryStringToInt32(string s, out int value)
		{
			// NumberStyles.Any allows thousands separators and currency symbols; values outside
			// the int range fail both tries.
			if (int.TryParse(s, NumberStyles.Any, Locale, out value))
				return true;
			return int.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out value);

		}
		#endregion
	}
}
