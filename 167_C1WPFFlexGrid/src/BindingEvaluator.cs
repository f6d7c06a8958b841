/*
 * Reads the value a binding's path yields for one item by binding a private dependency property to
 * that item, then reading the property back.
 */
using System.Windows;
using System.Windows.Data;

namespace C1.WPF.FlexGrid
{
	internal class BindingEvaluator : FrameworkElement
	{
		static readonly DependencyProperty ValueProperty =
			DependencyProperty.Register("Value", typeof(object), typeof(BindingEvaluator), null);

		Binding _binding;

		public static object Evaluate(Binding binding, object item)
		{
			BindingEvaluator bev = new BindingEvaluator(binding, item);
			return bev.Value;
		}

		public BindingEvaluator(Binding binding, object item)
		{
			// Only the path is copied from the given binding, so its other settings are not
			// applied.
			_binding = new Binding(binding.Path.Path);
			_binding.Source = item;
		}
		public object Value
		{
			get
			{
				Value = DependencyProperty.UnsetValue;
				SetBinding(ValueProperty, _binding);
				return GetValue(ValueProperty);
			}
			private set
			{
				SetValue(ValueProperty, value);
			}
		}
	}
}
