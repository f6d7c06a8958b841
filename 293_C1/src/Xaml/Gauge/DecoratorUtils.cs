using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Gauge
{
    /// <summary>
    /// Shared helpers: set up a transform group, load a data template with a fallback, generate
    /// evenly spaced values, and test whether a value lies within a range given in either order.
    /// </summary>
    static class DecoratorUtils
    {
        /// <summary>
        /// Fills the element's existing TransformGroup with qty ScaleTransforms only when it has no
        /// children, so later calls keep the existing children and ignore qty.
        /// </summary>
        public static TransformGroup TransformGroup(this FrameworkElement element, int qty)
        {
            var group = element.RenderTransform as TransformGroup;
            if (group.Children.Count == 0)
            {
                for (var i = 0; i < qty; i++)
                {
                    group.Children.Add(new ScaleTransform());
                }
            }
            return group;
        }

        public static FrameworkElement LoadTemplate(DataTemplate template, DataTemplate fallback)
        {
            if (template != null)
            {
                return (FrameworkElement)template.LoadContent();
            }
            if (fallback != null)
            {
                return (FrameworkElement)fallback.LoadContent();
            }
            return null;
        }

        /// <summary>
        /// Example: from 0 to 10 with interval 2.5 gives count 5, so 0, 2.5, 5, 7.5 and 10. An
        /// interval of 0 yields only from. When to is not above from and the interval is nonzero,
        /// the result is empty.
        /// </summary>
        public static IList<double> GenerateValues(double from, double to, double interval)
        {
            var data = new List<double>();
            if (to > from && interval > 0)
            {
                var num = (int)((to - from) / interval + 1);
                for (var i = 0; i < num; i++)
                {
                    var tick = from + (i * interval);
                    data.Add(tick);
                }
            }
            else if (interval == 0)
            {
                data.Add(from);
            }
            return data;
        }

        /// <summary>
        /// Inclusive, and the order of the bounds does not matter: 5 lies in (10, 0).
        /// </summary>
        public static bool IsInRange(this double value, double min, double max)
        {
            if (value >= min && value <= max) return true;
            if (value <= min && value >= max) return true;
            return false;
        }
    }
}
