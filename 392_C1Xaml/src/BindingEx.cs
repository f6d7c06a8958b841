/*
 * Passes the binding's path, converter, converter parameter and converter language to
 * GetPropertyValue on the given source and returns its result, so a binding can be evaluated
 * without attaching it to an element.
 */
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    #region BindingEx
    internal static class BindingEx
    {
        public static object Execute<T>(this Binding binding, object source)
        {
            return source.GetPropertyValue<T>(binding.Path.Path, binding.Converter, binding.ConverterParameter, binding.ConverterLanguage);
        }
    }
    #endregion
}
