#if !DATASERVICES
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Windows.Resources;
using System.Windows.Markup;
using System.Windows.Automation.Peers;
using System.Globalization;

namespace C1.Silverlight.Olap
{
	[TemplatePart(Name = RootElementName      , Type = typeof(Grid))]
	[TemplatePart(Name = ListFormatsElementName, Type = typeof(ListBox))]
	[TemplatePart(Name = ChkThousandElementName, Type = typeof(CheckBox))]
	[TemplatePart(Name = NumDecElementName    , Type = typeof(C1NumericBox))]
	[TemplatePart(Name = TxtCustomElementName , Type = typeof(TextBox))]
	[TemplatePart(Name = LblSampleElementName , Type = typeof(TextBlock))]
	[TemplatePart(Name = PDecimalsElementName , Type = typeof(Panel))]
	[TemplatePart(Name = PCustomElementName   , Type = typeof(Panel))]
	public class C1FormatEditor : Control
	{
		#region ** fields

		// TemplatePart names
		internal const string RootElementName       = "Root";
		internal const string ListFormatsElementName= "ListFormats";
		internal const string ChkThousandElementName= "ChkThousand";
		internal const string NumDecElementName     = "NumDec";
		internal const string TxtCustomElementName  = "TxtCustom";
		internal const string LblSampleElementName  = "LblSample";
		internal const string PDecimalsElementName  = "PDecimals";
		internal const string PCustomElementName    = "PCustom";

		//Dependency property fields
		public static readonly DependencyProperty TypeCodeProperty = DependencyProperty.Register("TypeCode", typeof(TypeCode), typeof(C1FormatEditor), new PropertyMetadata(TypeCode.Empty, OnTypeCodePropertyChanged));
		public static readonly DependencyProperty FormatProperty = DependencyProperty.Register("Format", typeof(string), typeof(C1FormatEditor), new PropertyMetadata(string.Empty, OnFormatPropertyChanged));
		private static CultureInfo _ci = CultureInfo.CurrentUICulture;

		// Private fields.
		private IFormattable _sampleValue = 1234.56789; 
		private string _txtNumberFormats;
		private string _txtDateFormats;
		private string _txtInvalidFormat;

		// TemplatePart fields.
		internal Grid _elementRoot;
		internal ListBox _elementListFormats;
		internal CheckBox _elementChkThousand;
		internal C1NumericBox _elementNumDec;
		internal TextBox _elementTxtCustom;
		internal TextBlock _elementLblSample;
		internal Panel _elementPDecimals;
		internal Panel _elementPCustom;

		#endregion

		#region ** initializing
		
		private void SetCustomDefaultValues()
		{
			Loaded += new RoutedEventHandler(C1FormatEditor_Loaded);
		}

		private void OnAfterApplyTemplate()
		{
			_txtNumberFormats = C1.Silverlight.Olap.Resources.Resources.NumberFormats;
			_txtDateFormats = C1.Silverlight.Olap.Resources.Resources.DateFormats;
			_txtInvalidFormat = C1.Silverlight.Olap.Resources.Resources.InvalidFormat;
            _elementTxtCustom.TextChanged += new TextChangedEventHandler(_txtCustom_TextChanged);
            _elementNumDec.ValueChanged += new EventHandler<PropertyChangedEventArgs<double>>(_numDec_ValueChanged);
            _elementChkThousand.Click += new RoutedEventHandler(_chkThousand_Click);
            _elementListFormats.SelectionChanged += new SelectionChangedEventHandler(_lstFormats_SelectionChanged);
		}

        void C1FormatEditor_Loaded(object sender, RoutedEventArgs e)
		{
			ApplyTemplate();
			UpdateUIType();
			UpdateUIFormat();
		}

		#endregion

