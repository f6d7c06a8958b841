// Written for the UWP viewer from its callers: the PDF names its fonts read (Constants) and the viewer's platform
// helpers (PlatformIndependent: the PDF-unit-to-pixel factor, loading a template's XAML, design mode, visual tree).
// C1.UWP's own PlatformIndependent (392_C1Xaml, internal) has no DPI; the WPF viewer's is 185_C1's.
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.PdfViewer
{
    internal static class Constants
    {
        internal const string PdfNamesSubtype = "/Subtype";
        internal const string PdfNamesBaseFont = "/BaseFont";
        internal const string FontDescriptorAscent = "/Ascent";
        internal const string FontDescriptorDescent = "/Descent";
    }

    internal static class PlatformIndependent
    {
        /// <summary>Pixels (1/96 inch) per PDF unit (1/72 inch).</summary>
        public static double DPI = 96.0 / 72.0;

        internal static T C1LoadXaml<T>(string strXaml) where T : class
        {
            return XamlReader.Load(strXaml) as T;
        }

        internal static bool IsInDesignMode(DependencyObject obj)
        {
            return Windows.ApplicationModel.DesignMode.DesignModeEnabled;
        }

        /// <summary>True when the element hangs under the window's content.</summary>
        internal static bool IsInVisualTree(FrameworkElement elem)
        {
            var root = Window.Current != null ? Window.Current.Content : null;
            for (DependencyObject d = elem; d != null; d = VisualTreeHelper.GetParent(d))
            {
                if (d == root)
                    return true;
            }
            return false;
        }
    }
}
