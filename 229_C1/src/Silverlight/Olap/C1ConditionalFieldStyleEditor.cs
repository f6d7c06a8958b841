#if !DATASERVICES
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.Windows.Markup;
using System.Windows.Automation.Peers;
using System.Globalization;

namespace C1.Silverlight.Olap
{
	[TemplatePart(Name = RootElementName       , Type = typeof(Grid))]
	[TemplatePart(Name = StyleEditorElementName, Type = typeof(C1FieldStyleEditor))]
	[TemplatePart(Name = ConditionTypeElementName, Type = typeof(ComboBox))]
	[TemplatePart(Name = ThresholdElementName  , Type = typeof(TextBox))]
	[TemplatePart(Name = AboveLabelElementName , Type = typeof(FrameworkElement))]
	[TemplatePart(Name = BelowLabelElementName , Type = typeof(FrameworkElement))]

	public class C1ConditionalFieldStyleEditor : Control
	{
		#region ** fields

		// TemplatePart names
		internal const string RootElementName        = "Root";
		internal const string StyleEditorElementName = "StyleEditor";
		internal const string ConditionTypeElementName = "ConditionType";
		internal const string ThresholdElementName   = "Threshold";
		internal const string AboveLabelElementName  = "AboveLabel";
		internal const string BelowLabelElementName  = "BelowLabel";

		// Dependency properties.
		public static readonly DependencyProperty HighValuesProperty = DependencyProperty.Register("HighValues", typeof(bool), typeof(C1ConditionalFieldStyleEditor), new PropertyMetadata(OnHighValuesPropertyChanged));

		// Private fields.
		private C1.Olap.C1OlapConditionalFieldStyle _style;
		internal bool _isLoaded = false;
		
		// TemplatePart fields.
		internal Grid _elementRoot;
		internal C1FieldStyleEditor _elementStyleEditor;
		internal ComboBox _elementConditionType;
		internal TextBox _elementThreshold;
		internal FrameworkElement _elementAboveLabel;
		internal FrameworkElement _elementBelowLabel;

		#endregion

		#region ** initializing

		private void OnAfterApplyTemplate()
		{
			this.OnHighValuesChanged();
            _elementConditionType.ItemsSource = C1.Silverlight.Olap.Resources.Resources.StyleConditions.Split('|');
            _elementThreshold.LostFocus += _elementThreshold_LostFocus;

            GetValues(_style);
		}

		#endregion

		public void GetValues(C1.Olap.C1OlapConditionalFieldStyle style)
		{
			if (_isLoaded && style != null)
			{
                _elementConditionType.SelectedIndex = (int)style.ConditionType;
                _elementThreshold.Text = style.Value.ToString();
                _elementStyleEditor.GetValues(style);
            }
            _style = style;
        }

        public void ApplyValues(C1.Olap.C1OlapConditionalFieldStyle style)
        {
			if (_isLoaded && style != null)
			{
                style.ConditionType = (C1.Olap.ConditionType) _elementConditionType.SelectedIndex;
                double value;
                if (TryParseDouble(_elementThreshold.Text, out value)) style.Value = value;
                _elementStyleEditor.ApplyValues(style);
            }
            _style = style;
        }

        void _elementThreshold_LostFocus(object sender, RoutedEventArgs e)
        {
            double value;
            if (!TryParseDouble(_elementThreshold.Text, out value))
            {
                MessageBox.Show("Please enter a valid numeric value.");
                _elementThreshold.Focus();
            }
        }

        bool TryParseDouble(string text, out double value)
        {
            var percent = false;
            text = text.Trim();
            if (text.EndsWith("%"))
            {
                percent = true;
                text = text.Substring(0, text.Length-1);
            }
            if (double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out value))
            {
                if (percent) value = value / 100;
                return true;
            }
            return false;
        }

		#region ** property handlers

		private void OnHighValuesChanged(bool oldValue)
		{
			this.OnHighValuesChanged();
		}

		private void OnHighValuesChanged()
		{
			if (this._isLoaded)
			{
                _elementAboveLabel.Visibility = HighValues ? Visibility.Visible : Visibility.Collapsed;
                _elementBelowLabel.Visibility = HighValues ? Visibility.Collapsed : Visibility.Visible;
			}
		}

		#endregion

        public bool HighValues
        {
            get { return (bool)GetValue(HighValuesProperty); }
            set { this.SetValue(HighValuesProperty, value); }
        }

		private static void OnHighValuesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1ConditionalFieldStyleEditor c = d as C1ConditionalFieldStyleEditor;
			var oldValue = (bool)e.OldValue;
            c.OnHighValuesChanged(oldValue);
		}

		#region ** Control implementation

		public C1ConditionalFieldStyleEditor()
		{
			this.DefaultStyleKey = typeof(C1ConditionalFieldStyleEditor);
		}

		public override void OnApplyTemplate()
		{
			string errors = string.Empty;
			base.OnApplyTemplate();
			this._isLoaded = true;

			this._elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref errors);
			this._elementStyleEditor = GetTemplateChild<C1FieldStyleEditor>(StyleEditorElementName, true, ref errors);
			this._elementConditionType = GetTemplateChild<ComboBox>(ConditionTypeElementName, true, ref errors);
			this._elementThreshold = GetTemplateChild<TextBox>(ThresholdElementName, true, ref errors);
			this._elementAboveLabel = GetTemplateChild<FrameworkElement>(AboveLabelElementName, true, ref errors);
			this._elementBelowLabel = GetTemplateChild<FrameworkElement>(BelowLabelElementName, true, ref errors);

			if (!string.IsNullOrEmpty(errors))
			{
				this._isLoaded = false;
				if (this.Template == null)
				{
					return;
				}
				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1ConditionalFieldStyleEditor.\nDetails: {0}", errors));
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