		#region ** private implementation
		private void UpdateUIType()
		{
			if (_elementListFormats != null)
			{
				_elementListFormats.Items.Clear();
				if (IsNumeric(TypeCode))
				{
					foreach (string s in _txtNumberFormats.Split('|'))
					{
						_elementListFormats.Items.Add(s);
					}
					_sampleValue = 1234.56789;
				}
				else if (TypeCode == TypeCode.DateTime)
				{
					foreach (string s in _txtDateFormats.Split('|'))
					{
						_elementListFormats.Items.Add(s);
					}
					_sampleValue = DateTime.Today;
				}
			}
		}

		private void UpdateUIFormat()
		{
			if (_elementListFormats != null)
			{
				if (IsNumeric(TypeCode))
				{
					string f = Format;
					char mainFormat = '\0';
					int decimals = 0;
					if (!string.IsNullOrEmpty(f))
					{
						mainFormat = f[0];
						int.TryParse(f.Substring(1), out decimals);
					}

					switch (mainFormat)
					{
						case 'n':
							_elementChkThousand.IsChecked = true;
							_elementListFormats.SelectedIndex = 0;
							_elementNumDec.Value = decimals;
							break;
						case 'f':
							_elementChkThousand.IsChecked = false;
							_elementListFormats.SelectedIndex = 0;
							_elementNumDec.Value = decimals;
							break;
						case 'c':
							_elementListFormats.SelectedIndex =1;
							_elementNumDec.Value = decimals;
							break;
						case 'p':
							_elementListFormats.SelectedIndex = 2;
							_elementNumDec.Value = decimals;
							break;
						case 'e':
							_elementListFormats.SelectedIndex = 3;
							_elementNumDec.Value = decimals;
							break;
						default:
							_elementListFormats.SelectedIndex = 4;
							_elementTxtCustom.Text = f;
							break;
					}
				}
				else if (TypeCode == TypeCode.DateTime)
				{
					int i = _elementListFormats.Items.IndexOf(Format);
					if (i > -1)
					{
						_elementListFormats.SelectedIndex = i;
					}
					else
					{
						_elementTxtCustom.Text = Format;
						_elementListFormats.SelectedIndex = _elementListFormats.Items.Count-1;
					}
				}
			}
		}

		private void UpdateSample()
		{
			try
			{
				_elementLblSample.Text = _sampleValue.ToString(Format, _ci);
			}
			catch
			{
                _elementLblSample.Text = _txtInvalidFormat;
			}
		}

		private void UpdateNumericFormat()
		{
			switch (_elementListFormats.SelectedIndex)
			{
				case 0:
					Format = string.Format("{0}{1}", (bool)_elementChkThousand.IsChecked ? 'n' : 'f', _elementNumDec.Value);
					break;
				case 1:
					Format = string.Format("c{0}", _elementNumDec.Value);
					break;
				case 2:
					Format = string.Format("p{0}", _elementNumDec.Value);
					break;
				case 3:
					Format = string.Format("e{0}", _elementNumDec.Value);
					break;
				default:
					break;
			}
		}

		private static bool IsNumeric(TypeCode t)
		{
			switch (t)
			{
				case TypeCode.Byte:
				case TypeCode.Decimal:
				case TypeCode.Double:
				case TypeCode.Int16:
				case TypeCode.Int32:
				case TypeCode.Int64:
				case TypeCode.SByte:
				case TypeCode.Single:
				case TypeCode.UInt16:
				case TypeCode.UInt32:
				case TypeCode.UInt64:
					return true;
				default:
					return false;
			}
		}

		#endregion

		#region ** event handlers

		void _txtCustom_TextChanged(object sender, TextChangedEventArgs e)
		{
			Format = _elementTxtCustom.Text;
			UpdateSample();
		}

		void _numDec_ValueChanged(object sender, PropertyChangedEventArgs<double> e)
		{
			UpdateNumericFormat();
			UpdateSample();
		}

		void _chkThousand_Click(object sender, RoutedEventArgs e)
		{
			UpdateNumericFormat();
			UpdateSample();
		}

