namespace C1.Xaml.Sparkline.C1_UWP_Sparkline_XamlTypeInfo
{
    #pragma warning disable 1591
#pragma warning disable 1998
#pragma warning disable 1997
#pragma warning disable 1996
#pragma warning disable 1592

    internal delegate object Activator();
    internal delegate void AddToCollection(object instance, object item);
    internal delegate void AddToDictionary(object instance, object key, object item);
    internal delegate object CreateFromStringMethod(string args);
    internal delegate object Getter(object instance);
    internal delegate void Setter(object instance, object value);
}
