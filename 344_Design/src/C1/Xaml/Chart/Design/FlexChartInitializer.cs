/*
 * When a C1FlexChart is placed on the design surface, seeds it with three sample line series, a
 * fixed size and a name so it renders something right away. Each series reads the X and Y
 * properties of its own five-point PointCollection.
 */
namespace C1.Xaml.Chart.Design
{
    class FlexChartInitializer : BaseInitializer
    {
        public override void InitializeDefaults(Microsoft.Windows.Design.Model.ModelItem item, Microsoft.Windows.Design.EditingContext context)
        {
            // The feature may be attached to derived control types as well, so anything other than
            // exactly C1FlexChart is left untouched, without even the base defaults.
            if (item.ItemType != typeof(C1FlexChart))
            {
                return;
            }

            // BindingX and Binding name the Point properties X and Y, so every sample point plots
            // at x = 1..5 with its Y as the value.
            var series = new Series()
            {
                SeriesName = "Series 1",
                BindingX = "X",
                Binding = "Y"
            };
            // Each series gets its own collection, so later edits to one series' data do not
            // affect the others.
            series.ItemsSource = new Windows.UI.Xaml.Media.PointCollection()
            {
                new Windows.Foundation.Point(1.0, 8.0),
                new Windows.Foundation.Point(2.0, 12.0),
                new Windows.Foundation.Point(3.0, 10.0),
                new Windows.Foundation.Point(4.0, 12.0),
                new Windows.Foundation.Point(5.0, 15.0),
            };
            // Order of adding sets the series order in the Series collection, e.g. "Series 1" is
            // index 0.
            item.Properties["Series"].Collection.Add(series);

            var series2 = new Series()
            {
                SeriesName = "Series 2",
                BindingX = "X",
                Binding = "Y"
            };
            series2.ItemsSource = new Windows.UI.Xaml.Media.PointCollection()
            {
                new Windows.Foundation.Point(1.0, 10.0),
                new Windows.Foundation.Point(2.0, 16.0),
                new Windows.Foundation.Point(3.0, 17.0),
                new Windows.Foundation.Point(4.0, 15.0),
                new Windows.Foundation.Point(5.0, 23.0),
            };
            item.Properties["Series"].Collection.Add(series2);

            var series3 = new Series()
            {
                SeriesName = "Series 3",
                BindingX = "X",
                Binding = "Y"
            };
            series3.ItemsSource = new Windows.UI.Xaml.Media.PointCollection()
            {
                new Windows.Foundation.Point(1.0, 16.0),
                new Windows.Foundation.Point(2.0, 19.0),
                new Windows.Foundation.Point(3.0, 15.0),
                new Windows.Foundation.Point(4.0, 22.0),
                new Windows.Foundation.Point(5.0, 18.0),
            };
            item.Properties["Series"].Collection.Add(series3);
            // Both values are doubles, matching the double type of Width and Height; 300 gives a
            // square 300 by 300 design-time chart.
            item.Properties["Width"].SetValue(300.00);
            item.Properties["Height"].SetValue(300.00);
            item.Name = "flexChart";
            // Base defaults run last, after the sample series, size and name are in place.
            base.InitializeDefaults(item, context);
        }
    }
}
