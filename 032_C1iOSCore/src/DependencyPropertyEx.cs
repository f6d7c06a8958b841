/*
 * Factory helpers that build a DependencyProperty from a default value and optional typed
 * callbacks for changing and changed. Each callback is wrapped in an untyped lambda that casts the
 * owner, old value and new value to C and P before invoking it.
 */
using System;
using System.Linq.Expressions;

namespace C1.iOS.Core
{
	internal static class DependencyPropertyEx
	{
		public static DependencyProperty Register<C, P>(Expression<Func<C,P>> expr, P defaultValue = default(P), Action<C,P,P> propertyChanging = null, Action<C, P, P> onChanged = null) where C : IDependencyObject
		{
			return new DependencyProperty(defaultValue,
				(b, o, n) => {
					// A null callback is skipped. A stored value of another type makes the cast
					// throw before the callback runs.
					propertyChanging?.Invoke((C)b, (P)o, (P)n);
				},
				(b, o, n) => {
					onChanged?.Invoke((C)b, (P)o, (P)n);
				});
		}

		public static DependencyProperty Register<C, P>(string propertyName,P defaultValue = default(P), Action<C, P, P> propertyChanging = null, Action<C, P, P> onChanged = null) where C : IDependencyObject
		{
			return new DependencyProperty(defaultValue,
				(b, o, n) => {
					propertyChanging?.Invoke((C)b, (P)o, (P)n);
				},
				(b, o, n) => {
					onChanged?.Invoke((C)b, (P)o, (P)n);
				});
		}
	}
}
