/*
 * Evaluates a Binding's path, converter, converter parameter and culture directly against a source
 * object through ObjectEx, without attaching the binding to any target.
 */
using System;
using System.Reflection;
using System.Windows.Data;

namespace C1.Silverlight
{
    internal static class BindingEx
    {
        public static object Execute<T>(this Binding binding, object source)
        {
            return ObjectEx.GetPropertyValue<T>(source, binding.Path.Path, binding.Converter, binding.ConverterParameter, binding.ConverterCulture);
        }

        public static object Execute(this Binding binding, Type type, object source)
        {
            Type bindingExType = typeof(BindingEx);
            // The overload taking only a Binding and an object is the generic Execute<T>. It is
            // closed over the run-time type so that callers holding just a Type can reach it.
            MethodInfo genericDefinition = bindingExType.GetMethod("Execute", new Type[] { typeof(Binding), typeof(object) });
            MethodInfo method = genericDefinition.MakeGenericMethod(type);
            return method.Invoke(null, new object[] { binding, source });
        }
    }
}
