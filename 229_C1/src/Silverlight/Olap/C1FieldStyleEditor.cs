#if !DATASERVICES
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.Windows.Markup;
using System.Windows.Automation.Peers;
using System.Globalization;

namespace C1.Silverlight.Olap
{
	[TemplatePart(Name = RootElementName            , Type = typeof(Grid))]
	[TemplatePart(Name = BackgroundPickerElementName, Type = typeof(C1.Silverlight.Extended.C1ColorPicker))]
	[TemplatePart(Name = ForegroundPickerElementName, Type = typeof(C1.Silverlight.Extended.C1ColorPicker))]
	[TemplatePart(Name = BoldCheckBoxElementName    , Type = typeof(CheckBox))]
	[TemplatePart(Name = ClearButtonElementName     , Type = typeof(Button))]

	public class C1FieldStyleEditor : Control
	{
		#region ** fields

		// TemplatePart names
		internal const string RootElementName             = "Root";
		internal const string BackgroundPickerElementName = "BackgroundPicker";
		internal const string ForegroundPickerElementName = "ForegroundPicker";
		internal const string BoldCheckBoxElementName     = "BoldCheckBox";
		internal const string ClearButtonElementName      = "ClearButton";

		// Private fields.
		private C1.Olap.C1OlapFieldStyle _style;
		internal bool _isLoaded = false;
		
		// TemplatePart fields.
		internal Grid _elementRoot;
		internal C1.Silverlight.Extended.C1ColorPicker _elementBackgroundPicker;
		internal C1.Silverlight.Extended.C1ColorPicker _elementForegroundPicker;
		internal CheckBox _elementBoldCheckBox;
		internal Button _elementClearButton;

		#endregion

		#region ** initializing

		private void OnAfterApplyTemplate()
		{
            _elementClearButton.Click += _elementClearButton_Click;

            GetValues(_style);
		}

        #endregion

        public void GetValues(C1.Olap.C1OlapFieldStyle style)
        {
			if (_isLoaded && style != null)
			{
                _elementBackgroundPicker.SelectedColor = style.BackColor ?? Colors.Transparent;
                _elementForegroundPicker.SelectedColor = style.ForeColor ?? Colors.Transparent;
                if (style.FontBold != null) _elementBoldCheckBox.IsChecked = style.FontBold == true;
            }
            _style = style;
        }

        public void ApplyValues(C1.Olap.C1OlapFieldStyle style)
        {
			if (_isLoaded && style != null)
			{
                if (_elementBackgroundPicker.SelectedColor != Colors.Transparent) style.BackColor = _elementBackgroundPicker.SelectedColor;
                else style.BackColor = null;
                if (_elementForegroundPicker.SelectedColor != Colors.Transparent) style.ForeColor = _elementForegroundPicker.SelectedColor;
                else style.ForeColor = null;
                style.FontBold = null;
                if (_elementBoldCheckBox.IsChecked != null && (bool)_elementBoldCheckBox.IsChecked)
                    style.FontBold = true;
			}
            _style = style;
        }

        void _elementClearButton_Click(object sender, RoutedEventArgs e)
        {
            _elementBackgroundPicker.SelectedColor = Colors.Transparent;
            _elementForegroundPicker.SelectedColor = Colors.Transparent;
            _elementBoldCheckBox.IsChecked = false;
        }

		#region ** Control implementation

		public C1FieldStyleEditor()
		{
			this.DefaultStyleKey = typeof(C1FieldStyleEditor);
		}

		public override void OnApplyTemplate()
		{
			string errors = string.Empty;
			base.OnApplyTemplate();
			this._isLoaded = true;

			this._elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref errors);
			this._elementBackgroundPicker = GetTemplateChild<C1.Silverlight.Extended.C1ColorPicker>(BackgroundPickerElementName, true, ref errors);
			this._elementForegroundPicker = GetTemplateChild<C1.Silverlight.Extended.C1ColorPicker>(ForegroundPickerElementName, true, ref errors);
			this._elementBoldCheckBox = GetTemplateChild<CheckBox>(BoldCheckBoxElementName, true, ref errors);
			this._elementClearButton = GetTemplateChild<Button>(ClearButtonElementName, true, ref errors);

			if (!string.IsNullOrEmpty(errors))
			{
				this._isLoaded = false;
				if (this.Template == null)
				{
					return;
				}
				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1FieldStyleEditor.\nDetails: {0}", errors));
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
