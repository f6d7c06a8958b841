// Joined from the WPF copy (618_C1WPF Extensions.VisualTreeAndBindingHelpers.cs, C1.WPF.Extensions): the members this assembly calls, on UWP's
// bindings, and ToSBCS, which the date picker calls.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;

namespace C1.Xaml
{
    internal static class Extensions
    {
        /// <summary>
        /// Binds to the property that the expression names on the source.
        /// </summary>
        internal static Binding From<T>(this Binding binding, T source, Expression<Func<T, object>> expr, IValueConverter converter = null)
        {
            binding.Source = source;
            binding.Path = new PropertyPath(expr.GetPropertyPath());
            if (converter != null)
                binding.Converter = converter;
            return binding;
        }

        /// <summary>
        /// Sets only the path; Source is left as it is.
        /// </summary>
        internal static Binding From<T>(this Binding binding, Expression<Func<T, object>> expr)
        {
            binding.Path = new PropertyPath(expr.GetPropertyPath());
            return binding;
        }

        public static bool ContainsAny<T>(this List<T> list, params T[] values)
        {
            foreach (T value in values)
            {
                if (list.Contains(value))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Full-width characters between U+FF01 and U+FF5E are shifted down by 0xFEE0 (U+FF21 becomes 'A'), and the
        /// ideographic space becomes a space. The date picker (C1.UWP.DateTimeEditors) converts IME input with it.
        /// </summary>
        internal static string ToSBCS(this string input)
        {
            var c = input.ToCharArray();

            for (var i = 0; i < c.Length; i++)
            {
                if (c[i] == '\u3000')
                    c[i] = ' ';
                else if (c[i] > '\uFF00' && c[i] < '\uFF5F')
                    c[i] -= (char)(0xFEE0);
            }

            return new string(c);
        }
    }
}
