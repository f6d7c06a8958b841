/*
 * Gives a newly placed pie-style control four sample slices with values 1 to 4, bound by Name and
 * Value, plus a 300 by 300 size and a name. SunburstInitializer reuses this data and only
 * overrides the one-argument overload to rename the item.
 */
namespace C1.Xaml.Chart.Design
{
    class PieChartInitializer : BaseInitializer
    {
        public override void InitializeDefaults(Microsoft.Windows.Design.Model.ModelItem item, Microsoft.Windows.Design.EditingContext context)
        {
            // Values 1 to 4 total 10, so the sample slices take 10%, 20%, 30% and 40% of the pie.
            FlexPieSliceCollection slices = new FlexPieSliceCollection()
            {
                new FlexPieSlice(1, "Slice1"),
                new FlexPieSlice(2, "Slice2"),
                new FlexPieSlice(3, "Slice3"),
                new FlexPieSlice(4, "Slice4"),
            };

            item.Properties["ItemsSource"].SetValue(slices);
            item.Properties["BindingName"].SetValue("Name");
            item.Properties["Binding"].SetValue("Value");
            item.Properties["Width"].SetValue(300.00);
            item.Properties["Height"].SetValue(300.00);
            item.Name = "flexPie";
            base.InitializeDefaults(item, context);
        }
    }

    class SunburstInitializer : PieChartInitializer
    {
        /// <summary>
        /// This overrides the one-argument overload only; the two-argument override with the sample
        /// slices is inherited unchanged from PieChartInitializer.
        /// </summary>
        public override void InitializeDefaults(Microsoft.Windows.Design.Model.ModelItem item)
        {
            base.InitializeDefaults(item);
            item.Name = "sunburst";
        }
    }
}
