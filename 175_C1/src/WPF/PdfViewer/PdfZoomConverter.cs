// Written from its caller (ZoomTypeConverter, which turns the zoom box's items into text) after the report viewer's
// ZoomConverter (176_C1's ReportViewer.cs), the same converter in the other viewer: a zoom factor shows as a
// percentage, a view mode by its localized name.
using System;
using System.Globalization;
using System.Windows.Data;
using C1.Silverlight.PdfViewer.Resources;

namespace C1.WPF.PdfViewer
{
    internal class PdfZoomConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double)
                return ((int)((double)value * 100)) + "%";
            if (value is ViewMode)
            {
                switch ((ViewMode)value)
                {
                    case ViewMode.Normal:
                        return C1_Silverlight_PdfViewer.ViewMode_Normal;
                    case ViewMode.OnePage:
                        return C1_Silverlight_PdfViewer.ViewMode_OnePage;
                    case ViewMode.FitWidth:
                        return C1_Silverlight_PdfViewer.ViewMode_FitWidth;
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
