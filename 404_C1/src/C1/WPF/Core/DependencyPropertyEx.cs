using System;
using System.Linq.Expressions;
using System.Windows;

namespace C1.WPF.Core
{
	/// <summary>
	/// DependencyPropertyEx allows you to register properties in a DependencyObject with string.
	/// </summary>
	internal static class DependencyPropertyEx
	{
		/// <summary>
		/// Registers a new property that is backed by the specified dependency property.
		/// </summary>
		public static DependencyProperty Register<C, P>(Expression<Func<C, P>> expr, P defaultValue,
			Action<C, P, P>? propertyChanging = null, Action<C, P, P>? propertyChanged = null)
			where C : DependencyObject
		{
			// The property name comes from the expression, so renaming the CLR property keeps the
			// registration in step.
			return Register<C, P>(
				ExpressionEx.GetPropertyPath(expr),
				defaultValue,
				propertyChanging,
				propertyChanged);
		}

		/// <summary>
		/// Registers a new property that is backed by the specified dependency property.
		/// </summary>
		public static DependencyProperty Register<C, P>(string propertyName, P defaultValue,
			Action<C, P, P>? propertyChanging = null, Action<C, P, P>? propertyChanged = null)
			where C : DependencyObject
		{
			// One callback serves both delegates, and propertyChanging still runs after the value
			// has already changed.
			void onPropertyAltered(DependencyObject d, DependencyPropertyChangedEventArgs e)
			{
				propertyChanging?.Invoke(
					d as C,
					(P)e.OldValue,
					(P)e.NewValue);

				propertyChanged?.Invoke(
					d as C,
					(P)e.OldValue,
					(P)e.NewValue);
			}

			return DependencyProperty.Register(
				propertyName, typeof(P), typeof(C),
				new PropertyMetadata(defaultValue, onPropertyAltered));
		}
	}
}
