#if WPF
using System.Windows;
using System.Windows.Media;
using SolidBrush = System.Windows.Media.SolidColorBrush;
#elif UWP
using System;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using SolidBrush = Windows.UI.Xaml.Media.SolidColorBrush;
#else
using System.Drawing;
#endif

internal static class Utils
{
    internal static object CreateListOfType(this System.Type type)
    {
        return System.Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(type));
    }
}
