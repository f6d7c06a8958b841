namespace C1.Util.Licensing
{
	using System;
	using System.Reflection;
	using System.Windows;
	using System.Security.Cryptography;

	#region ** Attributes

	/// <summary>
	/// Several instances may mark the same class or assembly, and derived classes do not inherit
	/// them.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true, Inherited = false)]
	internal class C1ProductInfoAttribute : Attribute
	{
		private string _productCode;
		private string _productGUID;

		public C1ProductInfoAttribute(string productCode, string productGUID)
		{
			_productCode = productCode;
			_productGUID = productGUID;
		}

		public string ProductCode
		{
			get
			{
				return _productCode;
			}
		}

		public string ProductGUID
		{
			get
			{
				return _productGUID;
			}
		}
	}

	#endregion

	#region ** LicenseMode

	/// <summary>
	/// Used for evaluation purposes.
	/// </summary>
	public class LicenseMode
	{
		#region ** fields

		private static bool _alreadyNagged = false;

		#endregion

		#region ** public

		/// <summary>
		/// Gets the value of the evaluation property on a given element.
		/// </summary>
		/// <param name="obj">Dependency object used to store the property value.</param>
		/// <returns>The value of the evaluation property on the given object.</returns>
		public static bool GetEvaluation(DependencyObject obj)
		{
			// Unboxing to bool relies on the property being registered with type bool; the default
			// is false.
			return (bool)obj.GetValue(EvaluationProperty);
		}

		/// <summary>
		/// Sets the <see cref="GetEvaluation"/> property and nags the user.
		/// </summary>
		/// <param name="obj">Dependency object used to store the property value.</param>
		/// <param name="value">Value of the property.</param>
		public static void SetEvaluation(DependencyObject obj, bool value)
		{
			obj.SetValue(EvaluationProperty, value);
		}

		#endregion

		#region ** private

		private static void element_Loaded(object sender, RoutedEventArgs e)
		{
			// Static flag, so at most one message is shown per application run, whichever element
			// loads first.
			if (!_alreadyNagged)
			{
				_alreadyNagged = true;
				// The message names the runtime type of the element that raised Loaded.
				string text = string.Format("Thank you for evaluating the '{0}' control.\r\nWhen you are ready to purchase the product, please visit our store at:\r\n\r\n    http://www.vendor-store.example/store", sender.GetType().FullName);
				MessageBox.Show(text, "VelteNor", MessageBoxButton.OK);
			}
		}

		#endregion

		#region ** IDependencyPropertyValueSetter

		// nags the user when the element is loaded
		public static readonly DependencyProperty EvaluationProperty = DependencyProperty.RegisterAttached(
			"Evaluation", typeof(bool), typeof(LicenseMode), new PropertyMetadata(new PropertyChangedCallback((s, e) =>
			{
				// The cast throws InvalidCastException if the property is set on a
				// DependencyObject that is not a FrameworkElement.
				FrameworkElement el = (FrameworkElement)s;
				// The handler is attached on every value change, including a change to false, so
				// toggling the property adds duplicate Loaded subscriptions.
				el.Loaded += new RoutedEventHandler(element_Loaded);
			})));

		#endregion
	}

	#endregion
}
