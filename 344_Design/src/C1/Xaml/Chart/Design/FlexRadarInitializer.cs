/*
 * Seeds a new C1FlexRadar with six named sample values, one empty radar series, a 300 by 300 size
 * and a name. Data sits on the chart itself, so the series is bound only through the chart-level
 * BindingX and Binding.
 */
namespace C1.Xaml.Chart.Design
{
    class FlexRadarInitializer : BaseInitializer
    {
        public override void InitializeDefaults(Microsoft.Windows.Design.Model.ModelItem item, Microsoft.Windows.Design.EditingContext context)
        {
            // FlexPieSlice is used here only as a Name/Value pair; values 0, 10, 20, 15, 10, 5
            // give one point per spoke, Item0 through Item5.
            var flexPie = new FlexPieSliceCollection()
            {
                new FlexPieSlice(0, "Item0"),
                new FlexPieSlice(10, "Item1"),
                new FlexPieSlice(20, "Item2"),
                new FlexPieSlice(15, "Item3"),
                new FlexPieSlice(10, "Item4"),
                new FlexPieSlice(5, "Item5"),
            };
            item.Properties["ItemsSource"].SetValue(flexPie);
            // Unlike the pie, the radar uses BindingX, so slice names become the category labels
            // around the axis.
            item.Properties["BindingX"].SetValue("Name");
            item.Properties["Binding"].SetValue("Value");

            // No ItemsSource or Binding is set on the series, so it takes its data from the
            // chart-level properties above.
            var radar = new Series()
            {
                SeriesName = "Radar 1"
            };

            item.Properties["Series"].Collection.Add(radar);
            item.Properties["Width"].SetValue(300.00);
            item.Properties["Height"].SetValue(300.00);
            item.Name = "flexRadar";
            base.InitializeDefaults(item, context);
        }
    }
}
