// Written from its callers: no part declares the Xamarin.Forms form of it (the other platforms' cores hold
// DependencyPropertyEx). Registers a typed bindable property with typed change, changing and coerce handlers.
using System;
using System.Linq.Expressions;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    internal static class BindablePropertyEx
    {
        /// <summary>
        /// Registers a bindable property of type <typeparamref name="P"/> declared by <typeparamref name="C"/>.
        /// </summary>
        public static BindableProperty Register<C, P>(string propertyName, P defaultValue = default(P),
            Action<C, P, P> propertyChanged = null, Action<C, P, P> propertyChanging = null, Func<C, P, P> coerceValue = null)
            where C : BindableObject
        {
            return BindableProperty.Create(propertyName, typeof(P), typeof(C), defaultValue,
                propertyChanged: propertyChanged == null ? null : (BindableProperty.BindingPropertyChangedDelegate)((b, o, n) => propertyChanged((C)b, (P)o, (P)n)),
                propertyChanging: propertyChanging == null ? null : (BindableProperty.BindingPropertyChangingDelegate)((b, o, n) => propertyChanging((C)b, (P)o, (P)n)),
                coerceValue: coerceValue == null ? null : (BindableProperty.CoerceValueDelegate)((b, v) => coerceValue((C)b, (P)v)));
        }

        /// <summary>
        /// Registers the property that the expression names (its name follows renames of the CLR property).
        /// </summary>
        public static BindableProperty Register<C, P>(Expression<Func<C, P>> expr, P defaultValue = default(P),
            Action<C, P, P> propertyChanged = null, Action<C, P, P> propertyChanging = null, Func<C, P, P> coerceValue = null)
            where C : BindableObject
        {
            var member = (expr.Body as MemberExpression) ?? ((expr.Body as UnaryExpression)?.Operand as MemberExpression);
            return Register(member.Member.Name, defaultValue, propertyChanged, propertyChanging, coerceValue);
        }
    }
}