		void _lstFormats_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (IsNumeric(TypeCode))
			{
				if (_elementListFormats.SelectedIndex == 4)
				{
					_elementPDecimals.Visibility = Visibility.Collapsed;
                    _elementChkThousand.Visibility = Visibility.Collapsed;
					Format = _elementTxtCustom.Text;
                    _elementPCustom.Visibility = Visibility.Visible;
				}
				else
				{
					_elementPDecimals.Visibility = Visibility.Visible;
					_elementPCustom.Visibility = Visibility.Collapsed;
                    _elementChkThousand.Visibility = _elementListFormats.SelectedIndex == 0 ? Visibility.Visible : Visibility.Collapsed;
					UpdateNumericFormat();
                    _elementPCustom.Visibility = Visibility.Collapsed;
				}
					
			}
			else if (TypeCode == TypeCode.DateTime && _elementListFormats.SelectedIndex > -1)
			{
				_elementPDecimals.Visibility = Visibility.Collapsed;
				_elementChkThousand.Visibility = Visibility.Collapsed;
				if (_elementListFormats.SelectedIndex == _elementListFormats.Items.Count - 1)
				{
					Format = _elementTxtCustom.Text;
					_elementPCustom.Visibility = Visibility.Visible;
				}
				else
				{
					Format = _elementListFormats.SelectedItem.ToString();
					_elementPCustom.Visibility = Visibility.Collapsed;
				}
			}
			else
			{
				_elementPDecimals.Visibility = Visibility.Collapsed;
				_elementPCustom.Visibility = Visibility.Collapsed;
				_elementChkThousand.Visibility = Visibility.Collapsed;
			}
			UpdateSample();
		}
        #endregion

		#region ** property handlers
        
		private void OnFormatChanged(string oldValue)
		{
			UpdateUIFormat();
		}

		private void OnTypeCodeChanged(TypeCode oldValue)
		{
			UpdateUIType();
			UpdateUIFormat();
		}
		#endregion
		
		#region ** Control implementation

		public TypeCode TypeCode
		{
			get { return (TypeCode)GetValue(TypeCodeProperty); }
			set { this.SetValue(TypeCodeProperty, value); }
		}

		private static void OnTypeCodePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1FormatEditor c = d as C1FormatEditor;
			var oldValue = (TypeCode)e.OldValue;
			c.OnTypeCodeChanged(oldValue);
		}

		public string Format
		{
			get { return (string)GetValue(FormatProperty); }
			set { this.SetValue(FormatProperty, value); }
		}

		private static void OnFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1FormatEditor c  = d as C1FormatEditor;
			var oldValue = (string)e.OldValue;
			c.OnFormatChanged(oldValue);
		}

		public C1FormatEditor()
		{
			this.DefaultStyleKey = typeof(C1FormatEditor);
            SetCustomDefaultValues();
		}

		public override void OnApplyTemplate()
		{
			string errors = string.Empty;
			base.OnApplyTemplate();

			this._elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref errors);
			this._elementListFormats = GetTemplateChild<ListBox>(ListFormatsElementName, true, ref errors);
			this._elementChkThousand = GetTemplateChild<CheckBox>(ChkThousandElementName, true, ref errors);
			this._elementNumDec = GetTemplateChild<C1NumericBox>(NumDecElementName, true, ref errors);
			this._elementTxtCustom = GetTemplateChild<TextBox>(TxtCustomElementName, true, ref errors);
			this._elementLblSample = GetTemplateChild<TextBlock>(LblSampleElementName, true, ref errors);
			this._elementPDecimals = GetTemplateChild<Panel>(PDecimalsElementName, true, ref errors);
			this._elementPCustom = GetTemplateChild<Panel>(PCustomElementName, true, ref errors);

			if (!string.IsNullOrEmpty(errors))
			{
				if (this.Template == null)
				{
					return;
				}
				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1FormatEditor.\nDetails: {0}", errors));
				}
			}
			else
			{
                OnAfterApplyTemplate();
			}
		}

		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			DependencyObject temp = this.GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, temp, required, ref errors);
			return temp as T;
		}

		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			object temp = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, temp, required, ref errors);
			return temp as T;
		}

		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}

		#endregion
	}
}
#endif
