/*
 * Fills a chart newly placed in the designer with sample content. InitializeDefaults looks up the
 * Series type by name in the control assembly that BaseInitializer finds. It clears the chart's
 * Series collection and adds three series, each built over its own list of points. It then sets a
 * fixed size and an element name, and calls the base initializer last.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System;
using System.Diagnostics.CodeAnalysis;
using Windows.Foundation;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Chart.Design
{
    /// <summary>
    /// Chart Initializer.
    /// </summary>
    internal class FlexChartInitializer : BaseInitializer
    {
        /// <summary>
        /// Called when the ModelItem is first created to add additional child items.

        /// </summary>
        /// <param name="item">ModelItem that was created for you.</param>
        /// <param name="context">EditingContext passed to your Initializer.</param>
        public override void InitializeDefaults(ModelItem item, EditingContext context)
        {
            Type flexchartType = GetC1ControlType("C1FlexChart");

            // GetC1ControlType returns null when no type has that name, and FullName would then
            // throw, so the control assembly must define a type named Series.
            TypeIdentifier seriesType = new TypeIdentifier(GetC1ControlType("Series").FullName);
            // Clearing first leaves the chart with exactly the three series added below, not those
            // plus any it already held.
            item.Properties["Series"].Collection.Clear();
            ModelItem series1 = ModelFactory.CreateItem(context, seriesType);
            series1.Properties["SeriesName"].SetValue("Series 1");
            // BindingX and Binding name the X and Y properties of each Point in ItemsSource, so
            // the point (3, 10) in this series plots at x 3, y 10.
            series1.Properties["BindingX"].SetValue("X");
            series1.Properties["Binding"].SetValue("Y");
            // All three series use the x values 1 through 5 and differ only in their y values.
            series1.Properties["ItemsSource"].SetValue(new PointCollection()
            {
                new Point(1, 8),
                new Point(2, 12),
                new Point(3, 10),
                new Point(4, 12),
                new Point(5, 15)
            });
            item.Properties["Series"].Collection.Add(series1);

            ModelItem series2 = ModelFactory.CreateItem(context, seriesType);
            series2.Properties["SeriesName"].SetValue("Series 2");
            series2.Properties["BindingX"].SetValue("X");
            series2.Properties["Binding"].SetValue("Y");
            series2.Properties["ItemsSource"].SetValue(new PointCollection()
            {
                new Point(1, 10),
                new Point(2, 16),
                new Point(3, 17),
                new Point(4, 15),
                new Point(5, 23)
            });
            item.Properties["Series"].Collection.Add(series2);

            ModelItem series3 = ModelFactory.CreateItem(context, seriesType);
            series3.Properties["SeriesName"].SetValue("Series 3");
            series3.Properties["BindingX"].SetValue("X");
            series3.Properties["Binding"].SetValue("Y");
            series3.Properties["ItemsSource"].SetValue(new PointCollection()
            {
                new Point(1, 16),
                new Point(2, 19),
                new Point(3, 15),
                new Point(4, 22),
                new Point(5, 18)
            });
            item.Properties["Series"].Collection.Add(series3);

            // Width and Height are passed as double literals, giving the new chart a 300 by 300
            // size.
            item.Properties["Width"].SetValue(300.0);
            item.Properties["Height"].SetValue(300.0);

            // The name and size are set before base.InitializeDefaults runs, so the base
            // initializer sees the finished item.
            item.Name = "flexChart";
            base.InitializeDefaults(item, context);
        }
    }
}
