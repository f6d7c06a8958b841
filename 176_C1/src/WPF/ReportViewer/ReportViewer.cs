/*
 * Provides a binding converter that shows zoom as a percent or a view mode as localized text. Also
 * provides a grid that fits content onto a printed page, rotating it when the page and content
 * orientations differ.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using C1.Win.BeldaTor;
using C1.Win.TalleRen;
using C1.WPF.Document;
using System.Windows.Data;
using C1.Silverlight.ReportViewer.Resources;
using System.Windows.Threading;

namespace C1.WPF.ReportViewer
{
    /// <summary>
    /// Zoom converter.
    /// </summary>
    /// <remarks>
    /// Converts ViewMode to localized string and zoom to percent value string.
    /// </remarks>
    public class ZoomConverter : IValueConverter
    {
        /// <summary>
        /// Converts value to localized string.
        /// </summary>
        /// <remarks>
        /// Converts ViewMode to localized string and zoom to percent value string.
        /// </remarks>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is double)
            {
                // Truncates rather than rounds: 1.255 times 100 gives 125.5, which is cast to 125
                // and shown as "125%".
                return ((int)((double)value * 100)) + "%";
            }
            if (value is ViewMode)
            {
                var viewMode = (ViewMode)value;
                switch (viewMode)
                {
                    case ViewMode.Normal:
                        return C1_Silverlight_ReportViewer.ViewMode_Normal;
                    case ViewMode.OnePage:
                        return C1_Silverlight_ReportViewer.ViewMode_OnePage;
                    case ViewMode.FitWidth:
                        return C1_Silverlight_ReportViewer.ViewMode_FitWidth;
                    case ViewMode.TwoPages:
                        return C1_Silverlight_ReportViewer.ViewMode_TwoPages;
                }
            }
            // Values of other types, and view modes not listed above, convert to null.
            return null;
        }

        /// <summary>
        /// ConvertBack is unsupported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    internal class PrintPageVisual : Grid
    {
        public PrintPageVisual(FrameworkElement content, Size pageSize, bool autoContentRotation)
        {
            // Content is measured and arranged at its natural size first, so ActualWidth and
            // ActualHeight are set before the orientation test and the scale.
            content.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            content.Arrange(new Rect(new Point(), content.DesiredSize));
            Children.Add(content);
            var group = new TransformGroup();
            RenderTransform = group;
            // Rotates only when one of page and content is wider than tall and the other is not.
            if (autoContentRotation && pageSize.Width > pageSize.Height != content.ActualWidth > content.ActualHeight)
            {
                Width = pageSize.Height;
                Height = pageSize.Width;

                ScaleTransform scale = new ScaleTransform();
                // After rotating, content height lies along the page width. For example, page
                // 800x1100 and content 1200x900 give min(800/900, 1100/1200) = 0.889. Capping at 1
                // means content only shrinks and is never enlarged.
                double ratio = Math.Min(pageSize.Width / content.ActualHeight, pageSize.Height / content.ActualWidth);
                scale.ScaleX = scale.ScaleY = Math.Min(1, ratio);
                group.Children.Add(scale);


                RotateTransform rotate = new RotateTransform();
                rotate.Angle = 90;
                group.Children.Add(rotate);

                TranslateTransform translate = new TranslateTransform();
                // A 90 degree turn about the origin moves content to negative x, so shifting by
                // the page width brings it back onto the page.
                translate.X = pageSize.Width;
                group.Children.Add(translate);
            }
            else
            {
                Width = pageSize.Width;
                Height = pageSize.Height;

                ScaleTransform scale = new ScaleTransform();
                double ratio = Math.Min(pageSize.Width / content.ActualWidth, pageSize.Height / content.ActualHeight);
                scale.ScaleX = scale.ScaleY = Math.Min(1, ratio);
                group.Children.Add(scale);
            }

            // The grid itself is laid out after its transforms and children are set.
            Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            Arrange(new Rect(new Point(), DesiredSize));
        }
    }
}
