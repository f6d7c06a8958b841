/*
 * Gives a newly placed C1TreeMap five sample groups bound by Name and Value, with centered data
 * labels set to "{name}". No size or name is set here, unlike the other chart initializers.
 */
namespace C1.Xaml.Chart.Design
{
    class TreeMapInitializer : BaseInitializer
    {
        public override void InitializeDefaults(Microsoft.Windows.Design.Model.ModelItem item, Microsoft.Windows.Design.EditingContext context)
        {
            // Values 20, 15, 10, 10 and 5 total 60, so Group1 covers a third of the map area.
            FlexPieSliceCollection slices = new FlexPieSliceCollection()
            {
                new FlexPieSlice(20, "Group1"),
                new FlexPieSlice(15, "Group2"),
                new FlexPieSlice(10, "Group3"),
                new FlexPieSlice(10, "Group4"),
                new FlexPieSlice(5, "Group5"),
            };

            item.Properties["ItemsSource"].SetValue(slices);
            item.Properties["BindingName"].SetValue("Name");
            item.Properties["Binding"].SetValue("Value");
            // The label is centered in each rectangle, and its content comes from the "{name}"
            // string.
            var label = new DataLabel()
            {
                Position = DorviRo.LabelPosition.Center,
                Content = "{name}"
            };

            item.Properties["DataLabel"].SetValue(label);
            base.InitializeDefaults(item, context);
        }
    }
}
