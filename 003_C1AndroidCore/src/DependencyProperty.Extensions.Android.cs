using System;
using System.Linq.Expressions;

namespace C1.Android.Core
{
	internal static class DependencyPropertyEx
	{
		/// <summary>
		/// Register a dependency property.
		/// </summary>
		/// <typeparam name="C">Control's type.</typeparam>
		/// <typeparam name="P">Property's type.</typeparam>
		/// <param name="expr">Lambda expression that specify which property need to register.</param>
		/// <param name="defaultValue">Default value for this property.</param>
		/// <param name="propertyChanging">Changing handler.</param>
		/// <param name="onPropertyChanged">Changed handler.</param>
		/// <returns>DependencyProperty</returns>
		public static DependencyProperty Register<C, P>(Expression<Func<C, P>> expr, P defaultValue = default(P),
			Action<C, P, P> propertyChanging = null, Action<C, P, P> onPropertyChanged = null) where C : IDependencyObject
		{
			// The expression only fixes C and P for type inference and is not inspected. Missing
			// handlers become no-op wrappers. Old and new values are cast to P, so they must be of
			// that type.
			return new DependencyProperty(defaultValue,
				(b, o, n) => { if (propertyChanging != null) propertyChanging((C)b, (P)o, (P)n); },
				(b, o, n) => { if (onPropertyChanged != null) onPropertyChanged((C)b, (P)o, (P)n); });
		}

		/// <summary>
		/// The form the input's drop-down view calls (named arguments): a changed handler only.
		/// </summary>
		public static DependencyProperty Register<C, P>(Expression<Func<C, P>> expr, Action<C, P, P> changedCallback, P defaultValue = default(P)) where C : IDependencyObject
		{
			return Register(expr, defaultValue, null, changedCallback);
		}

		/// <summary>
		/// propertyName is not used; this registers exactly like the expression overload.
		/// </summary>
		public static DependencyProperty Register<C, P>(string propertyName, P defaultValue = default(P),
			Action<C, P, P> propertyChanging = null, Action<C, P, P> onPropertyChanged = null) where C : IDependencyObject
		{
			return new DependencyProperty(defaultValue,
				(b, o, n) => { if (propertyChanging != null) propertyChanging((C)b, (P)o, (P)n); },
				(b, o, n) => { if (onPropertyChanged != null) onPropertyChanged((C)b, (P)o, (P)n); });
		}
	}
}
