/*
 * Seeds a radar chart newly created in the designer with sample data. InitializeDefaults creates a
 * model item of the assembly's FlexPieSliceCollection type and adds six FlexPieSlice items to its
 * Items property. It makes that collection the chart's ItemsSource, with Name and Value as the
 * bindings. It then replaces the chart's series with one named series, fixes the size and element
 * name, and calls the base initializer last.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace C1.Xaml.Chart.Design
{
    /// <summary>
    /// Chart Initializer.
    /// </summary>
    internal class FlexRadarInitializer : BaseInitializer
    {
        /// <summary>
        /// Called when the ModelItem is first created to add additional child items.

        /// </summary>
        /// <param name="item">ModelItem that was created for you.</param>
        /// <param name="context">EditingContext passed to your Initializer.</param>
        public override void InitializeDefaults(ModelItem item, EditingContext context)
        {
            // Both type lookups must succeed, because a missing type name makes GetC1ControlType
            // return null and FullName then throws.
            TypeIdentifier slicetype = new TypeIdentifier(GetC1ControlType("FlexPieSlice").FullName);
            ModelItem slices = ModelFactory.CreateItem(context, new TypeIdentifier(GetC1ControlType("FlexPieSliceCollection").FullName));
            ModelItem slice1 = ModelFactory.CreateItem(context, slicetype);

            // The names Item0 through Item5 are what BindingX = "Name" reads below, and each Value
            // is passed as a string, for example "10".
            slice1.Properties["Name"].SetValue("Item0");
            slice1.Properties["Value"].SetValue("0");
            slices.Properties["Items"].Collection.Add(slice1);


            ModelItem slice2 = ModelFactory.CreateItem(context, slicetype);

            slice2.Properties["Name"].SetValue("Item1");
            slice2.Properties["Value"].SetValue("10");
            slices.Properties["Items"].Collection.Add(slice2);

            ModelItem slice3 = ModelFactory.CreateItem(context, slicetype);

            slice3.Properties["Name"].SetValue("Item2");
            slice3.Properties["Value"].SetValue("20");
            slices.Properties["Items"].Collection.Add(slice3);

            ModelItem slice4 = ModelFactory.CreateItem(context, slicetype);

            slice4.Properties["Name"].SetValue("Item3");
            slice4.Properties["Value"].SetValue("15");
            slices.Properties["Items"].Collection.Add(slice4);

            ModelItem slice5 = ModelFactory.CreateItem(context, slicetype);

            slice5.Properties["Name"].SetValue("Item4");
            slice5.Properties["Value"].SetValue("10");
            slices.Properties["Items"].Collection.Add(slice5);

            ModelItem slice6 = ModelFactory.CreateItem(context, slicetype);

            slice6.Properties["Name"].SetValue("Item5");
            slice6.Properties["Value"].SetValue("5");
            slices.Properties["Items"].Collection.Add(slice6);

            // Here the chart itself, not the series, gets the data and bindings: ItemsSource is
            // the slice collection, and BindingX and Binding read each slice's Name and Value.
            item.Properties["ItemsSource"].SetValue(slices);
            item.Properties["BindingX"].SetValue("Name");
            item.Properties["Binding"].SetValue("Value");

            TypeIdentifier seriesType = new TypeIdentifier(GetC1ControlType("Series").FullName);
            // This series gets only a SeriesName and, unlike the FlexChart series, sets no
            // ItemsSource or bindings of its own.
            ModelItem series = ModelFactory.CreateItem(context, seriesType);

            series.Properties["SeriesName"].SetValue("Radar 1");

            // Clearing before adding leaves exactly one series, Radar 1.
            item.Properties["Series"].Collection.Clear();
            item.Properties["Series"].Collection.Add(series);

            item.Properties["Width"].SetValue(300.0);
            item.Properties["Height"].SetValue(300.0);
            // The name and size are set before base.InitializeDefaults, which runs last.
            item.Name = "flexRadar";
            base.InitializeDefaults(item, context);
        }
    }
}
